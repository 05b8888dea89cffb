/*
 * Keeps the last number reported by the Dice component on the same GameObject in diceResult, where
 * LokiLevelCTRL reads it each frame.
 */
using UnityEngine;
using DiceMaster;

public class DiceIndependentResult : MonoBehaviour
{

    #region [ VARIABLES ]||------------------------------------------------------||

    public int diceResult;

    private Dice dice;

    #endregion ==============================================================

    #region [ BASIC METHODS ]||------------------------------------------------------||

    private void Awake()
    {
        // Taken in Awake so the reference exists before Start adds the listener.
        dice = GetComponent<Dice>();
    }

    // Initialization
    private void Start()
    {
        // From here on, each number the die shows is passed to RegisterPlayerNumber.
        dice.onShowNumber.AddListener(RegisterPlayerNumber);
    }

    // Update.
    void Update()
    {
    }

    #endregion ===============================================================

    #region [ DICE ACTION HANDLING ]||------------------------------------------------------||

    public void RegisterPlayerNumber(int number)
    {
        Debug.Log("Got " + number);
        HandleResult(number);
    }

    public void HandleResult(int v)
    {
        // Overwritten on each report; LokiLevelCTRL also writes 0 here before it throws a magic
        // die.
        diceResult = v;
    }

    #endregion ===============================================================
}
