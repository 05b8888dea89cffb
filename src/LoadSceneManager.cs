/*
 * Handles scene loading, quitting and a pause menu. Escape or a button call shows the pause panel,
 * deactivates the listed objects and sets Time.timeScale to 0. UnPause reverses each step.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSceneManager : MonoBehaviour {

    public GameObject pausePanelGO;
    // Use this for initialization
    void Start ()
    {
	    if(pausePanelGO != null)
        {
            pausePanelGO.SetActive(false);
        }
	}

    public GameObject[] objectsToDeactOnPause;
	
	// Update is called once per frame
	void Update ()
    {
	    if(Input.GetKeyDown(KeyCode.Escape))
        {
            Pause();
        }
	}


    public void LoadScene (string sceneName)
    {
        // Time.timeScale is global and survives a scene load, so it is reset here; loading from
        // the pause menu would otherwise leave the new scene frozen.
        Time.timeScale = 1;
        SceneManager.LoadScene(sceneName);
    }


    public void Quit ()
    {
        Application.Quit();
    }

    public void Pause()
    {
        // With no panel assigned, nothing is frozen; only a warning is logged.
        if(pausePanelGO != null)
        {
            pausePanelGO.SetActive(true);
            for (int i = 0; i < objectsToDeactOnPause.Length; i++)
            {
                if (objectsToDeactOnPause[i] != null)
                {
                    objectsToDeactOnPause[i].SetActive(false);
                }
            }
            Time.timeScale = 0;
        }
        else
        {
            Debug.LogWarning("You need to asign the Pause Panel GO");
        }
    }
    public void UnPause()
    {
        if (pausePanelGO != null)
        {
            pausePanelGO.SetActive(false);

            for (int i = 0; i < objectsToDeactOnPause.Length; i++)
            {
                if (objectsToDeactOnPause[i] != null)
                {
                    // Every non-null listed object is turned back on, including any that were
                    // inactive before the pause.
                    objectsToDeactOnPause[i].SetActive(true);
                }
            }
            Time.timeScale = 1;
        }
        else
        {
            Debug.LogWarning("You need to asign the Pause Panel GO");
        }
    }
}
