/*
 * Tests for the dice duel run by LokiLevelCTRL: three player dice, three Loki dice and one magic
 * die whose face decides how a round is scored. BuildDuel gives each die physics, spinner, thrower
 * and DiceIndependentResult components, fills unset Text fields by reflection and adds panels and
 * buttons. A round is driven by PlayerThrow, then Host.RunUntil for the round state, then numbers
 * sent through each die's onShowNumber, then NextRoundAction. Music, the losing effect and the
 * indicator fade are tested on their own components.
 */
using System.Linq;
using DiceMaster;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DiceDuelTests : Scene
{
    LokiLevelCTRL duel;

    /// <summary>
    /// Each face name becomes a child SpriteRenderer whose sprite carries that name; this is what
    /// the first test compares against the magic face shown in the UI.
    /// </summary>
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

    // The magic die's six faces, in face order: White adds, Blue rests, Green multiplies, None divides.
    static readonly string[] Faces = { "White", "Blue", "Green", "None", "White", "Blue" };

    /// <summary>
    /// rounds sets totalRounds. timeBetwStates of 1 is the one-second wait the result-panel test
    /// counts on.
    /// </summary>
    void BuildDuel(int rounds)
    {
        Host.Build(() =>
        {
            duel = Make<LokiLevelCTRL>();
            duel.totalRounds = rounds;
            duel.timeBetwStates = 1f;
            duel.playerDices = new[] { Die("p1"), Die("p2"), Die("p3") };
            duel.lokiDices = new[] { Die("l1"), Die("l2"), Die("l3") };
            duel.magicDices = new[] { Die("m", Faces) };
            duel.addFacesActionName = "White";
            duel.restFacesActionName = "Blue";
            duel.multFacesActionName = "Green";
            duel.divFacesActionName = "None";
            // The result components are taken from the same dice, so numbers read from either
            // reference agree.
            duel.playerDiceIndResults = duel.playerDices.Select(d => d.GetComponent<DiceIndependentResult>()).ToArray();
            duel.lokiDiceIndResults = duel.lokiDices.Select(d => d.GetComponent<DiceIndependentResult>()).ToArray();
            duel.playerDiceText = duel.playerDices.Select(d => Txt()).ToArray();
            duel.lokiDiceText = duel.lokiDices.Select(d => Txt()).ToArray();
            // Every single Text field not already set gets a label named after the field, such as
            // currentRoundText and lokiTotalText, which the tests read.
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
        // A short run comes first because the throw button is expected to be interactable only
        // after the scene has started.
        Host.Run(0.1f);
        Assert.True(duel.throwBtn.interactable);
        duel.PlayerThrow();
        // RunUntil returns false if EndRound is not reached within 10 s of scene time, which fails
        // the test.
        Assert.True(Host.RunUntil(() => duel.roundState == LokiLevelCTRL.RoundState.EndRound, 10f));
        var player = duel.playerDices.Select(d => d.GetComponent<DiceIndependentResult>().diceResult).ToArray();
        var loki = duel.lokiDices.Select(d => d.GetComponent<DiceIndependentResult>().diceResult).ToArray();
        // The face of the magic die's number cancels a player die (3, 2, 1) or takes 10 from Loki.
        int m = duel.magicDices[0].GetComponent<DiceIndependentResult>().diceResult;
        Assert.Equal(Faces[m - 1], duel.magicFaceResultImgUI.sprite.name);
        // m - 1 picks the subtracted value. With m = 4 no die is removed and only the 10 comes
        // off.
        Assert.Equal(player.Sum() + loki.Sum() - new[] { player[2], player[1], player[0], 10, player[2], player[1] }[m - 1], duel.playerTotal + duel.lokiTotal);
        Assert.True(duel.nextRoundBtn.interactable);
        duel.NextRoundAction();
        Host.Step();
        // After NextRoundAction and one step, the round label reads 2.
        Assert.Equal("2", duel.currentRoundText.text);
    }

    /// <summary>
    /// Sends each number to the die at the same index through its onShowNumber event, in order.
    /// </summary>
    static void Show(Dice[] dice, params int[] n) { for (int i = 0; i < n.Length; i++) dice[i].onShowNumber.Invoke(n[i]); }

    // Player 1, 6, 3 and Loki 5, 2, 4 in both rounds; nothing is scored while the magic die rolls
    // (in round 2 it still holds round 1's number), then its face scores the round once.
    // With three rounds the final panel opens once round 3 is scored; a tie goes to Loki.
    [Theory]
    [InlineData(1, 7, 11)]
    [InlineData(2, 4, 11)]
    [InlineData(3, 9, 11)]
    [InlineData(4, 10, 1)]
    public void MagicFaceCancelsADieAndTheLastRoundPicksTheWinner(int magic, int player, int loki)
    {
        // Per round the player scores 1 + 6 + 3 = 10 less the cancelled die, and Loki scores 11.
        // Magic 1 gives 7 and 11, so Loki leads 33 to 21 after three rounds. Magic 4 gives 10 to
        // 1, and the player wins 30 to 3.
        BuildDuel(3);
        for (int round = 0; round < 3; round++)
        {
            Host.Step();
            Assert.False(duel.winningPanelGO.activeSelf || duel.loosingPanelGO.activeSelf);
            duel.PlayerThrow();
            Assert.True(Host.RunUntil(() => duel.roundState == LokiLevelCTRL.RoundState.Computation, 10f));
            Show(duel.playerDices, 1, 6, 3);
            Show(duel.lokiDices, 5, 2, 4);
            Host.Step();
            // Before the magic number arrives, the totals still hold only the earlier rounds,
            // round times the per-round score.
            Assert.Equal((LokiLevelCTRL.RoundState.Computation, round * player, round * loki), (duel.roundState, duel.playerTotal, duel.lokiTotal));
            Show(duel.magicDices, magic);
            Host.Step();
            Assert.Equal((LokiLevelCTRL.RoundState.EndRound, (round + 1) * player, (round + 1) * loki), (duel.roundState, duel.playerTotal, duel.lokiTotal));
            Assert.Equal(duel.lokiTotal.ToString(), duel.lokiTotalText.text);
            Assert.Equal("6", duel.playerDiceText[1].text);
            duel.NextRoundAction();
        }
        // Only the magic 4 row gives the player the lead, so only that row opens the win panel.
        Assert.Equal(player > loki, duel.winningPanelGO.activeSelf);
        Assert.Equal(player <= loki, duel.loosingPanelGO.activeSelf);
    }

    // Each waiting state queues its panel once: the result panel, due a second after scoring
    // begins, does not come back once the next round has begun.
    [Fact]
    public void ResultPanelDoesNotShowAgainInTheNextRound()
    {
        BuildDuel(10);
        Host.Step();
        duel.PlayerThrow();
        Assert.True(Host.RunUntil(() => duel.roundState == LokiLevelCTRL.RoundState.Computation, 10f));
        Host.Run(0.8f);
        Show(duel.magicDices, 1);
        Host.Run(0.5f);
        Assert.True(duel.roundResultStateUI.enabled);
        // Moving on after the result panel has shown must bring up the player-turn panel and leave
        // the result panel off.
        duel.NextRoundAction();
        Host.Run(0.3f);
        Assert.True(duel.playerTurnStateUI.enabled);
        Assert.False(duel.roundResultStateUI.enabled);
    }

    [Fact]
    public void MusicFollowsTheRoundAndFallsSilentAtTheLast()
    {
        var dsc = Make<DynamicSoundtrackController>();
        dsc.tag = "DynamicSoundController";
        BuildDuel(10);
        Make<LokiDynamicAudioCTRL>();
        // Ten rounds: rounds 1 to 3 expect intensity 1, rounds 4 to 6 expect 2, rounds 7 to 9
        // expect 3, and the tenth expects 0.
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
        // Destroyed is expected to fall from 1 to about 0.05 over 9.5 s, with the finals scene
        // active by 10.1 s.
        Host.SetScenes("Loki", "Coma_FinalsSceneBase");
        var fx = Make<_2dxFX_DestroyedFX>();
        fx.Destroyed = 1f;
        Host.Build(() => Make<LokiLevelLoose>().destroyedFX = fx);
        Host.Run(9.5f);
        Assert.InRange(fx.Destroyed, 0.04f, 0.06f);
        Assert.Equal("Loki", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Host.Run(0.6f);
        Assert.Equal("Coma_FinalsSceneBase", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // fx == null uses Unity's destroyed-object comparison, so it holds once the scene change
        // has removed the effect.
        Assert.True(fx == null);
    }

    [Fact]
    public void IndicatorFadesOnceForEachButtonState()
    {
        var btn = Make<Button>();
        var img = Make<Image>();
        img.enabled = false;
        // The image starts disabled and is expected to be enabled by the fade. Alpha near 0.67
        // after 1 s agrees with a linear fade from 1 to 0 over three seconds. It reaches 0 by 3.1
        // s, and switching the button off brings it back to 1.
        Host.Build(() => img.gameObject.AddComponent<LokiIndicatorsFade>().refButton = btn);
        Host.Run(1f);
        Assert.True(img.enabled);
        Assert.InRange(Alpha(img), 0.6f, 0.7f);
        Host.Run(2.1f);
        Assert.Equal(0f, Alpha(img));
        btn.interactable = false;
        Host.Run(3.1f);
        Assert.Equal(1f, Alpha(img));
    }
}
