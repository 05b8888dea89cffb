/*
 * Lets keys step through the SetLanguage entries in lengSetScripts, applying the one at lengIndex.
 * It also mirrors the active localization language into currentLenguage each frame.
 */
using UnityEngine;
using I2.Loc;

public class LocalizationLenguagesManager : MonoBehaviour {

    public KeyCode lengUP, lengDown, DisTransl;

    
    /// <summary>
    /// Range only limits the inspector. The key handlers below keep lengIndex within
    /// lengSetScripts: up stays at the last language, down at the first.
    /// </summary>
    [Range(0,7)]
    public int lengIndex;


    public string currentLenguage;
    public SetLanguage[] lengSetScripts;
    public bool activeTranslations;
    public string deviceLenguage;
    public string defaultLenguage;


    void Start()
    {
        deviceLenguage = Application.systemLanguage.ToString();
    }

    void Update ()
    {
        // Only one key is handled per frame, checked in this order.
        if (Input.GetKeyDown(lengUP))
        {
            changeLenguageUp();
        }
        else if(Input.GetKeyDown(lengDown))
        {
            changeLenguageDown ();
        }
        else if (Input.GetKeyDown(DisTransl))
        {
            DisableTranslation();
        }
        currentLenguage = I2.Loc.LocalizationManager.CurrentLanguage;
    }
    public  void changeLenguageUp()
    {
        // Example with three entries at index 2: Min(3, 2) keeps 2, and that language is applied
        // again.
        lengIndex = Mathf.Min(lengIndex + 1, lengSetScripts.Length - 1);
        
        lengSetScripts[lengIndex].ApplyLanguage ();
    }
   
    public  void changeLenguageDown()
    {
        lengIndex = Mathf.Max(lengIndex - 1, 0);
        lengSetScripts[lengIndex].ApplyLanguage ();
    }



    public void DisableTranslation()
    {
        // Entry 0 is applied without changing lengIndex, so the next up or down press moves from
        // the previous index.
        lengSetScripts[0].ApplyLanguage();
    }

    
}
