/*
 * Plays a timed logo sequence. It fades the screen image out, fades the "and" text in after two
 * seconds, and lowers a smoke value copied into every smoke effect. It activates a final fade
 * object once the countdown reaches 1 and loads the named scene when the countdown reaches 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LogosSmokes : MonoBehaviour{

	public string sceneToLoad;

	public Image fadeImage;
	public Text andText;

	public _2dxFX_Smoke[] smokeEffects ;
	[Range(0f,0.995f)]public float smokeTest;

	public GameObject finalFadeGO;

	public float countDown = 10f;

	public float ghostFxSpeed = 0.2f;


	private void Start () {
		finalFadeGO.SetActive (false);
		// Overrides the inspector value so the smoke starts at the top of its range.
		smokeTest = 0.995f;		
		andText.canvasRenderer.SetAlpha (0f);
		StartCoroutine (AndFadeIn());
		fadeImage.CrossFadeAlpha (0f, 1f, false);
	}

	private void Update () {

		// Starts a new coroutine on every frame. Each one lowers smokeTest once, one second after
		// it starts.
		StartCoroutine (LogosGhostFx ());

		foreach (_2dxFX_Smoke obj in smokeEffects) {
			obj._Value2 = smokeTest;
			// Only the effect's copy is clamped at 0; smokeTest itself keeps falling.
			if (obj._Value2 <= 0) {
				obj._Value2 = 0f;
			}
		}

		countDown -= Time.deltaTime;
		// With the default 10 seconds, the fade object appears after 9 seconds and the scene loads
		// after 10.
		if (countDown <= 1) {
			finalFadeGO.SetActive (true);
		}

		if (countDown <= 0) {
			SceneManager.LoadScene (sceneToLoad);
		}
	}

	IEnumerator LogosGhostFx () {
		yield return new WaitForSeconds (1f);
		smokeTest -= ghostFxSpeed * Time.deltaTime;
	}


	IEnumerator AndFadeIn () {
		yield return new WaitForSeconds (2f);
		andText.CrossFadeAlpha (1f, 2f, false);

	}
}
