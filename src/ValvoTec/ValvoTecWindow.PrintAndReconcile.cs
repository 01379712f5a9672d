/*
 * Keeps the main window's status bar, ribbon, print commands, reconcile handling and busy cursors
 * in step with the active document and screen. UpdateProcessStatus works out from the active
 * screen whether the process is batch or continuous. For batch, it passes a derived process name
 * to InitializeADSDataProvider and then to SetBatchProcessStatus. The reconcile handlers look up a
 * node by path through the document's case and ask NodeHelper for a reconcile code, showing
 * StreamReconcileDialog for long reconciles. They can rewrite mixed specs on nodes whose snapshot
 * changed, and each run that gets past the opening guard ends by publishing SetDocumentDirtyEvent.
 * SimNotRunningChanged uses _isRunLocked so cursors switch once per run-state transition, and
 * NoRunLock chooses the busy cursor.
 */
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.Happ;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.Modules.ApwnDialogs;
using BelneLia.LanroVex.Modules.ApwnFlowsheet;
using BelneLia.LanroVex.Modules.ApwnSimulation;
using BelneLia.LanroVex.Modules.SpecChemPlot;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.Visualisation.CommonShell;
using Infragistics.Windows.Controls;
using Infragistics.Windows.Ribbon.Events;
using MessageBox = System.Windows.MessageBox;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;
using MessageBoxResult = System.Windows.MessageBoxResult;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ValvoTec.Infrastructure;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Events;
using System.Windows.Automation;
using BelneLia.CompositeDoc;
using System.Windows.Forms;
using Microsoft.Practices.Composite.Presentation.Commands;
using BelneLia.LanroVex.MMControls;
using BelneLia.InContextGuidance.Widgets;
using BelneLia.ActivationDashboard.Infrastructure;
using ApwnSimulation = BelneLia.LanroVex.Modules.ApwnSimulation;
using BelneLia.Engineering.GridControls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using Window = System.Windows.Window;
using ComboBox = System.Windows.Controls.ComboBox;
using Button = System.Windows.Controls.Button;
using ContentControl = System.Windows.Controls.ContentControl;
using DockPanel = System.Windows.Controls.DockPanel;
using Microsoft.Practices.Composite.Presentation.Events;

