/*
 * Handles simulation, editing and column analysis events for the shell window, and keeps the
 * status bar's process line in step with the running simulation. Move, rename and delete events
 * repair custom form variables and are queued on BatchPlotUpdateBacklog, and renames also rename
 * column analysis results in the data store. Run events publish a background AdsDataUpdatedEvent
 * and maintain the elapsed batch time shown in the status. That time comes from a cached
 * _adsDataProvider whose path is recorded in _adsDataProviderContext. InitializeADSDataProvider
 * fills both, OnSimulationReinitializedEvent clears them, and lastProcessName tracks which
 * flowsheet is being animated.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.IO;
using System.Linq;
using System.Text;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Shapes;

using BelneLia.LanroVex;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.ColumnAnalysisIntegration.Contracts;

using BelneLia.LanroVex.Modules.ApwnFlowsheet;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.Modules.ApwnDialogs;

using BelneLia.LanroVex.Modules.ApwnBrowser;

using BelneLia.Visualisation.CommonShell;
using BelneLia.LanroVex.UnmanagedWrapper;

using BelneLia.Adb.Acs;
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using LanroVex.Modules.ApwnBrowser;
using Infragistics.Windows.Ribbon.Events;
using Infragistics.Windows.Ribbon;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Logging;
using Microsoft.Practices.Unity;
using BelneLia.WpfControls.Engineering;
using BelneLia.Engineering.GridControls;
using BelneLia.LanroVex.MMControls;
using System.Windows.Media;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.ColumnAnalysis.UserInterfaces.Message;

#endregion

namespace ValvoTec
{
    /// <summary>
    /// ValvoTec is The composite Shell Window for Apwn (APWN). It hosts a Ribbon and RibbonGroups/ ScreenContentControls that
    /// can display Flowsheets or ActiveXScreens.
    /// </summary>
    public partial class ValvoTecWindow : CommonShellWindow, IDialogManager, INotifyPropertyChanged
    {
        #region Public Properties
        /// <summary>
        /// Asks ModelLibraryHelper for the category of the named block and copies it into the args
        /// only when the lookup succeeds; on failure the args, including Succeeded, are left
        /// exactly as the publisher set them.
        /// </summary>
        private void OnGetModelCategoryByBlockNameEvent(GetModelCategoryByBlockNameEventArgs args)
        {
            // The starting value only seeds the ref argument; it never reaches the args, because
            // it is copied out only after a successful lookup.
            int block_class = -2;
            if (ModelLibraryHelper.GetModelCategoryByBlockName(args.FullBlockName, ref block_class))
            {
                args.ModelCategory = block_class;
                args.Succeeded = true;
            }
        }

        /// <summary>
        /// Form variables are repaired at once, while the plot refresh for the moved selection is
        /// deferred to the backlog.
        /// </summary>
        private void OnMoveSelectionEvent(MoveSelectionEventArgs args)
        {
            CustomFormVariableRepairer.RepairAllForMovingSelection(args);

            BatchPlotUpdateBacklog.Enqueue(args);
        }

        /// <summary>
        /// Only the plot refresh is queued here; form variable and column analysis renaming happen
        /// in OnObjectRenamedAnywhereEvent.
        /// </summary>
        private void OnObjectRenameEvent(ObjectRenameEventArgs args)
        {
            BatchPlotUpdateBacklog.Enqueue(args);
        }

        /// <summary>
        /// Lazily wraps the active document's data share in an AcsTopRecord and caches its
        /// flowsheet in _acsTopFlowsheet. While there is no ApwnApplication, document or data share
        /// it returns null and tries again on the next get. Once cached, the value is not rebuilt
        /// here.
        /// </summary>
        public AcsFlowsheet AcsTopFlowsheet
        {
            get
            {
                if (_acsTopFlowsheet == null)
                {
                    var apwnApp = Application as ApwnApplication;

                    var apwnDoc = apwnApp?.ActiveDocument as ApwnDocument;

                    var adbTop = apwnDoc?.AspenDataShare;

                    if (adbTop != null)
                    {
                        var topRecord = new AcsTopRecord(adbTop);
                        _acsTopFlowsheet = topRecord.Flowsheet;
                    }
                }

                return _acsTopFlowsheet;
            }
        }

        /// <summary>
        /// Repairs form variables first, then walks down from the top flowsheet to rename any
        /// column analysis result that the old path points at.
        /// </summary>
        private void OnObjectRenamedAnywhereEvent(ObjectRenamedAnywhereEventArgs args)
        {
            CustomFormVariableRepairer.RepairAllForObjectRenaming(args);

            RenameCAResultsInADS(AcsTopFlowsheet, args.OldPath, args.OldName, args.NewName);
        }

        /// <summary>
        /// Recursive walk: each ".Data." in the path means one level of hierarchy. For example
        /// "Blocks.H1.Data.Blocks.C1.Column Internals.INT-1" has ".Data." at index 9, so the prefix
        /// is "Blocks.H1" and the remainder is "Blocks.C1.Column Internals.INT-1". The call then
        /// recurses into the first subflowsheet of the block named by the prefix's leaf id.
        /// </summary>
        private void RenameCAResultsInADS(AcsFlowsheet subFlowsheet, string oldPath, string oldName, string newName)
        {
            int dataDot = oldPath.IndexOf(".Data.");

            if (dataDot != -1)
            {
                string flowsheetPath = oldPath.Substring(0, dataDot);
                // Adding 6 skips the six characters of ".Data.", so the remainder starts at the
                // next token.
                string pathFromSubflowsheet = oldPath.Substring(dataDot + 6);

                string blockName = CxsPath.LeafId(flowsheetPath);

                AcsBlock acsBlock = subFlowsheet.Blocks.ValueAt(blockName);

                // Only the first ".Data." is consumed per call; deeper nesting is handled by the
                // next recursion, which works on the remaining path.
                RenameCAResultsInADS(acsBlock.SubFlowsheets.ValueAtLocation(0), pathFromSubflowsheet, oldName, newName);
                
                return;
            }

            // Once no ".Data." remains, the path must read Blocks.<block>.Column
            // Internals.<name>[...] to be acted on; any other shape is ignored.
            var splitPath = oldPath.Split('.');

            if (splitPath.Length >= 4)
            {
                var blockName0 = splitPath[0];

                if (blockName0 == "Blocks")
                {
                    var blockName1 = splitPath[1];

                    if (splitPath[2] == "Column Internals")
                    {
                        var acsColumn = new AcsColumn(subFlowsheet.Blocks.ValueAt(blockName1).Record);

                        var section = splitPath[3];

                        // Four tokens, e.g. "Blocks.C1.Column Internals.INT-1", rename the whole
                        // result. Six tokens with "Sections" in position 4, e.g. "Blocks.C1.Column
                        // Internals.INT-1.Sections.CS-1", rename a section under the result named
                        // by token 3.
                        if (splitPath.Length == 4)
                        {
                            acsColumn.RenameCAResult(oldName, newName);
                        }
                        else if (splitPath.Length == 6 && splitPath[4] == "Sections")
                        {
                            acsColumn.RenameCAOptionSection(section, oldName, newName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes only queue a plot refresh here; form variable repair happens in
        /// OnObjectDeletedAnywhereEvent.
        /// </summary>
        private void OnObjectDeleteEvent(ObjectDeleteEventArgs args)
        {
            BatchPlotUpdateBacklog.Enqueue(args);
        }

        private void OnObjectDeletedAnywhereEvent(ObjectDeletedAnywhereEventArgs args)
        {
            CustomFormVariableRepairer.RepairAllForObjectDeleting(args);
        }

        private void OnSimulationRunStartedEvent(SimulationRunStartedEventArgs obj)
        {
            // Subscribers are told the data store changed before any status handling, so they
            // refresh even when the method returns early.
            PublishAdsDataUpdatedEvent();
            
            // Clears any process message left over from the previous run.
            if (_txtProcessInfo != null)
            {
                _txtProcessInfo.Content = null;
            }

            if (_txtProcessInfo == null || _txtProcessInfo.Content == null)
            {
                return;
            }

            UpdateProcessStatus();
        }
        /// <summary>
        /// Dropping the cached provider and its context forces the next integration step to rebuild
        /// it through InitializeADSDataProvider against the reinitialized data.
        /// </summary>
        private void OnSimulationReinitializedEvent(SimulationReinitializedEventArgs obj)
        {
            PublishAdsDataUpdatedEvent();

            _adsDataProvider = null;
            _adsDataProviderContext = null;

            // The status is only reset when the label exists and is currently showing something.
            if (_txtProcessInfo == null || _txtProcessInfo.Content == null)
            {
                return;
            }

            SetProcessStatus(string.Empty);
        }
        /// <summary>
        /// Continuous flowsheets show no elapsed time, so the process status is reset to an empty
        /// string.
        /// </summary>
        private void SetContinuousProcessStatus()
        {
            SetProcessStatus(string.Empty);
        }
        /// <summary>
        /// Builds the batch status from the cached provider's SimulationTime. The time is only read
        /// when the provider was built for this exact blockName; otherwise it stays 0. With zero
        /// time and a solver that is not running, the message stays null and that null is what
        /// reaches SetProcessStatus.
        /// </summary>
        private void SetBatchProcessStatus(bool isBatchSep = false, string blockName = null)
        {
            double simulationTimeInSi = 0.0f;

            if (_adsDataProvider != null && _adsDataProviderContext == blockName)
            {
                _adsDataProvider.TryGetValue("SimulationTime", out simulationTimeInSi);
            }

            // Converted to display units and rounded to two places, so 2.456 shown in the display
            // unit becomes "2.46".
            decimal displayTotalElapseTime = ConvertToDisplayTime(simulationTimeInSi);

            string displayTotalElapseTimeStr = displayTotalElapseTime.ToString("0.00");

            string processStatusMessage = null;
            var apwnDoc = ((Application as ApwnApplication).ActiveDocument as ApwnDocument);
            // A running solver still gets a message at zero time, so the status appears from the
            // first step.
            if (simulationTimeInSi > 0.0 || apwnDoc.Case.Solver.RunState == CxsSolverRunState.Running)
            {
                string timeUnits = UnityContainer.Resolve<IAdbUnitsProvider>().GetDefaultDisplayUnits(CxsQuantityClass.Time);

                // Four message shapes: batch separator or batch process, each with the block name
                // or, when it is blank, a variant without it.
                if (isBatchSep)
                {
                    if (string.IsNullOrWhiteSpace(blockName))
                    {
                        processStatusMessage = string.Format(ApwnResources.ProcessStatus_BatchSepMissingName, displayTotalElapseTimeStr, timeUnits);
                    }
                    else
                    {
                        processStatusMessage = string.Format(ApwnResources.ProcessStatus_BatchSep, blockName, displayTotalElapseTimeStr, timeUnits);
                        // Only a named batch separator on a running solver also replaces the main
                        // status text and clears its background.
                        if (apwnDoc.Case.Solver.RunState == CxsSolverRunState.Running)
                        {
                            this.StatusText = String.Format(SorResources._1924);
                            this.StatusTextBackground = Brushes.Transparent;
                        }

                    }
                }
                else
                {
                    if (string.IsNullOrWhiteSpace(blockName))
                    {
                        processStatusMessage = string.Format(ApwnResources.ProcessStatus_BatchProcessMissingName, displayTotalElapseTimeStr, timeUnits);
                    }
                    else
                    {
                        processStatusMessage = string.Format(ApwnResources.ProcessStatus_BatchProcess, blockName, displayTotalElapseTimeStr, timeUnits);
                    }
                }
            }

            SetProcessStatus(processStatusMessage);
        }

        /// <summary>
        /// Gets the specified block's type (ex: Heater, Mixer, etc.). Returns string.Empty if no type was found.
        /// </summary>
        /// <param name="blockId">The block id of the block to be queried for type.</param>
        /// <returns>The described block's type (ex: Heater, Mixer, etc.), of string.Empty if no type was found.</returns>
        private string GetBlockTypeFromID(string blockId)
        {
            // Null or empty ids give an empty string without touching the data provider.
            if (string.IsNullOrEmpty(blockId)) return string.Empty;

            var dataProvider = UnityContainer.Resolve<CxsDataProvider>();
            var blockPath = "Top.appModelV8.Blocks";
            var blockIdTokens = blockId.Split('.');
            // Each dot in the id is one subflowsheet level: "H1" becomes
            // "Top.appModelV8.Blocks.H1", and "H1.C1" becomes
            // "Top.appModelV8.Blocks.H1.Data.Blocks.C1".
            if (blockIdTokens.Length == 1) blockPath += "." + blockId; // No subflows names => no subflows in path
            else if (blockIdTokens.Length > 1)
            {
                for (int i = 0; i < blockIdTokens.Length; i++)
                {
                    if (i == 0) blockPath += "." + blockIdTokens[i];
                    else blockPath += ".Data.Blocks." + blockIdTokens[i];
                }
            }

            // The block's "type" attribute is read and turned into text by CxsConverter.
            object type = dataProvider.BatchGet(blockPath, "type");

            return CxsConverter.ValueToString(type);
        }

        /// <summary>
        /// Runs on each integration step. It finds the block the solver is on, decides whether it
        /// belongs to a batch process or a batch separator, and moves the flowsheet animation when
        /// the process changes. It then (re)builds the time provider if needed and writes "name,
        /// elapsed time, units" to the status. Any exception is logged and leaves the status as it
        /// was.
        /// </summary>
        private void OnSimulationIntegrationStepEvent(SimulationIntegrationStepEventArgs obj)
        {
            try
            {
                PublishAdsDataUpdatedEvent();
                CxsCase coreCase = UnityContainer.Resolve<CxsCase>();
                // The solver reports its current sequential block path. With no block there is
                // nothing to show.
                var curBlkAsObj = coreCase.BatchGet("Top.Solver.GetCurSeqBlk", "value");
                if (curBlkAsObj == null) return;
                string curSeqBlkPath = curBlkAsObj.ToString();
                // Paths containing this marker are skipped without touching the status.
                if (curSeqBlkPath.IndexOf("$OLV") >= 0) return;
                int allButLastTokIdx = curSeqBlkPath.LastIndexOf('.');
                // The parent flowsheet path: "H1.B2" gives "H1". A top-level "B2" has no dot, so
                // Math.Max turns -1 into 0 and the result is an empty string.
                string pathName = curSeqBlkPath.Substring(0, Math.Max(0, allButLastTokIdx));
                bool isBatchSep = false;

                // Maps the solver path onto the data tree and trims at the last underscore. For
                // example "H1.BS1_2" becomes "Top.appModelV8.Blocks.H1.Data.Blocks.BS1_2" and then
                // "Top.appModelV8.Blocks.H1.Data.Blocks.BS1".
                string pathForBlockType = "Top.appModelV8.Blocks." + curSeqBlkPath.Replace(".", ".Data.Blocks.");
                int indexOfSubflow = pathForBlockType.LastIndexOf('_');
                if (indexOfSubflow >= 0) pathForBlockType = pathForBlockType.Substring(0, indexOfSubflow);
                object isBatchSepObj = coreCase.BatchGet(pathForBlockType, "type");
                if (isBatchSepObj != null)
                {
                    string blockType = isBatchSepObj.ToString();
                    if (!string.IsNullOrWhiteSpace(blockType))
                    {
                        // The type match is case-insensitive, so "BatchSep" also counts.
                        isBatchSep = blockType.Equals("BATCHSEP", StringComparison.OrdinalIgnoreCase);
                    }
                }

                // A block that is neither in a batch process flowsheet nor a batch separator gets
                // the empty continuous status, and nothing else happens on this step.
                if (!ApwnFlowsheetControl.IsFlowsheetBatchProcess(coreCase, pathName) && !isBatchSep)
                {
                    SetContinuousProcessStatus();
                    return;
                }

                // A batch separator is named by its enclosing flowsheet path; otherwise the batch
                // process root above that flowsheet is used.
                String processName = isBatchSep ? pathName : ApwnFlowsheetControl.GetBatchProcessRoot(_activeDocument.Case, pathName);

                // On a change of process, the first flowsheet screen showing the previous
                // process's parent flowsheet is sent DoAnimate with an empty name. The parent is
                // the text before the last dot, or empty for a top-level process.
                if (lastProcessName != null && processName != lastProcessName)
                {
                    String lastProcessFlowsheetName = lastProcessName.Contains('.') ? lastProcessName.Substring(0, lastProcessName.LastIndexOf(".")) : String.Empty;
                    var oldProcessFlowsheets = SelectScreens(ssc => (ssc.ScreenFactoryKey == Infrastructure.ScreenFactoryKeys.FlowsheetScreenFactory)); // Reset flowsheets
                    foreach (var ssc in oldProcessFlowsheets)
                    {
                        var flowsheetControl = ssc as ApwnFlowsheetControl;
                        if (flowsheetControl != null && flowsheetControl.FlowsheetSubject == lastProcessFlowsheetName)
                        {
                            flowsheetControl.DoAnimate(string.Empty);
                            break;
                        }
                    }
                }

                // The provider is rebuilt when none is cached, when it was built for another
                // process, or when it cannot supply SimulationTime. If none of these holds, the
                // third test has already filled simulationTimeInSi.
                if (_adsDataProvider == null || processName != _adsDataProviderContext ||
                    !_adsDataProvider.TryGetValue("SimulationTime", out double simulationTimeInSi))
                { // First invocation or change of process, initialize the data provider
                    _adsDataProvider = null;
                    _adsDataProviderContext = null;

                    var blockBasePath = processName;
                    if (isBatchSep)
                    {
                        // A batch separator reads its profile from the current block path cut at
                        // the last underscore, e.g. "H1.BS1_2" gives "H1.BS1", rather than from
                        // the flowsheet path.
                        int idx = curSeqBlkPath.LastIndexOf('_');
                        if (idx >= 0)
                        {
                            blockBasePath = curSeqBlkPath.Substring(0, idx);
                        }
                    }
                    // InitializeADSDataProvider records the path it was given, here blockBasePath,
                    // as the new context.
                    InitializeADSDataProvider(blockBasePath);
                    if (_adsDataProvider == null) { // Could not find data provider for process, log error and return
                        SystemEnvironment.Logger.Log("ValvoTecWindow.OnSimulationIntegrationStepEvent: Unable to initialize ADSDataProvider for batch process: " + processName, Category.Warn, Priority.Low);
                        return;
                    }

                    // A provider that has no SimulationTime yet ends this step silently; the next
                    // step tries again.
                    if (!_adsDataProvider.TryGetValue("SimulationTime", out simulationTimeInSi))
                    {
                        return;
                    }
                }

                // Also true on the first step, when lastProcessName is still null, so the current
                // process's parent flowsheet starts animating at once.
                if (processName != lastProcessName)
                {
                    String processFlowsheetName = null; // find parent flowsheet
                    if (processName.Contains('.'))
                    {
                        processFlowsheetName = processName.Substring(0, processName.LastIndexOf("."));
                    }
                    else
                    {
                        processFlowsheetName = String.Empty;
                    }

                    if (processFlowsheetName != null)
                    {
                        var processFlowsheets = SelectScreens(ssc => (ssc.ScreenFactoryKey == Infrastructure.ScreenFactoryKeys.FlowsheetScreenFactory));
                        foreach (var ssc in processFlowsheets)
                        {
                            var flowsheetControl = ssc as ApwnFlowsheetControl;
                            if (flowsheetControl != null && flowsheetControl.FlowsheetSubject == processFlowsheetName)
                            {
                                flowsheetControl.DoAnimate(processName);
                                break;
                            }
                        }
                    }
                }
                // Recorded before the units checks below, so a later early return does not repeat
                // the animation switch.
                lastProcessName = processName;

                // Without a units provider the time cannot be shown, so the status is left
                // unchanged.
                if (!UnityContainer.IsRegistered<IAdbUnitsProvider>())
                {
                    return;
                }

                var unitsProvider = UnityContainer.Resolve<IAdbUnitsProvider>();
                var units = unitsProvider.GetDefaultDisplayUnits(CxsQuantityClass.Time);
                var simulationTimeInDisplay = unitsProvider.ConvertFromSI(CxsQuantityClass.Time, simulationTimeInSi, units);

                // A failed unit conversion yields no value, and the status keeps its previous
                // text.
                if (!simulationTimeInDisplay.HasValue)
                {
                    return;
                }

                var blockPath = curSeqBlkPath;
                // Strips the instance suffix after the last underscore so the separator is shown
                // by its block path.
                int allToksIdx = blockPath.LastIndexOf('_');
                if (allToksIdx >= 0)
                {
                    blockPath = blockPath.Substring(0, allToksIdx);
                }
                // Rounded to two decimals and formatted with two fixed places, e.g. 12.3 becomes
                // "12.30".
                var displayTotalElapseTime = Math.Round((decimal)simulationTimeInDisplay, 2);

                var displayTotalElapseTimeStr = displayTotalElapseTime.ToString("0.00");
                string processStatusMessage;
                if (isBatchSep)
                {
                    processStatusMessage = string.Format(ApwnResources.ProcessStatus_BatchSep, blockPath, displayTotalElapseTimeStr, units);
                }
                else if (string.IsNullOrEmpty(processName))
                {
                    processStatusMessage = string.Format(ApwnResources.ProcessStatus_BatchProcessMissingName, displayTotalElapseTimeStr, units);
                }
                else
                {
                    processStatusMessage = string.Format(ApwnResources.ProcessStatus_BatchProcess, processName, displayTotalElapseTimeStr, units);
                }
                SetProcessStatus(processStatusMessage);
            }
            catch (Exception ex)
            {
                SystemEnvironment.Logger.Log("Unable to update status bar with current run time." + Environment.NewLine + ex.ToString(),
                    Category.Exception, Priority.Low);
            }
        }

        /// <summary>
        /// Queues the AdsDataUpdatedEvent on the window's dispatcher at Background priority through
        /// the BeginInvokeOnce helper. Subscribers therefore run on the UI thread after
        /// higher-priority work, not inside the simulation callback that triggered it.
        /// </summary>
        private void PublishAdsDataUpdatedEvent()
        {
            Dispatcher.BeginInvokeOnce(
                () =>
                {
                    UnityContainer
                        .Resolve<IEventAggregator>()
                        .GetEvent<AdsDataUpdatedEvent>()
                        .Publish(new AdsDataUpdatedEventArgs());
                },
                DispatcherPriority.Background);
        }
        /// <summary>
        /// After a run, the status is refreshed only when the label is showing content and a time
        /// provider is still cached.
        /// </summary>
        private void OnSimulationRunCompletedEvent(SimulationRunCompletedEventArgs obj)
        {
            PublishAdsDataUpdatedEvent();

            if (_txtProcessInfo == null || _txtProcessInfo.Content == null || _adsDataProvider == null)
            {
                return;
            }
            UpdateProcessStatus();
        }
        /// <summary>
        /// Failures only notify data subscribers; the process status is not touched.
        /// </summary>
        private void OnSimulationRunFailedEvent(SimulationRunFailedEventArgs obj)
        {
            PublishAdsDataUpdatedEvent();
        }
        private void OnPauseButtonClickedEvent(BatchSepFlowSheetPauseButtonClickedEventArgs obj)
        {
            // Pausing pushes one status combination and refreshes the process line; resuming
            // pushes another and leaves the process line as it is.
            if (obj.IsPaused)
            {
                SimulatorStatusHelperForControls
                    .Default
                    .UpdateStatuses(false, false, false, true);
                UpdateProcessStatus();
            }
            else
            {
                SimulatorStatusHelperForControls
                    .Default
                    .UpdateStatuses(true, false, false, false);
            }
        }

        /// <summary>
        /// Each dialog is owned by this window and shown modally, so the handler returns only after
        /// the dialog closes.
        /// </summary>
        private void OnCopyPureComponentParametersEvent(CopyPureComponentParametersEventArgs e)
        {
            var dialog = new CopyPureComponentParaDialog(UnityContainer, e.ParametrList, e.CurrentParameter);
            dialog.Owner = this;
            dialog.ShowDialog();
        }

        private void OnCopyPureScalarParametersEvent(CopyPureScalarParametersEventArgs e)
        {
            var dialog = new CopyPureScalarDialog(UnityContainer);
            dialog.Owner = this;
            dialog.ShowDialog();
        }
        private void OnRegressionUpdataParametersEvent(RegressionUpdataParametersEventArgs e)
        {
            var dialog = new RegressionUpdataParametersDialog(UnityContainer, e.CurrentRegName);
            dialog.Owner = this;
            dialog.ShowDialog();
        }

        private void OnRunRegressionEvent(RunRegressionEventArgs e)
        {
            // SetRunCase is first called with a null name, then once for each requested
            // regression, before the solver's Run action is invoked with the "NoShowDialog"
            // argument.
            DrsRegressionRun run = new DrsRegressionRun();
            run.SetRunCase(null, 1);
            foreach (string name in e.RegressionNameList)
            { 
                    run.SetRunCase(name.ToString(), 1);
            }
            ResolvedApwnDocument.Case.InvokeAction("Top.Solver", "Run", "NoShowDialog");
            
        }
        /// <summary>
        /// Looks for a time-profile provider by walking the hierarchy path. For "H1.P1" it tries
        /// "Flowsheet.Blocks.H1.VarListTimeProfile", then
        /// "Flowsheet.Blocks.H1.SubFlowsheets.Simulation.Blocks.P1.VarListTimeProfile", and stops
        /// at the first hit.
        /// </summary>
        private void InitializeADSDataProvider(String hierarchyPath)
        {
            try
            {
                StringBuilder sbPath = new StringBuilder("Flowsheet");
                if (!String.IsNullOrWhiteSpace(hierarchyPath))
                {
                    String[] stepsInPath = hierarchyPath.Split('.');
                    for (int i = 0; i < stepsInPath.Count(); i++)
                    {
                        sbPath.Append(".Blocks.");
                        sbPath.Append(stepsInPath[i]);

                        _adsDataProvider = ADSDataProvider.GetProvider(sbPath + ".VarListTimeProfile");
                        if (_adsDataProvider != null)
                            break;

                        sbPath.Append(".SubFlowsheets.Simulation");
                    }
                }

                // With no hit in the loop, the path ending in ".SubFlowsheets.Simulation" is tried
                // next, then the top-level "Flowsheet.VarListTimeProfile". An empty or blank
                // hierarchyPath goes straight to the top-level profile.
                sbPath.Append(".VarListTimeProfile");
                if (_adsDataProvider == null)
                    _adsDataProvider = ADSDataProvider.GetProvider(sbPath.ToString());

                if (_adsDataProvider == null)
                    _adsDataProvider = ADSDataProvider.GetProvider("Flowsheet.VarListTimeProfile");

                // The context is recorded only when some provider was found, so a failed lookup
                // leaves it as the caller set it.
                if (_adsDataProvider != null)
                    _adsDataProviderContext = hierarchyPath;
            }
            catch (System.Exception ex)
            {
                SystemEnvironment.Logger.Log(ex.ToString(), Category.Exception, Priority.Low);
            }
        }
        /// <summary>
        /// Converts an SI time to the default display time unit, rounded to two decimals. For
        /// example 3600 seconds with hours as the display unit gives 1.00. It returns zero when no
        /// units provider is registered or the conversion yields no value.
        /// </summary>
        private decimal ConvertToDisplayTime(double valueToConvert)
        {
            double? totalTime = null;
            if (UnityContainer.IsRegistered<IAdbUnitsProvider>())
            {
                var provider = UnityContainer.Resolve<IAdbUnitsProvider>();
                var displayUnits = provider.GetDefaultDisplayUnits(CxsQuantityClass.Time);
                totalTime = provider.ConvertFromSI(CxsQuantityClass.Time, valueToConvert, displayUnits);
            }
            if (totalTime == null)
            {
                return Decimal.Zero;
            }
            else
            {
                return Math.Round((decimal)totalTime, 2);
            }
        }

        #endregion

        /// <summary>
        /// Collects the NodeId of every node the browser metadata catalog enumerates, in the order
        /// given and with any repeats kept.
        /// </summary>
        public List<String> getBrowserNodeList()
        {
            IApwnBrowserMetadataCatalog browserMetaDataCatalog = base.Container.Resolve<IApwnBrowserMetadataCatalog>();
            var tempList = browserMetaDataCatalog.EnumerateNodeMetadata();
            List<String> browserNodeKeys = new List <String > ();
            foreach (var tempNode in tempList)
            {
                browserNodeKeys.Add(tempNode.NodeId);
            }
            return browserNodeKeys;
        }

        private void OnDisplayAspenExchangePageEvent(DisplayAspenExchangePageEventArgs obj)
        {
            ShellHelperProxy.HtmlHelpDisplayTargetUrl(Container, obj.url);
        }
        /// <summary>
        /// When exactly one placeholder tool is added to the Quick Access Toolbar and its
        /// Visibility is not already bound, its Visibility is bound to the selected navigator group
        /// key. The converter parameter carries the group key, or comma-separated keys, for the
        /// tool's target id. Unlisted target ids, removals and multi-item adds are left alone.
        /// </summary>
        private void QuickAccessToolbar_ItemsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if ((e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add) && (e.NewItems != null && e.NewItems.Count == 1))
            {
                var tool = e.NewItems[0] as QatPlaceholderTool;
                // The existing-binding check stops a tool that is added again from being bound a
                // second time.
                if (tool != null && BindingOperations.GetBindingExpression(tool, FrameworkElement.VisibilityProperty) == null)
                {
                    switch (tool.TargetId)
                    {
                        case "NextInputTool":
                        case "Run":
                        case "Stop":
                        case "igRibbon_btnReset":
                        case "ControlPanel":
                            tool.SetBinding(FrameworkElement.VisibilityProperty,
                                            new Binding { Path = new PropertyPath("NavigatorBar.SelectedGroup.Key"), Converter = new IsStringValueToVisibleConverter(), ConverterParameter = "SimulationGroup" });
                            break;

                        case "igRibbon_btnPropertiesNextInput":
                        case "RunProp":
                        case "ResetProp":
                        case "igRibbon_bntPropertiesControlPanel":
                            tool.SetBinding(FrameworkElement.VisibilityProperty,
                                            new Binding { Path = new PropertyPath("NavigatorBar.SelectedGroup.Key"), Converter = new IsStringValueToVisibleConverter(), ConverterParameter = "PropertiesGroup" });
                            break;

                        case "ViewFlowsheet":
                            tool.SetBinding(FrameworkElement.VisibilityProperty,
                                            new Binding { Path = new PropertyPath("NavigatorBar.SelectedGroup.Key"), Converter = new IsStringValueToVisibleConverter(), ConverterParameter = "SimulationGroup,PSVPlusGroup" });
                            break;

                        case "igRibbon_ButtonTool_ManageProperties":
                        case "igRibbon_ButtonTool_AddProperties":
                            tool.SetBinding(FrameworkElement.VisibilityProperty,
                                            new Binding { Path = new PropertyPath("NavigatorBar.SelectedGroup.Key"), Converter = new IsStringValueToVisibleConverter(), ConverterParameter = "SimulationGroup,PropertiesGroup" });
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// The toolbar button opens the same backstage page as OpenDriveBackStage.
        /// </summary>
        private void aspenONEDriveQAT_Click(object sender, RoutedEventArgs e) 
        {
            OpenDriveBackStage();
        }

        private void OnCAExportTo(CAExportEventArgs args)
        {
            // A missing args object or an empty target path ends the export without doing
            // anything.
            if (args == null || string.IsNullOrEmpty(args.CaseName))
            {
                return;
            }

            // The try block is necessary because the Case.Export method may throw an exception.
            try
            {
                // Delete the file that we are going to overwrite because Case.Export will only 
                // allow us to open a dfm, which would leave a GUID in the dfm if the file already
                // exists.
                if (File.Exists(args.CaseName))
                {
                    File.Delete(args.CaseName);
                }

                var apwnApp = Application as ApwnApplication;
                var activeDoc = apwnApp.ActiveDocument as ApwnDocument;
                activeDoc.Export(SaveAsType.NL, args.CaseName, string.Empty);

                // Both callbacks are optional. The dialog is closed before the exported file is
                // revealed in Windows Explorer.
                if (args.CloseExportDialogue != null)
                {
                    args.CloseExportDialogue();
                }

                if (args.OpenFileInWindowsExplorerWithSelectionAfterExportAction != null)
                {
                    args.OpenFileInWindowsExplorerWithSelectionAfterExportAction(args.CaseName);
                }
            }
            catch (Exception ex)
            {
                MMMessageBox.Show(this, ex.Message, MMVersionHelper.MVGetI18nProductNameM(), MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
            }
        }

        /// <summary>
        /// Column analysis results arrive either as a completion signal or as data for one option
        /// and section.
        /// </summary>
        private void OnCAResultUpdated(CAResultUpdateEventArgs args)
        {
            var subheadKey = args.ConfigOptionKey;
            var sectionKey = args.SectionKey;

            // With both keys null the update is treated as completion, and the active document is
            // told that column analysis post-run processing is done. If there is no active
            // document, handling falls through to the data write below.
            if (subheadKey == null && sectionKey == null)
            {
                var apwnApp = Application as ApwnApplication;
                var apwnDoc = apwnApp.ActiveDocument as ApwnDocument;
                if (apwnDoc != null)
                {
                    apwnDoc.SendCompletedPostRunProcessingforCA();

                    return;
                }
            }

            var dataProvider = UnityContainer.Resolve<CxsDataProvider>();

            // Result data is written into the data store under the option and section keys; null
            // result data is skipped.
            if (dataProvider != null && args.CAResultData != null)
            {
                SimulatorCADataProvider.UpdateInputResultVars(dataProvider, args.CAResultData, subheadKey, sectionKey);
            }
        }

        /// <summary>
        /// Saves all section messages under the option and section keys, provided a data provider
        /// was resolved.
        /// </summary>
        private void OnCAMessageEvent(CAMessageEventArgs args)
        {
            var subheadKey = args.OptionKey;
            var sectionKey = args.SectionKey;

            var dataProvider = UnityContainer.Resolve<CxsDataProvider>();

            if (dataProvider != null)
            {
                SimulatorCADataProvider.SaveMessagesToADS(dataProvider, args.AllSectionMessages, subheadKey, sectionKey);
            }
        }

        /// <summary>
        /// Saves column-level internal results under the configuration option key; a null result
        /// set is ignored.
        /// </summary>
        private void OnCAColumnInternalResultsEvent(CAColumnInternalResultsEventArgs args)
        {
            if (args.CAColumnInternalResults == null)
            {
                return;
            }

            var subheadKey = args.ConfigOptionKey;

            var dataProvider = UnityContainer.Resolve<CxsDataProvider>();

            if (dataProvider != null)
            {
                SimulatorCADataProvider.SaveColumnLevelToADS(dataProvider, args.CAColumnInternalResults, subheadKey);
            }
        }

        private void CheckStartPageAndExchangePageAtStartup()
        {
            //If launching apwn by double click case file, return. Bug 16010:Exchange page should not be shown when launching LanroVex by double clicking case name
            if (IsLaunchingToOpenCaseDirectly())
            {
                return;
            }

            // Shown only when the application was not launched to open a case file directly.
            TryShowingStartupDialog();
        }

        private void OnFileDrop(FileDropEventArg arg)
        {
            // A drop with no file list is ignored; otherwise the files are handed to
            // OnFileDropImpl.
            if (arg.DropFiles != null)
            {
                OnFileDropImpl(arg.DropFiles);
            }
        }
    }
}
