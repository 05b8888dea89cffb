/*
 * Tracks a VirusWar match each frame. It counts the cells owned by the two CPlayer objects found
 * by name in Start and shows the counts in the rage (red) and calm (blue) texts. Once the
 * CBattleRoom reports game over, it sets the level state and shows the winning or losing panel. A
 * best-score value is loaded from PlayerPrefs in Start and raised by SavePrefFunction.
 */
using UnityEngine;
using UnityEngine.UI;

public class VirusWarLevelManager : MonoBehaviour{

	[Space(5)]
	[Header("LEVEL STATE:")]
	public LevelState levelState = LevelState.OnPlaying;

	public int bluePieces;
	public int redPieces;

	public int score;

	public CPlayer blueCPlayer;
	public CPlayer redCPlayer;

	public Text ragePiecesAmountText;
	public Text calmPiecesAmountText;

	[Space(5)]
	[Header("PREFS ELEMENTS")]
	public string prefVirusKeyName = "AmokGameModeBScore";
	public int virusBestScore;

	[Space(5)]
	public GameObject winnigPanel;
	public GameObject loosingPanel;

	private CBattleRoom cBattleRoom;



	public enum LevelState{
		Initialization,
		OnPlaying,
		PlayerWins,
		EnemyWins
	}

	private void Awake () {
		cBattleRoom = FindObjectOfType<CBattleRoom> ();
	}

	private void Start () {

		// Blue is the object named player0 and red is player1; both names must exist or
		// GetComponent fails.
		blueCPlayer = GameObject.Find ("player0").GetComponent<CPlayer> ();
		redCPlayer = GameObject.Find ("player1").GetComponent<CPlayer> ();

		winnigPanel.SetActive (false);
		loosingPanel.SetActive (false);

		virusBestScore = PlayerPrefs.GetInt (prefVirusKeyName);
	}

	private void Update () {

		bluePieces = blueCPlayer.cell_indexes.Count;
		redPieces = redCPlayer.cell_indexes.Count;

		ragePiecesAmountText.text = redPieces.ToString ();
		calmPiecesAmountText.text = bluePieces.ToString ();

		if (cBattleRoom.cBattleRoomGameOver) {
			// The && binds tighter than ||, so blue loses when it has no cells while red has some,
			// or whenever it has fewer. Equal counts, such as 10 and 10, match neither branch, so
			// no panel is shown.
			if (bluePieces == 0 && redPieces > 0 || bluePieces < redPieces) {
				levelState = LevelState.EnemyWins;
				loosingPanel.SetActive (true);
			} else if (redPieces == 0 && bluePieces > 0  || redPieces < bluePieces){
				levelState = LevelState.PlayerWins;
				winnigPanel.SetActive (true);
			} 
		}

	}


	public void SavePrefFunction () {
		virusBestScore++;
		// With 5 saved, the loaded value becomes 6 and is stored. A lower in-memory value never
		// overwrites the saved one.
		if (virusBestScore > PlayerPrefs.GetInt (prefVirusKeyName)) {
			PlayerPrefs.SetInt (prefVirusKeyName, virusBestScore);
		}
	}
}
