using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Mirrors the level and lives from GameManager into the HUD texts every frame.
/// </summary>
public class NmemosineInGamePanel : MonoBehaviour
{
    // with this script i will control the text values of current lvl and available chances
    // this way i do not need to compute them in theeach mother script and save battery life
    // also, i can control and doing some effects for them

    public int memories;
    public int chances;

    public Text memoriesAmountText;
    public Text chancesAmountText;

    GameManager gameManager;

    private void Awake()
    {
        gameManager = FindObjectOfType<GameManager>();
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Shown one below the level, so level 1 reads 0 memories.
        memories = gameManager.level - 1;
        chances = gameManager.live;

        memoriesAmountText.text = memories.ToString();
        chancesAmountText.text = chances.ToString();

    }
}
