/*
 * Finds the scene's DynamicSoundtrackController in Awake and starts soundtrack 2 on it in Start,
 * so the lookup is done before the call.
 */
using UnityEngine;

public class LimboAudioTrigger : MonoBehaviour{

	public DynamicSoundtrackController dynamicSoundTrackController;



	void Awake () {
		dynamicSoundTrackController = FindObjectOfType<DynamicSoundtrackController> ();
	}

	void Start () {
		dynamicSoundTrackController.StartSoundtrack (2);
	}

	void Update () {
		
	}
}
