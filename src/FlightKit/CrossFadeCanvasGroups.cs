/*
 * Swaps one canvas group for another: Activate enables the target at zero alpha, moves
 * interactivity to it and runs both fades at once on this component; the source group is
 * deactivated only after its fade-out completes.
 */
using UnityEngine;


namespace FlightKit
{
    /// <summary>
    /// Fade out a canvas group and fade in another group.
    /// </summary>
    public class CrossFadeCanvasGroups : MonoBehaviour
    {

        public CanvasGroup fromGroup;
        public CanvasGroup toGroup;
	    public float speed = 1;
	

        public virtual void Activate()
        {
            toGroup.gameObject.SetActive(true);
            toGroup.alpha = 0;

            toGroup.interactable = true;
            fromGroup.interactable = false;

            StartCoroutine(Fader.FadeAlpha(fromGroup, false, speed, () =>
            { 
                fromGroup.gameObject.SetActive(false);
            }));

            StartCoroutine(Fader.FadeAlpha(toGroup, true, speed));
        }
    }
}
