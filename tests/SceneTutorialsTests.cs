using System.IO;
using GARVINOR.Games.Gladiabots;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Job 15: a tutorial mission runs its steps to the end, played through typed input.
[Collection("Engine")]
public class SceneTutorialsTests
{
	public SceneTutorialsTests()
	{
		StandInEngine.Reset();
		PlayerPrefs.DeleteAll();
		Program.Start();
	}

	static string Step(string input)
	{
		Program.Play(new StringReader(input));
		TutorialStep step = TutorialManager.Instance.GetCurrentStep();
		return step == null ? null : step.Name;
	}

	static string Text(string path)
	{
		GameObject go = StandInEngine.Find(path);
		return go == null ? null : go.GetComponent<Text>().text;
	}

	[Fact]
	public void GrabTutorialRunsItsStepsToTheEnd()
	{
		Assert.Equal("Welcome", Step("click Canvas/TitleScreen/PlayButton\nclick Canvas/MainMenuScreen/TutorialMissionsButton\n" +
			"click Canvas/TutorialMissionsScreen/MissionList/Table/Tutorial: Grab/Button\n"));
		Assert.StartsWith("Welcome!", Text("Canvas/MessagePanel/Message"));
		Assert.Equal("Select your bot", Step("wait 3\nclick Canvas/MessagePanel/ConfirmButton\n"));
		Assert.Equal("HIGHLIGHT P1Bot1", Text("Canvas/TutorialWorldHighlighter/Highlight/Label"));
		Assert.Equal("Its AI", Step("click World/EntityViewers/P1Bot1\n"));
		Assert.Equal("HIGHLIGHT AIDebugger", Text("Canvas/TutorialUIHighlighter/Highlight/Label"));
		Assert.Equal("The ball", Step("wait 3\nclick Canvas/MessagePanel/ConfirmButton\n"));
		Assert.Equal("Play", Step("wait 2\n"));
		Assert.Equal("HIGHLIGHT PlayButton", Text("Canvas/TutorialUIHighlighter/Highlight/Label"));
		Assert.Equal("Ball held", Step("click Canvas/GameScreen/Playback/PlayButton\n"));
		Assert.Null(Step("wait 15\n"));
		Assert.False(TutorialManager.Instance.IsRunning());
		Assert.Equal("VICTORY", Text("Canvas/GameOverPanel/Title"));
		Assert.StartsWith("Well done!", Text("Canvas/MessagePanel/Message"));
	}
}
