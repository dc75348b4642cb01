/*
 * Breakable pot item. On its first collision with a Floor, FloorB or Grass surface it hides its
 * hint, moves the key item to where it broke, spawns the broken pot prefab and deactivates itself.
 */
using Controllers;
using Managers;
using UnityEngine;
using Zenject;

namespace Unity 
{
    public class PotController : ItemController
    {
        [SerializeField] private GameObject _crashedPot;
        [SerializeField] private ItemController _key;
        /// <summary>
        /// This flag stops a second broken pot from spawning if another collision arrives before
        /// deactivation.
        /// </summary>
        private bool _isCrashed = false;
        protected override void OnCollisionEnterEvent(Collision other)
        {
            base.OnCollisionEnterEvent(other);
            var tag = other.gameObject.tag;
            if ((tag == "Floor" || tag == "FloorB" || tag == "Grass")  && !_isCrashed)
            {
                if (disableHint != null)
                {
                    disableHint.isNeedToShow = false;
                }
                Debug.Log("Pot tag match " + tag );
                // The key is only moved to the pot's position; its active state is not changed
                // here.
                _key.transform.position = transform.position;
                Instantiate(_crashedPot,transform.position, Quaternion.Euler(0, 0, 0));
                _isCrashed = true;
                gameObject.SetActive(false);
            }
        }

    }
}
