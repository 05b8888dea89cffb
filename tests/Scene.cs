using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in keeps global state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh engine and an empty PlayerPrefs file, and short ways to build the
/// objects a scene would hold.
/// </summary>
public abstract class Scene : IDisposable
{
    protected Scene()
    {
        Host.PlayerPrefsPath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
        Host.Reset();
    }

    public void Dispose()
    {
        // The engine stand-in only logs what a script throws inside a frame: that fails the test.
        var thrown = Host.Logs.Where(l => l.StartsWith("Exception: ")).ToList();
        Host.Reset();
        File.Delete(Host.PlayerPrefsPath);
        Assert.Empty(thrown);
    }

    /// <summary>A new object holding a new T, under parent when given.</summary>
    protected static T Make<T>(string name = null, GameObject parent = null) where T : Component
    {
        var go = new GameObject(name ?? typeof(T).Name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go.AddComponent<T>();
    }

    protected static GameObject Go(string name = "go", bool active = true)
    {
        var go = new GameObject(name);
        go.SetActive(active);
        return go;
    }

    protected static Text Txt(string name = "text") { return Make<Text>(name); }

    protected static float Alpha(Component c) { return c.GetComponent<CanvasRenderer>().GetAlpha(); }
}
