/*
 * On the first run, when PlayerPrefs has no FirstTimePlayed key, writes that key and sets
 * GSoundOnOff to 1; later runs skip this.
 */
using UnityEngine;

public class FirstInitManager : MonoBehaviour
{
    public bool playedFristTimeChecker;

    // Use this for initialization
    void Start()
    {
        if (!PlayerPrefs.HasKey("FirstTimePlayed"))
        {
            Debug.Log("Not InitGamePref");

            PlayerPrefs.SetInt("FirstTimePlayed", 1);

            PlayerFirstTimeActions();
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    void PlayerFirstTimeActions()
    {
        PlayerPrefs.SetInt("GSoundOnOff", 1);
    }

    /// <summary>
    /// Deleting FirstTimePlayed here makes the next Start run the first-time setup again.
    /// </summary>
    public void DeletePrefsKey(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }
}
