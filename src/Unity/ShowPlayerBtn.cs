/*
 * Starts hidden and, on click, unhides the player and hides itself; the hide button sets
 * HiddingPlaceScript, but nothing here reads it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Controllers;
using Zenject;

namespace Unity
{
    public class ShowPlayerBtn : CommonBtn
    {
        [Inject]
        private PlayerController _playerController;

        public HiddingPlaceScript HiddingPlaceScript { get; set; }


        protected override void OnStart()
        {
            base.OnStart();
            Disable();
        }

        public override void OnClick()
        {
            _playerController.UnHide();
            Disable();
        }
    }
}
