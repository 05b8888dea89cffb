// The start: does the host's part for the game's opening. Unity would load these scenes from their
// files; here the objects are built as those scenes hold them, and frames run on the engine
// stand-in while the game's own scripts do the work. It prints what the player would see.
using System;
using System.Collections.Generic;
using FlightKit;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Builds the intro scene's objects, sets the menu scene's objects to be built once that scene
// loads, then steps frames while a queue of expected on-screen events is checked. Each watch pairs
// a message with a test, and the tests are checked strictly in queue order, so an event is printed
// only after every earlier one has been seen. RunUntil gets that check and a 60-second limit. The
// program returns 0 when every watch was seen and 1 otherwise.
const string IntroScene = "Coma_Intro";
// The selection menu: the scene FinalsLoadMMenu loads by default.
const string MenuScene = "Coma_SelectionMenu_v2";

// What the player sees next, in the order the scenes show it.
var watches = new Queue<KeyValuePair<string, Func<bool>>>();
// The order of the calls sets the order of the checks, so the intro's watches come before the
// menu's.
void Watch(string what, Func<bool> seen) { watches.Enqueue(new KeyValuePair<string, Func<bool>>(what, seen)); }
void Say(string what) { Console.WriteLine("[{0,6:0.00} s] {1}", Time.time, what); }
// The g test uses Unity's bool conversion, so a missing or destroyed graphic counts as not shown;
// any alpha above zero counts as shown.
bool Shown(Graphic g) { return g && g.isActiveAndEnabled && g.canvasRenderer.GetAlpha() > 0f; }
// Full needs alpha 1 or more; with Shown it tells fading from fully shown.
bool Full(Graphic g) { return g && g.isActiveAndEnabled && g.canvasRenderer.GetAlpha() >= 1f; }
T Add<T>(string name, GameObject parent = null) where T : Component
{
    var go = new GameObject(name);
    // Passing false keeps the child's local position rather than its world position.
    if (parent != null) go.transform.SetParent(parent.transform, false);
    return go.AddComponent<T>();
}

void BuildIntro()
{
    var headPhoneCanvas = new GameObject("HeadPhonesCanvas");
    var logoCanvas = new GameObject("IntroLogoCanvas");
    // The logo canvas starts hidden; the watch on its GameObject expects it to become active
    // later.
    logoCanvas.SetActive(false);

    var intro = Add<HeadPhonesIntro>("HeadPhonesIntro");
    intro.headPhoneCanvas = headPhoneCanvas;
    intro.introLogoCanvas = logoCanvas;
    intro.headPhoneImage = Add<Image>("HeadPhonesImage", headPhoneCanvas);
    intro.headPhoneInfoText = Add<Text>("HeadPhonesInfoText", headPhoneCanvas);
    intro.headPhoneInfoText.text = "Best with headphones";

    var logos = logoCanvas.AddComponent<LogosSmokes>();
    logos.sceneToLoad = MenuScene;
    logos.fadeImage = Add<Image>("FadeImage", logoCanvas);
    logos.andText = Add<Text>("AndText", logoCanvas);
    logos.andText.text = "&";
    logos.smokeEffects = new[] { Add<_2dxFX_Smoke>("SmokeLeft", logoCanvas), Add<_2dxFX_Smoke>("SmokeRight", logoCanvas) };
    logos.finalFadeGO = new GameObject("FinalFade");
    logos.finalFadeGO.transform.SetParent(logoCanvas.transform, false);

    Watch("Headphones notice canvas shown", () => headPhoneCanvas && headPhoneCanvas.activeInHierarchy);
    Watch("Headphones image appears", () => Shown(intro.headPhoneImage));
    Watch("Headphones text \"" + intro.headPhoneInfoText.text + "\" appears", () => Shown(intro.headPhoneInfoText));
    Watch("Headphones text fully shown", () => Full(intro.headPhoneInfoText));
    Watch("Logo canvas shown, headphones notice hidden", () => logoCanvas && logoCanvas.activeInHierarchy && !headPhoneCanvas.activeInHierarchy);
    Watch("\"&\" between the logos fading in", () => Shown(logos.andText) && !Full(logos.andText));
    Watch("\"&\" between the logos fully shown", () => Full(logos.andText));
    // Only the left smoke effect is checked.
    Watch("Smoke thinned to half", () => logos.smokeEffects[0]._Value2 <= 0.5f);
    Watch("Final fade shown", () => logos.finalFadeGO && logos.finalFadeGO.activeInHierarchy);
    // Passes once the logo script loads the scene it was given as sceneToLoad.
    Watch("Scene loaded: " + MenuScene, () => SceneManager.GetActiveScene().name == MenuScene);
}

