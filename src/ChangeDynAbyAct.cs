/*
 * Watches a list of UI texts and, half a second after any of them is seen enabled, writes that
 * entry's step into musicStep on the sibling ComaFinalsDynAudioCTRL, which turns it into a
 * soundtrack intensity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ElementsForAct
{
    public string elementName;
    public Text textComponent;
    public int stepToActive;
}
public class ChangeDynAbyAct : MonoBehaviour
{
    public int musicStepToAct;
    public ComaFinalsDynAudioCTRL comaFinalsDynAudioCTRL;

    public List<ElementsForAct> elementForActList = new List<ElementsForAct>();

    private void Awake()
    {
        comaFinalsDynAudioCTRL = GetComponent<ComaFinalsDynAudioCTRL>();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        foreach (var element in elementForActList)
        {
            if (element.textComponent.enabled == true)
            {
                // A new coroutine starts on every frame the text stays enabled, so the step is
                // written again and again. When several texts are enabled, their steps overwrite
                // one another.
                StartCoroutine(ActiveByTextEnable(element.stepToActive));
            }
        }
    }

    IEnumerator ActiveByTextEnable(int stepToActive)
    {
        yield return new WaitForSeconds(0.5f);
        comaFinalsDynAudioCTRL.musicStep = stepToActive;
    }
}
