// Stand-in for Zenject's ProjectContext and SceneContext (Zenject is not served by any registry): a small working replacement.
using System.Collections.Generic;
using UnityEngine;

namespace Zenject
{
    /// <summary>
    /// The project context installs its bindings into one container the first time that container
    /// is asked for. Each scene context builds a child container from it, injects the scene's
    /// components and then ticks every bound ITickable each frame.
    /// </summary>
    [DefaultExecutionOrder(-10000)]
    public class ProjectContext : MonoBehaviour
    {
        static ProjectContext _instance;

        public List<MonoInstaller> monoInstallers = new List<MonoInstaller>();
        public List<ScriptableObjectInstaller> scriptableObjectInstallers = new List<ScriptableObjectInstaller>();

        DiContainer _container;

        public static ProjectContext Instance
        {
            get
            {
                if (_instance == null)
                    _instance = FindObjectOfType<ProjectContext>();
                return _instance;
            }
        }

        public DiContainer Container
        {
            get
            {
                EnsureInstalled();
                return _container;
            }
        }

        void Awake()
        {
            _instance = this;
        }

        public void EnsureInstalled()
        {
            if (_container != null)
                return;
            _container = new DiContainer();
            foreach (var installer in scriptableObjectInstallers)
                installer.Install(_container);
            foreach (var installer in monoInstallers)
                installer.Install(_container);
            _container.ResolveNonLazy();
        }
    }

    [DefaultExecutionOrder(-9000)]
    public class SceneContext : MonoBehaviour
    {
        public List<MonoInstaller> monoInstallers = new List<MonoInstaller>();

        public DiContainer Container { get; private set; }

        List<ITickable> _tickables = new List<ITickable>();

        void Awake()
        {
            var project = ProjectContext.Instance;
            Container = new DiContainer(project == null ? null : project.Container);
            foreach (var installer in monoInstallers)
                installer.Install(Container);
            var sceneObjects = new List<GameObject>(Engine.SceneObjects);
            foreach (var go in sceneObjects)
                foreach (var binding in go.GetComponents<ZenjectBinding>())
                    binding.BindInto(Container);
            foreach (var go in sceneObjects)
                foreach (var behaviour in go.GetComponents<MonoBehaviour>())
                    Container.Inject(behaviour);
            Container.ResolveNonLazy();
            _tickables = Container.ResolveAll<ITickable>();
        }

        void Update()
        {
            foreach (var tickable in _tickables)
                tickable.Tick();
        }
    }
}
