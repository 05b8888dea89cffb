using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[System.Serializable]
public class WordsToPlay
{
    public string wordName;
}

[System.Serializable]
public class WordsInRoundGame
{
    public string roundMovieName;
    public int movieForRoundNumber;

    public string[] wordsInGamePlay;
    public string correctSentence;

    public int numbersOfWordsInCorrectSentence;
}

/// <summary>
/// Runs one round per scene load; lives and rounds passed persist across reloads through
/// PlayerPrefs until the game ends.
/// </summary>
public class MovieSentecesGame : MonoBehaviour
{
    [Space(5)]
    public int lives = 3;

    public int rounds = 10;
    public Text livesAmountText;
    public Text roundsAmountText;
    public int currentRound;
    public int roundPassed;
    int totalRounds;
    public GameObject enemyAvatarPanelGO;
    
    public GameObject enemyWinsRound;
    public GameObject enemyLoseRound;
    public GameObject enemyWinsGame;
    public GameObject enemyLoseGame;

    public List<WordsToPlay> wordsToPlay = new List<WordsToPlay>();

    [Space(5)]
    public GameObject wordToPlayBtnPrefab; //con esto instancio en posiciones diferentes cada palabra de gossprite.

    public GameObject inGameWordGamePanelGO;
    public GameObject InGameBoardLimitRefRightGO;
    public GameObject InGameBoardLimitRefLeftGO;
    public GameObject InGameBoardLimitRefUpGO;
    public GameObject InGameBoardLimitRefDownGO;

    public GameObject answersBtnPrefab; //con esto instancio en posiciones diferentes cada palabra de gossprite.
    public GameObject answerPanelGO;

    // Daba esta lista de palabras aleatorias a cada juego.
    public string[] wordsInGame;
    public string sentencePlayed;
    public string correctSentece; //fijar esta frase correcta por cada ronda
    public int numOfWordsInCorrectSent;
    // esto es el texto que debe aparecer al lado del avatar de
    // las respuestas para saber cuantas palabras debe tener la frase correcta.
    public Text numOfWordsHintText;
    public int wordsPlayed;
    public Text answerByText; //la frase que llevaria el jugador.

    public int correctAnswerTest;
    public int wordIndexTest;

    public bool correctWord;

    public int children;

    public Transform[] wordsGosRefs;
    public int wordsRefPosCount;
    private MovieLevelRounds movieLevelsRounds;

    public RectTransform[] wordsGosRefsTransforms;

    // dSistema para no repetir posiciones:
    public List<int> gosRefPosUsedIndexes = new List<int>();
    public List<int> wordToInstantiateUsedIndexes = new List<int>();

    [Space(20)]
    public List<WordsInRoundGame> wordsInRoundGame = new List<WordsInRoundGame>();

    private void Awake()
    {
        movieLevelsRounds = FindObjectOfType<MovieLevelRounds>();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Primero hacer uso de los PlayerPrefs para guardar el mensaje de todas las vidas
        // iniciales mientras estoy dentro de un mismo juego de todos estos rounds
        lives = PlayerPrefs.GetInt("MGameLives", lives);

        // Defaults to 0 when the key is missing, so a fresh game starts on the first round.
        roundPassed = PlayerPrefs.GetInt("MovieGameRPassed");

        livesAmountText.text = lives.ToString();
        // Shown as one-based, e.g. roundPassed 2 with 10 rounds reads "3 / 10".
        roundsAmountText.text = (roundPassed + 1).ToString() + " / " + wordsInRoundGame.Count.ToString();
        currentRound = 1;

        totalRounds = wordsInRoundGame.Count;

        enemyAvatarPanelGO.SetActive(false);

        enemyWinsRound.SetActive(false);
        enemyLoseRound.SetActive(false);
        enemyWinsGame.SetActive(false);
        enemyLoseGame.SetActive(false);

        // Must run before the word count below, since it loads correctSentece for this round.
        MovieGameByGosWordRefsBoardInstance();

        // Split() with no arguments splits on whitespace, so "to be or not" gives 4; consecutive
        // spaces add empty entries and raise the count.
        numOfWordsInCorrectSent = correctSentece.Split().Length;
    }

    // Update is called once per frame
    void Update()
    {
        numOfWordsHintText.text = numOfWordsInCorrectSent.ToString();
    }

    public void CheckTheAnswer()
    {
    }

    // con esto genero los GOs donde estarán las palabras en posiciones aleatorias
    public void MovieGameByGosWordRefsBoardInstance()
    {
        // lamo el metodo de los datos para cambiar la frase que llevará esta ronda.
        AddRoundElements();

        // Requires a scene object with this exact name; each of its children receives one word
        // button.
        Transform wordsGosRefParent = GameObject.Find("WordsBoardByGOsRefs").transform;
        wordsRefPosCount = wordsGosRefParent.childCount; // cantidad de refPos

        // The arrays are resized to the child count, so their inspector lengths are overwritten.
        // Each word is placed once: refs beyond the round's word count stay empty.
        System.Array.Resize(ref wordsGosRefs, wordsRefPosCount);
        for (int i = 0; i < wordsGosRefParent.childCount && i < wordsInGame.Length; i++)
        {
            wordsGosRefs[i] = wordsGosRefParent.GetChild(i);
            System.Array.Resize(ref wordsGosRefsTransforms, wordsRefPosCount);
            wordsGosRefsTransforms[i] = wordsGosRefs[i].GetComponent<RectTransform>();
            GameObject wordGo = Instantiate(wordToPlayBtnPrefab, transform.position, Quaternion.identity);
            wordGo.transform.SetParent(wordsGosRefs[i].gameObject.transform, false);

            // magic word selection into text.
            int randomUniqueWord = GetRandomPosRefInt(0, wordsInGame.Length); //random
            wordGo.GetComponentInChildren<Text>().text = wordsInGame[randomUniqueWord];
        }
    }

