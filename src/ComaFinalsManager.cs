/*
 * On start, reads the game-over scene ID saved in PlayerPrefs. Of the listed story groups, it
 * activates the objects of the one whose ID matches and deactivates the objects of every other
 * group.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ComaFinalsStoryElements
{
    public string comaFinalName;
    public int comaFinalID;
    public GameObject[] comaFinalGos;
}
public class ComaFinalsManager : MonoBehaviour
{
    public List<ComaFinalsStoryElements> comaFinalComponents = new List<ComaFinalsStoryElements>();

    [Space(5)]
    public int currentGameOverID;

    // Start is called before the first frame update
    void Start()
    {
        currentGameOverID = PlayerPrefs.GetInt("GameOverSceneID");
        GetFinalStoryElementsID();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void GetFinalStoryElementsID()
    {
        foreach (var storyElements in comaFinalComponents)
        {
            // IDs are reassigned from list position, starting at one, which overwrites any
            // inspector value. For example, the third entry gets 3.
            storyElements.comaFinalID = comaFinalComponents.IndexOf(storyElements) + 1;

            // If the key was never saved, GetInt returns 0, which no entry matches, so every group
            // is hidden.
            if (storyElements.comaFinalID == currentGameOverID)
            {
                for (int i = 0; i < storyElements.comaFinalGos.Length; i++)
                {
                    storyElements.comaFinalGos[i].SetActive(true);
                }
            }
            else
            {
                for (int i = 0; i < storyElements.comaFinalGos.Length; i++)
                {
                    storyElements.comaFinalGos[i].SetActive(false);
                }
            }
        }
    }
}
