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

namespace BelneLia.LanroVex.Infrastructure
{
    /// <summary>The base of the program's document screens (XAML of several views uses it).</summary>
    public partial class ApwnDocumentControl : ScreenContentControl
    {

        /// <summary>Whether the open model has a node at this path; no model is open in the stand-in.</summary>
        public static bool IsMainNodeExisting(Microsoft.Practices.Unity.IUnityContainer container, string path)
        {
            return false;
        }
    }

    /// <summary>A stand-in module: the program's module catalog names it; it has nothing to start.</summary>
    public partial class InfrastructureModule : IModule
    {
    }

    /// <summary>The program's environment: its variant, folders and logger.</summary>
    public static partial class SystemEnvironment
    {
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

namespace BelneLia.LanroVex.Infrastructure.Events
{
    using System;

    /// <summary>The document's global unit set changed.</summary>
    public partial class GlobalUnitSetChangedEvent : Microsoft.Practices.Composite.Presentation.Events.CompositePresentationEvent<GlobalUnitSetChangedEventArgs>
    {
    }

    public partial class GlobalUnitSetChangedEventArgs : EventArgs
    {
        public GlobalUnitSetChangedEventArgs(string oldUnitSet, string newUnitSet)
        {
            OldUnitSet = oldUnitSet;
            NewUnitSet = newUnitSet;
        }

        public string OldUnitSet { get; private set; }

        public string NewUnitSet { get; private set; }
    }
}

namespace BelneLia.LanroVex.Infrastructure
{
    using System.Windows;

    /// <summary>The program's message box: shown here as the standard WPF one; help links are not shown.</summary>
    public static partial class MMMessageBox
    {
        public static MMMessageBoxResult Show(string message)
        {
            return Show(null, message, string.Empty, MMMessageBoxButton.OK, MMMessageBoxImage.None);
        }
    }

    public static partial class SystemEnvironment
    {
    }
}

namespace BelneLia.LanroVex.Infrastructure
{
    /// <summary>The program's name, version and folders.</summary>
    public static partial class SystemEnvironment
    {
    }
}

namespace BelneLia.LanroVex.Infrastructure
{
    /// <summary>The ribbon manager of a plot wizard module.</summary>
    public partial interface IRibbonPlotWizardMgr
    {
    }

    /// <summary>The ribbon manager of the ad hoc plot module.</summary>
    public partial interface IRibbonAdhocPlotMgr
    {
    }

    /// <summary>The ribbon manager of the ADS ad hoc plot module.</summary>
    public partial interface IRibbonAdsAdhocPlotMgr
    {
    }

    /// <summary>Marks a plot module: the name its ad hoc plot ribbon manager is found by, and the manager's type.</summary>
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public partial class RibbonAdhocPlotMgrAttribute : System.Attribute
    {
        public RibbonAdhocPlotMgrAttribute(string name, System.Type managerType)
        {
            Name = name;
            ManagerType = managerType;
        }

        public string Name { get; private set; }

        public System.Type ManagerType { get; private set; }
    }

    /// <summary>Marks a plot wizard module: the name its ribbon manager is found by, and the manager's type.</summary>
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public partial class RibbonPlotWizardMgrAttribute : System.Attribute
    {
        public RibbonPlotWizardMgrAttribute(string name, System.Type managerType)
        {
            Name = name;
            ManagerType = managerType;
        }

        public string Name { get; private set; }

        public System.Type ManagerType { get; private set; }
    }

    /// <summary>Finds the ribbon manager registered under a key.</summary>
    public partial interface IRibbonPlotResolver
    {
        IRibbonPlotWizardMgr ResolveRibbonPlotWizardMgr(string key);

        IRibbonAdhocPlotMgr ResolveRibbonAdhocPlotMgr(string key);

