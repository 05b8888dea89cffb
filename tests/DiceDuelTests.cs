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

    void BuildDuel(int rounds)
    {
        Host.Build(() =>
        {
            duel = Make<LokiLevelCTRL>();
            duel.totalRounds = rounds;
            duel.timeBetwStates = 1f;
            duel.playerDices = new[] { Die("p1"), Die("p2"), Die("p3") };
            duel.lokiDices = new[] { Die("l1"), Die("l2") };
            duel.magicDices = new[] { Die("m", "White") };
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
}
