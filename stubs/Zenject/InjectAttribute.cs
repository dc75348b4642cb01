// Stand-in for Zenject's [Inject] attribute (Zenject is not served by any registry): a small working replacement.
using System;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Constructor | AttributeTargets.Parameter)]
    public class InjectAttribute : Attribute
    {
        public object Id { get; set; }
    }

    public class ZenjectException : Exception
    {
        public ZenjectException(string message) : base(message) { }
        public ZenjectException(string message, Exception inner) : base(message, inner) { }
    }

    public class InjectContext
    {
        public DiContainer Container { get; }

        internal InjectContext(DiContainer container)
        {
            Container = container;
        }
    }

    public interface ITickable
    {
        void Tick();
    }
}
