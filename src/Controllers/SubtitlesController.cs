/*
 * Wraps the Text on its own object as a string and, on Awake, hands itself to SubtitlesManager;
 * reading or writing Text before that Awake throws.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Controllers
{
    public class SubtitlesController : MonoBehaviour
    {
        protected Text _text;

        public string Text
        {
            get => _text.text;
            set => _text.text = value;
        }

        private void Awake()
        {
            _text = GetComponent<Text>();
            Managers.SubtitlesManager.Controller = this;
        }
    }
}
