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

namespace BelneLia.LanroVex.Infrastructure
{
    using System.Windows;

    public enum MMMessageBoxButton { OK = 0, OKCancel = 1, YesNoCancel = 3, YesNo = 4 }

    public enum MMMessageBoxImage { None = 0, Hand = 16, Error = 16, Stop = 16, Question = 32, Exclamation = 48, Warning = 48, Asterisk = 64, Information = 64 }

    public enum MMMessageBoxResult { None = 0, OK = 1, Cancel = 2, Yes = 6, No = 7 }

    /// <summary>The program's message box: shows the text with WPF's message box (the help arguments have no help viewer here).</summary>
    public static partial class MMMessageBox
    {
        public static MMMessageBoxResult Show(string text, string caption)
        {
            return Show(null, text, caption, MMMessageBoxButton.OK, MMMessageBoxImage.None);
        }

        public static MMMessageBoxResult Show(string text, string caption, MMMessageBoxButton button, MMMessageBoxImage image,
            bool dontShowAgain = false, int helpType = 0, string helpFile = null, int helpId = -1)
        {
            return Show(null, text, caption, button, image, dontShowAgain, helpType, helpFile, helpId);
        }

        public static MMMessageBoxResult Show(Window owner, string text, string caption, MMMessageBoxButton button, MMMessageBoxImage image,
            bool dontShowAgain = false, int helpType = 0, string helpFile = null, int helpId = -1)
        {
            MessageBoxResult result = owner != null
                ? MessageBox.Show(owner, text, caption, (MessageBoxButton)button, (MessageBoxImage)image)
                : MessageBox.Show(text, caption, (MessageBoxButton)button, (MessageBoxImage)image);
            return (MMMessageBoxResult)result;
        }
    }

    public static partial class SystemEnvironment
    {
        public static string ApplicationName
        {
            get { return "ValvoTec"; }
        }

        public static string ApplicationNameWithVersion
        {
            get { return "ValvoTec"; }
        }

        public static string ExecutablePath
        {
            get { return System.AppDomain.CurrentDomain.BaseDirectory; }
        }

        /// <summary>The engine's top folder; the stand-in knows none.</summary>
        public static string MMTOPDir
        {
            get { return string.Empty; }
        }
    }
}
