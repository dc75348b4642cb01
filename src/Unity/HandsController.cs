/*
 * Holds at most one item for the player. Picking up moves the item to the hands layer and parent,
 * hides its hints and records its name under "inHands" in the global persist context. Dropping
 * clears that entry and the held item, and throwing pushes the item first and then drops it.
 */
using Controllers;
using Managers;
using UnityEngine;
using Zenject;

namespace Unity {
    /// <summary>
    /// Class for holding
    /// </summary>
    public class HandsController : MonoBehaviour {
        public ItemController Item { get; private set; }
        public bool HasItem => Item != null;

        [Inject(Id = "GlobalPersistManager")] private IPersistManager _globalPersistManager;

        public Transform trThrow;
        private int handsLayer = 8;
        private int dropLayer;

        public void DropItem() {
            // A held item is required; with empty hands, Item is null here.
            Item.SetLayer(dropLayer);
            Item.MoveItemToContainer();
            Item = null;
            _globalPersistManager.SetSceneContext("inHands", null);

        }

        public void ThrowItem() {
            // The item is reparented to trThrow and pushed with a force of 500 along the camera's
            // forward direction before the normal drop.
            Item.SetItemParent(trThrow);
            Item.Rigidbody.AddForce(Camera.main.transform.forward * 500);
            DropItem();
        }

        public void PickUpItem(ItemController item) {
            // Picking up with full hands throws an exception instead of swapping the items.
            if (HasItem) {
                throw new Boo.Lang.Runtime.RuntimeException($"Can not pick item - this item '{item}' is already in hands");
            }

            item.SetLayer(handsLayer);
            if (item.disableHint != null) {
                item.disableHint.isNeedToShow = false;
            }
            if (item.disableHintFR != null) {
                item.disableHintFR.DisableHintFor(item);
            }
            // The item's name is recorded before Item is set and the item is parented to the
            // hands.
            _globalPersistManager.SetSceneContext("inHands", item.Name);
            Item = item;
            Item.SetItemParent(this.transform);
        }
    }
}
