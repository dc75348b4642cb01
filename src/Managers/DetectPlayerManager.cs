/*
 * Decides on each Check whether the stepmother notices the player, and sets how loud she sounds to
 * him. Check casts one ray from the stepmother's view point toward the player's view point. The
 * height gap and whether that ray reaches the player set the speech cut and step volume. Then
 * nearness, or a clear line inside her view angle, sets IsPlayerDetectingNow on her model. Tick is
 * empty, so detection runs only when Check is called.
 */
using Boo.Lang.Runtime;
using Controllers;
using Controllers.PatrolPoint;
using Models;
using UnityEngine;
using Zenject;

namespace Managers
{
    public class DetectPlayerManager : ITickable
    {
        private readonly StepmotherController _stepmotherController;

        private readonly PlayerController _playerController;

        [Inject] private Controllers.AnimationController _animationController;

        [Inject] private LastSawPlayerPointController _lastSawPlayerPoint;

        private Vector3 StepmotherPointPosition => _stepmotherController.ViewPoint.position;

        private Vector3 PlayerPointPosition => _playerController.ViewPoint.position;

        [Inject]
        public DetectPlayerManager(StepmotherController stepmotherController,
                                   PlayerController playerController)
        {
            _stepmotherController = stepmotherController;
            _playerController = playerController;
        }

        public void Tick()
        {
        }

        public void Check()
        {
            var stepmotherToPlayerVector = StepmotherToPlayerVector();
            
            // The ray color shows the state left by the previous Check: magenta while the player
            // is detected.
            Debug.DrawRay(StepmotherPointPosition, stepmotherToPlayerVector, 
                _stepmotherController.Model.IsPlayerDetectingNow ? Color.magenta : Color.green);
            
            var angle = Vector3.Angle(stepmotherToPlayerVector, _stepmotherController.ViewPoint.forward);
            
            RaycastHit hit = GetRaycastHit(stepmotherToPlayerVector);

            bool playerBelow = stepmotherToPlayerVector.y < -1.0f;
            bool playerAbove = stepmotherToPlayerVector.y > 1.0f;
            // Parsed as (same height) or (clear ray): within one unit of height, or seen directly,
            // she is heard in full. Example: y = -2 behind a wall cuts her speech and leaves steps
            // as they were; y = 2 also halves the steps.
            if (!playerBelow && !playerAbove || IsPlayerHitted(hit))
            {
                _stepmotherController.SetSpeachCut(1.0f);
                _stepmotherController.SetStepsVolume(1.0f);
            }
            else
            {
                _stepmotherController.SetSpeachCut(0.07f);
                if (playerAbove)
                {
                    _stepmotherController.SetStepsVolume(0.5f);
                }
            }

            var playerHitted = IsPlayerHitted(hit);
            
            // Nearness wins: within feel distance, with an active player and a clear ray, she
            // detects him even when he is hidden or outside the view angle.
            if (IsStepMotherFeelPlayer(ref stepmotherToPlayerVector, ref hit))
            {   
                _stepmotherController.Model.IsPlayerDetectingNow = true;
                return;
            }
            
            if (_stepmotherController.IsPlayerInViewRadius(angle))
            {
                // Inside the view angle, a hidden player stays undetected even when the ray
                // reaches him.
                if (playerHitted && !_playerController.Model.IsHidden)
                {
                    _stepmotherController.Model.IsPlayerDetectingNow = true;
                    return;
                }
                
                _stepmotherController.Model.IsPlayerDetectingNow = false;
            }
            else
            {
                _stepmotherController.Model.IsPlayerDetectingNow = false;
            }
        }

        private bool IsStepMotherFeelPlayer(ref Vector3 dist, ref RaycastHit hit)
        {
            return _stepmotherController.AtFeelDistance(dist.magnitude) && _playerController.Active && IsPlayerHitted(hit);
        }

        private bool IsPlayerHitted(RaycastHit hit)
        {
            // Counts only a collider on the player's own GameObject; a collider on a child object
            // reads as an obstacle.
            return hit.collider.gameObject == _playerController.gameObject;
        }

        private RaycastHit GetRaycastHit(Vector3 stepmotherToPlayerVector)
        {
            // The ray has no length limit, and hitting nothing at all throws, so the player needs
            // a collider on the path.
            if (!Physics.Raycast(StepmotherPointPosition, stepmotherToPlayerVector, out var hit))
            {
                throw new RuntimeException("Player should be alwayes hitted by raycast, if there no objects on raycast path");
            }

            return hit;
        }

        private Vector3 StepmotherToPlayerVector()
        {
            return PlayerPointPosition - StepmotherPointPosition;
        }
    }
}
