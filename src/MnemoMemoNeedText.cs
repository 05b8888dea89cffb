using UnityEngine;
using UnityEngine.UI;

public class MnemoMemoNeedText : MonoBehaviour {

    NmemosineLevelCTRL nMemosineLevelCTRL;

    void Awake()
    {
        // Found once in Awake, so a controller created later is not picked up.
        nMemosineLevelCTRL = FindObjectOfType<NmemosineLevelCTRL>();
    }

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Example: targetLevel 10, level 8 gives 2; at the target level (the win) it reads 0.
        GetComponent<Text>().text = (nMemosineLevelCTRL.targetLevel - nMemosineLevelCTRL.gameManager.level).ToString();

    }
}
