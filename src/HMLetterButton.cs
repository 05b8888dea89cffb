/*
 * Handles one on-screen letter key for the HMGameController singleton. At start it registers its
 * letter. On a click it submits the letter and then disables itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class HMLetterButton : MonoBehaviour
{

    public Text UIText;
    public Color wrongLetterColor = Color.red;

    public void Start()
    {
        // Each button adds its label in the order the buttons start.
        HMGameController.instance.allKeyboardLetters = HMGameController.instance.allKeyboardLetters + UIText.text;
    }

    public void Click()
    {
        if (!HMGameController.instance.solved && !HMGameController.instance.failed)
        {
            
            string letter = UIText.text.ToUpper();

            // When CheckLetter returns false, the disabled color becomes wrongLetterColor before
            // the button is disabled, so a wrong guess stays tinted.
            if (!HMGameController.instance.CheckLetter(letter))
            {


                ColorBlock colors = GetComponent<Button>().colors;
                colors.disabledColor = wrongLetterColor;
                GetComponent<Button>().colors = colors;
            }

            // Disabled whether the guess was right or wrong, so each letter can be used once.
            GetComponent<Button>().interactable = false;
        }
    }

}
