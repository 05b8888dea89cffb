/*
 * Turns the object one degree about Y each time a degree's worth of time, computed from rpm, has
 * passed.
 */
using UnityEngine;
public class POV : MonoBehaviour {
	
	public Light e1;
	public Light e2;
	public Light e3;
	public Light e4;
	public float period = 0.1f;
	private bool someStopFlag;
	private float nextActionTime;
	public int rpm;
	private float gdps;
	void Start () {
		float rps = rpm / 60f;
		// Seconds per degree: 60 rpm gives 1/360 s; rpm 0 gives infinity.
		gdps = 1/(rps*360);
		Debug.Log("gdps = "+gdps);
	}
	
	
	
	void Update () {
		if (Time.time > nextActionTime ) {
			nextActionTime += gdps;
			Vector3 temp = transform.eulerAngles;
			temp.x = 0;
			temp.y += 1;
			temp.z = 0;
			transform.eulerAngles = temp;
		}
	}
}
