using UnityEngine;

namespace Controllers
{
    /// <summary>
    /// The door the stepmother comes in through: it opens only on her entrance or from its own
    /// trigger, and DoorBtn never closes it.
    /// </summary>
    public class EnterenceController : Unity.DoorScript
    {
        public void OpenEnterance()
        {
            if (!IsOpen)
            {
                OpenDoor(Vector3.zero);
            }
        }
    }
}
