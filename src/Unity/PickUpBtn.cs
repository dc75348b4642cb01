/*
 * Picks up an item while the player is active, then enables the drop and action buttons through
 * ButtonManager and hides itself.
 */
using Unity;
using UnityEngine;
using Zenject;
using Controllers;

namespace Unity
{
    public class PickUpBtn : CommonBtn
    {
        [Inject]
        private PlayerController _playerController;
        private Transform _targetObject;

        protected override void OnStart()
        {
            base.OnStart();
            Disable();
        }

        public override void OnClick()
        {
            // Clicks while the player is inactive do nothing.
            if (_playerController.Active)
            {
                _playerController.PickUpItem();

                ButtonManager.Enable(typeof(DropBtn));
                ButtonManager.Enable(typeof(Unity.ActionObjects.ActionBtn));
                Disable();
            }
        }
    }
}
