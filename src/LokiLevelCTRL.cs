/*
 * Runs a dice game of several rounds between the player and Loki as a state machine stepped from
 * Update. In each round, PlayerThrow, then a timed Invoke of LokiThrow, then a timed Invoke of
 * magicDiceThrow move roundState forward. Computation then reads the numbers the
 * DiceIndependentResult components report, lets the magic die's face decide which player die is
 * cancelled, and adds the round to running totals. NextRoundAction puts the dice back and restarts
 * at Init, and GameOverAction shows the win or lose panel once the last round is scored.
 * LokiDynamicAudioCTRL reads currentRound and totalRounds.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DiceMaster;

public class LokiLevelCTRL : MonoBehaviour
{
    #region VARIABLES

    [Space(5)]
    public RoundState roundState;
    /// <summary>
    /// Seconds between a state beginning and its panel appearing, and also the delay before Loki's
    /// and the magic die's automatic throws.
    /// </summary>
    public float timeBetwStates = 10f;
    [Space(5)]
    public int totalRounds = 10;
    /// <summary>
    /// Starts at 1 in Start and goes up by one in NextRoundAction; nothing here resets it.
    /// </summary>
    public int currentRound;

    public Text currentRoundText;
    public Text totalRoundsText;

    [Header("PLAYER'S ELEMENTS")]
    [Space(5)]
    public Dice[] playerDices;
    public Text[] playerDiceText;
    public Text playerWinText;
    /// <summary>
    /// Where each die is put back between rounds; filled in Start from the scene positions.
    /// </summary>
    public Vector3[] playerDicesInitPos;
    /// <summary>
    /// Read in Update only for the on-screen numbers, since scoring reads DiceIndependentResult
    /// from the dice themselves. It must be no longer than playerDiceText.
    /// </summary>
    public DiceIndependentResult[] playerDiceIndResults;
    /// <summary>
    /// This round's numbers, index for index with playerDices. ResultsComputation cancels one die
    /// by a fixed index, so White needs at least three dice.
    /// </summary>
    public int[] playerEachDiceResult;
    /// <summary>
    /// Blocks a second PlayerThrow in the same round; it is cleared in Init, magicDiceThrow and
    /// NextRoundAction.
    /// </summary>
    public bool playerThrowed;

    [Header("LOKI'S ELEMENTS")]
    [Space(5)]
    public Dice[] lokiDices;
    public Text[] lokiDiceText;
    public Text lokiWinText;
    public Vector3[] lokiDicesInitPos;
    public DiceIndependentResult[] lokiDiceIndResults;
    public int[] lokiEachDiceResult;
    public bool lokiThrowed;

    [Header("DYNAMIC DICE ELEMENTS")]
    [Space(5)]
    public Dice[] magicDices;
    public Text[] magicDicesText;
    public Vector3[] magicDicesInitPos;
    public SpriteRenderer[] magicDiceSpriteRend;
    /// <summary>
    /// Only the slot of a face the magic die has shown gets set, in EndRoundDicesResultAction.
    /// </summary>
    public Sprite[] magicDicesFacesSprites;
    /// <summary>
    /// Captured from magicFaceResultImgUI in Start so ResetMagicDicePositions can put that image
    /// back.
    /// </summary>
    public Sprite magicDiceOriginalUI_Sprite;
    public Image magicFaceResultImgUI;

    /// <summary>
    /// Sprite names, compared with the shown face's sprite name. The add, rest, mult and div names
    /// lead to White, Blue, Green and None respectively.
    /// </summary>
    public string addFacesActionName;
    public string restFacesActionName;
    public string multFacesActionName;
    public string divFacesActionName;

    public string magicRoundMove;

    /// <summary>
    /// While true, magicDiceThrow does nothing. Init and NextRoundAction set it true and only
    /// LokiTurnEnd clears it, so the magic die is thrown only after Loki's throw.
    /// </summary>
    public bool magicDiceThrowed;

    [Header("UI ELEMENTS")]
    [Space(5)]
    public Text initTurnStateUI;
    public Text playerTurnStateUI;
    public Text lokiTurnStateUI;
    public Text dynDiceTurnStateUI;
    public Text roundResultStateUI;

    public Text playerTotalText;
    public Text lokiTotalText;

    [Space(2)]
    public Text magicDiceInitialText;
    public Text magicDiceNoBLockedText;
    public Text magicDiceWhiteBLockedText;
    public Text magicDiceGreenBLockedText;
    public Text magicDiceBlueBLockedText;

    [Space(2)]
    public GameObject winningPanelGO;
    public GameObject loosingPanelGO;

    [Space(5)]
    public Button throwBtn;
    public Button nextRoundBtn;

    [Space(5)]
    public int playerTotal;
    /// <summary>
    /// Running totals over all rounds: ResultsComputation adds to them and nothing here sets them
    /// back to 0.
    /// </summary>
    public int lokiTotal;
    /// <summary>
    /// playerTotal minus lokiTotal after the latest scoring; a positive value means the player
    /// leads.
    /// </summary>
    public int finalResult;

    /// <summary>The state DiceRoundsActions last ran, so a state's first frame is known.</summary>
    private RoundState queuedState;

    #endregion

    #region STATES MACHINE

    public enum RoundState
    {
        Init,
        PlayerTurn,
        PlayerTurnEnd,
        LokiTurn,
        LokiTurnEnd,
        DynamicDice,
        DynamicDiceEnd,
        Computation,
        EndRound
    }

    #endregion

    #region INITS

    // Use this for initialization
    void Start()
    {
        totalRoundsText.text = totalRounds.ToString();

        currentRound = 1;

        winningPanelGO.SetActive(false);
        loosingPanelGO.SetActive(false);

        magicDiceOriginalUI_Sprite = magicFaceResultImgUI.sprite;

        // Array.Resize keeps existing entries and pads with null or 0, so after this the text,
        // position and result arrays have one slot per player die.
        Array.Resize(ref playerDicesInitPos, playerDices.Length);
        Array.Resize(ref playerDiceText, playerDices.Length);
        Array.Resize(ref playerEachDiceResult, playerDices.Length);
        for (int i = 0; i < playerDices.Length; i++)
        {
            playerDicesInitPos[i] = playerDices[i].transform.position;
            // Gravity stays off until a throw, so the dice rest where they were placed.
            playerDices[i].gameObject.GetComponent<Rigidbody>().useGravity = false;
        }

        Array.Resize(ref lokiDicesInitPos, lokiDices.Length);
        Array.Resize(ref lokiDiceText, lokiDices.Length);
        Array.Resize(ref lokiEachDiceResult, lokiDices.Length);
        for (int i = 0; i < lokiDices.Length; i++)
        {
            lokiDicesInitPos[i] = lokiDices[i].transform.position;
            lokiDices[i].gameObject.GetComponent<Rigidbody>().useGravity = false;
        }

        Array.Resize(ref magicDicesInitPos, magicDices.Length);
        Array.Resize(ref magicDicesText, magicDices.Length);
        // Room for the magic die's six face renderers, one for each number it can show.
        Array.Resize(ref magicDiceSpriteRend, 6);
        // Six sprite slots, matching the face indices 0 to 5 used in EndRoundDicesResultAction.
        Array.Resize(ref magicDicesFacesSprites, magicDiceSpriteRend.Length);
        for (int i = 0; i < magicDices.Length; i++)
        {
            magicDicesInitPos[i] = magicDices[i].transform.position;
            magicDices[i].gameObject.GetComponent<Rigidbody>().useGravity = false;
        }
      
        // Only the initial magic die text shows until a round is scored.
        magicDiceInitialText.enabled = true;
        magicDiceNoBLockedText.enabled = false;
        magicDiceWhiteBLockedText.enabled = false;
        magicDiceGreenBLockedText.enabled = false;
        magicDiceBlueBLockedText.enabled = false;
    }

    #endregion

    #region UPDATE

    // Update is called once per frame
    void Update()
    {
        // State logic runs before the game-over check, so on the last round the frame that reaches
        // EndRound also shows the end panel.
        DiceRoundsActions();
        GameOverAction();

        // Shows each die's latest reported number, which can change before the round is scored.
        for (int i = 0; i < playerDiceIndResults.Length; i++)
        {
            playerDiceText[i].text = playerDiceIndResults[i].diceResult.ToString();
        }
        for (int i = 0; i < lokiDiceIndResults.Length; i++)
        {
            lokiDiceText[i].text = lokiDiceIndResults[i].diceResult.ToString();
        }

        playerTotalText.text = playerTotal.ToString();
        lokiTotalText.text = lokiTotal.ToString();
    }
    #endregion

    #region DICES OPERATION

    public void PlayerThrow()
    {
        // With an empty playerDices the loop never runs, so neither the flag nor the state
        // changes.
        if (playerThrowed == false)
        {
            for (int i = 0; i < playerDices.Length; i++)
            {
                playerDices[i].gameObject.GetComponent<Rigidbody>().useGravity = true;
                playerDices[i].gameObject.GetComponent<Spinner>().Trigger();
                playerDices[i].gameObject.GetComponent<Thrower>().Trigger();
                playerThrowed = true;
                throwBtn.interactable = false;
                // PlayerTurnEnd lasts one frame: DiceRoundsActions moves it on to LokiTurn next.
                roundState = RoundState.PlayerTurnEnd;
            }           
        }
    }

    /// <summary>
    /// Called through Invoke, queued once as the LokiTurn state begins. The flag makes sure Loki
    /// throws once a round.
    /// </summary>
    public void LokiThrow()
    {
        if (lokiThrowed == false)
        {
            for (int i = 0; i < lokiDices.Length; i++)
            {
                lokiDices[i].gameObject.GetComponent<Rigidbody>().useGravity = true;
                lokiDices[i].gameObject.GetComponent<Spinner>().Trigger();
                lokiDices[i].gameObject.GetComponent<Thrower>().Trigger();
                lokiThrowed = true;
                throwBtn.interactable = false;
                // DiceRoundsActions then moves LokiTurnEnd on to DynamicDice, which clears
                // magicDiceThrowed.
                roundState = RoundState.LokiTurnEnd;
            }
        }
    }

    /// <summary>
    /// Also clears the player and Loki throw flags and the magic die's last number, and hands
    /// control to Computation.
    /// </summary>
    public void magicDiceThrow()
    {
        if (magicDiceThrowed == false)
        {
            for (int i = 0; i < magicDices.Length; i++)
            {
                magicDices[i].gameObject.GetComponent<Rigidbody>().useGravity = true;
                magicDices[i].gameObject.GetComponent<Spinner>().Trigger();
                magicDices[i].gameObject.GetComponent<Thrower>().Trigger();
                // Clearing the reported number makes faceIndex −1 in EndRoundDicesResultAction
                // until the die shows its new number, so the previous round's face is not scored
                // again.
                magicDices[i].gameObject.GetComponent<DiceIndependentResult>().diceResult = 0;
                playerThrowed = false;
                lokiThrowed = false;
                magicDiceThrowed = true;
                throwBtn.interactable = false;
                // Computation begins in the same call as the throw and keeps polling until the die
                // reports a number.
                roundState = RoundState.Computation;
            }
        }
    }

    /// <summary>
    /// Only gravity and position change here; the dice go back to where Start recorded them.
    /// </summary>
    public void ResetPlayerDicePositions()
    {
        for (int i = 0; i < playerDices.Length; i++)
        {
            playerDices[i].gameObject.GetComponent<Rigidbody>().useGravity = false;
            playerDices[i].gameObject.transform.position = playerDicesInitPos[i];
        }
    }

    public void ResetLokiDicePositions()
    {
        for (int i = 0; i < lokiDices.Length; i++)
        {
            lokiDices[i].gameObject.GetComponent<Rigidbody>().useGravity = false;
            lokiDices[i].gameObject.transform.position = lokiDicesInitPos[i];
        }
    }

    public void ResetMagicDicePositions()
    {
        for (int i = 0; i < magicDices.Length; i++)
        {
            magicDices[i].gameObject.GetComponent<Rigidbody>().useGravity = false;
            magicDices[i].gameObject.transform.position = magicDicesInitPos[i];
        }
        // Restores the result image captured in Start.
        magicFaceResultImgUI.sprite = magicDiceOriginalUI_Sprite;
    }

    #endregion

    #region ROUND ACTIONS

    /// <summary>
    /// Runs every frame. States that wait on a throw queue their coroutine or Invoke once, on their
    /// first frame.
    /// </summary>
    public void DiceRoundsActions()
    {
        // queuedState starts as Init, the enum's zero value, and a state that differs from last
        // frame's counts as beginning. Init never needs this flag: it hands over to PlayerTurn
        // within one frame, and PlayerTurn then begins on the next frame.
        bool stateBegins = roundState != queuedState;
        queuedState = roundState;
        switch (roundState)
        {
            case RoundState.Init:
                initTurnStateUI.enabled = false;
                playerTurnStateUI.enabled = true;
                lokiTurnStateUI.enabled = false;
                dynDiceTurnStateUI.enabled = false;
                roundResultStateUI.enabled = false;
                nextRoundBtn.interactable = false;
                playerWinText.enabled = false;
                lokiWinText.enabled = false;
                currentRoundText.text = currentRound.ToString();
                playerThrowed = false;
                lokiThrowed = false;
                magicDiceThrowed = true;
                roundState = RoundState.PlayerTurn;
                break;
            case RoundState.PlayerTurn:
                // The panel of this state shows timeBetwStates seconds after it begins.
                if (stateBegins) StartCoroutine(UIStatesActions(2));
                // Set every frame in PlayerTurn, so the button stays usable until PlayerThrow
                // turns it off and moves the state on.
                throwBtn.interactable = true;
                break;
            case RoundState.PlayerTurnEnd:
                roundState = RoundState.LokiTurn;
                break;
            case RoundState.LokiTurn:
                if (stateBegins)
                {
                    // Both fire timeBetwStates seconds later, so Loki throws as his panel appears.
                    Invoke("LokiThrow", timeBetwStates);
                    StartCoroutine(UIStatesActions(3));
                }
                break;
            case RoundState.LokiTurnEnd:
                roundState = RoundState.DynamicDice;
                // Lets magicDiceThrow run when its Invoke fires.
                magicDiceThrowed = false;
                break;
            case RoundState.DynamicDice:
                if (stateBegins)
                {
                    // magicDiceThrow moves the state straight to Computation, so DynamicDiceEnd is
                    // passed over.
                    Invoke("magicDiceThrow", timeBetwStates);
                    StartCoroutine(UIStatesActions(4));
                }
                break;
            case RoundState.Computation:
                // Runs every frame while the state is Computation. Scoring only happens once the
                // magic die has shown its number for this throw and that face is one of the four
                // named ones, which then moves the state to EndRound.
                EndRoundDicesResultAction();
                if (stateBegins) StartCoroutine(UIStatesActions(5));
                break;
            default:
                break;
        }
    }

    IEnumerator UIStatesActions(int uiStateID)
    {
        // Every ID waits the full delay, so a panel coroutine started in one state may finish
        // after the state has moved on.
        yield return new WaitForSeconds (timeBetwStates);
        // IDs 1 to 5 each leave exactly one of the five state panels enabled; ID 6 changes
        // nothing.
        switch (uiStateID)
        {
            case 1:
                initTurnStateUI.enabled = true;
                playerTurnStateUI.enabled = false;
                lokiTurnStateUI.enabled = false;
                dynDiceTurnStateUI.enabled = false;
                roundResultStateUI.enabled = false;
                break;
            case 2:
                initTurnStateUI.enabled = false;
                playerTurnStateUI.enabled = true;
                lokiTurnStateUI.enabled = false;
                dynDiceTurnStateUI.enabled = false;
                roundResultStateUI.enabled = false;
                break;
            case 3:
                initTurnStateUI.enabled = false;
                playerTurnStateUI.enabled = false;
                lokiTurnStateUI.enabled = true;
                dynDiceTurnStateUI.enabled = false;
                roundResultStateUI.enabled = false;
                break;
            case 4:
                initTurnStateUI.enabled = false;
                playerTurnStateUI.enabled = false;
                lokiTurnStateUI.enabled = false;
                dynDiceTurnStateUI.enabled = true;
                roundResultStateUI.enabled = false;
                break;
            case 5:
                initTurnStateUI.enabled = false;
                playerTurnStateUI.enabled = false;
                lokiTurnStateUI.enabled = false;
                dynDiceTurnStateUI.enabled = false;
                roundResultStateUI.enabled = true;
                break;
            case 6:
                break;
        }
    }

    /// <summary>
    /// Copies each die's reported result, then reads the face the magic die showed to decide which
    /// player die is cancelled.
    /// </summary>
    void EndRoundDicesResultAction()
    {
        for (int i = 0; i < playerDices.Length; i++)
        {
            // Reads whatever number each die last reported.
            playerEachDiceResult[i] = playerDices[i].gameObject.GetComponent<DiceIndependentResult>().diceResult;
        }

        for (int i = 0; i < lokiDices.Length; i++)
        {
            lokiEachDiceResult[i] = lokiDices[i].gameObject.GetComponent<DiceIndependentResult>().diceResult;
        }

        for (int i = 0; i < magicDices.Length; i++)
        {
            // The child renderers are the faces in face order; only the face of the number shown
            // on this throw counts (0 while the die still rolls).
            magicDiceSpriteRend = magicDices[i].GetComponentsInChildren<SpriteRenderer>();
            // Example: a shown 3 gives faceIndex 2 and the third child renderer, while the cleared
            // 0 gives −1 and is skipped. diceResult must stay within 1 to 6 and within the number
            // of child renderers.
            int faceIndex = magicDices[i].gameObject.GetComponent<DiceIndependentResult>().diceResult - 1;
            if (faceIndex >= 0)
            {
                magicDicesFacesSprites[faceIndex] = magicDiceSpriteRend[faceIndex].sprite;

                // A face whose sprite name matches none of the four names scores nothing, and the
                // state stays Computation.
                if (magicDicesFacesSprites[faceIndex].name == addFacesActionName)
                {
                    Debug.Log("MAGIC DICE: DICE WHITE BLOCKED!");
                    ResultsComputation("White");
                    magicFaceResultImgUI.sprite = magicDicesFacesSprites[faceIndex];
                    // Once the state leaves Computation, the next frame's switch takes the default
                    // branch, so the round is scored just once.
                    roundState = RoundState.EndRound;
                }
                else if (magicDicesFacesSprites[faceIndex].name == restFacesActionName)
                {
                    Debug.Log("MAGIC DICE: DICE BLUE BLOCKED!");
                    ResultsComputation("Blue");
                    magicFaceResultImgUI.sprite = magicDicesFacesSprites[faceIndex];
                    roundState = RoundState.EndRound;
                }
                else if (magicDicesFacesSprites[faceIndex].name == multFacesActionName)
                {
                    Debug.Log("MAGIC DICE: DICE GREEN BLOCKED!");
                    ResultsComputation("Green");
                    magicFaceResultImgUI.sprite = magicDicesFacesSprites[faceIndex];
                    roundState = RoundState.EndRound;
                }
                else if (magicDicesFacesSprites[faceIndex].name == divFacesActionName)
                {
                    Debug.Log("MAGIC DICE: ANY DICE WERE BLOCKED!");
                    ResultsComputation("None");
                    magicFaceResultImgUI.sprite = magicDicesFacesSprites[faceIndex];
                    roundState = RoundState.EndRound;
                }
            }
        }
    }

    void ResultsComputation(string magicDiceResult)
    {
        // Adds every die of this round to the running totals before the cancelled die is taken
        // back off.
        foreach (int diceValue in playerEachDiceResult)
        {
            playerTotal += diceValue;
        }
        foreach (int diceValue in lokiEachDiceResult)
        {
            lokiTotal += diceValue;
        }

        if (magicDiceResult == "White")
        {
            magicDiceInitialText.enabled = false;
            magicDiceWhiteBLockedText.enabled = true;

            // Example: player dice 4, 2 and 5 add 11; White then removes the third die's 5, so the
            // round counts 6.
            playerTotal = playerTotal - playerEachDiceResult[2];
        }
        else if (magicDiceResult == "Blue")
        {
            magicDiceInitialText.enabled = false;
            magicDiceBlueBLockedText.enabled = true;

            // Blue takes back the second die, and Green the first, in the same way.
            playerTotal = playerTotal - playerEachDiceResult[1];
        }
        else if (magicDiceResult == "Green")
        {
            magicDiceInitialText.enabled = false;
            magicDiceGreenBLockedText.enabled = true;

            playerTotal = playerTotal - playerEachDiceResult[0];
        }
        else if (magicDiceResult == "None")
        {
            magicDiceInitialText.enabled = false;
            magicDiceNoBLockedText.enabled = true;

            // None cancels no player die and takes 10 off Loki's running total instead, which can
            // make that total negative.
            lokiTotal = lokiTotal - 10;
        }

        // Computed from the running totals, so it covers every round scored so far.
        finalResult = playerTotal - lokiTotal;

        // Only scoring enables the next-round button; Init disables it again.
        nextRoundBtn.interactable = true;
    }

    public void NextRoundAction()
    {
        // Nothing here checks the state first; nextRoundBtn is made interactable only once a round
        // is scored.
        currentRound++;
        currentRoundText.text = currentRound.ToString();
        roundState = RoundState.Init;

        ResetPlayerDicePositions();
        ResetLokiDicePositions();
        ResetMagicDicePositions();

        playerThrowed = false;
        lokiThrowed = false;
        magicDiceThrowed = true;

        // Puts the magic die texts back to their Start state for the new round.
        magicDiceInitialText.enabled = true;
        magicDiceNoBLockedText.enabled = false;
        magicDiceWhiteBLockedText.enabled = false;
        magicDiceGreenBLockedText.enabled = false;
        magicDiceBlueBLockedText.enabled = false;
    }

    /// <summary>
    /// Checked every frame; the panel shows once the round where currentRound equals totalRounds
    /// has been scored. A tie counts as Loki's win.
    /// </summary>
    public void GameOverAction()
    {
        // With totalRounds 10, this first holds when round 10 reaches EndRound, and the panel is
        // set active again every frame while that lasts.
        if (currentRound >= totalRounds && roundState == RoundState.EndRound)
        {
            Debug.Log("GameOver!");

            if (playerTotal > lokiTotal)
            {
                Debug.Log("Player Win!");
                winningPanelGO.SetActive(true);
            }
            else if (lokiTotal >= playerTotal)
            {
                Debug.Log("Loki Win!");
                loosingPanelGO.SetActive(true);
            }
        }
    }

    #endregion
}
