/*
 * Connects the main window's economics commands and status display to the economic-analysis agent,
 * the dashboard item and the active document. Each command is a lazily created delegate command
 * whose can-execute test asks `_activeDocument`, so the commands are refreshed together whenever
 * the costing status changes. UpdateCostingStatusNew is the central step: it re-queries every
 * command, reads the status code and text from the document's analysis helper, sets the mapping,
 * sizing and evaluation icons, and forwards the result to the dashboard. The activate and
 * auto-evaluate check states are pushed to the dashboard through
 * SynchronizeApplicationAndEconomicsEvaluationDashboard. Several small navigation commands open
 * browser pages whose keys are built from resource strings.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using ValvoTec.Images;
using BelneLia.ActivationDashboard.Infrastructure.Contracts;
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.Modules.ApwnDialogs;
using BelneLia.Engineering.GridControls;
using BelneLia.EquipmentAnalysis;
using BelneLia.InContextGuidance;
using BelneLia.WpfControls.Engineering;
using Microsoft.Practices.Unity;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.InteropServices.Expando;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Runtime.Versioning;
using System.Reflection;
using System.Resources;
using System.Security;
using System.Security.Permissions;
using System.Security.Principal;
using System.Windows.Forms;
using System.Windows.Media.Effects;
using System.Windows.Resources;
using Microsoft.Win32;
using Microsoft.Practices.Composite.Presentation.Commands;
using BelneLia.Visualisation.Controls.Support.Commands;
using System.Windows.Controls.Primitives;
using BelneLia.Visualisation.CommonShell;
using System.Windows.Media;
using System.Windows.Controls;

namespace ValvoTec
{
    public partial class ValvoTecWindow : IDialogManager
    {
        /// <summary>
        ///     Synchonozie application and econoimcs analysis dashboard
        /// </summary>
        public void SynchronizeApplicationAndEconomicsEvaluationDashboard(IEconomicAnalysisAgent eeAgent)
        {

            // A null agent makes the whole call a no-op, so callers may pass the result of a
            // resolve without checking it.
            if (eeAgent != null)
            {
                // Both flags are read at the moment of the call. AutoEvaluateCommandIsChecked goes
                // to the data provider, so the dashboard gets whatever the document currently
                // stores, not a cached value.
                var synchronizeApplicationAndDashboardEventArgs = new SynchronizeApplicationAndDashboardEventArgs
                {
                    IsActivateEconomicsChecked = ActivateEconomicsCommandIsChecked,
                    IsAutoEvaluateEconomicsChecked = AutoEvaluateCommandIsChecked,
                };

                // The agent receives the two check states together in one argument object, so it
                // never sees one flag updated without the other.
                eeAgent.SynchronizeApplicationAndDashboard(synchronizeApplicationAndDashboardEventArgs);
            }
        }

        /// <summary>
        ///     Close ApwnFormScreenSubject with Key is "Results Summary.Equipment"
        /// </summary>
        private void CloseEquipmentSummaryGrid()
        {
            // The predicate tests ScreenSubject for null and for the form-subject type before each
            // `as` cast, so the later casts cannot yield null. A screen is closed only when its
            // prog id and its key both match exactly, using case-sensitive string equality.
            CloseScreens(p => p.ScreenSubject != null
            && p.ScreenSubject is ApwnFormScreenSubject
            && (p.ScreenSubject as ApwnFormScreenSubject).ShowFormArgs != null
            && (p.ScreenSubject as ApwnFormScreenSubject).ShowFormArgs.FormProgId == "MMSummaryGrid.MMSummaryGrid_Main"
            && (p.ScreenSubject as ApwnFormScreenSubject).Key == "Results Summary.Equipment"
            );
        }

        /// <summary>
        ///     Hit test for execution of "Activate Economic" command
        /// </summary>
        private bool CanExecuteActivateEconomicsCommand(object arg)
        {
            // The command is disabled before any document check when that module is not installed
            // or when running in the properties-only environment. In that environment
            // EconomicDashboardItem returns null anyway.
            if (!SystemEnvironment.IsIcarusInstalled
                || SystemEnvironment.IsAspenProperties)
            {
                return false;
            }
            // Both an open document and a dashboard item that allows its on/off button are
            // required. If either is missing, the activate command and also the auto-evaluate
            // command (which delegates here) are disabled.
            bool hit_test = _activeDocument != null;
            if (hit_test)
            {
                // EconomicDashboardItem can be null, in the properties-only environment or when
                // resolution failed, and the command is then disabled.
                var dashboardItem = EconomicDashboardItem;
                hit_test = dashboardItem != null && dashboardItem.IsOnOffButtonCanBeUsed;
            }
            return hit_test;
        }

        /// <summary>
        /// The dashboard item is resolved lazily from the container and cached in
        /// `_economicDashboardItem`. If resolution fails, the field stays null and the next read
        /// tries again.
        /// </summary>
        private IEconomicDashboardItem EconomicDashboardItem
        {
            get
            {
                // The properties-only environment always gets null here, and nothing is resolved
                // or cached for it.
                if (SystemEnvironment.IsAspenProperties)
                {
                    return null;
                }
                if (_economicDashboardItem == null)
                {
                    try
                    {
                        // The subscription is made only right after a successful resolve, and the
                        // field is null before it. So one cached item receives exactly one
                        // handler, however often the property is read.
                        _economicDashboardItem = UnityContainer.Resolve<IEconomicDashboardItem>();
                        _economicDashboardItem.IsOnOffButtonCanBeUsedChanged += new EventHandler(EconomicDashboardItem_IsOnOffButtonCanBeUsedChanged);
                    }
                    catch (Exception ex)
                    {
                        // A failed resolve is logged and swallowed. The getter then returns null,
                        // and callers such as CanExecuteActivateEconomicsCommand treat that as
                        // disabled.
                        ExceptionHelper.Log(ex, Container, SystemEnvironment.ApplicationName, "ValvoTecWindow.EconomicDashboardItem.get");
                    }
                }
                return _economicDashboardItem;
            }
        }

        /// <summary>
        /// When the dashboard item reports a change in whether its on/off button may be used, both
        /// dependent commands re-query their can-execute tests. The null checks cover commands
        /// whose properties have not been read yet.
        /// </summary>
        private void EconomicDashboardItem_IsOnOffButtonCanBeUsedChanged(object sender, EventArgs e)
        {
            if (_activateEconomicsCommand != null)
            {
                _activateEconomicsCommand.RaiseCanExecuteChanged();
            }
            if (_autoEvaluateCommand != null)
            {
                _autoEvaluateCommand.RaiseCanExecuteChanged();
            }
        }
        /// <summary>
        ///     Check if Economic Analysis Module is installed or not
        /// </summary>
        public bool IsAPEAInstalled
        {
            get
            {
                // Reading this goes through the lazy EconomicAnalysisAgent property, so the first
                // read resolves the agent from the container.
                return EconomicAnalysisAgent.IsInstalled;
            }
        }

        /// <summary>
        ///     Get Auto Evaluate command check state
        ///     Set Auto Evaluate command check state
        /// </summary>
        public bool AutoEvaluateCommandIsChecked
        {
            get
            {
                bool result = false;

                // Without an active document the getter reports false and never touches the data
                // provider.
                if (HasActiveDocument(null))
                {
                    var dataProv = UnityContainer.Resolve<CxsDataProvider>();
                    // The stored setting is converted to a nullable int, and a null result counts
                    // as 0. Only the value 1 reads as checked, so for example 2 or a missing value
                    // both give false.
                    result = (CxsConverter.ValueToInt32(
                        dataProv.BatchGet("Top.appModelV8.Settings.auto_evaluate", "value", null)) ?? 0) == 1;
                }
                return result;
            }
            set
            {
                try
                {
                    var dataProv = UnityContainer.Resolve<CxsDataProvider>();
                    // The setter writes 1 or 0 without checking for an active document, unlike the
                    // getter.
                    dataProv.BatchSet("Top.appModelV8.Settings.auto_evaluate", "value", null, value ? 1 : 0);

                    // PropertyChanged is raised only after BatchSet succeeds. If the provider
                    // throws a CxsException, it is swallowed and bindings keep showing the old
                    // state.
                    OnPropertyChanged("AutoEvaluateCommandIsChecked");
                }
                catch (CxsException)
                {
                }
            }
        }

        public ICommand AutoEvaluateCommand
        {
            get
            {
                // The command is built on first access and cached. Until then
                // `_autoEvaluateCommand` is null, which is why refresh code checks it before
                // calling RaiseCanExecuteChanged.
                if (_autoEvaluateCommand == null)
                {
                    _autoEvaluateCommand = new DelegateCommand<object>(ExecuteAutoEvaluateCommand, CanExecuteAutoEvaluateCommand);
                }
                return _autoEvaluateCommand;
            }
        }

        /// <summary>
        ///     Execution code of Auto Evaluate command
        /// </summary>
        private void ExecuteAutoEvaluateCommand(object arg)
        {
            // Executing the command does not change the stored setting itself. It only pushes the
            // current activate and auto-evaluate states to a freshly resolved agent.
            IEconomicAnalysisAgent eeAgent = UnityContainer.Resolve<IEconomicAnalysisAgent>();

            SynchronizeApplicationAndEconomicsEvaluationDashboard(eeAgent);
        }

        /// <summary>
        ///     Hit test for execution of "Auto Evaluate" command
        /// </summary>
        private bool CanExecuteAutoEvaluateCommand(object arg)
        {
            // Auto evaluate can run only while economics is activated. After that it also needs
            // every condition of the activate command: module installed, an open document and a
            // usable dashboard item.
            if (!ActivateEconomicsCommandIsChecked)
                return false;

            return CanExecuteActivateEconomicsCommand(arg);
        }

        /// <summary>
        /// Only bindings are told to re-read the check state. The getter then fetches the stored
        /// value again from the data provider.
        /// </summary>
        private void OnEconomicAutoEvaluateChangedEvent(EventArgs e)
        {
            OnPropertyChanged("AutoEvaluateCommandIsChecked");
        }

        /// <summary>
        ///     On RequestSaveDataShare event
        /// </summary>
        private void OnRequestSaveDataShareEvent(EventArgs args)
        {
            // The cache is purged only when both a document and its data share exist; otherwise
            // the event is ignored.
            if (_activeDocument != null && _activeDocument.AspenDataShare != null)
            {
                _activeDocument.AspenDataShare.PurgeCache();
            }
        }

        /// <summary>
        ///     On CostingStatus Updated event
        /// </summary>
        private void OnCostingStatusUpdatedEvent(EventArgs args)
        {
            // Calculate Total Module Cost string, and Evaluation Status 
            UpdateCostingStatusNew(true);
        }

        /// <summary>
        /// This icon and the sizing and evaluation icons are set by UpdateCostingStatusNew from the
        /// status code. Each setter raises PropertyChanged on every assignment, even when the value
        /// is unchanged.
        /// </summary>
        public ImageSource MappingIcon
        {
            get { return _mappingIcon; }
            set
            {
                _mappingIcon = value;
                OnPropertyChanged("MappingIcon");
            }
        }

        public ImageSource SizingIcon
        {
            get { return _sizingIcon; }
            set
            {
                _sizingIcon = value;
                OnPropertyChanged("SizingIcon");
            }
        }

        public ImageSource EvaluationIcon
        {
            get { return _evaluationIcon; }
            set
            {
                _evaluationIcon = value;
                OnPropertyChanged("EvaluationIcon");
            }
        }
        /// <summary>
        /// The agent is resolved from the container on first use and cached. Unlike
        /// SynchronizeApplicationAndEconomicsEvaluationDashboard's callers, later reads reuse this
        /// same instance.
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
        /// <summary>
        ///     Calculate Total Module Cost string
        /// </summary>
        public void UpdateCostingStatusNew(bool updateStatusText = true, bool isClosing = false)
        {
            // Nothing is refreshed in the properties-only environment or while the agent reports
            // that the analysis is being stopped mid-run. Commands, icons and status text then
            // keep their previous state.
            if (SystemEnvironment.IsAspenProperties || EconomicAnalysisAgent.IsStopEconomicAnalysisOnMidRun)
            {
                return;
            }

            // Each economics command re-evaluates its can-execute test. Commands not yet created
            // are skipped, because they will run the test when first built.
            if (_activateEconomicsCommand != null)
            {
                _activateEconomicsCommand.RaiseCanExecuteChanged();
            }
            if (_autoEvaluateCommand != null)
            {
                _autoEvaluateCommand.RaiseCanExecuteChanged();
            }
            if (_mapSimulationDataCommand != null)
            {
                _mapSimulationDataCommand.RaiseCanExecuteChanged();
            }
            if (_sizeSimulationDataCommand != null)
            {
                _sizeSimulationDataCommand.RaiseCanExecuteChanged();
            }
            if (_evaluateSimulationDataCommand != null)
            {
                _evaluateSimulationDataCommand.RaiseCanExecuteChanged();
            }
            if (_viewEquipmentSummaryCommand != null)
            {
                _viewEquipmentSummaryCommand.RaiseCanExecuteChanged();
            }
            if (_deleteScenarioCommand != null)
            {
                _deleteScenarioCommand.RaiseCanExecuteChanged();
            }
            if (_openInvestmentAnalysisCommand != null)
            {
                _openInvestmentAnalysisCommand.RaiseCanExecuteChanged();
            }
            if (_activateEconomicsCommand != null)
            {
                _activateEconomicsCommand.RaiseCanExecuteChanged();
            }

            // Bindings to both check states are told to refresh, because the status change may
            // also have changed the stored activate or auto-evaluate flags.
            OnPropertyChanged("ActivateEconomicsCommandIsChecked");
            OnPropertyChanged("AutoEvaluateCommandIsChecked");

            // Status value
            int status = 0;
            string xmlstring = null;
            string localizeXMLString = null;
            // The helper is null when no document is open or the document has no analysis helper,
            // for example after a scenario is deleted. In that case status stays 0 and the icons
            // are cleared at the end.
            var helper = _activeDocument == null ? null : _activeDocument.EconomicsAnalysisHelperNew;
            if (helper != null)
            {
                helper.GetStatus(out status, out xmlstring);
                if (updateStatusText)
                {
                    // With updateStatusText true, the localized text is shown as StatusText and
                    // also kept for the dashboard. With false, it is only kept for the dashboard.
                    StatusText = localizeXMLString = CostStringsFromIcarus.LocalizateCostString(xmlstring);
                }
                else
                {
                    localizeXMLString = CostStringsFromIcarus.LocalizateCostString(xmlstring);
                }

                // The status background is reset whenever a helper supplied a status, removing any
                // earlier highlight.
                StatusTextBackground = Brushes.Transparent;
            }

            // This switch handles form refreshing only: statuses 0, 6, 9 and 12 refresh the open
            // forms. Every other code leaves the forms as they are.
            if (_activeDocument != null)
            {
                switch (status)
                {
                    // Status 0 is reached both from a real status of 0 and when there is no helper
                    // but a document is open. In either case the forms are refreshed unless the
                    // window is closing.
                    case 0:
                        if (!isClosing)
                        {
                            _activeDocument.UpdateAllForms(); // Update all opened forms
                        }
                        break;

                    case 6: // SIM_NOT_RUN	6
                    case 9:	// SIM_ONLY	9
                    case 12: // COST_GEN	12											
                        if (!isClosing)
                        {
                            _activeDocument.UpdateAllForms(); // Update all opened forms
                        }

                        // Only the cost-generated status, with auto evaluate on and overlays
                        // enabled, redraws the overlays. For example, status 9 refreshes the forms
                        // but does not redraw overlays.
                        if (status == 12
                            && AutoEvaluateCommandIsChecked && IsOverlaysDisplayChecked)
                        {
                            // The redraw is queued on the dispatcher at Input priority, not run
                            // inline. It therefore runs after this method and the form updates
                            // above have returned.
                            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Input, new Action(() =>
                            {
                                DisplayOverlays(IsOverlaysDisplayChecked);
                            }));
                        }
                        break;
                }
            }

            // Every progress indicator that is currently waiting is stopped first. The switch
            // below then restarts only the stage whose icon becomes Wait, so at most that one
            // stage is shown as waiting.
            if (_ltMapping != null && _ltMapping.IsWaiting)
                _ltMapping.RaiseStopWaitingEvent();

            if (_ltSizing != null && _ltSizing.IsWaiting)
                _ltSizing.RaiseStopWaitingEvent();

            if (_ltEvaluation != null && _ltEvaluation.IsWaiting)
                _ltEvaluation.RaiseStopWaitingEvent();

            // Icons are derived only when a helper supplied a status. Otherwise the else branch at
            // the end clears all three.
            if (helper != null)
            {
                // Each status code maps to a fixed combination of the three stage icons. For
                // example, 8 (SIZED) shows mapping complete, sizing waiting and evaluation blank;
                // 10 (EVAL_ERR) shows mapping complete and both later stages in error.
                switch (status)
                {
                    // Statuses whose mapping icon is Wait (0, 2, 5 and 14) also start the mapping
                    // progress indicator, if it exists.
                    case 0: // NOT_OPEN
                        {
                            MappingIcon = ImageResources.Wait;
                            if (_ltMapping != null)
                                _ltMapping.RaiseWaitingEvent();
                            SizingIcon = null;
                            EvaluationIcon = null;
                        }
                        break;

                    case 1: // NO_COST
                        {
                            MappingIcon = null;
                            SizingIcon = null;
                            EvaluationIcon = null;
                        }
                        break;

                    case 2: // NO_MAP
                        {
                            MappingIcon = ImageResources.Wait;
                            if (_ltMapping != null)
                                _ltMapping.RaiseWaitingEvent();
                            SizingIcon = null;
                            EvaluationIcon = null;
                        }
                        break;

                    case 3: // MAP_RST_MODS
                        {
                            MappingIcon = ImageResources.StatusInputChanged16;
                            SizingIcon = null;
                            EvaluationIcon = null;
                        }
                        break;

                    case 4: // MAP_ERR
                        {
                            MappingIcon = ImageResources.StatusError16;
                            SizingIcon = ImageResources.StatusError16;
                            EvaluationIcon = ImageResources.StatusError16;
                        }
                        break;

                    case 5: // RST_ATTS
                        {
                            MappingIcon = ImageResources.Wait;
                            if (_ltMapping != null)
                                _ltMapping.RaiseWaitingEvent();
                            SizingIcon = null;
                            EvaluationIcon = null;
                        }
                        break;

                    case 6: // SIM_NOT_RUN
                        {
                            MappingIcon = ImageResources.StatusComplete16;
                            SizingIcon = ImageResources.StatusInputChanged16;
                            EvaluationIcon = null;
                        }
                        break;

                    case 7: // SIZ_ERR
                        {
                            MappingIcon = ImageResources.StatusError16;
                            SizingIcon = ImageResources.StatusError16;
                            EvaluationIcon = ImageResources.StatusError16;
                        }
                        break;

                    case 8: // SIZED
                        {
                            MappingIcon = ImageResources.StatusComplete16;
                            SizingIcon = ImageResources.Wait;
                            if (_ltSizing != null)
                                _ltSizing.RaiseWaitingEvent();
                            EvaluationIcon = null;
                        }
                        break;

                    case 9: // SIM_ONLY
                        {
                            MappingIcon = ImageResources.StatusComplete16;
                            SizingIcon = ImageResources.StatusComplete16;
                            EvaluationIcon = ImageResources.StatusInputChanged16;
                        }
                        break;

                    case 10: // EVAL_ERR
                        {
                            MappingIcon = ImageResources.StatusComplete16;
                            SizingIcon = ImageResources.StatusError16;
                            EvaluationIcon = ImageResources.StatusError16;
                        }
                        break;

                    case 11: // EVAL
                        {
                            MappingIcon = ImageResources.StatusComplete16;
                            SizingIcon = ImageResources.StatusComplete16;
                            EvaluationIcon = ImageResources.Wait;
                            if (_ltEvaluation != null)
                                _ltEvaluation.RaiseWaitingEvent();
                        }
                        break;

                    case 12: // COST_GEN
                        {
                            MappingIcon = ImageResources.StatusComplete16;
                            SizingIcon = ImageResources.StatusComplete16;
                            EvaluationIcon = ImageResources.StatusComplete16;
                        }
                        break;

                    case 13: // COST_ERR
                        {
                            MappingIcon = ImageResources.StatusComplete16;
                            SizingIcon = ImageResources.StatusComplete16;
                            EvaluationIcon = ImageResources.StatusError16;
                        }
                        break;

                    case 14: // MAP
                        {
                            MappingIcon = ImageResources.Wait;
                            if (_ltMapping != null)
                                _ltMapping.RaiseWaitingEvent();
                            SizingIcon = ImageResources.StatusInputChanged16;
                            EvaluationIcon = ImageResources.StatusInputChanged16;
                        }
                        break;

                    case 15: // SIZ
                        {
                            MappingIcon = ImageResources.StatusComplete16;
                            SizingIcon = ImageResources.StatusInputChanged16;
                            EvaluationIcon = ImageResources.StatusInputChanged16;
                        }
                        break;

                    case 16: // MAPERROR
                        {
                            MappingIcon = ImageResources.StatusError16;
                            SizingIcon = ImageResources.StatusInputChanged16;
                            EvaluationIcon = ImageResources.StatusInputChanged16;
                        }
                        break;

                    case 17: // REEVAL
                        {
                            MappingIcon = ImageResources.StatusInputChanged16;
                            SizingIcon = ImageResources.StatusInputChanged16;
                            EvaluationIcon = ImageResources.StatusInputChanged16;
                        }
                        break;

                    // An unlisted code leaves all three icons exactly as the previous call left
                    // them.
                    default:
                        break;
                }

                // Apply Dashboard Status update
                IEconomicAnalysisAgent eeAgent = UnityContainer.Resolve<IEconomicAnalysisAgent>();
                // This block runs only when a helper exists, which implies `_activeDocument` is
                // not null, so the document call below is reached only with a document.
                if (eeAgent != null)
                {
                    // During partial costing, StatusText is replaced whatever updateStatusText
                    // says. The status sent to the dashboard is also replaced with 1000 or 1001,
                    // which the switches above never see.
                    if (eeAgent.IsPartialFlowsheetCosting)
                    {
                        if (!eeAgent.IsPartialFlowsheetCostingCompleted)
                        {
                            StatusText = ApwnResources.EEDashboard_PartialCosting; // "The estimates shown are for modified units only. Ctrl+F5 to display totals."
                            status = 1000;
                        }
                        else
                        {
                            StatusText = ApwnResources.EEDashboard_PartialCostingCompleted; // "Estimation complete for modified units. Run Cost Estimation Profile to update totals."
                            status = 1001;
                        }
                    }

                    // The dashboard gets the running flag, the localized text kept before any
                    // partial-costing override, and the possibly replaced status code.
                    eeAgent.RefreshDashboard(_activeDocument.IsEconnomicsAnalysisStillRunningNew(), localizeXMLString, status);
                }
            }
            else
            {
                // With no helper, all three stage icons are cleared, so the dashboard shows no
                // stage state.
                MappingIcon = null;
                SizingIcon = null;
                EvaluationIcon = null;
            }
        }

        /// <summary>
        ///     On LoadBlockResults event
        /// </summary>
        private void OnLoadBlockResults(LoadBlockResultsEventArgs e)
        {
            if (_activeDocument != null)
            {
                // The block IDs from the event are passed on with a fixed second argument of 0.
                // Without an open document the event is ignored.
                _activeDocument.LoadBlockResultsNew(e.BlockIDs, 0);
            }
        }

        /// <summary>
        ///     Model summary command
        /// </summary>
        public ICommand ModelSummaryCommand
        {
            get
            {
                // Like the other command properties, the command is created on the first read and
                // reused afterwards.
                if (_modelSummaryCommand == null)
                {
                    _modelSummaryCommand = new DelegateCommand<object>(ExecuteModelSummaryCommand, CanExecuteModelSummaryCommand);
                }
                return _modelSummaryCommand;
            }
        }

        /// <summary>
        ///     Execution code of model summary command
        /// </summary>
        private void ExecuteModelSummaryCommand(object arg)
        {
            // The target key is two resource strings joined with a dot, the same dotted form as
            // the "Results Summary.Equipment" key matched in CloseEquipmentSummaryGrid.
            NavigateTo(NavigationGroupKeys.SimulationGroup,
                String.Format("{0}.{1}", ApwnResources.BrowserResultsSummary, ApwnResources.BrowserResultModelSummary));
        }

        /// <summary>
        ///     Hit test for execution of "model summary" command
        /// </summary>
        private bool CanExecuteModelSummaryCommand(object arg)
        {
            // This navigation command is always enabled, even with no document open.
            return true;
        }

        /// <summary>
        ///     Material price command
        /// </summary>
        public ICommand MaterialCostCommand
        {
            get
            {
                if (_materialCostCommand == null)
                {
                    _materialCostCommand = new DelegateCommand<object>(ExecuteMaterialCostCommand, CanExecuteMaterialCostCommand);
                }
                return _materialCostCommand;
            }
        }

        /// <summary>
        ///     Execution code of material price command
        /// </summary>
        private void ExecuteMaterialCostCommand(object arg)
        {
            // This uses the same two-part dotted key scheme, here under the setup node.
            NavigateTo(NavigationGroupKeys.SimulationGroup,
                String.Format("{0}.{1}", ApwnResources.BrowserSetup, ApwnResources.BrowserStreamPrice));
        }

        /// <summary>
        ///     Hit test for execution of "material price" command
        /// </summary>
        private bool CanExecuteMaterialCostCommand(object arg)
        {
            return true;
        }

        /// <summary>
        ///     process utilities command
        /// </summary>
        public ICommand ProcessUtilitiesCommand
        {
            get
            {
                if (_processUtilitiesCommand == null)
                {
                    _processUtilitiesCommand = new DelegateCommand<object>(ExecuteProcessUtilitiesCommand, CanExecuteProcessUtilitiesCommand);
                }
                return _processUtilitiesCommand;
            }
        }

        /// <summary>
        ///     Execution code of process utilities command
        /// </summary>
        private void ExecuteProcessUtilitiesCommand(object arg)
        {
            // This target is a single resource string with no dot, so it names a top-level browser
            // entry.
            NavigateTo(NavigationGroupKeys.SimulationGroup, ApwnResources.BrowserUtilities);
        }

        /// <summary>
        ///     Hit test for execution of "process utilities" command
        /// </summary>
        private bool CanExecuteProcessUtilitiesCommand(object arg)
        {
            return true;
        }

        /// <summary>
        ///     Cost options command
        /// </summary>
        public ICommand CostOptionsCommand
        {
            get
            {
                if (_costOptionsCommand == null)
                {
                    _costOptionsCommand = new DelegateCommand<object>(ExecuteCostOptionsCommand, CanExecuteCostOptionsCommand);
                }
                return _costOptionsCommand;
            }
        }

        /// <summary>
        ///     Execution code of cost options command
        /// </summary>
        private void ExecuteCostOptionsCommand(object arg)
        {
            NavigateTo(NavigationGroupKeys.SimulationGroup,
                String.Format("{0}.{1}", ApwnResources.BrowserSetup, ApwnResources.BrowserCostingOptions));
        }

        /// <summary>
        ///     Hit test for execution of "cost options" command
        /// </summary>
        private bool CanExecuteCostOptionsCommand(object arg)
        {
            return true;
        }

        /// <summary>
        ///     Map simulation command
        /// </summary>
        public ICommand MapSimulationDataCommand
        {
            get
            {
                if (_mapSimulationDataCommand == null)
                {
                    // Mapping, sizing, evaluation, equipment summary and delete scenario all ask
                    // the active document in their can-execute tests. UpdateCostingStatusNew
                    // re-queries them after each status change.
                    _mapSimulationDataCommand = new DelegateCommand<object>(ExecuteMapSimulationDataCommand, CanExecuteEconomicsMapCommand);
                }
                return _mapSimulationDataCommand;
            }
        }

        /// <summary>
        ///     Execution code of map simulation command
        /// </summary>
        private void ExecuteMapSimulationDataCommand(object arg)
        {
            // The execute handlers check for a document again, because a command can be invoked
            // directly without its can-execute test having run.
            if (_activeDocument != null)
            {
                _activeDocument.Map();
            }
        }

        /// <summary>
        ///     Hit test for execution of "map" command
        /// </summary>
        private bool CanExecuteEconomicsMapCommand(object arg)
        {
            if (_activeDocument == null)
            {
                return false;
            }
            return _activeDocument.CanMap();
        }

        /// <summary>
        ///     Size simulation command
        /// </summary>
        public ICommand SizeSimulationDataCommand
        {
            get
            {
                if (_sizeSimulationDataCommand == null)
                {
                    _sizeSimulationDataCommand = new DelegateCommand<object>(ExecuteSizeSimulationDataCommand, CanExecuteEconomicsSizeCommand);
                }
                return _sizeSimulationDataCommand;
            }
        }

        /// <summary>
        ///     Execution code of size simulation command
        /// </summary>
        private void ExecuteSizeSimulationDataCommand(object arg)
        {
            if (_activeDocument != null)
            {
                _activeDocument.Size();
            }
        }

        /// <summary>
        ///     Hit test for execution of "size" command
        /// </summary>
        private bool CanExecuteEconomicsSizeCommand(object arg)
        {
            if (_activeDocument == null)
            {
                return false;
            }
            return _activeDocument.CanSize();
        }

        /// <summary>
        ///     Evaluate simulation command
        /// </summary>
        public ICommand EvaluateSimulationDataCommand
        {
            get
            {
                if (_evaluateSimulationDataCommand == null)
                {
                    _evaluateSimulationDataCommand = new DelegateCommand<object>(ExecuteEvaluateSimulationDataCommand, CanExecuteEconomicsEvaluateCommand);
                }
                return _evaluateSimulationDataCommand;
            }
        }

        /// <summary>
        ///     Execution code of evaluate simulation command
        /// </summary>
        private void ExecuteEvaluateSimulationDataCommand(object arg)
        {
            if (_activeDocument != null)
            {
                // Evaluation can change whether investment analysis may be opened, so that command
                // re-queries its test at once instead of waiting for the next status update.
                _activeDocument.Evaluate();

                if (_openInvestmentAnalysisCommand != null)
                {
                    _openInvestmentAnalysisCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        ///     Hit test for execution of "evaluate" command
        /// </summary>
        private bool CanExecuteEconomicsEvaluateCommand(object arg)
        {
            if (_activeDocument == null)
            {
                return false;
            }
            return _activeDocument.CanEvaluate();
        }

        /// <summary>
        ///     Equipment Summary command
        /// </summary>
        public ICommand ViewEquipmentSummaryCommand
        {
            get
            {
                if (_viewEquipmentSummaryCommand == null)
                {
                    _viewEquipmentSummaryCommand = new DelegateCommand<object>(ExecuteViewEquipmentSummaryCommand, CanExecuteEconomicsViewEquipmentCommand);
                }
                return _viewEquipmentSummaryCommand;
            }
        }

        /// <summary>
        ///     Execution code of equipment summary command
        /// </summary>
        private void ExecuteViewEquipmentSummaryCommand(object arg)
        {
            NavigateTo(NavigationGroupKeys.SimulationGroup,
                String.Format("{0}.{1}", ApwnResources.BrowserResultsSummary, ApwnResources.BrowserEquipmentSummary));
        }

        /// <summary>
        ///     Hit test for execution of "view equipment summary" command
        /// </summary>
        private bool CanExecuteEconomicsViewEquipmentCommand(object arg)
        {
            if (_activeDocument == null)
            {
                return false;
            }
            return _activeDocument.CanViewEquipment();
        }

        /// <summary>
        ///     Open Investment analysis command
        /// </summary>
        public ICommand OpenInvestmentAnalysisCommand
        {
            get
            {
                if (_openInvestmentAnalysisCommand == null)
                {
                    // This command uses a different command type from the others. It is refreshed
                    // in the same places, both after evaluation and in UpdateCostingStatusNew.
                    _openInvestmentAnalysisCommand = new RelayActionCommand<object>(ExecuteOpenInvestmentAnalysis, CanExecuteOpenInvestmentAnalysisCommand);
                }
                return _openInvestmentAnalysisCommand;
            }
        }

        /// <summary>
        ///     Execution code of open investment analysis command
        /// </summary>
        private void ExecuteOpenInvestmentAnalysis(object arg)
        {
            if (_activeDocument != null)
            {
                _activeDocument.OpenInvestmentAnalysis();
            }
        }

        /// <summary>
        ///     Hit test for execution of "open investment analysis" command
        /// </summary>
        private bool CanExecuteOpenInvestmentAnalysisCommand(object arg)
        {
            if (_activeDocument == null)
            {
                return false;
            }
            return _activeDocument.CanOpenInvestmentAnalysis();
        }

        /// <summary>
        ///     Delete scenario command
        /// </summary>
        public ICommand DeleteScenarioCommand
        {
            get
            {
                if (_deleteScenarioCommand == null)
                {
                    _deleteScenarioCommand = new DelegateCommand<object>(ExecuteDeleteScenarioCommand, CanExecuteEconomicsDeleteScenarioCommand);
                }
                return _deleteScenarioCommand;
            }
        }

        /// <summary>
        ///     Execution code of delete scenario command
        /// </summary>
        private void ExecuteDeleteScenarioCommand(object arg)
        {
            if (_activeDocument == null)
            {
                return;
            }

            // All follow-up steps run only when the document returns 1 from DeleteScenario; any
            // other result leaves the window state untouched.
            if (_activeDocument.DeleteScenario() == 1)
            {
                // Deleting the scenario marks the case as unsaved.
                m_bHasBeenSaved = false;

                ActivateEconomicsCommandIsChecked = false;

                // The auto-evaluate flag is written only when it is set, which avoids a needless
                // write through the data provider.
                if (AutoEvaluateCommandIsChecked)
                {
                    AutoEvaluateCommandIsChecked = false;
                }
                // The helper is set to null before UpdateCostingStatusNew, which reads it back;
                // with no helper, that call takes the branch that clears the stage icons.
                _activeDocument.EconomicsAnalysisHelperNew = null;

                IEconomicAnalysisAgent eeAgent = UnityContainer.Resolve<IEconomicAnalysisAgent>();

                if (eeAgent != null)
                {
                    // The dashboard is closed first and then synchronized, so it receives the
                    // activate and auto-evaluate states just cleared above.
                    eeAgent.CloseDashboard();
                    SynchronizeApplicationAndEconomicsEvaluationDashboard(eeAgent);
                }

                // Both status refreshes run last, after the helper and check states are reset, so
                // commands and icons reflect the deleted scenario.
                UpdateCostingStatusNew();
                UpdateStatus();
            }
        }

        /// <summary>
        ///     Hit test for execution of "delete scenario" command
        /// </summary>
        private bool CanExecuteEconomicsDeleteScenarioCommand(object arg)
        {
            if (_activeDocument == null)
            {
                return false;
            }
            return _activeDocument.CanDeleteScenario();
        }

        /// <summary>
        ///      Send to Icarus command
        /// </summary>
        public ICommand SendToEconomicCommand
        {
            get
            {
                if (_sendToEconomicCommand == null)
                {
                    _sendToEconomicCommand = new ApwnCommand<object>(ExecuteSendToEconomicCommand, CanExecuteSendToEconomicCommand);
                }
                return _sendToEconomicCommand;
            }
        }

        /// <summary>
        ///     Hit test for execution of "send to icarus" command
        /// </summary>
        private bool CanExecuteSendToEconomicCommand(object arg)
        {
            // The command is enabled only when `bSendToEconomicCommand` is set, a document is
            // open, it has no analysis helper and no simulation is running. Only then is the
            // wrapper asked.
            bool isEnabled = false;
            if (bSendToEconomicCommand)
            {
                if (_activeDocument != null && _activeDocument.EconomicsAnalysisHelperNew == null && _activeDocument.IsSimNotRunning)
                {
                    // A new wrapper object is built on every can-execute query just to ask whether
                    // sending a report is allowed.
                    BelneLia.LanroVex.UnmanagedWrapper.EconomicAnalysisHelp tempEconomicAnalysisHelper = new BelneLia.LanroVex.UnmanagedWrapper.EconomicAnalysisHelp();

                    isEnabled = tempEconomicAnalysisHelper.SendAspenICARUSReportIsEnabled();
                }
            }

            return isEnabled;
        }

        /// <summary>
        ///     Execution code of send to icarus command
        /// </summary>
        private void ExecuteSendToEconomicCommand(object arg)
        {
            // This repeats the no-helper condition but not the simulation-running check, so a
            // direct invoke skips that part of the can-execute test.
            if (_activeDocument != null && _activeDocument.EconomicsAnalysisHelperNew == null)
            {
                BelneLia.LanroVex.UnmanagedWrapper.EconomicAnalysisHelp tempEconomicAnalysisHelper = new BelneLia.LanroVex.UnmanagedWrapper.EconomicAnalysisHelp();

                // The window's native handle is passed as a 64-bit integer. WindowInteropHelper
                // returns a zero handle if the window has no native window yet.
                IntPtr hWin = new WindowInteropHelper(this).Handle;
                Int64 lHwnd = hWin.ToInt64();

                // The report is sent for the active case's file name.
                tempEconomicAnalysisHelper.SendAspenICARUSReport(lHwnd, _activeDocument.Case.CaseFileName);
            }
        }

        /// <summary>
        ///     Display Settings command
        /// </summary>
        public ICommand DisplaySettingsCommand
        {
            get
            {
                if (_displaySettingsCommand == null)
                {
                    _displaySettingsCommand = new DelegateCommand<object>(ExecuteDisplaySettingsCommand, CanExecuteDisplaySettingsCommand);
                }
                return _displaySettingsCommand;
            }
        }

        /// <summary>
        ///     Execution code of display settings command
        /// </summary>
        private void ExecuteDisplaySettingsCommand(object arg)
        {
            // Open Economic Evaluation Overlay Dialog ...
            if (UnityContainer != null)
            {
                // The overlay service is resolved fresh for each dialog and also receives the
                // chosen setting after the dialog closes.
                IEconomicsOverlay economicsOverlay = UnityContainer.Resolve<IEconomicsOverlay>();

                if (economicsOverlay != null)
                {
                    // The dialog starts from the current overlay display flag and is owned by this
                    // window, so it stays in front of it while shown.
                    var EconomicOverlaySettingsDialog = new EconomicOverlaySettingsDialog(economicsOverlay, IsOverlaysDisplayChecked);

                    EconomicOverlaySettingsDialog.Owner = this;

                    // ShowDialog returns a nullable bool. Only an explicit true applies the
                    // result; cancel or closing the dialog returns false, which leaves the flag
                    // and overlays unchanged.
                    var result = EconomicOverlaySettingsDialog.ShowDialog();
                    if (result.HasValue && result.Value)
                    {
                        // The flag is stored before the overlays are redrawn, so the status-12
                        // redraw in UpdateCostingStatusNew later uses the same setting.
                        IsOverlaysDisplayChecked = EconomicOverlaySettingsDialog.IsDisplayChecked;

                        economicsOverlay.DisplayOverlays(IsOverlaysDisplayChecked);
                    }
                }
            }
        }

        /// <summary>
        ///     Hit test for execution of "display setting" command
        /// </summary>
        private bool CanExecuteDisplaySettingsCommand(object arg)
        {
            return true;
        }

        /// <summary>
        ///     Squareness icon
        /// </summary>
        public ImageSource SquarenessIcon
        {
            // Like the stage icons, both squareness setters raise PropertyChanged on every
            // assignment.
            get { return _squarenessIcon; }
            set
            {
                _squarenessIcon = value;
                OnPropertyChanged("SquarenessIcon");
            }
        }

        /// <summary>
        ///     Squareness visibility 
        /// </summary>
        public Visibility SquarenessVisibility
        {
            get { return _squarenessVisibility; }
            set
            {
                _squarenessVisibility = value;
                OnPropertyChanged("SquarenessVisibility");
            }
        }

        /// <summary>
        ///     Check result command
        /// </summary>
        public ICommand CheckResultCommand
        {
            get
            {
                if (_checkResultCommand == null)
                {
                    // The command shares HasActiveDocument as its can-execute test with the
                    // auto-evaluate getter. It is built with this window and a Ctrl+F8 key
                    // gesture.
                    _checkResultCommand = new ApwnCommand<object>(ExecuteCheckResult, HasActiveDocument,
                        this, new KeyGesture(Key.F8, ModifierKeys.Control));
                }
                return _checkResultCommand;
            }
        }
    }
}
