using System.Linq;
using DiceMaster;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DiceDuelTests : Scene
{
    LokiLevelCTRL duel;

    Dice Die(string name, params string[] faces)
    {
        var die = Make<Dice>(name);
        die.gameObject.AddComponent<Rigidbody>();
        die.gameObject.AddComponent<Spinner>();
        die.gameObject.AddComponent<Thrower>();
        die.gameObject.AddComponent<DiceIndependentResult>();
        foreach (var face in faces) Make<SpriteRenderer>(face, die.gameObject).sprite = new Sprite { name = face };
        return die;
    }

    void BuildDuel(int rounds, string face = "White")
    {
        Host.Build(() =>
        {
            duel = Make<LokiLevelCTRL>();
            duel.totalRounds = rounds;
            duel.timeBetwStates = 1f;
            duel.playerDices = new[] { Die("p1"), Die("p2"), Die("p3") };
            duel.lokiDices = new[] { Die("l1"), Die("l2") };
            duel.magicDices = new[] { Die("m", face) };
            duel.addFacesActionName = "White";
            duel.restFacesActionName = "Blue";
            duel.multFacesActionName = "Green";
            duel.divFacesActionName = "None";
            duel.playerDiceIndResults = duel.playerDices.Select(d => d.GetComponent<DiceIndependentResult>()).ToArray();
            duel.lokiDiceIndResults = duel.lokiDices.Select(d => d.GetComponent<DiceIndependentResult>()).ToArray();
            duel.playerDiceText = duel.playerDices.Select(d => Txt()).ToArray();
            duel.lokiDiceText = duel.lokiDices.Select(d => Txt()).ToArray();
            foreach (var f in typeof(LokiLevelCTRL).GetFields().Where(f => f.FieldType == typeof(Text) && f.GetValue(duel) == null)) f.SetValue(duel, Txt(f.Name));
            duel.playerWinText = Txt();
            duel.winningPanelGO = Go("win");
            duel.loosingPanelGO = Go("lose");
            duel.magicFaceResultImgUI = Make<Image>();
            duel.throwBtn = Make<Button>();
            duel.nextRoundBtn = Make<Button>();
        });
    }

    [Fact]
    public void RoundScoresTheNumbersTheDiceReported()
    {
        BuildDuel(10);
        Host.Run(0.1f);
        Assert.True(duel.throwBtn.interactable);
        duel.PlayerThrow();
        Assert.True(Host.RunUntil(() => duel.roundState == LokiLevelCTRL.RoundState.EndRound, 10f));
        var player = duel.playerDices.Select(d => d.GetComponent<DiceIndependentResult>().diceResult).ToArray();
        var loki = duel.lokiDices.Select(d => d.GetComponent<DiceIndependentResult>().diceResult).ToArray();
        Assert.All(player.Concat(loki), n => Assert.InRange(n, 1, 6));
        Assert.Equal(player[0] + player[1], duel.playerTotal);
        Assert.Equal(loki.Sum(), duel.lokiTotal);
        Assert.True(duel.magicDiceWhiteBLockedText.enabled);
        Assert.True(duel.nextRoundBtn.interactable);
        duel.NextRoundAction();
        Host.Step();
        Assert.Equal("2", duel.currentRoundText.text);
    }

    static void Show(Dice[] dice, params int[] n) { for (int i = 0; i < n.Length; i++) dice[i].onShowNumber.Invoke(n[i]); }

    // Player 3, 5, 2 and Loki 4, 4: the magic face cancels a player die or takes 10 from Loki.
    // With two rounds the final panel opens as round 2 starts; a tie goes to Loki.
    [Theory]
    [InlineData("White", 8, 8)]
    [InlineData("Blue", 5, 8)]
    [InlineData("Green", 7, 8)]
    [InlineData("None", 10, -2)]
    public void MagicFaceCancelsADieAndTheLastRoundPicksTheWinner(string face, int player, int loki)
    {
        BuildDuel(2, face);
        Host.Step();
        duel.PlayerThrow();
        Assert.True(Host.RunUntil(() => duel.roundState == LokiLevelCTRL.RoundState.Computation, 10f));
        Show(duel.playerDices, 3, 5, 2);
        Show(duel.lokiDices, 4, 4);
        Host.Step();
        Assert.Equal(LokiLevelCTRL.RoundState.EndRound, duel.roundState);
        Assert.Equal((player, loki), (duel.playerTotal, duel.lokiTotal));
        Assert.Equal(loki.ToString(), duel.lokiTotalText.text);
        Assert.Equal("5", duel.playerDiceText[1].text);
        Assert.False(duel.winningPanelGO.activeSelf || duel.loosingPanelGO.activeSelf);
        duel.NextRoundAction();
        Host.Step();
        Assert.Equal(player > loki, duel.winningPanelGO.activeSelf);
        Assert.Equal(player <= loki, duel.loosingPanelGO.activeSelf);
    }

    [Fact]
    public void MusicFollowsTheRoundAndFallsSilentAtTheLast()
    {
        var dsc = Make<DynamicSoundtrackController>();
        dsc.tag = "DynamicSoundController";
        BuildDuel(10);
        Make<LokiDynamicAudioCTRL>();
        foreach (var step in new[] { 1, 1, 1, 2, 2, 2, 3, 3, 3, 0 })
        {
            Host.Step();
            Assert.Equal(step, dsc.intensity);
            duel.NextRoundAction();
        }
    }

    [Fact]
    public void LostEffectFadesThenFinalsSceneLoads()
    {
        Host.SetScenes("Loki", "Coma_FinalsSceneBase");
        var fx = Make<_2dxFX_DestroyedFX>();
        fx.Destroyed = 1f;
        Host.Build(() => Make<LokiLevelLoose>().destroyedFX = fx);
        Host.Run(9.5f);
        Assert.InRange(fx.Destroyed, 0.04f, 0.06f);
        Assert.Equal("Loki", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Host.Run(0.6f);
        Assert.Equal("Coma_FinalsSceneBase", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.True(fx == null);
    }

    [Fact]
    public void IndicatorShowsWhileTheButtonCanBePressed()
    {
        var btn = Make<Button>();
        var img = Make<Image>();
        img.enabled = false;
        Host.Build(() => img.gameObject.AddComponent<LokiIndicatorsFade>().refButton = btn);
        Host.Run(1f);
        Assert.True(img.enabled);
        Assert.InRange(Alpha(img), 0.9f, 1f);
        btn.interactable = false;
        Host.Run(1f);
        Assert.InRange(Alpha(img), 0f, 0.1f);
    }
}
