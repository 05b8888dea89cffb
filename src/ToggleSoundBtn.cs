/*
 * Each frame shows one of two labels based on the shared ToggleGeneralMusic instance: the disable
 * label while soundEnabled is true, the enable label otherwise. The button method forwards to
 * ToggleSound on that instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleSoundBtn : MonoBehaviour{

	public Text disableSoundText;
	public Text enableSoundText;

	private void Start () {
		
	}

	private void Update () {

		if (ToggleGeneralMusic.instance.soundEnabled) {
			disableSoundText.enabled = true;
			enableSoundText.enabled = false;
		} else {
			disableSoundText.enabled = false;
			enableSoundText.enabled = true;
		}
			
	}

	public void ToggleGeneralSound () {
		ToggleGeneralMusic.instance.ToggleSound ();
	}
}
