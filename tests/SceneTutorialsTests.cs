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
		Assert.Equal("Select your bot", Step("wait 3\nclick Canvas/MessagePanel/ConfirmButton\n"));
		Assert.Equal("HIGHLIGHT P1Bot1", StartTests.Label("Canvas/TutorialWorldHighlighter/Highlight/Label"));
		Assert.Equal("Its AI", Step("click World/EntityViewers/P1Bot1\n"));
		Assert.Equal("HIGHLIGHT AIDebugger", StartTests.Label("Canvas/TutorialUIHighlighter/Highlight/Label"));
		Assert.Equal("The ball", Step("wait 3\nclick Canvas/MessagePanel/ConfirmButton\n"));
		Assert.Equal("Play", Step("wait 2\n"));
		Assert.Equal("HIGHLIGHT PlayButton", StartTests.Label("Canvas/TutorialUIHighlighter/Highlight/Label"));
		Assert.Equal("Ball held", Step("click Canvas/GameScreen/Playback/PlayButton\n"));
		Assert.Null(Step("wait 15\n"));
		Assert.False(TutorialManager.Instance.IsRunning());
		Assert.Equal("VICTORY", StartTests.Label("Canvas/GameOverPanel/Title"));
		Assert.StartsWith("Well done!", StartTests.Label("Canvas/MessagePanel/Message"));
	}
}
