/*
 * Runs a sliding-puzzle level in moves mode or countdown mode, on top of the ST_PuzzleDisplay
 * found in Awake. Start hides both counters and both result panels. Once the display reports
 * juggleActionCompleted, Update runs the chosen mode: it copies the move count or lowers the
 * timer, formats the value, and turns on that mode's texts. Every frame it also checks the
 * display's Complete flag for a win and the mode's limit for a loss. A loss deactivates the listed
 * objects and shows the losing panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlidingPuzzleLevelCTRL : MonoBehaviour {

	public enum SlidePuzzleLevelMode{MovesMode, CountDownMode}
	public SlidePuzzleLevelMode slidePuzzleLevelMode;

	public float currentTime;
	public float resetTime;
	public string timerString;

	public Text timerAmountDescText;
	public Text timerAmountText;

	private float min;
	private float seconds;

	public int currentMoves;

	public Text movesAmountDescText;
	public Text movesAmountText;
	public Text possibleMoves;

	[Space(5)]
	[Header("SLIDE PUZZLE MANAGER ELEMENTS")]
	public ST_PuzzleDisplay st_PuzzleDisplay;

	[Space(5)]
	[Header("WIN/LOOSE ELEMENTS")]
	public bool win;
	public bool loose;
	public GameObject winningPanel;
	public GameObject loosingPanel;
	public GameObject[] gosToDeactInWLActions;


	[Space(5)]
	[Header("PARAMETERS FOR TIME MODE")]
	public float timerCountDown = 300f;	

	[Space(5)]
	[Header("PARAMETERS FOR MOVE MODE")]
	public int moveModeLimit = 100;


	private void Awake () {
		st_PuzzleDisplay = FindObjectOfType<ST_PuzzleDisplay> ();

	}
	private void Start () {
		// Keeps the starting countdown before TimeLevelGame begins lowering timerCountDown.
		resetTime = timerCountDown;

		timerAmountDescText.enabled = false;
		timerAmountText.enabled = false;

		movesAmountDescText.enabled = false;
		movesAmountText.enabled = false;
		possibleMoves.enabled = false;	

		win = false;
		winningPanel.SetActive (false);

		loose = false;
		loosingPanel.SetActive (false);
	}

	/// <summary>
	/// Win and lose checks run every frame, even before shuffling is done. The countdown stops once
	/// the puzzle is solved, so a solved puzzle cannot run out of time.
	/// </summary>
	private void Update () {

		if (slidePuzzleLevelMode == SlidePuzzleLevelMode.CountDownMode && st_PuzzleDisplay.juggleActionCompleted && !win) {
			TimeLevelGame ();
		} else if (slidePuzzleLevelMode == SlidePuzzleLevelMode.MovesMode && st_PuzzleDisplay.juggleActionCompleted) {
			MovesLevelGame ();
		}

		WinningAction ();
		LoosingAction ();
	}

	void MovesLevelGame () {
		// Copied from the display every frame; LoosingAction compares it to moveModeLimit. With a
		// limit of 100, the level is lost in the frame the display reports 100 moves.
		currentMoves = st_PuzzleDisplay.moves;
		if (movesAmountText && st_PuzzleDisplay.juggleActionCompleted) {
			movesAmountText.text = currentMoves.ToString ();
			// With the default limit, this shows "/ 100" next to the move count.
			possibleMoves.text = "/ " + moveModeLimit.ToString ();
		}

		movesAmountDescText.enabled = true;
		movesAmountText.enabled = true;
		possibleMoves.enabled = true;
	}

	void TimeLevelGame () {
		// Lowers timerCountDown and copies the result into currentTime in one step. In the frame
		// it crosses zero, the value can be slightly negative.
		currentTime = timerCountDown -= Time.deltaTime;
		CounterTimer ();

		if (timerAmountText && st_PuzzleDisplay.juggleActionCompleted) {
			timerAmountText.text = timerString;
		}

		timerAmountDescText.enabled = true;
		timerAmountText.enabled = true;
	}

	void WinningAction () {
		// Complete is read from the display every frame. Once win is set here, this class does not
		// clear it, so the countdown stops and neither loss branch can fire.
		if (st_PuzzleDisplay.Complete) {
			Debug.Log ("YOU WIN!");
			win = true;
			winningPanel.SetActive (true);
		}
	}

	void LoosingAction () {
		// Both branches repeat every frame while their condition holds, so the objects are
		// deactivated and the panel shown again on each frame. A won level is not lost.
		if (slidePuzzleLevelMode == SlidePuzzleLevelMode.CountDownMode && timerCountDown <= 0f && !win) {
			Debug.Log ("YOU LOOSE!");

			for (int i = 0; i < gosToDeactInWLActions.Length; i++) {
				gosToDeactInWLActions[i].SetActive (false);
			}
			loose = true;
			loosingPanel.SetActive (true);
		}

		if (slidePuzzleLevelMode == SlidePuzzleLevelMode.MovesMode && currentMoves >= moveModeLimit && !win) {
			Debug.Log ("YOU LOOSE!");

			for (int i = 0; i < gosToDeactInWLActions.Length; i++) {
				gosToDeactInWLActions[i].SetActive (false);
			}
			loose = true;
			loosingPanel.SetActive (true);
		}
	}


	/// <summary>
	/// Example: 125.4 seconds gives min 2 and seconds 5, shown as "02 : 05".
	/// </summary>
	void CounterTimer () {
		min = Mathf.Floor (currentTime / 60);
		seconds = Mathf.Floor (currentTime % 60);
		timerString = min.ToString ("00") + " : " + seconds.ToString ("00");
	}

	void NormalTimer () {
		min = Mathf.Floor (currentTime / 60);
		seconds = Mathf.Floor (currentTime % 60);
		timerString = min.ToString ("00") + " : " + seconds.ToString ("00");
	}
}
