// Stand-in for the old Unity container (Microsoft.Practices.Unity): a small working container with
// the members the program calls. Register and resolve by type and name, constructor injection
// ([InjectionConstructor] or the greediest constructor), [Dependency] property injection,
// container-controlled (shared), externally controlled (weakly held) and transient lifetimes,
// child containers that fall back to their parent.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Microsoft.Practices.Unity
{
    public partial interface IUnityContainer : IDisposable
    {
        IUnityContainer Parent { get; }
        IUnityContainer RegisterType(Type from, Type to, string name, LifetimeManager lifetimeManager, params InjectionMember[] injectionMembers);
        IUnityContainer RegisterInstance(Type t, string name, object instance, LifetimeManager lifetime);
        object Resolve(Type t, string name, params ResolverOverride[] resolverOverrides);
        IEnumerable<object> ResolveAll(Type t, params ResolverOverride[] resolverOverrides);
        bool IsRegistered(Type t, string name);
        IUnityContainer CreateChildContainer();
    }

    /// <summary>Holds the object a registration hands out, or nothing.</summary>
    public abstract partial class LifetimeManager
    {
        public abstract object GetValue();
        public abstract void SetValue(object newValue);
        public virtual void RemoveValue() { }
    }

    /// <summary>A new object on every resolve.</summary>
    public partial class TransientLifetimeManager : LifetimeManager
    {
        public override object GetValue() { return null; }
        public override void SetValue(object newValue) { }
    }

    /// <summary>One shared object for the life of the container.</summary>
    public partial class ContainerControlledLifetimeManager : LifetimeManager
    {
        private object _value;
        public override object GetValue() { return _value; }
        public override void SetValue(object newValue) { _value = newValue; }
        public override void RemoveValue()
        {
            var disposable = _value as IDisposable;
            _value = null;
            if (disposable != null)
                disposable.Dispose();
        }
    }

    /// <summary>One shared object that the container holds only weakly; its owner controls its life.</summary>
    public partial class ExternallyControlledLifetimeManager : LifetimeManager
    {
        private WeakReference _value = new WeakReference(null);
        public override object GetValue() { return _value.Target; }
        public override void SetValue(object newValue) { _value = new WeakReference(newValue); }
    }

    public abstract partial class InjectionMember { }

    public abstract partial class ResolverOverride { }

    [AttributeUsage(AttributeTargets.Constructor)]
    public partial class InjectionConstructorAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter)]
    public partial class DependencyAttribute : Attribute
    {
        public DependencyAttribute() { }
        public DependencyAttribute(string name) { Name = name; }
        public string Name { get; private set; }
    }

    public partial class ResolutionFailedException : Exception
    {
        public ResolutionFailedException(Type typeRequested, string nameRequested, string message, Exception innerException)
            : base(string.Format("Resolution of the dependency failed, type = \"{0}\", name = \"{1}\". {2}",
                typeRequested, nameRequested ?? "(none)", message), innerException)
        {
            TypeRequested = typeRequested == null ? null : typeRequested.FullName;
            NameRequested = nameRequested;
        }

        public string TypeRequested { get; private set; }
        public string NameRequested { get; private set; }
    }

    /// <summary>
    /// A registration maps a type and name to the type that is built; a lifetime manager, when one is
    /// given, belongs to the built type and name, so two mappings to one type share its object.
    /// </summary>
    public partial class UnityContainer : IUnityContainer
    {
        private readonly UnityContainer _parent;
        private readonly Dictionary<Tuple<Type, string>, Type> _mappings = new Dictionary<Tuple<Type, string>, Type>();
        private readonly Dictionary<Tuple<Type, string>, LifetimeManager> _lifetimes = new Dictionary<Tuple<Type, string>, LifetimeManager>();
        private readonly object _lock = new object();

        public UnityContainer() : this(null) { }

        private UnityContainer(UnityContainer parent)
        {
            _parent = parent;
        }

        public IUnityContainer Parent { get { return _parent; } }

        /// <summary>
        /// The injection members are ignored in this stub. Unity applies them, so an
        /// InjectionConstructor, InjectionProperty or InjectionMethod passed here takes effect in
        /// Unity but not here.
        /// </summary>
        public IUnityContainer RegisterType(Type from, Type to, string name, LifetimeManager lifetimeManager, params InjectionMember[] injectionMembers)
        {
            if (to == null)
                throw new ArgumentNullException("to");
            lock (_lock)
            {
                _mappings[Key(from ?? to, name)] = to;
                if (lifetimeManager != null)
                    _lifetimes[Key(to, name)] = lifetimeManager;
            }
            return this;
        }

        public IUnityContainer RegisterInstance(Type t, string name, object instance, LifetimeManager lifetime)
        {
            if (instance == null)
                throw new ArgumentNullException("instance");
            var manager = lifetime ?? new ContainerControlledLifetimeManager();
            manager.SetValue(instance);
            lock (_lock)
            {
                _mappings[Key(t, name)] = t;
                _lifetimes[Key(t, name)] = manager;
            }
            return this;
        }

        /// <summary>
        /// The resolver overrides are ignored in this stub. Unity uses them to replace, for this
        /// one resolve, the values it would otherwise inject.
        /// </summary>
        public object Resolve(Type t, string name, params ResolverOverride[] resolverOverrides)
        {
            if (t == null)
                throw new ArgumentNullException("t");
            try
            {
                return ResolveCore(t, name);
            }
            catch (ResolutionFailedException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new ResolutionFailedException(t, name, e.Message, e);
            }
        }

        /// <summary>
        /// The resolver overrides are ignored here too, unlike Unity.
        /// </summary>
        public IEnumerable<object> ResolveAll(Type t, params ResolverOverride[] resolverOverrides)
        {
            var names = new List<string>();
            for (var c = this; c != null; c = c._parent)
            {
                lock (c._lock)
                {
                    names.AddRange(c._mappings.Keys.Where(k => k.Item1 == t && k.Item2 != null && !names.Contains(k.Item2)).Select(k => k.Item2).ToList());
                }
            }
            return names.Select(n => Resolve(t, n)).ToList();
        }

        public bool IsRegistered(Type t, string name)
        {
            return FindMapping(t, name) != null;
        }

        public IUnityContainer CreateChildContainer()
        {
            return new UnityContainer(this);
        }

        public void Dispose()
        {
            List<LifetimeManager> lifetimes;
            lock (_lock)
            {
                lifetimes = _lifetimes.Values.ToList();
                _lifetimes.Clear();
                _mappings.Clear();
            }
            foreach (var lifetime in lifetimes)
                lifetime.RemoveValue();
        }

        private static Tuple<Type, string> Key(Type t, string name)
        {
            return Tuple.Create(t, string.IsNullOrEmpty(name) ? null : name);
        }

        private Type FindMapping(Type t, string name)
        {
            var key = Key(t, name);
            for (var c = this; c != null; c = c._parent)
            {
                lock (c._lock)
                {
                    Type to;
                    if (c._mappings.TryGetValue(key, out to))
                        return to;
                }
            }
            return null;
        }

        private LifetimeManager FindLifetime(Type t, string name)
        {
            var key = Key(t, name);
            for (var c = this; c != null; c = c._parent)
            {
                lock (c._lock)
                {
                    LifetimeManager lifetime;
                    if (c._lifetimes.TryGetValue(key, out lifetime))
                        return lifetime;
                }
            }
            return null;
        }

        private object ResolveCore(Type t, string name)
        {
            if (t == typeof(IUnityContainer) || t == typeof(UnityContainer))
                return this;

            // Only exact type keys match here. Unity also maps a closed generic type through an
            // open generic registration such as IList<> to List<>. In this stub IList<int> finds
            // no mapping, so the code tries to build the interface itself and throws.
            var built = FindMapping(t, name) ?? t;
            var lifetime = FindLifetime(built, name);
            if (lifetime == null)
                return BuildUp(built);

            lock (lifetime)
            {
                var existing = lifetime.GetValue();
                if (existing != null)
                    return existing;
                var instance = BuildUp(built);
                lifetime.SetValue(instance);
                return instance;
            }
        }

        private object BuildUp(Type t)
        {
            if (t.IsInterface || t.IsAbstract || t.IsPrimitive || t == typeof(string) || t.ContainsGenericParameters)
                throw new ResolutionFailedException(t, null, "The type cannot be constructed; it has no registration.", null);

            var constructors = t.GetConstructors();
            // If several public constructors tie for the most parameters, this stub takes
            // whichever one the ordering puts first. Unity throws instead, because it cannot
            // choose between them.
            var constructor = constructors.FirstOrDefault(c => c.IsDefined(typeof(InjectionConstructorAttribute), false))
                ?? constructors.OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
            object instance;
            if (constructor == null)
            {
                if (!t.IsValueType)
                    throw new ResolutionFailedException(t, null, "The type has no public constructor.", null);
                instance = Activator.CreateInstance(t);
            }
            else
            {
                var arguments = constructor.GetParameters().Select(p =>
                {
                    var dependency = (DependencyAttribute)p.GetCustomAttributes(typeof(DependencyAttribute), false).FirstOrDefault();
                    return ResolveCore(p.ParameterType, dependency == null ? null : dependency.Name);
                }).ToArray();
                try
                {
                    instance = constructor.Invoke(arguments);
                }
                catch (TargetInvocationException e)
                {
                    throw new ResolutionFailedException(t, null, e.InnerException.Message, e.InnerException);
                }
            }

            foreach (var property in t.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                var dependency = (DependencyAttribute)property.GetCustomAttributes(typeof(DependencyAttribute), true).FirstOrDefault();
                if (dependency != null && property.CanWrite && property.GetIndexParameters().Length == 0)
                    property.SetValue(instance, ResolveCore(property.PropertyType, dependency.Name), null);
            }
            return instance;
        }
    }

    /// <summary>The generic and shorter forms of the container's calls.</summary>
    public static partial class UnityContainerExtensions
    {
        /// <summary>The object the container gives for T, or default(T) where it gives none.</summary>
        public static T TryResolve<T>(this IUnityContainer container)
        {
            return Microsoft.Practices.Composite.UnityExtensions.UnityContainerHelper.TryResolve<T>(container);
        }

        public static IUnityContainer RegisterType<TFrom, TTo>(this IUnityContainer container, params InjectionMember[] injectionMembers) where TTo : TFrom
        {
            return container.RegisterType(typeof(TFrom), typeof(TTo), null, null, injectionMembers);
        }

        public static IUnityContainer RegisterType<TFrom, TTo>(this IUnityContainer container, LifetimeManager lifetimeManager, params InjectionMember[] injectionMembers) where TTo : TFrom
        {
            return container.RegisterType(typeof(TFrom), typeof(TTo), null, lifetimeManager, injectionMembers);
        }

        public static IUnityContainer RegisterType<TFrom, TTo>(this IUnityContainer container, string name, params InjectionMember[] injectionMembers) where TTo : TFrom
        {
            return container.RegisterType(typeof(TFrom), typeof(TTo), name, null, injectionMembers);
        }

        public static IUnityContainer RegisterType<TFrom, TTo>(this IUnityContainer container, string name, LifetimeManager lifetimeManager, params InjectionMember[] injectionMembers) where TTo : TFrom
        {
            return container.RegisterType(typeof(TFrom), typeof(TTo), name, lifetimeManager, injectionMembers);
        }

        public static IUnityContainer RegisterType<T>(this IUnityContainer container, LifetimeManager lifetimeManager, params InjectionMember[] injectionMembers)
        {
            return container.RegisterType(null, typeof(T), null, lifetimeManager, injectionMembers);
        }

        public static IUnityContainer RegisterType(this IUnityContainer container, Type t, LifetimeManager lifetimeManager, params InjectionMember[] injectionMembers)
        {
            return container.RegisterType(null, t, null, lifetimeManager, injectionMembers);
        }

        public static IUnityContainer RegisterType(this IUnityContainer container, Type from, Type to, params InjectionMember[] injectionMembers)
        {
            return container.RegisterType(from, to, null, null, injectionMembers);
        }

        public static IUnityContainer RegisterType(this IUnityContainer container, Type from, Type to, LifetimeManager lifetimeManager, params InjectionMember[] injectionMembers)
        {
            return container.RegisterType(from, to, null, lifetimeManager, injectionMembers);
        }

        public static IUnityContainer RegisterType(this IUnityContainer container, Type from, Type to, string name, params InjectionMember[] injectionMembers)
        {
            return container.RegisterType(from, to, name, null, injectionMembers);
        }

        public static IUnityContainer RegisterInstance<TInterface>(this IUnityContainer container, TInterface instance)
        {
            return container.RegisterInstance(typeof(TInterface), null, instance, null);
        }

        public static IUnityContainer RegisterInstance<TInterface>(this IUnityContainer container, TInterface instance, LifetimeManager lifetimeManager)
        {
            return container.RegisterInstance(typeof(TInterface), null, instance, lifetimeManager);
        }

        public static IUnityContainer RegisterInstance<TInterface>(this IUnityContainer container, string name, TInterface instance)
        {
            return container.RegisterInstance(typeof(TInterface), name, instance, null);
        }

        public static IUnityContainer RegisterInstance<TInterface>(this IUnityContainer container, string name, TInterface instance, LifetimeManager lifetimeManager)
        {
            return container.RegisterInstance(typeof(TInterface), name, instance, lifetimeManager);
        }

        public static IUnityContainer RegisterInstance(this IUnityContainer container, Type t, object instance)
        {
            return container.RegisterInstance(t, null, instance, null);
        }

        public static IUnityContainer RegisterInstance(this IUnityContainer container, Type t, string name, object instance)
        {
            return container.RegisterInstance(t, name, instance, null);
        }

        public static T Resolve<T>(this IUnityContainer container, params ResolverOverride[] overrides)
        {
            return (T)container.Resolve(typeof(T), null, overrides);
        }

        public static T Resolve<T>(this IUnityContainer container, string name, params ResolverOverride[] overrides)
        {
            return (T)container.Resolve(typeof(T), name, overrides);
        }

        public static object Resolve(this IUnityContainer container, Type t, params ResolverOverride[] overrides)
        {
            return container.Resolve(t, null, overrides);
        }

        public static IEnumerable<T> ResolveAll<T>(this IUnityContainer container, params ResolverOverride[] resolverOverrides)
        {
            return container.ResolveAll(typeof(T), resolverOverrides).Cast<T>();
        }

        public static bool IsRegistered<T>(this IUnityContainer container)
        {
            return container.IsRegistered(typeof(T), null);
        }

        public static bool IsRegistered<T>(this IUnityContainer container, string nameToCheck)
        {
            return container.IsRegistered(typeof(T), nameToCheck);
        }

        public static bool IsRegistered(this IUnityContainer container, Type typeToCheck)
        {
            return container.IsRegistered(typeToCheck, null);
        }
    }
}
