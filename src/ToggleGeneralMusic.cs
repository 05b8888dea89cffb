using UnityEngine;

/// <summary>
/// Keeps one instance across scenes that switches the game's sound on and off and remembers the
/// choice in the GSoundOnOff preference (1 = on, the default).
/// </summary>
public class ToggleGeneralMusic : MonoBehaviour
{
    public static ToggleGeneralMusic instance = null;

    public bool soundEnabled;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);

        // Unset counts as on, so the order against FirstInitManager's first-run Start does not
        // matter.
        soundEnabled = PlayerPrefs.GetInt("GSoundOnOff", 1) == 1;
        ApplySound();
    }

    public void ToggleSound()
    {
        soundEnabled = !soundEnabled;
        PlayerPrefs.SetInt("GSoundOnOff", soundEnabled ? 1 : 0);
        PlayerPrefs.Save();
        ApplySound();
    }

    void ApplySound()
    {
        AudioListener.volume = soundEnabled ? 1f : 0f;
    }
}
