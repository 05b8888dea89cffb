/*
 * Tests the virus war level scripts against a CBattleRoom and two CPlayer objects whose
 * cell_indexes counts are each side's pieces: player0 is blue and player1 is red. They check the
 * counters and end panels, best score and played or won counts kept in PlayerPrefs, soundtrack
 * intensity from one side's pieces, and the room ratio set from the screen size.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class VirusBattleTests : Scene
{
    VirusWarLevelManager manager;
    CBattleRoom room;

    /// <summary>
    /// Each player's list holds as many indexes as its count, starting from 0, so blue 2 gives [0,
    /// 1].
    /// </summary>
    void BuildBattle(int blue, int red)
    {
        room = Make<CBattleRoom>();
        Make<CPlayer>("player0").cell_indexes = Enumerable.Range(0, blue).ToList();
        Make<CPlayer>("player1").cell_indexes = Enumerable.Range(0, red).ToList();
        manager = Make<VirusWarLevelManager>();
        manager.ragePiecesAmountText = Txt();
        manager.calmPiecesAmountText = Txt();
        manager.winnigPanel = Go("win");
        manager.loosingPanel = Go("lose");
    }

    [Fact]
    public void PiecesShownThenLoserPanelAtGameOver()
    {
        Host.Build(() => BuildBattle(2, 5));
        Host.Step();
        // The rage counter shows red's 5 pieces and the calm counter shows blue's 2.
        Assert.Equal("5", manager.ragePiecesAmountText.text);
        Assert.Equal("2", manager.calmPiecesAmountText.text);
        Assert.False(manager.loosingPanel.activeSelf);
        room.cBattleRoomGameOver = true;
        Host.Step();
        Assert.True(manager.loosingPanel.activeSelf);
        Assert.False(manager.winnigPanel.activeSelf);
    }

    [Theory]
    [InlineData(5, 2, true)]
    [InlineData(4, 4, false)]
    public void WinnerPanelOnlyWhenBlueLeads(int blue, int red, bool win)
    {
        Host.Build(() => BuildBattle(blue, red));
        room.cBattleRoomGameOver = true;
        Host.Step();
        Assert.Equal(win, manager.winnigPanel.activeSelf);
        Assert.False(manager.loosingPanel.activeSelf);
    }

    [Fact]
    public void BestScoreSavedOnlyWhenHigher()
    {
        PlayerPrefs.SetInt("AmokGameModeBScore", 3);
        Host.Build(() => BuildBattle(1, 1));
        Host.Step();
        // With 3 stored, the first save is expected to leave 4; once 9 is stored, a second save
        // keeps 9.
        manager.SavePrefFunction();
        Assert.Equal(4, PlayerPrefs.GetInt("AmokGameModeBScore"));
        PlayerPrefs.SetInt("AmokGameModeBScore", 9);
        manager.SavePrefFunction();
        Assert.Equal(9, PlayerPrefs.GetInt("AmokGameModeBScore"));
    }

    [Theory]
    [InlineData(0, 3, 2)]
    [InlineData(1, 3, 1)]
    [InlineData(2, 0, 0)]
    public void CountersSavedAndReadBackAfterReload(int action, int played, int wins)
    {
        Host.SetScenes("Menu", "Battle");
        PlayerPrefs.SetInt("played", 2);
        PlayerPrefs.SetInt("wins", 1);
        VirusWarBScore score = null;
        // The handler makes a new VirusWarBScore on each load of Battle, so the NotSame check
        // shows the action reloaded the scene and the counters were read back from prefs.
        SceneManager.sceneLoaded += (s, m) =>
        {
            if (s.name != "Battle") return;
            score = Make<VirusWarBScore>();
            score.gamePlayedPrefName = "played";
            score.gameWinsPrefName = "wins";
        };
        SceneManager.LoadScene("Battle");
        Host.Run(0.05f);
        var first = score;
        if (action == 0) score.SaveBestScoreByWinning();
        if (action == 1) score.SaveBestScoreByLosing();
        if (action == 2) score.ResetBestScore();
        Host.Run(0.05f);
        Assert.NotSame(first, score);
        Assert.Equal(played, score.gamePlayedAmount);
        Assert.Equal(wins, score.gameWinsAmount);
    }

    [Theory]
    [InlineData(true, 9, 0)]
    [InlineData(true, 10, 1)]
    [InlineData(true, 35, 2)]
    [InlineData(true, 36, 3)]
    [InlineData(false, 3, 0)]
    [InlineData(false, 4, 1)]
    [InlineData(false, 26, 2)]
    [InlineData(false, 27, 3)]
    public void MusicIntensityFollowsPieces(bool blue, int pieces, int expected)
    {
        DynamicSoundtrackController dsc = null;
        Host.Build(() =>
        {
            BuildBattle(blue ? pieces : 0, blue ? 0 : pieces);
            dsc = Make<DynamicSoundtrackController>();
            dsc.tag = "DynamicSoundController";
            // Starting from -1 means an expected 0 shows that the controller wrote a value.
            dsc.intensity = -1;
            Make<VirusWarDynamicAudioCTRL>().musicAfectedBy = blue ? VirusWarDynamicAudioCTRL.MusicAfectedBy.BluePlayer : VirusWarDynamicAudioCTRL.MusicAfectedBy.RedPlayer;
        });
        Host.Step();
        Assert.Equal(expected, dsc.intensity);
    }

    [Theory]
    [InlineData(true, 590, 960, 1.28f)]
    [InlineData(true, 540, 960, 1.28f)]
    [InlineData(true, 600, 1024, 1.34f)]
    [InlineData(true, 480, 800, 1.07f)]
    [InlineData(true, 720, 1280, 1.68f)]
    [InlineData(true, 1080, 1920, 2.54f)]
    [InlineData(true, 720, 1024, 0.5f)]
    [InlineData(false, 720, 1280, 0.5f)]
    public void RoomRatioFitsScreen(bool auto, int width, int height, float ratio)
    {
        Host.SetScreen(width, height);
        VirusWResolutionAdjust resolution = null;
        Host.Build(() =>
        {
            room = Make<CBattleRoom>();
            room.ratio = 0.5f;
            Make<VirusWarAdaptScreen>().useAutoRatio = auto;
            resolution = Make<VirusWResolutionAdjust>();
        });
        Host.Step();
        Assert.Equal(ratio, room.ratio);
        Assert.Equal(new[] { width, height }, new[] { (int)resolution.widthRes, (int)resolution.heightRes });
    }
}
