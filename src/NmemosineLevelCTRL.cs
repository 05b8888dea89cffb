/*
 * Ends a level when GameManager reaches the target level or reports game over. Each Update checks
 * both conditions separately. Either one stops the block generator, switches off every object in
 * gosToDeactive and shows its panel, and both can run in the same frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class NmemosineLevelCTRL : MonoBehaviour
{
    public int targetLevel = 8;
    public GameObject winPanelGO;
    public GameObject loosingPanelGO;
    public GameObject[] gosToDeactive;

    public GameManager gameManager;
    NmemosineDynamicSound nMemosineDynamicSound;

    private void Awake()
    {
        nMemosineDynamicSound = FindObjectOfType<NmemosineDynamicSound>();
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Exact equality: this branch runs only while level equals targetLevel, and it repeats on
        // every such frame.
        if(targetLevel == gameManager.level)
        {
            // A BGenratorNoPersist must exist in the scene whenever either branch runs.
            BGenratorNoPersist bGenratorNoPersist = FindObjectOfType<BGenratorNoPersist>();
            bGenratorNoPersist.DeactiveBlockGenerator();

            for(int i = 0; i < gosToDeactive.Length; i++)
            {
                gosToDeactive[i].SetActive(false);
            }

            winPanelGO.SetActive(true);
            Debug.Log("YOU WIN!!");
        }

        if(gameManager.isGameOver)
        {
            Debug.Log("YOU LOOSE!!");
            BGenratorNoPersist bGenratorNoPersist = FindObjectOfType<BGenratorNoPersist>();
            bGenratorNoPersist.DeactiveBlockGenerator();

            for (int i = 0; i < gosToDeactive.Length; i++)
            {
                gosToDeactive[i].SetActive(false);
            }

            loosingPanelGO.SetActive(true);
        }

    }
}
