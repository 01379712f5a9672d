/*
 * Ties an ApwnDocument to its Unity container and event aggregator, and manages its setup, mode
 * switching and teardown. The constructor captures the synchronization context and a dispatcher,
 * registers the document, its case, simulation services and ABE integration in the container, and
 * subscribes handlers to many composite events. InitializeEO builds the control panel once and
 * reads strategy, solution mode and EO mode from it; later calls only refresh the existing panel.
 * The ActiveMode setter rewrites RUN_CLASS to suit the new mode and saves and restores three
 * MmgSor values around the mode-change publish. Unloading and Dispose both unlock the case file
 * and release the control panel, and either one makes IsClosed true.
 */
namespace BelneLia.LanroVex.Modules.ApwnApplication {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Reflection;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Security;
    using System.Security.Permissions;
    using System.Windows.Forms;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;
    using System.Threading;
    using Microsoft.Practices.Unity;
    using Microsoft.Practices.Composite.Events;
    using Microsoft.Practices.Composite.Presentation.Events;
    using BelneLia.LanroVex.Infrastructure;
    using BelneLia.LanroVex.Infrastructure.Events;
    using BelneLia.LanroVex.MMControls;
    using BelneLia.LanroVex.MMControls.CompositeEvents;
    using BelneLia.ActivationDashboard.Infrastructure.Contracts;
    using BelneLia.LanroVex.AddInContracts;
    using Belnelia.EnergyAnalysis.ClassLibrary;
    using BelneLia.LanroVex.UnmanagedWrapper;
    using BelneLia.Engineering.GridControls;
    using BelneLia.AspenCxs;
    using BelneLia.AspenCxs.CxsViewModel;
    using BelneLia.AspenCxs.CxsViewModel.CompositeEvents;
    using BelneLia.Adb.Interfaces;
    using BelneLia.LanroVex.Modules.ScreenAddIn;
    using System.Windows.Markup;
    using BelneLia.LanroVex.Modules.ApwnDialogs;
    using BelneLia.LanroVex.Localization;
    
    
    public sealed partial class ApwnDocument : DependencyObject, IApwnDocument, IDisposable, INotifyPropertyChanged {
        string _dynSolutionMode = BelneLia.LanroVex.Localization.ApwnResources.EoRibSmMode;
        bool _isNormalRun = true;
        int _economicsAnalysisAfterRun = -1;
        List<string> TempEconFileNames = new List<string>();
        public bool _isCAUptoDate = true;
        readonly List<int> _refreshPending = new List<int>();
        List<EquipmentCostItem> _costdataitems = new List<EquipmentCostItem>();
        /// <summary>
        /// The PsvsToBeDeleted property returns this same list instance, so callers that add or
        /// remove entries change the document's own list.
        /// </summary>
        List<(string TabName, string FormFilePath)> psvsToBeDeleted = new List<(string TabName, string FormFilePath)>();
        string m_strPFSRMBStreamOrBlockNavigationPath = string.Empty;
        string m_strPFSRMBStreamOrBlockModelTypeName = string.Empty;
        string m_fodFlowsheetSubject = string.Empty;
        string m_fodObjectName = string.Empty;
        /// <summary>
        /// Readonly only fixes the dictionary reference; its entries can still be added, changed
        /// and removed.
        /// </summary>
        readonly Dictionary<string, int> m_dicStreamPathToStatusCode = new Dictionary<string, int>();
        Dictionary<string, string> m_dicPathToGUID = new Dictionary<string, string>();
        object _initPsvLock = new object();

