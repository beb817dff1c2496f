/*
 * Plays the Grab tutorial from the title screen to its end, one input at a time, and after each
 * checks which step the tutorial manager is on. Step plays the input and returns the current
 * step's name, or null once no step is left. Between steps the test checks what the player is
 * offered or shown: no leaving or playing early, the ball's tutorial marker while its step lasts,
 * and the victory and closing message.
 */
using GARVINOR.Games.Gladiabots;
using UnityEngine;
using Xunit;

// Job 15: a tutorial mission runs its steps to the end, played through typed input.
[Collection("Engine")]
public class SceneTutorialsTests
{
	public SceneTutorialsTests()
	{
		StartTests.Fresh();
		Program.Start();
	}

	static string Step(string input)
	{
		StartTests.Play(input);
		TutorialStep step = TutorialManager.Instance.GetCurrentStep();
		return step == null ? null : step.Name;
	}

	[Fact]
	public void GrabTutorialRunsItsStepsToTheEnd()
	{
		Assert.Equal("Welcome", Step("click Canvas/TitleScreen/PlayButton\nclick Canvas/MainMenuScreen/TutorialMissionsButton\n" +
			"click Canvas/TutorialMissionsScreen/MissionList/Table/Tutorial: Grab/Button\n"));
		Assert.StartsWith("Welcome!", StartTests.Label("Canvas/MessagePanel/Message"));
		// Neither leaving nor playing is offered before the step that asks for it.
		Assert.Equal("Welcome", Step("click Canvas/GameScreen/BackButton\nclick Canvas/GameScreen/Playback/PlayButton\n"));
		Assert.Null(StandInEngine.Find("Canvas/ABQuestionPanel"));
		Assert.False(GladiabotsGame.Instance.IsRunning);
		Assert.Equal("Select your bot", Step("wait 3\nclick Canvas/MessagePanel/ConfirmButton\n"));
		Assert.Equal("Its AI", Step("click World/EntityViewers/P1Bot1\n"));
		Assert.Null(StandInEngine.Find("World/EntityViewers/P0Ball3/TutorialUI"));
		Assert.Equal("The ball", Step("wait 3\nclick Canvas/MessagePanel/ConfirmButton\n"));
		Assert.NotNull(StandInEngine.Find("World/EntityViewers/P0Ball3/TutorialUI"));
		Assert.Equal("Play", Step("wait 2\n"));
		Assert.Equal("Ball held", Step("click Canvas/GameScreen/Playback/PlayButton\n"));
		// Fifteen seconds of play end the match, and with it the tutorial: no step is left, the
		// ball's marker is gone and BACK can be used again.
		Assert.Null(Step("wait 15\n"));
		Assert.False(TutorialManager.Instance.IsRunning());
		Assert.Null(StandInEngine.Find("World/EntityViewers/P0Ball3/TutorialUI"));
		Assert.True(StandInEngine.Find("Canvas/GameScreen/BackButton").GetComponent<UnityEngine.UI.Button>().interactable);
		Assert.Equal("VICTORY", StartTests.Label("Canvas/GameOverPanel/Title"));
		Assert.StartsWith("Well done!", StartTests.Label("Canvas/MessagePanel/Message"));
	}
}
