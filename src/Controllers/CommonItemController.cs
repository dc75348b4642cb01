using UnityEngine;
using Zenject;

namespace Controllers
{
    /// <summary>
    /// Base of everything the player can walk up to; the player calls Execute when it enters the
    /// item's trigger.
    /// </summary>
    public class CommonItemController : MonoBehaviour
    {
        [Inject]
        private Unity.HandsController _playerHands;

        [Inject]
        private Managers.ButtonManager _buttonManager;

        protected Unity.HandsController PlayerHands => _playerHands;
        protected Managers.ButtonManager ButtonManager => _buttonManager;

        public virtual void Execute() { }
    }
}
