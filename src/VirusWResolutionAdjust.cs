/*
 * Records the screen width and height once, in Start, as floats.
 */
using UnityEngine;

public class VirusWResolutionAdjust : MonoBehaviour {

	public float widthRes;
	public float heightRes;

	private void Start () {
		widthRes = Screen.width;
		heightRes = Screen.height;
	}

	private void Update () {
		
	}
}
