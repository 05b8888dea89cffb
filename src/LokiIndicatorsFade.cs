using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Fades this image according to whether the reference button can be pressed.
/// </summary>
public class LokiIndicatorsFade : MonoBehaviour
{
    public Button refButton;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // A new coroutine starts every frame, so alpha is reset and the 3 second cross-fade
        // restarts each frame. The image therefore stays close to its starting alpha instead of
        // finishing the fade.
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
