// Stand-in for the I2 Localization LocalizationManager (paid asset): a small working replacement.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        internal static readonly List<LanguageSource> Sources = new List<LanguageSource>();
        internal static readonly List<RegisterGlobalParameters> ParamManagers = new List<RegisterGlobalParameters>();
        internal static readonly List<Localize> LiveLocalizes = new List<Localize>();

        static readonly Regex ParamPattern = new Regex(@"\{\[(.*?)\]\}");
        static string _currentLanguage;

        public static string CurrentLanguage
        {
            get
            {
                if (string.IsNullOrEmpty(_currentLanguage))
                {
                    var device = GetCurrentDeviceLanguage();
                    _currentLanguage = HasLanguage(device) ? device : LiveSources().SelectMany(s => s.languages).Select(l => l.Name).FirstOrDefault();
                }
                return _currentLanguage ?? string.Empty;
            }
            set
            {
                if (_currentLanguage == value)
                    return;
                _currentLanguage = value;
                foreach (var localize in LiveLocalizes.ToList())
                    if (localize != null)
                        localize.OnLocalize();
            }
        }

        public static CultureInfo CurrentCulture
        {
            get
            {
                try
                {
                    return CultureInfo.GetCultureInfo(GetLanguageCode(CurrentLanguage) ?? string.Empty);
                }
                catch (CultureNotFoundException)
                {
                    return CultureInfo.InvariantCulture;
                }
            }
        }

        public static bool HasLanguage(string language)
        {
            return LiveSources().Any(s => s.GetLanguageIndex(language) >= 0);
        }

        /// <summary>
        /// Reads the .NET UI culture, giving English when it has no name; I2 itself reads Unity's
        /// Application.systemLanguage.
        /// </summary>
        public static string GetCurrentDeviceLanguage()
        {
            var culture = CultureInfo.CurrentUICulture;
            if (string.IsNullOrEmpty(culture.Name))
                return "English";
            try
            {
                return CultureInfo.GetCultureInfo(culture.TwoLetterISOLanguageName).EnglishName;
            }
            catch (CultureNotFoundException)
            {
                while (!culture.IsNeutralCulture && !string.IsNullOrEmpty(culture.Parent.Name))
                    culture = culture.Parent;
                return culture.EnglishName;
            }
        }

        public static string GetLanguageCode(string language)
        {
            foreach (var source in LiveSources())
            {
                var data = source.languages.FirstOrDefault(l => l.Name == language);
                if (data != null && !string.IsNullOrEmpty(data.Code))
                    return data.Code;
            }
            var culture = CultureInfo.GetCultures(CultureTypes.NeutralCultures).FirstOrDefault(c => c.EnglishName == language);
            return culture == null ? string.Empty : culture.Name;
        }

        public static string GetTranslation(string term)
        {
            if (string.IsNullOrEmpty(term))
                return null;
            var language = CurrentLanguage;
            foreach (var source in LiveSources())
            {
                if (source.TryGetTranslation(term, language, out var text))
                    return ApplyGlobalParams(text);
            }
            return null;
        }

        static string ApplyGlobalParams(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            return ParamPattern.Replace(text, match =>
            {
                foreach (var manager in ParamManagers)
                {
                    var value = manager == null ? null : manager.GetParameterValue(match.Groups[1].Value);
                    if (value != null)
                        return value;
                }
                return match.Value;
            });
        }

        /// <summary>
        /// Only LanguageSource components registered from the scene are searched; I2 also loads its
        /// global I2Languages resource.
        /// </summary>
        static IEnumerable<LanguageSource> LiveSources()
        {
            Sources.RemoveAll(s => s == null);
            return Sources;
        }
    }
}
