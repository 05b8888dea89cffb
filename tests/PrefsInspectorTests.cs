/*
 * Tests the two PlayerPrefs inspector components, which hold named pref entries in a flat list or
 * grouped into categories. Each is expected to copy the stored values into its entries on every
 * frame. The tests also expect one instance of each to outlive a scene load, and a delete flag to
 * clear the stored prefs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PrefsInspectorTests : Scene
{
    [Fact]
    public void WatchedPrefsAreMirroredByOneInstanceKeptAcrossScenes()
    {
        PlayerPrefs.SetInt("level", 3);
        PlayerPrefs.SetFloat("volume", 0.5f);
        PlayerPrefs.SetString("name", "Lili");
        Host.SetScenes("Intro", "Game");
        PlayerPrefsTest v1 = null;
        PlayerPrefsTestV2 v2 = null;
        Host.Build(() =>
        {
            v1 = Make<PlayerPrefsTest>();
            // No prefType is set here, yet the test reads this entry back from prefIntValue.
            v1.prefsRefElementsList.Add(new PrefsRefElementes { prefRefName = "level" });
            v1.prefsRefElementsList.Add(new PrefsRefElementes { prefRefName = "volume", prefType = PrefsRefElementes.PrefType.Float });
            v1.prefsRefElementsList.Add(new PrefsRefElementes { prefRefName = "name", prefType = PrefsRefElementes.PrefType.String });
            v2 = Make<PlayerPrefsTestV2>();
            var name = new PrefsRefElementesV2 { prefRefName = "name", prefType = PrefsRefElementesV2.PrefType.String };
            v2.prefRafCategoriesV2List.Add(new PrefRafCategoriesV2 { prefsRefElementsV2List = new List<PrefsRefElementesV2> { name } });
        });
        // Every scene load adds a second instance of each type; the assertions below expect only
        // the originals to remain.
        SceneManager.sceneLoaded += (s, m) =>
        {
            Make<PlayerPrefsTest>("copy");
            Make<PlayerPrefsTestV2>("copy");
        };
        SceneManager.LoadScene("Game");
        Host.Run(0.1f);
        // This is changed after the load, so the expected 4 shows that mirroring keeps running in
        // the new scene rather than reading once at start.
        PlayerPrefs.SetInt("level", 4);
        Host.Step();
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Equal(new Object[] { v1 }, Object.FindObjectsOfType<PlayerPrefsTest>());
        Assert.Equal(new Object[] { v2 }, Object.FindObjectsOfType<PlayerPrefsTestV2>());
        var mirrored = v1.prefsRefElementsList;
        Assert.Equal((4, 0.5f, "Lili"), (mirrored[0].prefIntValue, mirrored[1].prefFloatValue, mirrored[2].prefStringValue));
        Assert.Equal("Lili", v2.prefRafCategoriesV2List[0].prefsRefElementsV2List[0].prefStringValue);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void DeleteFlagWipesEveryStoredPref(bool v2)
    {
        PlayerPrefs.SetInt("level", 3);
        Host.Build(() =>
        {
            if (v2) Make<PlayerPrefsTestV2>().deletectedPrefs = true;
            else Make<PlayerPrefsTest>().deletectedPrefs = true;
        });
        Host.Step();
        Assert.False(PlayerPrefs.HasKey("level"));
    }
}
