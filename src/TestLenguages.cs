using UnityEngine;
using I2.Loc;

/// <summary>
/// Switches the translations off (back to the original language) and on (to the device's
/// language).
/// </summary>
public class TestLenguages : MonoBehaviour
{
    public static TestLenguages instance;

    public string originalLenguage = "Spanish";
    public string deviceLenguage;
    public string currentLenguage;

    void Awake()
    {
        instance = this;
        deviceLenguage = Application.systemLanguage.ToString();
        currentLenguage = LocalizationManager.CurrentLanguage;
    }

    public void DisableTranslations()
    {
        SetLenguage(originalLenguage);
    }

    public void EnableTranslations()
    {
        SetLenguage(deviceLenguage);
    }

    void SetLenguage(string lenguage)
    {
        LocalizationManager.CurrentLanguage = lenguage;
        currentLenguage = lenguage;
    }
}
