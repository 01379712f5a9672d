// Stand-in for the CommonShell extensions' module loading (BelneLia.Engineering.CommonShellExtensions.Modules).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Practices.Composite.Modularity;

namespace BelneLia.Engineering.CommonShellExtensions.Modules
{
    /// <summary>Adds the modules found in plug-in assemblies to a module catalog.</summary>
    public static partial class ModuleLoader
    {
        /// <summary>
        /// Adds the modules of each assembly in the folder whose file matches the pattern. A missing
        /// folder adds nothing; with ignoreLoadErrors an assembly that fails to load is skipped.
        /// </summary>
        public static void AddModulesFromDirectory(ModuleCatalog catalog, string directory, string searchPattern, SearchOption searchOption, bool ignoreLoadErrors)
        {
            if (string.IsNullOrEmpty(directory) || !Directory.Exists(directory))
                return;
            foreach (var file in Directory.GetFiles(directory, searchPattern, searchOption))
            {
                try
                {
                    catalog.AddModulesFromAssembly(Assembly.LoadFrom(file));
                }
                catch (Exception)
                {
                    if (!ignoreLoadErrors)
                        throw;
                }
            }
        }

        /// <summary>
        /// Adds each concrete IModule class of the assembly, named by its [Module] attribute (else
        /// by its type name) and loaded on demand where the attribute says so.
        /// </summary>
        public static void AddModulesFromAssembly(this ModuleCatalog catalog, Assembly assembly)
        {
            foreach (var type in assembly.GetExportedTypes().Where(t => typeof(IModule).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract))
            {
                var attribute = (ModuleAttribute)type.GetCustomAttributes(typeof(ModuleAttribute), false).FirstOrDefault();
                var name = attribute != null && !string.IsNullOrEmpty(attribute.ModuleName) ? attribute.ModuleName : type.Name;
                catalog.AddModule(name, type.AssemblyQualifiedName,
                    attribute != null && attribute.OnDemand ? InitializationMode.OnDemand : InitializationMode.WhenAvailable);
            }
        }
    }
}
