/*
 * UI button that first asks the player to interact with whatever is in front of them. If nothing
 * takes the click, it throws the held item and then disables itself and the drop button. It starts
 * disabled when the hands are empty, and SetIcon lets callers swap its sprite.
 */
using Controllers;
using Managers;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Unity.ActionObjects {
    public class ActionBtn : CommonBtn {
        public Sprite useAction;
        public Sprite throwAction;

        [Inject] private PlayerController _playerController;
        [Inject] private HandsController _playerHands;
        private Image imgComponent;

        protected override void OnStart() {
            base.OnStart();

            if (!_playerHands.HasItem) {
                Disable();

            }
        }

        

        public void SetIcon(Sprite sprite) {
            // The Image is looked up on the first call and then cached.
            if (imgComponent == null) {
                imgComponent = GetComponent<Image>();
            }

            imgComponent.sprite = sprite;
        }

        public override void OnClick() {
            // A true result means the interaction used up the click, so nothing is thrown.
            if (_playerController.Interact()) {
                return;
            }

            // The item is thrown only while the player controller is active; otherwise the click
            // does nothing.
            if (_playerController.Active) {
                _playerController.ThrowItem();
                ButtonManager.Disable(typeof(DropBtn));
                Disable();
            }
        }
    }
}
