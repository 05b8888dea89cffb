/*
 * Each frame maps an integer musicStep from 0 to 3 to a SoundDefaults intensity and sends the
 * matching level to a DynamicSoundtrackController found among its children. musicStep is set from
 * outside, for example by ChangeDynAbyAct.
 */
using UnityEngine;

public class ComaFinalsDynAudioCTRL : MonoBehaviour
{
    public SoundDefaults intensity;

    [Space(10)] [Header("STEPS OF THE MUSIC INTENSITY")]
    public int musicStep;

    DynamicSoundtrackController dsc;

    // Start is called before the first frame update
    void Start()
    {
        dsc = GetComponentInChildren<DynamicSoundtrackController>();
    }

    // Update is called once per frame
    void Update()
    {
        // Values outside 0–3 leave intensity as it was, so the last recognised step, or the
        // inspector value, keeps playing.
        if (musicStep == 1)
        {
            intensity = SoundDefaults.IntensityLevel1;
        }
        else if (musicStep == 2)
        {
            intensity = SoundDefaults.IntensityLevel2;
        }
        else if (musicStep == 3)
        {
            intensity = SoundDefaults.IntensityLevel3;
        }
        else if (musicStep == 0)
        {
            intensity = SoundDefaults.Silence;
        }

        // Any intensity other than the three levels, Silence included, sends 0.
        if (intensity == SoundDefaults.IntensityLevel1)
        {
            dsc.SetIntensity(1);
        }
        else if (intensity == SoundDefaults.IntensityLevel2)
        {
            dsc.SetIntensity(2);
        }
        else if (intensity == SoundDefaults.IntensityLevel3)
        {
            dsc.SetIntensity(3);
        }
        else
        {
            dsc.SetIntensity(0);
        }
    }
}
