// Stand-in for the maker's LanroVex infrastructure library (BelneLia.LanroVex.Infrastructure):
// the types the program's views and modules use from it.
using BelneLia.Visualisation.CommonShell;
using Microsoft.Practices.Composite.Logging;
using Microsoft.Practices.Composite.Modularity;

namespace BelneLia.LanroVex.Infrastructure
{
    using System.Windows;
    using System;
    using BelneLia.AspenCxs;
    using Microsoft.Practices.Composite.Logging;
    using BelneLia.Visualisation.CommonShell;
    using Microsoft.Practices.Unity;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Input;
    using System.Windows.Media;
    using Microsoft.Practices.Composite.Presentation.Events;
    using Microsoft.Practices.Composite.Presentation.Commands;

    /// <summary>A subject that is a plain string, with the path of the node above it where there is one; two subjects with the same string are equal, no string and an empty one both meaning the main flowsheet.</summary>
    public partial class StringScreenSubject : ScreenSubject
    {
        public string subject { get; set; }

        public string fatherNodePath { get; set; }

        public override bool Equals(object obj)
        {
            var other = obj as StringScreenSubject;
            return other != null && (other.subject ?? "") == (subject ?? "");
        }

        public override int GetHashCode()
        {
            return (subject ?? "").GetHashCode();
        }
    }

    /// <summary>The message boxes asked for from other threads: the context of the UI thread they are shown on.</summary>
    public static partial class OpenMessageBox
    {
        public static System.Threading.SynchronizationContext _syncContext;
    }

    /// <summary>Runs an action on the dispatcher once for all the requests made before it runs.</summary>
    public static partial class DispatcherExtensions
    {
        private static readonly HashSet<Delegate> _pending = new HashSet<Delegate>();

        public static void BeginInvokeOnce(this System.Windows.Threading.Dispatcher dispatcher, Action action, System.Windows.Threading.DispatcherPriority priority)
        {
            lock (_pending)
            {
                if (!_pending.Add(action))
                    return;
            }
            dispatcher.BeginInvoke(priority, new Action(() =>
            {
                lock (_pending)
                {
                    _pending.Remove(action);
                }
                action();
            }));
        }
    }

    /// <summary>The status bar's view of a simulation status: its text and background.</summary>
    public partial class SimulationStatusView
    {
        public string StatusText { get; set; }

        public Brush Background { get; set; }
    }

    /// <summary>Builds the status bar's view of a status; the stand-in knows no colours of the status codes.</summary>
    public static partial class SimulationStatusViewBuilder
    {
        public static Brush GetBrush(int statusCode)
        {
            return Brushes.Transparent;
        }

        public static SimulationStatusView Build(string message)
        {
            return new SimulationStatusView { StatusText = message, Background = Brushes.Transparent };
        }
    }

    /// <summary>The base of the program's document screens (XAML of several views uses it).</summary>
    public partial class ApwnDocumentControl : ScreenContentControl
    {
        /// <summary>Where the screen may be docked; kept as set.</summary>
        public bool AllowDocking { get; set; } = true;

        public bool AllowInDocumentHost { get; set; } = true;

        /// <summary>Whether the screen is the active document screen; kept as set.</summary>
        public bool IsActiveStatus { get; private set; }

        public void SetIsActiveStatus(bool isActive)
        {
            IsActiveStatus = isActive;
        }

