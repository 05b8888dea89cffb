/*
 * Inspector data: a topic name, its words joined by splitCharacter, and a color.
 */
using UnityEngine;

public class HMTopics : MonoBehaviour {

    public string topic;
    public string words;

    public string splitCharacter = "_";
    public Color topicColor;
 
}