    // Hago esto ya que la posición de cada GoRef es individual y se debe asignar una seguida de la otra.
    int GetRandomPosRefInt(int min, int max) //recibe el rango de numeros que ya determine el usuario
    {
        int index = UnityEngine.Random.Range(min, max);

        // si ya existe ese index en la lista creada dentro de este metodo,
        // haga la comparacion hasta que sino exista cada vez
        while (gosRefPosUsedIndexes.Contains(index))
        {
            index = UnityEngine.Random.Range(min, max);
        }

        gosRefPosUsedIndexes.Add(index);
        return index;
    }

    int GetRandomWordToInstantiteInt(int min, int max) //recibe el rango de numeros que ya determine el usuario
    {
        // Checks gosRefPosUsedIndexes for repeats but records into wordToInstantiateUsedIndexes.
        int index = UnityEngine.Random.Range(min, max);

        // si ya existe ese index en la lista creada dentro de este metodo,
        // haga la comparacion hasta que sino exista cada vez
        while (gosRefPosUsedIndexes.Contains(index))
        {
            index = UnityEngine.Random.Range(min, max);
        }

        wordToInstantiateUsedIndexes.Add(index);

        return index;
    }

    /// <summary>
    /// Called by each word button; builds the answer one word at a time and ends the round on a
    /// match or when the word count is reached.
    /// </summary>
    public void AddWordTotheAnswerbyText(string wordToAdd)
    {
        // Words beyond the expected count change nothing: the round is already decided.
        if(wordsPlayed < numOfWordsInCorrectSent)
        {
            // The first word has no leading space, so the built string can equal correctSentece
            // exactly.
            if (wordsPlayed == 0)
            {
                wordsPlayed += 1;
                answerByText.text += wordToAdd; //tomo la palabra de este texto fijo

                sentencePlayed += wordToAdd; // aprovecho la longitud total de una frase
                                             // creada en la respuesta para comparar con la 
                                             // formada bajo las reglas del juego.
            }
            

            else
            {
                wordsPlayed += 1;
                answerByText.text += " " + wordToAdd; //tomo la palabra de este texto fijo
                sentencePlayed += " " + wordToAdd; // aprovecho la longitud total de una frase
                                                   // creada en la respuesta para comparar con la 
                                                   // formada bajo las reglas del juego.
            }
        }
        else return;

        // Exact, case-sensitive string comparison, checked after every added word.
        if (correctSentece == sentencePlayed)
        {
            correctWord = true;
            // Saved right away, so the next scene load starts on the following round (RoundOver
            // clears it when the game ends).
            roundPassed += 1;
            PlayerPrefs.SetInt("MovieGameRPassed", roundPassed);
            RoundOver();
        }

        else
        {
            correctWord = false;
        }

            // A wrong answer costs a life only once all expected words have been placed.
            if (wordsPlayed == numOfWordsInCorrectSent && !correctWord)
        {
            lives -= 1;
            PlayerPrefs.SetInt("MGameLives", lives); //esto hara la reinicialización del reset de los intentos por partida.
            RoundOver();
        }
    }

    // Deberia rehacer la escena.
    public void ResetWordsAnswer()
    {
        // Reloading the scene is what moves to the next round: Start reads the saved values again.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void RoundOver()
    {
        currentRound += 1;

        enemyAvatarPanelGO.SetActive(true);
        enemyLoseRound.SetActive(correctWord);
        enemyWinsRound.SetActive(!correctWord);

        // Game over either way: the saved values are cleared, so the next start is a new game.
        if (lives == 0 || roundPassed == totalRounds)
        {
            enemyWinsGame.SetActive(lives == 0);
            enemyLoseGame.SetActive(lives > 0);
            PlayerPrefs.DeleteKey("MGameLives");
            PlayerPrefs.DeleteKey("MovieGameRPassed");
        }
    }

    public void NextRound()
    {
        enemyAvatarPanelGO.SetActive(false);
        ResetWordsAnswer();
    }

    /// <summary>
    /// Round data is picked by list position: entry n is used when n rounds have been passed.
    /// </summary>
    public void AddRoundElements()
    {
        // con esto cambiara el correctsentence, el numOfWordsInCorrectSent y el wordsInGame
        // segun el index de cada round y cuando este sea el indicado, cambio esos valores.
        foreach(WordsInRoundGame round in wordsInRoundGame)
        {
            round.movieForRoundNumber = wordsInRoundGame.IndexOf(round);
            // Split() splits on whitespace, matching the count taken in Start.
            round.numbersOfWordsInCorrectSentence = round.correctSentence.Split().Length;

             if(roundPassed == round.movieForRoundNumber)
             {
                 correctSentece = round.correctSentence; //fijar la primera frase correcta donde esta
                 numOfWordsInCorrectSent = round.numbersOfWordsInCorrectSentence;
                 wordsInGame = round.wordsInGamePlay; //las opciones de palabras para el juego
             }
        }
    }
}
