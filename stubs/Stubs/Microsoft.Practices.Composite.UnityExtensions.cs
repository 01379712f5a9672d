// Stand-in for Prism 2's Unity extensions (Microsoft.Practices.Composite.UnityExtensions): the
// container helper and the Unity bootstrapper's start sequence (logger, container, base
// registrations, module catalog, shell, modules).
using System;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Logging;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Composite.Presentation.Events;
using Microsoft.Practices.Unity;

namespace Microsoft.Practices.Composite.UnityExtensions
{
    public static partial class UnityContainerHelper
    {
        public static bool IsTypeRegistered(IUnityContainer container, Type type)
        {
            return container.IsRegistered(type, null);
        }

        /// <summary>The object the container gives for T, or default(T) where it gives none.</summary>
        public static T TryResolve<T>(IUnityContainer container)
        {
            try
            {
                return container.Resolve<T>();
            }
            catch (ResolutionFailedException)
            {
                return default(T);
            }
        }
    }

    /// <summary>
    /// Runs the start in Prism's order: logger, container, container configuration (the base
    /// services, each only where nothing is registered yet), module catalog, shell, modules.
    /// </summary>
    public abstract partial class UnityBootstrapper
    {
        private readonly ILoggerFacade _defaultLogger = new TextLogger();
        private bool _useDefaultConfiguration = true;

        public IUnityContainer Container { get; private set; }

        protected virtual ILoggerFacade LoggerFacade
        {
            get { return _defaultLogger; }
        }

        public void Run()
        {
            Run(true);
        }

        public void Run(bool useDefaultConfiguration)
        {
            _useDefaultConfiguration = useDefaultConfiguration;
            var logger = LoggerFacade;
            if (logger == null)
                throw new InvalidOperationException("The ILoggerFacade is required and cannot be null.");

            logger.Log("Creating Unity container", Category.Debug, Priority.Low);
            Container = CreateContainer();
            if (Container == null)
                throw new InvalidOperationException("The IUnityContainer is required and cannot be null.");

            logger.Log("Configuring container", Category.Debug, Priority.Low);
            ConfigureContainer();

            logger.Log("Creating shell", Category.Debug, Priority.Low);
            // The shell returned here is not used in this stub; Prism 2's bootstrapper, given a
            // non-null shell, sets the region manager on it and updates its regions.
            CreateShell();

            logger.Log("Initializing modules", Category.Debug, Priority.Low);
            InitializeModules();

            logger.Log("Bootstrapper sequence completed", Category.Debug, Priority.Low);
        }

        protected virtual IUnityContainer CreateContainer()
        {
            return new UnityContainer();
        }

        protected virtual void ConfigureContainer()
        {
            Container.RegisterInstance<ILoggerFacade>(LoggerFacade);
            var catalog = GetModuleCatalog();
            if (catalog != null)
                Container.RegisterInstance<IModuleCatalog>(catalog);

            if (_useDefaultConfiguration)
            {
                // This stub registers defaults for only these three services; Prism 2 also
                // registers the service locator, region adapter mappings, region manager, region
                // view registry and region behavior factory, and sets the service locator
                // provider.
                RegisterTypeIfMissing(typeof(IEventAggregator), typeof(EventAggregator), true);
                RegisterTypeIfMissing(typeof(IModuleInitializer), typeof(ModuleInitializer), true);
                RegisterTypeIfMissing(typeof(IModuleManager), typeof(ModuleManager), true);
            }
        }

        protected virtual IModuleCatalog GetModuleCatalog()
        {
            return new ModuleCatalog();
        }

        protected abstract object CreateShell();

        protected virtual void InitializeModules()
        {
            if (!Container.IsRegistered<IModuleManager>())
                throw new InvalidOperationException("The IModuleManager is required and cannot be null.");
            Container.Resolve<IModuleManager>().Run();
        }

        /// <summary>Registers the mapping only where the container has none for fromType yet.</summary>
        protected void RegisterTypeIfMissing(Type fromType, Type toType, bool registerAsSingleton)
        {
            if (Container.IsRegistered(fromType))
            {
                LoggerFacade.Log(string.Format("Type '{0}' was already registered by the application. Skipping...", fromType.Name), Category.Debug, Priority.Low);
            }
            else if (registerAsSingleton)
            {
                Container.RegisterType(fromType, toType, new ContainerControlledLifetimeManager());
            }
            else
            {
                Container.RegisterType(fromType, toType);
            }
        }
    }
}
