/*
 * Turns ribbon actions on the active simulation document into solver calls, dialogs and aggregated
 * events, and keeps the enabled state of those ribbon commands in step with the solver. Setting
 * Document unhooks the previous case's Message handler and run-state tracking, hooks the new case
 * and captures its window's dispatcher. Procedure messages from the case then reach
 * RefreshRunCommands on that dispatcher's thread. Each command is created lazily, pairing an
 * Execute method with a CanExecute predicate that mostly reads the case solver's flags, and
 * RefreshRunCommands re-queries them. Most Execute methods expect Document to hold an ApwnDocument
 * whose application has a first main window. ReInitEvent supplies the block list that the
 * reinitialize path later clears.
 */
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Commands;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using LanroVex.Infrastructure;
using LanroVex.Infrastructure.Events;
using BelneLia.ActivationDashboard.Infrastructure.Contracts;
using BelneLia.AspenCxs;
using BelneLia.LanroVex.ColumnAnalysisIntegration.Contracts;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.Modules.ApwnApplication;
using LanroVex.Modules.ApwnBrowser;
using BelneLia.LanroVex.Modules.ApwnDialogs;
using BelneLia.LanroVex.Modules.SpecChemPlot;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.LanroVex.WpfSimdll;
using BelneLia.Visualisation.CommonShell;
using BelneLia.Visualisation.Controls.Support.Commands;
using Belnelia.EnergyAnalysis.ClassLibrary;
using Belnelia.EnergyAnalysis.UserInterface;
using ValvoTec;
using ValvoTec.Infrastructure;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.Modules.ActivationDashboard;

namespace LanroVex.Modules.ApwnSimulation
{
    /// <summary>
    ///   Responsible for carrying out the actions prompted by the ribbon buttons
    /// </summary>
    public class ApwnSimulationCommands : IApwnSimulationCommands, IDisposable
    {
        /// <summary>
        /// Set to true by the refresh posted after a Run. The next heat-exchanger command consumes
        /// it and resets it to false, so it only records whether a run happened since the last such
        /// analysis.
        /// </summary>
        private bool runBeforeEDR = false;

        /// <summary>
        /// Created on the first refresh that finds the simulation not running. It is then reused to
        /// decide whether global scripts are enabled and to rebuild their list.
        /// </summary>
        private EoGlobalScriptsPopListHelp gScriptPopListHelper;

        /// <summary>
        /// Dispatcher of the active document's shell window. It is captured in the Document setter
        /// and cleared when the document is replaced, so it stays null while the current document
        /// has no case. Refreshes and column-analysis cleanup are marshalled through it.
        /// </summary>
        private Dispatcher _dispatcher;

        /// <summary>
        /// Stores the container and, only when it is not null, subscribes OnReInitEvent so the
        /// reinitialize path receives the latest block list. With a null container no subscription
        /// is made, and the members that check UnityContainer publish nothing.
        /// </summary>
        public ApwnSimulationCommands(IUnityContainer container)
        {
            UnityContainer = container;
            if (UnityContainer != null)
            {
                var eventAggregator = UnityContainer.Resolve<IEventAggregator>();
                eventAggregator.GetEvent<ReInitEvent>().Subscribe(OnReInitEvent);
            }
        }


        /// <summary>
        ///   The unity container parameter
        /// </summary>
        public IUnityContainer UnityContainer { get; protected set; }

        /// <summary>
        /// The active document
        /// </summary>
        private IApwnDocument _activeDocument;

        /// <summary>
        /// Swapping documents is ordered. The old case stops tracking run state and loses
        /// Case_Message before the field changes, so this object listens to at most one case. The
        /// new document is hooked only when it has a Case. RefreshRunCommands runs on every
        /// assignment, null included, so the ribbon state follows the new document.
        /// </summary>
        public IApwnDocument Document
        {
            get { return _activeDocument; }

            set
            {
                if (_activeDocument != null && _activeDocument.Case != null)
                {
                    _activeDocument.Case.Solver.TrackRunState = false;
                    _activeDocument.Case.Message -= Case_Message;
                    // Cleared here so that a new document without a case leaves no dispatcher from
                    // the previous one.
                    _dispatcher = null;
                }

                _activeDocument = value;

                if (_activeDocument != null && _activeDocument.Case != null)
                {
                    // The cast chain assumes the application is an IShellApplication whose active
                    // window is a UIElement. Its dispatcher is the thread that OnRefreshMessage
                    // marshals to.
                    _dispatcher = ((_activeDocument.Application as IShellApplication).ActiveWindow as UIElement).Dispatcher;
                    _activeDocument.Case.Message += Case_Message;

                    // Tracking is switched on only after the handler is attached.
                    _activeDocument.Case.Solver.TrackRunState = true;
                }

                RefreshRunCommands();
            }
        }

        /// <summary>
        /// Scans every message in the batch and forwards only procedure messages numbered 1005. The
        /// first MessageData item is passed as the refresh code, or -1 when the data is empty. -1
        /// matches no case in DoRefreshMessage, so it changes nothing. A batch holding several
        /// matching messages causes one refresh for each.
        /// </summary>
        private void Case_Message(object sender, CxsMessageEventArgs e)
        {
            foreach (CxsMessage msg in e.Messages)
            {
                if (msg.MessageType == CxsMessageType.Procedure)
                {
                    if (msg.Number == 1005)
                    {
                        OnRefreshMessage((msg.MessageData.Count > 0) ? (int)msg.MessageData[0] : -1);
                    }
                }
            }
        }

        /// <summary>
        /// Runs the refresh inline when the caller is already on the captured dispatcher's thread.
        /// Otherwise BeginInvoke queues it asynchronously, so a solver thread raising Message never
        /// touches WPF command state directly. For example, code 109 raised on a worker thread is
        /// posted, and RefreshRunCommands runs later on the UI thread.
        /// </summary>
        private void OnRefreshMessage(int refreshCode)
        {
            // CurrentDispatcher returns the calling thread's own dispatcher, creating one if
            // needed, so on any other thread this comparison fails and the call is posted.
            if (_dispatcher == System.Windows.Threading.Dispatcher.CurrentDispatcher)
            {
                DoRefreshMessage(refreshCode);
                return;
            }
            _dispatcher.BeginInvoke(new Action<int>(DoRefreshMessage), new object[]
            {
                refreshCode
            });
        }
        
        /// <summary>
        /// Only the three listed codes refresh the commands. Every other code, including the -1
        /// sent for an empty message, is dropped here.
        /// </summary>
        private void DoRefreshMessage(int refreshCode)
        {
            switch (refreshCode)
            {
                case 109://run
                case 111://reinit
                case 102://rewind
                    RefreshRunCommands();
                    break;
                default://totally ignore all other events
                    break;
            }
        }

        /// <summary>
        /// Public dispose entry. It detaches from the active case and drops the document reference
        /// through the private overload.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path unhooks Case_Message, but the document reference is cleared
        /// either way. Afterwards every predicate given to these commands returns false, because
        /// each one first checks for a null document.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_activeDocument != null && _activeDocument.Case != null)
                {
                    _activeDocument.Case.Message -= Case_Message;
                }
            }