void BuildMenu()
{
    var mainMenu = new GameObject("MainMenu");
    mainMenu.SetActive(false);
    var fade = Add<SelectSceneMenuFadeCTRL>("SelectSceneMenu");
    fade.SelctionSceneMenu = mainMenu;
    fade.gameLogoImage = Add<Image>("GameLogo", mainMenu);
    fade.comaTitleText = Add<Text>("Title", mainMenu);
    fade.comaSubtitleText = Add<Text>("Subtitle", mainMenu);
    CanvasGroup Button(string name)
    {
        var group = Add<CanvasGroup>(name, mainMenu);
        group.gameObject.AddComponent<Button>();
        return group;
    }
    fade.storyModeButton = Button("StoryModeButton");
    fade.unlockHallButton = Button("UnlockHallButton");
    fade.optionsButton = Button("OptionsButton");
    fade.instructionsImage = Add<Image>("Instructions", mainMenu);
    fade.creditsButton = Button("CreditsButton");

    var loader = Add<LoadSceneManager>("LoadSceneManager");
    loader.pausePanelGO = new GameObject("PausePanel");
    // The menu canvas is listed among the objects to hide when pausing.
    loader.objectsToDeactOnPause = new[] { mainMenu };

    Watch("Pause panel hidden", () => !loader.pausePanelGO.activeSelf);
    Watch("Menu canvas shown", () => mainMenu.activeInHierarchy);
    Watch("Game logo appears", () => Shown(fade.gameLogoImage));
    Watch("Title appears", () => Shown(fade.comaTitleText));
    Watch("Subtitle appears", () => Shown(fade.comaSubtitleText));
    foreach (var group in new[] { fade.storyModeButton, fade.unlockHallButton, fade.optionsButton })
    {
        // Each pass of the loop gets its own group variable, so each lambda tests its own button.
        Watch(group.name + " appears and is usable", () => group.alpha > 0f && group.interactable);
    }
    Watch("Instructions appear", () => Shown(fade.instructionsImage));
    Watch("CreditsButton appears and is usable", () => fade.creditsButton.alpha > 0f && fade.creditsButton.interactable);
    Watch("Menu fully shown", () => fade.creditsButton.alpha >= 1f && Full(fade.instructionsImage));
}

Host.SetScenes(IntroScene, MenuScene);
// Subscribed before the intro runs, so the menu's objects and watches exist as soon as the scene
// loads.
SceneManager.sceneLoaded += (scene, mode) =>
{
    if (scene.name == MenuScene) BuildMenu();
};
Say("Scene loaded: " + IntroScene);
Host.Build(BuildIntro);

Host.Step();
bool menuShown = Host.RunUntil(() =>
{
    // Several watches can pass in one frame; the loop prints each one and stops at the first that
    // has not.
    while (watches.Count > 0 && watches.Peek().Value())
    {
        Say(watches.Dequeue().Key);
    }
    return watches.Count == 0;
}, 60f);
// Names the first event still waiting, which is where the sequence stopped.
if (!menuShown) Say("Not seen within a minute: " + watches.Peek().Key);
return menuShown ? 0 : 1;