        /// <summary>Whether the container's case holds a node at this path: its id is among its parent's children.</summary>
        public static bool IsMainNodeExisting(Microsoft.Practices.Unity.IUnityContainer container, string path)
        {
            string ids = CxsConverter.ValueToString(container.Resolve<CxsCase>().BatchGet(CxsPath.ParentPath(path), "child_ids"));
            return ids != null && Array.Exists(ids.Split('\n'), id => string.Equals(id, CxsPath.LeafId(path), StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The active document of the application registered in the screen's container; null where there is none.</summary>
        public IApwnDocument ActiveDocument
        {
            get
            {
                if (UnityContainer == null || !UnityContainer.IsRegistered<IApwnApplication>())
                    return null;
                return UnityContainer.Resolve<IApwnApplication>().ActiveDocument;
            }
        }

        /// <summary>The screen's container, under the short name the document screens use.</summary>
        public IUnityContainer Unity
        {
            get { return UnityContainer; }
        }

        public Microsoft.Practices.Composite.Events.IEventAggregator EventAggregator
        {
            get { return UnityContainer.Resolve<Microsoft.Practices.Composite.Events.IEventAggregator>(); }
        }
    }

    /// <summary>A stand-in module: the program's module catalog names it; it registers the column
    /// analyzer and the model library that the document and the shell ask for after a run and
    /// while a document is open. Neither library is here: they hold no column and no palette.</summary>
    public partial class InfrastructureModule : IModule
    {
        private readonly Microsoft.Practices.Unity.IUnityContainer _container;

        public InfrastructureModule(Microsoft.Practices.Unity.IUnityContainer container)
        {
            _container = container;
        }

        public void Initialize()
        {
            _container.RegisterInstance<IColumnAnalyzerModel>(new NoColumnAnalyzer());
            _container.RegisterInstance<IModelLibraryPresenter>(new NoModelLibrary());
            _container.RegisterInstance<IPrintPresenter>(new PrintPresenter(_container));
            _container.RegisterInstance<IStreamReportPresenter>(new StreamReportPresenter(_container));
            _container.RegisterInstance<IMolecularEditorPresenter>(new EmptyMolecularEditor());
        }

        private sealed class NoColumnAnalyzer : IColumnAnalyzerModel
        {
            public bool IsColumnRegistered(string columnPath) { return false; }
            public int NumofRegisteredSections() { return 0; }
            public void PartialRun(bool showDialog) { }
            public void RefreshHydraulicPlot(BelneLia.ColumnAnalysis.UserInterfaces.Contracts.CADataType.CARefreshEnum refresh, string name, string section, string option) { }
            public void Run(bool showDialog) { }
            public void UpdateColumnInternalLevelResultData(string columnInternalPath) { }
        }

        private sealed class NoModelLibrary : IModelLibraryPresenter
        {
            public object ActivePalette { get { return null; } }
            public void ShowModelLibraryPalette() { }
            public void CloseModelLibraryPalette() { }
            public bool CanAppendToTemplate(object rootModel, object node) { return false; }
            public void AppendToTemplate(object rootModel, object node) { }
        }

        /// <summary>The molecular drawing program is not here: its editor opens as an empty window titled as the ribbon's command, owned by the main window.</summary>
        private sealed class EmptyMolecularEditor : IMolecularEditorPresenter
        {
            public void SimplyOpenMolecularEditor()
            {
                new Window { Title = "Molecular Editor", Owner = Application.Current.MainWindow, Width = 640, Height = 480, WindowStartupLocation = WindowStartupLocation.CenterOwner }.Show();
            }
        }
    }

    /// <summary>The program's environment: its variant, folders and logger.</summary>
    public static partial class SystemEnvironment
    {
        private static readonly System.Collections.Generic.Dictionary<string, string> _configurationInfo =
            new System.Collections.Generic.Dictionary<string, string>();

        /// <summary>The program's configured addresses and settings by name.</summary>
        public static System.Collections.Generic.IDictionary<string, string> ConfigurationInfo
        {
            get { return _configurationInfo; }
        }

        public static bool IsLaunchedByAutomation { get { return HasLaunchArgument("/Automation") || HasLaunchArgument("-Automation"); } }

        public static bool IsLaunchedByOpenFile { get { return HasLaunchArgument(null); } }

        public static bool IsLaunchedByCreateNew { get { return HasLaunchArgument("/new"); } }

        /// <summary>
        /// Whether the command line holds the switch named (in any case) or, given null, a file: an
        /// argument after the program's own that starts with neither '/' nor '-', the script after
        /// /py aside (as the application reads its command line).
        /// </summary>
        private static bool HasLaunchArgument(string name)
        {
            string[] args = System.Environment.GetCommandLineArgs();
            for (int i = 1; i < args.Length; i++)
            {
                if (name == null ? args[i].Length > 0 && args[i][0] != '/' && args[i][0] != '-' : string.Equals(args[i], name, System.StringComparison.OrdinalIgnoreCase))
                    return true;
                if (string.Equals(args[i], "/py", System.StringComparison.OrdinalIgnoreCase) || string.Equals(args[i], "-py", System.StringComparison.OrdinalIgnoreCase))
                    i++;
            }
            return false;
        }

        public static bool IsOpenFromExistingSession { get; set; }

        public static bool IsIcarusInstalled { get; set; }

        public static bool IsSwitchingEnvironment { get; private set; }

        public static void SetIsSwitchingEnvironmentFlag(bool isSwitching)
        {
            IsSwitchingEnvironment = isSwitching;
        }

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

        public static string CompatibleExchangerVersionString { get; set; }

        /// <summary>Folder of the installed exchanger design program; none is installed here.</summary>
        public static string CompatibleExchangerPath { get; set; }

        /// <summary>Whether the key is switched on in the program's ini file; no ini file here, so false.</summary>
        public static bool IsMmgIniKeyOpen(string key)
        {
            return false;
        }

        /// <summary>The version as the product shows it; the stand-in's.</summary>
        public static string ExternalVersionString
        {
            get { return "1.0"; }
        }

        public static string InternalVersionString
        {
            get { return BelneLia.LanroVex.UnmanagedWrapper.ApwnDocumentObject.InternalVersion; }
        }

        /// <summary>The user's settings of the program.</summary>
        public static ApplicationSettings ApplicationSettings
        {
            get { return _applicationSettings; }
        }

        private static readonly System.Collections.Specialized.StringCollection _mostRecentlyUsedFiles =
            new System.Collections.Specialized.StringCollection();

        /// <summary>The files the user opened last, newest first; kept with the application settings, as the templates are; callers edit it in place.</summary>
        public static System.Collections.Specialized.StringCollection MostRecentlyUsedFiles
        {
            get { return _mostRecentlyUsedFiles; }
        }

        public static string AMSystemHelp { get { return null; } }
        public static string ConfigurationFile { get { return null; } }
        /// <summary>Whether the dynamics product is installed; nothing is installed here.</summary>
        public static int DynamicsInstalled { get { return 0; } }

        /// <summary>The same variant flag under the name the start reads.</summary>
        public static bool IsBravilioProperties
        {
            get { return IsAspenProperties; }
        }

        /// <summary>The data base top of the active document, as the engine hands it out.</summary>
        public static object GetActiveDocAdbTop()
        {
            return BelneLia.LanroVex.UnmanagedWrapper.MmgSor.GetActiveDocAdbTop();
        }

        /// <summary>A logger that writes each message as one line to its file.</summary>
        public partial class DebugLogger : ILoggerFacade
        {
            public DebugLogger(string filePath)
            {
                FilePath = filePath;
            }

            public string FilePath { get; private set; }

            public void Log(string message, Category category, Priority priority)
            {
                System.IO.File.AppendAllText(FilePath, category + " (" + priority + "): " + message + Environment.NewLine);
            }
        }

        private static readonly System.Collections.Specialized.StringCollection _mostRecentlyUsedTemplates =
            new System.Collections.Specialized.StringCollection();

        /// <summary>The templates last picked for a new file, most recent first; callers edit it in place.</summary>
        public static System.Collections.Specialized.StringCollection MostRecentlyUsedTemplates
        {
            get { return _mostRecentlyUsedTemplates; }
        }

        // After the recent lists, as the settings file read for the default settings fills them.
        private static readonly ApplicationSettings _applicationSettings = new ApplicationSettings();

        /// <summary>Whether the program runs as the engine's second product; it does not here.</summary>
        public static bool IsCalvoVan { get { return false; } }
    }

    public enum MMMessageBoxButton { OK = 0, OKCancel = 1, YesNoCancel = 3, YesNo = 4, RetryCancel = 5, Ok = OK, MMMB_OK = OK, MMMB_OKCANCEL = OKCancel, MMMB_YESNOCANCEL = YesNoCancel, MMMB_YESNO = YesNo }

    public enum MMMessageBoxImage { None = 0, Hand = 16, Error = 16, Stop = 16, Question = 32, Exclamation = 48, Warning = 48, Asterisk = 64, Information = 64, MMMB_None = None, MMMB_IconError = Error, MMMB_IconQuestion = Question, MMMB_IconWarning = Warning, MMMB_Information = Information }

    public enum MMMessageBoxResult { None = 0, OK = 1, Cancel = 2, Abort = 3, Retry = 4, Ignore = 5, Yes = 6, No = 7, MMMB_None = 0, MMMB_OK = 1, MMMB_CANCEL = 2, MMMB_ABORT = 3, MMMB_RETRY = 4, MMMB_IGNORE = 5, MMMB_YES = 6, MMMB_NO = 7 }

    /// <summary>The program's message box: shows the text with WPF's message box, or the Windows Forms one for the buttons WPF lacks (Retry and Cancel; Abort, Retry and Ignore) (the help arguments have no help viewer here).</summary>
    public static partial class MMMessageBox
    {
        public static MMMessageBoxResult Show(string text, string caption)
        {
            return Show(null, text, caption, MMMessageBoxButton.OK, MMMessageBoxImage.None);
        }

        public static MMMessageBoxResult Show(Window owner, string text)
        {
            return Show(owner, text, string.Empty, MMMessageBoxButton.OK, MMMessageBoxImage.None);
        }

        public static MMMessageBoxResult Show(string text, string caption, MMMessageBoxButton button, MMMessageBoxImage image,
            bool isExportableToExcel = false, int inDefaultButton = 0, string helpFile = null, int contextId = -1)
        {
            return Show(null, text, caption, button, image, isExportableToExcel, inDefaultButton, helpFile, contextId);
        }

        public static MMMessageBoxResult Show(Window owner, string text, string caption, MMMessageBoxButton button = MMMessageBoxButton.OK, MMMessageBoxImage image = MMMessageBoxImage.None,
            bool isExportableToExcel = false, int inDefaultButton = 0, string helpFile = null, int contextId = -1)
        {
            // The platform's own button sets past Retry/Cancel (13 to 15), which neither box has, show as Yes, No and Cancel.
            if ((int)button > (int)MMMessageBoxButton.RetryCancel)
                button = MMMessageBoxButton.YesNoCancel;
            if (!Enum.IsDefined(typeof(MessageBoxButton), (int)button))
                return (MMMessageBoxResult)System.Windows.Forms.MessageBox.Show(text, caption, (System.Windows.Forms.MessageBoxButtons)button, (System.Windows.Forms.MessageBoxIcon)image);
            MessageBoxResult result = owner != null
                ? MessageBox.Show(owner, text, caption, (MessageBoxButton)button, (MessageBoxImage)image)
                : MessageBox.Show(text, caption, (MessageBoxButton)button, (MessageBoxImage)image);
            return (MMMessageBoxResult)result;
        }

        public static MMMessageBoxResult Show(string message)
        {
            return Show(null, message, string.Empty, MMMessageBoxButton.OK, MMMessageBoxImage.None);
        }

        /// <summary>The same box with a help topic to open from it.</summary>
        public static MMMessageBoxResult Show(string text, string caption, MMMessageBoxButton button, MMMessageBoxImage image, string helpTopic)
        {
            return Show(null, text, caption, button, image);
        }

        /// <summary>As the other form, with the default button given unsigned.</summary>
        public static MMMessageBoxResult Show(Window owner, string text, string caption, MMMessageBoxButton button, MMMessageBoxImage image,
            bool isExportableToExcel, uint inDefaultButton, string helpFile, int contextId)
        {
            return Show(owner, text, caption, button, image, isExportableToExcel, (int)inDefaultButton, helpFile, contextId);
        }
    }

    public partial interface IApwnDocument
    {
        CxsCase Case { get; }

        IApwnApplication Application { get; }
        ProblemModes ActiveMode { get; set; }
        void OnActivateShell();
        void OnAutomationOpen(string fileName);

        /// <summary>Has every open form and plot update its values from the case.</summary>
        void UpdateAllForms();

        /// <summary>Opens the flowsheet screen of the hierarchy at the path.</summary>
        bool ShowHierarchyScreen(string hierarchyPath);

        bool IsCurrentFlowsheetBatch { get; }
    }

    public partial interface IApwnApplication
    {
        IApwnDocument ActiveDocument { get; }

        event System.EventHandler ActiveDocumentChanged;
    }

    /// <summary>The exchanger design application, made on first use.</summary>
    public partial interface IAplusBJACWrapper
    {
        object BJACApp { get; }

        Type ComType { get; }

        bool IsInitialized { get; }

        string CompatibleExchangerVersionString { get; }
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

        public const string EnergyAnalysisGroup = "Energy Analysis";

        public const string PSVPlusGroup = "PSVPlus";

        /// <summary>The navigator group of a problem mode: Properties for the properties modes, else Simulation.</summary>
        public static string ConvertToNavigatorGroupKey(ProblemModes mode)
        {
            return mode == ProblemModes.Properties || mode == ProblemModes.Prop ? PropertiesGroup : SimulationGroup;
        }
    }

    /// <summary>Opens and closes the column analysis screens; present only where column analysis is installed.</summary>
    public partial interface IColumnAnalysisPresenter
    {
        void ShowHydraulicPlotsScreen(IUnityContainer container, string columnOptionPath, string header, ShowScreenOptions options);

        void CloseHydraulicPlotsScreen(IUnityContainer container, string columnOptionPath);

        bool TryAttachColumnInternalsContextualRibbon(object screen);
    }

    /// <summary>Writes an exception to the program's log.</summary>
    public static partial class ExceptionHelper
    {
        public static void Log(Exception exception, IUnityContainer container, string applicationName, string location, bool showMessage = false)
        {
            SystemEnvironment.Logger.Log(applicationName + ": " + location + ": " + exception, Category.Exception, Priority.High);
            if (showMessage)
            {
                MMMessageBox.Show(exception.Message, applicationName, MMMessageBoxButton.OK, MMMessageBoxImage.Error);
            }
        }
    }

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

    /// <summary>The document's modes (simulation, properties, safety, energy analysis, ...), by every name the program uses.</summary>
    public enum ProblemModes
    {
        APE,
        ApwnModeData,
        ApwnModeRun,
        BCHSCHSTATUS,
        Batch,
        Blocks,
        Check,
        DISTILLATIONMODE,
        Default,
        Dynamic,
        EDR,
        EO,
        EnergyAnalysis,
        EquationOriented,
        Evolution,
        FLOWSHEETINGMODE,
        Flowsheet,
        Generate,
        Input,
        Inputs,
        Normal,
        Optimization,
        PROBLEM_INIT,
        PSVExcelMode,
        PlantData,
        PlotWizard,
        Plus,
        Properties,
        PropertySetMode,
        Results,
        Run,
        SA,
        STANDALONEC,
        Safety,
        Simulation,
        SimulationWizard,
        Setup,
        Sizeup,
        Steady_State,
        Synthesis,
        UserModel,

        // The names the program uses for the same mode, one value each: the window sets the
        // Internal_ names, the document UM or PP after the run class (FLOWSHEET or the properties
        // one) and gives the flowsheet run class to pmMS, pmACMTool and pmDesignSpecFunc, the three
        // modes that are not properties; the rest are tested where another name makes the same decision.
        Internal_Simulation = Simulation,
        UM = Simulation,
        Sim = Simulation,
        SimulationMode = Simulation,
        SIMULATIONMODE = Simulation,
        SIMULATION = Simulation,
        Standard = Simulation,
        InputMode = Simulation,
        pmMS = Simulation,
        Internal_Properties = Properties,
        PP = Properties,
        PropertyMode = Properties,
        PropertiesMode = Properties,
        PROPERTYMODE = Properties,
        Prop = Properties,
        Property = Properties,
        PropertiesTab = Properties,
        pmProperties = Properties,
        APWN_PROPERTY = Properties,
        Internal_Safety = Safety,
        PSV = Safety,
        PSVMODE = Safety,
        PsvMode = Safety,
        Psv = Safety,
        PSVPlus = Safety,
        PsPlotting = Safety,
        ColumnAnalysis = Safety,
        pmACMTool = Safety,
        Internal_EnergyAnalysis = EnergyAnalysis,
        EnergyAnalysisMode = EnergyAnalysis,
        pmDesignSpecFunc = EnergyAnalysis
    }

    /// <summary>
    /// A command of the program's menus: runs its delegate, asks its can-execute delegate, and
    /// binds its key gesture on the target element where one is given; its sources ask again when
    /// it is raised and whenever WPF suggests a requery.
    /// </summary>
    public partial class ApwnCommand<T> : ICommand
    {
        private readonly Action<T> _execute;

        private readonly Func<T, bool> _canExecute;

        public ApwnCommand(Action<T> execute, Func<T, bool> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public ApwnCommand(Action<T> execute, Func<T, bool> canExecute, UIElement target, KeyGesture gesture)
            : this(execute, canExecute)
        {
            if (target != null && gesture != null)
                target.InputBindings.Add(new KeyBinding(this, gesture));
        }

        private EventHandler _canExecuteChanged;

        public event EventHandler CanExecuteChanged
        {
            add { _canExecuteChanged += value; CommandManager.RequerySuggested += value; }
            remove { _canExecuteChanged -= value; CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter is T ? (T)parameter : default(T));
        }

        public void Execute(object parameter)
        {
            if (_execute != null)
                _execute(parameter is T ? (T)parameter : default(T));
        }

        public void RaiseCanExecuteChanged()
        {
            EventHandler handler = _canExecuteChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        public ApwnCommand(Action<T> execute)
            : this(execute, null)
        {
        }
    }

    /// <summary>A command of the program's menus whose delegates take no parameter.</summary>
    public partial class ApwnCommand : ApwnCommand<object>
    {
        public ApwnCommand(Action execute)
            : this(execute, null)
        {
        }

        public ApwnCommand(Action execute, Func<bool> canExecute)
            : this(execute, canExecute, null, null)
        {
        }

        public ApwnCommand(Action execute, Func<bool> canExecute, UIElement target, KeyGesture gesture)
            : base(p => execute(), canExecute == null ? (Func<object, bool>)null : p => canExecute(), target, gesture)
        {
        }
    }

    /// <summary>One stream group of the flowsheet: its name, template, selection and display priority.</summary>
    public partial class StreamGroupInfo
    {
        public StreamGroupInfo(string name, string description, string template, bool isConditional, bool isOnProperty,
            string lineStyle, bool isBuiltIn, bool isActive, int priority)
        {
            Name = name;
            Description = description;
            Template = template;
            IsConditional = isConditional;
            IsOnProperty = isOnProperty;
            LineStyle = lineStyle;
            IsBuiltIn = isBuiltIn;
            Active = isActive;
            Priority = priority;
        }

        public string Name { get; private set; }

        public string Description { get; private set; }

        public string Template { get; private set; }

        public bool IsConditional { get; private set; }

        public bool IsOnProperty { get; private set; }

        public string LineStyle { get; private set; }

        public bool IsBuiltIn { get; private set; }

        public bool Active { get; private set; }

        public int Priority { get; private set; }
    }

    /// <summary>Reads and writes the document's stream groups.</summary>
    public partial interface IStreamGroupPresenter
    {
        IEnumerable<StreamGroupInfo> GetAllUserDefinedGroups();

        IEnumerable<StreamGroupInfo> GetAllActiveGroupsOrderByPriority();

        IEnumerable<StreamGroupInfo> GetAllGroupsOrderByPriority();

        IEnumerable<string> GetSelectedStreams(string userDefinedGroupName);

        bool SaveUserDefinedGroup(string userDefinedGroupName, IEnumerable<string> streams);

        string CreateNewUserDefinedGroup(IEnumerable<string> streams);

        IEnumerable<string> FastQueryAllMaterialStreams();

        IEnumerable<string> QueryAllMaterialStreams();

        IEnumerable<string> GetAllSections();

        string GetStreamGroupTemplate(string groupName);

        string GetPropertySIUnits(string propertyEngineName);
    }

    /// <summary>The control panel's view model: the run's message log and its control sequence.</summary>
    public partial interface IApwnSimulationViewModel
    {
        void Initialize(string strLoad, IApwnDocument document);

        void Load(object view);

        void Unload(object view);

        void Clear();

        string Save();

        string Messages();

        void WriteLine(string text);

        void OnSimStopped();
    }

    /// <summary>The run, step, stop and reinitialize commands of the active document.</summary>
    public partial interface IApwnSimulationCommands
    {
        IApwnDocument Document { get; set; }

        void RefreshRunCommands();
    }

    /// <summary>A node of the control panel's sequence tree: its text, image, tooltip and state.</summary>
    public abstract partial class SimualationSequenceNode
    {
        public virtual ImageSource Image { get; set; }

        public virtual string Text { get; set; }

        public virtual string Tooltip { get; set; }

        public virtual bool IsSelected { get; set; }

        public virtual bool IsExpanded { get; set; }
    }

    /// <summary>The review parameters menu item was clicked.</summary>
    public partial class ReviewParameterMenuItemEvent : CompositePresentationEvent<ReviewParameterMenuItemEventArgs> { }

    public partial class ReviewParameterMenuItemEventArgs : EventArgs
    {
    }

    /// <summary>The user's settings of the program, kept in the settings file of the user's application data folder.</summary>
    public partial class ApplicationSettings
    {
        /// <summary>The default settings start at what the settings file holds.</summary>
        public ApplicationSettings()
        {
            Read(this);
        }

        public bool EnergyAnalyzerIndependencyInstanceDialog { get; set; }

        public FileOptionDashboardState InitialDashboardState { get; set; }

        public object RibbonQATCustomization { get; set; }

        // The window's place is kept untyped, so that loading the settings needs no WPF assembly.
        private object _savedWindowPosition;

        private object _savedWindowSize;

        private object _savedWindowState;

        /// <summary>Where the window was last; null where none was saved.</summary>
        public System.Windows.Point? SavedWindowPosition
        {
            get { return _savedWindowPosition as System.Windows.Point?; }
            set { _savedWindowPosition = value; }
        }

        /// <summary>The window's last size; null where none was saved.</summary>
        public System.Windows.Size? SavedWindowSize
        {
            get { return _savedWindowSize as System.Windows.Size?; }
            set { _savedWindowSize = value; }
        }

        /// <summary>The window's last state; null where none was saved.</summary>
        public System.Windows.WindowState? SavedWindowState
        {
            get { return _savedWindowState as System.Windows.WindowState?; }
            set { _savedWindowState = value; }
        }

        private static string SettingsFile
        {
            get { return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), SystemEnvironment.ApplicationName, "settings.txt"); }
        }

        /// <summary>
        /// Writes the settings (each value a type's converter reads back: name, type, value), the
        /// recent files and the recent templates to the settings file, one a line, tab-separated.
        /// </summary>
        public void Save()
        {
            var lines = new List<string>();
            foreach (var field in typeof(ApplicationSettings).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic))
            {
                object value = field.GetValue(this);
                var converter = value == null ? null : System.ComponentModel.TypeDescriptor.GetConverter(value);
                if (converter != null && converter.CanConvertFrom(typeof(string)))
                    lines.Add(field.Name + "\t" + value.GetType().AssemblyQualifiedName + "\t" + converter.ConvertToInvariantString(value));
            }
            foreach (string file in SystemEnvironment.MostRecentlyUsedFiles)
                lines.Add("MostRecentlyUsedFiles\t\t" + file);
            foreach (string file in SystemEnvironment.MostRecentlyUsedTemplates)
                lines.Add("MostRecentlyUsedTemplates\t\t" + file);
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(SettingsFile));
            System.IO.File.WriteAllLines(SettingsFile, lines);
        }

        /// <summary>Reads the settings file again into the default settings.</summary>
        public static void ReloadDefault()
        {
            Read(SystemEnvironment.ApplicationSettings);
        }

        /// <summary>Reads the settings file into the settings and the recent lists; nothing where there is none yet.</summary>
        private static void Read(ApplicationSettings settings)
        {
            if (!System.IO.File.Exists(SettingsFile))
                return;
            SystemEnvironment.MostRecentlyUsedFiles.Clear();
            SystemEnvironment.MostRecentlyUsedTemplates.Clear();
            foreach (string line in System.IO.File.ReadAllLines(SettingsFile))
            {
                string[] parts = line.Split(new[] { '\t' }, 3);
                if (parts[0] == "MostRecentlyUsedFiles")
                    SystemEnvironment.MostRecentlyUsedFiles.Add(parts[2]);
                else if (parts[0] == "MostRecentlyUsedTemplates")
                    SystemEnvironment.MostRecentlyUsedTemplates.Add(parts[2]);
                else
                {
                    // A value whose type cannot be loaded here (the window's place without WPF) is left out.
                    var field = typeof(ApplicationSettings).GetField(parts[0], System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                    Type type = Type.GetType(parts[1]);
                    if (field != null && type != null)
                        field.SetValue(settings, System.ComponentModel.TypeDescriptor.GetConverter(type).ConvertFromInvariantString(parts[2]));
                }
            }
        }

        public bool HideInContextGuidanceButtons { get; set; }
    }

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

    /// <summary>The shell's service that shows the dialogs the modules ask for.</summary>
    public partial interface IDialogManager { }

    public partial class DriveDialogEventArgs : EventArgs
    {
        public bool? DialogResult { get; set; }

        public string DialogTitle { get; set; }

        public Type DialogType { get; set; }

        public object Doc { get; set; }
    }
    public partial class DriveDialogEvent : CompositePresentationEvent<DriveDialogEventArgs> { }

    /// <summary>The plots a batch process offers: the name, title and description of each.</summary>
    public partial class BatchPlotInfo
    {
        public BatchPlotInfo(string id, string title, string description)
        {
            ID = id;
            Title = title;
            Description = description;
        }

        public string ID { get; private set; }

        public string Title { get; private set; }

        public string Description { get; private set; }
    }

    /// <summary>Reads the time profiles of the shared data store under a path.</summary>
    public partial class ADSDataProvider
    {
        private readonly System.Collections.Generic.Dictionary<string, double> _values = new System.Collections.Generic.Dictionary<string, double>();

        /// <summary>The provider of a path of the shared data store; the stand-in has no store, so none.</summary>
        public static ADSDataProvider GetProvider(string path)
        {
            return null;
        }

        public bool TryGetValue(string name, out double value)
        {
            return _values.TryGetValue(name, out value);
        }
    }

    /// <summary>Shows the engine's own dialogs; the stand-in has none to show, so each returns the cancelled result.</summary>
    public partial class DialogDriver
    {
        public void ShowDialog(string dialogName)
        {
        }

        public int ShowSuperNextDlg(string key, string title, string message)
        {
            return 0;
        }

        public int ShowEOExportWzd(System.Windows.Window owner, string title, string root, int mode, int first, int second)
        {
            return 0;
        }

        public void ShowFileDialog(string argument, string path)
        {
        }

        public void ShowMoveErrorDlg(string path, bool show)
        {
        }

        public void ShowSimReportsDlg(System.Windows.Window owner, Microsoft.Practices.Unity.IUnityContainer container)
        {
        }

        public void ShowSimReportsDlgInPropertiesMode(System.Windows.Window owner, Microsoft.Practices.Unity.IUnityContainer container)
        {
        }
    }

    /// <summary>Prints the active screen.</summary>
    public partial interface IPrintPresenter
    {
        bool CanPrint { get; }

        bool CanPrintPreview { get; }

        bool CanPrintSetup { get; }

        void DoPrint();

        void DoPrintPreview();

        void DoPrintSetup();
    }

    /// <summary>
    /// Prints the active screen of the shell's active window. Each job is the screen's own where it
    /// does it (asked through IPrintSupport, which a screen may implement again); otherwise WPF's
    /// print dialog prints the screen's pages for the printable area (the screen itself where it
    /// gives none), on the printer and page that Page Setup chose last.
    /// </summary>
    public partial class PrintPresenter : IPrintPresenter
    {
        private readonly IUnityContainer _container;

        // Kept from job to job, so the queue and ticket chosen in Page Setup serve the next print.
        private readonly System.Windows.Controls.PrintDialog _printDialog = new System.Windows.Controls.PrintDialog();

        public PrintPresenter(IUnityContainer container)
        {
            _container = container;
        }

        public bool CanPrint
        {
            get
            {
                IPrintSupport screen = ActiveScreen;
                return screen != null && screen.CanPrint;
            }
        }

        public bool CanPrintPreview
        {
            get
            {
                IPrintSupport screen = ActiveScreen;
                return screen != null && screen.CanPrintPreview;
            }
        }

        public bool CanPrintSetup
        {
            get { return ActiveScreen != null; }
        }

        public void DoPrint()
        {
            ScreenContentControl screen = ActiveScreen;
            if (screen == null || ((IPrintSupport)screen).DoCustomPrint())
                return;
            if (_printDialog.ShowDialog() != true)
                return;
            System.Windows.Documents.FixedDocument document = CreateDocument(screen);
            if (document != null)
                _printDialog.PrintDocument(document.DocumentPaginator, screen.Header);
            else
                _printDialog.PrintVisual(screen, screen.Header);
        }

        public void DoPrintPreview()
        {
            ScreenContentControl screen = ActiveScreen;
            if (screen == null || ((IPrintSupport)screen).DoCustomPrintPreview())
                return;
            // Where the screen gives no pages, the preview shows the screen as it is printed, on one page.
            System.Windows.Documents.FixedDocument document = CreateDocument(screen)
                ?? CreateDocument(new FrameworkElement[] { new System.Windows.Shapes.Rectangle { Width = screen.ActualWidth, Height = screen.ActualHeight, Fill = new VisualBrush(screen) } }, PrintableArea);
            var preview = new Window
            {
                Title = screen.Header,
                Owner = Window.GetWindow(screen),
                Content = new System.Windows.Controls.DocumentViewer { Document = document }
            };
            preview.ShowDialog();
        }

        public void DoPrintSetup()
        {
            IPrintSupport screen = ActiveScreen;
            if (screen == null || screen.DoCustomPrintSetup())
                return;
            _printDialog.ShowDialog();
        }

        private ScreenContentControl ActiveScreen
        {
            get
            {
                IShellMainWindow window = _container.Resolve<IShellApplication>().ActiveWindow;
                return window == null ? null : window.ActiveScreen;
            }
        }

        private Size PrintableArea
        {
            get { return new Size(_printDialog.PrintableAreaWidth, _printDialog.PrintableAreaHeight); }
        }

        /// <summary>The screen's pages for the printable area as one fixed document; null where it gives none.</summary>
        private System.Windows.Documents.FixedDocument CreateDocument(IPrintSupport screen)
        {
            Size size = PrintableArea;
            return CreateDocument(screen.GeneratePrintPages(size), size);
        }

        /// <summary>The elements given, each on a page of the given size; null where there are none.</summary>
        private static System.Windows.Documents.FixedDocument CreateDocument(IEnumerable<FrameworkElement> pages, Size size)
        {
            System.Windows.Documents.FixedDocument document = null;
            foreach (FrameworkElement page in pages)
            {
                if (document == null)
                {
                    document = new System.Windows.Documents.FixedDocument();
                    document.DocumentPaginator.PageSize = size;
                }
                var fixedPage = new System.Windows.Documents.FixedPage { Width = size.Width, Height = size.Height };
                fixedPage.Children.Add(page);
                fixedPage.Measure(size);
                fixedPage.Arrange(new Rect(size));
                document.Pages.Add(new System.Windows.Documents.PageContent { Child = fixedPage });
            }
            return document;
        }
    }

    public partial class RibbonButtonChrome : System.Windows.Controls.ContentControl
    {
        public bool IsPressed { get; set; }
    }

    /// <summary>Keeps why the open forms are being closed.</summary>
    public static partial class FormClosingCauseHelper
    {
        public static FormClosingCause ClosingCause { get; private set; }

        public static void UpdateClosingCause(FormClosingCause cause)
        {
            ClosingCause = cause;
        }
    }

    /// <summary>Values the shell reads.</summary>
    public enum FormClosingCause
    {
        AppCloseWindow,
        Application,
        ApplicationExit,
        ApwnGeneral,
        ClosingCauseDefault,
        FileClose,
        NavigationGroupChange,
        None,
        SwitchingTheEnvironment,
        UnDefined,
        Unknown
    }

    public partial class DialogCommonHelper
    {
        /// <summary>The licence check for the split features: the stand-in grants no licence, so it always refuses.</summary>
        public bool CheckSplitLicense() { return false; }
    }

    /// <summary>
    /// The simulation's status messages: each has its key and the text the status bar shows, and
    /// equals a string that is either.
    /// </summary>
    public sealed partial class SimulationStatus
    {
        public static readonly SimulationStatus INPUT_CHANGED = new SimulationStatus("INPUT_CHANGED", "Input Changed");
        public static readonly SimulationStatus REFRESH = new SimulationStatus("REFRESH", "Refresh");
        public static readonly SimulationStatus REQUIRED_INPUT_INCOMPLETE = new SimulationStatus("REQUIRED_INPUT_INCOMPLETE", "Required Input Incomplete");
        public static readonly SimulationStatus REQUIRED_PROPERTIES_INPUT_COMPLETE = new SimulationStatus("REQUIRED_PROPERTIES_INPUT_COMPLETE", "Required Properties Input Complete");
        public static readonly SimulationStatus RESULTS_AVAILABLE = new SimulationStatus("RESULTS_AVAILABLE", "Results Available");
        public static readonly SimulationStatus RESULTS_AVAILABLE_WITH_ERRORS = new SimulationStatus("RESULTS_AVAILABLE_WITH_ERRORS", "Results Available with Errors");
        public static readonly SimulationStatus RESULTS_AVAILABLE_WITH_ERRORS_FIMMTOP = new SimulationStatus("RESULTS_AVAILABLE_WITH_ERRORS_FIMMTOP", "Results Available with Errors");
        public static readonly SimulationStatus RESULTS_AVAILABLE_WITH_WARNINGS = new SimulationStatus("RESULTS_AVAILABLE_WITH_WARNINGS", "Results Available with Warnings");

        private SimulationStatus(string key, string localized)
        {
            Key = key;
            Localized = localized;
        }

        public string Key { get; private set; }

        public string Localized { get; private set; }

        public override bool Equals(object obj)
        {
            string text = obj as string;
            return text != null ? text == Key || text == Localized : ReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            return Key.GetHashCode();
        }

        public override string ToString()
        {
            return Localized;
        }
    }

    /// <summary>Values the shell reads.</summary>
    public enum DistillationChooseType
    {
        AzeoSearch,
        ResidueCurves,
        TernaryCurves,
        TernaryMaps
    }

    /// <summary>Shows and closes the model library palette.</summary>
    public partial interface IModelLibraryPresenter
    {
        object ActivePalette { get; }

        void ShowModelLibraryPalette();

        void CloseModelLibraryPalette();
    }

    /// <summary>Values the shell reads.</summary>
    public enum CxsQuantityClass
    {
        Time
    }

    /// <summary>Lets the navigator services of the modules follow and veto the navigator's group changes; none is registered here.</summary>
    public static partial class NavigatorServiceExtensions
    {
        public static void CheckNavigatorServices(SelectedNavigationGroupChangingEventArgs args) { }

        /// <summary>Whether a navigator service set up the group for the first showing; none is registered here, so none did.</summary>
        public static bool SetupNavigatorServicesForInitialization(NavigatorBar navigatorBar, string groupKey) { return false; }

        public static void NotifyGroupChangedToNavigatorServices(NavigatorBar navigatorBar, NavigatorView oldGroup, NavigatorView newGroup, bool beforeModeChange) { }
    }

    /// <summary>Values the shell reads.</summary>
    public enum FileOptionDashboardState
    {
        Collapsed,
        Expanded,
        Large,
        Off,
        Small,
        TurnedOff
    }

    /// <summary>The dialog that picks a distillation synthesis tool.</summary>
    public partial class DistillationSynthesis : System.Windows.Window
    {
        public DistillationSynthesis(string title, bool haveSplitLicense)
        {
            Title = title;
            HaveSplitLicense = haveSplitLicense;
        }

        public bool HaveSplitLicense { get; private set; }

        public int DistillationContinue { get; set; }

        public int DistillationUserChoose { get; set; }

        public bool? DontShowDistillationDialog { get; set; }
    }

    /// <summary>Visible when the value is the key of one of the NavigationGroupKeys fields named in the parameter (comma separated).</summary>
    public partial class IsStringValueToVisibleConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            foreach (string name in (parameter as string ?? string.Empty).Split(','))
            {
                System.Reflection.FieldInfo field = typeof(NavigationGroupKeys).GetField(name.Trim());
                if (field != null && Equals(field.GetValue(null), value))
                    return System.Windows.Visibility.Visible;
            }
            return System.Windows.Visibility.Collapsed;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }

