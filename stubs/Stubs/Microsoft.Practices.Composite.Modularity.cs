// Stand-in for Prism 2's modularity (Microsoft.Practices.Composite.Modularity): modules, the module
// catalog (filled by InnerLoad, checked for unknown and circular dependencies), the configuration
// catalog and its app.config section, and the module start in dependency order through the container.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Linq;
using Microsoft.Practices.Composite.Logging;
using Microsoft.Practices.Unity;

namespace Microsoft.Practices.Composite.Modularity
{
    public partial interface IModule
    {
        /// <summary>
        /// Mirrors Prism 2's modularity. The catalog is filled once, validated and reordered so
        /// that dependencies come first. ModuleManager.Run then starts the modules marked available
        /// at start, with their dependencies, through ModuleInitializer, which resolves each module
        /// from the Unity container. Unlike Prism, this stub never loads a module assembly from its
        /// file, so a module's type must already be findable by name or in an assembly loaded in
        /// the current domain.
        /// </summary>
        void Initialize();
    }

    [AttributeUsage(AttributeTargets.Class)]
    public partial class ModuleAttribute : Attribute
    {
        public string ModuleName { get; set; }
        public bool OnDemand { get; set; }
    }

    public enum InitializationMode
    {
        WhenAvailable,
        OnDemand
    }

    /// <summary>
    /// Only two states exist here, where Prism 2's ModuleState also has intermediate loading and
    /// initializing states, so a module goes straight from NotStarted to Initialized.
    /// </summary>
    public enum ModuleState
    {
        NotStarted,
        Initialized
    }

    public partial class ModuleInfo
    {
        public ModuleInfo() : this(null, null) { }

        public ModuleInfo(string name, string type, params string[] dependsOn)
        {
            ModuleName = name;
            ModuleType = type;
            DependsOn = new Collection<string>();
            if (dependsOn != null)
                foreach (var dependency in dependsOn)
                    DependsOn.Add(dependency);
        }

        public string ModuleName { get; set; }
        public string ModuleType { get; set; }
        public Collection<string> DependsOn { get; set; }
        public InitializationMode InitializationMode { get; set; }
        public string Ref { get; set; }
        public ModuleState State { get; set; }
    }

    public partial class ModularityException : Exception
    {
        public ModularityException(string moduleName, string message) : this(moduleName, message, null) { }

        public ModularityException(string moduleName, string message, Exception innerException)
            : base(message, innerException)
        {
            ModuleName = moduleName;
        }

        public string ModuleName { get; private set; }
    }

    public partial interface IModuleCatalog
    {
        IEnumerable<ModuleInfo> Modules { get; }
        IEnumerable<ModuleInfo> GetDependentModules(ModuleInfo moduleInfo);
        IEnumerable<ModuleInfo> CompleteListWithDependencies(IEnumerable<ModuleInfo> modules);
        void Initialize();
        IModuleCatalog AddModule(ModuleInfo moduleInfo);
    }

    public partial class ModuleCatalog : IModuleCatalog
    {
        private readonly List<ModuleInfo> _modules = new List<ModuleInfo>();

        public bool IsLoaded { get; private set; }

        IEnumerable<ModuleInfo> IModuleCatalog.Modules
        {
            get { return _modules; }
        }

        public virtual IModuleCatalog AddModule(ModuleInfo moduleInfo)
        {
            _modules.Add(moduleInfo);
            return this;
        }

        public IModuleCatalog AddModule(string moduleName, string moduleType, params string[] dependsOn)
        {
            return AddModule(moduleName, moduleType, InitializationMode.WhenAvailable, dependsOn);
        }

        public IModuleCatalog AddModule(string moduleName, string moduleType, InitializationMode initializationMode, params string[] dependsOn)
        {
            return AddModule(moduleName, moduleType, null, initializationMode, dependsOn);
        }

        public IModuleCatalog AddModule(string moduleName, string moduleType, string refValue, InitializationMode initializationMode, params string[] dependsOn)
        {
            if (moduleName == null)
                throw new ArgumentNullException("moduleName");
            if (moduleType == null)
                throw new ArgumentNullException("moduleType");
            var moduleInfo = new ModuleInfo(moduleName, moduleType, dependsOn)
            {
                InitializationMode = initializationMode,
                Ref = refValue
            };
            return AddModule(moduleInfo);
        }

        /// <summary>Fills the catalog once.</summary>
        public void Load()
        {
            IsLoaded = true;
            InnerLoad();
        }

        protected virtual void InnerLoad()
        {
        }

        /// <summary>Loads the catalog if that has not happened yet, then checks it.</summary>
        public virtual void Initialize()
        {
            if (!IsLoaded)
                Load();
            Validate();
        }

