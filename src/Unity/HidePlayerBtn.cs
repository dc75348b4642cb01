/*
 * Hides the player in the current hiding place. If the stepmother is detecting the player at that
 * moment, she is told where the player hid. The show button is then enabled and given the hiding
 * place, and this button hides itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Controllers;
using Managers;
using Zenject;

namespace Unity
{
    public class HidePlayerBtn : CommonBtn
    {
        private ShowPlayerBtn _showPlayerBtn { get { return InGameUi.inst.showBtn; } }
        [Inject]
        private PlayerController _playerController;
        [Inject]
        private StepmotherController _stepmotherController;

        private HiddingPlaceScript _currentHidePlace;


        protected override void OnStart()
        {
            base.OnStart();
            Disable();
        }

        public override void OnClick()
        {
            // Read before Hide runs; this is the place the show button receives.
            _currentHidePlace = _playerController.Model.HiddingPlace;
            _playerController.Hide(_stepmotherController.Model.IsPlayerDetectingNow);
            if (_stepmotherController.Model.IsPlayerDetectingNow)
            {
                _stepmotherController.ConfirmAboutPlayerHiddingAt(_playerController.Model.HiddingPlace.PointPosition);
            }

            _showPlayerBtn.Enable();
            _showPlayerBtn.HiddingPlaceScript = _currentHidePlace;
            Disable();
        }
    }
}
