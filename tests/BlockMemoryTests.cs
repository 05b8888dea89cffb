/*
 * Tests for the block-memory level. Each test builds a GameManager and an NmemosineLevelCTRL
 * through BuildGame inside Host.Build. It then advances the scene with Host.Step or Host.Run and
 * asserts on panels, labels, music intensity or menu state. BuildGame wires the win and lose
 * panels, a hud object listed in gosToDeactive and a generator object held by BGenratorNoPersist.
 * The HUD and music tests add their own components after BuildGame, inside the same build
 * callback.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BlockMemoryTests : Scene
{
    GameManager game;
    NmemosineLevelCTRL level;

    /// <summary>
    /// current is the level reached, target the level that wins, and over sets isGameOver, which
    /// the end test treats as a loss. The win and lose panels are made with false as the second
    /// argument and the hud and generator without it. The no-ending case expects that starting
    /// split unchanged: both panels off, hud and generator on.
    /// </summary>
    void BuildGame(int current, int target, bool over = false)
    {
        game = Make<GameManager>();
        game.level = current;
        game.isGameOver = over;
        level = Make<NmemosineLevelCTRL>();
        level.targetLevel = target;
        level.gameManager = game;
        level.winPanelGO = Go("win", false);
        level.loosingPanelGO = Go("lose", false);
        level.gosToDeactive = new[] { Go("hud") };
        Make<BGenratorNoPersist>().gosToNoPersist = new[] { Go("generator") };
    }

    [Theory]
    [InlineData(8, false, true, false)]
    [InlineData(5, true, false, true)]
    [InlineData(7, false, false, false)]
    public void GameEndsAtTargetLevelOrGameOver(int current, bool over, bool win, bool lose)
    {
        // The target is 8 in every case. Row one reaches it at level 8 and wins. Row two is only
        // at level 5 but is game over, so it loses. Row three at level 7 shows neither panel.
        Host.Build(() => BuildGame(current, 8, over));
        // The objects are looked up by name before stepping because GameObject.Find does not
        // return inactive objects, and the controller may switch them off.
        var generator = GameObject.Find("generator");
        var hud = GameObject.Find("hud");
        Host.Step();
        Assert.Equal(win, level.winPanelGO.activeSelf);
        Assert.Equal(lose, level.loosingPanelGO.activeSelf);
        // Either ending turns both the generator and the hud off; with no ending both stay on.
        Assert.Equal(new[] { !(win || lose), !(win || lose) }, new[] { generator.activeSelf, hud.activeSelf });
    }

    [Fact]
    public void HudShowsMemoriesChancesAndLevelsNeeded()
    {
        NmemosineInGamePanel panel = null;
        Text need = null;
        Host.Build(() =>
        {
            BuildGame(3, 8);
            game.live = 5;
            panel = Make<NmemosineInGamePanel>();
            panel.memoriesAmountText = Txt();
            panel.chancesAmountText = Txt();
            need = Txt("need");
            need.gameObject.AddComponent<MnemoMemoNeedText>();
        });
        Host.Step();
        // With level 3 reached and a target of 8, the expected labels are 2 memories and 5 needed,
        // which agree with 3 - 1 and 8 - 3; chances shows live, 5.
        Assert.Equal("2", panel.memoriesAmountText.text);
        Assert.Equal("5", panel.chancesAmountText.text);
        Assert.Equal("5", need.text);
    }

    /// <summary>
    /// Each two levels raise the expected intensity by one, from 1 at level 2 to 4 at level 8,
    /// while game over expects 0 even at level 4.
    /// </summary>
    [Theory]
    [InlineData(2, false, 1)]
    [InlineData(4, false, 2)]
    [InlineData(6, false, 3)]
    [InlineData(8, false, 4)]
    [InlineData(4, true, 0)]
    public void MusicIntensityFollowsLevel(int current, bool over, int expected)
    {
        DynamicSoundtrackController4Steps dsc = null;
        Host.Build(() =>
        {
            BuildGame(current, 10, over);
            dsc = Make<DynamicSoundtrackController4Steps>();
            dsc.tag = "DynamicSoundController";
            // Starting at -1 means an expected 0 passes only if the sound component really writes
            // the value.
            dsc.intensity = -1;
            Make<NmemosineDynamicSound>().gameManager = game;
        });
        Host.Step();
        Assert.Equal(expected, dsc.intensity);
    }

    [Fact]
    public void MenuKnowsWhenAMemorySceneIsActive()
    {
        // Three scenes are registered so Mnemo1 can be loaded later, and DontDestroyOnLoad keeps
        // the same menu component alive to be checked before and after the load.
        Host.SetScenes("Menu", "Mnemo1", "Mnemo2");
        NmemosineMenuUIActivations menu = null;
        Host.Build(() =>
        {
            menu = Make<NmemosineMenuUIActivations>();
            menu.MnemoSceneGamesNames = new[] { "Mnemo1", "Mnemo2" };
            Object.DontDestroyOnLoad(menu.gameObject);
        });
        Host.Step();
        Assert.True(menu.isNotMnemoScene);
        SceneManager.LoadScene("Mnemo1");
        // The short run gives the scene load time to finish before the flag is read again.
        Host.Run(0.05f);
        Assert.False(menu.isNotMnemoScene);
    }
}
