/*
 * On each press of keyToApply, looks up the scene's IntroManagerScript and calls its
 * TestDialogueIndex.
 */
using UnityEngine;

public class TestingByKeys : MonoBehaviour{

	public KeyCode keyToApply;

	private void Start () {
		
	}

	private void Update () {

		if (Input.GetKeyDown (keyToApply)) {

			// The lookup is done per key press, not cached.
			IntroManagerScript introManagerScript = FindObjectOfType<IntroManagerScript> ();
			introManagerScript.TestDialogueIndex ();
		}
	}
}
