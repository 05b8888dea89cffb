/*
 * Hides every listed object at start, then each frame reads this object's CanvasRenderer alpha and
 * turns all of them on once it reaches 1. Nothing here turns them off again.
 */
using UnityEngine; 

public class ActiveGosByCRAlpha : MonoBehaviour {

    public enum ActionType { ActiveGosByAlphaOne, DeActiveGosByAlphaOne, ActiveGosByAlphaZero, DeActiveGosByAlphaZero}

    public ActionType actionType;
    public float canvasRendAlpha;

    public GameObject[] gosForAction;

	// Use this for initialization
	void Start ()
    {
        for (int i = 0; i < gosForAction.Length; i++)
        {
            gosForAction[i].SetActive(false);
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
        canvasRendAlpha = GetComponent<CanvasRenderer>().GetAlpha();


        // Alpha 1 is full opacity, so the objects appear when a fade-in of this element finishes.
        if (canvasRendAlpha >= 1)
        {
            for (int i = 0; i < gosForAction.Length; i++)
            {
                gosForAction[i].SetActive(true);
            }
        }



    }
}
