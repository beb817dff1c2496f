/*
 * Drives the game through typed input scripts and checks what the camera, audio, messages, stats
 * and blueprint screens end up showing. The constructor resets the engine and starts the program.
 * Each test then passes newline-separated commands such as click, drag, rdrag, scroll, hover, key,
 * wait and show to Play, and inspects objects found by hierarchy path. Tests in the Engine
 * collection do not run in parallel with each other.
 */
using GARVINOR.Games.Gladiabots;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The plugin parts the game runs through (jobs 16, 17, 19, 20, 21, 23), played through typed input.
[Collection("Engine")]
public class WidgetJobTests
{
	/// <summary>
	/// This input prefix brings a First Ball game on screen; later inputs click bots and
	/// game-screen buttons after it.
	/// </summary>
	const string FirstBall = StartTests.FirstBall;

	public WidgetJobTests()
	{
		// Fresh runs before Start so each test begins from reset state, not from what an earlier
		// test left.
		StartTests.Fresh();
		Program.Start();
	}

	static void Play(string input)
	{
		StartTests.Play(input);
	}

	static T Get<T>(string path) where T : Component
	{
		return StandInEngine.Find(path).GetComponent<T>();
	}

	[Fact]
	public void AGroundClickUnselectsTheBotAndADragPansTheCamera()
	{
		Play(FirstBall + "\nclick World/EntityViewers/P1Bot1");
		Assert.NotNull(GladiabotsGame.Instance.SelectedBotViewer);
		Vector3 camera = StandInEngine.Find("World/CameraSupport").transform.position;
		// A drag that begins on the ground and ends elsewhere pans the camera without clearing the
		// selection.
		Play("drag World/Ground World/EntityViewers/P1Bot1");
		Assert.NotEqual(camera, StandInEngine.Find("World/CameraSupport").transform.position);
		Assert.NotNull(GladiabotsGame.Instance.SelectedBotViewer);
		float size = Get<Camera>("World/CameraSupport/Camera").orthographicSize;
		Quaternion turn = StandInEngine.Find("World/CameraSupport").transform.rotation;
		// The wheel changes the camera's orthographic size, and a right-button drag turns the
		// camera support.
		Play("scroll 1\nrdrag World/Ground World/EntityViewers/P1Bot1");
		Assert.NotEqual(size, Get<Camera>("World/CameraSupport/Camera").orthographicSize);
		Assert.NotEqual(turn, StandInEngine.Find("World/CameraSupport").transform.rotation);
		// A press on the ground released where it began is a click, whatever the pointer did meanwhile.
		Play("drag World/Ground World/Ground");
		Assert.Null(GladiabotsGame.Instance.SelectedBotViewer);
		Play("click World/EntityViewers/P1Bot1\nclick World/Ground");
		Assert.Null(GladiabotsGame.Instance.SelectedBotViewer);

		// A shake ends: afterwards the wheel's zoom is no longer undone.
		UnityEngine.Transform cam = StandInEngine.Find("World/CameraSupport/Camera").transform;
		GARVINOR.Plugins.Camera.ScreenShake.Instance.Shake(1f, 0.25f);
		Play("wait 1");
		// This z is read after the one-second wait, so the scroll's change to it must remain.
		float z = cam.localPosition.z;
		Play("scroll 1");
		Assert.NotEqual(z, cam.localPosition.z);
	}

	[Fact]
	public void TheMusicFollowsTheScreenAndButtonsClick()
	{
		AudioSource bgm = Get<AudioSource>("Managers/AudioManager/BGM");
		// Menu music plays before any input, and reaching the game switches the background track;
		// the button presses on the way leave the Click sound on the effects source.
		Assert.Equal("Menu", bgm.clip.name);
		Play(FirstBall);
		Assert.Equal("Game", bgm.clip.name);
		Assert.True(bgm.isPlaying);
		AudioSource sfx = Get<AudioSource>("Managers/AudioManager/SFX");
		Assert.Equal("Click", sfx.clip.name);
		Assert.True(sfx.isPlaying);
	}

	[Fact]
	public void StateTagsOfAMessageTakeTheirColours()
	{
		// The game-over call on First Ball comes before the Teamplay mission is played through the
		// same input.
		OfflineGameMissionStorageManager.Instance.GetObject("First Ball").OnGameOver(true, 0, 0, 0);
		Play(FirstBall.Replace("First Ball", "Teamplay"));
		Assert.Contains("<color=#FFCC33>a specific AI</color>", Get<Text>("Canvas/MessagePanel/Message").text);
	}

