using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each word button sends its own label to the movie game when pressed.
/// </summary>
public class WordByTextPressed : MonoBehaviour
{
    MovieSentecesGame movieSentenceGame;
    public string answerBtnString;
    Text answerText;

    // Start is called before the first frame update
    void Start()
    {
        answerText = GetComponentInChildren<Text>();
        movieSentenceGame = FindObjectOfType<MovieSentecesGame>();

        // The label is read once in Start, so it must already be set before then.
        answerBtnString = answerText.text;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void AddTheWordTotheAnswer()
    {
        movieSentenceGame.AddWordTotheAnswerbyText(answerBtnString);
    }
}
