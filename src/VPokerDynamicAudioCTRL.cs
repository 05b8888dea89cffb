/*
 * Maps the player's credit in the poker level to a three-step dynamic soundtrack. Each Update
 * reads ComaPokerLevelCTRL.currentPlayerCredit, picks a music step from credit bands, turns the
 * step into an intensity, and sends that intensity's number to the sound controller that Start
 * finds by tag.
 */
using UnityEngine;
using UnityEngine.UI;

public class VPokerDynamicAudioCTRL : MonoBehaviour
{
    [Space(10)]
    public SoundDefaults intensity;

    [Space(10), Header("STEPS OF THE MUSIC INTENSITY")]
    public int musicStep; //colocar los niveles embalanzados para el acompañamiento entero de toda la musica.


    DynamicSoundtrackController dsc;
    /// <summary>
    /// That controller copies currentPlayerCredit from MainGame in its own Update, so the value
    /// read here can be a frame old, depending on script order.
    /// </summary>
    ComaPokerLevelCTRL comaPokerLevelCTRL;

    // Start is called before the first frame update
    void Start()
    {
        dsc = GameObject.FindGameObjectWithTag("DynamicSoundController").GetComponent<DynamicSoundtrackController>();
        comaPokerLevelCTRL = FindObjectOfType<ComaPokerLevelCTRL>();

    }

    // Update is called once per frame
    void Update()
    {

        // Credit above 50 up to 100 gives step 2, credit between 0 and 50 exclusive gives 3, and
        // credit from 150 to 250 gives 1. Values outside these bands, such as exactly 50, 0 or
        // less, anything between 100 and 150, or above 250, keep the previous frame's step.
        // Example: 75 credits give step 2 and then SetIntensity(2).
        if (comaPokerLevelCTRL.currentPlayerCredit <= 100 && comaPokerLevelCTRL.currentPlayerCredit > 50)
        {
            musicStep = 2;
        }

        else if (comaPokerLevelCTRL.currentPlayerCredit < 50 && comaPokerLevelCTRL.currentPlayerCredit > 0)
        {
            musicStep = 3;
        }
        
        else if(comaPokerLevelCTRL.currentPlayerCredit >= 150 && comaPokerLevelCTRL.currentPlayerCredit <= 250)
        {
            musicStep = 1;
        }

        // force the sound intensity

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

        // Silence falls to the final else and sends 0.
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
