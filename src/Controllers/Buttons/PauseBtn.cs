/*
 * Toggles the game between paused and running from one UI button: each click flips _isPushed,
 * shows or hides the pause panel, sets Time.timeScale to 0 or 1, and swaps the button's sprite to
 * match.
 */
using UnityEngine;
using UnityEngine.UI;
using Controllers.Inputs;
using Unity;

namespace Controllers.Buttons
{
    public class PauseBtn : CommonBtn
    {
        [SerializeField]
        private PausePanelController _pausePanelController;
        [SerializeField]
        private Sprite _pauseSprite;
        [SerializeField]
        private Sprite _continueSprite;

        private Image _pauseButtonImage;
        /// <summary>
        /// True while the game is paused.
        /// </summary>
        private bool _isPushed = false;

        protected override void OnStart()
        {
            _pauseButtonImage = GetComponent<Image>();
            // Registers with true instead of the base class's false; base.OnStart is not called,
            // so this is the only registration.
            ButtonManager.Add(this, true);
        }

        public override void OnClick()
        {
            base.OnClick();
            if (_isPushed) ContinueGame();
            else PauseGame();
        }

        private void PauseGame()
        {
            _pausePanelController.gameObject.SetActive(true);
            Time.timeScale = 0;
            _pauseButtonImage.sprite = _continueSprite;
            _isPushed = true;
        }
        private void ContinueGame()
        {
            _pausePanelController.gameObject.SetActive(false);
            Time.timeScale = 1;
            _pauseButtonImage.sprite = _pauseSprite;
            _isPushed = false;
        }
    }
}
