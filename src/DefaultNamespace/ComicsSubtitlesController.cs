/*
 * On Start, takes the Text on the same object, registers itself as the shared subtitles
 * controller, and shows the localized text for the configured key.
 */
using Managers;
using UnityEngine;
using UnityEngine.UI;

namespace DefaultNamespace
{
    public class ComicsSubtitlesController : Controllers.SubtitlesController
    {
        [SerializeField] private string _comicsKey;
        private void Start()
        {
            _text = GetComponent<Text>();
            SubtitlesManager.Controller = this;
            SubtitlesManager.ShowText(_comicsKey);
        }
        
    }
}
