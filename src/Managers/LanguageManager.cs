/*
 * Loads one JSON localization file on first use of the class and serves strings from it by key.
 * The file is picked by the system language, falling back to English, and each key maps to a list
 * of strings.
 */
using System.Collections.Generic;
using Misc;
using Newtonsoft.Json;
using UnityEngine;

namespace Managers
{
    public class LanguageManager
    {
        private const SystemLanguage DefaultLanguage = SystemLanguage.English;

        private const string _i18nFilePath = "Localization/i18n";

        private static string _systemLanguageCode;

        private static Dictionary<string, List<string>> _dictionary;

        static LanguageManager()
        {
            Initialize();
        }

        public static List<string> LoadTexts(string key)
        {
            if (!_dictionary.ContainsKey(key))
            {
                // A missing key returns the shared empty list rather than null.
                return ProjectUtils.EmptyList;
            }

            return _dictionary[key];
        }

        public static string LoadText(string key)
        {
            if (!_dictionary.ContainsKey(key))
            {
                // A missing key gives an empty string; a present key returns only its first entry.
                return string.Empty;
            }

            return _dictionary[key][0];
        }

        private static void Initialize()
        {
            _systemLanguageCode = Culture.Codes.TryGetValue(Application.systemLanguage, out var code)
                ? code
                : Culture.Codes[DefaultLanguage];

            // Example: Russian gives "Localization/i18n_ru"; a language absent from Culture.Codes,
            // such as French, gives "Localization/i18n_en".
            var languageFile = Resources.Load<TextAsset>($"{_i18nFilePath}_{_systemLanguageCode}");
            if (languageFile == null && _systemLanguageCode != Culture.Codes[DefaultLanguage])
            {
                languageFile = Resources.Load<TextAsset>($"{_i18nFilePath}_{Culture.Codes[DefaultLanguage]}");
            }

            _dictionary = JsonConvert.DeserializeObject<Dictionary<string, List<string>>>(languageFile.text);
        }
    }
}
