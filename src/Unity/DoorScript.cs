/*
 * Door that swings open or shut about its local y axis, blending over one second in Update, with
 * open and close sounds and optional NavMesh carving. OpenDoor picks the swing direction from the
 * side of the frame the creature stands on. Open and close requests are both ignored while a swing
 * is running. The door also exposes a patrol point, with a separate one for Hard difficulty, and
 * reports whether its angle is on the configured side of the start angle.
 */
using Config;
using UnityEngine;

namespace Unity {
    public class DoorScript : MonoBehaviour {
        public bool IsOpen { get; set; }
        [SerializeField] private float _doorOpeningDegree = 0f;
        [SerializeField] private Transform _patrolPosition = null;
        [SerializeField] private Transform _hardPatrolPosition = null;

        /// <summary>
        /// The hard point is used only when one is assigned and the difficulty is Hard; otherwise
        /// the normal point is used.
        /// </summary>
        public Vector3 PatrolPosition => _hardPatrolPosition != null && Difficulty.Get() is Difficulty.Hard
            ? _hardPatrolPosition.position
            : _patrolPosition.position;


        [SerializeField] private DoorPositionToMotherClose _doorPositionToMotherClose;
        
        public Vector3 _doorStartAngle { get; private set; }

        private Quaternion startAngle;
        private Quaternion destAngle;

        private AudioSource _audioSource;
        [SerializeField] private AudioClip openSound, closeSound;

        private float _speed = 360f;
        private Vector3 _openingDirection;
        private Transform _doorFrame;

        private bool _doorInAction;
        private UnityEngine.AI.NavMeshObstacle _obstacle;

        /// <summary>
        /// With None this is always false. Less and More compare the current local y Euler angle
        /// with the recorded start angle; for example, start 90 and current 60 makes Less true.
        /// Euler angles read back in the 0–360 range, so an angle just below 0 reads close to 360.
        /// </summary>
        public bool InPositionToMotherClose {
            get {
                if (_doorPositionToMotherClose ==
                    DoorPositionToMotherClose.Less && transform.localEulerAngles.y < _doorStartAngle.y) {
                    return true;
                }

                if (_doorPositionToMotherClose ==
                    DoorPositionToMotherClose.More && transform.localEulerAngles.y > _doorStartAngle.y) {
                    return true;
                }

                return false;
            }
        }


        private void Start() {
            // The start angle is captured once here and every swing is computed from it, so the
            // door must be in its closed pose at Start.
            _doorStartAngle = transform.localEulerAngles;
            _audioSource = GetComponent<AudioSource>();
            _doorFrame = transform.parent;

            _obstacle = GetComponent<UnityEngine.AI.NavMeshObstacle>();
        }

        float progress = 0.0f;

        void Update() {
            if (_doorInAction) {
               
                // progress rises by deltaTime, so a full swing takes one second. MoveTowards stops
                // exactly at 1, so the equality check below ends the swing.
                progress = Mathf.MoveTowards(progress, 1, Time.deltaTime);

                transform.localRotation = Quaternion.Lerp(startAngle, destAngle,  progress);

                if (progress == 1.0f)
                {
                    _doorInAction = false;
                }
            }
        }

        /// <summary>
        /// Ignored while a swing is running. The door opens by +_doorOpeningDegree when the
        /// creature is on the positive-x side of the parent's world position, and by the negative
        /// amount otherwise.
        /// </summary>
        public virtual void OpenDoor(Vector3 creaturePosition) {
            if (_doorInAction) {
                return;
            }

            if (_obstacle != null) {
                // Carving makes the NavMesh treat the open door as an obstacle; closing turns
                // carving off again.
                _obstacle.carving = true;
            }

            if ((creaturePosition - _doorFrame.position).x > 0) {
                destAngle = Quaternion.Euler(_doorStartAngle + new Vector3(0, _doorOpeningDegree, 0));
                // Opening always starts from the start angle, not the current rotation, so a door
                // that is partly open snaps back to closed before it swings.
                startAngle = Quaternion.Euler(_doorStartAngle);

                _doorInAction = true;
                progress = 0.0f;
            }
            else {
                destAngle = Quaternion.Euler(_doorStartAngle + new Vector3(0, -_doorOpeningDegree, 0));
                startAngle = Quaternion.Euler(_doorStartAngle);

                _doorInAction = true;
                progress = 0.0f;
            }
            
            _audioSource.clip = openSound;
            _audioSource.Play();

            IsOpen = true;
            _doorInAction = true;
        }

        public void CloseDoor() {
            if (_doorInAction) {
                return;
            }

            if (_obstacle != null) {
                _obstacle.carving = false;
            }

            destAngle = Quaternion.Euler(_doorStartAngle);
            // Closing starts from the current rotation, so it works from either open side.
            startAngle = transform.localRotation;

            _doorInAction = true;
            progress = 0.0f;

            _audioSource.clip = closeSound;
            _audioSource.Play();

            IsOpen = false;
            _doorInAction = true;
        }

        /// <summary>
        /// Less and More choose which side of the start angle counts as the position for the mother
        /// to close the door; None turns the check off.
        /// </summary>
        public enum DoorPositionToMotherClose {
            None,
            Less,
            More
        }
    }
}
