using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Fades this image according to whether the reference button can be pressed.
/// </summary>
public class LokiIndicatorsFade : MonoBehaviour
{
    public Button refButton;

    // The button state the last fade started for.
    private bool? fadingFor;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // A fade starts only when the button's state changes, so each 3 second cross-fade runs
        // to its end.
        if (fadingFor == refButton.interactable) return;
        fadingFor = refButton.interactable;
        if (refButton.interactable == true)
        {
            StartCoroutine(fadeIN());
        }
        else if (refButton.interactable == false)
        {
            StartCoroutine(FadeOUT());
        }
    }

    /// <summary>
    /// Starts fully opaque and fades to invisible over 3 seconds; the wait afterwards has no effect
    /// on the fade.
    /// </summary>
    IEnumerator fadeIN()
    {
        gameObject.GetComponent<Image>().enabled = true;
        gameObject.GetComponent<CanvasRenderer>().SetAlpha(1.0f);
        gameObject.GetComponent<Image>().CrossFadeAlpha(0.0f, 3.0f, false);
        yield return new WaitForSeconds(2f);
    }

    /// <summary>
    /// Starts invisible and fades to opaque over 3 seconds.
    /// </summary>
    IEnumerator FadeOUT()
    {
        gameObject.GetComponent<Image>().enabled = true;
        gameObject.GetComponent<CanvasRenderer>().SetAlpha(0.0f);
        gameObject.GetComponent<Image>().CrossFadeAlpha(1.0f, 3.0f, false);
        yield return new WaitForSeconds(2f);
    }
}
