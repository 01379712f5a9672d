// Stand-in for the old Unity container contracts (Microsoft.Practices.Unity): the container
// interface, its lifetime managers and the generic helpers over it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Practices.Unity
{
    public partial interface IUnityContainer : IDisposable
    {
        IUnityContainer RegisterType(Type from, Type to, string name, LifetimeManager lifetimeManager);
        IUnityContainer RegisterInstance(Type type, string name, object instance, LifetimeManager lifetimeManager);
        object Resolve(Type type, string name, params ResolverOverride[] resolverOverrides);
        IEnumerable<object> ResolveAll(Type type, params ResolverOverride[] resolverOverrides);
        IUnityContainer CreateChildContainer();
    }

    public abstract partial class LifetimeManager
    {
    }

    public partial class ContainerControlledLifetimeManager : LifetimeManager
    {
    }

    public partial class ExternallyControlledLifetimeManager : LifetimeManager
    {
    }

    public abstract partial class ResolverOverride
    {
    }

    public static partial class UnityContainerExtensions
    {
        public static IUnityContainer RegisterType<TFrom, TTo>(this IUnityContainer container) where TTo : TFrom
        {
            return container.RegisterType(typeof(TFrom), typeof(TTo), null, null);
        }

        public static IUnityContainer RegisterType<TFrom, TTo>(this IUnityContainer container, LifetimeManager lifetimeManager) where TTo : TFrom
        {
            return container.RegisterType(typeof(TFrom), typeof(TTo), null, lifetimeManager);
        }

        public static IUnityContainer RegisterType<TFrom, TTo>(this IUnityContainer container, string name) where TTo : TFrom
        {
            return container.RegisterType(typeof(TFrom), typeof(TTo), name, null);
        }

        public static IUnityContainer RegisterType<TFrom, TTo>(this IUnityContainer container, string name, LifetimeManager lifetimeManager) where TTo : TFrom
        {
            return container.RegisterType(typeof(TFrom), typeof(TTo), name, lifetimeManager);
        }

        public static IUnityContainer RegisterType<T>(this IUnityContainer container, LifetimeManager lifetimeManager)
        {
            return container.RegisterType(typeof(T), typeof(T), null, lifetimeManager);
        }

        public static IUnityContainer RegisterInstance<TInterface>(this IUnityContainer container, TInterface instance)
        {
            return container.RegisterInstance(typeof(TInterface), null, instance, new ContainerControlledLifetimeManager());
        }

        public static IUnityContainer RegisterInstance<TInterface>(this IUnityContainer container, TInterface instance, LifetimeManager lifetimeManager)
        {
            return container.RegisterInstance(typeof(TInterface), null, instance, lifetimeManager);
        }

        public static IUnityContainer RegisterInstance<TInterface>(this IUnityContainer container, string name, TInterface instance, LifetimeManager lifetimeManager)
        {
            return container.RegisterInstance(typeof(TInterface), name, instance, lifetimeManager);
        }

        public static T Resolve<T>(this IUnityContainer container, params ResolverOverride[] overrides)
        {
            return (T)container.Resolve(typeof(T), null, overrides);
        }

        public static T Resolve<T>(this IUnityContainer container, string name, params ResolverOverride[] overrides)
        {
            return (T)container.Resolve(typeof(T), name, overrides);
        }

        public static object Resolve(this IUnityContainer container, Type type, params ResolverOverride[] overrides)
        {
            return container.Resolve(type, null, overrides);
        }

        public static IEnumerable<T> ResolveAll<T>(this IUnityContainer container, params ResolverOverride[] overrides)
        {
            return container.ResolveAll(typeof(T), overrides).Cast<T>();
        }

        /// <summary>The registered T, or default(T) where resolving fails.</summary>
        public static T TryResolve<T>(this IUnityContainer container)
        {
            try
            {
                return (T)container.Resolve(typeof(T), null);
            }
            catch (Exception)
            {
                return default(T);
            }
        }
    }
}