    /// <summary>Values the shell reads.</summary>
    public static partial class ObjectState
    {
        public const int DISABLE = 0;

        public const int IDLE = 1;
    }

    public partial class BoundCommand
    {
        public bool IsEnabled { get; set; }
    }

    /// <summary>Mends the variables of custom forms when flowsheet objects move, are renamed or deleted; no custom form is open here.</summary>
    public static partial class CustomFormVariableRepairer
    {
        public static void RepairAllForMovingSelection(BelneLia.LanroVex.Infrastructure.Events.MoveSelectionEventArgs args) { }

        public static void RepairAllForObjectRenaming(BelneLia.LanroVex.Infrastructure.Events.ObjectRenamedAnywhereEventArgs args) { }

        public static void RepairAllForObjectDeleting(BelneLia.LanroVex.Infrastructure.Events.ObjectDeletedAnywhereEventArgs args) { }
    }

    public partial interface IFlowsheetScreenPresenter
    {
        void ShowFlowsheetScreen(string navigationGroupKey, string hierarchy);
    }

    public static partial class ApwnExceptionHelper
    {
        /// <summary>Whether an engine error is thrown as an exception at once.</summary>
        public static bool AutoThrowOnSmgeError { get; private set; }

        public static void SetAutoThrowOnSmgeError(bool autoThrow)
        {
            AutoThrowOnSmgeError = autoThrow;
        }
    }

