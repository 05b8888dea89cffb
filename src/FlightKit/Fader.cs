/*
 * Raises or lowers a CanvasGroup's alpha at speed units per real-time second as a coroutine, then
 * calls an optional completion callback.
 */
using System.Collections;
using UnityEngine;


namespace FlightKit
{
    public class Fader : MonoBehaviour
    {
        public static void FadeAlpha(MonoBehaviour container, CanvasGroup group, bool fadeIn, float speed, System.Action onComplete = null)
        {
            // Nothing starts, and onComplete never runs, when the group's own GameObject is
            // inactive.
            if (group.gameObject.activeSelf)
            {
                container.StartCoroutine(FadeAlpha(group, fadeIn, speed, onComplete));
            }
        }


        public static IEnumerator FadeAlpha(CanvasGroup group, bool fadeIn, float speed, System.Action onComplete = null)
        {
            // Unscaled real time keeps fades running while Time.timeScale is 0; at speed 2 a full
            // fade takes about half a second.
            float timeLast = Time.realtimeSinceStartup;
            float timeCurrent = timeLast;

            while ((fadeIn && group.alpha < 1f) || (!fadeIn && group.alpha > 0f))
            {
                timeCurrent = Time.realtimeSinceStartup;

                group.alpha += (fadeIn ? 1 : -1) * speed * (timeCurrent - timeLast);
                timeLast = timeCurrent;

                yield return null;
            }

            if (onComplete != null)
            {
                onComplete();
            }
        }
    }
}
