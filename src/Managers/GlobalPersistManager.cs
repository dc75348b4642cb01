/*
 * Key-value store for per-scene context, shared by all instances through a static dictionary. Get
 * returns null for a missing key and Set overwrites; the save and controller methods throw
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using Controllers;

namespace Managers
{
    public class GlobalPersistManager : IPersistManager
    {
        private static Dictionary<string, object> _context;
        
        private HashSet<IPersistController> _persistControllers;
        
        public GlobalPersistManager()
        {
            // Reassigns the static field, so constructing a second manager drops all context
            // stored through the first.
            _context = new Dictionary<string, object>();
            _persistControllers = new HashSet<IPersistController>();
        }

        public void Save()
        {
            throw new NotSupportedException();
        }

        public void Resolve(IPersistController controller)
        {
            throw new NotSupportedException();
        }

        public void DeletePersistController(IPersistController controller)
        {
            throw new NotSupportedException();
        }

        public object GetSceneContext(string key)
        {
            return _context.TryGetValue(key, out var value) ? value : null;
        }

        public void SetSceneContext(string key, object value)
        {
            _context[key] = value;
        }
        
        public void ResetContext()
        {
            _context.Clear();
            _persistControllers.Clear();
        }
    }
}
