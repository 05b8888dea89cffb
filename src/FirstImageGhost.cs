/*
 * Eases the _2dxFX_Ghost effect's offset, four clip edges and alpha down toward the floor values
 * set on this script, beginning startEffectAfter seconds after play starts. Every frame, Update
 * starts a coroutine that waits that delay and then lowers each value by one frame's step. From
 * then on, one step lands every frame.
 */
using UnityEngine;
using System.Collections;

public class FirstImageGhost : MonoBehaviour
{
    public _2dxFX_Ghost ghostEffect;

    public float startEffectAfter = 1f;
    /// <summary>
    /// Units per second for all six values. At 0.5, an offset of 1 reaches the 0.4 smoothness floor
    /// in (1 − 0.4) / 0.5 = 1.2 seconds.
    /// </summary>
    public float transitionSpeed = 0.5f;

    [Space(10)]
    public float smoothness = 0.4f;
    public float clipLeft = 0.367f;
    public float clipRight = 0.261f;
    public float clipUp = 0.279f;
    public float clipDown = 0.21f;
    /// <summary>
    /// Floor for _Alpha. At the default of 1, any alpha at or below 1 after a step is set back to
    /// 1.
    /// </summary>
    public float fading = 1f;

    // Use this for initialization
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {
        StartCoroutine(EnableEffect());
    }

    /// <summary>
    /// Sets all six effect values back to 1.
    /// </summary>
    void DisableEffect()
    {
        ghostEffect._offset = 1f;
        ghostEffect._ClipLeft = 1;
        ghostEffect._ClipRight = 1f;
        ghostEffect._ClipUp = 1f;
        ghostEffect._ClipDown = 1f;
        ghostEffect._Alpha = 1f;
    }

    IEnumerator EnableEffect()
    {
        yield return new WaitForSeconds(startEffectAfter);

        ghostEffect._offset -= transitionSpeed * Time.deltaTime;
        if (ghostEffect._offset <= smoothness)
        {
            ghostEffect._offset = smoothness;
        }

        ghostEffect._ClipLeft -= transitionSpeed * Time.deltaTime;
        if (ghostEffect._ClipLeft <= clipLeft)
        {
            ghostEffect._ClipLeft = clipLeft;
        }

        ghostEffect._ClipRight -= transitionSpeed * Time.deltaTime;
        if (ghostEffect._ClipRight <= clipRight)
        {
            ghostEffect._ClipRight = clipRight;
        }

        ghostEffect._ClipUp -= transitionSpeed * Time.deltaTime;
        if (ghostEffect._ClipUp <= clipUp)
        {
            ghostEffect._ClipUp = clipUp;
        }

        ghostEffect._ClipDown -= transitionSpeed * Time.deltaTime;
        if (ghostEffect._ClipDown <= clipDown)
        {
            ghostEffect._ClipDown = clipDown;
        }

        ghostEffect._Alpha -= transitionSpeed * Time.deltaTime;
        if (ghostEffect._Alpha <= fading)
        {
            ghostEffect._Alpha = fading;
        }
    }
}
