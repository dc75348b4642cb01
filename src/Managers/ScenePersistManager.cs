/*
 * Stores persisted controller state for one scene. Create returns the instance held in the global
 * context under the active scene's name, making one if needed, so the same data outlives a reload
 * of that scene. Controllers register through Resolve, which loads their stored state. Save copies
 * each registered controller's data under its Name and then forgets the controllers.
 */
using System;
using System.Collections.Generic;
using Controllers;
using UnityEngine.SceneManagement;
using Zenject;

namespace Managers
{
    public class ScenePersistManager : IPersistManager
    {
        private string _sceneName;

        private Dictionary<string, object> _context;

        private HashSet<IPersistController> _persistControllers;

        /// <summary>
        /// Private, so instances come only from Create.
        /// </summary>
        private ScenePersistManager(string sceneName, Dictionary<string, object> context)
        {
            _sceneName = sceneName;
            _context = context;
            _persistControllers = new HashSet<IPersistController>();
        }

        public void DeletePersistController(IPersistController controller)
        {
            _persistControllers.Remove(controller);
        }

        public void Save()
        {
            foreach (IPersistController persistController in _persistControllers)
            {
                var data = persistController.Save();
                _context[persistController.Name] = data;
            }

            // After Save, a controller is saved again only if it calls Resolve again.
            _persistControllers.Clear();
        }

        public void Resolve(IPersistController controller)
        {
            if (_context.ContainsKey(controller.Name))
            {
                // The stored value must be a Dictionary<string, object>, or the cast throws.
                var persistData = (Dictionary<string, object>)_context[controller.Name];
                controller.Load(persistData, false);
            }

            _persistControllers.Add(controller);
            
            // Only a controller with no stored data is loaded as new.
            if (!_context.ContainsKey(controller.Name))
                controller.Load(new Dictionary<string, object>(), true);
        }

        public object GetSceneContext(string key)
        {
            // Returns the whole context, whatever the key.
            return _context;
        }

        public void SetSceneContext(string key, object dictionary)
        {
            throw new NotSupportedException();
        }

        public static ScenePersistManager Create(InjectContext context)
        {
            var activeSceneName = SceneManager.GetActiveScene().name;
            var globalPersistManager = context.Container.TryResolveId<IPersistManager>("GlobalPersistManager");
            // A missing entry, or one that is not a ScenePersistManager, leads to a fresh manager
            // stored under the scene name.
            var currentScene = globalPersistManager.GetSceneContext(activeSceneName) as ScenePersistManager;
            if (currentScene == null)
            {
                var sceneManager = new ScenePersistManager(activeSceneName, new Dictionary<string, object>());
                globalPersistManager.SetSceneContext(activeSceneName, sceneManager);
                return sceneManager;
            }

            return currentScene;
        }

        public void ResetContext()
        {
            _context.Clear();
            _persistControllers.Clear();
        }
    }
}
