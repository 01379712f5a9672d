/*
 * Tests of the program's start-up. The bootstrapper is run with module initialization emptied, and
 * the tests check what it leaves in the Unity container. A module catalog that adds two modules in
 * the wrong order checks that the catalog's ordering decides when each starts. A reflection call
 * reaches the catalog's private lookup of a configured module file in throwaway temp folders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BelneLia.LanroVex;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Logging;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Unity;
using Xunit;

namespace Tests
{
    public class CoreTests
    {
        /// <summary>The program's bootstrapper with every step of the start but the modules' own.</summary>
        private class StartWithoutModules : ValvoTecBootstrapper
        {
            public StartWithoutModules(ILoggerFacade logger) : base(logger) { }

            /// <summary>
            /// The empty override lets Run build the container and catalog without initializing any
            /// real module, so only the bootstrapper's own registrations are tested.
            /// </summary>
            protected override void InitializeModules() { }
        }

        /// <summary>The program's catalog holding only the two modules of the EACModule rule.</summary>
        private class EacCatalog : ValvoTecModuleCatalog
        {
            public EacCatalog(IUnityContainer container) : base(container) { }

            /// <summary>
            /// EACModule is added before the browser on purpose, so the start order the test below
            /// expects cannot come from the order of adding.
            /// </summary>
            protected override void InnerLoad()
            {
                AddModule("EACModule", typeof(EacModule).AssemblyQualifiedName);
                AddModule("LanroVex.Modules.ApwnBrowser", typeof(BrowserModule).AssemblyQualifiedName);
            }
        }

        /// <summary>
        /// The log is registered as one instance, so both modules get the same list by constructor
        /// injection and it records the order of their Initialize calls.
        /// </summary>
        public class StartLog { public List<string> Started = new List<string>(); }

        public class EacModule : IModule
        {
            private readonly StartLog _log;
            public EacModule(StartLog log) { _log = log; }
            public void Initialize() { _log.Started.Add("EACModule"); }
        }

        public class BrowserModule : IModule
        {
            private readonly StartLog _log;
            public BrowserModule(StartLog log) { _log = log; }
            public void Initialize() { _log.Started.Add("LanroVex.Modules.ApwnBrowser"); }
        }

        [Fact]
        public void Start_builds_the_container_with_the_given_logger_and_the_program_catalog()
        {
            var logger = new TextLogger(new StringWriter());
            var start = new StartWithoutModules(logger);

            start.Run();

            // Same, not just equal: the bootstrapper must register the very logger it was given.
            Assert.Same(logger, start.Container.Resolve<ILoggerFacade>());
            Assert.IsType<ValvoTecModuleCatalog>(start.Container.Resolve<IModuleCatalog>());
            // Two resolves giving one instance shows the event aggregator is registered as a
            // single shared instance.
            Assert.Same(start.Container.Resolve<IEventAggregator>(), start.Container.Resolve<IEventAggregator>());
        }

        [Fact]
        public void Energy_analysis_module_starts_after_the_browser_though_added_first()
        {
            var container = new UnityContainer();
            var log = new StartLog();
            container.RegisterInstance(log);
            var catalog = new EacCatalog(container);

            // The manager loads the catalog and has the initializer build each module through the
            // container before calling Initialize, in the order the catalog gives.
            new ModuleManager(new ModuleInitializer(container, new TextLogger(new StringWriter())), catalog).Run();

            Assert.Equal(new[] { "LanroVex.Modules.ApwnBrowser", "EACModule" }, log.Started);
        }

        [Fact]
        public void Start_registers_what_the_program_modules_take_in_their_constructors()
        {
            var start = new StartWithoutModules(new TextLogger(new StringWriter()));
            start.Run();

            var modules = new[] { typeof(BelneLia.LanroVex.Modules.ApwnApplication.ApwnApplicationModule), typeof(LanroVex.Modules.ApwnBrowser.ApwnBrowserModule),
                typeof(LanroVex.Modules.ApwnSimulation.ControlPanelModule), typeof(BelneLia.LanroVex.Modules.ApwnFlowsheet.ApwnFlowsheetModule),
                typeof(BelneLia.LanroVex.Modules.StartPage.StartPageModule), typeof(BelneLia.LanroVex.Modules.MarketPlace.MarketPlaceModule) };
            // Single() throws when a module has more than one public constructor, so the test also
            // requires each listed module to have exactly one.
            var taken = modules.SelectMany(m => m.GetConstructors().Single().GetParameters()).Select(p => p.ParameterType).Distinct().ToList();

            Assert.Contains(typeof(BelneLia.Visualisation.CommonShell.ICommonShellViewRegistry), taken);
            // IUnityContainer is accepted without a registration check; every other parameter type
            // must have been registered by Run, and the type's name is the failure message.
            Assert.All(taken, t => Assert.True(t == typeof(IUnityContainer) || start.Container.IsRegistered(t), t.Name));
        }

        private static string Lookup(string currentDirectory, string xeqDirectory, string assemblyFile)
        {
            // The lookup is private and static, so it is reached by reflection; a renamed method
            // makes GetMethod return null and Invoke then throws.
            var method = typeof(ValvoTecModuleCatalog).GetMethod("GetAssemblyFilePathForConfigurationNode", BindingFlags.NonPublic | BindingFlags.Static);
            return (string)method.Invoke(null, new object[] { currentDirectory, xeqDirectory, assemblyFile });
        }

        /// <summary>
        /// Only the file's existence matters to the lookup, so an empty file is written after its
        /// folders are created.
        /// </summary>
        private static string Touch(string directory, string relativePath)
        {
            var path = Path.Combine(directory, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, "");
            return path;
        }

        [Fact]
        public void Configured_module_file_is_looked_up_by_name_first_then_by_its_relative_path()
        {
            // A GUID in "N" form gives each run its own root, and the finally block removes it
            // even when an assertion fails.
            var root = Path.Combine(Path.GetTempPath(), "CoreTests" + Guid.NewGuid().ToString("N"));
            var current = Path.Combine(root, "bin");
            var xeq = Path.Combine(root, "xeq");
            Directory.CreateDirectory(current);
            Directory.CreateDirectory(xeq);
            try
            {
                var relative = Touch(xeq, "Sub\\Foo.dll");
                // With the file only at xeq\Sub\Foo.dll, the relative path under the xeq folder is
                // what is found.
                Assert.Equal(relative, Lookup(current, xeq, "Sub\\Foo.dll"));

                var byName = Touch(xeq, "Foo.dll");
                // Once xeq\Foo.dll exists, the match by file name wins over the relative path.
                Assert.Equal(byName, Lookup(current, xeq, "Sub\\Foo.dll"));

                var besideProgram = Touch(current, "Foo.dll");
                // A Foo.dll in the current folder wins over both files under xeq.
                Assert.Equal(besideProgram, Lookup(current, xeq, "Sub\\Foo.dll"));

                // No file under either folder gives null rather than an exception.
                Assert.Null(Lookup(current, xeq, "Bar.dll"));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }
    }
}
