using UnityEngine;

namespace Controllers.Inputs
{
    /// <summary>
    /// Marks the pause panel that PauseBtn shows and hides.
    /// </summary>
    public class PausePanelController : MonoBehaviour
    {
    }
}
