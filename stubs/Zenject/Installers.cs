// Stand-in for Zenject's MonoInstaller and ScriptableObjectInstaller (Zenject is not served by any registry): a small working replacement.
using UnityEngine;

namespace Zenject
{
    /// <summary>
    /// An installer fills the container a context passes to Install, which sets Container before it
    /// calls InstallBindings.
    /// </summary>
    public abstract class MonoInstallerBase : MonoBehaviour
    {
        protected DiContainer Container { get; private set; }

        public virtual void InstallBindings() { }

        internal void Install(DiContainer container)
        {
            Container = container;
            InstallBindings();
        }
    }

    public abstract class MonoInstaller : MonoInstallerBase { }

    public abstract class MonoInstaller<TDerived> : MonoInstaller where TDerived : MonoInstaller<TDerived> { }

    public abstract class ScriptableObjectInstallerBase : ScriptableObject
    {
        protected DiContainer Container { get; private set; }

        public virtual void InstallBindings() { }

        internal void Install(DiContainer container)
        {
            Container = container;
            InstallBindings();
        }
    }

    public abstract class ScriptableObjectInstaller : ScriptableObjectInstallerBase { }

    public abstract class ScriptableObjectInstaller<TDerived> : ScriptableObjectInstaller where TDerived : ScriptableObjectInstaller<TDerived> { }
}
