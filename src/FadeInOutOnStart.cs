/*
 * When the object starts, runs one three-second alpha cross-fade on FadeImage: from transparent to
 * opaque for In, or from opaque to transparent for Out.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FadeInOutOnStart : MonoBehaviour
{
    public enum FadeType
    {
        In,
        Out
    }

    public FadeType fadeType;
    public Image FadeImage;
    public SpriteRenderer spriteRenderer;

    public float timeTest = 2f;

    IEnumerator Start()
    {
        if (fadeType == FadeType.In)
        {
            // FadeIn
            FadeImage.enabled = true;
            FadeImage.canvasRenderer.SetAlpha(0.0f);
            FadeImage.CrossFadeAlpha(1.0f, 3f, false);
            // The coroutine ends after timeTest seconds (2 by default), while CrossFadeAlpha keeps
            // running for its full 3 seconds, so the wait does not shorten the fade.
            yield return new WaitForSeconds(timeTest);
        }
        else if (fadeType == FadeType.Out)
        {
            // FadeOut
            FadeImage.enabled = true;
            FadeImage.canvasRenderer.SetAlpha(1.0f);
            FadeImage.CrossFadeAlpha(0.0f, 3f, false);
            yield return new WaitForSeconds(timeTest);
        }
    }

    void Update()
    {
    }
}
