/*
 * A pickable item that switches between a held and a loose state, persists its pose and
 * visibility, and reacts to landings. SetItemParent puts it in a hand: frozen, with trigger
 * colliders, rotated to _inHandRotation. MoveItemToContainer returns it to the world with physics
 * and arms the landing handling. On the first ground contact after that, the item plays a surface
 * clip and tells the stepmother where it fell, using a point snapped to the nav mesh. Load first
 * checks the global "inHands" context, so the item carried between scenes goes straight back into
 * the player's hands.
 */
using Misc;
using Unity;
using Zenject;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace Controllers
{
    public class ItemController : CommonItemController, IPersistController
    {
        
        public PatrolPoint.LastSawPlayerPointController _lastPlayerSawPoint;
		public Hint disableHint;
		public HintForRandom disableHintFR;

        [Inject(Id = "ScenePersistManager")]
        protected Managers.IPersistManager _scenePersistManager;

        [Inject(Id = "GlobalPersistManager")]
        private Managers.IPersistManager _globalPersistManager;

        [Inject]
        private AnimationController _animCon;

        [Inject]
        private StepmotherController _stepmotherController;

        /// <summary>
        /// Cached in Awake along with the audio source and the starting scale.
        /// </summary>
        public Rigidbody Rigidbody { get; private set; }
        public string Name => gameObject.name;

        [SerializeField]
        private Transform _itemsContainer;

        [SerializeField]
        private Vector3 _inHandRotation;

        /// <summary>
        /// Set only by MoveItemToContainer and cleared after the first ground contact. Items that
        /// were never dropped make no sound. A wall hit plays its clip but stays armed until a
        /// floor, stairs or grass hit.
        /// </summary>
        private bool _isCollisionEnabled = false;
        private AudioSource _audioSource;

        [SerializeField] private AudioClip wallSnd;
        [SerializeField] private AudioClip woodFloorSnd;
        [SerializeField] private AudioClip grassSnd;

        [SerializeField]
        private Collider[] _touchColliders;

        private bool _isInHand;

        /// <summary>
        /// Reapplied as local scale under each new parent in both the held and the loose state.
        /// </summary>
        private Vector3 _startScale;

        private void Awake()
        {
            Rigidbody = GetComponent<Rigidbody>();
            _audioSource = GetComponent<AudioSource>();
            _startScale = transform.localScale;

            // Registers with the scene persist manager in Awake, before any Start runs.
            _scenePersistManager.Resolve(this);
        }

        public Dictionary<string, object> Save()
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();

            dict.Add("position", transform.position);
            dict.Add("rotation", transform.rotation);
            // A held item is saved as disabled, so a reload does not leave a copy lying in the
            // world; the held one comes back through the "inHands" context.
            dict.Add("enabled", !_isInHand && gameObject.activeSelf);

            return dict;
        }

        public void Load(Dictionary<string, object> dictionary, bool firstSceneLoad)
        {
            var name = _globalPersistManager.GetSceneContext("inHands");
            // Matches on the GameObject name, so every item with the stored name is picked up.
            if (name != null && name.Equals(Name))
            {
                gameObject.SetActive(true);
                PlayerHands.PickUpItem(this);
                return;
            }
            
            if (!firstSceneLoad)
            {

                // Activation is applied both before and after the saved pose is restored.
                gameObject.SetActive((bool)dictionary["enabled"]);
                transform.position = (Vector3)dictionary["position"];
                transform.rotation = (Quaternion)dictionary["rotation"];
                gameObject.SetActive((bool)dictionary["enabled"]);
            }
        }

        public override void Execute()
        {
            ButtonManager.Enable(typeof(PickUpBtn));
        }

        public void SetLayer(int layer)
        {
            // By default GetComponentsInChildren skips inactive children. The layer is set on each
            // renderer's own GameObject.
            Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();

            foreach (var render in renderers)
                render.gameObject.layer = layer;
        }

        public void SetCollision(bool value)
        {
            // Turning collision off makes the touch colliders triggers, so a held item passes
            // through geometry.
            foreach (var el in _touchColliders)
                el.isTrigger = !value;
        }

        public void MoveItemToContainer()
        {
            _isCollisionEnabled = true;
            transform.parent = _itemsContainer;
            Rigidbody.constraints = RigidbodyConstraints.None;            
            transform.localScale = _startScale;
            SetCollision(true);
            _isInHand = false;
        }


        public void SetItemParent(Transform parent)
        {
            transform.parent = parent;
            transform.position = parent.position;
            // FreezeAll keeps physics from moving the item after it is snapped to the hand's
            // position.
            Rigidbody.constraints = RigidbodyConstraints.FreezeAll;
            SetCollision(false);
            _isInHand = true;
            transform.localRotation = Quaternion.Euler(_inHandRotation.x, _inHandRotation.y, _inHandRotation.z);
            transform.localScale = _startScale;
        }

        private void OnCollisionEnter(Collision other)
        {
            OnCollisionEnterEvent(other);
        }

        protected virtual void OnCollisionEnterEvent(Collision other)
        {
			string collisionTag = other.gameObject.tag;

			// isGround also counts Grass, so grass is heard by the stepmother but plays the grass
			// clip, not the wood one.
			bool isGround = collisionTag == "Floor" || collisionTag == "FloorB" || collisionTag == "Grass" || collisionTag == "Stairs";
			bool isWood = collisionTag == "Floor" || collisionTag == "FloorB" || collisionTag == "Stairs";
			bool isGrass = collisionTag == "Grass";
			bool isWall = collisionTag == "Wall";

			if (_audioSource && _isCollisionEnabled)
			{
				if (isWood)
				{
					// Falls back to the AnimationController's shared clip when this item has no
					// clip of its own assigned.
					_audioSource.clip = woodFloorSnd ? woodFloorSnd : _animCon.itemToWood;
					_audioSource.Play();
				}

				else if (isGrass)
				{
					_audioSource.clip = grassSnd ? grassSnd : _animCon.itemToGrass;
					_audioSource.Play();
				}

				else if (isWall)
				{
					_audioSource.clip = wallSnd ? wallSnd : _animCon.itemToWall;
					_audioSource.Play();
				}
			}

			// Non-short-circuit & on two bools gives the same result as &&.
			if (_isCollisionEnabled & isGround)
			{
                NavMeshHit sampleHit;
                // The hit point is raised by 0.5 and snapped to the nav mesh within 3.5 units on
                // all areas, so the stepmother is sent to a point she can walk to, or not at all.
                if (NavMesh.SamplePosition(this.transform.position+new Vector3(0, 0.5f, 0), out sampleHit, 3.5f, -1))
                    _stepmotherController.HearSomeThingAt(sampleHit.position);
                _isCollisionEnabled = false;
            }
        }

        public override string ToString()
        {
            return gameObject.name;
        }
    }
}
