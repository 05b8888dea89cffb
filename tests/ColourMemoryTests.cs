/*
 * Tests for the colour-memory controller MemoriaLacumGameCTRL in story and free play, checked
 * through PlayerPrefs keys, panels and Text fields. BuildGame creates the controller with its
 * game, intro, panels and first-game object lists, and fills every public Text field with a label
 * named after the field. When music steps are passed, BuildGame also adds
 * ComaMLacumDynamicAudioCTRL with three level thresholds. PlayerPrefs values are set before
 * BuildGame, and the story test calls Host.Reset between two builds to check what the next load
 * does.
 */
using UnityEngine;
using Xunit;

public class ColourMemoryTests : Scene
{
    MemoriaLacumGameCTRL game;

    /// <summary>
    /// steps is empty by default, and then no audio controller is made; when given, it must hold at
    /// least three values.
    /// </summary>
    void BuildGame(bool story, int target = 15, float minutes = 15, params int[] steps)
    {
        Host.Build(() =>
        {
            game = Make<MemoriaLacumGameCTRL>();
            game.storyMode = story;
            game.targetLevel = target;
            game.timerCountDownMinutes = minutes;
            game.gameGO = Make<Game>().transform;
            game.introManagerScriptGO = Make<IntroManagerScript>().transform;
            game.winningPanelGO = Go("win", false);
            game.losePanelGO = Go("lose", false);
            game.gosTOActiveAfterFirst = new[] { Go("after", false) };
            game.gosTODeactiveAfterFirst = new[] { Go("first") };
            // Reflection matches only fields typed Text, so a new Text field on the controller
            // gets its own label without changing this helper.
            foreach (var f in typeof(MemoriaLacumGameCTRL).GetFields())
                if (f.FieldType == typeof(UnityEngine.UI.Text)) f.SetValue(game, Txt(f.Name));
            if (steps.Length == 0) return;
            var a = Make<ComaMLacumDynamicAudioCTRL>();
            (a.changeMusicStep1, a.changeMusicStep2, a.changeMusicStep3) = (steps[0], steps[1], steps[2]);
        });
    }

    [Fact]
    public void StoryLossResetsProgressOnTheNextLoad()
    {
        // With story level 1 stored, the build is expected to start at level 2 with the intro
        // disabled and the after-first objects swapped in.
        PlayerPrefs.SetInt("currentStoryLevel", 1);
        BuildGame(true, 15, 0.05f);
        Assert.Equal(2, game.currentLevel);
        Assert.False(game.introManagerScriptGO.GetComponent<IntroManagerScript>().enabled);
        Assert.True(game.gosTOActiveAfterFirst[0].activeSelf);
        Assert.False(game.gosTODeactiveAfterFirst[0].activeSelf);
        // 0.05 minutes is 3 seconds, so the lose panel is still hidden at 2.9 s and shown by 3.1
        // s.
        Host.Run(2.9f);
        Assert.False(game.losePanelGO.activeSelf);
        Host.Run(0.2f);
        Assert.True(game.losePanelGO.activeSelf);
        Assert.False(game.winningPanelGO.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("ColorStoryLose"));

        // A fresh build after the recorded loss starts back at level 1, clears both keys and keeps
        // the first-game object active.
        Host.Reset();
        BuildGame(true);
        Assert.Equal(1, game.currentLevel);
        Assert.Equal(0, PlayerPrefs.GetInt("currentStoryLevel"));
        Assert.Equal(0, PlayerPrefs.GetInt("ColorStoryLose"));
        Assert.True(game.gosTODeactiveAfterFirst[0].activeSelf);
    }

    [Fact]
    public void CountdownShowsMinutesAndSecondsAndTargetWins()
    {
        // A stored 6 makes this game level 7, equal to the target, so the win panel shows within
        // 0.3 s. The 2-minute timer reads 01 : 59 after 0.3 s: zero-padded, and not rounded up to
        // 02 : 00.
        PlayerPrefs.SetInt("currentLevel", 6);
        BuildGame(false, 7, 2f);
        Host.Run(0.3f);
        Assert.Equal("01 : 59", game.TimerAmountText.text);
        Assert.Equal("7", game.currentLevelAmountText.text);
        Assert.True(game.winningPanelGO.activeSelf);
        // In this timed mode the moves label is made transparent and the timer label white.
        Assert.Equal(Color.clear, game.MovesAmountText.color);
        Assert.Equal(Color.white, game.TimerAmountText.color);
    }

    [Fact]
    public void MovesGoalIsLostAtTheMovesLimit()
    {
        BuildGame(false);
        // The moves mode is chosen after the build. The loss is expected only when currentMove
        // reaches turns: move 2 of 3 keeps playing, and move 3 of 3 opens the lose panel.
        game.gameType = MemoriaLacumGameCTRL.GameType.ByLevTargetAtMoves;
        game.gameGO.GetComponent<Game>().turns = 3;
        game.currentMove = 2;
        Host.Step();
        Assert.False(game.losePanelGO.activeSelf);
        Assert.Equal(Color.white, game.MovesAmountText.color);
        game.currentMove = 3;
        Host.Step();
        Assert.True(game.losePanelGO.activeSelf);
        Assert.False(game.winningPanelGO.activeSelf);
    }

    [Theory]
    [InlineData(2, 1)]
    [InlineData(5, 2)]
    [InlineData(9, 3)]
    [InlineData(10, 0)]
    public void MusicStepFollowsTheLevel(int level, int intensity)
    {
        // Storing level - 1 plays the given level, as in the story test where a stored 1 gives
        // level 2. Thresholds 2, 5 and 9 map levels 2, 5 and 9 to intensities 1 to 3, and level
        // 10, the target, to 0.
        PlayerPrefs.SetInt("currentLevel", level - 1);
        var dsc = Make<DynamicSoundtrackController>();
        dsc.tag = "DynamicSoundController";
        BuildGame(false, 10, 15, 2, 5, 9);
        Host.Step();
        Assert.Equal(intensity, dsc.intensity);
    }

    [Theory]
    [InlineData(false, "5")]
    [InlineData(true, "1")]
    public void BestScoreLabelShowsStoredScorePlusOne(bool reset, string shown)
    {
        // A stored 4 is shown as 5. With the reset flag the key is set to 0 first, so the label
        // shows 1.
        PlayerPrefs.SetInt("MLBest", 4);
        var label = Txt();
        Host.Build(() =>
        {
            var b = label.gameObject.AddComponent<MLacumBestScoreText>();
            b.pref_KEY = "MLBest";
            b.resetBestSC_PlayerPref = reset;
        });
        Host.Step();
        Assert.Equal(shown, label.text);
        Assert.Equal(reset ? 0 : 4, PlayerPrefs.GetInt("MLBest"));
    }
}
