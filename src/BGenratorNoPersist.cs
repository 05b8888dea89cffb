/*
 * Acts on one object list in two ways: DestroyBlockGenerator removes the objects with Destroy,
 * which takes effect at the end of the frame, while DeactiveBlockGenerator only hides them.
 */
using UnityEngine;

public class BGenratorNoPersist : MonoBehaviour {

    public GameObject[] gosToNoPersist;
    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void DestroyBlockGenerator()
    {
        for (int i = 0; i < gosToNoPersist.Length; i++)
        {
            Destroy(gosToNoPersist[i]);
        }
    }

    public void DeactiveBlockGenerator()
    {
        for (int i = 0; i < gosToNoPersist.Length; i++)
        {
            gosToNoPersist[i].SetActive(false);
        }
    }
}
