/*
 * Tests the poker level controller against the player's credit total kept on MainGame. As credits
 * rise the enemy avatar is expected to fade, and 200 credits should bring up the win elements.
 * Setting gameOver should bring up the losing ones, and VPokerDynamicAudioCTRL should set the
 * soundtrack intensity from the same credits. BuildPoker wires one avatar of each kind and win,
 * lose and win-or-lose objects that start inactive, so each activeSelf assertion shows what the
 * controller switched.
 */
using UnityEngine;
using Xunit;

public class PokerTests : Scene
{
    MainGame main;
    ComaPokerLevelCTRL poker;

    /// <summary>
    /// images picks which avatar list the controller should fade; both lists are filled either way,
    /// and each test checks only the colour of the chosen kind.
    /// </summary>
    void BuildPoker(int credits, bool images = false)
    {
        Host.Build(() =>
        {
            main = Make<MainGame>();
            main.playerCredit = credits;
            poker = Make<ComaPokerLevelCTRL>();
            poker.typeOfAvatarElements = images ? ComaPokerLevelCTRL.TypeOfAvatarElements.UseImages : ComaPokerLevelCTRL.TypeOfAvatarElements.UseSprites;
            poker.enemyAvatarSprites = new[] { Make<SpriteRenderer>() };
            poker.enemyAvatarImages = new[] { Make<UnityEngine.UI.Image>() };
            poker.winningGo = Go("win", false);
            poker.losingGo = Go("lose", false);
            poker.atWinLoseActiveGos = new[] { Go("on", false) };
            poker.atWinLoseDeactiveGos = new[] { Go("off") };
        });
    }

    [Fact]
    public void AvatarFadesWithCreditsThenDisintegratesIntoTheWin()
    {
        var fx = Make<_2dxFX_DesintegrationFX>();
        BuildPoker(100);
        var avatar = poker.enemyAvatarSprites[0];
        Host.Step();
        Assert.Equal(1f, avatar.color.a);
        main.playerCredit = 150;
        Host.Step();
        // Worked number: alpha is 1 at 100 credits and 0.5 at 150, which is halfway to the 200
        // that wins.
        Assert.Equal(0.5f, avatar.color.a, 3);
        Assert.False(poker.atWinLoseActiveGos[0].activeSelf);
        main.playerCredit = 200;
        Host.Step();
        Assert.True(poker.atWinLoseActiveGos[0].activeSelf);
        Assert.False(poker.atWinLoseDeactiveGos[0].activeSelf);
        Assert.False(poker.winningGo.activeSelf);
        // The win panel and full disintegration are expected only after about a second, not on the
        // frame the credits reach 200.
        Host.Run(1.05f);
        Assert.True(poker.winningGo.activeSelf);
        Assert.Equal(1f, fx.Desintegration);
        Assert.False(poker.losingGo.activeSelf);
    }

    [Fact]
    public void ImageAvatarFadesIntoTheWin()
    {
        BuildPoker(150, true);
        Host.Step();
        Assert.Equal(0.5f, poker.enemyAvatarImages[0].color.a, 3);
        main.playerCredit = 200;
        Host.Run(1.05f);
        Assert.True(poker.winningGo.activeSelf);
        Assert.False(poker.atWinLoseDeactiveGos[0].activeSelf);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void GameOverShowsTheLosingElements(bool images)
    {
        BuildPoker(120, images);
        Host.Step();
        poker.gameOver = true;
        Host.Step();
        Assert.True(poker.losingGo.activeSelf);
        Assert.True(poker.atWinLoseActiveGos[0].activeSelf);
        Assert.False(poker.winningGo.activeSelf);
    }

    [Fact]
    public void MusicIntensityFollowsTheCredits()
    {
        var dsc = Make<DynamicSoundtrackController>();
        dsc.tag = "DynamicSoundController";
        BuildPoker(120);
        Make<VPokerDynamicAudioCTRL>();
        // 200 raises the intensity to 1, and falling credits raise it to 2 and then 3; the last
        // pair expects 3 to hold when credits climb back from 25 to 120.
        foreach (var (credits, level) in new[] { (120, 0), (200, 1), (75, 2), (25, 3), (120, 3) })
        {
            main.playerCredit = credits;
            Host.Step();
            Host.Step();
            Assert.Equal(level, dsc.intensity);
        }
    }
}
