/*
 * Contract for state saved to and loaded from a dictionary under a name, with a first-load flag.
 */
using System.Collections.Generic;

namespace Controllers
{
    public interface IPersistController
    {
        string Name { get; }
        Dictionary<string, object> Save();
        void Load(Dictionary<string, object> dictionary, bool firstSceneLoad);
    }
}
