/*
 * Lock variant where the matching item cuts wires instead of dropping a physics lock. Interacting
 * swaps the intact wire object for the cut one, marks the lock open and asks the cage door to
 * check again. It persists which wire objects are active, and on load it takes _isOpen from
 * whether the cut wires are active.
 */
using Controllers;
using Managers;
using UnityEngine;
using Zenject;
using System.Collections.Generic;

namespace Unity.ActionObjects {
    /// <summary>
    /// Listing IPersistController again makes the interface map to the Save and Load declared here,
    /// not to the base virtual ones.
    /// </summary>
    public class WiresController : LockController, IPersistController {
        [SerializeField] private WireController _normalWires;
        [SerializeField] private WireController _cutedWires;

        public string Name => gameObject.name;


        /// <summary>
        /// This Awake replaces the base one, so _lockRigidbody is never fetched; nothing in this
        /// class reads it.
        /// </summary>
        private void Awake() {
            _scenePersistManager.Resolve(this);
        }

        public Dictionary<string, object> Save() {
            var dictionary = new Dictionary<string, object>();
            dictionary.Add("normal", _normalWires.gameObject.active);
            dictionary.Add("cuted", _cutedWires.gameObject.active);
            return dictionary;
        }

        public void Load(Dictionary<string, object> dictionary, bool firstSceneLoad) {
            if (!firstSceneLoad)
            {

                _normalWires.gameObject.SetActive((bool)dictionary["normal"]) ;
                _cutedWires.gameObject.SetActive((bool)dictionary["cuted"]);
                // The lock counts as open exactly when the cut wires are showing.
                _isOpen = _cutedWires.gameObject.active;
            }
        }

        public override void Interact() {


            if ((PlayerHands.Item == null) || !(PlayerHands.Item.name.Equals(_interactItem.name))) return;
            if (disableHintProj != null)
            {
                JackUtils.ControllActive(disableHintProj, false);
            }
            _isOpen = true;

            // Unlike the base lock, no physics, velocity or item drop is involved; the held item
            // stays in the hands.
            _cutedWires.Enable();
            _normalWires.Disable();

            _cageDoorController.CheckForLocksOpening();
        }

    }
}