    /// <summary>The energy analysis operations whose completion is reported.</summary>
    public enum EAOperations
    {
        RunSA,
        RunEA,
        Close,
        AutoLoadBalance,
        LoadBalance
    }

    public partial interface IMolecularEditorPresenter
    {
        void SimplyOpenMolecularEditor();
    }

    /// <summary>An exchanger design application's automation object.</summary>
    public partial interface IATVApp
    {
        string Name { get; }

        IATVScalars Scalars { get; }

        IATVArrays Arrays { get; }
    }

    /// <summary>One input of an exchanger design application.</summary>
    public partial interface IATVItem
    {
        bool Enabled { get; set; }
    }

    public partial interface IATVScalars
    {
        IATVItem this[string name] { get; }
    }

    /// <summary>The library of custom models; no library is loaded here, so no model is found.</summary>
    public static partial class ACMModelLibraryHelper
    {
        public static object ACM_FindModel(string modelType) { return null; }

        public static string ACM_GetModelProperty(object model, string property) { return null; }
    }

    /// <summary>The engine's folder picker; the stand-in has no dialog, so nothing is picked.</summary>
    public partial class MMBrowseForFolderM
    {
        public string Caption { get; set; }

        public string Description { get; set; }

        public string InitialFolder { get; set; }

        public string SelectedPath { get; set; }

