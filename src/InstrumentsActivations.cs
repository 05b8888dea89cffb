/*
 * Turns a piano and a guitar AudioSource on and off from two enum switches. Start disables both
 * sources. After that, Update sets each source's enabled state to match its switch every frame, so
 * changing a switch field takes effect on the next frame.
 */
using UnityEngine;
using UnityEngine.Audio;

public class InstrumentsActivations : MonoBehaviour
{

    
    public AudioMixer master;

    public AudioMixerGroup pianoMixer;
    public AudioMixerSnapshot pianoIn;
    public AudioMixerSnapshot pianoOut;

    public AudioMixerGroup guitarCenter;
    public AudioMixerSnapshot guitarCenterIn;
    public AudioMixerSnapshot guitarCenterOut;

    public PianoSwitch pianoSwitch = PianoSwitch.PianoOut;

    

    public AudioSource piano, guitar;

    /// <summary>
    /// The values start at 1. A zero value matches neither branch in Update and leaves that
    /// source's enabled state unchanged.
    /// </summary>
    public enum PianoSwitch
    {
        PianoIn = 1,
        PianoOut = 2
    }

    public enum GuitarCenterSwitch
    {
        GuitarCenterIn = 1,
        GuitarCenterOut = 2
    }

    public GuitarCenterSwitch guitarCenterSwitch = GuitarCenterSwitch.GuitarCenterOut;

    // Use this for initialization
    void Start ()
    {
        // Both sources start silent, even if a switch is already set to In. Update turns them on
        // from the first frame.
        piano.enabled = false;
        guitar.enabled = false;
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Checked every frame, so an enabled state set by other code is overwritten while the
        // switch holds In or Out.
        if (pianoSwitch == PianoSwitch.PianoIn)
        {
            piano.enabled = true;
        }
        else if (pianoSwitch == PianoSwitch.PianoOut)
        {
            piano.enabled = false;
        }

        if (guitarCenterSwitch == GuitarCenterSwitch.GuitarCenterIn)
        {
            guitar.enabled = true;
        }
        else if (guitarCenterSwitch == GuitarCenterSwitch.GuitarCenterOut)
        {
            guitar.enabled = false;
        }



    }
}
