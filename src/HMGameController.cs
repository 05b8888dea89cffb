using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays one hangman word: picks a random topic from the scene's HMTopics and a random word from
/// it, shows the word with its unguessed letters hidden and checks the keyboard's letters against
/// it.
/// </summary>
public class HMGameController : MonoBehaviour
{
    public static HMGameController instance;

    public Text topicText;
    public Text wordText;

    public string allKeyboardLetters = "";
    public string word;
    string guessedLetters = "";
    public int misses;
    public int allowedMisses = 6;

    public bool solved;
    public bool failed;

    void Awake()
    {
        // Set before the letter buttons' Start, which add their letters here.
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        HMTopics[] topics = FindObjectsOfType<HMTopics>();
        HMTopics topic = topics[Random.Range(0, topics.Length)];
        string[] words = topic.words.Split(topic.splitCharacter, System.StringSplitOptions.RemoveEmptyEntries);
        word = words[Random.Range(0, words.Length)].Trim().ToUpper();

        topicText.text = topic.topic;
        topicText.color = topic.topicColor;
        ShowWord();
    }

    /// <summary>
    /// Reveals the letter and returns true when the word holds it; otherwise counts a miss.
    /// </summary>
    public bool CheckLetter(string letter)
    {
        letter = letter.ToUpper();
        if (word.Contains(letter))
        {
            guessedLetters += letter;
            ShowWord();
            return true;
        }

        misses++;
        failed = misses >= allowedMisses;
        return false;
    }

    /// <summary>
    /// Letters and digits not guessed yet show as "_"; spaces and other marks show as they are.
    /// </summary>
    void ShowWord()
    {
        string shown = "";
        foreach (char c in word)
        {
            shown += char.IsLetterOrDigit(c) && !guessedLetters.Contains(c) ? '_' : c;
        }
        wordText.text = shown;
        solved = shown == word;
    }
}
