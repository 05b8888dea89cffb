/*
 * Stores the inspector-set finalIDToTest under the GameOverSceneID preference each time
 * TestFinalID is called.
 */
using UnityEngine;

public class FinalsScenesIDTest : MonoBehaviour{

	public int finalIDToTest = 1;

	private void Start () {
		
	}

	private void Update () {
		
	}

	public void TestFinalID () {
		PlayerPrefs.SetInt ("GameOverSceneID", finalIDToTest);
	}
}
