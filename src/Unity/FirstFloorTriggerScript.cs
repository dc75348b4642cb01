/*
 * Trigger volume that marks any character with an ICharacterLocation as on the first floor when it
 * leaves the volume, and logs the change.
 */
using Misc;
using UnityEngine;

namespace Unity {
    public class FirstFloorTriggerScript : MonoBehaviour {
        void OnTriggerExit(Collider other) {
            ICharacterLocation character = other.GetComponent<ICharacterLocation>();

            if (character != null) {
                character.Location = global::Misc.Location.FirstFloor;
                Debug.Log($"{other.gameObject} first");
            }
        }
    }
}
