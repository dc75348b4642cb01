/*
 * Marks a patrol point in the scene: it reports its own world position as the destination and the
 * floor set in the Inspector, and lets subclasses hook Awake through OnAwake.
 */
using Misc;
using UnityEngine;

namespace Controllers.PatrolPoint
{
    public class PatrolPointController : MonoBehaviour, IDestinationPoint
    {
        [SerializeField] private Location _location;

        public Location Location => _location;
        public Vector3 PointPosition => transform.position;

        private void Awake()
        {
            OnAwake();
        }

        protected virtual void OnAwake() { }

        public void EnableTrigger()
        {
            // Does nothing when the object has no Collider.
            var trigger = GetComponent<Collider>();
            if (trigger != null)
            {
                trigger.enabled = true;
            }
        }
    }
}