        /// <summary>
        /// Module names are unique; every dependency names a module of the catalog; a module
        /// started when available depends on no module started on demand; there is no cycle.
        /// </summary>
        protected virtual void Validate()
        {
            // Every failed check in this stub throws a plain ModularityException, including the
            // cycle check in Sort, whereas Prism throws more specific subclasses for duplicate,
            // missing and cyclic modules.
            var duplicate = _modules.GroupBy(m => m.ModuleName).FirstOrDefault(g => g.Count() > 1);
            if (duplicate != null)
                throw new ModularityException(duplicate.Key, string.Format("A duplicated module with name {0} has been found.", duplicate.Key));

            foreach (var module in _modules)
            {
                foreach (var dependency in module.DependsOn)
                {
                    var found = _modules.FirstOrDefault(m => m.ModuleName == dependency);
                    if (found == null)
                        throw new ModularityException(module.ModuleName, string.Format("Module {0} depends on module {1}, which is not in the catalog.", module.ModuleName, dependency));
                    if (module.InitializationMode == InitializationMode.WhenAvailable && found.InitializationMode == InitializationMode.OnDemand)
                        throw new ModularityException(module.ModuleName, string.Format("Module {0} is loaded when available and depends on module {1}, which is loaded on demand.", module.ModuleName, dependency));
                }
            }
            var sorted = Sort(_modules);
            _modules.Clear();
            _modules.AddRange(sorted);
        }

        public virtual IEnumerable<ModuleInfo> GetDependentModules(ModuleInfo moduleInfo)
        {
            return _modules.Where(m => moduleInfo.DependsOn.Contains(m.ModuleName)).ToList();
        }

        public virtual IEnumerable<ModuleInfo> CompleteListWithDependencies(IEnumerable<ModuleInfo> modules)
        {
            var complete = new List<ModuleInfo>();
            var pending = new Queue<ModuleInfo>(modules);
            while (pending.Count > 0)
            {
                var module = pending.Dequeue();
                if (complete.Contains(module))
                    continue;
                complete.Add(module);
                foreach (var dependency in GetDependentModules(module))
                    pending.Enqueue(dependency);
            }
            return Sort(complete);
        }

        /// <summary>Orders modules so each follows the modules it depends on, keeping catalog order otherwise.</summary>
        protected List<ModuleInfo> Sort(IEnumerable<ModuleInfo> modules)
        {
            var sorted = new List<ModuleInfo>();
            var visiting = new HashSet<ModuleInfo>();
            Action<ModuleInfo> visit = null;
            visit = module =>
            {
                if (sorted.Contains(module))
                    return;
                if (!visiting.Add(module))
                    throw new ModularityException(module.ModuleName, string.Format("At least one cyclic dependency has been found in the module catalog, at module {0}.", module.ModuleName));
                foreach (var dependency in GetDependentModules(module))
                    visit(dependency);
                visiting.Remove(module);
                sorted.Add(module);
            };
            foreach (var module in modules)
                visit(module);
            return sorted;
        }
    }

    public partial interface IConfigurationStore
    {
        ModulesConfigurationSection RetrieveModuleConfigurationSection();
    }

    /// <summary>Reads the "modules" section of the program's configuration file; an empty one where it has none.</summary>
    public partial class ConfigurationStore : IConfigurationStore
    {
        public ModulesConfigurationSection RetrieveModuleConfigurationSection()
        {
            return ConfigurationManager.GetSection("modules") as ModulesConfigurationSection ?? new ModulesConfigurationSection();
        }
    }

    public partial class ModulesConfigurationSection : ConfigurationSection
    {
        [ConfigurationProperty("", IsDefaultCollection = true, IsKey = false)]
        public ModuleConfigurationElementCollection Modules
        {
            get { return (ModuleConfigurationElementCollection)base[""]; }
        }
    }

    [ConfigurationCollection(typeof(ModuleConfigurationElement))]
    public partial class ModuleConfigurationElementCollection : ConfigurationElementCollection
    {
        protected override string ElementName
        {
            get { return "module"; }
        }

        public override ConfigurationElementCollectionType CollectionType
        {
            get { return ConfigurationElementCollectionType.BasicMap; }
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new ModuleConfigurationElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((ModuleConfigurationElement)element).ModuleName;
        }
    }

    public partial class ModuleConfigurationElement : ConfigurationElement
    {
        /// <summary>
        /// This element reads no list of dependencies, unlike Prism's, so module dependencies
        /// cannot be declared in the configuration section with this stub.
        /// </summary>
        [ConfigurationProperty("assemblyFile", IsRequired = true)]
        public string AssemblyFile
        {
            get { return (string)base["assemblyFile"]; }
            set { base["assemblyFile"] = value; }
        }

