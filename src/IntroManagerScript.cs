using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the intro dialogue parts one after another: part 0 at start, then the next one on each
/// tap. Past the last part nothing more happens.
/// </summary>
public class IntroManagerScript : MonoBehaviour
{
    public List<IntroDialoguesParts> introDialoguesParts = new List<IntroDialoguesParts>();
    public int partsToShowIndex;
    public float fadeDuration = 1f;

    AudioSource audioSource;

    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        ShowPart();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            NextPart();
        }
    }

    /// <summary>
    /// The testing key's shortcut for a tap.
    /// </summary>
    public void TestDialogueIndex()
    {
        NextPart();
    }

    void NextPart()
    {
        if (partsToShowIndex + 1 < introDialoguesParts.Count)
        {
            partsToShowIndex++;
            ShowPart();
        }
    }

    void ShowPart()
    {
        if (partsToShowIndex >= introDialoguesParts.Count)
        {
            return;
        }
        IntroDialoguesParts part = introDialoguesParts[partsToShowIndex];

        FadeIn(part.dialoguesText);
        FadeIn(part.dialogueImages);
        FadeOut(part.dialoguesTextToFadeOut);
        FadeOut(part.dialogueImagesToFadeOut);

        // The first clip plays on the source with the part's loop and volume; any others play
        // once over it.
        AudioClip[] clips = part.dialoguesAudios ?? new AudioClip[0];
        for (int i = 0; i < clips.Length; i++)
        {
            if (i == 0)
            {
                audioSource.clip = clips[0];
                audioSource.loop = part.isLoopSound;
                audioSource.volume = part.thisAudiosVolume;
                audioSource.Play();
            }
            else
            {
                audioSource.PlayOneShot(clips[i]);
            }
        }

        foreach (GameObject go in part.GosToActive ?? new GameObject[0])
        {
            go.SetActive(true);
        }
    }

    void FadeIn(Graphic[] graphics)
    {
        foreach (Graphic graphic in graphics ?? new Graphic[0])
        {
            graphic.enabled = true;
            graphic.canvasRenderer.SetAlpha(0f);
            graphic.CrossFadeAlpha(1f, fadeDuration, false);
        }
    }

    void FadeOut(Graphic[] graphics)
    {
        foreach (Graphic graphic in graphics ?? new Graphic[0])
        {
            graphic.CrossFadeAlpha(0f, fadeDuration, false);
        }
    }
}
