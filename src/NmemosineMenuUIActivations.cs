using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Sets isNotMnemoScene each frame by checking the active scene name against the listed names.
/// </summary>
public class NmemosineMenuUIActivations : MonoBehaviour
{
    public string[] MnemoSceneGamesNames;
    public bool isNotMnemoScene;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
       // used for the player debug card
       string currentScene = SceneManager.GetActiveScene().name;

        // With an empty name list the loop never runs, so the flag keeps its previous value.
        for(int i = 0; i < MnemoSceneGamesNames.Length; i++)
        {
            if(currentScene == MnemoSceneGamesNames[i])
            {
                isNotMnemoScene = false;
                break;
            }
            else
            {
                isNotMnemoScene = true;
            }
        }


    }
}
