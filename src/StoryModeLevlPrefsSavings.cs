/*
 * Records story-mode progress in PlayerPrefs by watching two panels. While the win panel is active
 * in the hierarchy, it stores 1 under storyModeLevelPrefName. While the game-over panel is active,
 * it stores storyModeGameOverID under GameOverSceneID. Both writes repeat on every frame that the
 * panel stays active. The Test fields show the stored values each frame, the L and K keys reset
 * them to 0, and public methods load the game-over scene or store the next ID.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StoryModeLevlPrefsSavings : MonoBehaviour{

	[Tooltip("If this level was passed in the story mode is 1")]
	public int storyModePassed;
	public int storyModePassedTest;

	[Space(5)]
	[Header("LooseConditions")]
	[Tooltip("The GameOver Scene ID")]
	public int storyModeGameOverID;
	[Tooltip("The GameOver Scene ID Test")]
	public int storyModeGameOverIDTest;

	[Space(5)]
	public GameObject winPanelGo;
	public GameObject gameOverPanelGO;

	public string gameOverScene;


	[Space(5)]
	[Header("WinConditions")]
	public string storyModeLevelPrefName = "QmazeStoryPassed";


	private void Start () {

	}

	private void Update () {

		// GetInt gives 0 for a missing key, so a level that has never been passed shows 0.
		storyModePassedTest = PlayerPrefs.GetInt (storyModeLevelPrefName);
		storyModeGameOverIDTest = PlayerPrefs.GetInt ("GameOverSceneID");

		if (winPanelGo.activeInHierarchy) {
			SaveStoryLevelPrefs ();
		}

		if (gameOverPanelGO.activeInHierarchy) {
			SaveStoryLevelGameOverPrefs ();
		}

		if (Input.GetKeyDown (KeyCode.L)) {
			ResetPrefForTesting ();
		}

		if (Input.GetKeyDown (KeyCode.K)) {
			ResetGameOverPrefForTesting ();
		}
	}


	void SaveStoryLevelPrefs () {
		PlayerPrefs.SetInt (storyModeLevelPrefName, 1);
	}

	/// <summary>
	/// Only writes the ID; loading the scene is left to LoadFinalsScene.
	/// </summary>
	void SaveStoryLevelGameOverPrefs () {
		Debug.Log ("Loading Finals Scene");
		PlayerPrefs.SetInt ("GameOverSceneID", storyModeGameOverID);
	}

	void ResetPrefForTesting () {
		PlayerPrefs.SetInt (storyModeLevelPrefName, 0);
	}
	void ResetGameOverPrefForTesting () {
		PlayerPrefs.SetInt ("GameOverSceneID", 0);
	}

	public void LoadFinalsScene () {
		SceneManager.LoadScene (gameOverScene);
	}

	public void LoadWinningFinal () {
		// With storyModeGameOverID 3, this stores 4. If the game-over panel is still active on the
		// next frame, Update writes 3 back.
		PlayerPrefs.SetInt ("GameOverSceneID", storyModeGameOverID+1);
	}

}
