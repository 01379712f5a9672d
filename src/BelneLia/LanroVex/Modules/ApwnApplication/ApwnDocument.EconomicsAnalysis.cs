/*
 * Switches the document between normal and automatic run modes, supplies file extensions that
 * depend on an environment flag, and drives economics evaluation through a helper object.
 * ActivateEconomicsNew creates that helper, ties it to the main window handle and restores costing
 * data into it; IsEconomicsAnalysisActivated simply reports whether the helper field is non-null.
 * Evaluate, Map, Size and the block-level calls give the helper a native function pointer made
 * from a cached delegate for EconomicsCallBackNew. That callback reads the helper's numeric status
 * to finish post-run processing or, for partial-flowsheet costing, to show the equipment cost
 * window. Callbacks that arrive off the UI thread are marshaled to a dispatcher with synchronous
 * Invoke calls.
 */
using BelneLia.LanroVex.Aosapfs;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.ActivationDashboard.Infrastructure.Contracts;
using ValvoTec;
using ValvoTec.Infrastructure;
using Microsoft.Practices.Unity;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    /// <summary>
    /// Represents an APWN document
    /// </summary>
    /// <seealso cref="System.Windows.DependencyObject" />
    /// <seealso cref="BelneLia.LanroVex.Infrastructure.IApwnDocument" />
    public sealed partial class ApwnDocument : DependencyObject, IApwnDocument, IDisposable, INotifyPropertyChanged
    {
        #region =================== Methods ====================

#region CommonSolverInterface methods

        /// <summary>
        /// Updates the case mode.
        /// </summary>
        public void UpdatePropertiesMode()
        {
            // Command states are refreshed before the notifications go out, so handlers that react
            // to them see commands that already match the new mode.
            RefreshRunCommands();

            // All three mode properties are raised together because a single mode change can flip
            // any of them, and bindings re-read each getter.
            RaisePropertyChanged(nameof(IsEstimationMode));
            RaisePropertyChanged(nameof(IsRegressionMode));
            RaisePropertyChanged(nameof(IsAnalysisMode));
        }

        /// <summary>
        /// Gets root model
        /// </summary>
        public IAModel RootModel => Case.InvokeAction(@"Top.appModelV8.Custom Actions", @"GetRootIAModel", new object[] { "" }) as IAModel;

        /// <summary>
        /// Gets the advise sink connected to the root model.
        /// </summary>
        /// <param name="rootModel">The root model.</param>
        /// <returns>provider</returns>
        public IAPFSAdviseSink GetAPFSAdviseSink(IAModel rootModel)
        {
            // Asks the root model for the connection point registered under the sink interface's
            // IID, then walks its connections one at a time and returns the first sink object that
            // implements IAPFSAdviseSink. It returns null when the model is not a connection point
            // container, when no connection point or enumerator comes back, or when no connection
            // matches.
            if (rootModel is IConnectionPointContainer rootContainer)
            {
                IConnectionPoint adSinkConnPoint = null;
                // GenerateGuidForType returns the interface's GuidAttribute value when one is
                // declared, and that value is the IID the COM connection point is looked up by.
                var iidAdSink = Marshal.GenerateGuidForType(typeof(IAPFSAdviseSink));
                rootContainer.FindConnectionPoint(ref iidAdSink, out adSinkConnPoint);

                if (adSinkConnPoint != null)
                {
                    IEnumConnections enumConnections = null;
                    adSinkConnPoint.EnumConnections(out enumConnections);
                    if (enumConnections != null)
                    {
                        var dataCollect = new System.Runtime.InteropServices.ComTypes.CONNECTDATA[1];
                        // Next returns 0 (S_OK) only when it fetched the one requested element, so
                        // any other HRESULT, such as S_FALSE at the end of the list, ends the
                        // loop. The single-slot array is reused on each call.
                        while (enumConnections.Next(1, dataCollect, IntPtr.Zero) == 0)
                        {
                            // A connection whose sink object does not cast is skipped, and the
                            // first sink that does cast is returned, so any later matches are
                            // ignored.
                            if (dataCollect[0].pUnk is IAPFSAdviseSink provider)
                            {
                                return provider;
                            }
                        }
                    }
                }
                return null;
            }
            return null;
        }
#endregion

#endregion

#region PROPERTIES

        /// <summary>
        /// The setter acts only on a real change. True switches the control panel to a normal run.
        /// False switches it to an automatic run, unless the analysis screen is open; in that case
        /// CheckforAnalysisForm shows a message and sets this property back to true.
        /// </summary>
        public bool IsNormalRun
        {
            get => _isNormalRun;
            set
            {
                if (_isNormalRun != value)
                {
                    _isNormalRun = value;

                    // When CheckforAnalysisForm resets the property, this setter runs again with
                    // true while the field already holds false. The change check passes, RunNormal
                    // is called, and a second refresh is posted.
                    if (value)
                        ControlPanel.RunNormal();
                    else
                    {
                        ApwnApplication app = this.Application as ApwnApplication;
                        if (!CheckforAnalysisForm(app, true))
                        {
                            ControlPanel.RunAuto(app._inOpenOrNew);
                        }
                    }

                    // The refresh is posted to the synchronization context, so it runs after this
                    // setter returns, preceded by a 20 ms sleep on that context's thread. Every
                    // real change queues one such refresh.
                    _SyncContext.Post(_ =>
                        {
                            Thread.Sleep(20);
                            RefreshRunCommands();
                        },
                        null);
                }
            }
        }

        /// <summary>
        /// Serves both directions of the event: with IsSet the value is pushed through the
        /// property, including its control panel side effects; otherwise the current value is
        /// written back into the args for the sender to read.
        /// </summary>
        private void OnIsNormalRunEvent(IsNormalRunEventArgs args)
        {
            if (args.IsSet)
            {
                IsNormalRun = args.IsNormalRun;
            }
            else
            {
                args.IsNormalRun = IsNormalRun;
            }
        }
        /// <summary>
        /// Returns true only when the application's first main window is a ValvoTecWindow that
        /// hosts the analysis pane. In that case the user sees a message, and with bReset the run
        /// mode is forced back to normal. It returns false for a null application, an empty window
        /// list, a window of another type, or a missing pane.
        /// </summary>
        private Boolean CheckforAnalysisForm(ApwnApplication app, bool bReset)
        {
            if (app != null && app.MainWindows != null && app.MainWindows.Count > 0 && app.MainWindows[0]!= null)
            {
                var mainWnd = app.MainWindows[0] as ValvoTecWindow;
                if (mainWnd != null)
                {
                    var apdc = mainWnd.FindNamedPaneScreen(ScreenFactoryKeys.AnalysisScreenFactory) as ApwnDocumentControl;
                    if (apdc!=null)
                    {
                        MMMessageBox.Show(ApwnResources.CloseAnalysisRun, SystemEnvironment.ApplicationName,
                            MMMessageBoxButton.OK, MMMessageBoxImage.None);

                        if (bReset)
                        {
                            // Assigning through the property rather than the field re-enters the
                            // IsNormalRun setter, so RunNormal really runs and the refresh is
                            // posted.
                            IsNormalRun = true;
                        }
                        return true;
                    }
                }
               
            }
            return false;
        }

        /// <summary>
        /// Dependency-property callback that repeats the setter's logic on the document instance.
        /// It does nothing when OldValue is null. It posts the same delayed command refresh as the
        /// setter.
        /// </summary>
        private static void OnIsNormalRunPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            if (args.OldValue != null)
            {
                var doc = d as ApwnDocument;
                var ctrlPanelVm = doc.UnityContainer.Resolve<IApwnSimulationViewModel>();

                // NewValue is unboxed directly, so this callback assumes the property holds a
                // Boolean.
                if ((Boolean)args.NewValue)
                {
                    ControlPanel.RunNormal();
                }
                else
                {
                    ApwnApplication app = doc.Application as ApwnApplication;
                    if (!doc.CheckforAnalysisForm(app, true))
                    {
                        ControlPanel.RunAuto(app._inOpenOrNew);
                    }
                }

                _SyncContext.Post(_ =>
                    {
                        Thread.Sleep(20);

                        doc.RefreshRunCommands();
                    },
                    null);
            }
        }

        /// <summary>
        /// Gets the PROP_RECDEF_EXTN.
        /// </summary>
        /// <value>
        /// The PROP_RECDEF_EXTN.
        /// </value>
        public string PROP_RECDEF_EXTN
        {
            // Unlike the extensions below, this one is fixed and does not depend on the
            // environment flag.
            get { return ".ppr"; }
        }

        /// <summary>
        /// Gets the CORRECT_APW_EXTN.
        /// </summary>
        /// <value>
        /// The CORRECT_APW_EXTN.
        /// </value>
        public string CORRECT_APW_EXTN
        {
            // Each extension property below returns one of two fixed strings, chosen by
            // SystemEnvironment's boolean flag on every read. Nothing is cached, so the result
            // follows the flag's current value.
            get { return SystemEnvironment.IsAspenProperties ? ".aprop" : ".apw"; }
        }

        /// <summary>
        /// Gets the CORRECT_APT_EXTN.
        /// </summary>
        /// <value>
        /// The CORRECT_APT_EXTN.
        /// </value>
        public string CORRECT_APT_EXTN
        {
            get { return SystemEnvironment.IsAspenProperties ? ".aprt" : ".apt"; }
        }

        /// <summary>
        /// Gets the CORRECT_BKP_EXTN.
        /// </summary>
        /// <value>
        /// The CORRECT_BKP_EXTN.
        /// </value>
        public string CORRECT_BKP_EXTN
        {
            get { return SystemEnvironment.IsAspenProperties ? ".aprbkp" : ".bkp"; }
        }

        /// <summary>
        /// Gets the CORRECT_INP_EXTN.
        /// </summary>
        /// <value>
        /// The CORRECT_INP_EXTN.
        /// </value>
        public string CORRECT_INP_EXTN
        {
            get { return SystemEnvironment.IsAspenProperties ? ".aprinp" : ".inp"; }
        }

        /// <summary>
        /// Gets the CORRECT_SUM_EXTN.
        /// </summary>
        /// <value>
        /// The CORRECT_SUM_EXTN.
        /// </value>
        public string CORRECT_SUM_EXTN
        {
            get { return SystemEnvironment.IsAspenProperties ? ".aprsum" : ".sum"; }
        }

        /// <summary>
        /// Gets the CORRECT_REP_EXTN.
        /// </summary>
        /// <value>
        /// The CORRECT_REP_EXTN.
        /// </value>
        public string CORRECT_REP_EXTN
        {
            get { return SystemEnvironment.IsAspenProperties ? ".aprrep" : ".rep"; }
        }

        /// <summary>
        /// Gets the CORRECT_HIS_EXTN.
        /// </summary>
        /// <value>
        /// The CORRECT_HIS_EXTN.
        /// </value>
        public string CORRECT_HIS_EXTN
        {
            get { return SystemEnvironment.IsAspenProperties ? ".aprhis" : ".his"; }
        }

        /// <summary>
        /// Gets the CORRECT_PDF_EXTN.
        /// </summary>
        /// <value>
        /// The CORRECT_PDF_EXTN.
        /// </value>
        public string CORRECT_PDF_EXTN
        {
            // In the default mode the value is ".appdf", not ".pdf".
            get { return SystemEnvironment.IsAspenProperties ? ".aprpdf" : ".appdf"; }
        }

        /// <summary>
        /// Gets the CORRECT_IKC_EXTN.
        /// </summary>
        /// <value>
        /// The CORRECT_IKC_EXTN.
        /// </value>
        public string CORRECT_IKC_EXTN
        {
            // Returns the same extension in both modes.
            get { return ".ikc"; }
        }

        /// <summary>
        /// Gets the CORRECT_APZ_EXTN.
        /// </summary>
        /// <value>
        /// The CORRECT_APZ_EXTN.
        /// </value>
        public string CORRECT_APZ_EXTN
        {
            get { return SystemEnvironment.IsAspenProperties ? ".apropz" : ".apwz"; }
        }

        /// <summary>
        /// Is it a newly created document that hasn't been saved?
        /// </summary>
        public bool IsUntitled
        {
            // Only code in this assembly can set this, through the internal setter; this file
            // never assigns it.
            get;
            internal set;
        }

        #region AspenDynamics properties
        /// <summary>
        /// Gets or sets the dynamics helper.
        /// </summary>
        /// <value>
        /// The dynamics helper.
        /// </value>
        public DynamcisHelper AspenDynamicsHelper
        {
            get { return _dynamicsHelper; }
            set { _dynamicsHelper = value; }
        }
        #endregion

        #region EconomicsAnalysis PROPERTIES
        /// <summary>
        /// The delegate is created once and kept in a field. A pointer from
        /// Marshal.GetFunctionPointerForDelegate stays valid only while its delegate is alive, and
        /// this field keeps the delegate reachable for as long as the document is.
        /// </summary>
        private ApwnDocument.ECCallBackNew EconCallBackPtrNew
        {
            get
            {
                if (_econCallBackPtrNew == null)
                {
                    _econCallBackPtrNew = new ECCallBackNew(this.EconomicsCallBackNew);

                }
                return _econCallBackPtrNew;
            }
        }

        /// <summary>
        /// Cached in the same way as the callback above, but it wraps EconomicsLoadCallBackNew.
        /// </summary>
        private ApwnDocument.ECCallBackNew EconLoadCallBackPtrNew
        {
            get
            {
                if (_econLoadCallBackPtrNew == null)
                {
                    _econLoadCallBackPtrNew = new ECCallBackNew(this.EconomicsLoadCallBackNew);

                }
                return _econLoadCallBackPtrNew;
            }
        }

        /// <summary>
        /// Gets or sets the economics analysis helper.
        /// </summary>
        /// <value>
        /// The economics analysis helper.
        /// </value>
        public EconomicAnalysisHelp EconomicsAnalysisHelperNew
        {
            // Assigning null here makes IsEconomicsAnalysisActivated return false, with no other
            // cleanup.
            get { return _economicsAnalysisHelperNew; }
            set { _economicsAnalysisHelperNew = value; }
        }

        /// <summary>
        /// Gets a value indicating whether is economics analysis activated.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is economics analysis activated; otherwise, <c>false</c>.
        /// </value>
        public bool IsEconomicsAnalysisActivated
        {
            // Activation is defined only by the helper field being non-null. ActivateEconomicsNew
            // sets the field and clears it again when the installation check fails or the restore
            // returns 1.
            get { return _economicsAnalysisHelperNew != null; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether suppress EA helper input changed.
        /// </summary>
        /// <value>
        /// <c>true</c> if suppress EA helper input changed; otherwise, <c>false</c>.
        /// </value>
        public bool SuppressEAHelperInputChanged { get; set; }

#endregion

        #endregion

        #region EconomicsAnalysis Methods
        private void InitializeEconomicsAnalysisBackgroundWorker()
        {
        }

        /// <summary>
        /// Economicses the call back new.
        /// </summary>
        public void EconomicsLoadCallBackNew()
        {
            // Reads the helper status and counts how many times status 3 arrives. Example: the
            // first status 3 raises the count to 1 and does nothing; the second raises it to 2,
            // resets it to 0 and triggers the block run. Status 4 triggers the run at once and
            // leaves the count alone.
            int status;
            string reason;
            _economicsAnalysisHelperNew.GetStatus(out status, out reason);
            if (status == 3)
                _iCostLoadCnt++;

            // && binds tighter than ||, so the test reads (status 3 with count 2) or status 4.
            if (status == 3 &&(_iCostLoadCnt == 2) ||    
                     status == 4)
            {
                if (status == 3 && _iCostLoadCnt == 2)
                    _iCostLoadCnt = 0;

                // Invoke is synchronous, so the callback thread waits until the document's
                // dispatcher has finished starting the block run.
                if (_dispatcher != Dispatcher.CurrentDispatcher)
                {
                    _dispatcher.Invoke((Action)((() =>
                    {
                        MapSizeEvaluateBlocksSilently(arrayOfPartialFlowsheetBlocksToCost);
                    })));
                }
                else
                {
                    MapSizeEvaluateBlocksSilently(arrayOfPartialFlowsheetBlocksToCost);
                }
            }
        }

        /// <summary>
        /// Economicses the call back new.
        /// </summary>
        public void EconomicsCallBackNew()
        {
            // Handles the helper's callback in three steps. First, the main window's costing
            // status is updated, except during partial-flowsheet costing. Next, once the requested
            // stage is reported finished, post-run processing is closed out. Finally, for
            // partial-flowsheet costing, the progress dialog is closed and the cost summary is
            // shown.
            ApwnApplication app = this.Application as ApwnApplication;
            if (app != null)
            {
                ValvoTecWindow mainWnd = app.ActiveWindow as ValvoTecWindow;
                if (mainWnd != null && _bCalledfromPartialFlowsheetCosting == false)
                {
                    int nDoneMapsize = 0;
                    if (mainWnd.Dispatcher != Dispatcher.CurrentDispatcher)
                    {
                        // Synchronous hop to the window's dispatcher. nDoneMapsize is passed as
                        // the Action<int> argument, and the lambda then updates the window.
                        mainWnd.Dispatcher.Invoke((Action<int>)((int para) => { mainWnd.UpdateCostingStatusNew(true, false); }), nDoneMapsize);
                    }
                    else
                    {
                        mainWnd.UpdateCostingStatusNew(true, false);
                    }
                }

                // WaitingforEconomicsAutoEval returns false once the status shows the requested
                // stage has ended. Only then is economic evaluation marked complete, the finish
                // line written, and economicsRunning cleared.
                if (!WaitingforEconomicsAutoEval())
                {
                    CompletedPostRunProcessing(PostRunProcessing.EconomicEvaluation, true);
                    try
                    {
                        // ActivateAndRunEconomicSilentlyNew sets this flag after writing its start
                        // line, and it is cleared here, so each start line gets at most one finish
                        // line.
                        if (NeedsFinishMessage == true)
                        {
                            var ctrlPanelVm = UnityContainer.Resolve<IApwnSimulationViewModel>();
                            if (ctrlPanelVm != null)
                            {
                                var sMsg = ApwnResources.FinishEconomicsCalculations;

                                // The control panel write is marshaled to the window's dispatcher
                                // when the callback runs on another thread; otherwise it runs in
                                // place.
                                if (mainWnd != null && mainWnd.Dispatcher != Dispatcher.CurrentDispatcher)
                                {
                                    mainWnd.Dispatcher.Invoke(() =>
                                    {
                                        ctrlPanelVm.WriteLine("\n\n->" + sMsg + "\n");
                                    });
                                   
                                }
                                else
                                {
                                    ctrlPanelVm.WriteLine("\n\n->" + sMsg + "\n");
                                }

                                NeedsFinishMessage = false;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    // Cleared even if the finish message step threw, because the catch swallows
                    // every exception.
                    economicsRunning = false;
                }
            }

            // Set by MapSizeEvaluateBlocksSilently just before it calls the helper, so only
            // callbacks from that request take this branch.
            if (_bCalledfromPartialFlowsheetCosting)
            {
                int status;
                string reason;
                _economicsAnalysisHelperNew.GetStatus(out status, out reason);

                var mainWnd = app.ActiveWindow as ValvoTecWindow;
                // The flag is cleared before dispatching, and again inside the dispatched work, so
                // no later callback takes this branch for the same request.
                _bCalledfromPartialFlowsheetCosting = false;

                // Runs synchronously at Input priority on the active window's dispatcher. If the
                // user canceled the in-progress dialog, nothing is closed or shown.
                mainWnd.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Input, ((Action)(() =>
                {
                    if (!_partialProcessCostCanceled)
                    {
                        _partialProcessCostInProcessDialog.Close();

                        if (_dispatcher != Dispatcher.CurrentDispatcher)
                        {
                            // PartialFlowsCostShowSummaryGrid can open a modal window, so this
                            // Invoke does not return until that window closes.
                            _dispatcher.Invoke((Action)(PartialFlowsCostShowSummaryGrid));
                        }
                        else
                        {
                            PartialFlowsCostShowSummaryGrid();
                        }
                        _bCalledfromPartialFlowsheetCosting = false;
                    }
                })));
            }
        }

        private void CostWindowOnClosed(object sender, EventArgs e)
        {
            if (_equipCostWindowInfo == null)
            {
                _equipCostWindowInfo = new WindowInfo();
            }
            // Saves the closing window's position and state, which PartialFlowsCostShowSummaryGrid
            // applies to the next window it creates.
            _equipCostWindowInfo.X = _equipCostWindow.Left;
            _equipCostWindowInfo.Y = _equipCostWindow.Top;
            _equipCostWindowInfo.WindowState = _equipCostWindow.WindowState;
            // Dropping the reference makes the next summary call build a new window instead of
            // reusing the closed one.
            _equipCostWindow = null;

            //If the window get closed by calculations finished with out mannullly press close button by user, we neet to reset IsPartialFlowsheetCosting
            //value
            if (!_isEquipCostWindowClosedNotByUser)
            {
                //The cost window is closed by calcuation completed
                EconomicAnalysisAgent.IsPartialFlowsheetCosting = false;
                ((Application as ApwnApplication).ActiveWindow as ValvoTecWindow).UpdateCostingStatusNew(true, false);
            }
        }

        /// <summary>
        /// Reconnects the data share and collects cost data for the selected blocks. A window that
        /// is already visible is closed programmatically; its Closed handler nulls the field, so a
        /// new window is created and given the saved placement. It then either shows the window
        /// modally or, if a window is still visible, only remeasures it.
        /// </summary>
        public void PartialFlowsCostShowSummaryGrid()
        {
            MmgSor.MMReconnectDataShare();
            GetADSCostInfoforSelectedBlocks();

            // Visibility is checked first, so a window that exists but is hidden is reused rather
            // than closed.
            if ((_equipCostWindow != null) && (_equipCostWindow.IsVisible))
            {
                if (_dispatcher != Dispatcher.CurrentDispatcher)
                {
                    _dispatcher.Invoke((Action)(() =>
                        {
                            // The flag is true only for the duration of Close, because WPF raises
                            // Closed during Close. CostWindowOnClosed therefore sees a
                            // programmatic close and skips its reset branch.
                            _isEquipCostWindowClosedNotByUser = true;
                            _equipCostWindow.Close();
                            _isEquipCostWindowClosedNotByUser = false;
                        })
                    );
                }
                else
                {
                    _isEquipCostWindowClosedNotByUser = true;
                    _equipCostWindow.Close();
                    _isEquipCostWindowClosedNotByUser = false;
                }
            }

            if (_equipCostWindow == null)
            {
                // Passes the document's block array. When the load callback started the run,
                // MapSizeEvaluateBlocksSilently has already stripped the path prefixes from this
                // same array in place.
                _equipCostWindow = new BelneLia.ActivationDashboard.EconomicAnalysis.EquipmentCostWindow(true, this.UnityContainer, arrayOfPartialFlowsheetBlocksToCost);
                _equipCostWindow.Closed += new EventHandler(CostWindowOnClosed);
                if (_equipCostWindowInfo != null)
                {
                    _equipCostWindow.Left = _equipCostWindowInfo.X;
                    _equipCostWindow.Top = _equipCostWindowInfo.Y;
                    _equipCostWindow.WindowState = _equipCostWindowInfo.WindowState;
                    // Manual placement makes the restored Left and Top decide where the window
                    // opens.
                    _equipCostWindow.WindowStartupLocation = WindowStartupLocation.Manual;
                }
            }

            // Fresh cost data is loaded on both paths, whether the window was just created or
            // already existed.
            _equipCostWindow.InitializeDataSource(_costdataitems);

            if (!_equipCostWindow.IsVisible)
            {
                var mainWnd = (Application as ApwnApplication).ActiveWindow as ValvoTecWindow;
                if (mainWnd != null)
                {
                    _equipCostWindow.Owner = mainWnd;
                }

                // Both completion flags are set before the window is shown, so the costing status
                // update on the next line already reflects a finished partial costing.
                EconomicAnalysisAgent.IsPartialFlowsheetCostingCompleted = true;
                EconomicAnalysisAgent.IsPartialFlowsheetCostingCompletedOnce = true;

                mainWnd.UpdateCostingStatusNew(true, false);

                if (_dispatcher != Dispatcher.CurrentDispatcher)
                {
                    _dispatcher.Invoke((Action)(() =>
                        {
                            // ShowDialog blocks until the user closes the window, so
                            // UpdateAllForms runs only afterwards.
                            _equipCostWindow.ShowDialog();
                        })
                    );
                }
                else
                {
                    _equipCostWindow.ShowDialog();
                }

                UpdateAllForms();
                return;
            }
            else
            {
                if (_dispatcher != Dispatcher.CurrentDispatcher)
                {
                    _dispatcher.Invoke((Action)(() => { _equipCostWindow.InvalidateMeasure(); }));
                }
                else
                {
                    _equipCostWindow.InvalidateMeasure();
                }
                return;
            }
        }

        /// <summary>
        /// Reports whether the callback should keep waiting, with true meaning wait. With no helper
        /// it returns true. A status equal to the recorded request level returns false. Otherwise
        /// statuses 4, 7, 10, 12, 13 and 16 return false, 6 and 9 return false only if GetIsDone is
        /// true, and every other status returns true.
        /// </summary>
        private Boolean WaitingforEconomicsAutoEval()
        {
            Boolean isRun = true;

            if (_economicsAnalysisHelperNew != null)
            {
                int nRequestLevel;
                string sReason;
                _economicsAnalysisHelperNew.GetStatus(out nRequestLevel, out sReason);
                // The level is recorded when a request starts: 12 by
                // ActivateAndRunEconomicSilentlyNew, 6 by Map and 9 by Size. Example: after Map
                // records 6, status 6 ends the wait here, while status 9 ends it only if GetIsDone
                // is true.
                if (nRequestLevel != _econRequestLevel)
                {
                    switch (nRequestLevel)
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 3:
                        case 17:
                            break;
                        case 6:
                        case 9:
                            if (_economicsAnalysisHelperNew.GetIsDone() == true)
                            {
                                isRun = false;
                            }
                            break;
                        case 4:
                        case 7:
                        case 10:
                        case 12:
                        case 13:
                        case 16:

                            isRun = false;
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    isRun = false;
                }
            }
            return isRun;
        }

        /// <summary>
        /// Determines whether [is Economics Analysis still running new].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is Economics Analysis still running new]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsEconnomicsAnalysisStillRunningNew()
        {
            // Returns true only for statuses 0, 2, 5, 8, 11 and 14, and false when there is no
            // helper. These sets overlap but differ from the waiting rules: status 2 counts as
            // running here and as waiting there.
            Boolean isRunning = false;

            if (_economicsAnalysisHelperNew != null)
            {
                int nRequestLevel;
                string sReason;
                _economicsAnalysisHelperNew.GetStatus(out nRequestLevel, out sReason);

                switch (nRequestLevel)
                {
                    case 0:
                    case 2:
                    case 5:
                    case 8:
                    case 11:
                    case 14:
                        isRunning = true;
                        break;
                    default:
                        break;
                }
            }
            return isRunning;
        }

        /// <summary>
        /// Sends the stop request only while a running status is reported. Any exception from the
        /// status query or the stop call is swallowed, so a failure leaves evaluation untouched.
        /// </summary>
        public void StopEERun()
        {
            if (this._economicsAnalysisHelperNew == null)
            {
                return;
            }
            try
            {
                if (this.IsEconnomicsAnalysisStillRunningNew() == true)
                {
                    this._economicsAnalysisHelperNew.SetStopEvaluating(true);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ApwnDocument"/> needs finish message.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [Needs finish message]; otherwise, <c>false</c>.
        /// </value>
        public bool NeedsFinishMessage
        {
            get;
            set;
        }

        /// <summary>
        /// Gets a value indicating whether economics evaluation is running.
        /// </summary>
        /// <value>
        ///   <c>true</c> if economics evaluation is running; otherwise, <c>false</c>.
        /// </value>
        public bool economicsRunning
        {
            // Set true when a silent run is queued. It is cleared when activation fails, when cost
            // calculation is not allowed, or when the callback sees the stage finish.
            get;
            protected set;
        }

        /// <summary>
        /// Activates Economics (if not activated) and runs automatic cost estimation.
        /// </summary>
        public void ActivateAndRunEconomicSilentlyNew()
        {
            // Set before the work is queued, so readers see the running state at once even though
            // activation happens later.
            economicsRunning = true;
            // BeginInvoke queues the work at Input priority on the calling thread's dispatcher and
            // returns immediately, so the caller must be on a thread whose dispatcher is pumping.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Input, ((Action)(() =>
            {
                // We need to Activate Economics Analysis
                if (!IsEconomicsAnalysisActivated)
                {
                    if (!ActivateEconomicsNew())
                    {
                        economicsRunning = false;
                        return;
                    }
                }

                if (_economicsAnalysisHelperNew != null)
                {
                    // Cost calculation is allowed only when MMinqpgc returns 0 or less and
                    // MMinqcpt, MMinqrsl and MMinqgpd are all non-zero. Example: 0, 1, 1, 1 allows
                    // it; if any of the last three returns 0, it does not.
                    Boolean isCostCaculationAllowed = !(MmgSor.MMinqpgc() > 0 || MmgSor.MMinqcpt() == 0 || MmgSor.MMinqrsl() == 0 || MmgSor.MMinqgpd() == 0);

                    if ((!isCostCaculationAllowed) && (EconomicAnalysisAgent != null))
                    {
                        EconomicAnalysisAgent.IsEconomicEvaluationBusy = false;
                    }
                    if (!isCostCaculationAllowed)
                    {
                        economicsRunning = false;
                    }

                    if (isCostCaculationAllowed)
                    {
                        // Economic evaluation is added to the post-run list only once. The level 1
                        // recorded here is overwritten with 12 before Evaluate, so the callback
                        // compares against 12.
                        if (_lstPostRunProcessing != null && !_lstPostRunProcessing.Contains(PostRunProcessing.EconomicEvaluation))
                        {
                            _lstPostRunProcessing.Add(PostRunProcessing.EconomicEvaluation);
                            this._econRequestLevel = 1;
                        }
                        try
                        {
                            var ctrlPanelVm = UnityContainer.Resolve<IApwnSimulationViewModel>();
                            if (ctrlPanelVm != null)
                            {
                                var sMsg = ApwnResources.StartEconomicsCalculations;
                                ctrlPanelVm.WriteLine("\n\n->"+ sMsg + "\n");
                                NeedsFinishMessage = true;
                            }
                        }
                        catch (Exception)
                        {
                        }

                        this._econRequestLevel = 12;
                        // The function pointer comes from the cached delegate, so completion is
                        // reported through EconomicsCallBackNew, which closes out post-run
                        // processing.
                        _economicsAnalysisHelperNew.Evaluate(Marshal.GetFunctionPointerForDelegate(this.EconCallBackPtrNew), 1);
                    }
                }
                // The shell status and the window's costing status are refreshed whenever a helper
                // exists, even when cost calculation was not allowed.
                if (this._economicsAnalysisHelperNew != null)
                {
                    _economicsAnalysisHelperNew.UpdateShellStatus();
                    var app = Application as ApwnApplication;
                    if (app != null)
                    {
                        var mainWnd = app.ActiveWindow as ValvoTecWindow;
                        if (mainWnd != null)
                        {
                            mainWnd.UpdateCostingStatusNew(true, false);
                        }
                    }
                }
            })));
        }

        /// <summary>
        /// Resolved from the Unity container on first use and cached for later calls.
        /// </summary>
        private IEconomicAnalysisAgent EconomicAnalysisAgent
        {
            get
            {
                if (_economicAnalysisAgent == null)
                {
                    _economicAnalysisAgent = UnityContainer.Resolve<IEconomicAnalysisAgent>();
                }
                return _economicAnalysisAgent;
            }
        }

        public bool IsActivatedFromPartialFlowsheetCosting { get => _isActivatedFromPartialFlowsheetCosting; set => _isActivatedFromPartialFlowsheetCosting = value; }

        /// <summary>
        /// Activates the economics new.
        /// </summary>
        /// <returns></returns>
        public Boolean ActivateEconomicsNew(bool isActivatedFromPartialFlowsheetCosting = false)
        {
            // The flag is stored before the early return, so it is updated even when economics was
            // already active.
            _isActivatedFromPartialFlowsheetCosting = isActivatedFromPartialFlowsheetCosting;
            if (IsEconomicsAnalysisActivated)
            {
                return true;
            }

            Boolean bActive = true;
            // The helper is created before the installation check and set back to null if that
            // check fails, which keeps IsEconomicsAnalysisActivated false.
            _economicsAnalysisHelperNew = new EconomicAnalysisHelp();

            bool bIcariusInstalled = _economicsAnalysisHelperNew.IsIcariusInstalled();
            if (!bIcariusInstalled)
            {
                _economicsAnalysisHelperNew = null;
                return false;
            }

            ApwnApplication app = this.Application as ApwnApplication;
            if (app == null)
            {
                // Throws when the document's application is not an ApwnApplication or its active
                // window is not a ValvoTecWindow.
                throw new ArgumentNullException("app cannot be null.");
            }

            ValvoTecWindow mainWnd = app.ActiveWindow as ValvoTecWindow;
            if (mainWnd == null)
            {
                throw new ArgumentNullException("mainWnd cannot be null.");
            }

            var windowHandle = new WindowInteropHelper(mainWnd).Handle;
            // The helper takes the window handle as a 32-bit int; IntPtr.ToInt32 throws
            // OverflowException if the handle's value does not fit.
            var nHwnd = windowHandle.ToInt32();
            _economicsAnalysisHelperNew.SetWndPtr(nHwnd);

            // Uses the path returned by RestoreEconFiles when there is one. Otherwise it uses the
            // case file path; for a path ending in the literal ".apwz", the compound document's
            // root file is used if it exists.
            string strFullPath = this.RestoreEconFiles(null);

            if (strFullPath == null)
            {
                strFullPath = this.Case.CaseFullFilePath;
                if (strFullPath.EndsWith(".apwz"))
                {
                    string myfile = this.CompoundDocRootFile;
                    if (myfile != null)
                    {
                        strFullPath = myfile;
                    }
                }
            }

            int mystatus = 0;
            string strErrMsg = null;

            var SORRes = new SORRes();

            string tempIcarusFileName;
            tempIcarusFileName = null;

            string retc;
            retc = SORRes.GetString(1911u);

            // When the window's status text equals the resource string fetched by ID, the status
            // passed by ref into RestoreCosting starts at 17 instead of 0.
            if (mainWnd != null && mainWnd.StatusText != null
                && mainWnd.StatusText.Equals(retc)
                )
            {
                mystatus = 17;
            }

            if (_economicsAnalysisHelperNew != null)
            {
                // Example: a random name "k3f2a9qz.1xb" gives the base "k3f2a9qz", the folder
                // "<temp>\k3f2a9qz" and the file "<temp>\k3f2a9qz\k3f2a9qz.bkp". GetTempPath
                // already ends with a separator, so plain concatenation works.
                tempIcarusFileName = Path.GetFileNameWithoutExtension(Path.GetRandomFileName());
                string tempFolder = Path.GetTempPath() + tempIcarusFileName;

                Directory.CreateDirectory(tempFolder);
                var newFile = tempFolder + "\\" + tempIcarusFileName + ".bkp";

                int nRet = -1;

                // The restore runs synchronously on the window's dispatcher at ContextIdle
                // priority, and nRet and strErrMsg are filled through the closure.
                mainWnd.Dispatcher.Invoke(DispatcherPriority.ContextIdle,
                    (System.Action)(() =>
                    {
                        nRet = _economicsAnalysisHelperNew.RestoreCosting(nHwnd, strFullPath, ref mystatus, out strErrMsg, newFile, PreviousScenario);
                    })
                );

                // Result 2 keeps the folder because the scenario file inside it is recorded below.
                // For other results the folder is deleted, but Directory.Delete without the
                // recursive flag fails on a non-empty folder, and that error is ignored.
                if (nRet != 2)
                {
                    try
                    {
                        Directory.Delete(tempFolder);
                    }
                    catch { }
                }

                string caption = ApwDlgRes.EconomicErrorCaption;

                // Result 1 shows an error, drops the helper and makes the method return false.
                if (nRet == 1)
                {
                    MMMessageBox.Show(ApwDlgRes.EconomicMsgError, caption,
                        MMMessageBoxButton.OK, MMMessageBoxImage.Error);
                    _economicsAnalysisHelperNew = null;
                    bActive = false;
                }
                else
                {
                    if (nRet == 2)
                    {
                        var scenName = EconomicsAnalysisHelperNew.ScenarioName();
                        // Example: base "k3f2a9qz" and scenario "S1" give
                        // "<temp>\k3f2a9qz\k3f2a9qzCost\S1\S1.izp". The same path is never added
                        // twice.
                        var fileName = tempFolder + "\\" + tempIcarusFileName + "Cost\\" + scenName + "\\" + scenName + @".izp";
                        if (!TempEconFileNames.Contains(fileName))
                            TempEconFileNames.Add(fileName);
                    }

                    // An error message from the restore is only displayed; activation still counts
                    // as successful, and in that case the activate command is not checked.
                    if (strErrMsg != null)
                        MMMessageBox.Show(strErrMsg, caption, MMMessageBoxButton.OK, MMMessageBoxImage.Error);
                    else if (!mainWnd.ActivateEconomicsCommandIsChecked)
                    {
                        mainWnd.ActivateEconomicsCommandIsChecked = true;
                    }

                    // The returned status and scenario name are kept, and PreviousScenario is
                    // passed into the next RestoreCosting call.
                    _savedIcaursStatusNew = mystatus;
                    PreviousScenario = _economicsAnalysisHelperNew.ScenarioName();

                }
            }

            // Both window updates run on every path that reaches here, including a failed restore.
            mainWnd.SynchronizeApplicationAndEconomicsEvaluationDashboard(EconomicAnalysisAgent);

            mainWnd.UpdateCostingStatusNew(true, false);

            return bActive;
        }

        /// <summary>
        /// Maps, sizes and evaluates the given blocks silently.
        /// </summary>
        /// <param name="blockIds">The block ids.</param>
        public void MapSizeEvaluateBlocksSilently(string[] blockIds)
        {
            // Returns without doing anything for a null or empty array, or when activation fails.
            // Block paths in the caller's array are shortened in place, for example
            // "Top.appModelV8.Blocks.B1" to "B1" and "Data.Blocks.B2" to "B2".
            if (blockIds == null
                || blockIds.Length == 0)
            {
                return;
            }

            if (!ActivateEconomicsNew())
                return;

            for (int j = 0; j < blockIds.Length; j++)
            {
                string myblocks = blockIds[j].Replace("Top.appModelV8.Blocks.", string.Empty);
                blockIds[j] = myblocks.Replace("Data.Blocks.", string.Empty);
            }

            int retc = 0;
            string errMsg = null;

            // Set before calling the helper, so the resulting callback takes the partial-flowsheet
            // branch and shows the summary grid.
            _bCalledfromPartialFlowsheetCosting = true;
            _economicsAnalysisHelperNew.MapSizeEvaluteUnitOpsSilent(blockIds, out retc, out errMsg, Marshal.GetFunctionPointerForDelegate(this.EconCallBackPtrNew));

            // Only an error message is reported to the user; retc is not examined.
            if (errMsg !=null)
            {
                MMMessageBox.Show(string.Format(ApwnResources.ErrorLoadBlockData, errMsg), SystemEnvironment.ApplicationName,
                                        MMMessageBoxButton.OK, MMMessageBoxImage.None);
            }
        }

        /// <summary>
        /// Loads the block's results without summary silently.
        /// </summary>
        /// <param name="blockIds">The block ids.</param>
        /// <param name="automatic">1 if function is activated from automatic calculations.</param>
        public void LoadBlockResultsNew(string[] blockIds, int automatic)
        {
            // Validates the input, activates economics and shortens block paths in place, just as
            // MapSizeEvaluateBlocksSilently does. It does not set the partial-flowsheet flag, so
            // the callback takes the ordinary completion path.
            if (blockIds == null
                || blockIds.Length == 0)
            {
                return;
            }

            if (!ActivateEconomicsNew())
                return;

            for (int j = 0; j < blockIds.Length; j++)
            {
                string myblocks = blockIds[j].Replace("Top.appModelV8.Blocks.", string.Empty);
                blockIds[j] = myblocks.Replace("Data.Blocks.", string.Empty);
            }


            string path = null;
            try
            {
                // Any exception from building the results file becomes a null path, and then
                // nothing is loaded or reported.
                path = ApwnLoadBlockResults.LoadBlockResults(_economicsAnalysisHelperNew, blockIds);
            }
            catch
            {
                path = null;
            }

            if (path != null)
            {
                int retc = 0;
                string errMsg = null;

                _economicsAnalysisHelperNew.LMSEBlock(blockIds, path, automatic, out retc, out errMsg, Marshal.GetFunctionPointerForDelegate(this.EconCallBackPtrNew));
                
                if (errMsg !=null)
                {
                    MMMessageBox.Show(string.Format(ApwnResources.ErrorLoadBlockData, errMsg), SystemEnvironment.ApplicationName,
                                            MMMessageBoxButton.OK, MMMessageBoxImage.None);
                    // A load error is shown to the user and SaveFlag is cleared.
                    SaveFlag = false;
                }

                // The results file is deleted after loading, whether or not an error was reported.
                // A failed delete is ignored.
                if (File.Exists(path))
                {
                    try
                    {
                        File.Delete(path);
                    }
                    catch
                    {

                    }
                }
            }


        }

        /// <summary>
        /// Maps this instance.
        /// </summary>
        public void Map()
        {
            // Does nothing unless a helper exists. Level 6 is recorded only when economic
            // evaluation is first added to the post-run list.
            if (IsEconomicsAnalysisActivated)
            {
                if (_lstPostRunProcessing != null && !_lstPostRunProcessing.Contains(PostRunProcessing.EconomicEvaluation))
                {
                    _lstPostRunProcessing.Add(PostRunProcessing.EconomicEvaluation);
                    this._econRequestLevel = 6;
                }

                // When the helper's Map returns 1, the auto_evaluate setting is written, a solver
                // run is started, and _economicsAnalysisAfterRun is set to 1. Any other result
                // skips all three.
                if (_economicsAnalysisHelperNew.Map(Marshal.GetFunctionPointerForDelegate(this.EconCallBackPtrNew)) == 1)
                {
                    Case.BatchSet(@"Top.appModelV8.Settings.auto_evaluate", @"value", null, 0);
                    Case.InvokeAction(@"Top.Solver", @"Run");
                    _economicsAnalysisAfterRun = 1;
                }
            }
        }

        /// <summary>
        /// Determines whether this instance can map.
        /// </summary>
        /// <returns></returns>
        public bool CanMap()
        {
            // && short-circuits, so CanExecute is never called on a missing helper. CanSize uses
            // the same test.
            return IsEconomicsAnalysisActivated && _economicsAnalysisHelperNew.CanExecute();
        }

        /// <summary>
        /// Sizes this instance.
        /// </summary>
        public void Size()
        {
            // Works like Map, but records level 9, does not touch the auto_evaluate setting, and
            // sets _economicsAnalysisAfterRun to 2 after starting the solver run.
            if (IsEconomicsAnalysisActivated)
            {
                if (_lstPostRunProcessing != null && !_lstPostRunProcessing.Contains(PostRunProcessing.EconomicEvaluation))
                {
                    _lstPostRunProcessing.Add(PostRunProcessing.EconomicEvaluation);
                    this._econRequestLevel = 9;
                }
                if (_economicsAnalysisHelperNew.Size(Marshal.GetFunctionPointerForDelegate(this.EconCallBackPtrNew)) == 1)
                {
                    Case.InvokeAction(@"Top.Solver", @"Run");
                    _economicsAnalysisAfterRun = 2;

                }
            }
        }


        /// <summary>
        /// Determines whether can size [the specified result].
        /// </summary>
        /// <returns></returns>
        public bool CanSize()
        {
            return IsEconomicsAnalysisActivated && _economicsAnalysisHelperNew.CanExecute();
        }
        #endregion

    }
}
