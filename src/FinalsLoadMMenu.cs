using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class FinalsLoadMMenu : MonoBehaviour {

    public string MainMenuSceneName = "Coma_SelectionMenu_v2";
    public float loadAfter = 1.5f;

    // Use this for initialization
    IEnumerator Start ()
    {
        // WaitForSeconds uses scaled time, so the load never happens while Time.timeScale is 0.
        yield return new WaitForSeconds(loadAfter);
        SceneManager.LoadScene(MainMenuSceneName);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
