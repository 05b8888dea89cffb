/*
 * Switches groups of scene objects on or off after a per-group delay when the scene starts. Each
 * ElementsToInteract entry set in the inspector holds an action, a target kind and its objects.
 * Start walks the list once and, only for entries of the GameObjects kind, starts a coroutine that
 * is given the entry's list index. The coroutine waits actDeactAt seconds, looks the entry up
 * again by that index and sets every object in gosToInteract active or inactive. Entries of the UI
 * kinds start nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable] // in order to show in inspector.
public class ElementsToInteract
{
    public string elementName;

    public enum ActiveOrDeactive { Active, Deactive}
    [Space(5)]
    public ActiveOrDeactive activeOrDeactive;

    public enum ThereGosAre { GameObjects, UI_ButtonsIMG, UI_ButtonsTEXT, UI_Images, UI_Text }
    [Space(10)]
    public ThereGosAre thereGosAre;

    [Space(10)]
    public GameObject[] gosToInteract;

    [Space(5)]
    public int elementListIndex;

    [Space(10)]
    public float actDeactAt = 2;

    public float fadeDuration = 2;

}

public class ActiveOrDeactivateStart : MonoBehaviour
{
    /// <summary>
    /// Order matters because the coroutines get only a position in this list and read the entry
    /// back by that position when their delay ends.
    /// </summary>
    public List<ElementsToInteract> elementsToInteract = new List<ElementsToInteract>();

    // Start is called before the first frame update
    void Start()
    {

        foreach (ElementsToInteract element in elementsToInteract)
        {

            if (element.activeOrDeactive == ElementsToInteract.ActiveOrDeactive.Active)
            {
                switch (element.thereGosAre)
                {
                    case ElementsToInteract.ThereGosAre.GameObjects:
                        // get the target always one by one

                        int elementIndex = elementsToInteract.IndexOf(element);

                        // IndexOf compares references for this class, so it gives this entry's own
                        // position unless the same instance is listed twice, in which case both
                        // starts use the first position.
                        StartCoroutine(ActiveTheGos(elementIndex));

                        break;

                    case ElementsToInteract.ThereGosAre.UI_ButtonsIMG:
                        break;

                    case ElementsToInteract.ThereGosAre.UI_ButtonsTEXT:
                        break;

                    case ElementsToInteract.ThereGosAre.UI_Images:
                        break;

                    case ElementsToInteract.ThereGosAre.UI_Text:
                        break;

                    default:
                        break;

                }

            }

            else if (element.activeOrDeactive == ElementsToInteract.ActiveOrDeactive.Deactive)
            {
                switch (element.thereGosAre)
                {
                    case ElementsToInteract.ThereGosAre.GameObjects:

                        element.elementListIndex = elementsToInteract.IndexOf(element);

                        StartCoroutine(DeactiveTheGos(element.elementListIndex));
                        break;

                    case ElementsToInteract.ThereGosAre.UI_ButtonsIMG:
                        break;

                    case ElementsToInteract.ThereGosAre.UI_ButtonsTEXT:
                        for (int i = 0; i < element.gosToInteract.Length; i++)
                        {
                        }
                        break;

                    case ElementsToInteract.ThereGosAre.UI_Images:
                        break;

                    case ElementsToInteract.ThereGosAre.UI_Text:
                        break;


                    default:
                        break;

                }
            }
        }

    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator ActiveTheGos(int listIndex)
    {
        // A coroutine stops if this object is deactivated or destroyed during the wait, and then
        // the targets keep their current state.
        yield return new WaitForSeconds(elementsToInteract[listIndex].actDeactAt);

        // All objects change state in the same frame, in array order.
        for (int i = 0; i < elementsToInteract[listIndex].gosToInteract.Length; i++)
        {
            elementsToInteract[listIndex].gosToInteract[i].SetActive(true);
        }
    }

    IEnumerator DeactiveTheGos(int listIndex)
    {
        yield return new WaitForSeconds(elementsToInteract[listIndex].actDeactAt);

        for (int i = 0; i < elementsToInteract[listIndex].gosToInteract.Length; i++)
        {
            elementsToInteract[listIndex].gosToInteract[i].SetActive(false);
        }
    }
}
