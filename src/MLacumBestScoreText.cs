/*
 * Shows the best score stored under pref_KEY in PlayerPrefs, plus one, in the sibling Text,
 * optionally zeroing the stored value first.
 */
using UnityEngine;
using UnityEngine.UI;

public class MLacumBestScoreText : MonoBehaviour
{
    Text bestScoreAmountText;
    private int mLacumBScore;
    public string pref_KEY = "QMazeAloneBestSc";

    public bool resetBestSC_PlayerPref;

    private void Awake()
    {
        bestScoreAmountText = GetComponent<Text>();
    }

    // Start is called before the first frame update
    void Start()
    {
        if (resetBestSC_PlayerPref)
        {
            ResetTheBestScorePref();
        }

        mLacumBScore = PlayerPrefs.GetInt(pref_KEY);

        // A missing key reads as 0, so a fresh or reset score displays 1.
        bestScoreAmountText.text = (mLacumBScore + 1).ToString();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ResetTheBestScorePref()
    {
        PlayerPrefs.SetInt(pref_KEY, 0);
    }
}
