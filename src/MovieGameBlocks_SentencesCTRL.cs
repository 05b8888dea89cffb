/*
 * Declares a serializable round record with movie name, index, word choices and target sentence,
 * plus an empty component class.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[System.Serializable]
public class RoundElements
{
	public string roundMovieName;
	public int movieForRoundNumber;

	public string[] wordsInGamePlay;
	public string correctSentence;

	public int numbersOfWordsInCorrectSentence;
}

public class MovieLevelRounds : MonoBehaviour
{
}
