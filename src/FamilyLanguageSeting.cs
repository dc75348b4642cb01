/*
 * Chooses the I2 Localization language at startup from the device language. Start first tries the
 * device language. If that language is missing, SetLanguage has already switched to English, and a
 * device language in the postSoviet set is then changed to Russian instead.
 */
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;

public class FamilyLanguageSeting : MonoBehaviour
{

    //Some languages are similar enough that translations for one can be used as an alternative for the other . So far the identified "Post Soviet" are Ukrainian and Belarussian
    static HashSet<string> _postSoviet; public static HashSet<string> postSoviet { get { if (_postSoviet == null) { _postSoviet = new HashSet<string>(); _postSoviet.Add("Ukrainian"); _postSoviet.Add("Belarusian"); } return _postSoviet; } }
    public static bool IsPostSovietLanguagePosible()
    {
        string currentLanguage = LocalizationManager.GetCurrentDeviceLanguage();
        return postSoviet.Contains(currentLanguage);
    }

    public static string DeviceLanguage()
    {
        return LocalizationManager.GetCurrentDeviceLanguage();
    }

    /// <summary>
    /// Always sets some language: a missing language is replaced by English and reported as false,
    /// so callers can try another fallback after a false result. For example,
    /// SetLanguage("Ukrainian") with no Ukrainian data sets English and returns false.
    /// </summary>
    public static bool SetLanguage(string lang)
    {
        bool langFound = LocalizationManager.HasLanguage(lang);
        if (langFound)
        {
            LocalizationManager.CurrentLanguage = lang;
            return true;
        }
        else {
            LocalizationManager.CurrentLanguage = "English";
            return false;
        }
    }

    void Start()
    {
        Debug.Log("LocalizationManager.CurrentCulture.EnglishName = " + LocalizationManager.CurrentCulture.EnglishName);
        Debug.Log("LocalizationManager.CurrentLanguage = " + LocalizationManager.GetCurrentDeviceLanguage());
        Debug.Log("LocalizationManager.GetLanguageCode = " + LocalizationManager.GetLanguageCode(LocalizationManager.GetCurrentDeviceLanguage()));
        if (!SetLanguage(DeviceLanguage()))
        {
            if (IsPostSovietLanguagePosible())
            {
                SetLanguage("Russian");
            }
        }
        Debug.Log("AFTER SETTING LocalizationManager.CurrentLanguage = " + LocalizationManager.CurrentLanguage);
    }
}