            _activeDocument = null;
        }

        /// <summary>
        /// Walks from the document to the navigator view model of the first main window, stopping
        /// silently at any link that is missing or of another type. A positive MmgSor.MMinqrsl()
        /// adds the results-only filter once. Otherwise that filter is removed, and if it was
        /// selected the selection moves to All first, so the selected filter is never an option
        /// that is gone.
        /// </summary>
        public void RefreshNavigatorViewFilter()
        {
            ApwnDocument doc = _activeDocument as ApwnDocument;
            if (doc != null)
            {
                var app = doc.Application as ApwnApplication;
                if (app != null && app.MainWindows.Count > 0)
                {
                    var mainWindow = app.MainWindows[0] as ValvoTecWindow;
                    if (mainWindow != null)
                    {
                        var treeView = mainWindow.NavigatorBar.SelectedGroup as TreeNavigatorView;
                        if (treeView != null)
                        {
                            var vm = treeView.ViewModel as ApwnNavigatorViewModel;
                            if (vm != null)
                            {
                                if (MmgSor.MMinqrsl() > 0)  //have result
                                {
                                    // The Contains check keeps repeated refreshes from adding the
                                    // option twice.
                                    if (!vm.FilterOptions.Contains(ApwnResources.FilterResultsOnly))
                                    {
                                        vm.FilterOptions.Add(ApwnResources.FilterResultsOnly);
                                    }
                                }
                                else
                                {
                                    if (vm.FilterOptions.Contains(ApwnResources.FilterResultsOnly))
                                    {
                                        // The selection is switched before the removal so
                                        // SelectedFilter never names a removed option.
                                        if (vm.SelectedFilter == ApwnResources.FilterResultsOnly)
                                        {
                                            vm.SelectedFilter = ApwnResources.FilterAll;
                                        }
                                        vm.FilterOptions.Remove(ApwnResources.FilterResultsOnly);
                                    }
                                }

                            }
                        }
                    }
                }

            }
        }
        /// <summary>
        /// Central refresh, called after document changes, solver messages and most commands. Run,
        /// step, reinit and stop are always re-queried first. While the solver thread is active the
        /// method returns right after them. Otherwise it also re-queries the analysis, stop-point
        /// and move-to commands, publishes the dashboard update, updates the main window,
        /// recomputes IsSimOverForEo and refreshes the navigator filter. Commands whose getters
        /// were never read have null fields and are skipped. Rewind, snapshot, time-plot, import
        /// and export are never re-queried here.
        /// </summary>
        public void RefreshRunCommands()
        {
            if (_runCommand != null)
            {
                _runCommand.RaiseCanExecuteChanged();
            }

            if (_stepCommand != null)
            {
                _stepCommand.RaiseCanExecuteChanged();
            }

            if (_reinitCommand != null)
            {
                _reinitCommand.RaiseCanExecuteChanged();
            }

            if (_stopCommand != null)
            {
                _stopCommand.RaiseCanExecuteChanged();
            }

            // During an active solve this keeps the heavier UI work out of the refresh. Only the
            // four run-control commands stay current then.
            if (MmgSor.SolverThreadIsActive())
            {
                return;
            }

            if (_moveToCommand != null)
            {
                _moveToCommand.RaiseCanExecuteChanged();
            }

            if (_stopPointCommand != null)
            {
                _stopPointCommand.RaiseCanExecuteChanged();
            }

            if (_energyAnalyzerCommand != null)
            {
                _energyAnalyzerCommand.RaiseCanExecuteChanged();
            }

            if (_flareSystemCommand != null)
            {
                _flareSystemCommand.RaiseCanExecuteChanged();
            }

            if (_EDRHeatExchangerCommand != null)
            {
                _EDRHeatExchangerCommand.RaiseCanExecuteChanged();
            }
            if (UnityContainer != null)
            {
                var eventAggregator = UnityContainer.Resolve<IEventAggregator>();
                // Subscribers to this event update the dashboard command's state. Its args carry
                // no data, so it works only as a signal.
                eventAggregator.GetEvent<UpdateShowDashboardCommandEvent>().Publish(new UpdateShowDashboardCommandEventArgs());
            }

            if (_activeDocument != null)
            {
                ApwnDocument doc = _activeDocument as ApwnDocument;
                var app = doc.Application as ApwnApplication;
                if (app != null && app.MainWindows.Count > 0)
                {
                    var mainWindow = app.MainWindows[0] as ValvoTecWindow;
                    if (mainWindow != null)
                    {
                        mainWindow.UpdateDynamicsButtons();
                        // While a simulation is running, global scripts are disabled. Otherwise
                        // the lazily created helper decides whether they are enabled, and the
                        // script list is rebuilt on each refresh.
                        if (!doc.IsSimNotRunning)
                        {
                            mainWindow.GlobalScriptEnable = false;
                        }
                        else
                        {
                            if (gScriptPopListHelper == null)
                            {
                                gScriptPopListHelper = new EoGlobalScriptsPopListHelp();
                            }
                            mainWindow.GlobalScriptEnable = gScriptPopListHelper.IsEnabled();
                            mainWindow.GlobalScripts = gScriptPopListHelper.BuildList();
                        }
                    }
                }
                //set IsSimOverForEo of current doc
                doc.IsSimOverForEo = false;
                if (doc != null)
                {
                    // In EO mode the flag takes the value of EoVariableIOHelp.CanEoVariableIO().
                    // In any other mode it ends false after every refresh.
                    if (doc.IsEOMode)
                    {
                        doc.IsSimOverForEo = EoVariableIOHelp.CanEoVariableIO();
                    }
                    else
                    {
                        doc.IsSimOverForEo = false;
                    }
                }
            }
            // Runs on every refresh that passes the solver-thread check. With no document set it
            // returns without changes.
            RefreshNavigatorViewFilter();
        }

        #region Import

        /// <summary>
        /// The import command
        /// </summary>
        private DelegateCommand<object> _importCommand;

        /// <summary>
        /// Gets the import command
        /// </summary>
        /// <value>
        /// The import command
        /// </value>
        public ICommand ImportCommand
        {
            // Created on first access with no CanExecute predicate, so the command is always
            // enabled whatever the document state.
            get { return _importCommand ?? (_importCommand = new DelegateCommand<object>(ExecuteImportCommand)); }
        }

        /// <summary>
        /// Executes the import command.
        /// </summary>
        /// <param name="arg">The argument.</param>
        private void ExecuteImportCommand(object arg)
        {
            // Opens the EO export wizard with the local host handle, passing the plant scope as
            // "root" and any other scope by its name. The fifth argument is 1 here, against 0 in
            // ExecuteExportCommand. The last argument is 1 for the plant scope and 2 otherwise.
            ApwnDocument doc = _activeDocument as ApwnDocument;
            ApwnApplication app = doc.Application as ApwnApplication;
            ValvoTecWindow appWindow = app.MainWindows[0] as ValvoTecWindow;

            int hHost = EoVariableIOHelp.GetLocalHost();
            var dlgDriver = new DialogDriver();
            if (doc.Scope == "Plant")
            {
                dlgDriver.ShowEOExportWzd(appWindow, ApwnResources.NavigatorPane_ContextMeu_ExportEOVar, "root", hHost, 1, 1);
            }
            else
            {
                dlgDriver.ShowEOExportWzd(appWindow, ApwnResources.NavigatorPane_ContextMeu_ExportEOVar, doc.Scope, hHost, 1, 2);
            }
            // The wizard's result is not checked. EOVariableImportedEvent is published and every
            // form of the document is updated after any outcome, including a cancelled wizard.
            if (UnityContainer != null)
            {
                var eventAggregator = UnityContainer.Resolve<IEventAggregator>();
                eventAggregator.GetEvent<EOVariableImportedEvent>().Publish(new EOVariableImportedEventArgs());
            }
            doc.UpdateAllForms(new UpdateAllEventArgs(), null);
        }

        #endregion

        #region Export

        /// <summary>
        /// The export command
        /// </summary>
        private DelegateCommand<object> _exportCommand;

        /// <summary>
        /// Gets the export command.
        /// </summary>
        /// <value>
        /// The export command.
        /// </value>
        public ICommand ExportCommand
        {
            // Also has no predicate, so it is enabled even with no active document.
            get { return _exportCommand ?? (_exportCommand = new DelegateCommand<object>(ExecuteExportCommand)); }
        }

        /// <summary>
        /// Executes the export command.
        /// </summary>
        /// <param name="arg">The argument.</param>
        private void ExecuteExportCommand(object arg)
        {
            // Uses the same wizard as import but with 0 as the fifth argument and 2 as the last
            // for both scopes. No event or form update follows.
            ApwnDocument doc = _activeDocument as ApwnDocument;
            ApwnApplication app = doc.Application as ApwnApplication;
            ValvoTecWindow appWindow = app.MainWindows[0] as ValvoTecWindow;

            int hHost = EoVariableIOHelp.GetLocalHost();
            var dlgDriver = new DialogDriver();
            if (doc.Scope == "Plant")
            {
                dlgDriver.ShowEOExportWzd(appWindow, ApwnResources.NavigatorPane_ContextMeu_ExportEOVar, "root", hHost, 0, 2);
            }
            else
            {
                dlgDriver.ShowEOExportWzd(appWindow, ApwnResources.NavigatorPane_ContextMeu_ExportEOVar, doc.Scope, hHost, 0, 2);
            }
        }

        #endregion

        #region Run

        /// <summary>
        /// The run command
        /// </summary>
        private DelegateCommand<object> _runCommand;

        /// <summary>
        /// Gets the run command
        /// </summary>
        /// <value>
        /// The run command
        /// </value>
        public ICommand RunCommand
        {
            // CanExecuteRunCommand is re-queried through RaiseCanExecuteChanged in
            // RefreshRunCommands.
            get { return _runCommand ?? (_runCommand = new DelegateCommand<object>(ExecuteRunCommand, CanExecuteRunCommand)); }
        }

        /// <summary>
        /// Executes the run command.
        /// </summary>
        /// <param name="arg">The argument.</param>
        private void ExecuteRunCommand(object arg)
        {
            // Captures the calling thread's synchronization context for DialogDriver on the first
            // run only. Later runs keep that first value.
            if (DialogDriver.SyncContext == null)
            {
                DialogDriver.SyncContext = System.Threading.SynchronizationContext.Current;
            }
            ApwnDocument doc = _activeDocument as ApwnDocument;
            ApwnApplication app = doc.Application as ApwnApplication;
            // Cleared before any check, so the flag is reset even when the run is refused below.
            doc._bFormRunRun = false;   // reset RUN-RUN flag
            if (null != app)
            {
                var mainWindow1 = app.MainWindows[0] as ValvoTecWindow;
                if (mainWindow1 != null)
                {
                    // Passes 109, the same code that DoRefreshMessage handles for a run. An open
                    // analysis pane then blocks the run with a message, but this status update has
                    // already been made.
                    mainWindow1.UpdateStatus(109);
                    var analysisWnd = mainWindow1.FindNamedPaneScreen(ValvoTec.Infrastructure.ScreenFactoryKeys.AnalysisScreenFactory) as ApwnDocumentControl;
                    if (null != analysisWnd)
                    {
                        BelneLia.LanroVex.Infrastructure.MMMessageBox.Show(ApwnResources.CloseAnaDlgBeforeRun, BelneLia.LanroVex.Infrastructure.SystemEnvironment.ApplicationName, BelneLia.LanroVex.Infrastructure.MMMessageBoxButton.OK, BelneLia.LanroVex.Infrastructure.MMMessageBoxImage.None);
                        return;
                    }
                }
            }

            // pre-dashboard if available & running
            if(SystemEnvironment.IsAspenProperties)
            {
                // In the IsAspenProperties environment the energy-analysis step is skipped and the
                // run starts at once.
                ExecuteRunCommandInternal(arg);
                return ;
            }
            bool bRunning = false;
            // The cast to the concrete EnergyAnalysisAgent gives null for any other
            // implementation, and the run then proceeds directly.
            var component = UnityContainer.Resolve<IEnergyAnalysisAgent>() as EnergyAnalysisAgent;
            if (component != null)
            {
                var doc1 = _activeDocument as ApwnDocument;
                if (doc1 != null)
                {
                    // The auto-run setting is copied to the document before it decides the path.
                    bool bAutoRun = component.IsAutoRun();
                    doc1.IsEnergyAnalysisAutoRun = bAutoRun;
                    if (bAutoRun)
                    {
                        bRunning = true;
                        // write out case file
                        component.StartRunningSimulation();

                        // With auto-run, StartRunningSimulation is called first and the real run
                        // is queued at Input priority on the current dispatcher. It therefore
                        // executes after this handler returns and after higher-priority queued
                        // work, with arg passed through unchanged.
                        Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Input, (Action<object>)((object passthrough) =>
                        {
                            ExecuteRunCommandInternal(passthrough);
                        }), arg);
                    }
                }
            }
            // bRunning ensures exactly one of the two paths starts the run.
            if (!bRunning)
            {
                ExecuteRunCommandInternal(arg);
            }
        }

        /// <summary>
        /// Performs the solver run. In EO mode on a non-plant scope the user must confirm a warning
        /// naming the scope, and Cancel aborts before anything is published. The refresh after the
        /// run is posted, not run inline. MakeCanReport(true) is reached whenever the prompt is not
        /// cancelled, also when the document has no case.
        /// </summary>
        private void ExecuteRunCommandInternal(object arg)
        {
            ApwnDocument doc = _activeDocument as ApwnDocument;

            // EO mode - ask user for confirmation before run
            if (_activeDocument != null && _activeDocument.Case != null)
            {
                
                // Built before the condition is checked. For a scope "FS1" the text is the first
                // warning, a space, "FS1. ", then the second warning.
                string sPrompt = ApwnResources.EOWarningBeforeRun1 + ' ' + doc.Scope + ". " + ApwnResources.EOWarningBeforeRun2;
                // Because of short-circuit evaluation the message box appears only when the scope
                // is not the plant and the solution mode is EO.
                if (doc.Scope != ApwnResources.EoRibScopePlant && doc.SolutionMode == ApwnResources.EoRibEoMode
                        && BelneLia.LanroVex.Infrastructure.MMMessageBox.Show(sPrompt, BelneLia.LanroVex.Infrastructure.SystemEnvironment.ApplicationName,
                        BelneLia.LanroVex.Infrastructure.MMMessageBoxButton.OKCancel, BelneLia.LanroVex.Infrastructure.MMMessageBoxImage.Warning) == MMMessageBoxResult.Cancel)
                {
                    return;
                }

                // A null argument, as from a plain ribbon click, triggers
                // PrepareForCheckpointEvent before the run. The deferred auto-run path passes the
                // same arg, so it behaves alike.
                if (arg == null)
                {
                    var component2 = UnityContainer.Resolve<IEventAggregator>();
                    component2.GetEvent<PrepareForCheckpointEvent>().Publish(new PrepareForCheckpointEventArgs());
                }

                _activeDocument.Case.InvokeAction("Top.Solver", "Run");

                // Post queues the callback on the document's synchronization context instead of
                // running it inline. The Sleep blocks that context's thread for 100 ms before the
                // refresh.
                ApwnDocument._SyncContext.Post((a) =>
                {
                    // we need this hack as somewhere in ApwnView in MMControls is doing something and switch active tab to last one
                    System.Threading.Thread.Sleep(100);
                    // Records that a run happened since the last heat-exchanger analysis, which
                    // ExecuteEDRHeatExchangerCommand consumes.
                    runBeforeEDR = true;
                    RefreshRunCommands();
                }, null);

            }

            MakeCanReport(true);
        }
        /// <summary>
        /// Passes the flag to the first main window, then publishes the dirty-flag event. Both
        /// happen only when the application is an ApwnApplication with a first main window of type
        /// ValvoTecWindow. Run, step and move-to pass true. The properties and dialog reinitialize
        /// paths pass false.
        /// </summary>
        private void MakeCanReport(bool bCanReport)
        {
            var doc = _activeDocument as ApwnDocument;
            var app = doc.Application as ApwnApplication;
            if (app != null && app.MainWindows.Count > 0)
            {
                var mainWindow = app.MainWindows[0] as ValvoTecWindow;
                if (mainWindow != null)
                {
                    mainWindow.MakeCanReport(bCanReport);
                    SetDocumentDirty();
                }
            }
        }


        /// <summary>
        /// Publishes SetDocumentDirtyEvent with DirtyFlag set to false and Source "ControlPanel".
        /// It resolves the aggregator without a null check, so it needs a container.
        /// </summary>
        private void SetDocumentDirty()
        {
            var eventAggregator = UnityContainer.Resolve<IEventAggregator>();
            eventAggregator.GetEvent<SetDocumentDirtyEvent>().Publish(new SetDocumentDirtyEventArg()
            {
                DirtyFlag = false,
                Source = "ControlPanel"
            });
        }

        /// <summary>
        /// Determines whether this instance [can execute run command] the specified argument
        /// </summary>
        /// <param name="arg">The argument</param>
        /// <returns></returns>
        private bool CanExecuteRunCommand(object arg)
        {
            // The order of checks matters. No document, or dynamic mode, disables Run first.
            // Outside the IsAspenProperties environment, a run-anyway value of 1 with incomplete
            // input 1 enables Run even without a case. Otherwise a case is required and the
            // solver's CanRun decides. For example, run-anyway 1, incomplete 1 and Case null gives
            // true.
            if (_activeDocument == null)
            {
                return false;
            }

            if (_activeDocument.ActiveMode == ProblemModes.Dynamic)
            {
                return false;
            }
            // if the user selects Run in the margin without going into the sim environment
            if (!SystemEnvironment.IsAspenProperties && HelperFuncs.GetRunAnyWayValue() == 1 && HelperFuncs.IsInputNotComplete() == 1)
            {
                return true;
            }

            if (_activeDocument.Case == null)
            {
                return false;
            }

            return _activeDocument.Case.Solver.CanRun;
        }


        /// <summary>
        /// True only when the first main window holds an analysis-factory pane screen that is an
        /// ApwnDocumentControl. The three analysis predicates return false while it is true. Run,
        /// step and reinit check the same pane when executed.
        /// </summary>
        private bool IsAnalysisOpen
        {
            get
            {
                var doc = _activeDocument as ApwnDocument;
                if (doc != null)
                {
                    var app = doc.Application as ApwnApplication;
                    if (app != null && app.MainWindows.Count > 0)
                    {
                        var mainWindow = app.MainWindows[0] as ValvoTecWindow;
                        if (mainWindow != null
                            && mainWindow.FindNamedPaneScreen(ValvoTec.Infrastructure.ScreenFactoryKeys.AnalysisScreenFactory) as ApwnDocumentControl != null)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// True only when the case's solver reports Completed. Any missing document, case or solver
        /// gives false.
        /// </summary>
        private bool HasExecutedRun()
        {
            bool bResult = false;
            var doc = _activeDocument as ApwnDocument;
            if (doc != null)
            {
                if (doc.Case != null)
                {
                    if (doc.Case.Solver != null && doc.Case.Solver.RunState == CxsSolverRunState.Completed)
                    {
                        bResult = true;
                    }
                }
            }
            return bResult;
        }
        #endregion

        #region EO Solver Analysis

        /// <summary>
        /// The energy analyzer command
        /// </summary>
        private DelegateCommand<object> _energyAnalyzerCommand;

        /// <summary>
        /// Gets the energy analyzer command.
        /// </summary>
        /// <value>
        /// The energy analyzer command.
        /// </value>
        public ICommand EnergyAnalyzerCommand
        {
            get { return _energyAnalyzerCommand ?? (_energyAnalyzerCommand = new DelegateCommand<object>(ExecuteEnergyAnalyzerCommand, EnergyAnalyzerIsEnabled)); }
        }

        /// <summary>
        /// Executes the energy analyzer command
        /// </summary>
        /// <param name="arg">The argument</param>
        private void ExecuteEnergyAnalyzerCommand(object arg)
        {
            // Resolves the case and the parameters from the container rather than from the active
            // document. On first use the flowsheet names come from GetEASubflowsheets, split on
            // ';', so "A;B" gives two entries and an empty string gives one empty entry. Once set,
            // the list is kept. The simulator name and case path are overwritten on every
            // execution.
            var caseInstance = UnityContainer.Resolve<CxsCase>();

            var hYSYSParameters = UnityContainer.Resolve<HYSYSParameters>();
            if (hYSYSParameters != null && caseInstance != null)
            {
                if (hYSYSParameters.FlowsheetsName == null)
                {
                    string cmdString = caseInstance.InvokeAction("Top.appModelV8.Energy Analysis", "GetEASubflowsheets") as string;
                    string[] flowsheetArray = cmdString.Split(new char[]
                    {
                            ';'
                    });
                    hYSYSParameters.FlowsheetsName = new System.Collections.ArrayList(flowsheetArray);
                }
                if (hYSYSParameters.EnergyStreams == null)
                {
                    hYSYSParameters.EnergyStreams = new List<HYSYSEnergyStream>();
                }
                hYSYSParameters.SimulatorName = "lanrovex";
                hYSYSParameters.CasePath = caseInstance.CaseFilePath;
            }
            // When a first main window exists it becomes the dialog's owner, so the modal dialog
            // stays above it.
            var dlg = new EnergyAnalysisOptionsDialog(UnityContainer);
            if (this._activeDocument != null)
            {
                var app = _activeDocument.Application as ApwnApplication;
                if (app != null && app.MainWindows.Count > 0)
                {
                    var mainWindow = app.MainWindows[0] as ValvoTecWindow;
                    if (mainWindow != null)
                    {
                        dlg.Owner = mainWindow;
                    }
                }
            }
            bool? dialogResult = dlg.ShowDialog();
            // Only an OK result (true) saves the CaseDocument. A false or null result leaves it
            // unsaved.
            if (dialogResult == true)
            {
                CaseDocument caseDocument = UnityContainer.Resolve<CaseDocument>();
                caseDocument.Save(UnityContainer);
            }

        }

        /// <summary>
        /// Disabled when no ApwnDocument is active or the analysis pane is open. Otherwise the
        /// helper is created lazily and stored on the document only when it had none, so later
        /// queries and the execute path reuse the same instance.
        /// </summary>
        private bool EnergyAnalyzerIsEnabled(object arg)
        {
            bool bResult = false;

            var doc = _activeDocument as ApwnDocument;
            if (doc != null)
            {
                if (IsAnalysisOpen)
                {
                    return false;
                }

                EnergyAnalysisHelp st = doc.EnergyAnalysisHelper;
                if (st == null)
                {
                    st = new EnergyAnalysisHelp();
                }
                bResult = st.IsEnabled();
                if (doc.EnergyAnalysisHelper == null)
                {
                    doc.EnergyAnalysisHelper = st;
                }
            }
            return bResult;
        }

        #endregion

        #region EO Flare Analysis

        /// <summary>
        /// The flare system command
        /// </summary>
        private DelegateCommand<object> _flareSystemCommand;

        /// <summary>
        /// Gets the flare system command.
        /// </summary>
        /// <value>
        /// The flare system command.
        /// </value>
        public ICommand FlareSystemCommand
        {
            get { return _flareSystemCommand ?? (_flareSystemCommand = new DelegateCommand<object>(ExecuteFlareSystemCommand, FlareSystemIsEnabled)); }
        }

        /// <summary>
        /// Executes the flare system command.
        /// </summary>
        /// <param name="arg">The argument.</param>
        private void ExecuteFlareSystemCommand(object arg)
        {
            // Uses the helper cached by FlareSystemIsEnabled. If that predicate never stored one,
            // nothing happens. The process working directory is saved and set back after the
            // analysis call, whatever its result. A false return shows a failure message first.
            var doc = _activeDocument as ApwnDocument;
            if (doc != null)
            {
                FlareAnalysisHelp fast = doc.FlareAnalysisHelper;
                if (fast != null)
                {
                    string currentDir = System.IO.Directory.GetCurrentDirectory();
                    string fileName = doc.Case.CaseFullFilePath;
                    if (!fast.RunFlareAnalysis(fileName))
                    {
                        MMMessageBox.Show(ApwnResources.FailedStartFlare, ApwnResources.LanroVex, MMMessageBoxButton.OK, MMMessageBoxImage.None);
                    }

                    System.IO.Directory.SetCurrentDirectory(currentDir); // change back current directory
                }
            }
        }

        /// <summary>
        /// Same caching pattern as EnergyAnalyzerIsEnabled: false with no document or an open
        /// analysis pane, else the cached or new helper decides.
        /// </summary>
        private bool FlareSystemIsEnabled(object arg)
        {
            bool bResult = false;

            var doc = _activeDocument as ApwnDocument;
            if (doc != null)
            {
                if (IsAnalysisOpen)
                {
                    return false;
                }

                FlareAnalysisHelp fast = doc.FlareAnalysisHelper;
                if (fast == null)
                {
                    fast = new FlareAnalysisHelp();
                }
                bResult = fast.IsEnabled();
                if (doc.FlareAnalysisHelper == null)
                {
                    doc.FlareAnalysisHelper = fast;
                }
            }
            return bResult;

        }

        #endregion

        #region EO HeatX Analysis
        /// <summary>
        /// The heat exchanger command
        /// </summary>
        private DelegateCommand<object> _EDRHeatExchangerCommand;

        /// <summary>
        /// Gets the heat exchanger command.
        /// </summary>
        /// <value>
        /// The heat exchanger command.
        /// </value>
        public ICommand EDRHeatExchangerCommand
        {
            get { return _EDRHeatExchangerCommand ?? (_EDRHeatExchangerCommand = new DelegateCommand<object>(ExecuteEDRHeatExchangerCommand, EDRHeatExchangerIsEnabled)); }
        }

        /// <summary>
        /// Executes the heat exchanger command.
        /// </summary>
        /// <param name="arg">The argument.</param>
        private void ExecuteEDRHeatExchangerCommand(object arg)
        {
            // If the button's tooltip is open it is detached before the long call and restored
            // afterwards. The empty delegate is only queued at Render priority on the current
            // dispatcher. The helper cached by the predicate then runs with a wait cursor. Result
            // codes 1 to 4 each show their own message, and 0 or any other code shows nothing.
            Object savColorPicker = null;
            DependencyObject parentTool = null;

            var doc = _activeDocument as ApwnDocument;
            if (doc != null)
            {
                var app = doc.Application as ApwnApplication;
                if (app != null)
                {
                    var mainWindow = app.MainWindows[0] as ValvoTecWindow;
                    if (mainWindow != null)
                    {
                        var analysisHeatXButton = mainWindow.BtnAnalysisHeatX;
                        // Only an open tooltip is saved and removed. A closed one is left alone
                        // and no restore happens later.
                        if (ToolTipService.GetIsOpen(analysisHeatXButton))
                        {
                            parentTool = analysisHeatXButton;
                            savColorPicker = ToolTipService.GetToolTip(analysisHeatXButton);
                            ToolTipService.SetToolTip(analysisHeatXButton, null);
                            Dispatcher.CurrentDispatcher.BeginInvoke((Action)delegate { },
                                                   DispatcherPriority.Render);
                        }
                        EDRHeatExchangerHelp hxa = doc.EDRHeatExchangerHelper;
                        if (hxa != null)
                        {
                            string fileName = doc.Case.CaseFullFilePath;
                            // The flag is passed only when true and then always cleared, so one
                            // run reaches at most one analysis. Run, then two heat-exchanger
                            // calls: the first passes true, the second passes nothing.
                            if (runBeforeEDR)
                                hxa.setRunStat(runBeforeEDR);
                            runBeforeEDR = false;

                            Cursor saved = mainWindow.Cursor;
                            // The wait cursor covers only the synchronous RunEDRHeatExchanger
                            // call. The previous cursor is restored right after it.
                            mainWindow.Cursor = Cursors.Wait;
                            int res = hxa.RunEDRHeatExchanger(fileName);
                            mainWindow.Cursor = saved;

                            if (parentTool != null && savColorPicker != null)
                            {
                                ToolTipService.SetToolTip(parentTool, savColorPicker);
                            }

                            if (res == 1)
                            {
                                MMMessageBox.Show(ApwnResources.FailStartEDR, ApwnResources.LanroVex, MMMessageBoxButton.OK, MMMessageBoxImage.None);
                            }
                            else if (res == 2)
                            {
                                // For code 2 the message is formatted with the file name returned
                                // by GetBjacVer.
                                string iniFile;
                                hxa.GetBjacVer(out iniFile);
                                MMMessageBox.Show(String.Format(ApwnResources.BadEDRVersion, iniFile), ApwnResources.LanroVex, MMMessageBoxButton.OK, MMMessageBoxImage.None);
                            }
                            else if (res == 3)
                            {
                                MMMessageBox.Show(ApwnResources.FailLoadTASC, ApwnResources.LanroVex, MMMessageBoxButton.OK, MMMessageBoxImage.None);
                            }
                            else if (res == 4)
                            {
                                MMMessageBox.Show(ApwnResources.FailExtraction, ApwnResources.LanroVex, MMMessageBoxButton.OK, MMMessageBoxImage.None);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Always false in the IsAspenProperties environment. Otherwise it follows the same
        /// helper-caching pattern as the other two analysis predicates.
        /// </summary>
        private bool EDRHeatExchangerIsEnabled(object arg)
        {
            if (SystemEnvironment.IsAspenProperties) return false;

            bool bResult = false;

            var doc = _activeDocument as ApwnDocument;
            if (doc != null)
            {
                if (IsAnalysisOpen)
                {
                    return false;
                }

                EDRHeatExchangerHelp hxa = doc.EDRHeatExchangerHelper;
                if (hxa == null)
                {
                    hxa = new EDRHeatExchangerHelp();
                }
                bResult = hxa.IsEnabled();
                if (doc.EDRHeatExchangerHelper == null)
                {
                    doc.EDRHeatExchangerHelper = hxa;
                }
            }
            return bResult;
        }
        #endregion

        #region Step

        /// <summary>
        /// The step command
        /// </summary>
        private DelegateCommand<object> _stepCommand;

        /// <summary>
        /// Gets the step command.
        /// </summary>
        /// <value>
        /// The step command.
        /// </value>
        public ICommand StepCommand
        {
            get { return _stepCommand ?? (_stepCommand = new DelegateCommand<object>(ExecuteStepCommand, CanExecuteStepCommand)); }
        }

        /// <summary>
        /// Executes the step command.
        /// </summary>
        /// <param name="arg">The argument.</param>
        private void ExecuteStepCommand(object arg)
        {
            // An open analysis pane blocks the step with a message. Otherwise
            // PrepareForCheckpointEvent is published on every step, whereas Run publishes it only
            // for a null arg. Step is invoked directly on the solver and the commands are
            // refreshed. MakeCanReport(true) also runs when there is no case.
            if (_activeDocument != null && _activeDocument.Case != null)
            {
                var doc = _activeDocument as ApwnDocument;
                var app = doc.Application as ApwnApplication;
                if (app != null)
                {
                    var mainWindow = app.MainWindows[0] as ValvoTecWindow;
                    if (mainWindow != null
                        && mainWindow.FindNamedPaneScreen(ValvoTec.Infrastructure.ScreenFactoryKeys.AnalysisScreenFactory) as ApwnDocumentControl != null)
                    {
                        BelneLia.LanroVex.Infrastructure.MMMessageBox.Show(ApwnResources.CloseAnalysisRun, BelneLia.LanroVex.Infrastructure.SystemEnvironment.ApplicationName,
                            BelneLia.LanroVex.Infrastructure.MMMessageBoxButton.OK, BelneLia.LanroVex.Infrastructure.MMMessageBoxImage.None);
                        return;
                    }
                }
                var component = UnityContainer.Resolve<IEventAggregator>();
                component.GetEvent<PrepareForCheckpointEvent>().Publish(new PrepareForCheckpointEventArgs());
                _activeDocument.Case.Solver.InvokeAction("Step");
                RefreshRunCommands();
            }
            MakeCanReport(true);
        }

        /// <summary>
        /// Determines whether this instance [can execute step command] the specified argument
        /// </summary>
        /// <param name="arg">The argument</param>
        /// <returns></returns>
        private bool CanExecuteStepCommand(object arg)
        {
            // After the null, dynamic and no-case checks, a normal run defers to the solver's
            // CanStep. Otherwise EO mode disables Step, and an ApwnDocument enables it until
            // bRunComplete is set. Example: not a normal run, not EO, bRunComplete false gives
            // true.
            if (_activeDocument == null)
            {
                return false;
            }

            if (_activeDocument.ActiveMode == ProblemModes.Dynamic)
            {
                return false;
            }
            if (_activeDocument.Case == null)
            {
                return false;
            }
            else
            {
                if (ControlPanel.IsNormalRun())
                {
                    return _activeDocument.Case.Solver.CanStep;
                }
                else
                {
                    // for spec plant in EO mode, stop run should be prohibited
                    if (ControlPanel.IsSimInEOMode())
                    {
                        return false;
                    }
                    var doc = _activeDocument as ApwnDocument;
                    if (doc != null)
                    {
                        return !doc.bRunComplete;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
        }

        #endregion

        #region Stop

        /// <summary>
        /// The stop command
        /// </summary>
        private DelegateCommand<object> _stopCommand;

        /// <summary>
        /// Gets the stop command.
        /// </summary>
        /// <value>
        /// The stop command.
        /// </value>
        public ICommand StopCommand
        {
            get { return _stopCommand ?? (_stopCommand = new DelegateCommand<object>(ExecuteStopCommand, CanExecuteStopCommand)); }
        }

        /// <summary>
        /// Executes the stop command.
        /// </summary>
        /// <param name="arg">The argument.</param>
        private void ExecuteStopCommand(object arg)
        {
            // Sends StopPending through HappRunM first, then lets the simulation view model react,
            // then refreshes the commands so Stop and Run update.
            if (_activeDocument != null && _activeDocument.Case != null)
            {
                HappFuncs.HappRunM((int)MessageFromAptsim.StopPending);
                var component = UnityContainer.Resolve<IApwnSimulationViewModel>();
                component.OnStopPending();
                RefreshRunCommands();
            }
        }

        /// <summary>
        /// Determines whether this instance [can execute stop command] the specified argument
        /// </summary>
        /// <param name="arg">The argument</param>
        /// <returns></returns>
        private bool CanExecuteStopCommand(object arg)
        {
            // A running simulation enables Stop before the case is even checked. When nothing is
            // running, no case disables Stop and otherwise the solver's CanStop decides.
            if (_activeDocument == null)
            {
                return false;
            }

            var doc = _activeDocument as ApwnDocument;
            if (!doc.IsSimNotRunning)
                return true;
            if (_activeDocument.Case == null)
            {
                return false;
            }

            return _activeDocument.Case.Solver.CanStop;
        }

        #endregion

        #region Reinit

        /// <summary>
        /// The reinit command
        /// </summary>
        private DelegateCommand<object> _reinitCommand;

        /// <summary>
        /// Gets the reinit command.
        /// </summary>
        /// <value>
        /// The reinit command.
        /// </value>
        public ICommand ReinitCommand
        {
            get { return _reinitCommand ?? (_reinitCommand = new DelegateCommand<object>(ExecuteReinitCommand, CanExecuteReinitCommand)); }
        }

        /// <summary>
        /// Replaced as a whole by each ReInitEvent. It starts empty, so the column-analysis cleanup
        /// in reinitialize is skipped until an event supplies blocks.
        /// </summary>
        private List<string> radfracBlkList = new List<string>();

        /// <summary>
        /// Executes the reinit command.
        /// </summary>
        /// <param name="arg">The argument.</param>
        private void ExecuteReinitCommand(object arg)
        {
            // An open analysis pane blocks reinitialize with a message. Then exactly one of three
            // paths runs. EO mode in normal problem mode publishes a request for the EO reinit
            // dialog. The IsAspenProperties environment asks OK/Cancel and, on OK, invokes
            // Initialize. Otherwise the reinitialize dialog runs, and on a true result the
            // commands refresh, reporting is turned off, stream styles update and column results
            // are removed.
            if (_activeDocument != null && _activeDocument.Case != null)
            {
                var doc = _activeDocument as ApwnDocument;
                var app = doc.Application as ApwnApplication;
                if (app != null)
                {
                    var mainWindow = app.MainWindows[0] as ValvoTecWindow;
                    if (mainWindow != null
                        && mainWindow.FindNamedPaneScreen(ValvoTec.Infrastructure.ScreenFactoryKeys.AnalysisScreenFactory) as ApwnDocumentControl != null)
                    {
                        BelneLia.LanroVex.Infrastructure.MMMessageBox.Show(ApwnResources.CloseAnaDlgBeforeInit, BelneLia.LanroVex.Infrastructure.SystemEnvironment.ApplicationName,
                            BelneLia.LanroVex.Infrastructure.MMMessageBoxButton.OK, BelneLia.LanroVex.Infrastructure.MMMessageBoxImage.None);
                        return;
                    }
                }
                // if Is EOMode, show another dialog 
                if (doc.IsEOMode && doc.ActiveMode == ProblemModes.Normal)
                {
                    DialogDriver dialogDriver = new DialogDriver();
                    Type dlgType = dialogDriver.GetType("EOReinitDlg");
                    // When the EO dialog type cannot be found, the EO path ends without doing
                    // anything.
                    if (dlgType != null)
                    {
                        // The scope is stored in a static field of the dialog's view model before
                        // the event is published, so every dialog instance shares this value.
                        EOReinitDlgViewModel.gScope = doc.umwControlPanel.GetScopeFullName();  // get the scope name
                        UnityContainer.Resolve<IEventAggregator>().GetEvent<DriveDialogEvent>().Publish(new DriveDialogEventArgs()
                        {
                            DialogTitle = ApwnResources.EOReinitialize,
                            DialogType = dlgType,
                            Doc = this._activeDocument
                        });
                        // Unlike the other two paths, the EO path does not call MakeCanReport.
                        RefreshRunCommands();
                        (_activeDocument as ApwnDocument).UpdateStreamsStyleAfterRunEvent();
                        return;
                    }
                }
                else if (SystemEnvironment.IsAspenProperties) // Spec plant and APrpos
                {
                    bool response = true;
                    if (BelneLia.LanroVex.Infrastructure.MMMessageBox.Show(Reinit.GetPrompt(), MMVersionHelper.MVGetI18nProductNameM(), MMMessageBoxButton.OKCancel, MMMessageBoxImage.Question) == MMMessageBoxResult.Cancel)
                    {
                        response = false;
                    }
                    // Cancel leaves the case uninitialized and skips the refresh.
                    if (response)
                    {
                        _activeDocument.Case.InvokeAction("Top.Solver", "Initialize");
                        RefreshRunCommands();
                        MakeCanReport(false);
                        (_activeDocument as ApwnDocument).UpdateStreamsStyleAfterRunEvent();
                        return;
                    }
                }
                else
                {
                    // Reinitialize Dialog
                    DialogDriver dlgDriver = new DialogDriver();
                    ValvoTecWindow appWindow = app.MainWindows[0] as ValvoTecWindow;
                    if (dlgDriver.ShowSimReinitDlg(appWindow, UnityContainer))
                    {
                        RefreshRunCommands();
                        MakeCanReport(false);
                        (_activeDocument as ApwnDocument).UpdateStreamsStyleAfterRunEvent();

                        // close all the ColumnAnalysis Grid.
                        if (radfracBlkList.Count > 0)
                        {
                            // RemoveALLCAResults is made to run on the captured dispatcher's
                            // thread. Invoke is synchronous, so this method waits for the removal
                            // to finish.
                            if (_dispatcher != Dispatcher.CurrentDispatcher)
                            {
                                _dispatcher.Invoke((Action)(() =>
                                {
                                    SimulatorCADataProvider.RemoveALLCAResults(radfracBlkList);
                                })); 
                            }
                            else
                            {
                                SimulatorCADataProvider.RemoveALLCAResults(radfracBlkList);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether this instance [can execute reinit command] the specified argument
        /// </summary>
        /// <param name="arg">The argument</param>
        /// <returns></returns>
        private bool CanExecuteReinitCommand(object arg)
        {
            // Enabled exactly when a case exists and its solver reports CanInitialize. TimePlot
            // and MoveTo use the same test.
            if (_activeDocument == null)
            {
                return false;
            }
            if (_activeDocument.Case == null)
            {
                return false;
            }
            return _activeDocument.Case.Solver.CanInitialize;
        }
        #endregion

        #region Rewind

        /// <summary>
        /// The rewind command
        /// </summary>
        private DelegateCommand<object> _rewindCommand;

        /// <summary>
        /// Gets the rewind command.
        /// </summary>
        /// <value>
        /// The rewind command.
        /// </value>
        public ICommand RewindCommand
        {
            get { return _rewindCommand ?? (_rewindCommand = new DelegateCommand<object>(ExecuteRewindCommand, CanExecuteRewindCommand)); }
        }

        /// <summary>
        /// Executes the rewind command.
        /// </summary>
        /// <param name="arg">The argument.</param>
        private void ExecuteRewindCommand(object arg)
        {
            if (_activeDocument != null && _activeDocument.Case != null)
            {
                var doc = _activeDocument as ApwnDocument;
                var app = doc.Application as ApwnApplication;

            }
        }

        /// <summary>
        /// Determines whether this instance [can execute rewind command] the specified argument
        /// </summary>
        /// <param name="arg">The argument</param>
        /// <returns></returns>
        private bool CanExecuteRewindCommand(object arg)
        {
            // Enabled only while the current flowsheet is batch. The snapshot commands use the
            // same test, and RefreshRunCommands re-queries none of them.
            if (_activeDocument == null)
            {
                return false;
            }
            return _activeDocument.IsCurrentFlowsheetBatch;
        }

        #endregion

        #region TakeSnapshot

        /// <summary>
        /// The take snapshot command
        /// </summary>
        private DelegateCommand<object> _takeSnapshotCommand;

        /// <summary>
        /// Gets the take snapshot command.
        /// </summary>
        /// <value>
        /// The take snapshot command.
        /// </value>
        public ICommand TakeSnapshotCommand
        {
            get { return _takeSnapshotCommand ?? (_takeSnapshotCommand = new DelegateCommand<object>(ExecuteTakeSnapshotCommand, CanExecuteTakeSnapshotCommand)); }
        }

        /// <summary>
        /// Executes the take snapshot command.
        /// </summary>
        /// <param name="arg">The argument.</param>
        private void ExecuteTakeSnapshotCommand(object arg)
        {
            if (_activeDocument != null && _activeDocument.Case != null)
            {
                var doc = _activeDocument as ApwnDocument;
                var app = doc.Application as ApwnApplication;

            }
        }

        /// <summary>
        /// Determines whether this instance [can execute take snapshot command] the specified argument
        /// </summary>
        /// <param name="arg">The argument</param>
        /// <returns></returns>
        private bool CanExecuteTakeSnapshotCommand(object arg)
        {
            // Same batch-flowsheet test as rewind.
            if (_activeDocument == null)
            {
                return false;
            }
            return _activeDocument.IsCurrentFlowsheetBatch;
        }

        #endregion

        #region ManageSnapshots

        /// <summary>
        /// The manage snapshots command
        /// </summary>
        private DelegateCommand<object> _manageSnapshotsCommand;

        /// <summary>
        /// Gets the manage snapshots command.
        /// </summary>
        /// <value>
        /// The manage snapshots command.
        /// </value>
        public ICommand ManageSnapshotsCommand
        {
            get { return _manageSnapshotsCommand ?? (_manageSnapshotsCommand = new DelegateCommand<object>(ExecuteManageSnapshotsCommand, CanExecuteManageSnapshotsCommand)); }
        }

        /// <summary>
        /// Executes the manage snapshots command.
        /// </summary>
        /// <param name="arg">The argument.</param>
        private void ExecuteManageSnapshotsCommand(object arg)
        {
            if (_activeDocument != null && _activeDocument.Case != null)
            {
                var doc = _activeDocument as ApwnDocument;
                var app = doc.Application as ApwnApplication;

            }
        }

        /// <summary>
        /// Determines whether this instance [can execute manage snapshots command] the specified argument
        /// </summary>
        /// <param name="arg">The argument</param>
        /// <returns></returns>
        private bool CanExecuteManageSnapshotsCommand(object arg)
        {
            // Same batch-flowsheet test as rewind.
            if (_activeDocument == null)
            {
                return false;
            }
            return _activeDocument.IsCurrentFlowsheetBatch;
        }

        #endregion

        #region TimePlot

        /// <summary>
        /// Time Plot command
        /// </summary>
        private ICommand _timeplotCommand;

        /// <summary>
        /// Time Plot command.
        /// </summary>
        /// <value>
        /// Time Plot command.
        /// </value>
        public ICommand TimePlotCommand
        {
            // Uses RelayActionCommand behind a plain ICommand field rather than DelegateCommand.
            // RefreshRunCommands does not re-query it.
            get
            {
                return _timeplotCommand ?? (_timeplotCommand = new RelayActionCommand<Object>(ExecuteTimePlotCommand,
                                                                                              CanExecuteTimePlotCommand));
            }
        }

        /// <summary>
        /// Plot settings as "Key:Value" lines that GetTimePlotSettings emits in exactly this order.
        /// Repeated keys such as Var, Axis and Font therefore stay in sequence with the lines that
        /// follow them.
        /// </summary>
        private string[] SA = new[] {
            "Type:0",
            "Title:Time Plot",
            "Xlab:Time $UOM",
            "Ylab:Y Label",
            "Nvars:1",
            "MultiY:1",
            "Subst:UOM",
            "NYaxes:1",
            "RunPlot:1",
            "PhasePlot:0",
            "SizeToData:0",
            "CommunicationIntervals:1",
            "UseVar:1",
            "IgnoreLegend:0",
            "TimeWin:5",
            "TimeScroll:2",
            "AlwaysShow:0",
            "PhaseX:",      // PhaseX:Vapor
            "Var:0",
            "AxisMap:0",
            "Label:Time $UOM",
            "SubstValue:",
            "Var:1",
            "AxisMap:1",
            "Label:Y Label",
            "Legend:Y label",
            "SubstValue:",
            "Axis:0",
            "ARange:0 0 0 5 0 5",
            "ARange3:0 6 0 6 2 2 0",
            "AxisResetRange:1",
            "AxisScale:0 0",
            "Multiplier:0",
            "MultiplierType:0",
            "AxisFlag:0",
            "Axis:1",
            "ARange:0 1 0 1 0 1",
            "ARange3:0 1 0 1 0.25 0.25 0",
            "AxisResetRange:1",
            "AxisScale:0 0",
            "Multiplier:0",
            "MultiplierType:0",
            "AxisFlag:0",
            "Attrib:0 4 1 1",   // Attrib:0 4 1 1 :TP; TC; Z; BC etc.
            "Attrib2:0 0 0 0 0",
            "Font:0 10 0:Arial",
            "Font:1 10 0:Arial",
            "Font:2 10 0:Arial",
            "Font:3 10 0:Arial",
            "Grid:3",
            "Line:0",
            "Square:0 0 0 0",
            "Marker:4 10",
            "LegendBox:0 1.000000 0.030000",
            "LegendBox2:90 1.250000 5"
        };

        /// <summary>
        /// Executes the Time Plot command.
        /// </summary>
        /// <param name="arg">The argument.</param>
        private void ExecuteTimePlotCommand(object arg)
        {
            // A null argument does nothing. Comparisons ignore case. "StripChart" creates a new
            // strip chart, "StripChart.<id>" opens an existing one, "ProfilePlot" opens a profile
            // plot, and any other string does nothing.
            if (arg == null)
            {
                return;
            }

            var argStr = arg as string;
            if (string.Equals(argStr, "StripChart", StringComparison.OrdinalIgnoreCase))
            {
                ShowNewSpecChemStripChart();
            }
            else if (argStr.StartsWith("StripChart.", StringComparison.OrdinalIgnoreCase))
            {
                // Strips the prefix by its length, so "stripchart.P2" becomes the id "P2".
                ShowExistingSpecChemStripChart(argStr.Remove(0, "StripChart.".Length));
            }
            else if (string.Equals(argStr, "ProfilePlot", StringComparison.OrdinalIgnoreCase))
            {
                ShowNewSpecChemProfilePlot();
            }
        }

        /// <summary>
        /// Opens the record at "&lt;plots path&gt;.&lt;childId&gt;" without creating it. A null
        /// container or a blank id does nothing.
        /// </summary>
        private void ShowExistingSpecChemStripChart(string childId)
        {
            if (UnityContainer != null && !string.IsNullOrWhiteSpace(childId))
            {
                string plotsPath = SpecChemPlotScreenHelper.GetContextBatchProcessPlotsPath(UnityContainer);
                SpecChemPlotScreenHelper.ShowScreenForPlotRecord(UnityContainer, plotsPath + "." + childId, 
                    createNew: false);
            }
        }

        /// <summary>
        /// Adds a "main" local parameter holding the plots path, then shows the Add Child dialog.
        /// Only a true result opens the new child at "&lt;plots path&gt;.&lt;new id&gt;". Each call
        /// adds another parameter, and none are removed here.
        /// </summary>
        private void ShowNewSpecChemStripChart()
        {
            var container = UnityContainer;
            if (container != null)
            {
                string plotsPath = SpecChemPlotScreenHelper.GetContextBatchProcessPlotsPath(container);

                var mmViewModel = container.Resolve<BelneLia.LanroVex.MMControls.MMViewModel>();
                mmViewModel.LocalParameters.Add(new CxvParameter() { Name = "main", Value = plotsPath });

                // Show the 'Add Child Plots' dialog with the BatchProcess/Plots folder preset
                string newChildId = null;
                if (mmViewModel.ShowAddChildDialog(plotsPath, out newChildId, showObjectType: false) == true)
                {
                    string newPlotPath = plotsPath + "." + newChildId;
                    SpecChemPlotScreenHelper.ShowScreenForPlotRecord(container, newPlotPath, 
                        createNew: false);
                }
            }
        }

        private void ShowNewSpecChemProfilePlot()
        {
            // The content is a single vector of four fixed data points on "R101A". It is built
            // even when no container is available to show it.
            SpecChemProfilePlotContent profilePlotContent = new SpecChemProfilePlotContent()
            {
                YAxisVectors =
                {
                    new SpecChemProfilePlotVector
                    {
                        Name = "Test Profile Vector",
                        DataPoints =
                        {
                            new SpecChemProfilePlotDataPoint { CxsPath = "R101A", DefinedVariableId = "INITIATO_BLK_MASS" },
                            new SpecChemProfilePlotDataPoint { CxsPath = "R101A", DefinedVariableId = "R101A_VENT_BLK_MASS" },
                            new SpecChemProfilePlotDataPoint { CxsPath = "R101A", DefinedVariableId = "R101A_PROD_BLK_RESIN_MASS_FLOW" },
                            new SpecChemProfilePlotDataPoint { CxsPath = "R101A", DefinedVariableId = "R101A_PROD_BLK_MMA_MASS_FLOW" }
                        }
                    }
                }
            };

            SpecChemPlotScreenSubject newPlotScreenSubject = new SpecChemPlotScreenSubject()
            {
                PlotMode = SpecChemPlotMode.ProfilePlot,
                ProfilePlotContent = profilePlotContent
            };

            var container = UnityContainer;
            if (container != null)
            {
                var eventAggregator = container.Resolve<IEventAggregator>();
                // Publishing ShowScreenEvent with CreateNewTab true asks for the plot in a new tab
                // from the spec-chem plot factory.
                eventAggregator.GetEvent<ShowScreenEvent>().Publish(new ShowScreenEventArgs
                {
                    CreateNewTab = true,
                    ScreenFactoryKey = ValvoTec.Infrastructure.ScreenFactoryKeys.SpecChemPlotScreenFactory,
                    ScreenSubject = newPlotScreenSubject
                });
            }
        }

        /// <summary>
        /// Appends each SA entry followed by "\r\n", so the result ends with a line break. The
        /// first two entries give "Type:0\r\nTitle:Time Plot\r\n".
        /// </summary>
        public string GetTimePlotSettings()
        {
            string result = "";
            int count = SA.Length;
            for (int i = 0; i < count; ++i)
            {
                result += SA[i] + "\r\n";
            }

            return result;
        }

        /// <summary>
        /// Determines whether this instance [can execute Timeplot command] the specified argument
        /// </summary>
        /// <param name="arg">The argument</param>
        /// <returns></returns>
        private bool CanExecuteTimePlotCommand(object arg)
        {
            // Same case-and-CanInitialize test as reinitialize.
            if (_activeDocument == null)
            {
                return false;
            }
            if (_activeDocument.Case == null)
            {
                return false;
            }
            return _activeDocument.Case.Solver.CanInitialize;
        }

        #endregion

        #region StopPoints

        /// <summary>
        /// The stop points command
        /// </summary>
        private DelegateCommand<object> _stopPointCommand;

        /// <summary>
        /// Gets the stop points command.
        /// </summary>
        /// <value>
        /// The stop points command.
        /// </value>
        public ICommand StopPointCommand
        {
            get { return _stopPointCommand ?? (_stopPointCommand = new DelegateCommand<object>(ExecuteStopPointCommand, CanExecuteStopPointCommand)); }
        }

        /// <summary>
        /// Executes the stop points command.
        /// </summary>
        /// <param name="arg">The argument.</param>
        private void ExecuteStopPointCommand(object arg)
        {
            // Subscribes OnShowStopPointManager to the document's event before sending the
            // StopPoints message, so the handler is already attached if the document raises it in
            // response. Each execution adds one subscription, which the handler removes when it
            // runs.
            if (_activeDocument != null && _activeDocument.Case != null)
            {
                var doc = _activeDocument as ApwnDocument;
                var isEO = doc.IsEOMode;
                doc.ShowStopPointManger += new ApwnDocument.OnShowStopPointManger(OnShowStopPointManager);
                HappFuncs.HappRunM((int)MessageFromAptsim.StopPoints);
            }
        }
        /// <summary>
        /// Executes when stop run once the stop points are met
        /// </summary>
        private void OnShowStopPointManager()
        {
            // Shows the stop-point manager owned by the first main window, refreshes the commands,
            // then unsubscribes itself. Removing with a new delegate instance works because
            // delegate equality compares target and method.
            DialogDriver dlgDriver = new DialogDriver();
            ApwnDocument doc = _activeDocument as ApwnDocument;
            ApwnApplication app = doc.Application as ApwnApplication;
            ValvoTecWindow appWindow = app.MainWindows[0] as ValvoTecWindow;
            dlgDriver.ShowStopPointManagerDlg(appWindow, UnityContainer);
            RefreshRunCommands();
            doc.ShowStopPointManger -= new ApwnDocument.OnShowStopPointManger(OnShowStopPointManager);
        }


        /// <summary>
        /// Determines whether this instance [can execute stop point command] the specified argument
        /// </summary>
        /// <param name="arg">The argument</param>
        /// <returns></returns>
        private bool CanExecuteStopPointCommand(object arg)
        {
            // Enabled whenever the document has a case, regardless of solver state.
            if (_activeDocument == null)
            {
                return false;
            }
            if (_activeDocument.Case == null)
            {
                return false;
            }
            return true;
        }

        #endregion

        #region MoveTo

        /// <summary>
        /// The move to command
        /// </summary>
        private DelegateCommand<object> _moveToCommand;

        /// <summary>
        /// Gets the move to command.
        /// </summary>
        /// <value>
        /// The move to command.
        /// </value>
        public ICommand MoveToCommand
        {
            get { return _moveToCommand ?? (_moveToCommand = new DelegateCommand<object>(ExecuteMoveToCommand, CanExecuteMoveToCommand)); }
        }

        /// <summary>
        /// Executes the move to command.
        /// </summary>
        /// <param name="arg">The argument.</param>
        private void ExecuteMoveToCommand(object arg)
        {
            // The move-to-point dialog is shown only outside EO mode. MakeCanReport(true) runs in
            // every case, including EO mode where no dialog appears.
            if (_activeDocument != null && _activeDocument.Case != null)
            {
                var doc = _activeDocument as ApwnDocument;
                if (!doc.IsEOMode)
                {
                    DialogDriver dlgDriver = new DialogDriver();
                    ApwnApplication app = doc.Application as ApwnApplication;
                    ValvoTecWindow appWindow = app.MainWindows[0] as ValvoTecWindow;
                    dlgDriver.ShowMoveToPointManagerDlg(appWindow, UnityContainer);
                    RefreshRunCommands();
                }
            }
            MakeCanReport(true);
        }

        /// <summary>
        /// Determines whether this instance [can execute move to command] the specified argument
        /// </summary>
        /// <param name="arg">The argument</param>
        /// <returns></returns>
        private bool CanExecuteMoveToCommand(object arg)
        {
            // Same case-and-CanInitialize test as reinitialize.
            if (_activeDocument == null)
            {
                return false;
            }
            if (_activeDocument.Case == null)
            {
                return false;
            }
            return _activeDocument.Case.Solver.CanInitialize;
        }
        #endregion

        #region Run button related

        private void OnReInitEvent(ReInitEventArgs args)
        {
            // Keeps the event's list reference rather than a copy, replacing any earlier list.
            radfracBlkList = args.RadfracBlkList;
        }
        #endregion
        
        private static System.Action EmptyDelegate = delegate() { };

        
    }
}
