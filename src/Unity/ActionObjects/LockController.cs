/*
 * Lock that opens when the player interacts while holding the matching item. The lock becomes a
 * physics body and is tossed upward toward a random side with a random spin. The item then leaves
 * the hands, and the cage door is asked to check its locks again. Open state is persisted as the
 * rigidbody's kinematic flag and _isOpen is rebuilt from it on load. Save and Load are virtual.
 */
using Controllers;
using Managers;
using UnityEngine;
using Zenject;
using System.Collections.Generic;

namespace Unity.ActionObjects {
    public class LockController : ActionObject, IPersistController
    {
        [HideInInspector]
        public bool _isOpen = false;
        [Inject(Id  = "ScenePersistManager")]
        protected IPersistManager _scenePersistManager;
        [Inject]
        protected CageDoorController _cageDoorController;
        [SerializeField] protected ItemController _interactItem;
        public GameObject disableHintProj;
        private Rigidbody _lockRigidbody;

        public string Name => gameObject.name;


        private void Awake()
        {
            _lockRigidbody = GetComponent<Rigidbody>();
            _scenePersistManager.Resolve(this);

        }

        public virtual Dictionary<string, object> Save()
        {
            var dictionary = new Dictionary<string, object>();
            dictionary.Add("kinematic", _lockRigidbody.isKinematic);
            return dictionary;
        }

        public virtual void Load(Dictionary<string, object> dictionary, bool firstSceneLoad)
        {
            if (!firstSceneLoad)
            {
                _lockRigidbody.isKinematic = (bool)dictionary["kinematic"];
                // A lock that is no longer kinematic has already fallen, so it counts as open, and
                // its PlayOnDrop sound is switched off.
                _isOpen = !_lockRigidbody.isKinematic;
                if(_isOpen)
                {
                    GetComponent<PlayOnDrop>().makeSound = false;
                }
            }
        }

        public override void Interact()
        {


            if ((PlayerHands.Item == null) || !(PlayerHands.Item.name.Equals(_interactItem.name))) return;
            if (disableHintProj != null)
            {
                JackUtils.ControllActive(disableHintProj, false);
            }
            _isOpen = true;
            _lockRigidbody.isKinematic = false;
            // Example: (0, 1, ±1) normalizes to about (0, 0.707, ±0.707), and times 3 gives about
            // (0, 2.12, ±2.12), a speed of 3 upward and toward a random z side.
            Vector3 drop = new Vector3(0, 1, UnityEngine.Random.Range(0, 2) == 0 ? -1 : 1);
            drop = drop.normalized * 3;
            _lockRigidbody.velocity = drop;
            // Each axis spins at one full turn per second (2π rad/s), in a direction picked at
            // random for that axis.
            _lockRigidbody.angularVelocity = new Vector3(2 * Mathf.PI * (UnityEngine.Random.Range(0, 2) == 0 ? -1 : 1),
            2 * Mathf.PI * (UnityEngine.Random.Range(0, 2) == 0 ? -1 : 1),
            2 * Mathf.PI * (UnityEngine.Random.Range(0, 2) == 0 ? -1 : 1));
            PlayerHands.DropItem();
            // The door check runs last, after _isOpen is set and the item has been dropped.
            _cageDoorController.CheckForLocksOpening();
        }

    }
}