        public System.IntPtr HwndOwner { get; set; }

        public bool ShowEditBox { get; set; }

        public bool ShowHelpContext { get; set; }

        public bool ShowNewFolderButton { get; set; }

        public bool? ShowWindow()
        {
            return false;
        }
    }

    /// <summary>The regression cases of the next run; the engine reads them.</summary>
    public partial class DrsRegressionRun
    {
        public void SetRunCase(string regressionName, int run) { }
    }

    /// <summary>The model libraries of the engine; none is loaded here.</summary>
    public static partial class ModelLibraryHelper
    {
        public static bool GetModelCategoryByBlockName(string fullBlockName, ref int blockClass) { return false; }

        public static void RefreshApwnLibraries() { }
    }

    /// <summary>The dialog that creates a property set.</summary>
    public partial class CreateProperty
    {
        private static readonly CreateProperty _defaultDialog = new CreateProperty();

        private readonly System.Collections.Generic.List<string> _existingIds = new System.Collections.Generic.List<string>();

        public static CreateProperty DefaultCreatePropertyDialog
        {
            get { return _defaultDialog; }
        }

        public System.Collections.Generic.List<string> ExistingIds
        {
            get { return _existingIds; }
        }

        private string _currentPropertySetID;

        /// <summary>The id chosen in the wizard; no wizard is shown here, so the default id it was given.</summary>
        public string CurrentPropertySetID
        {
            get { return _currentPropertySetID ?? DefaultPropertySetID; }
            set { _currentPropertySetID = value; }
        }

        public string DefaultPropertySetID { get; set; }

        public string Description { get; set; }

        public bool IsCancelled { get; set; }

        public bool SearchPropertyOnly { get; set; }
    }

    /// <summary>Values the shell reads.</summary>
    public enum TriState_Enum
    {
        No,
        Yes
    }

    public partial class LoadResults
    {
        /// <summary>Restarts the engine; there is no engine here.</summary>
        public void Restart() { }
    }

    /// <summary>A screen that brings ribbon groups of its own into a tab of the shell's ribbon while it is active.</summary>
    public partial interface IRibbonEmbeddable
    {
        string TargetRibbonTab { get; }

        System.Collections.Generic.IEnumerable<Infragistics.Windows.Ribbon.RibbonGroup> RibbonGroups { get; }
    }

    /// <summary>The dialog that reorders the components.</summary>
    public partial class ReorderComp : System.Windows.Window
    {
        public void InitialSelectedComponent(string component) { }
    }

    public partial class DefaultCreatePropertyDialog
    {
        /// <summary>Whether the last property dialog was cancelled.</summary>
        public static bool IsCancelled { get; set; }
    }

    public partial class FindComponentModule
    {
        public static Microsoft.Practices.Unity.IUnityContainer Container { get; set; }
    }

    public partial interface IATVArrays
    {
        IATVItem this[string name] { get; }
    }

    /// <summary>Values the shell reads.</summary>
    public static partial class SaveAsType
    {
        public const int NL = 0;
    }

    /// <summary>The program's own cursors; the stand-in has no cursor files, so the system's busy cursor stands for them.</summary>
    public partial class CustomCusors
    {
        public static System.Windows.Input.Cursor SimulatingCursorBlue
        {
            get { return System.Windows.Input.Cursors.AppStarting; }
        }
    }

    /// <summary>The look-up actions of the case.</summary>
    public static partial class CxsLookupActions
    {
        public const string LookupFlowsheetFilename = "LookupFlowsheetFilename";
    }

    /// <summary>The embedded browser library of the help viewer; the stand-in has none to load.</summary>
    public static partial class HtmlHelpCefLibMgr
    {
        public static void InitLib() { }
    }

