// Stand-in for the I2 Localization language source (paid asset): a small working replacement holding languages and terms.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    [Serializable]
    public class LanguageData
    {
        public string Name;
        public string Code;
    }

    public class LanguageSource : MonoBehaviour
    {
        public List<LanguageData> languages = new List<LanguageData>();

        /// <summary>
        /// Terms live only in this dictionary, which Unity does not serialize, and come from
        /// AddTerm at runtime; a real I2 source keeps its terms in saved asset data.
        /// </summary>
        readonly Dictionary<string, string[]> _terms = new Dictionary<string, string[]>();

        public void AddTerm(string term, params string[] translationsInLanguageOrder)
        {
            _terms[term] = translationsInLanguageOrder;
        }

        internal int GetLanguageIndex(string language)
        {
            return languages.FindIndex(l => l.Name == language);
        }

        internal bool TryGetTranslation(string term, string language, out string text)
        {
            text = null;
            var index = GetLanguageIndex(language);
            if (index < 0 || !_terms.TryGetValue(term, out var translations) || index >= translations.Length)
                return false;
            text = translations[index];
            return true;
        }

        void Awake()
        {
            Register();
        }

        void OnEnable()
        {
            Register();
        }

        void OnDestroy()
        {
            LocalizationManager.Sources.Remove(this);
        }

        void Register()
        {
            if (!LocalizationManager.Sources.Contains(this))
                LocalizationManager.Sources.Add(this);
        }
    }
}
