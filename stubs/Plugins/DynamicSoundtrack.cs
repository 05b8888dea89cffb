// A plain stand-in for the third-party Unity package Dynamic Soundtrack, only the members the
// game's scripts use: the soundtrack's layers are AudioSources, and intensity n sounds the
// first n layers.
using UnityEngine;

public enum SoundDefaults
{
    IntensityLevel1,
    IntensityLevel2,
    IntensityLevel3,
    Silence
}

public enum SoundDefaults4Steps
{
    IntensityLevel1,
    IntensityLevel2,
    IntensityLevel3,
    IntensityLevel4,
    Silence
}

public class DynamicSoundtrackController : MonoBehaviour
{
    public AudioSource[] layers = new AudioSource[0];
    public int soundtrack;
    public int intensity;

    /// <summary>
    /// Starts all layers playing, at the volumes of the current intensity.
    /// </summary>
    public void StartSoundtrack(int soundtrack)
    {
        this.soundtrack = soundtrack;
        foreach (AudioSource layer in layers)
        {
            layer.Play();
        }
        SetIntensity(intensity);
    }

    /// <summary>
    /// Layers 0 to intensity - 1 at full volume, the others silent; 0 silences all.
    /// </summary>
    public void SetIntensity(int intensity)
    {
        this.intensity = intensity;
        for (int i = 0; i < layers.Length; i++)
        {
            layers[i].volume = i < intensity ? 1f : 0f;
        }
    }
}

/// <summary>
/// The four-level variant; its layers work the same way.
/// </summary>
public class DynamicSoundtrackController4Steps : DynamicSoundtrackController
{
}
