/*
 * Button that toggles a sensitivity panel: each click closes the panel if it is active and opens
 * it otherwise, and the PostEnable hook closes it.
 */
using Unity;
using UnityEngine;

namespace Assets.Scripts.Controllers.Buttons
{
    public class ToolBtn : CommonBtn
    {
        [SerializeField] private PanelSensetivityController panelSensetivity;
        
        private void Awake()
        {
            // Throws in Awake when the panel was not assigned in the inspector, so a missing
            // reference is reported as soon as the object wakes.
            if (panelSensetivity == null)
            {
                throw new UnityException("Panel Sensetivity should be initialized");
            }
        }

        protected override void PostEnable()
        {
             panelSensetivity.Disable();
        }

        public override void OnClick()
        {
            if (panelSensetivity.IsActive)
            {
                panelSensetivity.Disable();
            }
            else
            {
                panelSensetivity.Enable();
            }
        }
    }
}
