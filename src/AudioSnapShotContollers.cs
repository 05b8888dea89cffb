/*
 * Fades this object's audio between mixer snapshots. Awake finds the mixer through the
 * AudioSource's output group and looks up its snapshots by name. Then Start and every Update call
 * InOutSnapShotActions, which moves to the In or Out snapshot depending on inOutSnapShot. Another
 * script only has to set that field.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioSnapShotContollers : MonoBehaviour
{
    [Space(5)]
    public float volume;
    [Space(5)]
    public AudioMixerSnapshot inSnapShot;
    public AudioMixerSnapshot outSnapShot;
    public AudioMixerSnapshot lowPassInSnapShot;
    public AudioMixerSnapshot lowPassOutSnapShot;
    [Space(5)]
    public AudioMixer audioSourceAudioMixer;
    public AudioSource audioSorce;

    [Space(5)]
    public InOutSnapShot inOutSnapShot = InOutSnapShot.Out;

    public enum InOutSnapShot
    {
        In = 1,
        Out = 2
    }

    /// <summary>
    /// Time in seconds passed to TransitionTo. At 0.02 the fade takes 0.02 seconds.
    /// </summary>
    public float overTime = 0.02f;

    /// <summary>
    /// The AudioSource must have an output mixer group. The snapshots are resolved by exact name in
    /// that group's mixer.
    /// </summary>
    void Awake()
    {
        audioSorce = GetComponent<AudioSource>();

        audioSourceAudioMixer = audioSorce.outputAudioMixerGroup.audioMixer;

        inSnapShot = audioSourceAudioMixer.FindSnapshot("In");
        outSnapShot = audioSourceAudioMixer.FindSnapshot("Out");

        lowPassInSnapShot = audioSourceAudioMixer.FindSnapshot("LowPassIn");
        lowPassOutSnapShot = audioSourceAudioMixer.FindSnapshot("LowPassOut");
    }

	// Use this for initialization
	void Start ()
    {
        InOutSnapShotActions();
    }

    void Update()
    {
        InOutSnapShotActions();
    }
	
	/// <summary>
	/// Runs every frame, so the chosen transition is issued again each frame. Any value other than
	/// In or Out leaves the mixer as it is.
	/// </summary>
	public void InOutSnapShotActions()
    {
        switch (inOutSnapShot)
        {
            case InOutSnapShot.In:

                inSnapShot.TransitionTo(overTime);

                break;
            case InOutSnapShot.Out:

                outSnapShot.TransitionTo(overTime);

                break;
            default:

                break;
        }

    }
}
