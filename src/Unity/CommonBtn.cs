/*
 * Base class for UI buttons: on Start it wires the Button component's click event to the virtual
 * OnClick, then runs OnStart, which by default registers the button with the injected
 * ButtonManager.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Managers;

namespace Unity
{
    public abstract class CommonBtn : MonoBehaviour
    {
		[Inject]
		private ButtonManager _buttonManager;
        private Button _button;
        public ButtonManager ButtonManager { get { return _buttonManager; } }


        private void Start()
		{
			_button = GetComponent<Button> ();
			_button.onClick.AddListener (OnClick);
			OnStart ();
		}

		public virtual void OnClick()
		{
		}

		public void Enable()
		{
			gameObject.SetActive (true);
            PostEnable();
        }

		public void Disable()
		{
			gameObject.SetActive (false);
		}

		protected virtual void OnStart()
		{
            // Overrides that skip base.OnStart must register the button themselves.
            _buttonManager.Add(this, false);
        }

        protected virtual void PostEnable() { }
    }
}