        [ConfigurationProperty("moduleType", IsRequired = true)]
        public string ModuleType
        {
            get { return (string)base["moduleType"]; }
            set { base["moduleType"] = value; }
        }

        [ConfigurationProperty("moduleName", IsRequired = true)]
        public string ModuleName
        {
            get { return (string)base["moduleName"]; }
            set { base["moduleName"] = value; }
        }

        [ConfigurationProperty("startupLoaded", IsRequired = false, DefaultValue = true)]
        public bool StartupLoaded
        {
            get { return (bool)base["startupLoaded"]; }
            set { base["startupLoaded"] = value; }
        }
    }

    /// <summary>A catalog filled from the "modules" section of the configuration file.</summary>
    public partial class ConfigurationModuleCatalog : ModuleCatalog
    {
        public ConfigurationModuleCatalog()
        {
            Store = new ConfigurationStore();
        }

        public IConfigurationStore Store { get; set; }

        protected override void InnerLoad()
        {
            foreach (ModuleConfigurationElement element in Store.RetrieveModuleConfigurationSection().Modules)
            {
                // The assembly path is stored in Ref as given, and nothing here reads it again;
                // Prism turns it into a file URI that its type loader uses to load the assembly.
                AddModule(element.ModuleName, element.ModuleType, element.AssemblyFile,
                    element.StartupLoaded ? InitializationMode.WhenAvailable : InitializationMode.OnDemand);
            }
        }
    }

    public partial interface IModuleInitializer
    {
        void Initialize(ModuleInfo moduleInfo);
    }

    /// <summary>Builds a module through the container and calls its Initialize.</summary>
    public partial class ModuleInitializer : IModuleInitializer
    {
        private readonly IUnityContainer _container;
        private readonly ILoggerFacade _logger;

        public ModuleInitializer(IUnityContainer container, ILoggerFacade logger)
        {
            _container = container;
            _logger = logger;
        }

        public void Initialize(ModuleInfo moduleInfo)
        {
            try
            {
                var type = Type.GetType(moduleInfo.ModuleType, false)
                    ?? AppDomain.CurrentDomain.GetAssemblies()
                        .Select(a => a.GetType(moduleInfo.ModuleType.Split(',')[0].Trim(), false))
                        .FirstOrDefault(t => t != null);
                if (type == null)
                    throw new ModularityException(moduleInfo.ModuleName, string.Format("The type {0} of module {1} cannot be found.", moduleInfo.ModuleType, moduleInfo.ModuleName));
                var module = (IModule)_container.Resolve(type);
                module.Initialize();
                moduleInfo.State = ModuleState.Initialized;
            }
            catch (Exception e)
            {
                var message = string.Format("An exception occurred while initializing module '{0}'. {1}", moduleInfo.ModuleName, e.Message);
                if (_logger != null)
                    _logger.Log(message, Category.Exception, Priority.High);
                // Prism reports this failure through a ModuleInitializeException; this stub
                // rethrows a ModularityException unchanged and wraps any other exception in a new
                // one.
                throw e as ModularityException ?? new ModularityException(moduleInfo.ModuleName, message, e);
            }
        }
    }

    public partial interface IModuleManager
    {
        void Run();
        void LoadModule(string moduleName);
    }

    /// <summary>Starts the catalog's modules: those available at start at once, the others on demand.</summary>
    public partial class ModuleManager : IModuleManager
    {
        private readonly IModuleInitializer _initializer;
        private readonly IModuleCatalog _catalog;

        public ModuleManager(IModuleInitializer moduleInitializer, IModuleCatalog moduleCatalog)
        {
            _initializer = moduleInitializer;
            _catalog = moduleCatalog;
        }

        public void Run()
        {
            _catalog.Initialize();
            InitializeWithDependencies(_catalog.Modules.Where(m => m.InitializationMode == InitializationMode.WhenAvailable));
        }

        public void LoadModule(string moduleName)
        {
            var modules = _catalog.Modules.Where(m => m.ModuleName == moduleName).ToList();
            if (modules.Count != 1)
                throw new ModularityException(moduleName, string.Format("Module {0} was not found in the catalog.", moduleName));
            InitializeWithDependencies(modules);
        }

        private void InitializeWithDependencies(IEnumerable<ModuleInfo> modules)
        {
            foreach (var module in _catalog.CompleteListWithDependencies(modules.ToList()))
            {
                if (module.State != ModuleState.Initialized)
                    _initializer.Initialize(module);
            }
        }
    }
}
