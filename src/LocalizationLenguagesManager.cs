using UnityEngine;
using I2.Loc;

public class LocalizationLenguagesManager : MonoBehaviour {

    public KeyCode lengUP, lengDown, DisTransl;

    
    /// <summary>
    /// Range only limits the inspector. The key handlers below increment and decrement with no
    /// bounds, so lengIndex must stay within lengSetScripts.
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
        // Read after any key press, so the field shows the language as it is after this frame's
        // change.
        currentLenguage = I2.Loc.LocalizationManager.CurrentLanguage;
    }
    public  void changeLenguageUp()
    {
        lengIndex++;
        
        lengSetScripts[lengIndex].ApplyLanguage ();
    }
   
    public  void changeLenguageDown()
    {
        lengIndex--;
        lengSetScripts[lengIndex].ApplyLanguage ();
    }



    /// <summary>
    /// Index 0 is used as the untranslated language, so lengSetScripts must put that entry first.
    /// </summary>
    public void DisableTranslation()
    {
        lengSetScripts[0].ApplyLanguage();
    }

    
}