        public bool TurnOffAutoEvaluate {
            get; set;
        }
        /// <summary>
        /// Builds the document around the case owned by the application, so the document and the
        /// application share one CxsCase rather than each holding its own.
        /// </summary>
        public ApwnDocument(IUnityContainer container, IEventAggregator eventAggregator, ApwnApplication application) {
            // Captures the context of the constructing thread; on a thread with no synchronization
            // context this stores null.
            _SyncContext = SynchronizationContext.Current;
            // This is a static assignment, so it is shared by every EconomicAnalysisDialog and is
            // overwritten each time a document is constructed.
            BelneLia.LanroVex.Modules.ApwnDialogs.EconomicAnalysisDialog.Application = application;
            UnityContainer = container;
            this.Application = application;
            IsOpen = false;
            ScriptRunning = false;
            PreviousScenario = null;
            this.EventAggregator = eventAggregator;
            _case = (this.Application as ApwnApplication).Case;

            this.EventAggregator.GetEvent<ShowFormEvent>().Subscribe(OnShowFormEvent);
            // ExternallyControlledLifetimeManager keeps only a weak reference and never disposes
            // the instance, so the document stays responsible for its own lifetime and for the
            // case's lifetime.
            container.RegisterInstance<IApwnDocument>(this, new ExternallyControlledLifetimeManager());
            container.RegisterInstance<CxsCase>(_case, new ExternallyControlledLifetimeManager());

            eventAggregator.GetEvent<IsNormalRunEvent>().Subscribe(OnIsNormalRunEvent);
            eventAggregator.GetEvent<EnergyAnalysisAutoCompleteEvent>().Subscribe(OnAutoRunEconomicAnalyzerEvent);
            // set dispatcher for async method
            if (application.ActiveWindow != null) {
                // ActiveWindow must be a UIElement here; any other type throws
                // InvalidCastException. With this dispatcher, queued UI work runs on the window's
                // thread.
                _dispatcher = ((UIElement)application.ActiveWindow).Dispatcher;
            } else {
                // when opening an apwn file, ActiveWindow is null
                _dispatcher = Dispatcher.CurrentDispatcher;
            }

            // energy analyzer
            IsEnergyAnalyzerInit = false;
            TurnOffAutoEvaluate = false;

            _strshellsettingfile = HelperFuncs.GetShellSettingsFile();

            _aplusSimulationServices = new AplusSimulationServices(container);
            // After this registration, resolving ISimulationServices from the container returns
            // this exact instance instead of a new one.
            container.RegisterInstance<ISimulationServices>(_aplusSimulationServices, new ExternallyControlledLifetimeManager());
            _abeIntegration = new ABEIntegration(container);
            container.RegisterInstance<IABEIntegration>(_abeIntegration, new ExternallyControlledLifetimeManager());

            // With the default Subscribe overload, each of these handlers runs on whatever thread
            // publishes the event.
            eventAggregator.GetEvent<BirdcageEvent>().Subscribe(OnBirdcage);
            eventAggregator.GetEvent<ImportAssayEvent>().Subscribe(OnImportAssay);
            eventAggregator.GetEvent<AspenProcessManualEvent>().Subscribe(OnAspenProcessManual);
            eventAggregator.GetEvent<LocalUnitsChangedEvent>().Subscribe(OnLocalUnitsChanged);
            eventAggregator.GetEvent<RunEvent>().Subscribe(OnRunSimulation);
            eventAggregator.GetEvent<CustomFormPlaceOnFlowsheetEvent>().Subscribe(OnCustomFormPlaceOnFlowsheetEvent);
            eventAggregator.GetEvent<StreamSummaryFormPlaceOnFlowsheetEvent>().Subscribe(OnStreamSummaryFormPlaceOnFlowsheetEvent);
            eventAggregator.GetEvent<ObjectRenameEvent>().Subscribe(OnObjectRenameEvent);
            eventAggregator.GetEvent<ObjectDeleteEvent>().Subscribe(OnObjectDeleteEvent);
            eventAggregator.GetEvent<RMBObjectSelectedEvent>().Subscribe(OnRMBObjectSelectedEvent);
            eventAggregator.GetEvent<PFSContextMenuItemIconRetrieveEvent>().Subscribe(OnPFSContextMenuIconRetrieveEvent);
            eventAggregator.GetEvent<PFSContextMenuItemBlockTypeRetrieveEvent>().Subscribe(OnPFSContextMenuBlockTypeRetrieveEvent);
            eventAggregator.GetEvent<PSVGetObjectStatusCodeEvent>().Subscribe(OnPSVGetObjectStatusCodeEvent);
            eventAggregator.GetEvent<PSVDeleteFromTreeViewEvent>().Subscribe(OnPSVDeleteFromTreeViewEvent);
            eventAggregator.GetEvent<MoveSelectionEvent>().Subscribe(OnMoveSelectionEvent);
            eventAggregator.GetEvent<GetSelectedStreamsInStreamGroupEvent>().Subscribe(OnGetSelectedStreamsInStreamGroupEvent);
            eventAggregator.GetEvent<GetStreamSummaryTemplateNamesEvent>().Subscribe(OnGetStreamSummaryTemplateNamesEvent);
            eventAggregator.GetEvent<GetAllSectionNamesEvent>().Subscribe(OnGetAllSectionNamesEvent);
            eventAggregator.GetEvent<MaterialStreamDefaultLineStyleChangedEvent>().Subscribe(OnMaterialStreamDefaultLineStyleChangedEvent);
            eventAggregator.GetEvent<SetDataGridCageEvent>().Subscribe(OnSetDataGridCageEvent);
            eventAggregator.GetEvent<DisposeDataGridCageEvent>().Subscribe(OnDisposeDataGridCageEvent);
            eventAggregator.GetEvent<SetupDataGridCageEvent>().Subscribe(OnSetupDataGridCageEvent);
            eventAggregator.GetEvent<StreamGroupsPriorityReorderEvent>().Subscribe(OnStreamGroupsPriorityReorderEvent);
            eventAggregator.GetEvent<GetPropertySIUnitsEvent>().Subscribe(OnGetPropertySIUnitsEvent);
            eventAggregator.GetEvent<FODFindObjectInFlowsheetEvent>().Subscribe(OnFODFindObjectInFlowsheetEvent);
            eventAggregator.GetEvent<FODOpenFormInPSVEvent>().Subscribe(OnFODOpenFormInPSVEvent);
            eventAggregator.GetEvent<RenameFlowsheetSectionEvent>().Subscribe(OnRenameFlowsheetSectionEvent);
            eventAggregator.GetEvent<AddFlowsheetSectionEvent>().Subscribe(OnAddFlowsheetSectionEvent);
            eventAggregator.GetEvent<BatchSetCompletedEvent>().Subscribe(OnBatchSetCompleted);
            eventAggregator.GetEvent<HierarchyBlockRenameEvent>().Subscribe(OnHierarchyBlockRenameEvent);
            eventAggregator.GetEvent<ShowPartialFlowsheetCostBlocksEvent>().Subscribe(OnShowPartialFlowsheetCostBlocksEvent);
            eventAggregator.GetEvent<IsIPEInstalledRetrieveEvent>().Subscribe(OnIsIPEInstalledRetrieveEvent);
            eventAggregator.GetEvent<ShowABEvent>().Subscribe(InvokeABE);

            // The economics background worker is set up only after every subscription above is in
            // place.
            InitializeEconomicsAnalysisBackgroundWorker();
            NeedsFinishMessage = false;
        }
        private void initializeAutoSave() {
            // Both settings are cast straight to int, so each BatchGet must return a boxed int;
            // any other type throws InvalidCastException before updateAutoSave is reached.
            int autosaveinterval = (int)_case.BatchGet(@"Top.appModelV8.Settings.autosaveinterval", "value");
            int autosavedocument = (int)_case.BatchGet(@"Top.appModelV8.Settings.autosavedocument", "value");
            if (autosaveinterval != 0 || autosaveinterval != 0) {
                this.updateAutoSave(autosavedocument, autosaveinterval);
            }
        }
        /// <summary>
        /// to initialize eo options and control panel engine
        /// </summary>
        private void InitializeEO() {
            // EO options
            if (SystemEnvironment.IsAspenProperties) {
                // A properties-only environment gets no EO options or control panel, so EO mode,
                // strategy and the ribbon keep their current values.
                return;
            }
            // Once a control panel exists, it is reused: only the flowsheet class is reset and the
            // ribbon is refreshed, and strategy and solution mode are not read again.
            if (umwControlPanel != null) {
                umwControlPanel.SetFlowsheetClass();
                UpdateEoRibbon(); // needed here to set Activation Fx
                return;
            }
            if (eoOptions == null) {
                eoOptions = new EOOptions();
            }
            bool isFlowsheetMode = false;
            string runclass = string.Empty;
            // A new document opened in properties mode has its RUN_CLASS saved and set to
            // FLOWSHEET, so the ControlPanel is constructed against a flowsheet run class.
            if (this.ActiveMode == BelneLia.LanroVex.Infrastructure.ProblemModes.pmProperties &&
                this.IsNewDocCmd) {
                isFlowsheetMode = true;
                runclass = CxsConverter.ValueToString(_case.BatchGet(@"Top.appModelV8.Setup.Main.Input.RUN_CLASS", "value"));
                _case.BatchSet(@"Top.appModelV8.Setup.Main.Input.RUN_CLASS", "value", null, @"FLOWSHEET");
            }
            ControlPanel controlPanel = new ControlPanel(eoOptions);
            umwControlPanel = controlPanel;

            if (isFlowsheetMode) {
                // Puts back the RUN_CLASS value saved above, so the case ends up with its original
                // run class once the panel exists.
                _case.BatchSet(@"Top.appModelV8.Setup.Main.Input.RUN_CLASS", "value", null, @runclass);
            }

            // eo mode
            this.Strategy = Strategies[umwControlPanel.GetStrategy()];
            int paradigm = umwControlPanel.GetParadigm();
            this.SolutionMode = SolutionModes[paradigm];
            this.IsNormalRun = ControlPanel.IsNormalRun();

            // Both flags are set to the same result, which is true only when the paradigm equals
            // 1, for example 1 gives true and 0 or 2 give false.
            this.IsEOModeEx = this.IsEOMode = paradigm == 1;

            // BeginInvoke queues the ribbon update on the current thread's dispatcher, so it runs
            // after the current work has finished instead of inside InitializeEO.
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => {
                UpdateEoRibbon();
            }));
        }
        #region Owned by _Case

        #region Data
        /// <summary>
        /// Remains aftUnknown until FileOpenType is set.
        /// </summary>
        ApwnDocument.OpenType _fileOpenType = OpenType.aftUnknown;
        #endregion //Region Data

        #endregion //Region Grouped under _Case

        #region Owned by ApwnDocument

        #region Implementation
        /// <summary>
        /// Runs the managed cleanup path and then tells the garbage collector not to finalize this
        /// object.
        /// </summary>
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the file lock and the control panel but keeps _case; setting _unloaded is what
        /// makes IsClosed report true afterwards. Setting the panel to null keeps a later Dispose
        /// from disposing it a second time.
        /// </summary>
        internal void Unloading() {
            unlockCaseFile();
            if (umwControlPanel != null) {
                umwControlPanel.Dispose();
                umwControlPanel = null;
            }
            _unloaded = true;
        }
        /// <summary>
        /// The file unlock and the .apwz cleanup run whether disposing is true or false; only the
        /// block guarded by disposing is skipped on the false path.
        /// </summary>
        private void Dispose(bool disposing) {
            unlockCaseFile();
            // The path check uses CaseFilePath, but the extension is taken from CaseFullFilePath,
            // for example "Plant.APWZ" still matches because the comparison ignores case.
            if (_case != null && !string.IsNullOrEmpty(Case.CaseFilePath))
            {
                if (string.Equals(Path.GetExtension(_case.CaseFullFilePath), ".apwz", StringComparison.CurrentCultureIgnoreCase))
                {
                    DeleteEnergyAnalysisFile(Case.CaseFilePath);
                }
            }
            if (disposing) {
                // unmanaged objects need to be disposed first, because once 
                // unmanaged objects is released, its client destruction code 
                // may execute (such as set_RequireRetrival(RetrievalNone)) 
                if (umwControlPanel != null) {
                    umwControlPanel.Dispose();
                    umwControlPanel = null;
                }

                // Runs after the control panel is released, keeping the order that the comment
                // above requires.
                UnloadCxsVeiwModel();

                // now only references to managed object remain

                if (_case != null) {
                    // Unhooks the case's Message event so the case no longer holds a reference to
                    // this document through the handler.
                    _case.Message -= _case_Message;
                }
                if (_partialProcessCostInProcessDialog != null) {
                    _partialProcessCostInProcessDialog.Loaded -= _partialProcessCostInProcess_Loaded;
                    _partialProcessCostInProcessDialog.CancelOccured -= _partialProcessCostInProcess_CancelOccured;
                }
                _adbtop = null;

            }
            // Cleared on both paths, so IsClosed becomes true after any Dispose call.
            _case = null;
        }


        #endregion //Region Implementation



        #region Properties
        /// <summary>
        /// A document that is merely unloaded also counts as closed, even though it still holds its
        /// case.
        /// </summary>
        public bool IsClosed {
            get {
                // Two states for an APMT instance - open and disposed
                return _case == null || _unloaded;
            }
        }

        /// <summary>
        /// Gets the Unity container
        /// </summary>
        public IUnityContainer UnityContainer {
            get;
            private set;
        }

        /// <summary>
        /// Gets the application
        /// </summary>
        public IApwnApplication Application {
            get;
            private set;
        }
        /// <summary>
        /// Gets the event aggregator
        /// </summary>
        public IEventAggregator EventAggregator {
            get;
            private set;
        }

        /// <summary>
        /// APWN CaseOwned by APWN Document
        /// </summary>
        public CxsCase Case {
            get {
                return _case;
            }
        }

        public bool IsOpen {
            get;
            private set;
        }

        public ApwnDocument.OpenType FileOpenType {
            get { return _fileOpenType; }
            set { _fileOpenType = value; }
        }
        /// <summary>
        /// Indicates the active UI of an APMT instance. By default, it is PMMS
        /// </summary>
        public BelneLia.LanroVex.Infrastructure.ProblemModes ActiveMode {
            // Setting the mode first rewrites RUN_CLASS, then stores the mode and publishes
            // ActiveModeChangedEvent, then restores the three MmgSor values and finally refreshes
            // all forms and run commands.
            get { return _activeMode; }
            set {
                // These three values are read before any other work so they can be set back after
                // the mode-change publish, which may change them.
                int currentcpt = MmgSor.MMinqcpt();
                int currentpgc = MmgSor.MMinqpgc();
                int currentedt = MmgSor.MMinqedt();
                // These three modes need a FLOWSHEET run class; every other mode gets the
                // ProperitesRunclass value instead.
                if (value == BelneLia.LanroVex.Infrastructure.ProblemModes.pmMS ||
                    value == BelneLia.LanroVex.Infrastructure.ProblemModes.pmACMTool ||
                    value == BelneLia.LanroVex.Infrastructure.ProblemModes.pmDesignSpecFunc) {
                    if (_provider != null) {
                        try {
                            string runClass = CxsConverter.ValueToString(_provider.BatchGet(@"Top.appModelV8.Setup.Main.Input.RUN_CLASS", "value", null));
                            if (string.IsNullOrEmpty(runClass) || runClass != "FLOWSHEET") {
                                // A failed read or write here is swallowed, so the mode change
                                // still goes ahead with the old run class.
                                _provider.BatchSet(@"Top.appModelV8.Setup.Main.Input.RUN_CLASS", @"value", null, @"FLOWSHEET");
                            }
                        } catch (Exception) {
                            //no need to catch, since most Apwn file doesn't allow access to RunClass
                        }
                    }
                } else {
                    if (_provider != null) {
                        try {
                            string runClass = CxsConverter.ValueToString(_provider.BatchGet(@"Top.appModelV8.Setup.Main.Input.RUN_CLASS", "value", null));
                            if (string.IsNullOrEmpty(runClass) || runClass != ProperitesRunclass) {
                                // The flag is raised only while the run class is being written and
                                // is cleared in finally, even if BatchSet throws. The FLOWSHEET
                                // branch above does not raise it.
                                SuppressEAHelperInputChanged = true;
                                try {
                                    _provider.BatchSet(@"Top.appModelV8.Setup.Main.Input.RUN_CLASS", @"value", null, ProperitesRunclass);
                                } finally {
                                    SuppressEAHelperInputChanged = false;
                                }
                            }
                        } catch (Exception) {
                            //no need to catch, since most Apwn file doesn't allow access to RunClass
                        }
                    }
                }
                // Stored before the publish, so subscribers and the form updates that follow see
                // the new mode through ActiveMode.
                _activeMode = value;
                EventAggregator.GetEvent<ActiveModeChangedEvent>().Publish(new ActiveModeChangedEventArg() { NewMode = _activeMode });
                // Restores the three values in the order pgc, cpt, edt, before the forms are
                // updated.
                MmgSor.MMsetpgc(currentpgc);
                MmgSor.MMsetcpt(currentcpt);
                MmgSor.MMsetedt(currentedt);
                UpdateAllForms(new UpdateAllEventArgs(), this);
                RefreshRunCommands();

            }
        }

        /// <summary>
        /// This is the RUN_CLASS value written for every mode outside the flowsheet group.
        /// </summary>
        string ProperitesRunclass = "PROP";

        #region FodProperties     
        ObservableCollection<String> _scopes = new ObservableCollection<string>();
        ObservableCollection<String> _objectives = new ObservableCollection<string>();
        ObservableCollection<String> _runmodes = new ObservableCollection<string>();
        #endregion

        #region PostRunProcessingFlags

            List<PostRunProcessing> _lstPostRunProcessing = new List<PostRunProcessing>();

        #endregion


        // just some arbitrary size in ms unit to use for element in _onTimeArray 
        int autosavebaseunit = 60000;//60000 ms
        string savedStatusMessage = "";
        /// <summary>
        /// Exposes the list of tab names and form file paths itself, not a copy of it.
        /// </summary>
        public List<(string TabName, string FormFilePath)> PsvsToBeDeleted {
            get {
                return psvsToBeDeleted;
            }
        }

        #endregion // Region Properties
        #endregion //Region Grouped under ApwnDocument


    }


}
