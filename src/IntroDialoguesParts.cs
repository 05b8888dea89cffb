/*
 * Serializable so the inspector can edit it. It only holds data for one dialogue step: text and
 * image arrays, audio clips, a loop flag, a volume defaulting to 0.2, and GosToActive.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class IntroDialoguesParts
{
    public string dialoguePartName;
    public Text[] dialoguesText;
    public Image[] dialogueImages;
    public Text[] dialoguesTextToFadeOut;
    public Image[] dialogueImagesToFadeOut;
    public AudioClip[] dialoguesAudios;
    public bool isLoopSound;
    public float thisAudiosVolume = 0.2f;

    public GameObject[] GosToActive; 



}
