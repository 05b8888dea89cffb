// A plain stand-in for the third-party Unity package I2 Localization, only the members the
// game's scripts use.
using UnityEngine;

namespace I2.Loc
{
    /// <summary>
    /// Holds the language the game's texts are shown in.
    /// </summary>
    public static class LocalizationManager
    {
        public static string CurrentLanguage { get; set; } = "";
    }

    /// <summary>
    /// Makes its language the current one when applied.
    /// </summary>
    public class SetLanguage : MonoBehaviour
    {
        public string _Language;

        public void ApplyLanguage()
        {
            LocalizationManager.CurrentLanguage = _Language;
        }
    }
}