        IRibbonAdsAdhocPlotMgr ResolveRibbonAdsAdhocPlotMgr(string key);
    }
}

namespace BelneLia.LanroVex.Infrastructure
{
}

namespace BelneLia.LanroVex.Infrastructure
{
    /// <summary>The base of the program's document screens (XAML of several views uses it).</summary>
    public partial class ApwnDocumentControl : ScreenContentControl
    {
    }

    /// <summary>A stand-in module: the program's module catalog names it; it has nothing to start.</summary>
    public partial class InfrastructureModule : IModule
    {
    }

    /// <summary>The program's environment: its variant, folders and logger.</summary>
    public static partial class SystemEnvironment
    {
    }
}

namespace BelneLia.LanroVex.Infrastructure
{
    using System;
    using BelneLia.AspenCxs;
    using Microsoft.Practices.Composite.Logging;

    public partial interface IApwnDocument
    {
    }

    public partial interface IApwnApplication
    {
    }

    /// <summary>The exchanger design application, made on first use.</summary>
    public partial interface IAplusBJACWrapper
    {
    }

    public static partial class SystemEnvironment
    {
    }
}

namespace BelneLia.LanroVex.Infrastructure.Events
{
    using System;

    /// <summary>The document's global unit set changed.</summary>
    public partial class GlobalUnitSetChangedEvent : Microsoft.Practices.Composite.Presentation.Events.CompositePresentationEvent<GlobalUnitSetChangedEventArgs>
    {
    }

    public partial class GlobalUnitSetChangedEventArgs : EventArgs
    {
    }
}

namespace BelneLia.LanroVex.Infrastructure
{
    using System.Windows;

    /// <summary>The program's message box: shown here as the standard WPF one; help links are not shown.</summary>
    public static partial class MMMessageBox
    {
    }

    public static partial class SystemEnvironment
    {
    }
}

namespace BelneLia.LanroVex.Infrastructure
{
    /// <summary>The program's name, version and folders.</summary>
    public static partial class SystemEnvironment
    {
    }
}

namespace BelneLia.LanroVex.Infrastructure
{
    /// <summary>The ribbon manager of a plot wizard module.</summary>
    public partial interface IRibbonPlotWizardMgr
    {
    }

    /// <summary>The ribbon manager of the ad hoc plot module.</summary>
    public partial interface IRibbonAdhocPlotMgr
    {
    }

    /// <summary>The ribbon manager of the ADS ad hoc plot module.</summary>
    public partial interface IRibbonAdsAdhocPlotMgr
    {
    }
    public partial class RibbonAdhocPlotMgrAttribute : System.Attribute
    {
    }
    public partial class RibbonPlotWizardMgrAttribute : System.Attribute
    {
    }

    /// <summary>Finds the ribbon manager registered under a key.</summary>
    public partial interface IRibbonPlotResolver
    {
    }
}

namespace BelneLia.LanroVex.Infrastructure
{
    /// <summary>The base of the program's document screens (XAML of several views uses it).</summary>
    public partial class ApwnDocumentControl : ScreenContentControl
    {
    }

    /// <summary>A stand-in module: the program's module catalog names it; it has nothing to start.</summary>
    public partial class InfrastructureModule : IModule
    {
    }

    /// <summary>The program's environment: its variant, folders and logger.</summary>
    public static partial class SystemEnvironment
    {
    }
}

namespace BelneLia.LanroVex.Infrastructure
{
    using System;
    using BelneLia.AspenCxs;
    using Microsoft.Practices.Composite.Logging;

    public partial interface IApwnDocument
    {
    }

    public partial interface IApwnApplication
    {
    }

    /// <summary>The exchanger design application, made on first use.</summary>
    public partial interface IAplusBJACWrapper
    {
    }

    public static partial class SystemEnvironment
    {

        /// <summary>Folder of the installed exchanger design program; none is installed here.</summary>
        public static string CompatibleExchangerPath { get; set; }
    }
}

namespace BelneLia.LanroVex.Infrastructure.Events
{
    using System;

