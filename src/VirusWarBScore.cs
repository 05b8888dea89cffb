/*
 * Keeps counts of games played and games won in PlayerPrefs under inspector-named keys. Start
 * loads both counts. The win and loss methods increment the in-memory counts, store any count that
 * now exceeds the loaded value, and reload the active scene by build index, so Start reads the new
 * values. The reset method writes 0 to both keys before reloading.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class VirusWarBScore : MonoBehaviour{

	public int gamePlayedAmount;
	private int oldGamePlayedAmount;
	public string gamePlayedPrefName;

	public int gameWinsAmount;
	private int oldGameWinsAmount;
	public string gameWinsPrefName;

	private void Start () {
		oldGamePlayedAmount = PlayerPrefs.GetInt (gamePlayedPrefName);
		gamePlayedAmount = oldGamePlayedAmount;

		oldGameWinsAmount = PlayerPrefs.GetInt (gameWinsPrefName);
		gameWinsAmount = oldGameWinsAmount;
	}

	public void SaveBestScoreByWinning () {
		gamePlayedAmount++;
		gameWinsAmount++;

		// Compared with the value loaded in Start; for example, a stored 4 becomes 5 and is saved.
		if (oldGamePlayedAmount < gamePlayedAmount) {
			PlayerPrefs.SetInt (gamePlayedPrefName, gamePlayedAmount);
		}

		if (oldGameWinsAmount < gameWinsAmount) {
			PlayerPrefs.SetInt (gameWinsPrefName, gameWinsAmount);
		}

		ReloadScene ();
	}

	public void SaveBestScoreByLosing () {
		gamePlayedAmount++;
		if (oldGamePlayedAmount < gamePlayedAmount) {
			PlayerPrefs.SetInt (gamePlayedPrefName, gamePlayedAmount);
		}
		ReloadScene ();
	}


	public void ResetBestScore () {
		PlayerPrefs.SetInt (gamePlayedPrefName, 0);
		PlayerPrefs.SetInt (gameWinsPrefName, 0);
		ReloadScene ();
	}


	private void ReloadScene () {
		// Reloading by build index restarts the current scene, which reruns Start and reloads the
		// saved counts.
		SceneManager.LoadScene (SceneManager.GetActiveScene().buildIndex);
	}
}
