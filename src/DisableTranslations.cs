/*
 * Drives a button that turns translation off and on through TestLenguages.instance and keeps three
 * labels in step with that state. Start picks the device language, either from the system or from
 * a test string. It then sets the labels and the button from the active localization language.
 * Each press schedules delayed coroutines that call into TestLenguages and swap the labels.
 */
using UnityEngine; 
using System.Collections;
using UnityEngine.UI;

public class DisableTranslations : MonoBehaviour {

    public enum DisableDefaultLenguage { English, Spanish}

    public Button disTransBtn;
    public Text disTransBtnText;
    public Text enableTransBtnText;
    public Text originalLenguagesText;

    public string deviceLenguage;
    public DisableDefaultLenguage disableDefaultLenguage = DisableDefaultLenguage.Spanish;

    public string currentlenguage;

    public bool disableTranslations;
    public bool finalTesting;

    public string lenguagesToTest;


	// Use this for initialization
	void Start ()
    {
        disTransBtnText = disTransBtn.GetComponentInChildren<Text>();

        // With finalTesting on, lenguagesToTest replaces the system language and is also pushed to
        // TestLenguages.instance.
        if (!finalTesting)
        {
            deviceLenguage = Application.systemLanguage.ToString();
        }
        else
        {
            deviceLenguage = lenguagesToTest;
            TestLenguages.instance.deviceLenguage = lenguagesToTest;
        }

        currentlenguage = I2.Loc.LocalizationManager.CurrentLanguage;

        // If the active language is already Spanish, the button is locked and only the
        // original-languages label shows. Any other language leaves the disable label visible and
        // the button usable. Both paths start with the flag false.
        if(currentlenguage == "Spanish")
        {
            disableTranslations = false;
            disTransBtnText.enabled = false;
            enableTransBtnText.enabled = false;
            originalLenguagesText.enabled = true;
            disTransBtn.interactable = false;
        }
        else
        {
            disableTranslations = false;
            disTransBtnText.enabled = true;
            enableTransBtnText.enabled = false;
            originalLenguagesText.enabled = false;
            disTransBtn.interactable = true;
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
	   // Refreshed every frame from the localization manager.
	   currentlenguage = I2.Loc.LocalizationManager.CurrentLanguage;
	}

    /// <summary>
    /// Starts two coroutines: one runs after 0.01 s using the flag as it was before the press, and
    /// the other flips the flag after 0.25 s and runs the action the flipped flag calls for,
    /// which is the same one. The first press switches the translation off.
    /// </summary>
    public void DisEnTranslationBtnPressed()
    {
        StartCoroutine(ToggleTranslation());

        if(!disableTranslations)
        {
            StartCoroutine(DisableTransCourt());
        }
        else
        {
            StartCoroutine(EnableTransCourt());
        }
    }

    /// <summary>
    /// Waits 0.01 s and asks TestLenguages to disable translations. It then shows the enable label
    /// in place of the disable one and copies the language TestLenguages reports.
    /// </summary>
    IEnumerator DisableTransCourt()
    {
        yield return new WaitForSeconds(0.01f);
        TestLenguages.instance.DisableTranslations();
        disTransBtnText.enabled = false;
        enableTransBtnText.enabled = true;
        originalLenguagesText.enabled = false;

        currentlenguage = TestLenguages.instance.currentLenguage;


    }

    /// <summary>
    /// Mirror of DisableTransCourt: re-enables translations and restores the disable label.
    /// </summary>
    IEnumerator EnableTransCourt()
    {
        yield return new WaitForSeconds(0.01f);
            TestLenguages.instance.EnableTranslations();
            disTransBtnText.enabled = true;
            enableTransBtnText.enabled = false;
            originalLenguagesText.enabled = false;
            currentlenguage = TestLenguages.instance.currentLenguage;
    }

    /// <summary>
    /// The flag flips only after 0.25 s, so a second press within that window still sees the old
    /// value.
    /// </summary>
    IEnumerator ToggleTranslation()
    {
        yield return new WaitForSeconds(0.25f);
        disableTranslations = !disableTranslations;
        if (disableTranslations)
        {
            StartCoroutine(DisableTransCourt());
        }
        else
        {
            StartCoroutine(EnableTransCourt());
        }
    }
}
