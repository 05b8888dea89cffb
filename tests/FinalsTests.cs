/*
 * Tests for the ending scenes. A forced ending ID picks which ending objects ComaFinalsManager
 * shows before FinalsLoadMMenu switches to the menu scene. The finals music follows which story
 * texts are enabled, or a fixed musicStep. Each test builds its components and advances the clock
 * with Host.Step or Host.Run.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class FinalsTests : Scene
{
    [Fact]
    public void ForcedEndingIsShownThenTheMenuLoads()
    {
        Host.SetScenes("finals", "Coma_SelectionMenu_v2");
        var endings = new[] { Go("e1"), Go("e2", false), Go("e3") };
        Host.Build(() =>
        {
            // With ID 2 and three endings, only the second, e2, is expected to be active, and e1
            // and e3 are switched off.
            Make<FinalsScenesIDTest>().finalIDToTest = 2;
            var finals = Make<ComaFinalsManager>();
            // Each ending gets its own ComaFinalsStoryElements entry holding one object.
            foreach (var e in endings) finals.comaFinalComponents.Add(new ComaFinalsStoryElements { comaFinalGos = new[] { e } });
            Make<FinalsLoadMMenu>();
        });
        Object.FindObjectOfType<FinalsScenesIDTest>().TestFinalID();
        Host.Step();
        Assert.Equal(new[] { false, true, false }, endings.Select(e => e.activeSelf));
        Host.Run(1.5f);
        // The menu scene is expected to load within 1.5 s of the ending being shown.
        Assert.Equal("Coma_SelectionMenu_v2", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MusicFollowsTheStoryTextsOnScreen()
    {
        var texts = new[] { Txt("act1"), Txt("act3") };
        texts[1].enabled = false;
        var track = Make<DynamicSoundtrackController>();
        Host.Build(() =>
        {
            track.gameObject.AddComponent<ComaFinalsDynAudioCTRL>();
            var acts = track.gameObject.AddComponent<ChangeDynAbyAct>();
            acts.elementForActList.Add(new ElementsForAct { textComponent = texts[0], stepToActive = 1 });
            acts.elementForActList.Add(new ElementsForAct { textComponent = texts[1], stepToActive = 3 });
        });
        // The act1 text is enabled and mapped to step 1, and act3 is disabled and mapped to 3.
        // Intensity is expected to change between 0.4 and 0.6 s. With both texts enabled, the
        // later entry's step, 3, is expected.
        Host.Run(0.4f);
        Assert.Equal(0, track.intensity);
        Host.Run(0.2f);
        Assert.Equal(1, track.intensity);
        texts[1].enabled = true;
        Host.Run(0.6f);
        Assert.Equal(3, track.intensity);
    }

    [Fact]
    public void MusicStepSetsTheSameIntensity()
    {
        var track = Make<DynamicSoundtrackController>();
        track.intensity = 9;
        track.gameObject.AddComponent<ComaFinalsDynAudioCTRL>().musicStep = 2;
        // One step replaces the starting intensity of 9 with musicStep 2.
        Host.Step();
        Assert.Equal(2, track.intensity);
    }
}