    public partial class ApwnPanelControl { }

    /// <summary>A disabled safety-analysis group is shown dimmed: full opacity when enabled, half when not.</summary>
    public partial class PSVGroupIsEnabledToOpacityConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value is bool && (bool)value ? 1.0 : 0.5;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }

    /// <summary>The tooltip of the safety-analysis group from whether it is enabled and whether the simulation group is selected; the stand-in has no tooltip texts, so none.</summary>
    public partial class PSVGroupIsEnabledSimulationEnvironmentToTooltipMultiConverter : System.Windows.Data.IMultiValueConverter
    {
        public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }

    public static partial class MMProductCodeUnmanaged
    {
        public const int MMPRODUCTCODE_APLUS = 1;
    }

    public static partial class CommonShellWindowExtensions
    {
        /// <summary>Whether the window shows its start-up dialog.</summary>
        public static bool IsStartupDialogLoaded(CommonShellWindow window)
        {
            return window.StartupDialogOptions != null;
        }
    }

    /// <summary>A pane of the dock manager that holds a screen.</summary>
    public partial class ContentPane : System.Windows.Controls.ContentControl
    {
        public PaneCloseAction CloseAction { get; set; }
    }

    public enum PaneCloseAction
    {
        HidePane,
        RemovePane
    }

    /// <summary>A placeholder screen that shows nothing.</summary>
    public partial class EmptyScreenContentControl : ScreenContentControl { }

    /// <summary>Moves the ribbon groups of the screen that stops being active out of the ribbon, and those of the new one in.</summary>
    public static partial class RibbonEmbedHelper
    {
        public static void UpdateEmbeddedRibbon(IRibbonEmbeddable oldScreen, IRibbonEmbeddable newScreen, Infragistics.Windows.Ribbon.XamRibbon ribbon)
        {
            if (ribbon == null)
                return;
            if (oldScreen != null && oldScreen.RibbonGroups != null)
            {
                foreach (Infragistics.Windows.Ribbon.RibbonTabItem tab in ribbon.Tabs)
                {
                    foreach (Infragistics.Windows.Ribbon.RibbonGroup group in oldScreen.RibbonGroups)
                        tab.RibbonGroups.Remove(group);
                }
            }
            if (newScreen != null && newScreen.RibbonGroups != null)
            {
                foreach (Infragistics.Windows.Ribbon.RibbonTabItem tab in ribbon.Tabs)
                {
                    if (tab.Name != newScreen.TargetRibbonTab)
                        continue;
                    foreach (Infragistics.Windows.Ribbon.RibbonGroup group in newScreen.RibbonGroups)
                    {
                        if (!tab.RibbonGroups.Contains(group))
                            tab.RibbonGroups.Add(group);
                    }
                }
            }
        }
    }

    public partial interface IUnitProcedureResultSummaryPresenter
    {
        void ShowResultSummaryScreen(string batchFlowsheetPath);
    }

    /// <summary>The column analysis of a simulation; no analysis engine here.</summary>
    public partial interface IColumnAnalyzerModel
    {
        bool IsColumnRegistered(string columnPath);
        int NumofRegisteredSections();
        void PartialRun(bool showDialog);
        void RefreshHydraulicPlot(BelneLia.ColumnAnalysis.UserInterfaces.Contracts.CADataType.CARefreshEnum refresh, string name, string section, string option);
        void Run(bool showDialog);
        void UpdateColumnInternalLevelResultData(string columnInternalPath);
    }
    /// <summary>A failure of the application to start or reach its engine.</summary>
    public partial class ApwnException : System.Exception
    {
        public ApwnException(string message) : base(message) { }
    }

    /// <summary>The stream report templates.</summary>
    public partial interface IStreamReportPresenter
    {
        IList<string> GetTemplates(bool includeDefault);

        /// <summary>The stream groups: caption and key of each.</summary>
        IEnumerable<System.Tuple<string, string>> GetStreamGroups();

        bool CanOpenReport(object flowsheetContext, string streamGroup);
    }

    public partial class DialogDriver
    {
        /// <summary>Asks a question the user may choose not to be asked again (buttons 1: OK and Cancel); 1 for OK, else 0. The stand-in asks every time.</summary>
        public int DontAskMB(string message, string settingKey, int buttons)
        {
            return MMMessageBox.Show(message, SystemEnvironment.ApplicationName, buttons == 1 ? MMMessageBoxButton.OKCancel : MMMessageBoxButton.OK, MMMessageBoxImage.Question) == MMMessageBoxResult.OK ? 1 : 0;
        }
    }

    public partial class NodeHelper : System.IDisposable
    {
        public void Dispose() { }

        /// <summary>Imports the file into the hierarchy block; no engine here, so nothing is imported.</summary>
        public bool ImportToHierarchy(string fileName, string hierarchy) { return false; }

        /// <summary>The engine's reconcile queries on a node; no engine here, so nothing can be reconciled.</summary>
        public bool NodeCanDoReconcile(object node) { return false; }

        public bool CanBlocksReconcile(object node, bool checkAll) { return false; }

        public bool NodeGetReconcileCode(object node, ref uint reconcileCode, ref bool exist, ref bool reconcileByVariable, ref bool longReconcile) { return false; }

        public int NodeGetReconcileLongCode(bool exist, bool reconcileByVariable, bool flag, bool feed, bool tear, bool input, bool other,
            int inputRadio, int tpRadio, int cfRadio, int mimoleRadio, int cimoleRadio) { return 0; }

        /// <summary>The engine's code of a node attribute; no engine here, so 0.</summary>
        public int GetCode(NodeAttributeCodeKeys key) { return 0; }
    }

    public enum NodeAttributeCodeKeys
    {
        ACTIVE
    }

    public static partial class ShellSettingsSerializer
    {
        /// <summary>Writes the document's shell settings to the file; the stand-in shell keeps none.</summary>
        public static void SaveDocumentShellSettings(IUnityContainer container, string fileName) { }

        /// <summary>Reads the document's shell settings from the file; the stand-in shell keeps none, so nothing is read.</summary>
        public static bool LoadDocumentShellSettings(IUnityContainer container, string fileName) { return false; }
    }

    public partial class EAUpdateEventArgs : System.EventArgs
    {
        public EAOperations opt { get; set; }
    }

    /// <summary>The user's settings of the program.</summary>
    public partial class ApplicationSettings
    {

        /// <summary>The stream report template a new stream summary starts from.</summary>
        public string DefaultStreamSummaryTemplate { get; set; }
    }

    /// <summary>Keeps why the open forms are being closed.</summary>
    public static partial class FormClosingCauseHelper
    {

        /// <summary>Why the forms are being closed; reset to the default once read when asked.</summary>
        public static FormClosingCause GetClosingCause(bool reset)
        {
            FormClosingCause cause = ClosingCause;
            if (reset)
                ClosingCause = FormClosingCause.ClosingCauseDefault;
            return cause;
        }
    }

    /// <summary>The stream report templates.</summary>
    public partial interface IStreamReportPresenter
    {

        string GetDefaultTemplate();
    }

    public partial class NodeHelper : System.IDisposable
    {

        /// <summary>The navigator path and type name of a model; no engine here, so both stay as they are.</summary>
        public void GetCurrentModelInformation(BelneLia.LanroVex.Aosapfs.IAModel model, ref string nodePath, ref string modelTypeName) { }

        public void GetCurrentModelFullName(BelneLia.LanroVex.Aosapfs.IAModel model, ref string fullName) { }

        public void CurrentModelIsHierarchy(BelneLia.LanroVex.Aosapfs.IAModel model, ref bool isHierarchy) { }

        /// <summary>The time stamp text for the case file; without the engine, the current time.</summary>
        public void GetTimeStamp(ref string timeStamp, string caseFileName) { timeStamp = System.DateTime.Now.ToString(); }
    }

    /// <summary>A screen that holds its own container.</summary>
    public partial interface IUnityContainerHost
    {
        IUnityContainer UnityContainer { get; }
    }

    /// <summary>A plot type that a plot wizard module offers.</summary>
    public partial interface IRibbonPlotWizardType
    {
        string Name { get; }

        string TagID { get; }

        System.Drawing.Image ImageIcon { get; }

        string TooltipHeaderForRibbonItem { get; }

        string TooltipContentForRibbonItem { get; }

        object CxsNode { get; set; }

        bool HasInputDialog { get; }

        void Context(object node, ref object context, ref int contextOut);

        void SetConfigData(string configData);

        void ShowInputDialog();

        void GetConfigData(ref string configData);
    }

    public partial interface IRibbonPlotWizardMgr
    {
        void SetContext(object node, ref object context);

        void SupportedPlotTypes(ref List<string> plotTypes);

        void GetPlotType(string plotTypeId, ref IRibbonPlotWizardType plotType);
    }

    public partial interface IRibbonAdhocPlotMgr
    {
        void DisplayDialog(object page, bool parametric, ref bool dialogResult, ref string batchSepSettings);
    }

    public partial interface IRibbonAdsAdhocPlotMgr
    {
        void DisplayDialog(object node, IUnityContainer container, ref bool dialogResult, ref object plot);
    }

    public static partial class RibbonEmbedHelper
    {
        /// <summary>Puts the screen's ribbon groups on its ribbon tab again; the stand-in shell embeds none.</summary>
        public static void UpdateEmbeddedRibbon(IRibbonEmbeddable screen)
        {
        }
    }

    public partial interface IApwnSimulationViewModel
    {
        /// <summary>A stop of the run was asked for.</summary>
        void OnStopPending();
    }