    /// <summary>The document's global unit set changed.</summary>
    public partial class GlobalUnitSetChangedEvent : Microsoft.Practices.Composite.Presentation.Events.CompositePresentationEvent<GlobalUnitSetChangedEventArgs>
    {
    }

    public partial class GlobalUnitSetChangedEventArgs : EventArgs
    {
    }
}

namespace BelneLia.LanroVex.Infrastructure
{
    using System.Windows;

    /// <summary>The program's message box: shown here as the standard WPF one; help links are not shown.</summary>
    public static partial class MMMessageBox
    {
    }

    public static partial class SystemEnvironment
    {
    }
}

namespace BelneLia.LanroVex.Infrastructure
{
    /// <summary>The program's name, version and folders.</summary>
    public static partial class SystemEnvironment
    {
    }
}

namespace BelneLia.LanroVex.Infrastructure
{
    /// <summary>The navigator's filters; the order is that of the filter texts the navigator lists.</summary>
    public enum ViewsFilterOption
    {
        None,
        Inputs,
        Results,
        NoInternallyGenerated
    }

    public static partial class NavigationGroupKeys
    {
        public const string SimulationGroup = "Simulation";
        public const string PropertiesGroup = "Properties";
    }

    public partial interface IApwnApplication
    {
        event System.EventHandler ActiveDocumentChanged;
    }
}

namespace BelneLia.LanroVex.Infrastructure.Events
{
    using System;
    using BelneLia.LanroVex.Infrastructure;
    using Microsoft.Practices.Composite.Presentation.Events;

    /// <summary>A navigator's filter changed from one option to another.</summary>
    public partial class ViewFilterChangedEventArgs : EventArgs
    {
        public ViewFilterChangedEventArgs(string navigationGroupKey, ViewsFilterOption oldOption, ViewsFilterOption newOption)
        {
            NavigationGroupKey = navigationGroupKey;
            OldOption = oldOption;
            NewOption = newOption;
        }

        public string NavigationGroupKey { get; private set; }

        public ViewsFilterOption OldOption { get; private set; }

        public ViewsFilterOption NewOption { get; private set; }
    }

    public partial class ViewFilterChangedEvent : CompositePresentationEvent<ViewFilterChangedEventArgs>
    {
    }

    /// <summary>A request to open a form: which form, on which data, under which header.</summary>
    public partial class ShowFormEventArgs : EventArgs
    {
        public ShowFormEventArgs()
        {
            Parameters = new System.Collections.Generic.Dictionary<string, object>();
        }

        public ShowFormEventArgs(System.Collections.Generic.IDictionary<string, object> parameters)
        {
            Parameters = new System.Collections.Generic.Dictionary<string, object>(parameters ?? new System.Collections.Generic.Dictionary<string, object>());
        }

        public Type FormType { get; set; }

        public string FormProgId { get; set; }

        public string FormKey { get; set; }

        public string Header { get; set; }

        public string PathKey { get; set; }

        public bool ResultsOnly { get; set; }

        public bool CloseContentOnUnload { get; set; }

        public System.Collections.Generic.Dictionary<string, object> Parameters { get; private set; }
    }

    public partial class ShowFormEvent : CompositePresentationEvent<ShowFormEventArgs>
    {
    }

    public partial class DocumentClosedEventArgs : EventArgs
    {
    }

    public partial class DocumentClosedEvent : CompositePresentationEvent<DocumentClosedEventArgs>
    {
    }

    public partial class ColumnInternalsInvoked : CompositePresentationEvent<object>
    {
    }
}

namespace BelneLia.LanroVex.Infrastructure
{
    using System;
    using BelneLia.Visualisation.CommonShell;
    using Microsoft.Practices.Composite.Logging;
    using Microsoft.Practices.Unity;

    /// <summary>Opens and closes the column analysis screens; present only where column analysis is installed.</summary>
    public partial interface IColumnAnalysisPresenter
    {
        void ShowHydraulicPlotsScreen(IUnityContainer container, string columnOptionPath, string header, ShowScreenOptions options);

