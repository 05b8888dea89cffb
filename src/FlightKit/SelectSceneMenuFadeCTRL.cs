/*
 * Plays a timed intro for the selection menu. It makes sure the menu object exists and is active,
 * hides each assigned logo, text, image and button group, then reveals them one after another.
 * Texts and images fade through their CanvasRenderer alpha. The four button groups are handed to
 * Fader.FadeAlpha and made interactable as their fade starts. Every element is optional; an
 * unassigned one is skipped along with its pause.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace FlightKit
{
    public class SelectSceneMenuFadeCTRL : MonoBehaviour {

        public GameObject SelctionSceneMenu;

        [Space] 
        public CanvasGroup storyModeButton;
        public CanvasGroup unlockHallButton;
        public CanvasGroup optionsButton;
        public CanvasGroup creditsButton;
        public Image gameLogoImage;
        public Image instructionsImage;
        public Text comaTitleText;
        public Text comaSubtitleText;

        IEnumerator Start()
        {
            // An unassigned menu falls back to a scene object named MainMenu. If none exists, the
            // sequence stops before hiding anything.
            if (SelctionSceneMenu == null)
            {
                SelctionSceneMenu = GameObject.Find("MainMenu");

                if (SelctionSceneMenu == null)
                {
                    Debug.LogError("Can't find MainMenu object in the scene.");
                    yield break;
                }
            }

            SelctionSceneMenu.SetActive(true);


            // Hiding everything first means nothing flashes before its fade. Buttons are also made
            // non-interactable so they can't be clicked while invisible.
            if (gameLogoImage)
            {
                gameLogoImage.enabled = false;
            }
            if (storyModeButton)
            {
                storyModeButton.interactable = false;
                storyModeButton.alpha = 0;
            }

            if (unlockHallButton)
            {
                unlockHallButton.interactable = false;
                unlockHallButton.alpha = 0;
            }
            if (instructionsImage)
            {
                instructionsImage.enabled = false;
            }
            if (comaTitleText)
            {
                comaTitleText.enabled = false;
            }
            if (comaSubtitleText)
            {
                comaSubtitleText.enabled = false;
            }
            if (optionsButton)
            {
                optionsButton.interactable = false;
                optionsButton.alpha = 0;
            }
            if (creditsButton)
            {
                creditsButton.interactable = false;
                creditsButton.alpha = 0;
            }
           

            // With every element assigned, the waits sum to 13 s: 3 here, 2 after each of the
            // logo, title, subtitle and instructions, and 0.5 after each button. These are
            // scaled-time waits, so a timeScale of 0 holds the sequence.
            yield return new WaitForSeconds(3f);
            if (gameLogoImage)
            {
                gameLogoImage.enabled = true;
                // Alpha is forced to 0 so the fade starts from invisible. The 3 s fade outlasts
                // the 2 s wait, so the title begins fading in while the logo still is.
                gameLogoImage.canvasRenderer.SetAlpha(0);
                gameLogoImage.CrossFadeAlpha(1, 3, false);
                yield return new WaitForSeconds(2f);
            }

            if (comaTitleText)
            {
                comaTitleText.enabled = true;
                comaTitleText.canvasRenderer.SetAlpha(0);
                comaTitleText.CrossFadeAlpha(1, 2, false);
                yield return new WaitForSeconds(2f);
            }

            if (comaSubtitleText)
            {
                comaSubtitleText.enabled = true;
                comaSubtitleText.canvasRenderer.SetAlpha(0);
                comaSubtitleText.CrossFadeAlpha(1, 2, false);

                yield return new WaitForSeconds(2f);
            }
            if (storyModeButton)
            {
                // Interactable is set straight after the call; the coroutine does not wait for the
                // fade before enabling clicks.
                Fader.FadeAlpha(this, storyModeButton, true, 0.7f);

                storyModeButton.interactable = true;
                yield return new WaitForSeconds(0.5f);
            }

            if (unlockHallButton)
            {
                Fader.FadeAlpha(this, unlockHallButton, true, 0.7f);

                unlockHallButton.interactable = true;
                yield return new WaitForSeconds(0.5f);
            }
            if (optionsButton)
            {
                Fader.FadeAlpha(this, optionsButton, true, 0.7f);

                optionsButton.interactable = true;
                yield return new WaitForSeconds(0.5f);
            }

            if (instructionsImage)
            {
                instructionsImage.enabled = true;
                instructionsImage.canvasRenderer.SetAlpha(0);
                // This 2.5 s fade outlasts the 2 s wait, so it overlaps the start of the credits
                // button fade.
                instructionsImage.CrossFadeAlpha(1, 2.5f, false);

                yield return new WaitForSeconds(2f);
            }
            if (creditsButton)
            {
                Fader.FadeAlpha(this, creditsButton, true, 0.7f);

                creditsButton.interactable = true;
                yield return new WaitForSeconds(0.5f);
            }



        }
    }
}
