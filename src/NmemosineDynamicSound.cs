/*
 * Drives a four-step dynamic soundtrack from the game's current level. Start finds the sound
 * controller by tag and finds the level controller. Each Update copies the level controller's
 * target level, maps GameManager.level to one of four intensities or to silence, and sends the
 * matching number to the sound controller.
 */
using UnityEngine;

public class NmemosineDynamicSound : MonoBehaviour
{
    public SoundDefaults4Steps intensity;

    [Space(10), Header("STEPS OF THE MUSIC INTENSITY")]
    public int musicStep; //colocar los niveles embalanzados para el acompañamiento entero de toda la musica.

    public int levelTarget;
    public int currentLevel;

    public DynamicSoundtrackController4Steps dsc4steps;
    NmemosineLevelCTRL nmemosineLevelCTRL;

    public GameManager gameManager;
    
    // Start is called before the first frame update
    void Start()
    {
        // Needs an object tagged DynamicSoundController that carries
        // DynamicSoundtrackController4Steps; gameManager must also be assigned in the inspector,
        // because Update reads it without a check.
        dsc4steps = GameObject.FindGameObjectWithTag("DynamicSoundController").GetComponent<DynamicSoundtrackController4Steps>();
        nmemosineLevelCTRL = FindObjectOfType<NmemosineLevelCTRL>();

    }

    // Update is called once per frame
    void Update()
    {
        // Read every frame so the top band always ends at the level controller's current target.
        levelTarget = nmemosineLevelCTRL.targetLevel;

        // force the sound intensity

        if (gameManager.level >= 2 && gameManager.level < 4 && !gameManager.isGameOver)
        {
            intensity = SoundDefaults4Steps.IntensityLevel1;
        }

        else if (gameManager.level >= 4 && gameManager.level < 6 && !gameManager.isGameOver)
        {
            intensity = SoundDefaults4Steps.IntensityLevel2;
        }

        else if (gameManager.level >= 6 && gameManager.level < 8 && !gameManager.isGameOver)
        {
            intensity = SoundDefaults4Steps.IntensityLevel3;
        }

        else if (gameManager.level >= 8 && gameManager.level < levelTarget && !gameManager.isGameOver)
        {
            intensity = SoundDefaults4Steps.IntensityLevel4;
        }

        else
        {
            intensity = SoundDefaults4Steps.Silence;
        }

        // parametros dentro del sistema de sonido

        if(intensity == SoundDefaults4Steps.IntensityLevel1)
        {
            // SetIntensity is called on every frame, even when the value has not changed.
            dsc4steps.SetIntensity(1);
        }

        else if (intensity == SoundDefaults4Steps.IntensityLevel2)
        {
            dsc4steps.SetIntensity(2);
        }

        else if (intensity == SoundDefaults4Steps.IntensityLevel3)
        {
            dsc4steps.SetIntensity(3);
        }

        else if (intensity == SoundDefaults4Steps.IntensityLevel4)
        {
            dsc4steps.SetIntensity(4);
        }

        else
        {
            dsc4steps.SetIntensity(0);
        }

    }
}
