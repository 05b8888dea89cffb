/*
 * Each frame derives a music step from the current level of MemoriaLacumGameCTRL and three
 * inspector thresholds, converts it to a SoundDefaults intensity, and sends the matching level to
 * the DynamicSoundtrackController on the object tagged DynamicSoundController. The thresholds are
 * read as ascending bands, since the checks run from the lowest upward and each band starts just
 * above the previous threshold.
 */
using UnityEngine;

public class ComaMLacumDynamicAudioCTRL : MonoBehaviour
{
    public SoundDefaults intensity;

    [Space(10)] [Header("STEPS OF THE MUSIC INTENSITY")]
    public int musicStep;
    [Space(5)]
    public int changeMusicStep1;
    public int changeMusicStep2;
    public int changeMusicStep3;
    
    DynamicSoundtrackController dsc;
    MemoriaLacumGameCTRL memoriaLacumGameCTRL;

    // Start is called before the first frame update
    void Start()
    {
        dsc = GameObject.FindGameObjectWithTag("DynamicSoundController").GetComponent<DynamicSoundtrackController>();
        memoriaLacumGameCTRL = FindObjectOfType<MemoriaLacumGameCTRL>();
    }

    // Update is called once per frame
    void Update()
    {
        // With thresholds 5, 10 and 14 and a target of 15: level 3 gives step 1, 7 gives 2, 12
        // gives 3, and 15 gives 0, which is silence.
        if (memoriaLacumGameCTRL.currentLevel <= changeMusicStep1)
        {
            musicStep = 1;
        }
        else if (memoriaLacumGameCTRL.currentLevel > changeMusicStep1 && memoriaLacumGameCTRL.currentLevel <= changeMusicStep2)
        {
            musicStep = 2;
        }
        else if (memoriaLacumGameCTRL.currentLevel > changeMusicStep2 && memoriaLacumGameCTRL.currentLevel <= changeMusicStep3)
        {
            musicStep = 3;
        }
        else if (memoriaLacumGameCTRL.currentLevel >= memoriaLacumGameCTRL.targetLevel)
        {
            // This branch is reached only when the level is past the third threshold and at or
            // beyond targetLevel. A level between those two matches no branch and keeps the
            // previous step.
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
