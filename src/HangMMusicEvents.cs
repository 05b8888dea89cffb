/*
 * Fades instruments in as a counter rises. It collects the AudioSnapShotContollers under
 * musicElementsParentGO in hierarchy order. Each frame it sets every controller at or below
 * instrumentToActive to In and the rest to Out. Each controller's own Update then moves its mixer
 * to the matching snapshot. InstrumentsUp and InstrumentdDown are how outside code changes the
 * counter.
 */
using UnityEngine;
using UnityEngine.UI;

public class HangMMusicEvents : MonoBehaviour
{

    public Transform musicElementsParentGO;
    public Transform[] audioSnapShotControllersGOs;
    public AudioSnapShotContollers[] audiosSnapShotControllers;

    public int instrumentToActive;

    public int lives = 3;
    public Text livesText;

    public bool hgmInstantiate;

    private void Awake()
    {
        // GetComponentsInChildren also returns musicElementsParentGO's own Transform as the first
        // element.
        audioSnapShotControllersGOs = musicElementsParentGO.GetComponentsInChildren<Transform>();
        // Index order follows the hierarchy, so child order decides which instrument comes in
        // first.
        audiosSnapShotControllers = musicElementsParentGO.GetComponentsInChildren<AudioSnapShotContollers>();
    }

    // Use this for initialization
    void Start ()
    {
        for (int i = 0; i < audiosSnapShotControllers.Length; i++)
        {
            Debug.Log("Script name: " + audiosSnapShotControllers[i].gameObject.name);
        }
        
        // Only values 0 to 8 set a controller here, and each case sets the controller at
        // instrumentToActive to In. Update overwrites all the states on the next frame anyway.
        switch (instrumentToActive)
        {
            case 0:
                audiosSnapShotControllers[instrumentToActive].inOutSnapShot = AudioSnapShotContollers.InOutSnapShot.In;
                break;
            case 1:
                audiosSnapShotControllers[instrumentToActive].inOutSnapShot = AudioSnapShotContollers.InOutSnapShot.In;
                break;
            case 2:
                audiosSnapShotControllers[instrumentToActive].inOutSnapShot = AudioSnapShotContollers.InOutSnapShot.In;
                break;
            case 3:
                audiosSnapShotControllers[instrumentToActive].inOutSnapShot = AudioSnapShotContollers.InOutSnapShot.In;
                break;
            case 4:
                audiosSnapShotControllers[instrumentToActive].inOutSnapShot = AudioSnapShotContollers.InOutSnapShot.In;
                break;
            case 5:
                audiosSnapShotControllers[instrumentToActive].inOutSnapShot = AudioSnapShotContollers.InOutSnapShot.In;
                break;
            case 6:
                audiosSnapShotControllers[instrumentToActive].inOutSnapShot = AudioSnapShotContollers.InOutSnapShot.In;
                break;
            case 7:
                audiosSnapShotControllers[instrumentToActive].inOutSnapShot = AudioSnapShotContollers.InOutSnapShot.In;
                break;
            case 8:
                audiosSnapShotControllers[instrumentToActive].inOutSnapShot = AudioSnapShotContollers.InOutSnapShot.In;
                break;
            default:

                break;
        }

    }
	
	// Update is called once per frame
	void Update () {
        InstrumentActiveAtScore();
	}

    /// <summary>
    /// Example: with five controllers and instrumentToActive = 2, indices 0 to 2 are set to In and
    /// 3 and 4 to Out. A negative value sets every controller Out. A value at or above the array
    /// length sets every controller In.
    /// </summary>
    void InstrumentActiveAtScore()
    {
        for (int i = 0; i < audiosSnapShotControllers.Length; i++)
        {

            if (i <= instrumentToActive)
            {
                
                audiosSnapShotControllers[i].inOutSnapShot = AudioSnapShotContollers.InOutSnapShot.In;


            }
            else
            {
                audiosSnapShotControllers[i].inOutSnapShot = AudioSnapShotContollers.InOutSnapShot.Out;

            }

        }
    }

    /// <summary>
    /// There is no clamp, so calling this repeatedly past the last index keeps every controller In.
    /// </summary>
    public void InstrumentsUp()
    {
        instrumentToActive += 1;
    }

    /// <summary>
    /// There is no clamp, so the value can go below zero, which sets every controller Out.
    /// </summary>
    public void InstrumentdDown()
    {
        instrumentToActive -= 1;
    }
}
