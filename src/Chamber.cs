/*
 * Tracks which of three materials (A, B, C) an object shows and mirrors that choice in its
 * GameObject layer 8, 9 or 10, so the layer doubles as the current type. Start reads the starting
 * type from the shared material, SwitchType cycles it on clicks, Hover swaps in a highlight
 * shader, and Reset returns to the type recorded at Start.
 */
using UnityEngine;


public class Chamber : MonoBehaviour {

	public Material A;
	public Material B;
	public Material C;
	public Shader normalShader;
	public Shader hoverShader;
	/// <summary>
	/// Type recorded by Start for Reset; if Reset runs before Start this is still 0 and Reset falls
	/// through to type C.
	/// </summary>
	float originalType;
	public Chamber[] neighbors;

	

	// Use this for initialization
	void Start () {
	// Compares against the shared material, so no material instance is created; anything that is
	// neither A nor B is treated as C.
	if (this.GetComponent<Renderer> ().sharedMaterial == A) {
			this.gameObject.layer = 8;
			originalType = 8;
		}
		
		else if (this.GetComponent<Renderer> ().sharedMaterial == B) {
			this.gameObject.layer = 9;
			originalType = 9;
		}
		
		else
		{
			this.gameObject.layer = 10;
			originalType = 10;
		}
		
	}

	public void Reset ()
	{
		if (originalType == 8) {
			this.gameObject.layer = 8;
			this.GetComponent<Renderer>().material = A;	
		}
		
		else if (originalType == 9) {
			this.gameObject.layer = 9;
			this.GetComponent<Renderer>().material = B;	

		}
		
		
		else
		{
			this.gameObject.layer = 10;
			this.GetComponent<Renderer>().material = C;
		}
		
	}

	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	
	// returns code for next layer, and also sets player to A,B,C
	public int SwitchType (bool leftClick)
	{						
		// Left click steps forward A to B to C to A, any other click steps back; for example,
		// layer 9 with a right click becomes 8 and returns 8. Any layer other than 8 or 9 counts
		// as C.
		if (this.gameObject.layer == 8) {
			if (leftClick) {
				this.GetComponent<Renderer>().material = B;
				this.gameObject.layer = 9;
				return 9;
			} else {
				this.GetComponent<Renderer> ().material = C;
				this.gameObject.layer = 10;
				return 10;
			}
		} else if (this.gameObject.layer == 9) {
			if (leftClick) {
				this.GetComponent<Renderer> ().material = C;
				this.gameObject.layer = 10;
				return 10;
			} else {
				this.GetComponent<Renderer> ().material = A;
				this.gameObject.layer = 8;
				return 8;
				
			}
		} else {
			if (leftClick) {
				this.GetComponent<Renderer> ().material = A;
				this.gameObject.layer = 8;
				return 8;
			} else {
				this.GetComponent<Renderer> ().material = B;
				this.gameObject.layer = 9;
				return 9;
			}
			
			
		}
	}
	
	public int Hover (bool on)
	{
		if (on) {
			// Reading material gives this renderer its own material instance, so only this object
			// takes the hover shader.
			this.GetComponent<Renderer> ().material.shader = hoverShader;
		} else {
			
			// Turning hover off drops the copy the hover made and reassigns the material for the
			// current type, which drops the hover shader.
			Destroy (this.GetComponent<Renderer> ().material);
			if (this.gameObject.layer == 8) {
				this.GetComponent<Renderer> ().material = A;
			} else if (this.gameObject.layer == 9) {
				this.GetComponent<Renderer> ().material = B;
			} else {
				this.GetComponent<Renderer> ().material = C;
			}
		}
		
		return this.gameObject.layer;
	}
	
	
	void OnTriggerEnter (Collider other)
	{
		Debug.Log (other);	
	}



}
