// Stand-in for I2 Localization's Localize component (paid asset): a small working replacement.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace I2.Loc
{
    public class Localize : MonoBehaviour
    {
        public static string MainTranslation;

        public string Term;
        public UnityEvent LocalizeEvent = new UnityEvent();

        bool _localizeStarted;
        string _localizedLanguage;

        void OnEnable()
        {
            if (!LocalizationManager.LiveLocalizes.Contains(this))
                LocalizationManager.LiveLocalizes.Add(this);
            if (_localizeStarted && _localizedLanguage != LocalizationManager.CurrentLanguage)
                OnLocalize();
        }

        void Start()
        {
            _localizeStarted = true;
            OnLocalize();
        }

        void OnDisable()
        {
            LocalizationManager.LiveLocalizes.Remove(this);
        }

        public void OnLocalize()
        {
            _localizedLanguage = LocalizationManager.CurrentLanguage;
            MainTranslation = LocalizationManager.GetTranslation(Term);
            LocalizeEvent.Invoke();
            var text = GetComponent<Text>();
            // Only a legacy UI Text on the same object is filled; I2 also drives other targets
            // such as TextMeshPro.
            if (text != null && MainTranslation != null)
                text.text = MainTranslation;
        }
    }
}
