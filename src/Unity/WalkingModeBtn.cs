/*
 * Button that switches the player between walking and crouching and registers itself with the
 * button manager at start.
 */
using Controllers;
using Misc;
using UnityEngine.UI;
using Zenject;

namespace Unity {
    public class WalkingModeBtn : CommonBtn {
        [Inject] PlayerController _playerController;

        [UnityEngine.SerializeField] private UnityEngine.Sprite _crouchBtnImage, _walkBtnImage;

        private Image _btnImage;

        protected override void OnStart() {
            _btnImage = GetComponent<Image>();
            ButtonManager.Add(this, true);
        }

        /// <summary>
        /// The sprite shows the mode the next click switches to: entering crouch shows the walk
        /// icon, and entering walk shows the crouch icon.
        /// </summary>
        public override void OnClick() {
            // Any other walking mode leaves both the sprite and the mode unchanged.
            switch (_playerController.WalkingMode) {
                case PlayerWalkingMode.Walk:
                    _btnImage.sprite = _walkBtnImage;
                    _playerController.SetWalkingMode(PlayerWalkingMode.Crouch);
                    break;
                case PlayerWalkingMode.Crouch:
                    _btnImage.sprite = _crouchBtnImage;
                    _playerController.SetWalkingMode(PlayerWalkingMode.Walk);
                    break;
            }
        }
    }
}
