/*
 * Each frame reads the screen size. When useAutoRatio is on, it sets the ratio of the CBattleRoom
 * found in Awake from a fixed table of exact resolutions.
 */
using UnityEngine;

public class VirusWarAdaptScreen : MonoBehaviour {

	public float adaptBatRoomHeight = 480;
	public float adaptBatRoomWidth = 800;

	public float screenWidth;
	public float screenHeight;

	public bool useAutoRatio;

	private CBattleRoom cBattleRoom;

	private void Awake () {
		cBattleRoom = FindObjectOfType<CBattleRoom> ();

	}
	private void Start () {
		
	}

	private void Update () {

		screenWidth = Screen.width;
		screenHeight = Screen.height;

		if (useAutoRatio) {
			// Matches are exact, for example 720 by 1280 gives 1.68. A size not in the table
			// leaves the ratio at whatever it was before.
			if (screenWidth == 590 && screenHeight == 960) {
				cBattleRoom.ratio = 1.28f;
			} else if (screenWidth == 540 && screenHeight == 960) {
				cBattleRoom.ratio = 1.28f;
			} else if (screenWidth == 600 && screenHeight == 1024) {
				cBattleRoom.ratio = 1.34f;
			} else if (screenWidth == 480 && screenHeight == 800) {
				cBattleRoom.ratio = 1.07f;
			} else if (screenWidth == 720 && screenHeight == 1280) {
				cBattleRoom.ratio = 1.68f;
			} else if (screenWidth == 1080 && screenHeight == 1920) {
				cBattleRoom.ratio = 2.54f;
			}
		}
	}
}
