using Misc;
using Unity;
using UnityEngine;
using Zenject;

namespace Controllers
{
    /// <summary>
    /// Plays the catch: the death camera and the stepmother's kill animation run together, and the
    /// death camera's last state confirms "dead" here to offer respawn or restart.
    /// </summary>
    public class AnimationController : MonoBehaviour, IAnimConfirmable
    {
        public delegate void PlayerOnHit(int num);

        public AudioClip itemToWood, itemToGrass, itemToWall;

        [Inject] private PlayerController _playerController;
        [Inject] private StepmotherController _stepmotherController;

        [SerializeField] private Animator _deathAnimator;
        [SerializeField] private Animator _stepmotherAnimator;

        /// <summary>
        /// A second catch while the first one plays is ignored.
        /// </summary>
        public void CatchPlayer()
        {
            if (GlobalVariables.GameEnded) { return; }
            GlobalVariables.GameEnded = true;
            _playerController.Active = false;
            _stepmotherController.LookTo(_playerController.transform.position);
            _stepmotherController.SayKillingPhrase();
            _stepmotherController.onHitDelegate = OnPlayerHit;
            ViewController.ShowViewItem("UI/Death");
            _deathAnimator.SetTrigger("Death");
            _stepmotherAnimator.SetTrigger("Kill");
        }

        /// <summary>
        /// Both are moved to the spots the hiding place marks, and the player is brought out into
        /// view before the usual catch.
        /// </summary>
        public void CatchPlayerInHiddingPlace(HiddingPlaceScript place)
        {
            if (GlobalVariables.GameEnded) { return; }
            _stepmotherController.transform.position = place.MotherKillPlayerPlace.position;
            _playerController.transform.position = place.PlayerDeadPlace.position;
            place.GetOut();
            _playerController.Model.IsHidden = false;
            _playerController.SetPlayerCamEnable(true);
            InGameUi.inst.showBtn.Disable();
            CatchPlayer();
        }

        private void OnPlayerHit(int num)
        {
            HitMePlease(num);
        }

        public void HitMePlease(int num)
        {
            DeathUi.inst.redPlane.alpha = 1f;
        }

        public void MakeMeHurt(int num)
        {
            DeathUi.inst._cameraDieFadingEffectAnimator.SetTrigger("Hurt");
        }

        public void AnimConfirm(AnimConfirmation.SendMessInfo info)
        {
            if (info.evName != "dead") { return; }
            JackUtils.ControllActive(DeathUi.inst.gameOverText, true);
            JackUtils.ControllActive(DeathUi.inst.respawn, true);
            JackUtils.ControllActive(DeathUi.inst.restart, true);
        }

        /// <summary>
        /// The respawned player stays where the catch happened; the stepmother, already put back
        /// at her start, enters again.
        /// </summary>
        public void ReturnToGame()
        {
            _playerController.Active = true;
            GlobalVariables.GameEnded = false;
            DeathUi.inst.redPlane.alpha = 0f;
            ViewController.ShowViewItem("UI/InGame");
            _stepmotherController.Enterrogate();
        }
    }
}
