/*
 * Turns its own GameObject on or off through Enable and Disable.
 */
using UnityEngine;

namespace Unity.ActionObjects {
    public class WireController : MonoBehaviour {
        public void Enable() {
            gameObject.SetActive(true);
        }

        public void Disable() {
            gameObject.SetActive(false);
        }
    }
}
