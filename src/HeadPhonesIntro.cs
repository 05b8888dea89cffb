/*
 * Shows a headphone notice, fading in its image and then its text, and swaps to the intro logo
 * canvas once the text is fully opaque. Start runs the timed fades and sets checkActiveLogo when
 * the text fade begins. Update then polls the text alpha each frame until it reaches 1.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HeadPhonesIntro : MonoBehaviour {

    public GameObject headPhoneCanvas;
    public GameObject introLogoCanvas;
    [Space] 
    public Image headPhoneImage;
    public Text headPhoneInfoText;

    public float infoTextAlpha;
    private bool checkActiveLogo;

    IEnumerator Start()
    {
        if (headPhoneCanvas == null)
        {
            headPhoneCanvas = GameObject.Find("MainMenu");

            if (headPhoneCanvas == null)
            {
                Debug.LogError("Can't find MainMenu object in the scene.");
                yield break;
            }

        }

        headPhoneCanvas.SetActive(true);


        if (headPhoneImage)
        {
            headPhoneImage.enabled = false;
        }
		
		if (headPhoneInfoText)
		{
			headPhoneInfoText.enabled=false;
		}
		
		yield return new WaitForSeconds(1f);
        if (headPhoneImage)
        {
            headPhoneImage.enabled = true;
            headPhoneImage.canvasRenderer.SetAlpha(0);
            headPhoneImage.CrossFadeAlpha(1, 2, false);
            yield return new WaitForSeconds(1f);
        }

		if (headPhoneInfoText)
		{
			headPhoneInfoText.enabled=true;
			headPhoneInfoText.canvasRenderer.SetAlpha(0);
			// With the 1 s waits, this 1.5 s fade starts 2 s after Start, so the swap lands about
			// 3.5 s in.
			headPhoneInfoText.CrossFadeAlpha(1,1.5f, false);
            checkActiveLogo = true; 
            yield return new WaitForSeconds(1f);
        }
    }


    void Update()
    {
        infoTextAlpha = headPhoneInfoText.canvasRenderer.GetAlpha();

        // checkActiveLogo is never cleared here, so after the swap the check repeats while this
        // component updates.
        if(checkActiveLogo)
        {
            ActiveAtAlpha();
        }
    }

    void ActiveAtAlpha()
    {
        if(headPhoneInfoText.canvasRenderer.GetAlpha() >= 1)
        {
            introLogoCanvas.SetActive(true);
            headPhoneCanvas.SetActive(false);
        }
    }
}
