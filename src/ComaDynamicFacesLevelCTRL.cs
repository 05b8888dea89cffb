using UnityEngine;

/// <summary>
/// Empty component; it has no Start or Update behaviour.
/// </summary>
public class ComaDynamicFacesLevelCTRL : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
