/*
 * Launches the game as a player would, through Program.Start, and drives it with typed input
 * through Program.Play. Covers first launch and relaunch, sync with a local GameServer, the Boot
 * scene guard, the main menu, the mission lists, the console's admin commands, mission play and
 * the AI and blueprint editors. The helpers here are shared with the other test classes. Fresh
 * gives an empty device, Launch restarts on the saved data, and Play returns what the input wrote
 * to the console. FirstBall, Label, SavedAI, BotLine and Button read the scene or the saved data.
 */
using System;
using System.IO;
using System.Reflection;
using GARVINOR.Games.Gladiabots;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The jobs of the start (boot, scene guard, menus, mission lists, console), played through the
// start's own scene builders and typed input.
[Collection("Engine")]
public class StartTests : IDisposable
{
	public StartTests()
	{
		Fresh();
	}

	// A new device: no player data, no admin rights (a static of the console).
	internal static void Fresh()
	{
		// StandInEngine.Reset alone keeps PlayerPrefs and statics, so both are cleared here. The
		// console keeps admin rights in a private static field, reached by reflection.
		StandInEngine.Reset();
		PlayerPrefs.DeleteAll();
		typeof(DebugConsoleCommands).GetField("adminMode", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
	}

	public void Dispose()
	{
		// The server test puts GAME_SERVER_URL in the environment. Clearing it after every test
		// keeps later launches from syncing with a stopped server.
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
	}

	internal static void Launch()
	{
		// Unlike Fresh, this keeps PlayerPrefs, so the game starts on what was saved. Start must
		// end in the Game scene.
		StandInEngine.Reset();
		Program.Start();
		Assert.Equal("Game", SceneManager.GetActiveScene().name);
	}

	internal static string Play(string input)
	{
		// Console output is captured only while the input plays, and the old writer comes back
		// even when Play throws. The text returned holds the console's answers and the output of
		// show.
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			Program.Play(new StringReader(input));
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	[Fact]
	public void FirstLaunchCopiesDefaultsAndLaterLaunchesKeepThePlayersData()
	{
		Launch();
		Assert.Equal(DefaultPlayerAIStorageManager.Instance.GetObjectsCount(), PlayerAIStorageManager.Instance.GetObjectsCount());
		Assert.Equal(DefaultPlayerBlueprintStorageManager.Instance.GetObjectsCount(), PlayerBlueprintStorageManager.Instance.GetObjectsCount());
		Assert.Equal(1, GladiabotsPlayerStatManager.Instance.GetStatInt("GameLaunchCount"));
		Assert.Equal("Alpha 3.2", GladiabotsPlayerStatManager.Instance.GetObject("GameVersion").Value);
		PlayerAIStorageManager.Instance.DeleteObject(PlayerAIStorageManager.Instance.GetObjects()[0]);
		int aiCount = PlayerAIStorageManager.Instance.GetObjectsCount();

		// The second launch does not copy the defaults again: the deleted AI stays gone, and only
		// the launch count grows.
		Launch();
		Assert.Equal(aiCount, PlayerAIStorageManager.Instance.GetObjectsCount());
		Assert.Equal(2, GladiabotsPlayerStatManager.Instance.GetStatInt("GameLaunchCount"));
	}

	[Fact]
	public void PlayerDataComesBackFromTheSyncServer()
	{
		GameServer server = new GameServer();
		// server.Start gives the address that the game reads from GAME_SERVER_URL when it
		// launches.
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Start());
		try
		{
			Launch();
			// A second passes so the first launch's data reaches the server before the local data
			// is wiped.
			StandInEngine.RunSeconds(1f);
			PlayerPrefs.DeleteAll();

			Launch();
			// With PlayerPrefs empty, the relaunch still counts 2 launches, so the stats came back
			// from the server, as did the AIs.
			Assert.Equal(2, GladiabotsPlayerStatManager.Instance.GetStatInt("GameLaunchCount"));
			Assert.Equal(DefaultPlayerAIStorageManager.Instance.GetObjectsCount(), PlayerAIStorageManager.Instance.GetObjectsCount());

			// ResetPlayerData also clears the server's copy for this device and asks the game to
			// quit.
			Play("Admin ADMIN_PASSWORD_PLACEHOLDER\nResetPlayerData\nwait 1");
			Assert.True(StandInEngine.QuitRequested);
			Assert.Null(server.GetPlayerData(SystemInfo.deviceUniqueIdentifier, "PlayerStats_0"));
		}
		finally
		{
			// The server is stopped even when an assert fails.
			server.Stop();
		}
	}

	[Fact]
	public void GameSceneWithoutBootGoesBackToBoot()
	{
		// Only these two scenes are registered, and Game is loaded first. Its guard switches to
		// Boot, and Game must be active within the 10 seconds WaitForScene allows.
		StandInEngine.RegisterScene("Boot", BootScene.Build);
		StandInEngine.RegisterScene("Game", GameScene.Build);
		SceneManager.LoadScene("Game");
		Assert.Equal("Boot", SceneManager.GetActiveScene().name);
		Program.WaitForScene("Game", 10f);
		Assert.True(GameInitializer.Instance.IsInitialized);
	}

	[Fact]
	public void MainMenuLocksFollowTeamplayAndDebugModeAndQuitAsksFirst()
	{
		Launch();
		Play("click Canvas/TitleScreen/PlayButton");
		// With nothing won and debug mode off, both editor buttons are locked.
		Assert.False(Button("Canvas/MainMenuScreen/AIEditorButton").interactable);
		Assert.False(Button("Canvas/MainMenuScreen/BlueprintsButton").interactable);

		OfflineGameMissionStorageManager.Instance.GetObject("Teamplay").OnGameOver(true, 0, 0, 0);
		GladiabotsGame.Instance.ToggleDebugMode();
		// The buttons are read again only when the menu shows again, hence the trip to the
		// tutorial list and back.
		Play("click Canvas/MainMenuScreen/TutorialMissionsButton\nclick Canvas/TutorialMissionsScreen/BackButton");
		Assert.True(Button("Canvas/MainMenuScreen/AIEditorButton").interactable);
		Assert.True(Button("Canvas/MainMenuScreen/BlueprintsButton").interactable);

		// The overlay behind the first panel of a run closes it.
		Play("click Canvas/MainMenuScreen/QuitButton\nclick Canvas/ScreenOverlay");
		Assert.Null(StandInEngine.Find("Canvas/ABQuestionPanel"));
		// Quit asks first: the game quits only once A is clicked on the question.
		Play("click Canvas/MainMenuScreen/QuitButton");
		Assert.False(StandInEngine.QuitRequested);
		Play("click Canvas/ABQuestionPanel/AButton");
		Assert.True(StandInEngine.QuitRequested);
	}

	[Fact]
	public void MissionListsShowLockedAndUnlockedMissions()
	{
		Launch();
		Play("click Canvas/TitleScreen/PlayButton\nclick Canvas/MainMenuScreen/OfflineMissionsButton");
		// A locked mission shows with a disabled button. Test missions are not listed at all until
		// debug mode is on and the list is opened again.
		Assert.True(Button("Canvas/OfflineMissionsScreen/MissionList/Table/First Ball/Button").interactable);
		Assert.False(Button("Canvas/OfflineMissionsScreen/MissionList/Table/Teamplay/Button").interactable);
		Assert.Null(StandInEngine.Find("Canvas/OfflineMissionsScreen/MissionList/Table/Test: Hotspots"));

		GladiabotsGame.Instance.ToggleDebugMode();
		Play("click Canvas/OfflineMissionsScreen/BackButton\nclick Canvas/MainMenuScreen/OfflineMissionsButton");
		Assert.NotNull(StandInEngine.Find("Canvas/OfflineMissionsScreen/MissionList/Table/Test: Hotspots"));

		Play("click Canvas/OfflineMissionsScreen/BackButton\nclick Canvas/MainMenuScreen/TutorialMissionsButton");
		Assert.True(Button("Canvas/TutorialMissionsScreen/MissionList/Table/Tutorial: Grab/Button").interactable);
		Assert.False(Button("Canvas/TutorialMissionsScreen/MissionList/Table/Tutorial: Score/Button").interactable);
	}

	[Fact]
	public void ConsoleCommandsNeedAdminRightsAndConfirmation()
	{
		Launch();
		int quality = QualitySettings.GetQualityLevel();
		// DecreaseQuality needs no admin rights, Debug is refused without them, and a wrong
		// password gives none.
		string output = Play("DecreaseQuality\nDebug\nAdmin wrong\nDebug\nResetPlayerStats");
		Assert.Equal(quality - 1, QualitySettings.GetQualityLevel());
		Assert.Contains("Wrong password!", output);
		Assert.False(GladiabotsGame.Instance.DebugMode);
		Assert.Contains("Need admin rights!", output);

		// With rights, ResetPlayerStats still needs the word CONFIRM, and NOW is refused as not
		// confirmed.
		output = Play("Admin ADMIN_PASSWORD_PLACEHOLDER\nDebug\nResetPlayerStats NOW\nUnlockMissions");
		Assert.True(GladiabotsGame.Instance.DebugMode);
		Assert.Contains("not confirmed", output);
		Assert.True(OfflineGameMissionStorageManager.Instance.AreAllMissionsComplete());

		// ResetMissions undoes the unlock, and ResetPlayerStats CONFIRM brings the stats down to
		// 0.
		Play("ResetMissions\nResetPlayerStats CONFIRM");
		Assert.False(OfflineGameMissionStorageManager.Instance.GetObject("First Ball").IsComplete());
		Assert.Equal(0, GladiabotsPlayerStatManager.Instance.GetObjectsCount());

		// ResetPlayerPrefs wipes the saved data, the AIs among it, and asks the game to quit.
		Play("ResetPlayerPrefs");
		Assert.True(StandInEngine.QuitRequested);
		Assert.Null(PlayerPrefs.GetString("PlayerAIs_0", null));
	}

	/// <summary>
	/// Input from the title screen to the First Ball mission, shared by the other test classes.
	/// </summary>
	internal const string FirstBall = "click Canvas/TitleScreen/PlayButton\nclick Canvas/MainMenuScreen/OfflineMissionsButton\nclick Canvas/OfflineMissionsScreen/MissionList/Table/First Ball/Button";

	internal static string Label(string path)
	{
		// StandInEngine.Find gives null for a missing path, so this throws there instead of
		// returning text.
		return StandInEngine.Find(path).GetComponent<UnityEngine.UI.Text>().text;
	}

	[Fact]
	public void AMissionStartsWithItsMapInDeploymentAndRemembersTheChosenAI()
	{
		Launch();
		Play(FirstBall);
		Assert.Equal("First Ball", GladiabotsGame.Instance.Mission.Name);
		// A bot entity is made for each bot the mission's map lists. Deployment starts ready to
		// confirm, with the Gladiator AI on player 1's bot.
		Assert.Equal(System.Array.FindAll(MapStorageManager.Instance.GetMap(GladiabotsGame.Instance.Mission.MapID).Entities, e => e.Type == EntityType.Bot).Length, GladiabotsGame.Instance.GetEntities<Bot>().Count);
		Assert.True(Button("Canvas/GameScreen/DeploymentPhase/ReadyButton").interactable);
		Assert.Equal("Gladiator", Label("World/EntityViewers/P1Bot1/UI/AIName"));

		// The AI picked for the bot is kept when the mission is left and opened again.
		Play("click World/EntityViewers/P1Bot1\nclick Canvas/GameScreen/GameScreenAIListPanel/List/Table/Collector");
		Assert.Equal("Collector", Label("World/EntityViewers/P1Bot1/UI/AIName"));
		Play("click Canvas/GameScreen/BackButton\nclick Canvas/ABQuestionPanel/AButton\nclick Canvas/OfflineMissionsScreen/MissionList/Table/First Ball/Button");
		Assert.Equal("Collector", Label("World/EntityViewers/P1Bot1/UI/AIName"));
	}

	[Fact]
	public void ControlsFollowTheGameStateAndGameOverUnlocksTheNextMission()
	{
		Launch();
		Play(FirstBall + "\nclick Canvas/GameScreen/DeploymentPhase/ReadyButton\nclick Canvas/GameScreen/Playback/PauseButton");
		// Once the match runs, clicking Pause disables Pause and enables Play.
		Assert.False(Button("Canvas/GameScreen/Playback/PauseButton").interactable);
		Assert.True(Button("Canvas/GameScreen/Playback/PlayButton").interactable);

		// The text view follows the bots.
		string paused = BotLine();
		Assert.Contains(" health 100%", paused);
		// Ten seconds of fast-forward finish First Ball, and winning it unlocks Teamplay.
		Play("click Canvas/GameScreen/Playback/FastForwardButton\nwait 10");
		Assert.NotEqual(paused, BotLine());
		long endTime = GladiabotsGame.Instance.GetCurrentTurnTime();
		Assert.True(GladiabotsGame.Instance.IsGameOver);
		Assert.Equal("VICTORY", Label("Canvas/GameOverPanel/Title"));
		Assert.True(OfflineGameMissionStorageManager.Instance.GetObject("Teamplay").IsUnlocked());

		// Same input, same match.
		Play("click Canvas/GameOverPanel/ReplayButton\nclick Canvas/GameScreen/DeploymentPhase/ReadyButton\nclick Canvas/GameScreen/Playback/FastForwardButton\nwait 10");
		Assert.True(GladiabotsGame.Instance.IsGameOver);
		// The replay ends on the same turn as the first run, so the same input gives the same
		// match.
		Assert.Equal(endTime, GladiabotsGame.Instance.GetCurrentTurnTime());
	}

	[Theory]
	[InlineData("Teamplay", "VICTORY")]
	[InlineData("Skirmish", "VICTORY")]
	[InlineData("Best Score", "DEFEAT")]
	[InlineData("Clean Sweep", "VICTORY")]
	public void EachVictoryConditionEndsItsMission(string mission, string result)
	{
		Launch();
		// UnlockMissions leaves each mission with one victory counted, so a win here makes 2 and a
		// defeat leaves 1. Sixty seconds of fast-forward end each of these missions.
		Play("Admin ADMIN_PASSWORD_PLACEHOLDER\nUnlockMissions\nclick Canvas/TitleScreen/PlayButton\nclick Canvas/MainMenuScreen/OfflineMissionsButton\n" +
			"click Canvas/OfflineMissionsScreen/MissionList/Table/" + mission + "/Button\nclick Canvas/GameScreen/DeploymentPhase/ReadyButton\n" +
			"click Canvas/GameScreen/Playback/FastForwardButton\nwait 60");
		Assert.True(GladiabotsGame.Instance.IsGameOver);
		Assert.Equal(result, Label("Canvas/GameOverPanel/Title"));
		string victories = OfflineGameMissionStorageManager.Instance.GetObject(mission).GetVictoryCountStatKey();
		Assert.Equal(result == "VICTORY" ? 2 : 1, GladiabotsPlayerStatManager.Instance.GetStatInt(victories));
	}

	/// <summary>
	/// Admin rights and UnlockMissions make the AI editor button usable, then the input opens the
	/// editor.
	/// </summary>
	const string AIEditor = "Admin ADMIN_PASSWORD_PLACEHOLDER\nUnlockMissions\nclick Canvas/TitleScreen/PlayButton\nclick Canvas/MainMenuScreen/AIEditorButton";
	/// <summary>
	/// Path prefix of the node viewers, each named AINodeViewer_ plus its node's ID.
	/// </summary>
	const string Nodes = "Canvas/AIEditorScreen/AIViewer/Nodes/";

	// The player's AI as saved in PlayerPrefs.
	static AI SavedAI(string name)
	{
		// Reads the AIs back from the JSON in PlayerPrefs, so tests see what was written and not
		// the live objects. Gives null when no AI has the name.
		AI[] ais = Newtonsoft.Json.JsonConvert.DeserializeObject<AI[]>(PlayerPrefs.GetString("PlayerAIs_0"), new GARVINOR.Plugins.JsonDotNet.Vector2Converter());
		return System.Array.Find(ais, ai => ai.Name == name);
	}

	[Fact]
	public void AIListAddsACheckedNameRenamesAndDeletesAfterAsking()
	{
		Launch();
		Play(AIEditor + "\nclick Canvas/AIEditorScreen/AIListPanel/AddAIButton");
		Assert.False(Button("Canvas/TextInputPanel/OKButton").interactable);
		// Names need 3 to 30 characters and must be unused. The quote in My"Bot is dropped, so it
		// is saved as MyBot.
		Play("type Canvas/TextInputPanel/InputField ab");
		Assert.Equal("Input is too short! (3 chars min)", Label("Canvas/TextInputPanel/InvalidInput"));
		Play("type Canvas/TextInputPanel/InputField " + new string('a', 31));
		Assert.Equal("Input is too long! (30 chars max)", Label("Canvas/TextInputPanel/InvalidInput"));
		Play("type Canvas/TextInputPanel/InputField Fighter");
		Assert.Equal("Name already used!", Label("Canvas/TextInputPanel/InvalidInput"));
		Assert.False(Button("Canvas/TextInputPanel/OKButton").interactable);
		Play("type Canvas/TextInputPanel/InputField My\"Bot\nclick Canvas/TextInputPanel/OKButton");
		Assert.NotNull(SavedAI("MyBot"));

		// A renamed AI is found under its new name only: its old name is free again.
		Play("click Canvas/AIEditorScreen/AIListPanel/AIList/Table/Fighter\nclick Canvas/AIEditorScreen/AIListPanel/RenameAIButton\n" +
			"type Canvas/TextInputPanel/InputField Brawler\nclick Canvas/TextInputPanel/OKButton\n" +
			"click Canvas/AIEditorScreen/AIListPanel/AddAIButton\ntype Canvas/TextInputPanel/InputField Fighter\nclick Canvas/TextInputPanel/OKButton");
		Assert.NotNull(PlayerAIStorageManager.Instance.GetObject("Brawler", false));
		Assert.NotNull(SavedAI("Fighter"));

		// Deleting the first AI shows the one that is now first, selected in the list.
		Play("click Canvas/AIEditorScreen/AIListPanel/AIList/Table/Gladiator\nclick Canvas/AIEditorScreen/AIListPanel/DeleteAIButton");
		// Delete asks first: Gladiator is still there until A is clicked.
		Assert.NotNull(PlayerAIStorageManager.Instance.GetObject("Gladiator", false));
		Play("click Canvas/ABQuestionPanel/AButton");
		Assert.Null(SavedAI("Gladiator"));
		string first = PlayerAIStorageManager.Instance.GetObjects()[0].Name;
		Assert.Equal(first, StandInEngine.Find("Canvas/AIEditorScreen/AIViewer").GetComponent<AIViewer>().AI.Name);
		Assert.True(StandInEngine.Find("Canvas/AIEditorScreen/AIListPanel/AIList/Table/" + first).GetComponent<UnityEngine.UI.Toggle>().isOn);
	}

	[Fact]
	public void NodeGraphAddsAndLinksNodesAndTheEditorAppliesAChange()
	{
		Launch();
		// Dragging node 1's output onto empty space opens the node type list. NeutralToggle then
		// makes a new node, appended last and linked from node 1.
		Play(AIEditor + "\nclick Canvas/AIEditorScreen/AIListPanel/AIList/Table/Fighter\n" +
			"drag " + Nodes + "AINodeViewer_1/Outputs/AINodeOutput(Clone)/DragZone Canvas/AIEditorScreen/AIViewer\n" +
			"click Canvas/AINodeTypeListPanel/NeutralToggle");
		AI fighter = SavedAI("Fighter");
		AINode added = fighter.Nodes[fighter.Nodes.Count - 1];
		Assert.Contains(added.ID, fighter.GetNode(1).OutputIDs);

		// Dropping the new node's output on node 3 links it, and the type list is closed.
		Play("drag " + Nodes + "AINodeViewer_" + added.ID + "/Outputs/AINodeOutput(Clone)/DragZone " + Nodes + "AINodeViewer_3");
		Assert.Equal(new[] { 3 }, SavedAI("Fighter").GetNode(added.ID).OutputIDs.ToArray());
		Assert.Null(StandInEngine.Find("Canvas/AINodeTypeListPanel"));

		Play("click Canvas/AIEditorScreen/AIListPanel/AIList/Table/Gladiator\nclick " + Nodes + "AINodeViewer_2\n" +
			"click Canvas/AIEditorScreen/SelectionMenu/EditNodeButton\nclick Canvas/AINodeEditorPanel/ConditionGroup/NegativeConditionToggle\n" +
			"click Canvas/AINodeEditorPanel/ApplyButton");
		// The edit is saved into Gladiator's node 2 once Apply is clicked.
		Assert.True(SavedAI("Gladiator").GetNode(2).NegativeCondition);

		// The pointer over a node shows its tooltip; a long press opens its options, which act on it.
		Play("hover " + Nodes + "AINodeViewer_3");
		Assert.Equal(SavedAI("Gladiator").GetNode(3).ToString(), Label(Nodes + "AINodeViewer_3/Tooltip/Label"));
		Play("hover Canvas/AIEditorScreen/AIViewer");
		Assert.Null(StandInEngine.Find(Nodes + "AINodeViewer_3/Tooltip"));
		int count = SavedAI("Gladiator").Nodes.Count;
		Play("press " + Nodes + "AINodeViewer_3 1\nclick Canvas/AINodeOptionsPanel/DuplicateButton");
		// The long press opens the options, and Duplicate adds one node to the saved AI.
		Assert.Equal(count + 1, SavedAI("Gladiator").Nodes.Count);
	}

	[Fact]
	public void BlueprintsAreAddedAndTheirModulesChanged()
	{
		Launch();
		// Entering shows the hidden list panel, filled, through UIPanel.Show: it is counted and a click beside it closes it.
		Play("Admin ADMIN_PASSWORD_PLACEHOLDER\nDebug\nclick Canvas/TitleScreen/PlayButton\nclick Canvas/MainMenuScreen/BlueprintsButton");
		// The stat key is the panel's scene path plus _PanelShow, so one show counts 1.
		Assert.Equal(1, GladiabotsPlayerStatManager.Instance.GetStatInt("Canvas/BlueprintsScreen/BlueprintListPanel_PanelShow"));
		Assert.NotNull(StandInEngine.Find("Canvas/BlueprintsScreen/BlueprintListPanel/BlueprintList/Table/Scout"));
		Play("click Canvas/BlueprintsScreen/ScreenOverlay");
		Assert.False(BlueprintListPanel.Instance.gameObject.activeSelf);
		// The list button reopens the panel. The new Sniper is selected, and its locomotion is set
		// to the next module.
		Play("click Canvas/BlueprintsScreen/BlueprintListButton\nclick Canvas/BlueprintsScreen/BlueprintListPanel/AddButton\ntype Canvas/TextInputPanel/InputField Sniper\nclick Canvas/TextInputPanel/OKButton\n" +
			"click Canvas/BlueprintsScreen/BlueprintListPanel/BlueprintList/Table/Sniper\nclick Canvas/BlueprintsScreen/LocomotionModuleGroup/NextButton");
		Assert.Equal("Sniper", Label("Canvas/BlueprintsScreen/BlueprintName"));
		Blueprint sniper = System.Array.Find(Newtonsoft.Json.JsonConvert.DeserializeObject<Blueprint[]>(PlayerPrefs.GetString("PlayerBlueprints_0")), b => b.Name == "Sniper");
		Assert.Equal(Label("Canvas/BlueprintsScreen/LocomotionModuleGroup/ModuleButton/Label"), sniper.locomotionModule.ToString());
		// The saved module matches the button label and is no longer the enum's default value.
		Assert.NotEqual(default(LocomotionModule), sniper.locomotionModule);
		Play("click Canvas/BlueprintsScreen/LocomotionModuleGroup/ModuleButton");
		Assert.NotNull(StandInEngine.Find("Canvas/BlueprintsScreen/LocomotionModuleListPanel/ModuleList").GetComponent<LocomotionModuleUIList>());

		// BACK leaves neither the list panel nor a module list shown.
		Assert.DoesNotContain("ListPanel", Play("click Canvas/BlueprintsScreen/BackButton\nshow"));
	}

	static string BotLine()
	{
		// Picks the line that show prints for player 1's first bot, starting with its path, a
		// space and a parenthesis. Returns null when no line matches.
		return System.Array.Find(Play("show").Split('\n'), line => line.StartsWith("World/EntityViewers/P1Bot1 ("));
	}

	static UnityEngine.UI.Button Button(string path)
	{
		return StandInEngine.Find(path).GetComponent<UnityEngine.UI.Button>();
	}
}
