// Stand-in for the maker's LanroVex infrastructure library (BelneLia.LanroVex.Infrastructure):
// the types the program's views and modules use from it.
using BelneLia.Visualisation.CommonShell;
using Microsoft.Practices.Composite.Logging;
using Microsoft.Practices.Composite.Modularity;

namespace BelneLia.LanroVex.Infrastructure
{
    /// <summary>The base of the program's document screens (XAML of several views uses it).</summary>
    public partial class ApwnDocumentControl : ScreenContentControl
    {
        public string Header { get; set; }

        /// <summary>Whether the open model has a node at this path; no model is open in the stand-in.</summary>
        public static bool IsMainNodeExisting(Microsoft.Practices.Unity.IUnityContainer container, string path)
        {
            return false;
        }
    }

    /// <summary>A stand-in module: the program's module catalog names it; it has nothing to start.</summary>
    public partial class InfrastructureModule : IModule
    {
        public void Initialize()
        {
        }
    }

    /// <summary>The program's environment: its variant, folders and logger.</summary>
    public static partial class SystemEnvironment
    {
        private static ILoggerFacade _logger = new TextLogger();

        /// <summary>Whether this is the properties-only variant of the program; the stand-in is the full program.</summary>
        public static bool IsAspenProperties
        {
            get { return false; }
        }

        public static string ApplicationNameWithPathVersion
        {
            get { return "ValvoTec"; }
        }

        /// <summary>The shared plug-ins folder; the stand-in knows none.</summary>
        public static string BelneLiaSharedPluginsFolder
        {
            get { return string.Empty; }
        }

        /// <summary>The common executables folder; the stand-in knows none.</summary>
        public static string CommonXeq
        {
            get { return string.Empty; }
        }

        public static ILoggerFacade Logger
        {
            get { return _logger; }
            set { _logger = value; }
        }
    }
}