namespace ValvoTec
{
    /// <summary>
    /// The main window of LanroVex.
    /// </summary>
    public partial class ValvoTecWindow : CommonShellWindow, IDialogManager, INotifyPropertyChanged
    {
        /// <summary>
        /// Update the info of the process to the status bar.
        /// </summary>
        /// <param name="newScreen">
        /// new screen for selection
        /// </param>
        public void UpdateProcessStatus(ScreenContentControl newScreen = null)
        {
            // Status is refreshed only in simulation mode with an active document and window; any
            // other state returns without touching the status bar.
            if (_activeDocument == null || _activeDocument.ActiveMode != ProblemModes.Simulation||
                this.Application == null || this.Application.ActiveWindow == null)
                return;

            //Make _txtProcessInfo Right Aligned
            if (this._txtProcessInfo != null)
            {
                // Alignment is applied on every call that passes the guard, before any
                // screen-specific branch can return early.
                _txtProcessInfo.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            }

            // Set only when the screen comes from the active window rather than from the caller;
            // in the batch flowsheet branch it clears the cached _adsDataProvider before
            // InitializeADSDataProvider runs.
            bool forceUpdateAdsProvider = false;

            // Exceptions raised while inspecting the screen or updating status are caught below,
            // and only their message is logged at low priority.
            try
            {
                if (newScreen == null)
                {
                    // With no screen passed in, the active window's screen is used; if there is
                    // none, nothing is updated.
                    newScreen = this.Application.ActiveWindow.ActiveScreen;
                    if (newScreen == null)
                        return;
                    forceUpdateAdsProvider = true;
                }

                // The flowsheet branch decides batch or continuous from the control itself and
                // returns, so the plot, form and document fallbacks below are skipped for
                // flowsheets.
                if (newScreen is ApwnFlowsheetControl)
                {
                    //compute root name of batch process data
                    ApwnFlowsheetControl flowsheetControl = newScreen as ApwnFlowsheetControl;
                    if (flowsheetControl.IsBatchProcess == true)
                    {
                        // The batch root is derived from the document's case and this flowsheet's
                        // subject, not from the screen header as in the branches below.
                        string processRoot = ApwnFlowsheetControl.GetBatchProcessRoot(_activeDocument.Case, flowsheetControl.FlowsheetSubject);
                        if (forceUpdateAdsProvider)
                        {
                            _adsDataProvider = null;
                            forceUpdateAdsProvider = false;
                        }

                        InitializeADSDataProvider(processRoot);

                        // Flowsheet-derived and document-derived roots pass false as the first
                        // argument, while the plot and form branches pass true.
                        SetBatchProcessStatus(false, processRoot);
                    }
                    else
                    {
                        SetContinuousProcessStatus();
                    }
                    // Raised only on this flowsheet path, after either status setter has run.
                    OnPropertyChanged("IsPSVGroupEnabled");
                    return;
                }
                if (newScreen is SpecChemPlotScreen)
                {
                    var temp = newScreen.ScreenSubject as SpecChemPlotScreenSubject;
                    if (temp != null)
                    {
                        if (temp.IsBatchSep)
                        {
                            // Split() with no arguments splits on whitespace; a header "Plot
                            // BATCH1: x" gives headers[1] "BATCH1:", trimmed to "BATCH1".
                            string [] headers = newScreen.Header.Split();
                            // A one-word header yields no process name, and control falls through
                            // to the form and document checks below.
                            if (headers.Length > 1)
                            {
                                string processName = headers[1].TrimEnd(':');

                                InitializeADSDataProvider(processName);

                                SetBatchProcessStatus(true, processName);
                                return;
                            }
                        }
                        else if (temp.IsBatchSepDefPlots && temp.IsControllerspDefPlots)
                        {
                            // This case is taken only when IsBatchSep is false and both def-plot
                            // flags are true.
                            string[] headers = newScreen.Header.Split();
                            if (headers.Length > 1)
                            {
                                string header = headers[1].TrimEnd(':');

                                // For a header word "PROC.SUB.X:" the trim gives "PROC.SUB.X", the
                                // split gives ["PROC","SUB","X"], and the second-to-last item
                                // "SUB" becomes the process name.
                                string[] items = header.Split(new []{'.', ','}, StringSplitOptions.RemoveEmptyEntries);
                                // At least two segments are needed to take the second-to-last one;
                                // otherwise control falls through.
                                if (items.Length > 1)
                                {
                                    string processName = items[items.Length - 2];

                                    InitializeADSDataProvider(processName);

                                    SetBatchProcessStatus(true, processName);
                                    return;
                                }
                            }
                        }
                    }
                }
                // Form screens are checked after the plot branches, so a plot screen that produced
                // no name can still reach the document fallback below.
                if (newScreen.ScreenSubject is ApwnFormScreenSubject subject)
                {
                    // Any one of three signs marks a batch form: the header contains "(BatchSep)",
                    // the form ProgId starts with "MMBatchSep", or the form type name does. Both
                    // prefix tests ignore case, and each null check guards the member access that
                    // follows it.
                    if (newScreen.Header.IndexOf("(BatchSep)") >= 0 || (subject.ShowFormArgs != null && subject.ShowFormArgs.FormProgId != null && subject.ShowFormArgs.FormProgId.StartsWith("MMBatchSep", StringComparison.InvariantCultureIgnoreCase)) || (subject.ShowFormArgs != null && subject.ShowFormArgs.FormType != null && subject.ShowFormArgs.FormType.Name != null && subject.ShowFormArgs.FormType.Name.StartsWith("MMBatchSep", StringComparison.InvariantCultureIgnoreCase)))
                    {
                        // The process name is the header's first whitespace-separated word, so a
                        // header "B1 (BatchSep)" gives "B1".
                        string processName = newScreen.Header.Split().First();

                        InitializeADSDataProvider(processName);
                        SetBatchProcessStatus(true, processName);
                        return;
                    }
                }
                // Fallback for any screen that no branch above handled: the document's current
                // flowsheet path decides batch or continuous.
                if (_activeDocument != null && _activeDocument.IsCurrentFlowsheetBatch)
                {
                    string processRoot = ApwnFlowsheetControl.GetBatchProcessRoot(_activeDocument.Case, _activeDocument.CurrentFlowsheetPath);

                    InitializeADSDataProvider(processRoot);

                    SetBatchProcessStatus(false, processRoot);
                }
                else
                {
                    SetContinuousProcessStatus();
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged, so the status bar keeps whatever state it had before
                // the failure.
                SystemEnvironment.Logger.Log(ex.Message, Microsoft.Practices.Composite.Logging.Category.Exception, Microsoft.Practices.Composite.Logging.Priority.Low);
            }
        }

        /// <summary>
        /// process undo 
        /// </summary>
        /// <param name="sender">
        /// event sender
        /// </param>
        /// <param name="e">
        /// event parameters
        /// </param>
        private void MTUndo_Opening(object sender, ToolOpeningEventArgs e)
        {
            // Publishes RetrieveUndoRedoDataEvent with the active document screen as the dropdown
            // opens, so subscribers can supply its entries before it is shown.
            UnityContainer.Resolve<IEventAggregator>().GetEvent<RetrieveUndoRedoDataEvent>().Publish(new RetrieveUndoRedoDataEventArgs(this.ActiveDocumentScreen));
        }

        /// <summary>
        /// process redo
        /// </summary>
        /// <param name="sender">
        /// event sender
        /// </param>
        /// <param name="e">
        /// event parameters
        /// </param>
        private void MTRedo_Opening(object sender, ToolOpeningEventArgs e)
        {
            // Sends the same event and payload as the undo dropdown, so one subscriber serves both
            // lists.
            UnityContainer.Resolve<IEventAggregator>().GetEvent<RetrieveUndoRedoDataEvent>().Publish(new RetrieveUndoRedoDataEventArgs(this.ActiveDocumentScreen));
        }

        /// <summary>
        /// Resets the ribbon selected tab.
        /// </summary>
        /// <param name="mode"> problem mode 
        /// </param>
        public void SelectHomeTab(ProblemModes mode)
        {
            // Maps each problem mode to a ribbon tab key. A mode not listed here leaves the
            // selected tab unchanged, and ColumnAnalysis selects "PSVHome".
            if (mode == ProblemModes.Simulation)
            {
                SetRibbonSelectedTab("Home");
            }
            else if (mode == ProblemModes.Properties)
            {
                SetRibbonSelectedTab("PropertiesHome");
            }
            else if (mode == ProblemModes.EnergyAnalysis)
            {
                SetRibbonSelectedTab("EnergyAnalysisHome");
            }
            else if (mode == ProblemModes.ColumnAnalysis)
            {
                SetRibbonSelectedTab("PSVHome");
            }
        }


        /// <summary>
        /// Gets the Aspen ONE command. 
        /// </summary>
        public ICommand AspenONEDriveCommand
        {
            get
            {
                if (_aspenONEDriveCommand == null)
                {
                    // Built on first access and cached in _aspenONEDriveCommand, so every binding
                    // gets the same instance.
                    _aspenONEDriveCommand = new DelegateCommand<object>(ExecuteAspenONEDriveCommand, CanExecuteAspenONEDriveCommand);
                }
                return _aspenONEDriveCommand;
            }
        }
        
        private bool CanExecuteAspenONEDriveCommand(object arg)
        {
            // Returns true for any argument, so this command is never disabled.
            return true;
        }
        
        private void ExecuteAspenONEDriveCommand(object arg)
        {
            // A blank or whitespace-only configured drive URL opens the backstage; otherwise the
            // configured URL is opened directly.
            string driveURL = BelneLia.AspenONEShare.Utilities.GetConfigDriveURL();
            if (string.IsNullOrWhiteSpace(driveURL))
            {
                OpenDriveBackStage();
            }
            else
            {
                BelneLia.AspenONEShare.Utilities.OpenMyDrive(driveURL);
            }
        }

        //Utility of ExecuteAspenONEDriveCommand
        public void OpenDriveBackStage() { }


        /// <summary>
        /// Gets the PrintSetupCommand. 
        /// </summary>
        public ICommand PrintSetupCommand
        {
            get
            {
                if (_printSetupCommand == null)
                {
                    // Created lazily like the other commands; the handlers below resolve the print
                    // presenter on each call rather than holding on to it.
                    _printSetupCommand = new ApwnCommand(PrintSetupCommand_Executed, PrintSetupCommand_CanExecute);
                }
                return _printSetupCommand;
            }
        }

        /// <summary>
        /// Run when PrintSetup has been executed.
        /// </summary>
        private void PrintSetupCommand_Executed()
        {
            // When no IPrintPresenter is resolved, executing does nothing instead of failing.
            IPrintPresenter presenter = UnityContainer.TryResolve<IPrintPresenter>();
            if (presenter != null)
            {
                presenter.DoPrintSetup();
            }
        }

        /// <summary>
        /// Determine whether PrintSetup can execute.
        /// </summary>
        /// <returns>Whether PrintSetup can execute.</returns>
        private bool PrintSetupCommand_CanExecute()
        {
            IPrintPresenter presenter = UnityContainer.TryResolve<IPrintPresenter>();
            // Resolved again on each query, so availability tracks whichever presenter is
            // registered at that moment together with its CanPrintSetup flag.
            return presenter != null && presenter.CanPrintSetup;
        }

        /// <summary>
        /// Gets the PrintPreviewCommand. 
        /// </summary>
        public ICommand PrintPreviewCommand
        {
            get
            {
                if (_printPreviewCommand == null)
                {
                    _printPreviewCommand = new ApwnCommand(PrintPreviewCommand_Executed, PrintPreviewCommand_CanExecute);
                }
                return _printPreviewCommand;
            }
        }

        /// <summary>
        /// Run when PrintPreview has been executed.
        /// </summary>
        private void PrintPreviewCommand_Executed()
        {
            IPrintPresenter presenter = UnityContainer.TryResolve<IPrintPresenter>();
            if (presenter != null)
            {
                presenter.DoPrintPreview();
            }
        }

        /// <summary>
        /// Determine whether PrintPreview can execute.
        /// </summary>
        /// <returns>Whether PrintPreview can execute.</returns>
        private bool PrintPreviewCommand_CanExecute()
        {
            IPrintPresenter presenter = UnityContainer.TryResolve<IPrintPresenter>();
            return presenter != null && presenter.CanPrintPreview;
        }

        /// <summary>
        /// Gets the Print command. 
        /// </summary>
        public ICommand PrintCommand
        {
            get
            {
                if (_printCommand == null)
                {
                    // Unlike setup and preview, Print also passes this window and a Ctrl+P key
                    // gesture to ApwnCommand.
                    _printCommand = new ApwnCommand(PrintCommand_Executed, PrintCommand_CanExecute, this,
                                                    new KeyGesture(Key.P, ModifierKeys.Control));
                }
                return _printCommand;
            }
        }

        /// <summary>
        /// Run when Print has been executed.
        /// </summary>
        private void PrintCommand_Executed()
        {
            IPrintPresenter presenter = UnityContainer.TryResolve<IPrintPresenter>();
            if (presenter != null)
            {
                presenter.DoPrint();
            }
        }

        /// <summary>
        /// Determine whether Print can execute.
        /// </summary>
        /// <returns>Whether Print can execute.</returns>
        private bool PrintCommand_CanExecute()
        {
            IPrintPresenter presenter = UnityContainer.TryResolve<IPrintPresenter>();
            // Enabled only when a presenter resolves and it reports CanPrint.
            return presenter != null && presenter.CanPrint;
        }

        /// <summary>
        /// On receive StreamTablePrint event, do stream table print.
        /// </summary>
        /// <param name="e">The args of event.</param>
        private void OnStreamTablePrintEvent(StreamTablePrintEventArgs e)
        {
            // A stream-table print request reuses the ordinary DoPrint path; the event arguments
            // are not read.
            IPrintPresenter presenter = UnityContainer.TryResolve<IPrintPresenter>();
            if (presenter != null)
            {
                presenter.DoPrint();
            }
        }

        /// <summary>
        /// Handle the request of reconcile when link changed.
        /// Determines whether the node
        /// can do reconcile(IO change)
        /// </summary>
        /// <param name="e"></param>
        private void OnCanNodeReconcileEvent(CanNodeReconcileEventArgs e)
        {
            // Reads _activeDocument once into a local so every check below works on the same
            // document.
            var canReconcile = false;
            var doc = _activeDocument;

            // Reconcile is refused when there is no document or case, or while a simulation is
            // running.
            if (doc == null || doc.Case == null || !doc.IsSimNotRunning)
            {
                e.CanReconcile = false;
                return;
            }

            // The node is fetched through a custom action on the case, keyed by the path carried
            // in the event.
            var node = doc.Case.InvokeAction("Top.appModelV8.Custom Actions", "HappNode", e.Path) as IHNode;

            if (node == null) canReconcile = false;

            var nodeHelper = new NodeHelper();
            // NodeHelper makes the first decision; its result replaces any value set above.
            canReconcile = nodeHelper.NodeCanDoReconcile(node);

            // Second chance for block folders: Substring from the last dot keeps the dot, so
            // "Data.Blocks" yields ".Blocks" and qualifies, while "Data.Blocks.B1" yields ".B1"
            // and does not.
            if (!canReconcile && e.Path.Contains(".Blocks") && e.Path.Substring(e.Path.LastIndexOf(".")) == ".Blocks")
            {
                canReconcile = nodeHelper.CanBlocksReconcile(node, true);
            }

            // The answer is handed back to the publisher through the event arguments.
            e.CanReconcile = canReconcile;
        }

        private void SetDirtyFlag()
        {
            if (UnityContainer != null)
            {
                // Publishes SetDocumentDirtyEvent with DirtyFlag false and this class name as
                // Source; nothing is sent when the container is null.
                UnityContainer.Resolve<IEventAggregator>().GetEvent<SetDocumentDirtyEvent>().Publish(new SetDocumentDirtyEventArg
                {
                    DirtyFlag = false,
                    Source = nameof(ValvoTecWindow)
                });
            }
        }

        /// <summary>
        /// Handle the request of reconcile when link changed.
        /// Reconciles the node (IO change).
        /// </summary>
        /// <param name="e"></param>
        private void OnDoReconcileEvent(DoReconcileEventArgs e)
        {
            var doc = _activeDocument;
            // Uses the same document guard as OnCanNodeReconcileEvent but returns silently, with
            // no dirty event.
            if (doc == null || doc.Case == null || !doc.IsSimNotRunning) return;

            var path = e.Path;
            var node = doc.Case.InvokeAction("Top.appModelV8.Custom Actions", "HappNode", path) as IHNode;
            var nodeHelper = new NodeHelper();
            // These four locals are filled by NodeGetReconcileCode through ref parameters and
            // drive the branch below.
            uint reconcileCode = 0;
            var exist = false;
            var reconcileByVariable = false;
            var longReconcile = false;

            // Short path: when the helper returns false and no long reconcile is needed, the
            // returned code is applied at once with no dialog, and the method returns after
            // SetDirtyFlag.
            if (!nodeHelper.NodeGetReconcileCode(node, ref reconcileCode, ref exist, ref reconcileByVariable, ref longReconcile) && !longReconcile)
            {
                node.Reconcile((int)reconcileCode);
                SetDirtyFlag();
                return;
            }
            else
            {
                // If the helper returns true without asking for a long reconcile, no reconcile
                // happens here, yet SetDirtyFlag still runs at the end.
                if (longReconcile)
                {
                    // Call reconcile dialog
                    var dlg = new StreamReconcileDialog(UnityContainer, exist, reconcileByVariable, false, false);
                    // The dialog is modal; its fields are read only after it closes.
                    dlg.ShowDialog();
                    if (dlg.DialogResult.HasValue)
                    {
                        // Only an accepted dialog (DialogResult true) reconciles; cancelling or
                        // closing skips straight to SetDirtyFlag.
                        if (dlg.DialogResult.Value)
                        {
                            //Get the input and the TP type from dailog.
                            var tpType = -1;
                            // reconcileStr holds the input radio choice; a value of 1 turns on the
                            // before/after snapshot and mixed-spec update in every branch below.
                            var reconcileStr = -1;
                            tpType = dlg.m_tp_radio;
                            reconcileStr = dlg.m_input_radio;

                            // The long code combines the exist and by-variable flags with each
                            // dialog checkbox and radio; a result of 0 means no reconcile is
                            // applied.
                            reconcileCode = (uint)nodeHelper.NodeGetReconcileLongCode(exist, reconcileByVariable, false,
                                                                    dlg.m_feed_check, dlg.m_tear_check,
                                                                    dlg.m_input_check, dlg.m_other_check,
                                                                    dlg.m_input_radio, dlg.m_tp_radio, dlg.m_cf_radio,
                                                                    dlg.m_mimole_radio, dlg.m_cimole_radio);

                            if (reconcileCode != 0)
                            {
                                // Snapshots map a node path to a value, and
                                // SetReconcileNodesMixSpec compares them after the reconcile.
                                var dicBeforeReconcile = new Dictionary<string, string>();
                                var dicAfterReconcile = new Dictionary<string, string>();
                                var dicByFind = new Dictionary<string, string>();
                                var isFind = false;

                                // Branch for a path whose last segment is ".Blocks"; snapshots
                                // come from TraversalBlocksReconcileNodes.
                                if (path.Contains(".Blocks") && path.Substring(path.LastIndexOf(".")) == ".Blocks")
                                {
                                    if (reconcileStr == 1)
                                    {
                                        dicByFind =
                                            BelneLia.LanroVex.UnmanagedWrapper.MMPFSHelper.
                                                TraversalBlocksReconcileNodes(node);
                                        foreach (var key in dicByFind.Keys)
                                        {
                                            dicBeforeReconcile.Add(key, dicByFind[key]);
                                        }
                                        dicByFind.Clear();
                                    }

                                    // The reconcile sits between the two snapshots so the
                                    // comparison reflects only what it changed.
                                    node.Reconcile((int)reconcileCode);

                                    if (reconcileStr == 1)
                                    {
                                        dicByFind =
                                            BelneLia.LanroVex.UnmanagedWrapper.MMPFSHelper.
                                                TraversalBlocksReconcileNodes(node);
                                        foreach (var key in dicByFind.Keys)
                                        {
                                            dicAfterReconcile.Add(key, dicByFind[key]);
                                        }
                                        dicByFind.Clear();
                                        // tpType is the dialog's TP radio index and selects "TP",
                                        // "TV" or "PV" for the changed nodes.
                                        SetReconcileNodesMixSpec(dicBeforeReconcile, dicAfterReconcile, tpType);
                                    }
                                    isFind = true;
                                }
                                // Reached for a path whose last segment is ".Streams"; isFind also
                                // stops it from running after the blocks branch has handled the
                                // node.
                                if (!isFind && path.Contains(".Streams") && path.Substring(path.LastIndexOf(".")) == ".Streams")
                                {
                                    //Update streams flash type.
                                    var value =
                                        UnityContainer.Resolve<CxsDataProvider>().BatchGet(
                                            @"Top.appModelV8.Results Summary.Conv-Sum.TEAR-SUMMARY.Output.BLKSTAT",
                                            "value");

                                    if (reconcileStr == 1)
                                    {
                                        dicByFind =
                                            BelneLia.LanroVex.UnmanagedWrapper.MMPFSHelper.FindNodeStreamsReconcile
                                                (node);
                                        foreach (var key in dicByFind.Keys)
                                        {
                                            dicBeforeReconcile.Add(key, dicByFind[key]);
                                        }
                                        dicByFind.Clear();
                                    }

                                    // As with blocks, the reconcile sits between two
                                    // FindNodeStreamsReconcile snapshots.
                                    node.Reconcile((int)reconcileCode);

                                    if (reconcileStr == 1)
                                    {
                                        dicByFind =
                                            BelneLia.LanroVex.UnmanagedWrapper.MMPFSHelper.FindNodeStreamsReconcile
                                                (node);
                                        foreach (var key in dicByFind.Keys)
                                        {
                                            dicAfterReconcile.Add(key, dicByFind[key]);
                                        }
                                        dicByFind.Clear();
                                        SetReconcileNodesMixSpec(dicBeforeReconcile, dicAfterReconcile, tpType);
                                    }
                                    isFind = true;
                                }
                                // Any other node is reconciled once; with input radio 1 its own
                                // mixed spec is written directly, without snapshots.
                                if (!isFind)
                                {
                                    node.Reconcile((int)reconcileCode);
                                    if (reconcileStr == 1)
                                    {
                                        var dataProvider = UnityContainer.Resolve<CxsDataProvider>();
                                        string nodePath = string.Empty;
                                        // For a path "Top.appModelV8.B1" this gives
                                        // "Top.appModelV8.B1.Input.MIXED_SPEC.MIXED".
                                        nodePath = path + ".Input.MIXED_SPEC.MIXED";

                                        string fluidType = string.Empty;
                                        fluidType = "TP";

                                        // Indexes 0 to 2 map to "TP", "TV" and "PV"; -1 or any
                                        // other value keeps the "TP" default, while
                                        // SetReconcileMixSpec returns without writing on -1.
                                        switch (tpType)
                                        {
                                            case 0:
                                                fluidType = "TP";
                                                break;
                                            case 1:
                                                fluidType = "TV";
                                                break;
                                            case 2:
                                                fluidType = "PV";
                                                break;
                                        }

                                        dataProvider.BatchSet(nodePath, "value", "string", fluidType);
                                    }
                                }
                                // The dictionaries are local and cleared before the method ends.
                                dicBeforeReconcile.Clear();
                                dicAfterReconcile.Clear();
                                dicByFind.Clear();
                            }
                        }
                    }
                }
            }
            // Reached after every long-path outcome, whether the dialog was accepted or dismissed.
            SetDirtyFlag();
        }

        /// <summary>
        /// Modify reconcile mix spec.
        /// </summary>
        /// <param name="dicBeforeReconcile">Variable structure before reconcile.</param>
        /// <param name="dicAfterReconcile">Variable structure after reconcile.</param>
        /// <param name="nStateVariables">State Variables selected index.(-1:Default)</param>
        private void SetReconcileNodesMixSpec(Dictionary<string, string> dicBeforeReconcile, Dictionary<string, string>dicAfterReconcile, int nStateVariables)
        {
            // Collects paths present in both snapshots whose values differ; paths found in only
            // one snapshot are ignored.
            var lstNodePath = new List<string>();
            foreach (var strTempPath1 in dicBeforeReconcile.Keys)
            {
                foreach (var strTempPath2 in dicAfterReconcile.Keys)
                {
                    if (strTempPath1 == strTempPath2)
                    {
                        // Before {"A":"1","B":"2"} and after {"A":"1","B":"3"} yield ["B"].
                        if (dicBeforeReconcile[strTempPath1] != dicAfterReconcile[strTempPath2])
                        {
                            lstNodePath.Add(strTempPath1);
                        }
                        // Keys in a dictionary are unique, so once a match is found the inner scan
                        // can stop.
                        break;
                    }
                }
            }
            // The state variable index is passed through unchanged, and -1 there means nothing is
            // written.
            SetReconcileMixSpec(lstNodePath, nStateVariables);
        }

        /// <summary>
        /// Modify reconcile mix spec.
        /// </summary>
        /// <param name="lstNodePath">List of modified node path.</param>
        /// <param name="nStateVariables">State Variables selected index.(-1:Default)</param>
        private void SetReconcileMixSpec(List<string> lstNodePath, int nStateVariables)
        {
            // Nothing is written for the default index -1, a null list or an empty list.
            if (nStateVariables == -1) return;
            if (lstNodePath == null) return;
            if (lstNodePath.Count == 0) return;

            var strVariables = string.Empty;
            switch (nStateVariables)
            {
                case 0:
                    strVariables = "TP";
                    break;
                case 1:
                    strVariables = "TV";
                    break;
                case 2:
                    strVariables = "PV";
                    break;
            }

            // The data provider is resolved only after the early returns, so calls that change
            // nothing never touch the container.
            var cxsDataProvider = UnityContainer.Resolve<CxsDataProvider>();
            if (cxsDataProvider == null) return;

            try
            {
                // The try wraps the whole loop, so the first failing BatchSet stops the remaining
                // paths as well.
                foreach (var strNodePath1 in lstNodePath)
                {
                    string strNodePath = strNodePath1;
                    // "Data!" is five characters, so Substring(5) drops exactly that prefix, and
                    // only when it starts the path.
                    if (strNodePath.IndexOf("Data!") == 0)
                    {
                        strNodePath = strNodePath1.Substring(5);
                    }
                    // Trace: "Data!B1!X" becomes "B1!X", then "B1.X", then
                    // "Top.appModelV8.B1.X.Input.MIXED_SPEC.MIXED".
                    strNodePath = strNodePath.Replace("!", ".");
                    strNodePath = "Top.appModelV8." + strNodePath + ".Input.MIXED_SPEC.MIXED";
                    cxsDataProvider.BatchSet(strNodePath, "value", "string", strVariables);
                }
            }
            catch
            {
                // Do nothing when node is not exist.
            }
        }

        /// <summary>
        /// Checking NoRunLock will return 0 or 1.
        /// If return 0, the calcuation of UI will be blocked by IE event.
        /// If return 1, the calcuation of UI will not be blocked by IE event.
        /// </summary>
        public int NoRunLock()
        {

            // Reads the EnableUIduringEngineRun setting; a value that converts to null counts as
            // 0.
            int value = CxsConverter.ValueToInt32(UnityContainer.Resolve<CxsCase>().BatchGet("Top.appModelV8.Settings.EnableUIduringEngineRun", "value")) ?? 0;

            //If setting disenable running lock, then return directly.
            if (value == 1)
            {
                // With the setting on, the final 0 or 1 comes from
                // MMGCanEnableUIThreadInEngSimulation rather than from the setting alone.
                value = MmgSor.MMGCanEnableUIThreadInEngSimulation();
            }
            return value;
        }

        /// <summary>
        /// _isRunLocked makes each branch act once per transition; a repeated call with the same
        /// value changes no cursor and only refreshes the Stop command.
        /// </summary>
        internal void SimNotRunningChanged(bool newValue)
        {

            // Unlock branch: setting the cursors to null clears each override so the elements fall
            // back to their inherited cursors.
            if (newValue && _isRunLocked)
            {
                // Restore the mouse cursor.
                _isRunLocked = false;
                xamRibbon.Cursor = null;
                xamRibbon.QuickAccessToolbar.Cursor = null;

                // Each template part is looked up by name and cast, and the chain stops quietly at
                // the first part that is missing.
                var tabSiteControl = xamRibbon.Template.FindName("PART_RibbonTabControlSite", xamRibbon) as ContentControl;
                if (tabSiteControl != null)
                {
                    var tabControl = tabSiteControl.Content as XamTabControl;
                    if (tabControl != null)
                    {
                        var contentPanelControl = tabControl.Template.FindName("ContentPanel", tabControl) as FrameworkElement;
                        if (contentPanelControl != null)
                        {
                            contentPanelControl.Cursor = null;
                        }
                    }
                }
                // The control panel pane gets its own cursor because it is looked up separately
                // from the ribbon.
                var animationPanel = FindNamedPaneScreen(ScreenFactoryKeys.ControlPanelScreenFactory);
                if (animationPanel != null)
                {
                    animationPanel.Cursor = null;
                }
                // Restore the mouse cursor for the ribbon.
                var documentManagerHeaderControl = Infragistics.Windows.Utilities.GetDescendantFromType<DockPanel>((DependencyObject)this.ScreenManager, false, IsDocumentManagerHeader);
                // The document manager header is found by searching ScreenManager's descendants
                // for a DockPanel matched by IsDocumentManagerHeader.
                if (documentManagerHeaderControl != null)
                {
                    documentManagerHeaderControl.Cursor = null;
                }

                // Every open flowsheet screen drops its wait cursor.
                foreach (var screen in this.SelectScreens(ssc => ssc.ScreenFactoryKey == ScreenFactoryKeys.FlowsheetScreenFactory))
                {
                    var flowsheet = screen as ApwnFlowsheetControl;
                    if (flowsheet != null)
                    {
                        flowsheet.UseWaitCursor = false;
                    }
                }

                // The window cursor is cleared last among the main elements, then the individual
                // ribbon buttons are reset.
                this.Cursor = null;

                SetCursorForSomeRibbonElements(null);
            }
            else if (!newValue && !_isRunLocked)
            {
                // Lock branch: the flag is set first so a repeated false does not re-apply the
                // busy cursors.
                _isRunLocked = true;
                // Set the busy mouse cursor.
                if (NoRunLock() == 1)
                {
                    // When NoRunLock returns 1 (UI stays usable during the run) the custom
                    // simulating cursor is shown; otherwise the standard wait cursor.
                    this.Cursor = CustomCusors.SimulatingCursorBlue;
                }
                else
                {
                    this.Cursor = System.Windows.Input.Cursors.Wait;
                }

                // The ribbon keeps an arrow, while the quick access toolbar and tab content panel
                // copy the window's busy cursor.
                xamRibbon.Cursor = System.Windows.Input.Cursors.Arrow;
                xamRibbon.QuickAccessToolbar.Cursor = this.Cursor;

                var tabSiteControl = xamRibbon.Template.FindName("PART_RibbonTabControlSite", xamRibbon) as ContentControl;
                if (tabSiteControl != null)
                {
                    var tabControl = tabSiteControl.Content as XamTabControl;
                    if (tabControl != null)
                    {
                        var contentPanelControl = tabControl.Template.FindName("ContentPanel", tabControl) as FrameworkElement;
                        if (contentPanelControl != null)
                        {
                            contentPanelControl.Cursor = this.Cursor;
                        }
                    }
                }
                var animationPanel = FindNamedPaneScreen(ScreenFactoryKeys.ControlPanelScreenFactory);
                if (animationPanel != null)
                {
                    // The control panel pane keeps an arrow cursor during a run.
                    animationPanel.Cursor = System.Windows.Input.Cursors.Arrow;
                }
                // Restore the mouse cursor for the ribbon.
                var documentManagerHeaderControl = Infragistics.Windows.Utilities.GetDescendantFromType<DockPanel>((DependencyObject)this.ScreenManager, false, IsDocumentManagerHeader);
                if (documentManagerHeaderControl != null)
                {
                    documentManagerHeaderControl.Cursor = System.Windows.Input.Cursors.Arrow;
                }

                foreach (var screen in this.SelectScreens(ssc => ssc.ScreenFactoryKey == ScreenFactoryKeys.FlowsheetScreenFactory))
                {
                    var flowsheet = screen as ApwnFlowsheetControl;
                    if (flowsheet != null)
                    {
                        // NoRunLock is evaluated again for each flowsheet, so the setting is
                        // re-read once per screen; the wait cursor is used only when it is not 1.
                        flowsheet.UseWaitCursor = NoRunLock() != 1;
                    }
                }

                // Gives the named ribbon buttons an arrow while the rest of the window shows the
                // busy cursor.
                SetCursorForSomeRibbonElements(System.Windows.Input.Cursors.Arrow);

            }
            // On every call the Stop command's CanExecute is re-raised, so its enabled state
            // follows the new run state.
            var simCommands = this.SimulationCommands as LanroVex.Modules.ApwnSimulation.ApwnSimulationCommands;
            if (simCommands != null)
            {
                var command = simCommands.StopCommand as DelegateCommand<object>;
                if (command != null)
                {
                    command.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Set Cusor for cerain ribbon tools which are included for to avoid the calculation engine used the IE html ocx.
        /// </summary>
        /// <param name="cursor"></param>
        private void SetCursorForSomeRibbonElements(System.Windows.Input.Cursor cursor)
        {
            // Each button field is null-checked on its own, so any that are not set are skipped.
            if (_buttonControlPanel != null) _buttonControlPanel.Cursor = cursor;
            if (_buttonStop != null) _buttonStop.Cursor = cursor;
            if (_buttonEOStop != null) _buttonEOStop.Cursor = cursor;
            if (_buttonViewFlowsheet != null) _buttonViewFlowsheet.Cursor = cursor;
            if (_buttonWhatsNew != null) _buttonWhatsNew.Cursor = cursor;
            if (_buttonRibbonMapping != null) _buttonRibbonMapping.Cursor = cursor;
            if (_buttonViewExamples != null) _buttonViewExamples.Cursor = cursor;
            if (_buttonAskCommunity != null) _buttonAskCommunity.Cursor = cursor;
            if (_buttonSupport != null) _buttonSupport.Cursor = cursor;
            if (_buttonSupportCenter != null) _buttonSupportCenter.Cursor = cursor;
            if (_buttonLanroVexHomePage != null) _buttonLanroVexHomePage.Cursor = cursor;
            if (_buttonAspenPropHomePage != null) _buttonAspenPropHomePage.Cursor = cursor;
            if (_buttonLiveChat != null) _buttonLiveChat.Cursor = cursor;
            if (_buttonSendToSupport != null) _buttonSendToSupport.Cursor = cursor;
            if (_buttonTraining != null) _buttonTraining.Cursor = cursor;
            if (_buttonTroubleshooting != null) _buttonTroubleshooting.Cursor = cursor;
            if (_buttonPropTroubleshooting != null) _buttonPropTroubleshooting.Cursor = cursor;
            if (_buttonReadme != null) _buttonReadme.Cursor = cursor;
            if (_buttonPropReadme != null) _buttonPropReadme.Cursor = cursor;
        }
    }
}
