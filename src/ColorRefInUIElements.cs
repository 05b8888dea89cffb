using UnityEngine;
using UnityEngine.UI;

public class ColorRefInUIElements : MonoBehaviour {

    public GameObject refGO;

    public Color refGO_Color;
 
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Copies the referenced button's image colour every frame, so refGO must carry a Button.
        refGO_Color = refGO.GetComponent<Button>().image.color;
        
    }
}
