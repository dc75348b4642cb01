/*
 * Covers saving, handling persist controllers through Resolve and DeletePersistController, and a
 * string-keyed scene context with a reset.
 */
using Controllers;

namespace Managers
{
    public interface IPersistManager
    {
        void Save();
        void Resolve(IPersistController controller);
        void DeletePersistController(IPersistController controller);
        object GetSceneContext(string key);
        void SetSceneContext(string key, object value);
        void ResetContext();
    }
}