	[Fact]
	public void DebugModeShowsTheFPSCounterAndShortcutsAndHoverWork()
	{
		// The counter appears only after the admin and Debug commands; Return then leads to the
		// main menu.
		Assert.Null(StandInEngine.Find("Canvas/FPSCounter"));
		Play("Admin ADMIN_PASSWORD_PLACEHOLDER\nDebug\nkey Return");
		Assert.NotNull(StandInEngine.Find("Canvas/FPSCounter"));
		Assert.NotNull(StandInEngine.Find("Canvas/MainMenuScreen"));

		Play("click Canvas/MainMenuScreen/OfflineMissionsButton");
		// The row's GameType label exists only while the pointer hovers over that row.
		Assert.Null(StandInEngine.Find("Canvas/OfflineMissionsScreen/MissionList/Table/First Ball/GameType"));
		Play("hover \"Canvas/OfflineMissionsScreen/MissionList/Table/First Ball\"");
		Assert.Equal("[GetTheBall]", Get<Text>("Canvas/OfflineMissionsScreen/MissionList/Table/First Ball/GameType").text);

		// The in-game AI debugger keeps its size under the mouse wheel.
		Play("click Canvas/OfflineMissionsScreen/MissionList/Table/First Ball/Button\nclick World/EntityViewers/P1Bot1\n" +
			"click Canvas/GameScreen/DeploymentPhase/ReadyButton\nhover Canvas/GameScreen/AIDebugger/AIViewer\nscroll 1");
		// A scroll over the AI viewer leaves its scale at one instead of zooming it.
		Assert.Equal(Vector3.one, StandInEngine.Find("Canvas/GameScreen/AIDebugger/AIViewer").transform.localScale);
	}

	[Fact]
	public void ScreensAndButtonsAreCountedAndTheSecondLaunchOfAMissionShowsAds()
	{
		// Back raises an A/B question, and answering A leaves the game. Stat names join an object
		// path with a suffix: one main menu show, one Play click and no ads after the first
		// launch.
		Play(FirstBall + "\nclick Canvas/GameScreen/BackButton\nclick Canvas/ABQuestionPanel/AButton");
		GladiabotsPlayerStatManager stats = GladiabotsPlayerStatManager.Instance;
		Assert.Equal(1, stats.GetStatInt("Canvas/MainMenuScreen_ScreenShow"));
		Assert.Equal(1, stats.GetStatInt("Canvas/TitleScreen/PlayButton_ButtonClick"));
		Assert.Equal(0, stats.GetStatInt("AdsDisplayCount"));
		// Launching the same mission a second time raises the ad count to 1.
		Play("click Canvas/OfflineMissionsScreen/MissionList/Table/First Ball/Button");
		Assert.Equal(1, stats.GetStatInt("AdsDisplayCount"));
	}

	[Fact]
	public void StatBarsShowTheBlueprintsStats()
	{
		Play("Admin ADMIN_PASSWORD_PLACEHOLDER\nDebug\nclick Canvas/TitleScreen/PlayButton\nclick Canvas/MainMenuScreen/BlueprintsButton\nclick Canvas/BlueprintsScreen/BlueprintListPanel/BlueprintList/Table/Soldier");
		string name = Get<Text>("Canvas/BlueprintsScreen/BlueprintName").text;
		int mobility = PlayerBlueprintStorageManager.Instance.GetObjects().Find(b => b.Name == name).GetStats().Mobility;
		// These counts hold only for a mobility between 0 and 4; a value of 3 expects three green
		// cells and one grey.
		Image[] cells = StandInEngine.Find("Canvas/BlueprintsScreen/MobilityStatBar/Bar").GetComponentsInChildren<Image>();
		// Cells stand for -4..-1 and 1..4: lit up to the value, green above 0, grey beyond it.
		Assert.Equal(mobility, System.Array.FindAll(cells, c => c.color.Equals(Color.green)).Length);
		Assert.Equal(4 - mobility, System.Array.FindAll(cells, c => c.color.Equals(Color.gray)).Length);
		// The text view shows the cells (a malus of 1, Soldier's rate of fire, is one malus cell), the modules' stat deltas
		// and the bot model built from the modules.
		Assert.Equal(-1, PlayerBlueprintStorageManager.Instance.GetObject(name).GetStats().RateOfFire);
		// Selecting the weapon module button and then using show returns a text dump of the
		// screen; each check below looks for one exact line in it.
		string show = StartTests.Play("click Canvas/BlueprintsScreen/WeaponModuleGroup/ModuleButton\nshow");
		Assert.Contains("Canvas/BlueprintsScreen/RateOfFireStatBar [StatBar] on on on malus off off off off\n", show);
		Assert.Contains("/Railgun [Toggle on] \"Railgun\" MobilityMod=\"-\" ArmorMod=\"-\" DamagesMod=\"+2\" RateOfFireMod=\"-1\" PrecisionMod=\"+1\"\n", show);
		// The model line lists the body, the slots and the modules fitted to them.
		Assert.Contains("Canvas/BlueprintsScreen/BotContainer [Model] Quadruped WeaponSlot Railgun CapacitySlot Capacity1 Reinforced\n", show);
	}
}
