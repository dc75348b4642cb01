/*
 * Base for creature controllers: Zenject injects the model of type T, alongside a view-point
 * transform and a settable location.
 */
using Misc;
using UnityEngine;
using Zenject;

namespace Controllers
{
    public abstract class CreatureController<T> : MonoBehaviour, ICharacterLocation
    {
        [Inject] public T Model { get; private set; }

        [SerializeField] protected Transform _viewPoint;
        public Transform ViewPoint => _viewPoint;

        public Location Location { get; set; }
    }
}
