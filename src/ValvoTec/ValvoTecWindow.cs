/*
 * Holds the window's shared state and wires a few property changes to behavior. Its fields cover
 * dependency properties, routed UI commands, command objects, ribbon tool references and native
 * entry points. When a flowsheet object is selected, a new current-selection object is built, and
 * the selection property's callback keeps the replaced one. A new unit set or active document mode
 * is handled by callbacks that update the unit combos or lay out the screens for that mode. F1
 * help resolves a help file and id from the element that raised it, lets ProcessLanroVexHelps
 * claim the request first, and otherwise shows the topic in the containing window. LoadSorRC finds
 * a native resource library through the registry and hands its module handle to that library.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Collections.Generic;
using Microsoft.Practices.Unity;
using Infragistics.Windows.Editors;
using Infragistics.Windows.Ribbon;

using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.MMForms;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.Adb.Acs;
using BelneLia.AspenCxs;
using BelneLia.LanroVex.AddInContracts;
using BelneLia.AspenCxs.CxsViewModel;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using BelneLia.Visualisation.Controls.Support.Commands;
using System.Windows.Input;
using System.Windows.Resources;
using BelneLia.ActivationDashboard.Infrastructure;
using BelneLia.ActivationDashboard.Infrastructure.Contracts;
using BelneLia.Visualisation.CommonImages;

using Belnelia.EnergyAnalysis.Integration;
using System.Windows.Automation.Peers;
using System.Diagnostics.Eventing;
using System.IO;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Media.Animation;
using System.IO.Packaging;
using Microsoft.Win32;
using Application = System.Windows.Application;
using Window = System.Windows.Window;
using System.ComponentModel.Design;
using System.Linq;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Composite.Presentation.Commands;
using System.Runtime.Remoting.Messaging;
using BelneLia.LanroVex.Infrastructure.Localization;
using Localization = BelneLia.LanroVex.Infrastructure.Localization.Localization;


namespace ValvoTec
{
    /// <summary>
    /// ValvoTecWindow is the main window in LanroVex wizard. Many (but not all) of the top level menu items and ribbon items are managed
    ///	in ValvoTecWindow.
    ///	<br>The main UI of LanroVex wizard follows the basic template/layout of the common wpf application (aka the shell) provided
    ///	by BelneLia Utilities team.</br>
    /// </summary>    
    public partial class ValvoTecWindow : BelneLia.Visualisation.CommonShell.CommonShellWindow, IDialogManager, INotifyPropertyChanged
    {
        // Provider that handles everything related to the Aspen Data Providers (aka Data blocks)
        private ADSDataProvider _adsDataProvider;
        // app context that we cached for data provider, in case active document is changed and data provider refreshes
        private string _adsDataProviderContext;

        public bool bfExport9;

        /// <summary>
        /// Defaults to ProblemModes.PROBLEM_INIT. WPF does not run DocumentActiveModeChanged for
        /// the default itself, only when a later value differs from the current one, so
        /// SetupForActiveMode first runs on the first real mode change.
        /// </summary>
        public static DependencyProperty DocumentActiveModeProperty =
            DependencyProperty.Register("DocumentActiveMode", typeof(ProblemModes), typeof(ValvoTecWindow),
                new PropertyMetadata(ProblemModes.PROBLEM_INIT, DocumentActiveModeChanged));

        private AcsFlowsheet _acsTopFlowsheet;
        private string lastProcessName = "";

        //DCAP-2481
        private RibbonTabItem m_ContextualRibbonTabItem;
        private StartEnergyAnalysis _energyAnalysis;

        /// <summary>
        /// Static, so one value is shared by every ValvoTecWindow in the process rather than held
        /// per window.
        /// </summary>
        private static string _selectedFont;
        private IEnergyAnalysis _eac;

        bool CanReport, CanReportInPropertiesMode;

        /// <summary>
        /// Registered without metadata, so it reads false until set and no callback runs on change;
        /// the same holds for IsInSimulationEnvProperty below.
        /// </summary>
        public static DependencyProperty IsActiveDocumentProperty =
            DependencyProperty.Register("IsActiveDocument", typeof(bool), typeof(ValvoTecWindow));

        public static DependencyProperty IsInSimulationEnvProperty =
            DependencyProperty.Register("IsInSimulationEnv", typeof(bool), typeof(ValvoTecWindow));

        private bool IsSimulation;

        #region DependencyProperty
        /// <summary>
        /// UnitsValue property:
        /// </summary>	
        public static DependencyProperty UnitsValueProperty =
            DependencyProperty.Register("UnitsValue", typeof(string), typeof(ValvoTecWindow),
                new UIPropertyMetadata(null, OnUnitsValueChanged));
        #endregion

        /// <summary>
        /// IsFindObjectEnabled property:
        /// </summary>
        public static DependencyProperty IsFindObjectEnabledProperty =
            DependencyProperty.RegisterAttached("IsFindObjectEnabled", typeof(bool), typeof(ValvoTecWindow));

        /// <summary>
        /// Create dispatch timer to delay first click on File->New related
        /// items to workaround Wintab driver issue if wintab.dll is installed, since window.show() 
        /// related events feel asynch
        /// </summary>
        private DispatcherTimer delayNew;
        private DispatcherTimer delayOpen;

        /// <summary>
        /// Starts false; nothing in this part sets it.
        /// </summary>
        bool _ribbonResourcesLoaded = false;

        /// <summary>
        /// Static and starting null, so one watcher is shared across all windows of this type.
        /// </summary>
        static private ICxsDataWatch batchPlotWatcher = null;
        bool _suppressNavigationGroupChangedProcess = false;

        #region ADDITIONAL_DECLARATIONS
        bool _isEnergyAnalysisRunExcutedByDashboard;
        /// <summary>
        /// These are nullable, so "no value yet" stays distinct from every integer, including zero.
        /// </summary>
        private int? _finfoResults;
        private int? _finfoCompatible;
        private int? _finfoPostgenchg;
        private int? _finfoSimFinished;
        private int? _bestinput;
        private int? _autosmrun;

        // Eqn Oriented Run Status
        private int? _eoop;
        private int? _eoresults;

        /// <summary>
        /// Static and internal, so one directory is shared by all windows and can be read or set
        /// elsewhere in the assembly.
        /// </summary>
        internal static string RecentUsedSaveDialogDirectory;

        /// <summary>
        /// Public and starting false, so other code can read or reset it directly.
        /// </summary>
        public bool SimEnvironmentSaved = false;
        #endregion

        QatPlaceholderTool m_toolResetProp;
        QatPlaceholderTool m_toolResetReinitialize;

        Button _btnViewStatus;
        System.Windows.Controls.Primitives.StatusBarItem _txtProcessInfo;
        Separator _txtProcessInfoSeparator1;
        Separator _txtProcessInfoSeparator2;

        DelegateCommand<object> _showOptionsCommand = null;

        ApwnCommand<object> _exportCommand = null; // do not remove this line!! it is needed to handle 'File > Export > *' menu items.
        ApwnCommand<object> _importCommand = null; // do not remove this line!! it is needed to handle 'File > Import > *' menu items.
        DelegateCommand<object> _ShowWhatsNewCommand = null;
        DelegateCommand<object> _ShowRibbonMappingCommand = null;
        DelegateCommand<object> _ShowExamplesCommand = null;
        DelegateCommand<object> _ViewUpdateReadmeCommand = null;
        ICommand _showTrainingPageCommand = null;
        ICommand _ShowOnlineDocumentationCommand = null;
        ICommand _ShowAnimatedTutorialsCommand = null;
        ICommand _showLiveChatPageCommand = null;
        ICommand _showSupportCenterCommand = null;
        ICommand _showLinkedInPageCommand = null;
        ICommand _showSupportPageCommand = null;
        ICommand _showLanroVexPageCommand = null;



        public bool m_triggerfromsimservices = false;
        bool m_bIsDocumentOpened = false;
        public bool bSaveDlgPopuped;

        bool _inClose = false;
        bool _automationClose = false;
        internal bool _forcingClose = false;

        private DelegateCommand<object> _activateDynamicsCommand = null; // Track the state of Activate Dynamics ribbon group

        #region INotifyPropertyChanged
        private DelegateCommand<object> _sendToFlowDrivenCommand = null;

        private DelegateCommand<object> _updateFlowDrivenCommand = null;

        private DelegateCommand<object> _sendToPressureDrivenCommand = null;

        private DelegateCommand<object> _updatePressureDrivenCommand = null;

        private DelegateCommand<object> _pressureCheckerCommand = null;
        #endregion INotifyPropertyChanged

        /// <summary>
        /// A nullable bool has three states: null before any value is stored, then true or false.
        /// </summary>
        private bool? _activateEconomicsCommandIsChecked = null;

        DelegateCommand<object> _activateEconomicsCommand = null;
        IEconomicDashboardItem _economicDashboardItem = null;

        DelegateCommand<object> _autoEvaluateCommand = null;

        ImageSource _mappingIcon, _sizingIcon, _evaluationIcon;
        IEconomicAnalysisAgent _economicAnalysisAgent = null;

        DelegateCommand<object> _modelSummaryCommand = null;
        DelegateCommand<object> _materialCostCommand = null;
        DelegateCommand<object> _processUtilitiesCommand = null;
        DelegateCommand<object> _costOptionsCommand = null;
        DelegateCommand<object> _mapSimulationDataCommand = null;
        DelegateCommand<object> _sizeSimulationDataCommand = null;
        DelegateCommand<object> _evaluateSimulationDataCommand = null;
        DelegateCommand<object> _viewEquipmentSummaryCommand = null;

        RelayActionCommand<object> _openInvestmentAnalysisCommand = null;
        DelegateCommand<object> _deleteScenarioCommand = null;
        ApwnCommand<object> _sendToEconomicCommand = null;
        DelegateCommand<object> _displaySettingsCommand = null;
        ImageSource _squarenessIcon;

        ApwnCommand<object> _checkResultCommand = null;
        DelegateCommand<object> _troubleShootingCommand = null;

        DelegateCommand<object> _clearControlPanelCommand;

        DelegateCommand<object> _dumpViewModelCommand = null;

        ApwnDocument _activeDocument;

        /// <summary>
        /// Text and name both come from the same localized string, so the command's Name changes
        /// with the UI language; FindObjectCommand below is declared the other way.
        /// </summary>
        public static readonly RoutedUICommand GlobalScriptsCommand = new RoutedUICommand(Localization.GlobalScriptsCommand, Localization.GlobalScriptsCommand, typeof(ValvoTecWindow));

        private int? _AIRibbonVisible = null;

        DelegateCommand<object> _AITrainingCommand;

        DelegateCommand<object> _navigateToCommand = null;


        /// <summary>
        /// A data watch, the batch requests and the id string are kept together as fields, so they
        /// persist between calls on this window.
        /// </summary>
        private ICxsDataWatch _watchAddnewUtility = null;
        private List<BelneLia.AspenCxs.CxsBatchRequest> _templatedValues = null;
        private string _sNewUtilityId = null;

        DelegateCommand<object> _showControlPanelCommand = null;

        ICommand _showControlPanelApwnCommand;

        private ApwnCommand<object> _showFlowsheetCommand;

        private ApwnCommand<object> _showNewFlowsheetCommand;

        private ApwnCommand<object> _showInputSummaryCommand;

        ApwnCommand<object> _reportCommand = null;
        DelegateCommand<object> _groupRunModeCommand = null;
        ApwnCommand<object> _reportCommandInPropertiesMode = null;
        DelegateCommand<object> _eoreportCommand = null;
        DelegateCommand<object> _eoactiveboundsCommand = null;
        ApwnCommand<object> _historyCommand = null;
        ApwnCommand<object> _eoSyncErrorsCommand = null;

        ICommand _showMessagesCommand;

        bool disableITOnly = false;
        bool bRunAfterInputIsComplete = false;

        /// <summary>
        /// UIPropertyMetadata(false) gives a default of false and no change callback.
        /// </summary>
        public static DependencyProperty HasActiveModelPaletteProperty =
            DependencyProperty.Register("HasActiveModelPalette", typeof(bool), typeof(ValvoTecWindow), new UIPropertyMetadata(false));


        // Related to ModelPalette
        public static readonly RoutedUICommand ShowModelPaletteCommand = new RoutedUICommand(Localization.ShowModelPaletteCommand, Localization.ShowModelPaletteCommand, typeof(ValvoTecWindow));

        DelegateCommand<object> _invokeTestCommand = null;

        #region Command AddIns
        DelegateCommand<object> _aboutAppCommand = null;

        ApwnCommand<object> _optionsCommand = null;

        ApwnCommand<object> _batchOptionsCommand = null;

        ApwnCommand<object> _batchUnitProceduresCommand = null;

        DelegateCommand<object> _variableExplorerCommand = null;
        DelegateCommand<object> _findObjectDelegateCommand = null;
        DelegateCommand<object> _findVariablesDelegateCommand = null;
        DelegateCommand<object> _pythonConsoleCommand = null;
        DelegateCommand<object> _notImplementedCommand = null;

        ICommand _dipprCommand;

        DelegateCommand<object> _dechemaCommand = null;

        DelegateCommand<object> _methodSelectorCommand = null;
        #endregion

        DelegateCommand<object> _cleanParametersCommand = null;

        ICommand _retrieveParametersCommand = null;




        DelegateCommand<object> _showReconcileStreamandBlockCommand = null;

        /// <summary>
        /// Owned by ValvoTecWindow like the other routed commands here; any CommandBinding that
        /// handles it must be registered on an element the command routes through.
        /// </summary>
        public static readonly RoutedUICommand ReconcileAllCommand = new RoutedUICommand(Localization.ReconcileAllCommand, Localization.ReconcileAllCommand, typeof(ValvoTecWindow));
        //should only allow the command execute when report is reconciled to guarantee the s status isn't 3
        public static DependencyProperty IsEnableReConcileObjectProperty =
            DependencyProperty.RegisterAttached("IsEnableReConcileObject", typeof(bool), typeof(ValvoTecWindow), new UIPropertyMetadata(false));

        /// <summary>
        /// Starts null like the other data watches here, so code that uses it must check for null
        /// first.
        /// </summary>
        private ICxsDataWatch _globalUnitSetWatch = null;
        /// <summary>
        /// Starts false.
        /// </summary>
        private bool _hasShownFailedLoadMolecularDialog;
        ICommand _showMolecularEditorCommand = null;

        DelegateCommand<object> _analysisAzeotropeCommand = null;
        DelegateCommand<object> _pureAnalysisCommand = null;
        DelegateCommand<object> _binaryAnalysisCommand = null;
        DelegateCommand<object> _mixtureAnalysisCommand = null;
        DelegateCommand<object> _solubilityAnalysisCommand = null;
        DelegateCommand<object> _tenaryMapsCommand = null;
        DelegateCommand<object> _conceptTenaryCommand = null;
        DelegateCommand<object> _steamAnalysisChooseCommand = null;
        DelegateCommand<object> _showAnalysisFormCommand = null;
        //For the whole Report analysis in property mode.
        public static DependencyProperty IsEnabledStreamAnalysisProperty =
            DependencyProperty.Register("IsEnabledStreamAnalysis", typeof(bool), typeof(ValvoTecWindow), new PropertyMetadata(false));

        string _analysisNodePath;// full path of selected TreeView node, e.g. "Data\\\\Setup\\"

        // To know whether partial results will be displayed on the Analysis form or message view
        int _partialResultsOnAnalysis = 0;

        ICommand _showMMDialog = null;

        ICommand _startPerformanceTiming = null;
        ICommand _reportPerformanceTiming = null;
        ICommand _stopPerformanceTiming = null;

        DelegateCommand<object> _collectCommand = null;

        /// <summary>
        /// Both path fields are static, so every window shares them; they stay null until something
        /// assigns them.
        /// </summary>
        static string _sHtmlRoot = null;

        static string _sExchangHtmlPath = null;


        #region CurrentSelection
        /// <summary>
        /// CurrentSelection property:
        /// CurrentSelection should always be called form ValvoTecWindow
        /// while SelectedObject is only used within the ObjectManager to access the selecteed Node.
        /// </summary>
        public static readonly DependencyProperty CurrentSelectionProperty =
            DependencyProperty.Register("CurrentSelection", typeof(ApwnCurrentObject), typeof(ValvoTecWindow),
                new PropertyMetadata(null, OnCurrentSelectionPropertyChanged));

        /// <summary>
        /// Written only by OnCurrentSelectionPropertyChanged, to the value that was replaced.
        /// Selecting object A and then object B leaves CurrentSelection as B and _lastSelection as
        /// A. It is null before the second selection, and again when the replaced value was null.
        /// </summary>
        private ApwnCurrentObject _lastSelection;

        /// <summary>
        /// The setter goes through SetValue, so the change callback runs for changes made here and
        /// through bindings. WPF bindings call SetValue directly and skip this wrapper, so logic
        /// added to the setter would not run for them.
        /// </summary>
        public ApwnCurrentObject CurrentSelection
        {
            get { return (ApwnCurrentObject)GetValue(CurrentSelectionProperty); }
            set { SetValue(CurrentSelectionProperty, value); }
        }

        /// <summary>
        /// Keeps the selection that was replaced.
        /// </summary>
        private static void OnCurrentSelectionPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static and receives the owner as a DependencyObject; the cast
            // recovers the instance whose field must be updated.
            var window = d as ValvoTecWindow;
            if (window != null)
            {
                // OldValue is the previous effective value. It is null on the first change,
                // because the property was registered with a null default.
                window._lastSelection = e.OldValue as ApwnCurrentObject;
            }
        }

        /// <summary>
        /// An object selected on a flowsheet becomes the window's current selection.
        /// </summary>
        private void OnObjectSelected(BelneLia.LanroVex.Infrastructure.Events.ObjectSelectedEventArgs args)
        {
            // Each selection event creates a fresh ApwnCurrentObject. Assigning it through
            // CurrentSelection runs the change callback, which moves the earlier selection into
            // _lastSelection.
            CurrentSelection = new ApwnCurrentObject()
            {
                ModelType = args.ModelType,
                ObjectName = args.ObjectName,
                ObjectType = args.ObjectType,
                ObjectNavigatorPath = args.ObjectNavigatorPath
            };
        }
        #endregion CurrentSelection

        /// <summary>
        /// F1 on an element shows the help topic set on it (or on its parents) with MMHelp, in
        /// the window that holds it.
        /// </summary>
        private static void OnHelpExecuted(object sender, ExecutedRoutedEventArgs args)
        {
            // OriginalSource is the element that raised the command, usually the focused one. When
            // it is not a DependencyObject, the element that handled the command is used instead.
            var sourceObject = args.OriginalSource as DependencyObject ?? sender as DependencyObject;
            // GetWindow returns whichever Window holds the element. The "as" cast gives null when
            // that Window is not a ValvoTecWindow, which turns off the fallback below.
            var activeWindow = Window.GetWindow(sourceObject) as ValvoTecWindow;
            string helpFile = MMHelp.GetHelpFile(sourceObject);
            int helpId = MMHelp.GetHelpId(sourceObject);
            // ProcessLanroVexHelps gets first chance and may rewrite helpFile and helpId through
            // ref. The generic viewer is used only when it returns false and a ValvoTecWindow was
            // found. When it returns false and no such window exists, no help is shown.
            if (!ProcessLanroVexHelps(sourceObject, activeWindow, ref helpFile, ref helpId) && activeWindow != null)
            {
                activeWindow.OnShowHtmlHelp(helpFile, helpId);
            }
            // Marking the event handled stops the help command from routing further, even when no
            // topic was shown.
            args.Handled = true;
        }

        /// <summary>
        /// Shows a unit set read from the case in the unit set combos of the ribbon.
        /// </summary>
        private static void OnUnitsValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Because the callback is static, the instance is recovered from d; an object of any
            // other type is ignored.
            var window = d as ValvoTecWindow;
            if (window == null)
            {
                return;
            }
            // Each ribbon combo is checked on its own, since either reference can still be null.
            // Both receive the same new value, which keeps the two unit set selectors in step.
            if (window._comboUnits != null)
            {
                window._comboUnits.SelectedItem = e.NewValue;
            }
            if (window._comboUnits1 != null)
            {
                window._comboUnits1.SelectedItem = e.NewValue;
            }
        }

        /// <summary>
        /// A new active mode of the document lays out the screens for that mode.
        /// </summary>
        private static void DocumentActiveModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var window = d as ValvoTecWindow;
            if (window != null)
            {
                // Runs once for each change of DocumentActiveMode; assigning the value it already
                // holds does not reach here.
                window.SetupForActiveMode();
            }
        }

        /// <summary>
        /// The review parameters menu item retrieves the parameters, as the ribbon command does.
        /// </summary>
        private void OnReviewParameterMenuItem(ReviewParameterMenuItemEventArgs args)
        {
            // The menu path hands its own args to the same method the ribbon command uses, so both
            // entry points share one implementation.
            ExecuteRetrieveParametersCommand(args);
        }

        /// <summary>
        /// These routed commands all follow one pattern: a localized string serves as both text and
        /// name, and ValvoTecWindow is the owner type. Executing one still needs a CommandBinding
        /// on an element along its route.
        /// </summary>
        public static readonly RoutedUICommand ModelLibraiesCommand = new RoutedUICommand(Localization.ModelLibraiesCommand, Localization.ModelLibraiesCommand, typeof(ValvoTecWindow));
        public static readonly RoutedUICommand ManageACMLibrariesCommand = new RoutedUICommand(Localization.ManageACMLibrariesCommand, Localization.ManageACMLibrariesCommand, typeof(ValvoTecWindow));

        public static readonly RoutedUICommand ManageHybridLibrariesCommand = new RoutedUICommand(Localization.ManageHybridLibrariesCommand, Localization.ManageHybridLibrariesCommand, typeof(ValvoTecWindow));

        public static readonly RoutedUICommand PaletteCategoriesCommand = new RoutedUICommand(Localization.PaletteCategoriesCommand, Localization.PaletteCategoriesCommand, typeof(ValvoTecWindow));

        public static readonly RoutedUICommand AddSelectedCommand = new RoutedUICommand(Localization.AddSelectedCommand, Localization.AddSelectedCommand, typeof(ValvoTecWindow));

        public static readonly RoutedUICommand AddCaseCommand = new RoutedUICommand(Localization.AddCaseCommand, Localization.AddCaseCommand, typeof(ValvoTecWindow));

        public static readonly RoutedUICommand EditIconsCommand = new RoutedUICommand(Localization.EditIconsCommand, Localization.EditIconsCommand, typeof(ValvoTecWindow));

        public static readonly RoutedUICommand RunCommand = new RoutedUICommand(Localization.RunCommand, Localization.RunCommand, typeof(ValvoTecWindow));

        public static readonly RoutedUICommand StepCommand = new RoutedUICommand(Localization.StepCommand, Localization.StepCommand, typeof(ValvoTecWindow));

        public static readonly RoutedUICommand ReinitCommand = new RoutedUICommand(Localization.ReinitCommand, Localization.ReinitCommand, typeof(ValvoTecWindow));

        public static readonly RoutedUICommand TimePlotCommand = new RoutedUICommand(Localization.TimePlotCommand, Localization.TimePlotCommand, typeof(ValvoTecWindow));

        /// <summary>
        /// Its text and name come from the SaveAsMenu string rather than a string named after the
        /// command.
        /// </summary>
        public static readonly RoutedUICommand SaveAsCommand = new RoutedUICommand(Localization.SaveAsMenu, Localization.SaveAsMenu, typeof(ValvoTecWindow));

        /// <summary>
        /// Unlike the others, its name is the fixed "FindObjectCommand", so the name stays the same
        /// in every language while the text comes from Localization.FindUnits.
        /// </summary>
        public static readonly RoutedUICommand FindObjectCommand = new RoutedUICommand(Localization.FindUnits, "FindObjectCommand", typeof(ValvoTecWindow));

        /// <summary>
        /// A data watch and a provider are held together and start null.
        /// </summary>
        private ICxsDataWatch _appModelWatch = null;
        private CxsDataProvider _provider = null;

        DelegateCommand<object> _browseForFolderCommand = null;
        DelegateCommand<object> _showMessageBoxCommand = null;

        ICommand _showFileDialogCommand;


        #region TDEDialog
        DelegateCommand<object> _showTDEDialogCommand = null;
        #endregion TDEDialog

        #region Minimize
        /// <summary>
        /// Typed as object, so any value can be stored; there is no default metadata, so it reads
        /// null until set.
        /// </summary>
        public static readonly DependencyProperty IsMinimizeProperty =
       DependencyProperty.Register("IsMinimize", typeof(object), typeof(ValvoTecWindow));
        #endregion Minimize

        /// <summary>
        /// These are this window's own routed commands, not the ApplicationCommands of the same
        /// names, so bindings for the standard commands do not handle them.
        /// </summary>
        public static readonly RoutedUICommand CutCommand = new RoutedUICommand(Localization.CutCommand, Localization.CutCommand, typeof(ValvoTecWindow));
        public static readonly RoutedUICommand CopyCommand = new RoutedUICommand(Localization.CopyCommand, Localization.CopyCommand, typeof(ValvoTecWindow));
        public static readonly RoutedUICommand PasteCommand = new RoutedUICommand(Localization.PasteCommand, Localization.PasteCommand, typeof(ValvoTecWindow));
        /// <summary>
        /// Registered as attached with default false, so it can be set on any element and reads
        /// false until set.
        /// </summary>
        public static DependencyProperty IsEnableCopyCommandProperty =
            DependencyProperty.RegisterAttached("IsEnableCopyCommand", typeof(bool), typeof(ValvoTecWindow), new PropertyMetadata(false));

        /// <summary>
        /// Starts null.
        /// </summary>
        private IInputElement lastFocusedElement = null;

        #region EEO (Energy Analysis)
        DelegateCommand<object> _addEACSetupCommand = null;
        DelegateCommand<object> _startEACCommand = null;
        bool _isEnergyDashboardDataSourceChanged;
        //2_5 part requirement  add new dashboard
        RelayActionCommand<object> _refreshEACCommand = null;
        DelegateCommand<object> _addSavingPotentialsCommand = null;
        bool _isTransfered = false;
        /// <summary>
        /// Defaults to zero, as an int field.
        /// </summary>
        int _scenarioCounter;
        DelegateCommand<object> _addScenarioCommand = null;
        DelegateCommand<object> _removeScenarioCommand = null;
        DelegateCommand<object> _compareScenairosCommand = null;
        bool _disableModifyHeatExchanger = false;
        bool _disableRetrofitOpers = false;
        DelegateCommand<object> _addModifyXchangerCommand = null;
        DelegateCommand<object> _relocateXchangerCommand = null;
        bool _isScenarioNodeSelected = false;
        DelegateCommand<object> _modifyXchangerCommand = null;
        ProcessBarWindow _progress;
        DelegateCommand<object> _retrofitReportCommand = null;
        DelegateCommand<object> _crossPinchCommand = null;
        DelegateCommand<object> _pressureReliefCommand = null;
        #endregion EEO

        ObservableCollection<string> _globalScripts = null;
        /// <summary>
        /// An attached property defaulting to true, so an element reads true until set otherwise.
        /// </summary>
        public static readonly DependencyProperty GlobalScriptEnableProperty =
            DependencyProperty.RegisterAttached("GlobalScriptEnable", typeof(bool), typeof(ValvoTecWindow), new UIPropertyMetadata(true));

        private ICommand _eoVariableCommand = null;

        /// <summary>
        /// Both commands are declared on one line and start null.
        /// </summary>
        ApwnCommand<object> m_CommandUndo = null, m_CommandRedo = null;
        DelegateCommand<object> _aspenONEDriveCommand = null;

        ICommand _printSetupCommand;
        ICommand _printPreviewCommand;
        ICommand _printCommand;

        bool _isRunLocked;
        ICommand _showCustomFormsCommand = null;
        ICommand _managePropertiesCommand = null;
        ICommand _addPropertiesCommand = null;

        /// <summary>
        /// A const, so its dotted text is compiled into each place that uses it; changing it means
        /// rebuilding those uses.
        /// </summary>
        const string PropertySetPath = "Top.appModelV8.Properties.Prop-Sets";

        public bool bPageSetup3D;
        /// <summary>
        /// Static, so one help helper instance is shared by every window.
        /// </summary>
        private static BelneLia.HtmlHelp.HelpIntegration.IHtmlHelpHelper htmlHelpHelper;

        #region IsDashboardTurnedOff
        /// <summary> 
        /// Dependency property for the dashboard turned off
        /// </summary> 
        public static readonly DependencyProperty IsDashboardTurnedOffProperty =
        DependencyProperty.Register("IsDashboardTurnedOff", typeof(bool), typeof(ValvoTecWindow));

        #endregion IsDashboardTurnedOff

        #region IsDashboardApplicable

        /// <summary> 
        /// Private property key required to implement read only dependency property.
        /// </summary>
        private static readonly DependencyPropertyKey IsDashboardApplicablePropertyKey =
            DependencyProperty.RegisterReadOnly("IsDashboardApplicable", typeof(bool), typeof(ValvoTecWindow), new PropertyMetadata(false));

        /// <summary> 
        /// Dependency property for the dashboard applicable
        /// </summary> 
        public static readonly DependencyProperty IsDashboardApplicableProperty =
            IsDashboardApplicablePropertyKey.DependencyProperty;
        #endregion IsDashboardApplicable

        /// <summary>
        /// Starts null.
        /// </summary>
        private DashboardPanel _cachedDashboardPanel = null;
        #region DESIGNER_REFERENCE

        /// <summary>
        /// OnUnitsValueChanged sets this combo and _comboUnits1 and skips whichever is still null,
        /// so both can stay unassigned safely.
        /// </summary>
        ComboEditorTool _comboUnits;
        ButtonTool _buttonControlPanel;
        ButtonTool _buttonStop;
        ButtonTool _btnAnalysisHeatX;

        ComboEditorTool _comboUnits1;
        ButtonTool _energyAnalysisSetupButton;
        ButtonTool _energyAnalysisAnalyzeButton;
        ButtonTool _energyAnalysisRefreshButton;
        ButtonTool _energyAnalysisAddScenarioButton;
        ButtonTool _energyAnalysisCompareScenariosButton;
        ButtonTool _energyAnalysisModifyHXButton;
        ButtonTool _energyAnalysisAddHXButton;
        ButtonTool _energyAnalysisRelocateHXButton;
        ButtonTool _buttonEOStop;
        ButtonTool _buttonWhatsNew;
        ButtonTool _buttonRibbonMapping;
        ButtonTool _buttonViewExamples;
        ButtonTool _buttonAskCommunity;
        ButtonTool _buttonSupport;
        ButtonTool _buttonSupportCenter;
        ButtonTool _buttonLanroVexHomePage;
        ButtonTool _buttonAspenPropHomePage;
        ButtonTool _buttonLiveChat;
        ButtonTool _buttonSendToSupport;
        ButtonTool _buttonTraining;
        ButtonTool _buttonTroubleshooting;
        ButtonTool _buttonPropTroubleshooting;
        ButtonTool _buttonReadme;
        ButtonTool _buttonPropReadme;
        ButtonTool _buttonOnlineDocumentation;
        ButtonTool _dlgToolZoom;
        ButtonTool _btnZoomIn;
        ButtonTool _btnZoomOut;
        ButtonTool _buttonViewFlowsheet;
        ButtonTool _butOptions;
        ButtonTool _btnVariableExplorer;

        /// <summary>
        /// Three label tools are declared on one line, matching the three icon fields declared
        /// earlier.
        /// </summary>
        LabelToolWithFixedImageSize _ltMapping, _ltSizing, _ltEvaluation;

        ICommand _streamSummaryMenuCommand;
        ICommand _unitProceduresConfigureCommand;
        ICommand _unitProceduresResultsCommand;
        #endregion DESIGNER_REFERENCE

        #region MultiCase Demo code

        /// <summary>
        /// Static and created when the type is first initialized. A DispatcherTimer uses the
        /// dispatcher of the thread that creates it, so its ticks run on that thread for every
        /// window.
        /// </summary>
        static DispatcherTimer MultiCaseCheckUpdatetimer = new DispatcherTimer();

        public static readonly RoutedUICommand MultiCaseNewProjectCommand = new RoutedUICommand(Localization.NewProject, Localization.NewProject, typeof(ValvoTecWindow));

        /// <summary>
        /// Starts true, meaning no multicase project is being created;
        /// OnCreatingMulticaseChanged runs on each change.
        /// </summary>
        public static readonly DependencyProperty NotCreatingMulticaseProjectProperty =
            DependencyProperty.Register("NotCreatingMulticaseProject", typeof(bool), typeof(ValvoTecWindow), new UIPropertyMetadata(true, OnCreatingMulticaseChanged));

        /// <summary>
        /// A null callback means changes run no code here; the image simply starts null.
        /// </summary>
        public static readonly DependencyProperty MultiCaseImageProperty =
            DependencyProperty.Register("MultiCaseImage", typeof(System.Windows.Media.ImageSource), typeof(ValvoTecWindow), new UIPropertyMetadata(null, null));

        /// <summary>
        /// Static and starting at 1, so every window shares one counter.
        /// </summary>
        private static int index = 1;
        private string isMultiCaseRunning = "false";
        private ButtonTool _newMultiCaseProjectButton;
        #endregion MultiCase Demo code

        #region Sorres resources
        /// <summary>
        /// Win32 LoadLibrary returns a module handle, or IntPtr.Zero when the library cannot be
        /// loaded.
        /// </summary>
        [DllImport("KERNEL32.DLL", EntryPoint = "LoadLibrary")]
        private static extern IntPtr LoadLibrary(string lpFileName);

        /// <summary>
        /// Cdecl must match the native export's calling convention, or the stack is left unbalanced
        /// after the call.
        /// </summary>
        [DllImport("sorresdll.DLL", EntryPoint = "SetInstance", CallingConvention = CallingConvention.Cdecl)]
        private static extern void SetInstance(IntPtr hInstance);

        /// <summary>
        /// Returns a raw native pointer rather than a managed string; a caller must marshal it
        /// before using the text.
        /// </summary>
        [DllImport("sorresdll.DLL", EntryPoint = "GetSorResStringEx", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr GetSorResStringEx(int nId);

        /// <summary>
        /// Loads sorresdll.dll from the folder registered for the mm components and hands its instance to the library
        /// </summary>
        private void LoadSorRC()
        {
            // The version string goes into the key path, so each internal version reads its own
            // key. For example, a version string "V" gives "SOFTWARE\\BelneLia\\Aprsystem\\V\\mm".
            string mmKeyPath = "SOFTWARE\\BelneLia\\Aprsystem\\" + BelneLia.LanroVex.Modules.ApwnApplication.ApwnApplication.InternalVersionString + "\\mm";
            // Opened read-only; the result is null when the key does not exist. A 32-bit process
            // on 64-bit Windows is redirected to the WOW6432Node view of this hive.
            RegistryKey mmKey = Registry.LocalMachine.OpenSubKey(mmKeyPath, false);
            // Stays IntPtr.Zero unless every lookup and the load succeed.
            IntPtr hInstance = IntPtr.Zero;
            if (mmKey != null)
            {
                // The null-conditional gives null when the value is absent, and IsNullOrEmpty then
                // skips the load.
                string commonDir = mmKey.GetValue("mmcommonxeq")?.ToString();
                mmKey.Close();
                if (!string.IsNullOrEmpty(commonDir))
                {
                    // Adds the separator if it is missing, so "D:\\Common" becomes
                    // "D:\\Common\\sorresdll.dll" rather than "D:\\Commonsorresdll.dll".
                    if (!commonDir.EndsWith("\\"))
                    {
                        commonDir += "\\";
                    }
                    // The load uses the full registry path before any by-name call, so the later
                    // by-name P/Invoke into sorresdll.DLL can find the module already in memory.
                    hInstance = LoadLibrary(commonDir + "sorresdll.dll");
                }
            }
            // Runs on every path, including with IntPtr.Zero when the key, the value or the load
            // is missing.
            SetInstance(hInstance);
        }
        #endregion

        /// <summary>
        /// DefaultValue only informs designers and serializers; it does not initialize the
        /// property, which starts null as any auto-property of type object does.
        /// </summary>
        [DefaultValue((string)null)]
        public object ModelIconPalette { get; set; }

        /// <summary>
        /// A CLR wrapper over DocumentActiveModeProperty; assigning it runs
        /// DocumentActiveModeChanged when the mode changes.
        /// </summary>
        public ProblemModes DocumentActiveMode
        {
            get { return (ProblemModes)GetValue(DocumentActiveModeProperty); }
            set { SetValue(DocumentActiveModeProperty, value); }
        }

        /// <summary>
        /// A private pass-through to _is64bitAccessDriverPresent with no checks or notification.
        /// </summary>
        private bool Is64bitAccessDriverPresent
        {
            get { return _is64bitAccessDriverPresent; }
            set { _is64bitAccessDriverPresent = value; }
        }
    }
}
