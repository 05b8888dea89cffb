/*
 * Tests language switching built on I2 Localization's LocalizationManager.CurrentLanguage.
 * LocalizationLenguagesManager moves through a list of SetLanguage scripts on key presses.
 * DisableTranslations uses a button to toggle between an original language and the one under test.
 * Each check drives a key or button press, advances the host, then reads the current language and
 * which texts are enabled.
 */
using System.Linq;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TranslationTests : Scene
{
    [Fact]
    public void KeysStepTheLanguageUpAndDownWithinTheListOrBackToTheFirst()
    {
        LocalizationLenguagesManager manager = null;
        Host.Build(() =>
        {
            manager = Make<LocalizationLenguagesManager>();
            manager.lengUP = KeyCode.UpArrow;
            manager.lengDown = KeyCode.DownArrow;
            manager.DisTransl = KeyCode.D;
            manager.lengSetScripts = new[] { "Spanish", "English", "French" }
                .Select(l => { var s = Make<SetLanguage>(l); s._Language = l; return s; }).ToArray();
        });
        LocalizationManager.CurrentLanguage = "Spanish";
        // Starting at Spanish, index 0: Up twice reaches French, and a third Up stays at the end
        // of the list. Down returns to English, D jumps to the first entry, and Down at index 0
        // stays there.
        var presses = new[] { (KeyCode.UpArrow, "English"), (KeyCode.UpArrow, "French"), (KeyCode.UpArrow, "French"), (KeyCode.DownArrow, "English"), (KeyCode.D, "Spanish"),
            (KeyCode.DownArrow, "Spanish"), (KeyCode.DownArrow, "Spanish") };
        foreach (var (key, language) in presses)
        {
            Host.PressKey(key);
            Host.Step();
            Assert.Equal(language, manager.currentLenguage);
        }
        Assert.Equal(0, manager.lengIndex);
    }

    DisableTranslations BuildToggle(string current)
    {
        LocalizationManager.CurrentLanguage = current;
        DisableTranslations toggle = null;
        Host.Build(() =>
        {
            Make<TestLenguages>();
            toggle = Make<DisableTranslations>();
            toggle.disTransBtn = Make<Button>();
            // The label is a child of the button; the tests read disTransBtnText without assigning
            // it, so it is expected to come from there.
            Make<Text>("label", toggle.disTransBtn.gameObject);
            toggle.enableTransBtnText = Txt("enable");
            toggle.originalLenguagesText = Txt("original");
            toggle.finalTesting = true;
            toggle.lenguagesToTest = "French";
        });
        Host.Step();
        return toggle;
    }

    [Fact]
    public void EachPressSwitchesBetweenOriginalAndTestedLanguage()
    {
        var toggle = BuildToggle("English");
        for (int i = 0; i < 3; i++)
        {
            toggle.DisEnTranslationBtnPressed();
            Host.Run(0.5f);
            // Starting in English, presses one and three go to Spanish, the original, and press
            // two goes to French, the language under test.
            bool off = i % 2 == 0;
            Assert.Equal(off ? "Spanish" : "French", LocalizationManager.CurrentLanguage);
            Assert.Equal(off, toggle.enableTransBtnText.enabled);
            Assert.Equal(!off, toggle.disTransBtnText.enabled);
        }
    }

    [Theory]
    [InlineData("Spanish", false)]
    [InlineData("English", true)]
    public void ButtonIsOffWhileTheGameIsInTheOriginalLanguage(string current, bool usable)
    {
        var toggle = BuildToggle(current);
        Assert.Equal(usable, toggle.disTransBtn.interactable);
        Assert.Equal(usable, toggle.disTransBtnText.enabled);
        Assert.Equal(!usable, toggle.originalLenguagesText.enabled);
    }
}
