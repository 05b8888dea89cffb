/*
 * Exercises the menu components: the timed reveal of the main menu, canvas-group cross-fades,
 * fade-ins on the play event, pause and scene loading, the options and sound toggles with their
 * saved settings, a single music instance across scene loads, URL opening and the credits button.
 * Each test builds objects, advances time through Host and checks activity, alpha, PlayerPrefs,
 * time scale and what Host records.
 */
using System;
using System.Linq;
using FlightKit;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Scene
{
    SelectSceneMenuFadeCTRL menu;

    /// <summary>
    /// The four buttons, listed in the order they become usable.
    /// </summary>
    CanvasGroup[] Buttons()
    {
        return new[] { menu.storyModeButton, menu.unlockHallButton, menu.optionsButton, menu.creditsButton };
    }

    void BuildMenu()
    {
        Host.Build(() =>
        {
            var main = Go("MainMenu", false);
            menu = Make<SelectSceneMenuFadeCTRL>();
            menu.SelctionSceneMenu = main;
            menu.gameLogoImage = Make<Image>("logo", main);
            menu.comaTitleText = Make<Text>("title", main);
            menu.comaSubtitleText = Make<Text>("subtitle", main);
            menu.instructionsImage = Make<Image>("instructions", main);
            menu.storyModeButton = Make<CanvasGroup>("story", main);
            menu.unlockHallButton = Make<CanvasGroup>("hall", main);
            menu.optionsButton = Make<CanvasGroup>("options", main);
            menu.creditsButton = Make<CanvasGroup>("credits", main);
        });
        Host.Step();
    }

    [Fact]
    public void PartsAppearInOrderAndButtonsTurnUsableAsTheirFadeStarts()
    {
        BuildMenu();
        // After the first frame the menu root is active, yet nothing inside it is visible or
        // usable.
        Assert.True(menu.SelctionSceneMenu.activeSelf);
        Assert.False(menu.gameLogoImage.enabled);
        Assert.All(Buttons(), b => Assert.False(b.interactable || b.alpha > 0f));
        var shown = new Func<bool>[]
        {
            () => menu.gameLogoImage.enabled, () => menu.comaTitleText.enabled, () => menu.comaSubtitleText.enabled,
            () => menu.storyModeButton.interactable, () => menu.unlockHallButton.interactable,
            () => menu.optionsButton.interactable, () => menu.instructionsImage.enabled, () => menu.creditsButton.interactable,
        };
        // Each part must appear within 3 seconds of the previous one and at its listed time to one
        // decimal: logo at 3, title at 5, subtitle at 7, then the buttons and instructions from 9
        // to 12.5.
        foreach (var (part, at) in shown.Zip(new[] { 3f, 5f, 7f, 9f, 9.5f, 10f, 10.5f, 12.5f }))
        {
            Assert.True(Host.RunUntil(part, 3f));
            Assert.Equal(at, Time.time, 1);
        }
        // The credits button is already usable while its alpha is still rising; by 15 seconds
        // every fade has finished.
        Assert.True(menu.creditsButton.alpha < 1f);
        Host.Run(2.5f);
        Assert.Equal(1f, Alpha(menu.instructionsImage));
        Assert.All(Buttons(), b => Assert.True(b.interactable && b.alpha == 1f));
    }

    /// <summary>
    /// The target group starts inactive, and Activate is called only after the first frame, with a
    /// speed of 2.
    /// </summary>
    CrossFadeCanvasGroups CrossFade()
    {
        CrossFadeCanvasGroups cross = null;
        Host.Build(() =>
        {
            cross = Make<CrossFadeCanvasGroups>();
            cross.fromGroup = Make<CanvasGroup>("from");
            cross.toGroup = Make<CanvasGroup>("to");
            cross.toGroup.gameObject.SetActive(false);
            cross.speed = 2f;
        });
        Host.Step();
        cross.Activate();
        return cross;
    }

    [Fact]
    public void CrossFadeSwapsTheGroups()
    {
        var cross = CrossFade();
        Assert.True(cross.toGroup.interactable && !cross.fromGroup.interactable);
        // At speed 2, 0.6 seconds must be enough to finish: the target is opaque and the source
        // object is switched off.
        Host.Run(0.6f);
        Assert.Equal(1f, cross.toGroup.alpha);
        Assert.False(cross.fromGroup.gameObject.activeSelf);
    }

    [Fact]
    public void PlayEventFadesInListeningImages()
    {
        UIEventsPublisher publisher = null;
        FadeInOnStart listening = null, deaf = null;
        Host.Build(() =>
        {
            publisher = Make<UIEventsPublisher>();
            listening = Make<FadeInOnStart>("listening");
            deaf = Make<FadeInOnStart>("deaf");
            // Only deaf opts out of the play event; both images start disabled, so a fade-in shows
            // up as the image being enabled.
            deaf.listenToPlayEvent = false;
            listening.GetComponent<Image>().enabled = deaf.GetComponent<Image>().enabled = false;
        });
        Host.Step();
        publisher.PublishPlay();
        Host.Run(1.1f);
        Assert.True(listening.GetComponent<Image>().enabled);
        Assert.Equal(1f, Alpha(listening));
        Assert.False(deaf.GetComponent<Image>().enabled);
        var image = listening.GetComponent<Image>();
        // Destroying just the component leaves the image in place; a later publish must run
        // without the component and leave the image at alpha 1.
        UnityEngine.Object.Destroy(listening);
        Host.Step();
        publisher.PublishPlay();
        Assert.Equal(1f, Alpha(image));
    }

    [Fact]
    public void EscapePausesUnPauseResumesThenLoadAndQuit()
    {
        Host.SetScenes("Menu", "Game");
        LoadSceneManager loader = null;
        var hud = Go("hud");
        Host.Build(() =>
        {
            loader = Make<LoadSceneManager>();
            loader.pausePanelGO = Go("pause");
            // The list holds a null entry, so pausing and resuming must skip missing objects.
            loader.objectsToDeactOnPause = new[] { hud, null };
        });
        Host.Step();
        Assert.False(loader.pausePanelGO.activeSelf);
        Host.PressKey(KeyCode.Escape);
        Host.Step();
        Assert.True(loader.pausePanelGO.activeSelf && !hud.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        loader.UnPause();
        Assert.True(hud.activeSelf && !loader.pausePanelGO.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        // Quit and LoadScene follow Pause directly: loading must restore time scale 1 at once, the
        // scene switches on the next frame, and Host records the quit.
        loader.Pause();
        loader.Quit();
        loader.LoadScene("Game");
        Assert.Equal(1f, Time.timeScale);
        Host.Step();
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void PauseWithoutPanelOnlyWarns()
    {
        Make<LoadSceneManager>();
        Host.PressKey(KeyCode.Escape);
        Host.Step();
        // Time scale stays 1, so a missing panel cannot leave the game frozen.
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("Warning: You need to asign the Pause Panel GO", Host.Logs);
    }

    [Fact]
    public void OptionsButtonOpensThePanelThenClosesIt()
    {
        var toggle = Make<ToggleOptionPanel>();
        toggle.optionPanelGO = Go("options", false);
        Host.Step();
        toggle.ToggleOptionPanelAction();
        Assert.True(toggle.optionPanelGO.activeSelf);
        // A second call closes the panel again, so each call flips its state.
        toggle.ToggleOptionPanelAction();
        Assert.False(toggle.optionPanelGO.activeSelf);
    }

    ToggleSoundBtn SoundButton()
    {
        ToggleSoundBtn button = null;
        Host.Build(() =>
        {
            Make<FirstInitManager>();
            Make<ToggleGeneralMusic>();
            button = Make<ToggleSoundBtn>();
            button.disableSoundText = Txt("disable");
            button.enableSoundText = Txt("enable");
        });
        Host.Step();
        return button;
    }

    [Fact]
    public void FirstRunHasSoundOnAndTheButtonMutes()
    {
        var button = SoundButton();
        // With no FirstTimePlayed key, the first run writes GSoundOnOff = 1 and full volume, and
        // only the disable label shows.
        Assert.Equal(1, PlayerPrefs.GetInt("GSoundOnOff"));
        Assert.Equal(1f, AudioListener.volume);
        Assert.True(button.disableSoundText.enabled && !button.enableSoundText.enabled);
        button.ToggleGeneralSound();
        Host.Step();
        Assert.Equal(0f, AudioListener.volume);
        // Because the default here is 1, this check passes only if 0 was actually saved.
        Assert.Equal(0, PlayerPrefs.GetInt("GSoundOnOff", 1));
        Assert.True(button.enableSoundText.enabled && !button.disableSoundText.enabled);
    }

    [Fact]
    public void LaterRunKeepsSoundOff()
    {
        // A FirstTimePlayed key marks a later run, so the saved 0 must survive start and keep the
        // volume at 0.
        PlayerPrefs.SetInt("FirstTimePlayed", 1);
        PlayerPrefs.SetInt("GSoundOnOff", 0);
        var button = SoundButton();
        Assert.Equal(0, PlayerPrefs.GetInt("GSoundOnOff", 1));
        Assert.Equal(0f, AudioListener.volume);
        Assert.True(button.enableSoundText.enabled);
    }

    [Fact]
    public void MusicKeepsOneInstanceAcrossScenes()
    {
        Host.SetScenes("Menu", "Game");
        ToggleGeneralMusic music = null;
        Host.Build(() => music = Make<ToggleGeneralMusic>());
        // Each scene load adds a second ToggleGeneralMusic; the original must stay the instance,
        // and the copy must not remain.
        SceneManager.sceneLoaded += (scene, mode) => Make<ToggleGeneralMusic>("copy");
        SceneManager.LoadScene("Game");
        Host.Run(0.05f);
        Assert.Same(music, ToggleGeneralMusic.instance);
        Assert.Same(music, Assert.Single(UnityEngine.Object.FindObjectsOfType<ToggleGeneralMusic>()));
    }

    [Fact]
    public void OpenUrlOpensTheAddress()
    {
        Make<OpenUrl>().OpenUrlWeb("https://example.com");
        Assert.Equal(new[] { "https://example.com" }, Host.OpenedUrls);
    }

    CreditsImageBtn Credits()
    {
        var credits = Make<CreditsImageBtn>();
        credits.gameObject.AddComponent<Image>();
        credits.gameObject.AddComponent<Button>();
        credits.refImage = Make<Image>("ref");
        return credits;
    }

    [Fact]
    public void CreditsButtonAppearsOnceItsImageIsFullyShown()
    {
        var credits = Credits();
        credits.refImage.canvasRenderer.SetAlpha(0f);
        // The reference image fades from 0 to 1 over one second: at 0.9 seconds the button image
        // is still off, and by 1.1 seconds the button is usable.
        credits.refImage.CrossFadeAlpha(1f, 1f, false);
        Host.Run(0.9f);
        Assert.False(credits.GetComponent<Image>().enabled);
        Host.Run(0.2f);
        Assert.True(credits.GetComponent<Button>().interactable);
    }

    [Theory]
    [InlineData(0.999f, true)]
    [InlineData(1f, false)]
    public void CreditsButtonHiddenUnlessImageIsOnAndOpaque(float alpha, bool on)
    {
        var credits = Credits();
        // Alpha 0.999 with the image on is not fully opaque, and alpha 1 with the image off is not
        // shown; both cases keep the button unusable.
        credits.refImage.canvasRenderer.SetAlpha(alpha);
        credits.refImage.enabled = on;
        Host.Step();
        Assert.False(credits.GetComponent<Button>().interactable);
    }
}
