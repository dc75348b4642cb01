/*
 * Writes localized text into one shared subtitles controller, which must be assigned before any
 * call.
 */
using UnityEngine;

namespace Managers
{
    public static class SubtitlesManager
    {
        public static Controllers.SubtitlesController Controller;

        public static void ShowRandom(string key)
        {
            var texts = LanguageManager.LoadTexts(key);
            // The upper bound is exclusive, so idx falls in 0 to Count-1; an empty list gives 0
            // and an empty string.
            int idx = Random.Range(0, texts.Count);
            Controller.Text = texts != null && texts.Count > 0 ? texts[idx] : string.Empty;
        }

        public static void ShowText(string key)
        {
            var text = LanguageManager.LoadText(key);
            Controller.Text = text;
        }

        public static void EraseText()
        {
            Controller.Text = string.Empty;
        }
    }
}
