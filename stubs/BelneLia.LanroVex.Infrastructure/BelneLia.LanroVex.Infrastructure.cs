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

namespace BelneLia.LanroVex.Infrastructure
{
    using System;
    using BelneLia.AspenCxs;
    using Microsoft.Practices.Composite.Logging;

    public partial interface IApwnDocument
    {
        CxsCase Case { get; }
    }

    public partial interface IApwnApplication
    {
        IApwnDocument ActiveDocument { get; }
    }

    /// <summary>The exchanger design application, made on first use.</summary>
    public partial interface IAplusBJACWrapper
    {
        object BJACApp { get; }
        Type ComType { get; }
        bool IsInitialized { get; }
        string CompatibleExchangerVersionString { get; }
    }

    public static partial class SystemEnvironment
    {
        public static string CompatibleExchangerVersionString { get; set; }
    }
}

namespace BelneLia.LanroVex.Infrastructure
{
    using System.Windows;

    public enum MMMessageBoxButton
    {
        OK = 0,
        OKCancel = 1,
        YesNoCancel = 3,
        YesNo = 4,
        RetryCancel = 5,
        Ok = OK,
        MMMB_OK = OK,
        MMMB_OKCANCEL = OKCancel,
        MMMB_YESNOCANCEL = YesNoCancel,
        MMMB_YESNO = YesNo
    }

    public enum MMMessageBoxImage
    {
        None = 0,
        Error = 16,
        Hand = 16,
        Question = 32,
        Warning = 48,
        Exclamation = 48,
        Information = 64,
        Asterisk = 64,
        MMMB_None = None,
        MMMB_IconError = Error,
        MMMB_IconQuestion = Question,
        MMMB_IconWarning = Warning,
        MMMB_Information = Information
    }

    public enum MMMessageBoxResult
    {
        None = 0,
        OK = 1,
        Cancel = 2,
        Abort = 3,
        Retry = 4,
        Ignore = 5,
        Yes = 6,
        No = 7,
        MMMB_None = None,
        MMMB_OK = OK,
        MMMB_CANCEL = Cancel,
        MMMB_ABORT = Abort,
        MMMB_RETRY = Retry,
        MMMB_IGNORE = Ignore,
        MMMB_YES = Yes,
        MMMB_NO = No
    }

    /// <summary>The program's message box: shown here as the standard WPF one; help links are not shown.</summary>
    public static partial class MMMessageBox
    {
        public static MMMessageBoxResult Show(string message)
        {
            return Show(null, message, string.Empty, MMMessageBoxButton.OK, MMMessageBoxImage.None);
        }

        public static MMMessageBoxResult Show(string message, string caption, MMMessageBoxButton button, MMMessageBoxImage image,
            bool flag = false, int helpType = 0, string helpFile = null, int helpId = -1)
        {
            return Show(null, message, caption, button, image, flag, helpType, helpFile, helpId);
        }

        public static MMMessageBoxResult Show(Window owner, string message, string caption, MMMessageBoxButton button, MMMessageBoxImage image,
            bool flag = false, int helpType = 0, string helpFile = null, int helpId = -1)
        {
            MessageBoxButton buttons = button == MMMessageBoxButton.RetryCancel ? MessageBoxButton.OKCancel : (MessageBoxButton)button;
            MessageBoxResult result = owner != null
                ? MessageBox.Show(owner, message, caption, buttons, (MessageBoxImage)image)
                : MessageBox.Show(message, caption, buttons, (MessageBoxImage)image);
            if (button == MMMessageBoxButton.RetryCancel && result == MessageBoxResult.OK)
                return MMMessageBoxResult.Retry;
            return (MMMessageBoxResult)result;
        }
    }

    public static partial class SystemEnvironment
    {
        public static string ApplicationName { get; set; }
    }
}

namespace BelneLia.LanroVex.Infrastructure
{
    /// <summary>The program's name, version and folders.</summary>
    public static partial class SystemEnvironment
    {
        public static string ApplicationNameWithVersion
        {
            get { return "ValvoTec"; }
        }

        public static string InternalVersionString
        {
            get { return string.Empty; }
        }

        private static readonly ApplicationSettings _applicationSettings = new ApplicationSettings();

        /// <summary>The user's settings of the program.</summary>
        public static ApplicationSettings ApplicationSettings
        {
            get { return _applicationSettings; }
        }
    }

    /// <summary>The user's settings of the program, kept for the session.</summary>
    public partial class ApplicationSettings
    {
        public bool HideInContextGuidanceButtons { get; set; }
    }
}
