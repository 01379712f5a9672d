/*
 * Finds plot-manager types in wizard plugin assemblies and creates them through a Unity container.
 * The first call to any Resolve method runs EnsureDictionaryInitialized. That call scans a
 * "WpfPlotWizards" folder under SystemEnvironment.CommonXeq once. From each assembly's first
 * exported IModule type it reads the first attribute and fills two static maps from lookup key to
 * assembly-qualified type name. Each Resolve method turns the stored name into a Type by loading
 * the assembly from that same folder. It caches the Type per key and asks the container for an
 * instance. RibbonPlotResolver forwards to the three static extension methods using the container
 * it was built with.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using BelneLia.LanroVex.Infrastructure;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Unity;

namespace BelneLia.LanroVex
{
     public static class PlotWizardsManager
    {
        /// <summary>
        /// Set by PreloadModules only when the folder exists. If the folder is missing, both name
        /// maps stay empty, so the Resolve methods return null before GetType ever reads this
        /// field.
        /// </summary>
        private static string _wizardFolder;
        /// <summary>
        /// Set before the scan starts, so the folder is scanned at most once per process, even if
        /// the scan finds nothing or throws.
        /// </summary>
        private static bool _initialized;
        /// <summary>
        /// Key is the string passed as the first constructor argument of
        /// RibbonAdhocPlotMgrAttribute. The value is the assembly-qualified name of the Type passed
        /// as the second argument. ResolveAdhocPlotMgr and ResolveAdsAdhocPlotMgr both read this
        /// map.
        /// </summary>
        private static readonly Dictionary<string, string> _adhocPlotMgrs = new Dictionary<string, string>();
        private static readonly Dictionary<string, string> _plotWizardMgrs = new Dictionary<string, string>();
        /// <summary>
        /// Filled lazily, one key at a time, so each assembly-qualified name is converted to a Type
        /// at most once per key.
        /// </summary>
        private static readonly Dictionary<string, Type> _adhocPlotMgrTypes = new Dictionary<string, Type>();
        private static readonly Dictionary<string, Type> _plotWizardMgrTypes = new Dictionary<string, Type>();

        /// <summary>
        /// Throws ArgumentException for a null or empty folder. Returns with the maps untouched if
        /// the folder does not exist. Otherwise it clears both name maps before refilling them.
        /// </summary>
        private static void PreloadModules(string wizardModulesFolder, string searchPattern = null)
        {
            if (string.IsNullOrEmpty(wizardModulesFolder))
                throw new ArgumentException("Parameter wizardModulesFolder cannot be null or empty.");            
            if (!Directory.Exists(wizardModulesFolder))
                return;
            _wizardFolder = wizardModulesFolder;
            _adhocPlotMgrs.Clear();
            _plotWizardMgrs.Clear();
            var moduleInterface = typeof(IModule);
            // Only the top directory is searched. With the "Wpf*.dll" pattern passed by
            // EnsureDictionaryInitialized, DLLs in subfolders are not considered.
            var files = Directory.GetFiles(wizardModulesFolder, searchPattern, SearchOption.TopDirectoryOnly);
            foreach (var file in files)
            {
                // The helper assembly is excluded by file-name suffix before any load is
                // attempted.
                if (file.EndsWith("WpfPlotWizardsHelper.dll"))
                    continue;
                Assembly asm = null;
                try
                {
                    // Any load failure leaves asm null, and the file is skipped by the check
                    // below.
                    asm = Assembly.LoadFrom(file);
                }
                catch (Exception)
                {
                    // ignored
                }
                if (asm == null)
                    continue;

                Type[] exportedTypes = null;
                try
                {
                    // Assemblies whose exported types cannot be loaded are skipped silently.
                    exportedTypes = asm.GetExportedTypes();
                }
                catch (Exception)
                {
                    // ignored
                }
                if (exportedTypes == null)
                    continue;

                // The break statements below end the scan of an assembly at its first IModule
                // type, whether or not that type carries a recognized attribute.
                foreach (var type in exportedTypes)
                {
                    if (!moduleInterface.IsAssignableFrom(type))
                        continue;
                    var caDatas = type.GetCustomAttributesData();
                    if (caDatas == null || caDatas.Count <= 0)
                        break;
                    // Only the first custom attribute is examined. It is matched by the class name
                    // of its constructor's declaring type, not by type identity.
                    var caData = caDatas[0];

                    if (caData.Constructor.DeclaringType.Name == nameof(RibbonAdhocPlotMgrAttribute))
                    {
                        // Argument 0 is the lookup key and argument 1 is the manager Type. A later
                        // module declaring the same key overwrites the earlier entry.
                        var v = caData.ConstructorArguments[0];
                        var typeName = v.Value as string;
                        v = caData.ConstructorArguments[1];
                        var plotTypeName = v.Value as Type;
                        _adhocPlotMgrs[typeName] = plotTypeName.AssemblyQualifiedName;
                    }
                    else if (caData.Constructor.DeclaringType.Name == nameof(RibbonPlotWizardMgrAttribute))
                    {
                        var v = caData.ConstructorArguments[0];
                        var typeName = v.Value as string;
                        v = caData.ConstructorArguments[1];
                        var plotTypeName = v.Value as Type;
                        _plotWizardMgrs[typeName] = plotTypeName.AssemblyQualifiedName;
                    }
                    break;
                }                                    
            }
        }

        /// <summary>  
        /// 根据类型获取一个唯一的IRibbonPlotWizardMgr实例 </summary> 
        public static IRibbonPlotWizardMgr ResolvePlotWizardMgr(this IUnityContainer container, string name)
        {
            if (container == null) throw new ArgumentNullException(nameof(container));
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("Parameter name cannot be null or empty.");
            // Triggers the one-time folder scan on first use.
            EnsureDictionaryInitialized();

            // An unknown key returns null instead of throwing.
            if (!_plotWizardMgrs.ContainsKey(name)) return null;
            Type type = null;
            if (!_plotWizardMgrTypes.TryGetValue(name, out type))
            {
                type = GetType(_plotWizardMgrs[name]);
                _plotWizardMgrTypes[name] = type;
            }
            // The as-cast yields null when the resolved object does not implement
            // IRibbonPlotWizardMgr.
            return container.Resolve(type) as IRibbonPlotWizardMgr;
        }

        /// <summary>  
        /// 根据类型获取一个唯一的IRibbonAdhocPlotMgr实例 </summary> 
        public static IRibbonAdhocPlotMgr ResolveAdhocPlotMgr(this IUnityContainer container, string name)
        {
            if (container == null) throw new ArgumentNullException(nameof(container));
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("Parameter name cannot be null or empty.");
            EnsureDictionaryInitialized();

            if (!_adhocPlotMgrs.ContainsKey(name)) return null;
            Type type = null;
            if (!_adhocPlotMgrTypes.TryGetValue(name, out type))
            {
                type = GetType(_adhocPlotMgrs[name]);
                _adhocPlotMgrTypes[name] = type;
            }
            return container.Resolve(type) as IRibbonAdhocPlotMgr;
        }

        /// <summary>  
        /// 根据类型获取一个唯一的IRibbonAdsAdhocPlotMgr实例 </summary> 
        public static IRibbonAdsAdhocPlotMgr ResolveAdsAdhocPlotMgr(this IUnityContainer container, string name)
        {
            if (container == null) throw new ArgumentNullException(nameof(container));
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("Parameter name cannot be null or empty.");
            EnsureDictionaryInitialized();

            // Uses the same adhoc maps and type cache as ResolveAdhocPlotMgr and differs only in
            // the final cast. A key therefore returns null here unless its registered type also
            // implements IRibbonAdsAdhocPlotMgr.
            if (!_adhocPlotMgrs.ContainsKey(name)) return null;
                     
            Type type = null;
            if (!_adhocPlotMgrTypes.TryGetValue(name, out type))
            {
                type = GetType(_adhocPlotMgrs[name]);
                _adhocPlotMgrTypes[name] = type;
            }
            return container.Resolve(type) as IRibbonAdsAdhocPlotMgr;
        }

        /// <summary>
        /// Splits the assembly-qualified name on commas. Part 0 is the type's full name and part 1
        /// the simple assembly name. For example, "Ns.Mgr, WpfMgr, Version=..." loads WpfMgr.dll
        /// from _wizardFolder and returns type Ns.Mgr from it.
        /// </summary>
        private static Type GetType(string typeQualifiedName)
        {
            var names = typeQualifiedName.Split(',');
            var dataAccessAssembly = Assembly.LoadFrom(Path.Combine(_wizardFolder, names[1].Trim() + ".dll"));
            return dataAccessAssembly.GetType(names[0]);
        }

        private static void EnsureDictionaryInitialized()
        {
            if (_initialized) return;
            _initialized = true;
            // Every plugin module is expected in this single folder. GetType later loads manager
            // assemblies from the same place.
            var wizardsFolder = Path.Combine(SystemEnvironment.CommonXeq, @"WpfPlotWizards");
            PreloadModules(wizardsFolder, "Wpf*.dll");
        }
    }

    /// <summary>
    /// 具体IRibbonPlotWizardMgr类型解析器
    /// </summary>
    public class RibbonPlotResolver : IRibbonPlotResolver
    {
        private readonly IUnityContainer _container;


        /// <summary>
        /// The constructor for RibbonPlotResolver.
        /// </summary>
        /// <param name="container"></param>
        public RibbonPlotResolver(IUnityContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            _container = container;
        }

        /// <summary>  
        /// 根据类型获取一个唯一的IRibbonPlotWizardMgr实例 </summary> 
        public IRibbonPlotWizardMgr ResolveRibbonPlotWizardMgr(string key)
        {
            // All three methods share the static maps and caches of PlotWizardsManager, so every
            // resolver instance sees the same scan result.
            return PlotWizardsManager.ResolvePlotWizardMgr(_container, key);
        }

        /// <summary>  
        /// 根据类型获取一个唯一的IRibbonAdhocPlotMgr实例 </summary> 
        public IRibbonAdhocPlotMgr ResolveRibbonAdhocPlotMgr(string key)
        {
            return PlotWizardsManager.ResolveAdhocPlotMgr(_container, key);
        }

        /// <summary>  
        /// 根据类型获取一个唯一的IRibbonAdsAdhocPlotMgr实例 </summary> 
        public IRibbonAdsAdhocPlotMgr ResolveRibbonAdsAdhocPlotMgr(string key)
        {
            return PlotWizardsManager.ResolveAdsAdhocPlotMgr(_container, key);
        }

    }
}
