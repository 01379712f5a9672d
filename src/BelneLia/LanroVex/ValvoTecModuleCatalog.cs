/*
 * Builds the Prism module catalog for the application host from four sources: modules registered
 * by type, modules listed in the configuration section and resolved to files, plug-in and form
 * assemblies found in folders, and optional add-in assemblies used only when their files exist.
 * InnerLoad drives all of it in a fixed order. The AddModule override sees registrations that pass
 * through it and gives EACModule a dependency on the browser module. The Unity container from the
 * constructor is shared: InnerLoad registers service mappings in it alongside the module entries
 * and passes it to AVCA initialization at the end. Several steps are skipped when
 * SystemEnvironment.IsAspenProperties is true.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Permissions;
using LanroVex.Modules.ApwnBrowser;
using LanroVex.Modules.ApwnSimulation;
using BelneLia.AspenCxs;
using BelneLia.LanroVex.AddInContracts;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.Modules.ActivationDashboard;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.Modules.ApwnDialogs;
using BelneLia.LanroVex.Modules.ApwnFlowsheet;
using BelneLia.LanroVex.Modules.EmbeddedAI;
using BelneLia.LanroVex.Modules.FimmtopInteop;
using BelneLia.LanroVex.Modules.InContextGuidance;
using BelneLia.LanroVex.Modules.MarketPlace;
using BelneLia.LanroVex.Modules.PSV;
using BelneLia.LanroVex.Modules.ScrollAreaDataRetrievers;
using BelneLia.LanroVex.Modules.SpecChemPlot;
using BelneLia.LanroVex.Modules.StartPage;
using BelneLia.LanroVex.MMControls;
using BelneLia.ActivationDashboard.Infrastructure;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.Modules.ScreenAddIn;
using BelneLia.LanroVex.MMDialogs.Modules.Dialogs;
using BelneLia.LanroVex.WpfSimdll;
using BelneLia.LanroVex.WpfSimdll.Modules;
using BelneLia.Engineering.CommonShellExtensions.Modules;
using BelneLia.EquipmentAnalysis.Infrastructure;
using BelneLia.EquipmentAnalysis.UserInterface;
using BelneLia.HtmlHelp.HelpIntegration;
using BelneLia.Visualisation.CommonShell;
using FimmtopForManaged;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Unity;
using Module = BelneLia.Engineering.CommonShellExtensions.Module;

namespace BelneLia.LanroVex
{
    /// <summary>
    /// Creates the list of available modules.
    /// </summary>
    [SecurityPermission(SecurityAction.LinkDemand)]
    [SecurityPermission(SecurityAction.InheritanceDemand)]
    public class ValvoTecModuleCatalog : ConfigurationModuleCatalog
    {
        /// <summary>
        /// Set once in the constructor and used only by InnerLoad, which registers PSV, AOL and AI
        /// service mappings here and passes the container to AVCAEntryPoint.
        /// </summary>
        private readonly IUnityContainer _container;
        private List<string> _excludedAssemblies = new List<string>()
                                                        {
                                                            "Microsoft.ServiceBus.dll",
                                                            "Microsoft.SharePoint.Client.dll",
                                                            "Microsoft.SharePoint.Client.Runtime.dll",
                                                            "Microsoft.Practices.Composite.dll",
                                                            "Microsoft.Practices.Composite.Presentation.dll",
                                                            "Microsoft.Practices.Composite.UnityExtensions.dll",
                                                            "Microsoft.Practices.ObjectBuilder2.dll",
                                                            "Microsoft.Practices.ServiceLocation.dll",
                                                            "Microsoft.Practices.Unity.dll",
                                                            "Microsoft.Scripting.Debugging.dll",
                                                            "Microsoft.Scripting.dll",
                                                            "Telerik.Windows.Controls.dll",
                                                            "Telerik.Windows.Controls.FixedDocumentViewers.dll",
                                                            "Telerik.Windows.Documents.Fixed.dll",
                                                            "Telerik.Windows.Zip.dll",
                                                            "BelneLia.AspenCxs.dll",
                                                            "BelneLia.AspenCxs.CxsViewModel.dll",
                                                            "BelneLia.WpfControls.Engineering.dll",
                                                            "BelneLia.Visualisation.CommonImages.Wpf.v9.0.dll",
                                                            "BelneLia.Visualisation.CommonShell.Wpf.v9.0.dll",
                                                            "BelneLia.Visualisation.CommonShell.Infrastructure.Wpf.v9.0.dll",
                                                            "BelneLia.Visualisation.Controls.Support.Wpf.v9.0.dll",
                                                            "Ionic.Zip.dll"
                                                        };

        /// <summary>
        /// Only stores the container; no module is added until Prism's catalog load calls
        /// InnerLoad.
        /// </summary>
        public ValvoTecModuleCatalog(IUnityContainer container)
        {
            _container = container;
        }

        public override IModuleCatalog AddModule(ModuleInfo moduleInfo)
        {
            // EACModule is made to depend on the browser module so Prism initializes the browser
            // first. This runs for every caller of AddModule, both the explicit registration below
            // and any configuration entry with that name. If no module named
            // "LanroVex.Modules.ApwnBrowser" is in the catalog, Prism's dependency validation
            // fails.
            if (String.Equals(moduleInfo.ModuleName, "EACModule"))
            {
                moduleInfo.DependsOn.Add("LanroVex.Modules.ApwnBrowser");
            }

            // String.Equals with two strings is ordinal and case-sensitive, so only the exact name
            // EACModule matches. The dependency goes into the ModuleInfo before the base class
            // stores it, so the catalog entry already carries it.
            return base.AddModule(moduleInfo);
        }

        /// <summary>
        /// Overrides the configuration catalog's loading without calling base.InnerLoad, so
        /// configuration entries reach the catalog only through LoadModulesInConfiguration below.
        /// The order is: fixed modules, configuration modules, forms, SPI plug-ins, optional ABE
        /// and AOL assemblies, then AVCA.
        /// </summary>
        protected override void InnerLoad()
        {
            //load those modules explicitly
            AddModule("BelneLia.Engineering.CommonShellExtensions.Module", typeof(Module).AssemblyQualifiedName);
            AddModule("ActivationDashboardModule", typeof(ActivationDashboardModule).AssemblyQualifiedName);
            AddModule("BelneLia.LanroVex.Modules.ApwnDialogs", typeof(TDEDialogModule).AssemblyQualifiedName);
            AddModule("BelneLia.LanroVex.Modules.MarketPlace", typeof(MarketPlaceModule).AssemblyQualifiedName);
            AddModule("AddInScreenModule", typeof(AddInScreenModule).AssemblyQualifiedName);
            AddModule("BelneLia.LanroVex.Modules.ApwnApplication", typeof(ApwnApplicationModule).AssemblyQualifiedName);
            // This name must stay identical to the one the AddModule override adds to EACModule's
            // DependsOn; otherwise that dependency cannot be resolved.
            AddModule("LanroVex.Modules.ApwnBrowser", typeof(ApwnBrowserModule).AssemblyQualifiedName);
            AddModule("BelneLia.LanroVex.Modules.ApwnFlowsheet", typeof(ApwnFlowsheetModule).AssemblyQualifiedName);
            AddModule("LanroVex.Modules.ApwnSimulation", typeof(ControlPanelModule).AssemblyQualifiedName);
            AddModule("BelneLia.LanroVex.Modules.InContextGuidance.InContextGuidanceModule", typeof(InContextGuidanceModule).AssemblyQualifiedName);
            AddModule("BelneLia.LanroVex.Modules.StartPage", typeof(StartPageModule).AssemblyQualifiedName);
            AddModule("BelneLia.LanroVex.Modules.SpecChemPlot", typeof(SpecChemPlotModule).AssemblyQualifiedName);
            AddModule("BelneLia.LanroVex.Modules.ScrollAreaDataRetrievers", typeof(ScrollAreaMSDataRetrieversModule).AssemblyQualifiedName);
            AddModule("FimmtopForManaged.FimmtopForManagedModule", typeof(FimmtopForManagedModule).AssemblyQualifiedName);
            AddModule("BelneLia.LanroVex.Modules.FimmtopInteop.FimmtopInteropModule", typeof(FimmtopInteropModule).AssemblyQualifiedName);
            AddModule("BelneLia.LanroVex.Localization", typeof(LocalizationModule).AssemblyQualifiedName);
           	AddModule("BelneLia.LanroVex.MMControls.MMControlsModule", typeof(MMControlsModule).AssemblyQualifiedName);
            AddModule("BelneLia.AspenCxs.CxsViewModel.CxsViewModelModule", typeof(CxsViewModelModule).AssemblyQualifiedName);
            AddModule("BelneLia.LanroVex.MMDialogs.Modules.Dialog.DialogsModule", typeof(DialogsModule).AssemblyQualifiedName);
            AddModule("BelneLia.LanroVex.WpfSimdll.SimdllModule", typeof(SimdllModule).AssemblyQualifiedName);
            AddModule("BelneLia.LanroVex.Infrastructure.InfrastructureModule", typeof(InfrastructureModule).AssemblyQualifiedName);
            AddModule("BelneLia.LanroVex.WpfSimdll.Modules.WpfSimdllModule", typeof(WpfSimdllModule).AssemblyQualifiedName);
            AddModule("BelneLia.ActivationDashboard.Infrastructure.Module", typeof(BelneLia.ActivationDashboard.Infrastructure.Module).AssemblyQualifiedName);

            AddModule("BelneLia.HtmlHelp.HelpIntegration.HtmlHelpIntegrationModule", typeof(HtmlHelpIntegrationModule).AssemblyQualifiedName);

            // In the Properties mode neither the PSV module nor EACModule is added, so the browser
            // dependency attached to EACModule never comes into play there.
            if (!SystemEnvironment.IsAspenProperties)
            {
                AddModule("BelneLia.EquipmentAnalysis.UserInterface.Module", typeof(PSVPlusModule).AssemblyQualifiedName);

                // ContainerControlledLifetimeManager makes each mapping resolve to one shared
                // instance for the life of the container.
                _container.RegisterType<ISimMsgDictionary, LanroVexPSVSimulationCommands>(new ContainerControlledLifetimeManager());
                _container.RegisterType<IPSVMessager, PSVMessager>(new ContainerControlledLifetimeManager());

                // Its place after the browser module in this list does not set the start order;
                // Prism orders initialization by the DependsOn entry that the override adds.
                AddModule("EACModule", typeof(global::Belnelia.EnergyAnalysis.Integration.StartEnergyAnalysis).AssemblyQualifiedName);
            }
            // For each configured module, the file is looked for first in the entry assembly's
            // folder and then in the CommonXeq folder; see
            // GetAssemblyFilePathForConfigurationNode.
            LoadModulesInConfiguration(
                Path.GetDirectoryName(Assembly.GetEntryAssembly().Location),
                Modules.ApwnApplication.ApwnApplication.CommonXeq);

            var xeqWpfFormsPath = Path.Combine(Modules.ApwnApplication.ApwnApplication.CommonXeq, "WpfForms");
            // Reading WpfFormsCacheFilePath creates the cache folder if it is missing, so the
            // folder for the forms list exists before FormsManager is initialized.
            var wpfFormsList = Path.Combine(WpfFormsCacheFilePath, "WpfFormsList.xml");
            FormsManager.Initialize(xeqWpfFormsPath,
                wpfFormsList,
                AssemblyFileFilter : "BelneLia.LanroVex.MMForms.*.dll");

            // Searches the shared plug-ins folder and every subfolder at any depth for files
            // matching SPI_*.dll.
            ModuleLoader.AddModulesFromDirectory(
               this,
               SystemEnvironment.BelneLiaSharedPluginsFolder,
               "SPI_*.dll",
               SearchOption.AllDirectories,
               true);

            if (!SystemEnvironment.IsAspenProperties)
            {
                // The AOL contract is a container-wide singleton. The two model mappings have no
                // lifetime manager, so Unity's default transient lifetime gives a new instance on
                // each resolve.
                _container.RegisterType<IAOLContract, AOLContract>(new ContainerControlledLifetimeManager());
                _container.RegisterType<IAIModel, APAIModel>();
                _container.RegisterType<ITrainModel, APTrainModel>();
                bool includeAOL = false;
                includeAOL = includeAOL && (Environment.GetEnvironmentVariable("INCLUDEAOLPLUGIN") != "1");

                // Holds paths relative to the shared plug-ins folder. An entry is added only after
                // probing shows the folder and file exist.
                List<string> paths = new List<string>();
                try
                {
                    // The folder is checked first and then the host DLL. SafetyPlugin is added
                    // whenever the host DLL is present, without its own check, so if that file is
                    // absent its load fails in the loop below and is logged. Exceptions from the
                    // directory calls, such as a missing plug-ins folder, are swallowed and leave
                    // the list unchanged.
                    if (Directory.GetDirectories(SystemEnvironment.BelneLiaSharedPluginsFolder + "\\", "ABE").Length > 0)
                    {
                        if (Directory.GetFiles(SystemEnvironment.BelneLiaSharedPluginsFolder + "\\ABE\\", "BelneLia.ABE.SimulationHost.dll").Length > 0)
                        {
                            paths.Add("ABE\\BelneLia.ABE.SimulationHost.dll");
                            paths.Add("ABE\\BelneLia.ABE.SafetyPlugin.dll");
                        }
                    }
                }
                catch (Exception)
                {
                }
				
                if (!includeAOL)
                {
                    try
                    {
                        // Each AOL file is probed in its own try block, so a failure while probing
                        // one does not prevent the other from being added.
                        if (Directory.GetDirectories(SystemEnvironment.BelneLiaSharedPluginsFolder + "\\", "AOL").Length > 0)
                        {
                            if (Directory.GetFiles(SystemEnvironment.BelneLiaSharedPluginsFolder + "\\AOL\\", "BelneLia.AspenOnLine.Modules.Configuration.dll").Length > 0)
                            {
                                paths.Add("AOL\\BelneLia.AspenOnLine.Modules.Configuration.dll");
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                    try
                    {
                        if (Directory.GetDirectories(SystemEnvironment.BelneLiaSharedPluginsFolder + "\\", "AOL").Length > 0)
                        {
                            if (Directory.GetFiles(SystemEnvironment.BelneLiaSharedPluginsFolder + "\\AOL\\", "BelneLia.AspenOnLine.AOLControls.dll").Length > 0)
                            {
                                paths.Add("AOL\\BelneLia.AspenOnLine.AOLControls.dll");
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                // Each listed file is loaded with Assembly.LoadFrom and passed to
                // AddModulesFromAssembly. An exception is logged by its message alone at high
                // priority, and the loop continues with the next path.
                foreach (var assemblyPath in paths)
                {
                    string path = SystemEnvironment.BelneLiaSharedPluginsFolder + "\\" + assemblyPath;
                    try
                    {
                        Assembly assembly = Assembly.LoadFrom(path);
                        if (assembly != null)
                        {
                            this.AddModulesFromAssembly(assembly);
                        }
                    }
                    catch (Exception e)
                    {
                        SystemEnvironment.Logger.Log(e.Message, Microsoft.Practices.Composite.Logging.Category.Exception, Microsoft.Practices.Composite.Logging.Priority.High);
                    }
                }
            }

            // Runs last, after all module entries and container mappings above are in place, and
            // receives the same container.
            if (!SystemEnvironment.IsAspenProperties && AVCAEntryPoint.IsAvcaAvailable)
            {
                AVCAEntryPoint.DoInitialization(_container);
            }
        }

        /// <summary>
        /// This folder is created on first read if missing, so callers can write to it directly.
        /// For example, it resolves to
        /// CommonApplicationData\BelneLia\&lt;ApplicationNameWithPathVersion&gt;.
        /// </summary>
        static string WpfFormsCacheFilePath
        {
            get
            {
                // The path is rebuilt and checked on every read; nothing is cached.
                var applicationData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                var localDir = Path.Combine(applicationData, "BelneLia", SystemEnvironment.ApplicationNameWithPathVersion);

                if (!Directory.Exists(localDir))
                {
                    // CreateDirectory also creates missing parent folders, such as BelneLia under
                    // CommonApplicationData.
                    Directory.CreateDirectory(localDir);
                }

                return localDir;
            }
        }

        /// <summary>
        /// Uses only each element's AssemblyFile, ModuleType and ModuleName. Entries whose file
        /// cannot be found are skipped without a message. Every remaining entry is registered as
        /// WhenAvailable, so any startup mode or dependency given in the configuration element is
        /// not applied here.
        /// </summary>
        private void LoadModulesInConfiguration(string currentDirectory, string xeqDirectory)
        {
            var moduleConfigurationElementCollection =
                new ConfigurationStore().RetrieveModuleConfigurationSection().Modules;

            foreach (ModuleConfigurationElement element in moduleConfigurationElementCollection)
            {
                var filePath = GetAssemblyFilePathForConfigurationNode(currentDirectory, xeqDirectory,
                    element.AssemblyFile);

                if(string.IsNullOrEmpty(filePath))
                    continue;

                LoadModule(filePath, element.ModuleType, element.ModuleName);
            }
        }

        /// <summary>
        /// Returns the first existing candidate, or null. For example, "Sub\\Foo.dll" is tried as
        /// current\Foo.dll, xeq\Foo.dll, current\Sub\Foo.dll and then xeq\Sub\Foo.dll. A name
        /// without a backslash gets only the first two tries. Only backslashes count as separators,
        /// and assemblyFile must not be null because Contains is called on it.
        /// </summary>
        private static string GetAssemblyFilePathForConfigurationNode(string currentDirectory,
            string xeqDirectory, string assemblyFile)
        {
            // The configuration ModuleElement holds only name of the assembly with no file path. 
            var isAssemblyFileWithPath = assemblyFile.Contains('\\');
            string fileName = assemblyFile;
            if (isAssemblyFileWithPath)
            {
                // Keeps the text after the last backslash. A trailing backslash, as in "Sub\\",
                // gives an empty name; Path.Combine then yields the directory itself, which
                // File.Exists reports as false.
                fileName = assemblyFile.Substring(assemblyFile.LastIndexOf('\\') + 1);
            }
            
            var currentDirFilePath = Path.Combine(currentDirectory, fileName);
            if (File.Exists(currentDirFilePath))
            {
                return currentDirFilePath;
            }
            
            var xeqDirFilePath = Path.Combine(xeqDirectory, fileName);
            if (File.Exists(xeqDirFilePath))
            {
                return xeqDirFilePath;
            }
            
            // The fallback combines the whole configured string, so a relative subfolder given in
            // the configuration is kept under either base directory.
            if (isAssemblyFileWithPath)
            {
                // fall back to old case where the filename has only a part
                // of the directory in it:
                var currentDirFilePathFb = Path.Combine(currentDirectory, assemblyFile);
                if (File.Exists(currentDirFilePathFb))
                {
                    return currentDirFilePathFb;
                }

                var xeqDirFilePathFb = Path.Combine(xeqDirectory, assemblyFile);
                if (File.Exists(xeqDirFilePathFb))
                {
                    return xeqDirFilePathFb;
                }
            }

            return null;
        }

        private void LoadModule(string assemblyFile, string moduleType, string moduleName)
        {
            // LoadFile loads the file at exactly this path. If the file is not a loadable assembly
            // it throws, and nothing here or in LoadModulesInConfiguration catches it, so the
            // exception leaves InnerLoad.
            Assembly assem = Assembly.LoadFile(assemblyFile);

            if (assem != null)
            {
                // ModuleType must be the full type name as defined in that assembly. GetType
                // returns null rather than throwing when no type matches, so a wrong name skips
                // the module without a message.
                var moduleTypeValue = assem.GetType(moduleType);
                if (moduleTypeValue != null)
                {
                    // The module is registered under the configured name with the loaded type's
                    // assembly-qualified name. WhenAvailable makes Prism initialize it at startup
                    // rather than on demand.
                    AddModule(moduleName, moduleTypeValue.AssemblyQualifiedName,
                        InitializationMode.WhenAvailable);
                }
            }
        }
    }
}
