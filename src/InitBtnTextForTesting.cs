using UnityEngine;
using UnityEngine.UI;

public class InitBtnTextForTesting : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Shows the rounds passed as saved by the movie game, or 0 when none are saved.
        gameObject.GetComponent<Text>().text = "Level:" + PlayerPrefs.GetInt("MovieGameRPassed");
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
