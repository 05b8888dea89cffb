/*
 * Runs the intro components through simulated frames and checks their timing: the headphones
 * notice handing over to the logo canvas, the logo sequence thinning its smoke before the menu
 * loads, and the dialogue manager stepping through its parts on a tap or the test key. The fields
 * hold what BuildIntro creates, and xUnit makes a new instance for each test, so nothing carries
 * over between tests.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class IntroTests : Scene
{
    /// <summary>
    /// The image and text always sit under the canvas named canvasName; with assigned false,
    /// headPhoneCanvas stays unset, so the component must look the canvas up itself.
    /// </summary>
    HeadPhonesIntro Headphones(string canvasName, bool assigned)
    {
        HeadPhonesIntro intro = null;
        Host.Build(() =>
        {
            var canvas = Go(canvasName);
            intro = Make<HeadPhonesIntro>();
            if (assigned) intro.headPhoneCanvas = canvas;
            intro.introLogoCanvas = Go("logos", false);
            intro.headPhoneImage = Make<Image>("image", canvas);
            intro.headPhoneInfoText = Make<Text>("info", canvas);
        });
        return intro;
    }

    [Fact]
    public void HeadphonesNoticeFadesInThenLogosShow()
    {
        var intro = Headphones("phones", true);
        Host.Step();
        Assert.False(intro.headPhoneImage.enabled || intro.headPhoneInfoText.enabled);
        // The hand-over must come between 3.45 and 3.6 seconds, and by then the notice image has
        // faded fully in.
        Assert.True(Host.RunUntil(() => intro.introLogoCanvas.activeSelf, 5f));
        Assert.InRange(Time.time, 3.45f, 3.6f);
        Assert.False(intro.headPhoneCanvas.activeSelf);
        Assert.Equal(1f, Alpha(intro.headPhoneImage));
    }

    [Theory]
    [InlineData("MainMenu", true)]
    [InlineData("Other", false)]
    public void UnassignedNoticeCanvasIsFoundByName(string canvasName, bool found)
    {
        var intro = Headphones(canvasName, false);
        Host.Run(5f);
        // Only the name MainMenu is found; any other name leaves the logos off for 5 seconds and
        // logs the error, so the two checks flip together.
        Assert.Equal(found, intro.introLogoCanvas.activeSelf);
        Assert.Equal(found, !Host.Logs.Contains("Error: Can't find MainMenu object in the scene."));
    }

    [Fact]
    public void LogosFadeSmokeThinsAndMenuLoads()
    {
        Host.SetScenes("Logos", "Menu");
        LogosSmokes logos = null;
        Host.Build(() =>
        {
            logos = Make<LogosSmokes>();
            logos.sceneToLoad = "Menu";
            logos.fadeImage = Make<Image>();
            logos.andText = Txt("and");
            logos.smokeEffects = new[] { Make<_2dxFX_Smoke>() };
            logos.finalFadeGO = Go("final");
        });
        Host.Step();
        Assert.False(logos.finalFadeGO.activeSelf);
        Assert.Equal(0f, Alpha(logos.andText));
        // At 4.1 seconds the smoke rule noted below gives 0.995 − 0.2 × 3.1 = 0.375.
        Host.Run(4.1f);
        Assert.Equal(1f, Alpha(logos.andText));
        Assert.True(Alpha(logos.fadeImage) < 0.05f);
        // 0.995 less 0.2 a second after the first second
        Assert.InRange(logos.smokeEffects[0]._Value2, 0.35f, 0.4f);
        // At 9.1 seconds the final fade is on and the smoke is gone, but the menu scene only
        // follows within the next second.
        Host.Run(5f);
        Assert.True(logos.finalFadeGO.activeSelf);
        Assert.Equal(0f, logos.smokeEffects[0]._Value2);
        Assert.Equal("Logos", SceneManager.GetActiveScene().name);
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "Menu", 1f));
    }

    IntroManagerScript intro;
    IntroSnowFxMov snow;
    Text[] lines;
    GameObject extra;

    void BuildIntro()
    {
        Host.Build(() =>
        {
            intro = Make<IntroManagerScript>();
            intro.gameObject.AddComponent<AudioSource>();
            lines = new[] { Txt("0"), Txt("1"), Txt("2") };
            foreach (var line in lines) line.enabled = false;
            extra = Go("extra", false);
            intro.introDialoguesParts.Add(new IntroDialoguesParts { dialoguesText = new[] { lines[0] } });
            intro.introDialoguesParts.Add(new IntroDialoguesParts
            {
                dialoguesText = new[] { lines[1] },
                dialoguesTextToFadeOut = new[] { lines[0] },
                dialoguesAudios = new[] { new AudioClip(), new AudioClip() },
                isLoopSound = true,
                GosToActive = new[] { extra },
            });
            intro.introDialoguesParts.Add(new IntroDialoguesParts { dialoguesText = new[] { lines[2] } });
            Make<TestingByKeys>().keyToApply = KeyCode.T;
            snow = Make<IntroSnowFxMov>();
            snow.targetPos = new Vector3(10f, 0f, 0f);
            snow.moveAtIntroPart = 1;
            snow.outAtIntroPart = 2;
        });
        Host.Step();
    }

    [Fact]
    public void TapsAndTheTestKeyShowThePartsInTurn()
    {
        BuildIntro();
        Assert.True(lines[0].enabled && !lines[1].enabled);
        Host.PressKey(KeyCode.Mouse0);
        Host.Run(1.1f);
        Assert.Equal(1f, Alpha(lines[1]));
        Assert.Equal(0f, Alpha(lines[0]));
        var audio = intro.GetComponent<AudioSource>();
        Assert.True(audio.isPlaying && audio.loop && extra.activeSelf);
        Assert.Same(intro.introDialoguesParts[1].dialoguesAudios[1], audio.lastOneShot);
        // Checked to one decimal place: about 2.2 after 1.1 seconds, still short of 10.
        Assert.Equal(2.2f, snow.transform.position.x, 1);
        Host.PressKey(KeyCode.T);
        Host.Run(1.2f);
        Assert.True(lines[2].enabled);
        Assert.Equal(0f, snow.transform.position.x);
    }

    [Theory]
    [InlineData(2, true)]
    [InlineData(0, false)]
    public void TapChangesNothingPastTheLastPartOrWhenDisabled(int part, bool on)
    {
        BuildIntro();
        intro.partsToShowIndex = part;
        intro.enabled = on;
        Host.PressKey(KeyCode.Mouse0);
        Host.Run(0.1f);
        Assert.Equal(part, intro.partsToShowIndex);
        Assert.False(lines[1].enabled);
    }
}
