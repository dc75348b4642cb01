/*
 * Drops the player's held item: the item is moved beside the player and released, then the action
 * button and this button are hidden.
 */
using Unity;
using UnityEngine;
using Zenject;
using Controllers;
using Unity.ActionObjects;

namespace Unity
{
    public class DropBtn : CommonBtn
    {
        private Color _informingRingVisible;
        private Transform _targetObject;
        private ActionBtn _actionBtn { get { return InGameUi.inst.actionBtn; } }

        [Inject]
        private HandsController _playerHands;
        [Inject]
        private PlayerController _playerController;

        protected override void OnStart()
        {
            base.OnStart();
            // The button starts hidden only when nothing is held at start.
            if (!_playerHands.HasItem)
                Disable();
        }

        public override void OnClick()
        {
            if (_playerHands.HasItem && _playerController.Active)
            {
                // Places the item 0.6 units along the normalized forward-plus-right diagonal,
                // which is about 0.42 units ahead and 0.42 units to the right.
                _playerHands.Item.transform.position = _playerController.transform.position +
                                                       (_playerController.transform.forward + _playerController.transform.right).normalized * 0.6f;
                _playerHands.DropItem();
                _actionBtn.Disable();
                Disable();
            }
        }
    }
}