    public partial class DialogDriver
    {
        /// <summary>The context the engine's dialogs are shown on; kept as set.</summary>
        public static System.Threading.SynchronizationContext SyncContext { get; set; }

        /// <summary>The type of the engine's dialog of that name; none here.</summary>
        public System.Type GetType(string dialogName)
        {
            return null;
        }

        /// <summary>The engine's reinitialize dialog; no dialog here: the case's whole simulation is reinitialized, as its OK does.</summary>
        public bool ShowSimReinitDlg(System.Windows.Window owner, Microsoft.Practices.Unity.IUnityContainer container)
        {
            return container.Resolve<BelneLia.AspenCxs.CxsCase>().InvokeAction("Top.Solver", "Reinitialize") != null;
        }

        public void ShowStopPointManagerDlg(System.Windows.Window owner, Microsoft.Practices.Unity.IUnityContainer container)
        {
        }

        public void ShowMoveToPointManagerDlg(System.Windows.Window owner, Microsoft.Practices.Unity.IUnityContainer container)
        {
        }
    }

    public partial class ApplicationSettings
    {
        /// <summary>Whether the control panel shows its calculation sequence.</summary>
        public bool SequenceViewShown { get; set; }
    }

    /// <summary>The engine's operations on the nodes of its data tree (node arguments are the engine's nodes); no engine here.</summary>
    public partial class NodeHelper
    {
        /// <summary>The attribute number of a node operation; none here.</summary>
        public int GetCode(int operation) { return -1; }

        /// <summary>Whether the node is enabled (1) or not (0); no engine here, so not.</summary>
        public int NodeIsEnabled(object node) { return 0; }

        public void RMBDelete(object parentNode, string id, ref string errorMessage) { }

        /// <summary>Clears the node with the option; 1 where it was cleared, none here.</summary>
        public int RMBClear2(object node, int optionCode) { return 0; }

        public void RMBImport(object node) { }

        public void RMBEOImport(object node) { }

        public void RMBEOExport(object node) { }

        public bool NodeGetAttributeTypeForEOExportImport(object node, short attribute) { return false; }

        public bool NodeGetAttributeValueForEOExportImport(object node, short attribute) { return false; }
    }

    public partial interface IModelLibraryPresenter
    {
        bool CanAppendToTemplate(object rootModel, object node);

        void AppendToTemplate(object rootModel, object node);
    }

    /// <summary>The stream report templates.</summary>
    public partial interface IStreamReportPresenter
    {

        /// <summary>Opens the stream summary for the context (the flowsheet's context type), the node path and the stream group.</summary>
        void OpenStreamSummaryReport(System.Enum context, string mainNodePath, object streamGroup);
    }

    /// <summary>
    /// The stream report library's presenter (the library is not here): the stream groups the
    /// browser's Stream Groups folder shows, no templates of its own beyond the default the settings
    /// keep, and the stream summary form opened through the document as a browser click opens it.
    /// </summary>
    public partial class StreamReportPresenter : IStreamReportPresenter
    {
        private readonly IUnityContainer _container;

        public StreamReportPresenter(IUnityContainer container)
        {
            _container = container;
        }

        /// <summary>The default template the settings keep, where one is kept.</summary>
        public IList<string> GetTemplates(bool includeDefault)
        {
            var templates = new List<string>();
            string template = GetDefaultTemplate();
            if (!string.IsNullOrEmpty(template))
                templates.Add(template);
            return templates;
        }

        public string GetDefaultTemplate()
        {
            return SystemEnvironment.ApplicationSettings.DefaultStreamSummaryTemplate;
        }

        /// <summary>The built-in groups, then the case's own (from the program's stream group presenter): caption and key.</summary>
        public IEnumerable<Tuple<string, string>> GetStreamGroups()
        {
            var groups = new List<Tuple<string, string>>
            {
                Tuple.Create(BelneLia.LanroVex.Localization.GridFormsResources.StreamReport_StreamGroup_BuiltIn_All, "ALL"),
                Tuple.Create(BelneLia.LanroVex.Localization.GridFormsResources.StreamReport_StreamGroup_BuiltIn_Feeds, "FEEDS"),
                Tuple.Create(BelneLia.LanroVex.Localization.GridFormsResources.StreamReport_StreamGroup_BuiltIn_Initialized, "INITIAL"),
                Tuple.Create(BelneLia.LanroVex.Localization.GridFormsResources.StreamReport_StreamGroup_BuiltIn_Products, "PRODUCTS"),
                Tuple.Create(BelneLia.LanroVex.Localization.GridFormsResources.StreamReport_StreamGroup_BuiltIn_Tears, "TEARS"),
                Tuple.Create(BelneLia.LanroVex.Localization.GridFormsResources.StreamReport_StreamGroup_BuiltIn_Boundary, "BOUNDARY"),
                Tuple.Create(BelneLia.LanroVex.Localization.GridFormsResources.StreamReport_StreamGroup_BuiltIn_Charge, "CHARGE")
            };
            foreach (StreamGroupInfo group in _container.Resolve<IStreamGroupPresenter>().GetAllUserDefinedGroups())
                groups.Add(Tuple.Create(group.Name, group.Name));
            return groups;
        }

        /// <summary>Holds in a flowsheet context (any but None).</summary>
        public bool CanOpenReport(object flowsheetContext, string streamGroup)
        {
            return flowsheetContext != null && flowsheetContext.ToString() != "None";
        }

        /// <summary>
        /// Publishes the stream summary form that Results Summary > Streams names, on the data path
        /// of the main node ("Blocks.H1.Blocks.B1" is "Top.appModelV8.Blocks.H1.Data.Blocks.B1", none
        /// the main flowsheet); a flowsheet or hierarchy context shows its Results Summary record, as
        /// the browser does. The group chosen names the form's tab.
        /// </summary>
        public void OpenStreamSummaryReport(System.Enum context, string mainNodePath, object streamGroup)
        {
            string main = "Top.appModelV8";
            if (!string.IsNullOrEmpty(mainNodePath))
                main += "." + mainNodePath.Replace(".Blocks.", ".Data.Blocks.").Replace(".Streams.", ".Data.Streams.");
            if (context.ToString() == "Flowsheet" || context.ToString() == "Hierarchy")
                main += string.IsNullOrEmpty(mainNodePath) ? ".Results Summary" : ".Data.Results Summary";
            string group = streamGroup as string;
            string caption = string.IsNullOrEmpty(group) ? null : GetStreamGroups().Where(g => g.Item2 == group).Select(g => g.Item1).FirstOrDefault() ?? group;
            var args = new BelneLia.LanroVex.Infrastructure.Events.ShowFormEventArgs
            {
                FormProgId = "MMStreamSum.MMStreamSum_Summar",
                FormKey = caption == null ? main : main + "." + group,
                Header = caption == null ? "Stream Summary" : "Stream Summary - " + caption,
                PathKey = main,
                ResultsOnly = true
            };
            args.Parameters["main"] = main;
            _container.Resolve<Microsoft.Practices.Composite.Events.IEventAggregator>().GetEvent<BelneLia.LanroVex.Infrastructure.Events.ShowFormEvent>().Publish(args);
        }
    }

    public static partial class CommandExtensions
    {
        /// <summary>Has the command's sources ask it again whether it can run.</summary>
        public static void RaiseCanExecuteChanged(this ICommand command)
        {
            var delegateCommand = command as DelegateCommand<object>;
            var apwnCommand = command as ApwnCommand<object>;
            if (delegateCommand != null)
                delegateCommand.RaiseCanExecuteChanged();
            else if (apwnCommand != null)
                apwnCommand.RaiseCanExecuteChanged();
            else
                CommandManager.InvalidateRequerySuggested();
        }
    }
}

namespace BelneLia.LanroVex.Infrastructure.Events
{
    using System;
    using BelneLia.LanroVex.Infrastructure;
    using Microsoft.Practices.Composite.Presentation.Events;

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

        public bool? ResultsOnly { get; set; }

        public bool? CloseContentOnUnload { get; set; }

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

    public partial class ABEIntegrationEvent : CompositePresentationEvent<EventArgs> { }

    public partial class AOLAfterOpenCompoundFileEvent : CompositePresentationEvent<AOLAfterOpenCompoundFileEventArgs> { }

    public partial class AOLAfterOpenCompoundFileEventArgs : EventArgs { }

    public partial class AOLAfterSaveCompoundFileEvent : CompositePresentationEvent<AOLAfterSaveCompoundFileEventArgs> { }

    public partial class AOLAfterSaveCompoundFileEventArgs : EventArgs { }

    public partial class AOLBeforeOpenCompoundFileEvent : CompositePresentationEvent<AOLBeforeOpenCompoundFileEventArgs> { }

    public partial class AOLBeforeOpenCompoundFileEventArgs : EventArgs { }

    public partial class AOLBeforeSaveCompoundFileEvent : CompositePresentationEvent<AOLBeforeSaveCompoundFileEventArgs> { }

    public partial class AOLBeforeSaveCompoundFileEventArgs : EventArgs { }

    public partial class AOLCloseEvent : CompositePresentationEvent<AOLCloseEventArgs> { }

    public partial class AOLCloseEventArgs : EventArgs { }

    public partial class AOLSaveAsEvent : CompositePresentationEvent<AOLSaveAsEventArgs> { }

    public partial class AOLSaveAsEventArgs : EventArgs { }

    public partial class AOLSaveEvent : CompositePresentationEvent<AOLSaveEventArgs> { }

