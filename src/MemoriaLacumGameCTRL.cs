/*
 * Runs the rules of one puzzle session. Awake picks the starting level from PlayerPrefs and, past
 * level one, skips the intro setup. Start shows only the HUD texts the chosen GameType uses and
 * turns the timer into seconds. Update refreshes the HUD, counts the timer down and opens the win
 * or lose panel. In story mode a loss is saved as a flag that the next Awake reads to restart the
 * story from level one. ComaMLacumDynamicAudioCTRL reads currentLevel and targetLevel from here to
 * choose the music.
 */
using UnityEngine;
using UnityEngine.UI;

public class MemoriaLacumGameCTRL : MonoBehaviour
{
    /// <summary>
    /// Each value picks which HUD texts are visible and which win and lose checks Update runs.
    /// </summary>
    public enum GameType { ByLevelTarget, ByMovesTarget, ByTime, ByLevTargetAtTime, ByLevTargetAtMoves}
    public GameType gameType = GameType.ByLevTargetAtTime;

    [Space(5)]
    public bool storyMode;

    [Space(5)]
    public int targetLevel = 15;
    public int currentLevel;
    public int movesLimit = 7;
    public int currentMove;

    /// <summary>
    /// Entered in minutes. The timed modes multiply it by 60 in Start and then subtract the elapsed
    /// seconds from it each frame.
    /// </summary>
    public float timerCountDownMinutes = 15;
    public float currentTime;
    public string timerString;
    float restartCountDown;
    float min;
    float seconds;


    //COMPONENT
    Game game;
    ComaMLacumDynamicAudioCTRL comaMLacumDynamicAudioCTRL;

    [Space(5)]
    public GameObject winningPanelGO;
    public GameObject losePanelGO;
    public GameObject[] gosTOActiveAfterFirst;
    public GameObject[] gosTODeactiveAfterFirst;

    [Space(5)]
    public Transform introManagerScriptGO;
    public Transform gameGO;

    [Space(5)]
    public Text targetLevelAmountText;
    public Text currentLevelAmountText;
    [Space(5)]
    public Text TimerDescText;
    public Text TimerAmountText;
    [Space(5)]
    public Text MovesDescText;
    public Text MovesAmountText;

