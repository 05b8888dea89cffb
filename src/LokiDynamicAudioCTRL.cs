/*
 * Each frame turns LokiLevelCTRL's current round into a music step, the step into a SoundDefaults
 * intensity, and the intensity into a SetIntensity call on the DynamicSoundtrackController found
 * by its tag. Both controllers are looked up once, in Awake and Start. SetIntensity is called
 * every frame even when the level has not changed.
 */
using UnityEngine;

public class LokiDynamicAudioCTRL : MonoBehaviour
{
    #region VARIABLES

    public SoundDefaults intensity;
    [Space(10)]
    [Header("STEPS OF THE MUSIC INTENSITY")]
    public int musicStep;

    DynamicSoundtrackController dsc;

    LokiLevelCTRL lokiLevelCTRL;

    #endregion

    #region INITS

    private void Awake()
    {
        lokiLevelCTRL = FindObjectOfType<LokiLevelCTRL>();
    }

    // Use this for initialization
    void Start()
    {
        dsc = GameObject.FindGameObjectWithTag("DynamicSoundController").GetComponent<DynamicSoundtrackController>();
    }

    #endregion

    #region UPDATE

    // Update is called once per frame
    void Update()
    {
        // The branches are checked in order. With totalRounds 10, rounds 1–3 give step 1, 4–6 give
        // step 2, 7–9 give step 3, and 10 or more give silence. With totalRounds 5, round 5 still
        // matches the 4–6 branch first and gets step 2. A round below 1 leaves musicStep
        // unchanged.
        if (lokiLevelCTRL.currentRound >= 1 && lokiLevelCTRL.currentRound < 4)
        {
            musicStep = 1;
        }
        else if (lokiLevelCTRL.currentRound >= 4 && lokiLevelCTRL.currentRound < 7)
        {
            musicStep = 2;
        }
        else if (lokiLevelCTRL.currentRound >= 7 && lokiLevelCTRL.currentRound < lokiLevelCTRL.totalRounds)
        {
            musicStep = 3;
        }
        else if(lokiLevelCTRL.currentRound >= lokiLevelCTRL.totalRounds)
        {
            musicStep = 0;
        }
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
      
        if (intensity == SoundDefaults.IntensityLevel1)
        {
            dsc.SetIntensity(1);
        }
        else if (intensity == SoundDefaults.IntensityLevel2)
        {
            dsc.SetIntensity(2);
        }
        else if(intensity == SoundDefaults.IntensityLevel3)
        {
            dsc.SetIntensity(3);
        }
        else
        {
            // Silence, and any intensity other than the three levels, sends 0.
            dsc.SetIntensity(0);
        }
    }
    #endregion
}
