/*
 * Base class for scene objects that react when the player interacts with them; each subclass
 * defines what Interact does.
 */
using Controllers;

namespace Unity.ActionObjects {
    public abstract class ActionObject : CommonItemController {
        public abstract void Interact();

    }
}
