// Stand-in for the Zenject DI container (not served by any registry): a small working replacement.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Zenject
{
    /// <summary>
    /// Resolves types through bindings, looking from a container up through its parents. Each
    /// binding is served in one of three ways: as a bound instance, by a method, or by constructing
    /// a concrete type with resolved arguments and then injecting its marked members. Single
    /// bindings cache what they make, and a guard set turns a construction cycle into a
    /// ZenjectException.
    /// </summary>
    public class DiContainer
    {
        const BindingFlags MemberFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        readonly List<Binding> _bindings = new List<Binding>();
        readonly HashSet<Binding> _building = new HashSet<Binding>();

        public DiContainer ParentContainer { get; }

        public DiContainer() : this(null) { }

        public DiContainer(DiContainer parent)
        {
            ParentContainer = parent;
            BindInstance(this);
        }

        public BindingBuilder<T> Bind<T>()
        {
            var binding = new Binding(this, typeof(T));
            _bindings.Add(binding);
            return new BindingBuilder<T>(binding);
        }

        public BindingBuilder<T> BindInstance<T>(T instance)
        {
            return Bind<T>().FromInstance(instance);
        }

        internal void BindInstance(Type contract, object id, object instance)
        {
            _bindings.Add(new Binding(this, contract) { Id = id, Instance = instance, HasInstance = true, Single = true });
        }

        public T Resolve<T>() => (T)Resolve(typeof(T));

        public object Resolve(Type type) => ResolveId(type, null);

        public T ResolveId<T>(object id) => (T)ResolveId(typeof(T), id);

        public T TryResolveId<T>(object id) where T : class
        {
            var binding = Find(typeof(T), id);
            return binding == null ? null : (T)binding.Container.Get(binding);
        }

        public object ResolveId(Type type, object id)
        {
            var binding = Find(type, id);
            if (binding == null)
                throw new ZenjectException($"Unable to resolve '{type.FullName}'{(id == null ? "" : $" with ID '{id}'")}: no binding found.");
            return binding.Container.Get(binding);
        }

        public List<T> ResolveAll<T>()
        {
            var result = new List<T>();
            for (var c = this; c != null; c = c.ParentContainer)
                foreach (var b in c._bindings.Where(b => b.Contract == typeof(T)).ToList())
                    result.Add((T)c.Get(b));
            return result;
        }

        public void Inject(object target)
        {
            // Only fields and properties marked [Inject] are filled; Zenject also calls [Inject]
            // methods, which this stub never does.
            for (var type = target.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(MemberFlags))
                {
                    var attr = field.GetCustomAttribute<InjectAttribute>();
                    if (attr != null)
                        field.SetValue(target, ResolveMember(target, field.FieldType, attr.Id, field.Name));
                }
                foreach (var prop in type.GetProperties(MemberFlags))
                {
                    var attr = prop.GetCustomAttribute<InjectAttribute>();
                    if (attr == null)
                        continue;
                    if (prop.SetMethod == null)
                        throw new ZenjectException($"Property '{prop.Name}' of {Describe(target)} has [Inject] but no setter.");
                    prop.SetValue(target, ResolveMember(target, prop.PropertyType, attr.Id, prop.Name));
                }
            }
        }

        internal void ResolveNonLazy()
        {
            foreach (var binding in _bindings.Where(b => b.NonLazy).ToList())
                Get(binding);
        }

        object ResolveMember(object target, Type type, object id, string member)
        {
            try
            {
                return ResolveId(type, id);
            }
            catch (ZenjectException e)
            {
                throw new ZenjectException($"Unable to inject '{member}' of {Describe(target)}: {e.Message}", e);
            }
        }

        static string Describe(object target)
        {
            if (target is UnityEngine.Component component)
                return $"component {target.GetType().FullName} on GameObject '{component.gameObject.name}'";
            return $"object {target.GetType().FullName}";
        }

        Binding Find(Type type, object id)
        {
            // The newest matching binding in the nearest container wins, while Zenject's Resolve
            // throws when more than one binding matches.
            for (var c = this; c != null; c = c.ParentContainer)
                for (var i = c._bindings.Count - 1; i >= 0; i--)
                    if (c._bindings[i].Contract == type && Equals(c._bindings[i].Id, id))
                        return c._bindings[i];
            return null;
        }

        object Get(Binding binding)
        {
            if (binding.HasInstance)
                return binding.Instance;
            if (binding.Single && binding.Cached != null)
                return binding.Cached;
            if (binding.Method != null)
            {
                var made = binding.Method(new InjectContext(this));
                if (binding.Single)
                    binding.Cached = made;
                return made;
            }
            if (!_building.Add(binding))
                throw new ZenjectException($"Circular dependency while constructing '{binding.Concrete.FullName}'.");
            try
            {
                var instance = Construct(binding.Concrete);
                if (binding.Single)
                    binding.Cached = instance;
                Inject(instance);
                return instance;
            }
            finally
            {
                _building.Remove(binding);
            }
        }

        object Construct(Type type)
        {
            if (type.IsAbstract || type.IsInterface)
                throw new ZenjectException($"Cannot create '{type.FullName}': it is abstract or an interface; bind it To<> a concrete type.");
            if (typeof(UnityEngine.Object).IsAssignableFrom(type))
                throw new ZenjectException($"Cannot create '{type.FullName}' with new: bind an instance of it instead.");
            var ctors = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var ctor = ctors.FirstOrDefault(c => c.GetCustomAttribute<InjectAttribute>() != null)
                ?? ctors.FirstOrDefault(c => c.IsPublic && c.GetParameters().Length == 0);
            if (ctor == null)
            {
                var publicCtors = ctors.Where(c => c.IsPublic).ToArray();
                if (publicCtors.Length != 1)
                    throw new ZenjectException($"Cannot choose a constructor for '{type.FullName}'.");
                ctor = publicCtors[0];
            }
            var args = ctor.GetParameters().Select(p =>
            {
                try
                {
                    return ResolveId(p.ParameterType, p.GetCustomAttribute<InjectAttribute>()?.Id);
                }
                catch (ZenjectException e)
                {
                    throw new ZenjectException($"Unable to construct '{type.FullName}', parameter '{p.Name}': {e.Message}", e);
                }
            }).ToArray();
            return ctor.Invoke(args);
        }
    }

    internal class Binding
    {
        public readonly DiContainer Container;
        public readonly Type Contract;
        public Type Concrete;
        public object Id;
        public Func<InjectContext, object> Method;
        public object Instance;
        public bool HasInstance;
        public bool Single;
        public bool NonLazy;
        public object Cached;

        public Binding(DiContainer container, Type contract)
        {
            Container = container;
            Contract = contract;
            Concrete = contract;
        }
    }

    public class BindingBuilder<T>
    {
        readonly Binding _binding;

        internal BindingBuilder(Binding binding)
        {
            _binding = binding;
        }

        public BindingBuilder<T> WithId(object id)
        {
            _binding.Id = id;
            return this;
        }

        public BindingBuilder<TConcrete> To<TConcrete>() where TConcrete : T
        {
            _binding.Concrete = typeof(TConcrete);
            return new BindingBuilder<TConcrete>(_binding);
        }

        public BindingBuilder<T> FromMethod(Func<InjectContext, T> method)
        {
            _binding.Method = ctx => method(ctx);
            return this;
        }

        public BindingBuilder<T> FromInstance(T instance)
        {
            _binding.Instance = instance;
            _binding.HasInstance = true;
            return this;
        }

        public BindingBuilder<T> AsSingle()
        {
            _binding.Single = true;
            return this;
        }

        public BindingBuilder<T> AsTransient()
        {
            _binding.Single = false;
            return this;
        }

        public BindingBuilder<T> Lazy()
        {
            _binding.NonLazy = false;
            return this;
        }

        public BindingBuilder<T> NonLazy()
        {
            _binding.NonLazy = true;
            return this;
        }
    }
}