    private void Awake()
    {
        game = gameGO.GetComponent<Game>();
        comaMLacumDynamicAudioCTRL = FindObjectOfType<ComaMLacumDynamicAudioCTRL>();

        // Copies the story flag to the Game component on gameGO.
        game.storyMode = storyMode;
        int colorStoryLose = PlayerPrefs.GetInt("ColorStoryLose");

        // A loss recorded in story mode restarts the story: the saved story level goes back to 0,
        // giving level 1, and the flag is cleared so it applies only once.
        if (storyMode && colorStoryLose == 1)
        {
            PlayerPrefs.SetInt("currentStoryLevel", 0);
            currentLevel = PlayerPrefs.GetInt("currentStoryLevel") + 1;
            PlayerPrefs.SetInt("ColorStoryLose", 0);
        }
        else if (storyMode && colorStoryLose == 0)
        {
            currentLevel = PlayerPrefs.GetInt("currentStoryLevel") + 1;
        }
        else
        {
            // Story play and free play keep separate saved levels. Each stores the count of
            // completed levels, so a stored 4 starts the player on level 5.
            currentLevel = PlayerPrefs.GetInt("currentLevel") + 1;
        }

        // From level 2 on, the intro component is disabled and the after-first-level objects are
        // swapped in.
        if (currentLevel > 1)
        {
            var introManager = introManagerScriptGO.GetComponent<IntroManagerScript>();
            introManager.enabled = false;
            for (int i = 0; i < gosTOActiveAfterFirst.Length; i++)
            {
                gosTOActiveAfterFirst[i].SetActive(true);
            }
            for (int i = 0; i < gosTODeactiveAfterFirst.Length; i++)
            {
                gosTODeactiveAfterFirst[i].SetActive(false);
            }
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Hidden texts get Color.clear, which makes them transparent while they stay enabled and
        // keep updating.
        switch (gameType)
        {
            case GameType.ByLevelTarget:
                targetLevelAmountText.color = Color.white;
                currentLevelAmountText.color = Color.white;

                TimerDescText.color = Color.clear;
                TimerAmountText.color = Color.clear;

                MovesDescText.color = Color.clear;
                MovesAmountText.color = Color.clear;
                break;
            case GameType.ByMovesTarget:
                targetLevelAmountText.color = Color.clear;
                currentLevelAmountText.color = Color.clear;

                TimerDescText.color = Color.clear;
                TimerAmountText.color = Color.clear;

                MovesDescText.color = Color.white;
                MovesAmountText.color = Color.white;
                break;
            case GameType.ByTime:
                targetLevelAmountText.color = Color.clear;
                currentLevelAmountText.color = Color.clear;

                TimerDescText.color = Color.white;
                TimerAmountText.color = Color.white;

                MovesDescText.color = Color.clear;
                MovesAmountText.color = Color.clear;

                // Converts minutes to seconds, so 15 becomes 900.
                timerCountDownMinutes *= 60;
                restartCountDown = timerCountDownMinutes;
                break;
            case GameType.ByLevTargetAtMoves:
                targetLevelAmountText.color = Color.white;
                currentLevelAmountText.color = Color.white;

                TimerDescText.color = Color.clear;
                TimerAmountText.color = Color.clear;

                MovesDescText.color = Color.white;
                MovesAmountText.color = Color.white;
                break;
            case GameType.ByLevTargetAtTime:
                targetLevelAmountText.color = Color.white;
                currentLevelAmountText.color = Color.white;

                TimerDescText.color = Color.white;
                TimerAmountText.color = Color.white;

                MovesDescText.color = Color.clear;
                MovesAmountText.color = Color.clear;

                // Same conversion as in ByTime. Only these two modes run the countdown in Update.
                timerCountDownMinutes *= 60;
                restartCountDown = timerCountDownMinutes;
                break;
            default:
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // movesLimit is replaced every frame by the turns value of the Game component, so its
        // inspector value lasts only until the first Update.
        movesLimit = game.turns;

        targetLevelAmountText.text = targetLevel.ToString();
        currentLevelAmountText.text = currentLevel.ToString();

        switch (gameType)
        {
            case GameType.ByLevelTarget:
                if (currentLevel >= targetLevel)
                {
                    winningPanelGO.SetActive(true);
                }
                break;
            case GameType.ByMovesTarget:
                break;
            case GameType.ByTime:
                if (currentLevel >= targetLevel)
                {
                    winningPanelGO.SetActive(true);
                }
                // Counts down in seconds. currentTime mirrors the remaining time for CounterTimer
                // and for the lose check.
                currentTime = timerCountDownMinutes -= Time.deltaTime;
                CounterTimer();
                TimerAmountText.text = timerString;


                // A loss needs both the time at or below zero and the target not yet reached, so
                // reaching the target first keeps the lose panel shut.
                if (currentTime <= 0 && currentLevel < targetLevel)
                {
                    losePanelGO.SetActive(true);
                }
                break;
            case GameType.ByLevTargetAtTime:
                if (currentLevel >= targetLevel)
                {
                    winningPanelGO.SetActive(true);
                }

                currentTime = timerCountDownMinutes -= Time.deltaTime;
                CounterTimer();
                TimerAmountText.text = timerString;
                
                if (currentTime <= 0 && currentLevel < targetLevel)
                {
                    losePanelGO.SetActive(true);
                }
                break;
            case GameType.ByLevTargetAtMoves:
                if (currentLevel >= targetLevel)
                {
                    winningPanelGO.SetActive(true);
                }
                // The player loses once currentMove reaches movesLimit, which mirrors game.turns.
                if (currentMove >= movesLimit)
                {
                    losePanelGO.SetActive(true);
                }
                break;
            default:
                break;
        }


        // Written on each frame the lose panel is active in the hierarchy. Awake reads it on the
        // next load to restart the story.
        if (storyMode && losePanelGO.activeInHierarchy == true)
        {
            PlayerPrefs.SetInt("ColorStoryLose", 1);
        }
    }

    private void CounterTimer()
    {
        // For 125.7 s: min = 2, seconds = 5 (whole seconds), giving "02 : 05".
        min = Mathf.Floor(currentTime / 60);
        seconds = Mathf.Floor(currentTime % 60);
        timerString = min.ToString("00") + " : " + seconds.ToString("00");
    }

    private void NormalTimer()
    {
        min = Mathf.Floor(currentTime / 60);
        seconds = Mathf.Floor(currentTime % 60);
        timerString = min.ToString("00") + " : " + seconds.ToString("00");
    }

    /// <summary>
    /// Clears story progress for testing: the saved story level becomes 0, currentLevel becomes 1,
    /// and any pending story loss is dropped. The intro objects already set up in Awake are not
    /// changed.
    /// </summary>
    public void ResetPrefForTestings()
    {
        PlayerPrefs.SetInt("currentStoryLevel", 0);
        currentLevel = PlayerPrefs.GetInt("currentStoryLevel") + 1;
        PlayerPrefs.SetInt("ColorStoryLose", 0);
    }
}
