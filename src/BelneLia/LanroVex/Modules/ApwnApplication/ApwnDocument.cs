/*
 * Holds this document's state and switches it between simulation mode and a safety (PSV) mode
 * backed by a separate PSV case. Entering the safety environment sets the global flowsheet mode to
 * "PSV", records each reconcile stream's status code, creates the PSV case on first use, hands the
 * case key and pending deletions to the PSV application, hides the window's status text and
 * refreshes the PSV tree view. Leaving reverses the mode and status text. The close and
 * dirty-state helpers resolve the PSV application from the container on every call and identify
 * the case by _psvCaseKey, which is set only once InitializePSVPlusIfNot succeeds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Microsoft.Practices.Composite.Presentation.Commands;
using Microsoft.Practices.Unity;
using BelneLia.ActivationDashboard.Infrastructure.Contracts;
using BelneLia.Adb.Interfaces;
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Modules.ApwnDialogs;
using BelneLia.LanroVex.Modules.ScreenAddIn;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.EquipmentAnalysis.Infrastructure;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    sealed public partial class ApwnDocument : DependencyObject, IApwnDocument, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// The engine messages below are offsets from this base, so WM_APWNAPP_RUNSCRIPT is 0x400 +
        /// 243 = 1267.
        /// </summary>
        private const int WM_USER = 0x400;
        // User-defined messages that the ApwnApplication can receive from
        // the Engine and perform actions based on message contents
        private const int WM_APWNAPP_RUNSCRIPT = WM_USER + 243; // run VB script
        /// <summary>
        /// Unlike the other messages, which run from 243 to 246, this offset lies well outside that
        /// run.
        /// </summary>
        private const int WM_APML_REFRESH_LIBRARY = WM_USER + 357; // refresh AspenProperty toolbar library
        private const int WM_APWNAPP_TRIGGERAUTORUN = WM_USER + 244; // call to auto run
        private const int WM_APWNAPP_PFSSETSETTING = WM_USER + 245;
        private const int WM_APWNAPP_PFSREFRESH = WM_USER + 246;

        #region Dll Import

        /// <summary>
        /// SetLastError is false, so Marshal.GetLastWin32Error holds nothing meaningful after this
        /// call.
        /// </summary>
        [DllImport("user32.dll", SetLastError = false)]
        private static extern void PostQuitMessage(int nExitCode);

        #endregion

        #region private fields

        private FileStream fsCaseProtector;
        /// <summary>
        /// Stays null until InitializePSVPlusIfNot opens a PSV case; it is then taken from the PSV
        /// application's active case, not from the generated key.
        /// </summary>
        private string _psvCaseKey ;
        /// <summary>
        /// Static and public, so every document instance reads and writes the same context.
        /// </summary>
        static public SynchronizationContext _SyncContext = null;
        private string PreviousScenario;

        bool _unloaded = false;

        #endregion

        private ProblemModes _activeMode;

        private string _objective;
        private string _runMode;
        private Dictionary<string, string> _eoribDict;
        private List<string> _strategies;
        private string _strategy;
        private string _scope;
        private List<string> _solutionModes;
        private bool bFirstTimeToEO;
        private string _solutionMode;

        private List<String> _dynSolutionModes;

        private BelneLia.AspenCxs.CxsCase _case;
        private string _sCurrFlowsheetPath;

        #region Process Type Command Support

        private ICommand _ProcessTypeCommand;

        #endregion

        #region Dynamics
        private DynamcisHelper _dynamicsHelper;
        private int _savedIcaursStatusNew;
        #endregion // Dynamics

        #region Economic Analysis

        private EconomicAnalysisHelp _economicsAnalysisHelperNew;

        //reference to the economic analysis service provider call back method
        private ECCallBackNew _econCallBackPtrNew;
        private ECCallBackNew _econLoadCallBackPtrNew;
        int _iCostLoadCnt;

        private BelneLia.ActivationDashboard.EconomicAnalysis.EquipmentCostWindow _equipCostWindow;
        private WindowInfo _equipCostWindowInfo;
        private IEconomicAnalysisAgent _economicAnalysisAgent;

        private bool _isActivatedFromPartialFlowsheetCosting;
        #endregion // Economic Analysis

        private int _savedIcarusStatus;

        private EnergyAnalysisHelp _energyHelper;

        private FlareAnalysisHelp _flareHelper;
        #region EDR Heat Exchanger
        private EDRHeatExchangerHelp _EDRHeatExchangerHelper;
        #endregion // EDR Heat Exchanger

        private ApwnCommand<object> _saveCommand;

        #region private private DelegateCommand<object> _saveAsCommand;
        private DelegateCommand<object> _saveAsCommand;

        /// <summary>
        /// This flag is to control whether to refresh flowsheet window title after save an existing file 
        /// We need this flag because we have four different plots source.1, open 2.save 3.import 4.version converted
        /// </summary>
        private bool ReFreshAfterSave = false;

        #region Version Compare
        #region Version Compare Command Support

        private DelegateCommand<object> _versionCompareCommand;

        #endregion // Version Compare Command Support
        #endregion

        #endregion

        #region Edit compound file

        private DelegateCommand<object> _editCompoundFileCommand;
        private string openDocPath;
        private bool m_bDocumentIsOpening;
        private bool IsNewDocCmd;

        #endregion

        private ICxsDataWatch _variableWatch;
        private CxsDataProvider _provider;
        private ICxsDataWatch _solutionModeWatch;
        private DispatcherOperation _publishViewDataRefreshQueryEventOperation;
        private bool _inUpdate = false;
        private bool isflowsheetmoveselection = false;

        #region Partial Flowsheet Costing
        private string CostUnits;
        private string WeightUnits;
        private string UtilityCostUnits;
        private bool _bCalledfromPartialFlowsheetCosting;

        //array holds the list of all the blocks which will be costed 
        //when running the unit block level costing from the right click context menu
        //this is to support already existing functionality of selected flowsheet
        //block while running cost estimation
        public string[] arrayOfPartialFlowsheetBlocksToCost;

        private PartialProcessCostInProcessDialog _partialProcessCostInProcessDialog;

        private bool _isEquipCostWindowClosedNotByUser = false;
        private bool _partialProcessCostCanceled = false;
        #endregion

        #region ONLINE
        public Boolean bRunComplete;

        public Boolean bChangedToEmergencyBackupFile;

        private int m_iRMBObjectType;

        private int m_fodObjectClass;  // for suppress View FOD

        private int runCode;

        private int runID;

        #endregion

        #region EquipmentCost

        private int _econRequestLevel = 0;

        #endregion
        #region Property Load Protector

        private Dispatcher _dispatcher;
        private IAdbTop _adbtop;

        #endregion

    #region Control Panel/ EO

        //Record the control panel
        public ControlPanel umwControlPanel;

        //Record the eoOption
        public EOOptions eoOptions;

        //Save the asp file name for load setting to controlpanel when processmode changed
        public string _strshellsettingfile;

        //if run or reprocess by entire run button
        public bool _bFormRunRun;

    #endregion

        
        #region SimSci integration

        #region SimSci integration - LanroVex

        private AplusSimulationServices _aplusSimulationServices;
        private ABEIntegration _abeIntegration;
        private IStreamGroupPresenter _streamGroupPresenter;
        private IStreamReportPresenter _streamReportPresenter;

        #endregion

        #endregion

        private System.Timers.Timer autosaveTimer;
        private bool autosaving;
        private long timeStartAutosave;

        /// <summary>
        /// Guards case creation in InitializePSVPlusIfNot; the public setter lets other code reset
        /// it so that a new case is opened on the next call.
        /// </summary>
        public bool IsPSVPlusInitialized { get; set; }

        [DefaultValue((string)null)]
        public object TopFlowsheet { get; set; }

        /// <summary>
        /// The flag is passed to the PSV tree view update unchanged; callers set it when the
        /// hierarchy was moved.
        /// </summary>
        public void EnterSafetyEnvironment(bool IfAnyMoveHierarchyOperation = false)
        {
            UtilityHelper.SetFlowsheetModeGlobalPointer("PSV");

            // Cleared first so each entry records a fresh snapshot, and so Add below does not hit
            // keys left from an earlier entry; a duplicate path within one pass would still make
            // Add throw.
            m_dicStreamPathToStatusCode.Clear();
            foreach (var stream in MMPFSHelper.TraversalReconcileNodes())
            {
                var streamPath = stream.Key;
                // Traced: "Data!B1!S1" becomes "Data.B1.S1", loses its five-character "Data."
                // prefix to give "B1.S1", and ends as "Top.appModelV8.B1.S1". Paths without that
                // prefix only have '!' replaced.
                streamPath = streamPath.Replace("!", ".");
                if (streamPath.StartsWith("Data."))
                {
                    streamPath = streamPath.Substring(5);
                    streamPath = "Top.appModelV8." + streamPath;
                }
                // A status code that cannot be read as an integer is stored as 0.
                var statusCode = Case.BatchGet(streamPath, "status_code").ValueToInt32() ?? 0;
                m_dicStreamPathToStatusCode.Add(streamPath, statusCode);
            }

            InitializePSVPlusIfNot();

            var iPSVMessager = UnityContainer.Resolve<IPSVMessager>();
            UnityContainer.Resolve<BelneLia.EquipmentAnalysis.UserInterface.PSVApplication>().EnterSafetyEnvironment(_psvCaseKey, PsvsToBeDeleted);
            // Emptied after the hand-over so the next entry starts with no pending deletions.
            PsvsToBeDeleted.Clear();

            // The status text is hidden only when the active window is an ValvoTecWindow and its
            // PART_StatusText element is a TextBlock. Otherwise the step is skipped silently.
            var currentWindow = (Application as ApwnApplication).ActiveWindow as ValvoTec.ValvoTecWindow;
            if (currentWindow != null)
            {
                var statusText = Infragistics.Windows.Utilities.GetDescendantFromName(currentWindow, "PART_StatusText") as TextBlock;
                if (statusText != null)
                {
                    statusText.Visibility = Visibility.Collapsed;
                }
            }

            // The resolved messager is checked for null, and the tree update is marked as not
            // coming from a restore.
            if (iPSVMessager != null)
            {
                iPSVMessager.UpdateTreeView(new UpdateTreeViewEventArgs()
                {
                    IsFromRestoring = false,
                    IfAnyMoveHierarchyOperation = IfAnyMoveHierarchyOperation
                });
            }
        }

        /// <summary>
        /// Opens the PSV case for this document at most once. The lock makes the check and the flag
        /// update one step, so concurrent callers cannot open two cases. If OpenNewPSVCase returns
        /// false, the flag stays false and the next call tries again.
        /// </summary>
        public void InitializePSVPlusIfNot()
        {
            lock (_initPsvLock)
            {
                // Resolved on every call, even when the case already exists.
                var psvApplication = UnityContainer.Resolve<EquipmentAnalysis.UserInterface.PSVApplication>();

                if (!IsPSVPlusInitialized)
                {
                    // A GUID without hyphens, so 32 hex characters.
                    string caseKey = Guid.NewGuid().ToString() .Replace("-", string.Empty);
                    var topHandle = MmgSor.GetActiveDocAdbTop();
                    if (psvApplication.OpenNewPSVCase(topHandle, caseKey, openDocPath))
                    {
                        _psvCaseKey = psvApplication.ActiveCase.CaseKey;
                        IsPSVPlusInitialized = true;
                    }
                }
            }
        }

        /// <summary>
        /// Undoes only the mode and the status text. The status-code snapshot, the PSV case and
        /// IsPSVPlusInitialized are left as they are.
        /// </summary>
        public void ExitSafetyEnvironment()
        {
            UtilityHelper.SetFlowsheetModeGlobalPointer("SIM");
            UnityContainer.Resolve<BelneLia.EquipmentAnalysis.UserInterface.PSVApplication>().ExitSafetyEnvironment();

            // Mirrors the hiding step in EnterSafetyEnvironment. If the active window is not a
            // ValvoTecWindow, or it has no PART_StatusText TextBlock, nothing is shown.
            var currentWindow = (Application as ApwnApplication).ActiveWindow as ValvoTec.ValvoTecWindow;
            if (currentWindow != null)
            {
                var statusText = Infragistics.Windows.Utilities.GetDescendantFromName(currentWindow, "PART_StatusText") as TextBlock;
                if (statusText != null)
                {
                    statusText.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Passes _psvCaseKey as it is, so before initialization the PSV application receives null.
        /// </summary>
        public void ClosePSVDocument()
        {
            UnityContainer.Resolve<EquipmentAnalysis.UserInterface.PSVApplication>().CloseDocument(_psvCaseKey);
        }

        /// <summary>
        /// Also uses the current key without a null check.
        /// </summary>
        public bool PsvDocumentIsDirty()
        {
            return UnityContainer.Resolve<EquipmentAnalysis.UserInterface.PSVApplication>()
                .PsvDocumentIsDirty(_psvCaseKey);
        }

        /// <summary>
        /// Skips the call when no PSV case was ever opened, so the PSV application is not even
        /// resolved.
        /// </summary>
        public void ClearPsvDocumentIsDirty()
        {
            if (!String.IsNullOrEmpty(_psvCaseKey))
            {
                UnityContainer.Resolve<EquipmentAnalysis.UserInterface.PSVApplication>().ClearPsvDocumentIsDirty(_psvCaseKey);
            }
        }

        /// <summary>
        /// The engine's export kinds, as Export passes them on: 4 is the input file (GenerateInput);
        /// 9 and 10, the flow- and pressure-driven dynamic exports, are passed as plain numbers.
        /// </summary>
        public enum ExportType
        {
            APMBD = 0,
            REP = 1,
            HIS = 2,
            SUM = 3,
            INP = 4,
            INP_APMBD = 5,
            CPM = 6,
            XML = 7,
            APPDF = 8,
            ATSLV = 11,
            ATACT = 12,
            ODI = 13,
            APLUS_BKP = 14,
            APR_PDF = 15,
            APR_REP = 16,
            USER_DEFINED = 17
        }

        /// <summary>
        /// Writes to the program's log that the block at the path was activated, or deactivated,
        /// in the flowsheet file named.
        /// </summary>
        public void LogActivatedBlocks(string cxsPath, string pfsFilePath)
        {
            // Produces a line such as "Activated B1 (plant.pfs)", at Info category and Low
            // priority.
            SystemEnvironment.Logger.Log("Activated " + cxsPath + " (" + pfsFilePath + ")", Microsoft.Practices.Composite.Logging.Category.Info, Microsoft.Practices.Composite.Logging.Priority.Low);
        }

        /// <summary>
        /// Same format and level as LogActivatedBlocks, with "Deactivated" as the prefix.
        /// </summary>
        public void LogDeactivatedBlocks(string cxsPath, string pfsFilePath)
        {
            SystemEnvironment.Logger.Log("Deactivated " + cxsPath + " (" + pfsFilePath + ")", Microsoft.Practices.Composite.Logging.Category.Info, Microsoft.Practices.Composite.Logging.Priority.Low);
        }
    }
}