    public partial class AOLSaveEventArgs : EventArgs { }

    public partial class ActiveModeChangedEvent : CompositePresentationEvent<ActiveModeChangedEventArg> { }

    public partial class ActiveModeChangedEventArg : EventArgs { }

    public partial class AddFlowsheetSectionEvent : CompositePresentationEvent<AddFlowsheetSectionEventArgs> { }

    public partial class AddFlowsheetSectionEventArgs : EventArgs { }

    public partial class AspenProcessManualEvent : CompositePresentationEvent<AspenProcessManualEventArgs> { }

    public partial class AspenProcessManualEventArgs : EventArgs { }

    public partial class BatchSetCompletedEvent : CompositePresentationEvent<BatchSetCompletedEventArgs> { }

    public partial class BeforeSavingEvent : CompositePresentationEvent<BeforeSavingEventArgs> { }

    public partial class BeforeSavingEventArgs : EventArgs { }

    public partial class BirdcageEvent : CompositePresentationEvent<BirdcageEventArgs> { }

    public partial class BirdcageEventArgs : EventArgs { }

    public partial class CancelOpenDocumentEvent : CompositePresentationEvent<CancelOpenDocumentEventArgs> { }

    public partial class CancelOpenDocumentEventArgs : EventArgs { }

    public partial class CustomFormDeleteEvent : CompositePresentationEvent<CustomFormDeleteEventArgs> { }

    public partial class CustomFormDeleteEventArgs : EventArgs { }

    public partial class CustomFormPlaceOnFlowsheetEvent : CompositePresentationEvent<CustomFormPlaceOnFlowsheetEventArgs> { }

    public partial class CustomFormPlaceOnFlowsheetEventArgs : EventArgs { }

    public partial class CustomFormRenameEvent : CompositePresentationEvent<CustomFormRenameEventArgs> { }

    public partial class CustomFormRenameEventArgs : EventArgs { }

    public partial class DisposeDataGridCageEvent : CompositePresentationEvent<DisposeDataGridCageEventArgs> { }

    public partial class DisposeDataGridCageEventArgs : EventArgs { }

    public partial class EnergyAnalysisAutoCompleteEvent : CompositePresentationEvent<EventArgs> { }

    public partial class FODFindObjectInFlowsheetEvent : CompositePresentationEvent<FODFindObjectInFlowsheetEventArgs> { }

    public partial class FODFindObjectInFlowsheetEventArgs : EventArgs { }

    public partial class FODOpenFormInPSVEvent : CompositePresentationEvent<FODOpenFormInPSVEventArgs> { }

    public partial class FODOpenFormInPSVEventArgs : EventArgs { }

    public partial class FlowsheetSectionChangedEvent : CompositePresentationEvent<FlowsheetSectionChangedEventArgs> { }

    public partial class FlowsheetSectionChangedEventArgs : EventArgs { }

    public partial class GetAllSectionNamesEvent : CompositePresentationEvent<GetAllSectionNamesEventArgs> { }

    public partial class GetAllSectionNamesEventArgs : EventArgs { }

    public partial class GetPropertySIUnitsEvent : CompositePresentationEvent<GetPropertySIUnitsEventArgs> { }

    public partial class GetPropertySIUnitsEventArgs : EventArgs { }

    public partial class GetSelectedStreamsInStreamGroupEvent : CompositePresentationEvent<GetSelectedStreamsInStreamGroupEventArgs> { }

    public partial class GetSelectedStreamsInStreamGroupEventArgs : EventArgs { }

    public partial class GetStreamSummaryTemplateNamesEvent : CompositePresentationEvent<GetStreamSummaryTemplateNamesEventArgs> { }

    public partial class GetStreamSummaryTemplateNamesEventArgs : EventArgs { }

    public partial class HierarchyBlockRenameEvent : CompositePresentationEvent<HierarchyBlockRenameEventArgs> { }

    public partial class HierarchyBlockRenameEventArgs : EventArgs { }

    public partial class ImportAssayEvent : CompositePresentationEvent<ImportAssayEventArgs> { }

    public partial class ImportAssayEventArgs : EventArgs { }

    public partial class IsIPEInstalledRetrieveEvent : CompositePresentationEvent<IsIPEInstalledRetrieveEventArgs> { }

    public partial class IsIPEInstalledRetrieveEventArgs : EventArgs { }

    public partial class IsNormalRunEvent : CompositePresentationEvent<IsNormalRunEventArgs> { }

    public partial class IsNormalRunEventArgs : EventArgs { }

    public partial class PFSContextMenuItemBlockTypeRetrieveEvent : CompositePresentationEvent<PFSContextMenuItemBlockTypeRetrieveEventArgs> { }

    public partial class PFSContextMenuItemBlockTypeRetrieveEventArgs : EventArgs { }

    public partial class PFSContextMenuItemIconRetrieveEvent : CompositePresentationEvent<PFSContextMenuItemIconRetrieveEventArgs> { }

    public partial class PFSContextMenuItemIconRetrieveEventArgs : EventArgs { }

    public partial class PSVDeleteFromTreeViewEvent : CompositePresentationEvent<PSVDeleteFromTreeViewEventArgs> { }

    public partial class PSVDeleteFromTreeViewEventArgs : EventArgs { }

    public partial class PSVGetObjectStatusCodeEvent : CompositePresentationEvent<PSVGetObjectStatusCodeEventArgs> { }

    public partial class PSVGetObjectStatusCodeEventArgs : EventArgs { }

    public partial class RMBObjectSelectedEvent : CompositePresentationEvent<RMBObjectSelectedEventArgs> { }

    public partial class RMBObjectSelectedEventArgs : EventArgs { }

    public partial class RefreshEDRDataEvent : CompositePresentationEvent<RefreshEDRDataEventArgs> { }

    public partial class RefreshEDRDataEventArgs : EventArgs { }

    public partial class RenameFlowsheetSectionEvent : CompositePresentationEvent<RenameFlowsheetSectionEventArgs> { }

    public partial class RenameFlowsheetSectionEventArgs : EventArgs { }

    public partial class SelectedModelLibrariesChangedEvent : CompositePresentationEvent<SelectedModelLibrariesChangedEventArgs> { }

    public partial class SelectedModelLibrariesChangedEventArgs : EventArgs { }

    public partial class SetDataGridCageEvent : CompositePresentationEvent<SetDataGridCageEventArgs> { }

    public partial class SetDataGridCageEventArgs : EventArgs { }

    public partial class SetDocumentOpenedEvent : CompositePresentationEvent<SetDocumentOpenedEventArg> { }

    public partial class SetDocumentOpenedEventArg : EventArgs { }

    public partial class SetupDataGridCageEvent : CompositePresentationEvent<SetupDataGridCageEventArgs> { }

    public partial class SetupDataGridCageEventArgs : EventArgs { }

    public partial class ShowABEvent : CompositePresentationEvent<ShowABEventArgs> { }

    public partial class ShowABEventArgs : EventArgs { }

    public partial class ShowPartialFlowsheetCostBlocksEvent : CompositePresentationEvent<ShowPartialFlowsheetCostBlocksEventArgs> { }

    public partial class ShowPartialFlowsheetCostBlocksEventArgs : EventArgs { }

    public partial class StreamGroupsPriorityReorderEvent : CompositePresentationEvent<StreamGroupsPriorityReorderEventArgs> { }

    public partial class StreamGroupsPriorityReorderEventArgs : EventArgs { }

    public partial class StreamSummaryFormPlaceOnFlowsheetEvent : CompositePresentationEvent<StreamSummaryFormPlaceOnFlowsheetEventArgs> { }

    public partial class StreamSummaryFormPlaceOnFlowsheetEventArgs : EventArgs { }

    public partial class PrepareForCheckpointEvent : CompositePresentationEvent<PrepareForCheckpointEventArgs> { }

    public partial class PrepareForCheckpointEventArgs : EventArgs { }

    /// <summary>Asks whether a node can be reconciled; the handler sets CanReconcile.</summary>
    public partial class CanNodeReconcileEvent : CompositePresentationEvent<CanNodeReconcileEventArgs> { }

    public partial class CanNodeReconcileEventArgs : EventArgs
    {
        public string Path { get; set; }

        public bool CanReconcile { get; set; }
    }

    /// <summary>A node is to be reconciled.</summary>
    public partial class DoReconcileEvent : CompositePresentationEvent<DoReconcileEventArgs> { }

    public partial class DoReconcileEventArgs : EventArgs
    {
        public string Path { get; set; }
    }

    /// <summary>The help of a model of the model library is to be shown.</summary>
    public partial class ShowACMModelHelpEvent : CompositePresentationEvent<ShowACMModelHelpEventArg> { }

    public partial class ShowACMModelHelpEventArg : EventArgs
    {
        public string ModelType { get; set; }
    }

    /// <summary>A context menu is to be shown for a flowsheet or plot object.</summary>
    public partial class PFSContextMenuShowEvent : CompositePresentationEvent<PFSContextMenuShowEventArgs> { }

    public partial class PFSContextMenuShowEventArgs : EventArgs { }

    public partial class BatchSetCompletedEventArgs : EventArgs
    {
        /// <summary>The values that were set.</summary>
        public BelneLia.AspenCxs.CxsBatchRequestData Request { get; set; }
    }

    public partial class FODSelectObjectInFlowsheetEvent : CompositePresentationEvent<FODSelectObjectInFlowsheetEventArgs> { }

    public partial class RefreshPFSStreamEvent : CompositePresentationEvent<RefreshPFSStreamEventArgs> { }
}