        void CloseHydraulicPlotsScreen(IUnityContainer container, string columnOptionPath);
    }

    /// <summary>Writes an exception to the program's log.</summary>
    public static partial class ExceptionHelper
    {
        public static void Log(Exception exception, IUnityContainer container, string applicationName, string location, bool showMessage)
        {
            SystemEnvironment.Logger.Log(applicationName + ": " + location + ": " + exception, Category.Exception, Priority.High);
            if (showMessage)
            {
                MMMessageBox.Show(exception.Message, applicationName, MMMessageBoxButton.OK, MMMessageBoxImage.Error);
            }
        }
    }
}

namespace BelneLia.LanroVex.Infrastructure
{
    /// <summary>Constants shared with the native model manager.</summary>
    public static partial class MMNativeConstants
    {
        [System.Flags]
        public enum MM_FONTSTYLEMASK
        {
            MMBOLD = 1,
            MMITALIC = 2,
            MMUNDERSCORE = 4
        }

        /// <summary>How a plot variable is drawn: line only, or markers with the line off.</summary>
        public enum MM_PLOTTYPE
        {
            MMPLOTLINE = 0,
            MMPLOTLINEONOFFY = 1
        }
    }

    /// <summary>A plot view whose data can be copied out as text.</summary>
    public partial interface IPlotInfoExportable
    {
        string ExportPlotInfo();
    }

    public static partial class SystemEnvironment
    {
        /// <summary>Whether the key is switched on in the program's ini file; no ini file here, so false.</summary>
        public static bool IsMmgIniKeyOpen(string key)
        {
            return false;
        }
    }
}

namespace BelneLia.LanroVex.Infrastructure
{
    /// <summary>Settings shared by the plots.</summary>
    public static partial class GlobalPlotSetting
    {
        /// <summary>How a plot variable is drawn, as the plot control numbers it.</summary>
        public enum VariableLineDisplayEnum
        {
            LineOnly = 0,
            MarkerOnly = 1
        }
    }
}

namespace BelneLia.LanroVex.Infrastructure
{
    public static partial class SystemEnvironment
    {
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

namespace BelneLia.LanroVex.Infrastructure
{
    /// <summary>The application of the batch-process (Tormedor) variant: its active document.</summary>
    public partial interface ITormedorApplication
    {
        IApwnDocument ActiveDocument { get; }
    }

    /// <summary>The batch-process variant's simulation control panel.</summary>
    public partial interface ITormedorSimulationViewModel
    {
        void WriteLine(string text);
    }
}

namespace BelneLia.LanroVex.Infrastructure
{
    /// <summary>Settings kept with the case file.</summary>
    public partial class CaseFileSettings
    {
        private static readonly CaseFileSettings _default = new CaseFileSettings();

        public static CaseFileSettings Default
        {
            get { return _default; }
        }

        public string AOLTempFolderPath { get; set; }

        public string AOLTempProjectName { get; set; }
    }

    /// <summary>The exchange (model library) control a market place screen shows.</summary>
    public partial interface IMarketPlaceControl
    {
    }
}

namespace BelneLia.LanroVex.Infrastructure
{
    public partial class ApwnDocumentControl
    {
        private readonly System.Collections.Generic.List<Infragistics.Windows.Ribbon.XamRibbon> _contextualRibbons = new System.Collections.Generic.List<Infragistics.Windows.Ribbon.XamRibbon>();

        /// <summary>The ribbons the shell shows while this screen is active.</summary>
        public System.Collections.Generic.IList<Infragistics.Windows.Ribbon.XamRibbon> ContextualRibbons
        {
            get { return _contextualRibbons; }
        }
    }

    public static partial class SystemEnvironment
    {
        /// <summary>The files the user opened last, newest first.</summary>
        public static System.Collections.Specialized.StringCollection MostRecentlyUsedFiles { get; set; }
    }
}
