using UnityEngine;

/// <summary>
/// When timeMode is set, switches the maze controller to time mode at start.
/// </summary>
public class ComaQMazeAloneGModes : MonoBehaviour
{
    public Transform comaQmazeCTRL_TR;

    [Space(5)]
    public bool movesMode;
    public bool timeMode;

    ComaQMazeLevelCTRL comaQMazeLevelCTRL;

    private void Awake()
    {
        // comaQmazeCTRL_TR must be assigned, or Awake throws before the null check in Start.
        comaQMazeLevelCTRL = comaQmazeCTRL_TR.GetComponent<ComaQMazeLevelCTRL>();
    }

    // Start is called before the first frame update
    void Start()
    {
        if(timeMode == true && comaQMazeLevelCTRL != null)
        {
            comaQMazeLevelCTRL.gameModeType = ComaQMazeLevelCTRL.GameModeType.byTime;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
