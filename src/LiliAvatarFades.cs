/*
 * Fades in a character sprite and two shine sprites that are found by name in the scene. Awake
 * looks up the three objects and their ghost and disintegration effects. Every Update then starts
 * three new coroutines, and each one waits a fixed delay and adds one step to an effect's alpha.
 * Since a new coroutine starts each frame, the alpha rises one step per frame after the delay.
 * When the character's alpha reaches 1, this component disables itself, and Update stops starting
 * new coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LiliAvatarFades : MonoBehaviour
{
    GameObject lili_SpriteGO;
    GameObject shine1_SpriteGO;
    GameObject shine2_SpriteGO;

    _2dxFX_Ghost liliGhostFx;

    _2dxFX_DesintegrationFX shine1DesFx;
    _2dxFX_DesintegrationFX shine2DesFx;

    public float fadeSpeed = 5;

    AudioSource source;
    public AudioClip audioClip;

    private void Awake()
    {
        // Each name must match an object that is active in the scene at Awake; otherwise Find
        // returns null and the GetComponent calls below throw.
        lili_SpriteGO = GameObject.Find("LiliAvatarSprite");
        shine1_SpriteGO = GameObject.Find("Shine(1)");
        shine2_SpriteGO = GameObject.Find("Shine(2)");

        liliGhostFx = lili_SpriteGO.GetComponent<_2dxFX_Ghost>();

        shine1DesFx = shine1_SpriteGO.GetComponent<_2dxFX_DesintegrationFX>();
        shine2DesFx = shine2_SpriteGO.GetComponent<_2dxFX_DesintegrationFX>();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        StartCoroutine(LiliAvatarFadeIn());
        StartCoroutine(ShineFadeIn(shine1DesFx));
        StartCoroutine(ShineFadeIn(shine2DesFx));
    }

    public IEnumerator LiliAvatarFadeIn()
    {

        yield return new WaitForSeconds(2);

        // The step uses the frame time at the moment the wait ends. With fadeSpeed 5 and 0.02 s
        // frames it is 0.1, so ten steps take the alpha from 0 to 1.
        float step = fadeSpeed * Time.deltaTime;
        liliGhostFx._Alpha += step;

        if (liliGhostFx._Alpha >= 1)
        {
            liliGhostFx._Alpha = 1;

            GetComponent<LiliAvatarFades>().enabled = false;
        }
    }

    public IEnumerator LiliAvatarFadeOut()
    {
        yield return new WaitForSeconds(0.5f);

        float step = fadeSpeed * Time.deltaTime;
        liliGhostFx._Alpha -= step;

        if (liliGhostFx._Alpha <= 0)
        {
            liliGhostFx._Alpha = 0;
        }
    }

    public IEnumerator ShineFadeIn(_2dxFX_DesintegrationFX desintegrationFx)
    {


        yield return new WaitForSeconds(1.5f);

        float step = fadeSpeed * Time.deltaTime;
        desintegrationFx._Alpha += step;

        if (desintegrationFx._Alpha >= 1)
        {
            desintegrationFx._Alpha = 1;
        }
    }

    public IEnumerator ShineFadeOut(_2dxFX_DesintegrationFX desintegrationFx)
    {
        // Mirrors ShineFadeIn in reverse: after a 3 second wait it removes one step and holds the
        // alpha at 0.
        yield return new WaitForSeconds(3);

        float step = fadeSpeed * Time.deltaTime;
        desintegrationFx._Alpha -= step;

        if (desintegrationFx._Alpha <= 0)
        {
            desintegrationFx._Alpha = 0;
        }
    }
}
