/*
 * Hiding spot the player can enter. Running Execute enables the hide button and registers this
 * spot on the player, and when the player leaves the trigger both are undone. GetIn switches
 * rendering and audio to the spot's own camera and may let the player look around; GetOut reverses
 * this. If the stepmother enters while the player has chosen this spot but is not hidden, she is
 * set up to kill the player here.
 */
using Controllers;
using Controllers.Model;
using Misc;
using UnityEngine;
using Zenject;

namespace Unity {
    public class HiddingPlaceScript : CommonItemController, IDestinationPoint {
        [Inject] private Player _player;

        [SerializeField] private Camera _camera;
        [SerializeField] private bool _canMoveCamera;
        [SerializeField] private Transform _motherPatrolPosition;
        [SerializeField] private Transform _playerDeadPlace;
        [SerializeField] private Transform _motherKillPlayerPlace;
        private AudioListener _audioListener;
        private FlareLayer _flareLayer;
        private BoxCollider _hiddingPlaceTrigger;

        public Vector3 PointPosition => _motherPatrolPosition.position;
		/// <summary>
		/// This is looked up through InGameUi on every access rather than cached.
		/// </summary>
		private HidePlayerBtn _hidePlayerBtn => InGameUi.inst.hideBtn;
        public Transform PlayerDeadPlace => _playerDeadPlace;
        public Transform MotherKillPlayerPlace => _motherKillPlayerPlace;

        public Camera HiddingPlaceCamera { get; private set; }
        private HidenCameraController _hidenCameraController => InGameUi.inst.hidenCamController;


        private void Start() {
            HiddingPlaceCamera = _camera;
            _audioListener = HiddingPlaceCamera.GetComponent<AudioListener>();
            _flareLayer = HiddingPlaceCamera.GetComponent<FlareLayer>();
            _hiddingPlaceTrigger = GetComponent<BoxCollider>();

            // Calling GetOut at start keeps the spot's camera, listener and flare off until the
            // player gets in.
            GetOut();
        }

        public override void Execute() {
            _hidePlayerBtn.Enable();
            _player.HiddingPlace = this;
        }

        public void GetIn() {
            HiddingPlaceCamera.enabled = true;
            _audioListener.enabled = true;
            _flareLayer.enabled = true;
            // The trigger stays on only if the player is not hidden. When it is off, this collider
            // raises neither the stepmother check nor the exit check.
            _hiddingPlaceTrigger.enabled = !_player.IsHidden;

            // Free look is offered only when _canMoveCamera is set, and it always targets this
            // spot's camera.
            _hidenCameraController.gameObject.SetActive(_canMoveCamera);
            _hidenCameraController.CurrentCamera = HiddingPlaceCamera;
        }

        public void GetOut() {
            HiddingPlaceCamera.enabled = false;
            _audioListener.enabled = false;
            _flareLayer.enabled = false;
            _hiddingPlaceTrigger.enabled = true;
            
            _hidenCameraController.gameObject.SetActive(false);
            
        }

        private void OnTriggerEnter(Collider other) {
            if (other.CompareTag("StepMother")) {
                StepmotherController _stepmotherController = other.GetComponent<StepmotherController>();

                // The kill happens only when the player picked this spot but has not actually
                // hidden; other hiding spots do not react.
                if (!_player.IsHidden && _player.HiddingPlace == this) {
                    _stepmotherController.PrepareToHidenPlaceKilling();
                    _stepmotherController._animationController.CatchPlayerInHiddingPlace(this);
                }
            }
        }

        private void OnTriggerExit(Collider other) {
            if (other.CompareTag("Player")) {
                // Only the player leaving the trigger clears the chosen spot and disables the hide
                // button.
                _player.HiddingPlace = null;
                _hidePlayerBtn.Disable();
            }
        }
    }
}
