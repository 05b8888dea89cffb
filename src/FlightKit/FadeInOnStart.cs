/*
 * Fades an Image in from transparent when the global play event fires, if listenToPlayEvent is
 * set; FadeIn can also be called directly.
 */
using UnityEngine;
using UnityEngine.UI;


namespace FlightKit
{
    /// <summary>
    /// Fade in UI Component on start.
    /// </summary>
    [RequireComponent(typeof(Image))]
    public class FadeInOnStart: MonoBehaviour
    {
        
        public bool listenToPlayEvent = true;
        public float duration = 1f;


        void Start()
        {
            if (listenToPlayEvent)
            {
                UIEventsPublisher.OnPlayEvent += FadeIn;
            }
        }


        void OnDestroy()
        {
            // Removing a handler that was never added has no effect, so this runs whatever
            // listenToPlayEvent was.
            UIEventsPublisher.OnPlayEvent -= FadeIn;
        }


	    public virtual void FadeIn()
        {
            Image image = GetComponent<Image>();
            if (image != null)
            {
                image.canvasRenderer.SetAlpha(0);
                image.enabled = true;
                image.CrossFadeAlpha(1, duration, false);
            }
        }
    }
}
