/*
 * Checks that the maze mode chooser sets the level's mode, and that the story-mode saver writes
 * its PlayerPrefs keys on start and when an ending is chosen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MazeTests : Scene
{
    [Theory]
    [InlineData(true, ComaQMazeLevelCTRL.GameModeType.byTime)]
    [InlineData(false, ComaQMazeLevelCTRL.GameModeType.byMoves)]
    public void TimeModeIsSetWhenChosen(bool timeMode, ComaQMazeLevelCTRL.GameModeType expected)
    {
        var level = Make<ComaQMazeLevelCTRL>();
        Host.Build(() =>
        {
            // The chooser reaches the level only through comaQmazeCTRL_TR, so one Step must copy
            // the choice over.
            var modes = Make<ComaQMazeAloneGModes>();
            modes.comaQmazeCTRL_TR = level.transform;
            modes.timeMode = timeMode;
        });
        Host.Step();
        Assert.Equal(expected, level.gameModeType);
    }

    StoryModeLevlPrefsSavings BuildStory(bool won)
    {
        // Exactly one of the two panels is active, which decides between win and game over; the
        // Step runs start, which writes the prefs.
        Host.SetScenes("maze", "finals");
        var story = Make<StoryModeLevlPrefsSavings>();
        story.storyModeGameOverID = 3;
        story.gameOverScene = "finals";
        story.winPanelGo = Go("win", won);
        story.gameOverPanelGO = Go("over", !won);
        Host.Step();
        return story;
    }

    [Fact]
    public void GameOverSavesItsEndingAndLoadsTheFinals()
    {
        var story = BuildStory(false);
        Assert.Equal(3, PlayerPrefs.GetInt("GameOverSceneID"));
        Assert.False(PlayerPrefs.HasKey("QmazeStoryPassed"));
        story.LoadFinalsScene();
        Host.Step();
        Assert.Equal("finals", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void WinSavesTheLevelPassedAndTheNextEnding()
    {
        var story = BuildStory(true);
        Assert.Equal(1, PlayerPrefs.GetInt("QmazeStoryPassed"));
        story.LoadWinningFinal();
        // The winning final stores one past storyModeGameOverID, so 3 becomes 4.
        Assert.Equal(4, PlayerPrefs.GetInt("GameOverSceneID"));
    }
}
