/*
 * Each frame, shows this object's Image and makes its Button clickable only while refImage is
 * enabled and fully opaque.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditsImageBtn : MonoBehaviour
{
    public Image refImage;

    void Start()
    {
    }

    void Update()
    {
        // The alpha must be exactly 1, so partway through a cross-fade, at 0.99 say, the button
        // stays hidden.
        if (refImage.enabled == true && refImage.GetComponent<CanvasRenderer>().GetAlpha() == 1f)
        {
            gameObject.GetComponent<Image>().enabled = true;
            gameObject.GetComponent<Button>().interactable = true;
        }
        else
        {
            gameObject.GetComponent<Image>().enabled = false;
            gameObject.GetComponent<Button>().interactable = false;
        }
    }
}
