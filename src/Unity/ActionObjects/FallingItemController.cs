/*
 * Object that is released to fall under physics when the player interacts while holding the
 * matching item, which then leaves the hands. Its only persisted state is whether its rigidbody is
 * kinematic. That flag is saved and restored through the scene persist manager, which the object
 * registers with in Awake.
 */
using Controllers;
using Managers;
using UnityEngine;
using Zenject;
using System.Collections.Generic;

namespace Unity.ActionObjects {
    public class FallingItemController : ActionObject, IPersistController {
        [Inject (Id= "ScenePersistManager")]
        private IPersistManager _scenePersistManager;
        [SerializeField] private ItemController _interactItem;
        public Hint disableHint;
        private Rigidbody _panelRigidbody;

        public string Name => gameObject.name;


        private void Awake() {
            // The rigidbody is cached before the object registers, because Save and Load both read
            // it.
            _panelRigidbody = GetComponent<Rigidbody>();
            _scenePersistManager.Resolve(this);

        }

        public Dictionary<string, object> Save() {
            var dictionary = new Dictionary<string, object>();
            dictionary.Add("kinematic", _panelRigidbody.isKinematic);
            return dictionary;
        }

        public void Load(Dictionary<string, object> dictionary, bool firstSceneLoad) {
            // On the first load of a scene the rigidbody keeps its Inspector setting. Later loads
            // restore the saved flag, and a missing "kinematic" key throws.
            if (!firstSceneLoad) {
                _panelRigidbody.isKinematic = (bool)dictionary["kinematic"] ;
            }
        }

        public override void Interact() {


            // Items are matched by GameObject name, so any held item with the same name as
            // _interactItem qualifies.
            if ((PlayerHands.Item == null) || !(PlayerHands.Item.name.Equals(_interactItem.name))) return;
            if (disableHint != null)
            {
                disableHint.isNeedToShow = false;
            }

            // Turning off kinematic hands the object to the physics engine, so it starts to fall.
            _panelRigidbody.isKinematic = false;
            PlayerHands.DropItem();
        }

    }
}
