/*
 * Handles the shell window's close-down and exposes bindable commands and flags for dynamics
 * export, pressure checking, dynamic batch mode and economics activation. Each command is a
 * DelegateCommand created on first read of its property, and its can-execute check reads the
 * application's active document, the solver thread and static DynamcisHelper checks;
 * UpdateDynamicsButtons makes bound controls re-query those checks. The document is cached in
 * _activeDocument through ResolvedApwnDocument, and DynamcisHelp and SavedIcarusStatus reach
 * per-document state through that cache. Batch input mode is read and written through
 * CxsDataProvider at ACTIVATE_DYNAMIC_PATH_INPUT_MODE.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls; //required for Button
using System.IO;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Commands;
using Microsoft.Practices.Unity;
using BelneLia.Visualisation.CommonShell;

using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.MMControls;
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.UnmanagedWrapper;
using System.ComponentModel;
using System.Windows.Interop;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.ActivationDashboard.Infrastructure.Contracts;
using System.Collections.Generic;
using BelneLia.ColumnAnalysis.UserInterfaces.Message;
using Belnelia.ExchangerDesign.Infrastructure.Events;

namespace ValvoTec
{
    public partial class ValvoTecWindow : CommonShellWindow, IDialogManager, INotifyPropertyChanged
    #region sessioncommand
    {
        /// <summary>
        /// Runs the close-down in a guarded block so that base.OnClosed always runs. If the
        /// application then has no active document, it releases its wait, clears the instance
        /// handle and shuts down the WPF application.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            try
            {
                // The cause is set to ApwnGeneral before the clean-up steps and reset to Unknown
                // only after base.OnClosed, so code reached during the close sees the general
                // cause.
                FormClosingCauseHelper.UpdateClosingCause(FormClosingCause.ApwnGeneral);
                htmlHelpHelper_Closing();
                if (null != _activeDocument)
                {
                    // Temporary economics files are cleaned while the cached document is still
                    // reachable.
                    _activeDocument.CleanUpTempEconFileStuff();
                    if (null != _activeDocument.Case)
                    {
                        string info = Path.GetDirectoryName(_activeDocument.Case.CaseFilePath);
                    }
                }
                // Only the top-left corner is stored, and Save persists the settings.
                SystemEnvironment.ApplicationSettings.SavedWindowPosition = new Point(Left, Top);
                SystemEnvironment.ApplicationSettings.Save();

                // Each Unsubscribe removes a handler of this window from the shared aggregator, so
                // later publishes no longer call into a closed window.
                UnityContainer.Resolve<IEventAggregator>().GetEvent<CAExportEvent>().Unsubscribe(OnCAExportTo);

                UnityContainer.Resolve<IEventAggregator>().GetEvent<ModelLibraryUndoRedoEvent>().Unsubscribe(OnModelLibraryUndoRedoEvent);
                UnityContainer.Resolve<IEventAggregator>().GetEvent<FlowsheetControlUndoRedoEvent>().Unsubscribe(OnFlowsheetControlUndoRedoEvent);
                UnityContainer.Resolve<IEventAggregator>().GetEvent<StreamTablePrintEvent>().Unsubscribe(OnStreamTablePrintEvent);
                UnityContainer.Resolve<IEventAggregator>().GetEvent<ConsoleEvent>().Unsubscribe(OnConsoleEvent);
                UnityContainer.Resolve<IEventAggregator>().GetEvent<ContextMenuFindObjectEvent>().Unsubscribe(OnContextMenuFindObjectEvent);
                UnityContainer.Resolve<IEventAggregator>().GetEvent<ContextMenuFindObjectCanExecuteEvent>().Unsubscribe(OnContextMenuFindObjectCanExecuteEvent);


                // The aggregator is resolved once here and used for the remaining simulation,
                // regression and batch-container events.
                IEventAggregator eventAggregator = UnityContainer.Resolve<IEventAggregator>();
                eventAggregator.GetEvent<SimulationRunStartedEvent>().Unsubscribe(OnSimulationRunStartedEvent);
                eventAggregator.GetEvent<SimulationReinitializedEvent>().Unsubscribe(OnSimulationReinitializedEvent);
                eventAggregator.GetEvent<SimulationIntegrationStepEvent>().Unsubscribe(OnSimulationIntegrationStepEvent);
                eventAggregator.GetEvent<SimulationRunCompletedEvent>().Unsubscribe(OnSimulationRunCompletedEvent);
                eventAggregator.GetEvent<SimulationRunFailedEvent>().Unsubscribe(OnSimulationRunFailedEvent);
                eventAggregator.GetEvent<BatchSepFlowSheetPauseButtonClickedEvent>().Unsubscribe(OnPauseButtonClickedEvent);
                eventAggregator.GetEvent<CopyPureComponentParametersEvent>().Unsubscribe(OnCopyPureComponentParametersEvent);
                eventAggregator.GetEvent<CopyPureScalarParametersEvent>().Unsubscribe(OnCopyPureScalarParametersEvent);
                eventAggregator.GetEvent<RegressionUpdataParametersEvent>().Unsubscribe(OnRegressionUpdataParametersEvent);
                eventAggregator.GetEvent<RunRegressionEvent>().Unsubscribe(OnRunRegressionEvent);
                eventAggregator.GetEvent<GetIsBatchContainerEvent>().Unsubscribe(OnGetIsBatchContainerEvent);
                eventAggregator.GetEvent<GetIsInBatchContainerEvent>().Unsubscribe(OnGetIsInBatchContainerEvent);
            }
            catch (Exception ex)
            {
                // Any exception is logged and swallowed so that closing goes on. Unsubscribes
                // after the failing step are not done.
                ExceptionHelper.Log(ex, UnityContainer, SystemEnvironment.ApplicationName, "HysysShell.OnClosed");
            }
            base.OnClosed(e);
            FormClosingCauseHelper.UpdateClosingCause(FormClosingCause.Unknown);

            // Shutdown happens only when Application is an ApwnApplication and it reports no
            // active document; otherwise the process keeps running after this window closes.
            ApwnApplication app = base.Application as ApwnApplication;
            if (null != app && null == app.ActiveDocument)
            {
                try
                {
                    // ReleaseWait and SetInstance(IntPtr.Zero) have their own try, so a failure in
                    // either is logged and Shutdown is still called.
                    app.ReleaseWait();
                    SetInstance(IntPtr.Zero);
                }
                catch (Exception ex)
                {
                    ExceptionHelper.Log(ex, UnityContainer, SystemEnvironment.ApplicationName, "HysysShell.OnClosed after base.OnClose");
                }
                System.Windows.Application.Current.Shutdown();
            }
        }
        #endregion
        /// <summary>
        /// True only when Application is an ApwnApplication that is not closing a document and has
        /// an active document. The argument is ignored and exists only to fit the can-execute
        /// signature.
        /// </summary>
        private bool HasActiveDocument(object arg = null)
        {
            ApwnApplication app = base.Application as ApwnApplication;
            return (null != app && !app.documentClosing && null != app.ActiveDocument);
        }

        /// <summary>
        /// Inverts the document's IsSimNotRunning flag. It casts without a null check, so it
        /// requires an active ApwnDocument.
        /// </summary>
        private bool IsSimRunning()
        {
            return !(((ApwnApplication)base.Application).ActiveDocument as ApwnDocument).IsSimNotRunning;
        }

        /// <summary>
        /// Commands are null until their property getter is first read, so only the ones already
        /// created are asked to re-query can-execute. PropertyChanged is then raised for the three
        /// bound flags, so checkboxes and export items refresh too.
        /// </summary>
        public void UpdateDynamicsButtons()
        {
            if (null != _activateDynamicsCommand)
                _activateDynamicsCommand.RaiseCanExecuteChanged();
            if (null != _sendToFlowDrivenCommand)
                _sendToFlowDrivenCommand.RaiseCanExecuteChanged();
            if (null != _updateFlowDrivenCommand)
                _updateFlowDrivenCommand.RaiseCanExecuteChanged();
            if (null != _sendToPressureDrivenCommand)
                _sendToPressureDrivenCommand.RaiseCanExecuteChanged();
            if (null != _updatePressureDrivenCommand)
                _updatePressureDrivenCommand.RaiseCanExecuteChanged();
            if (null != _pressureCheckerCommand)
                _pressureCheckerCommand.RaiseCanExecuteChanged();
            if (null != _pureAnalysisCommand)
                _pureAnalysisCommand.RaiseCanExecuteChanged();
            if (null != _binaryAnalysisCommand)
                _binaryAnalysisCommand.RaiseCanExecuteChanged();
            if (null != _mixtureAnalysisCommand)
                _mixtureAnalysisCommand.RaiseCanExecuteChanged();
            if (null != _solubilityAnalysisCommand)
                _solubilityAnalysisCommand.RaiseCanExecuteChanged();
            if (null != _tenaryMapsCommand)
                _tenaryMapsCommand.RaiseCanExecuteChanged();
            if (null != _conceptTenaryCommand)
                _conceptTenaryCommand.RaiseCanExecuteChanged();
            if (null != _analysisAzeotropeCommand)
                _analysisAzeotropeCommand.RaiseCanExecuteChanged();

            OnPropertyChanged("ActivateDynamicsIsChecked");
            OnPropertyChanged("Export_Dynamics_Flow_IsEnabled");
            OnPropertyChanged("Export_Dynamics_P_IsEnabled");
        }

        /// <summary>
        /// Forwards to the helper stored on the resolved document. The getter returns null and the
        /// setter does nothing when no document can be resolved.
        /// </summary>
        private DynamcisHelper DynamcisHelp
        {
            get
            {
                DynamcisHelper result = null;
                ApwnDocument doc = ResolvedApwnDocument;
                if (null != doc)
                    result = doc.AspenDynamicsHelper;
                return result;
            }
            set
            {
                ApwnDocument doc = ResolvedApwnDocument;
                if (null != doc)
                    doc.AspenDynamicsHelper = value;
            }
        }
        #region ActivateDynamics
        /// <summary>
        /// Batch-gets the "value" attribute at the input-mode path and converts it to a string,
        /// which is compared with the two batch-mode constants by the toggle and the checked flag.
        /// </summary>
        private string ActivateDynamicCurrentBatchInputMode
        {
            get
            {               
                return CxsConverter.ValueToString(UnityContainer.Resolve<CxsDataProvider>().BatchGet(ACTIVATE_DYNAMIC_PATH_INPUT_MODE, "value", null));
            }
        }

        /// <summary>
        /// Built on first read and reused, which keeps one instance for UpdateDynamicsButtons to
        /// refresh.
        /// </summary>
        public ICommand ActivateDynamicsCommand
        {
            get
            {
                if (null == _activateDynamicsCommand)
                    _activateDynamicsCommand = new DelegateCommand<object>(ExecuteActivateDynamics, ActivateDynamicsIsEnabled);

                return _activateDynamicsCommand;
            }

        }
        /// <summary>
        /// Besides answering, this raises ActivateDynamicsIsChecked. If the active flowsheet is not
        /// continuous, it writes steady-state mode through ToggleDynamics and disables the command.
        /// With no ApwnDocument, or a continuous flowsheet, the result is HasActiveDocument.
        /// </summary>
        private bool ActivateDynamicsIsEnabled(object arg)
        {
            OnPropertyChanged("ActivateDynamicsIsChecked");
            ApwnDocument doc = ((ApwnApplication)base.Application).ActiveDocument as ApwnDocument;
            if (null != doc)
            {
                bool isContinuous = doc.IsCurrentFlowsheetContinuous;
                if (!isContinuous)
                {
                    ToggleDynamics(ACTIVATE_DYNAMIC_BATCH_MODE_STEADY_STATE);
                    return isContinuous;
                }
            }
            return HasActiveDocument(arg);
        }
        /// <summary>
        /// Flips the mode: a current value equal to steady state becomes dynamic, and any other
        /// non-empty value becomes steady state. A null or empty current value leaves everything
        /// unchanged.
        /// </summary>
        private void ExecuteActivateDynamics(object arg)
        {
            string curVal = ActivateDynamicCurrentBatchInputMode;
            if (!string.IsNullOrEmpty(curVal))
            {
                string exportVal = ACTIVATE_DYNAMIC_BATCH_MODE_STEADY_STATE;
                if (curVal.Equals(ACTIVATE_DYNAMIC_BATCH_MODE_STEADY_STATE))
                    exportVal = ACTIVATE_DYNAMIC_BATCH_MODE_DYNAMIC;
                ToggleDynamics(exportVal);
            }
        }
        /// <summary>
        /// Writes the new mode in a single batch request, refreshes every form of the active
        /// document, and then notifies the checked flag. It requires an active ApwnDocument.
        /// </summary>
        public void ToggleDynamics(string newVal)
        {
            CxsDataProvider cxsDataProvider = UnityContainer.Resolve<CxsDataProvider>();
            CxsBatchRequestData requestData = new CxsBatchRequestData();
            requestData.AddRequest(ACTIVATE_DYNAMIC_PATH_INPUT_MODE, "value", null, newVal);
            cxsDataProvider.BatchSet(requestData);
            (((ApwnApplication)Application).ActiveDocument as ApwnDocument).UpdateAllForms(new UpdateAllEventArgs(), null);
            OnPropertyChanged("ActivateDynamicsIsChecked");
        }
        public void ActivateDynamicsIsCheckedPropertyChanged()
        {
            OnPropertyChanged("ActivateDynamicsIsChecked");
        }
        /// <summary>
        /// True only with an active document whose mode equals the dynamic constant; an empty value
        /// or any other value gives false.
        /// </summary>
        public bool ActivateDynamicsIsChecked
        {
            get
            {
                bool result = false;
                if (HasActiveDocument(null))
                {
                    string curVal = ActivateDynamicCurrentBatchInputMode;
                    if (!string.IsNullOrEmpty(curVal))
                    {
                        result = curVal.Equals(ACTIVATE_DYNAMIC_BATCH_MODE_DYNAMIC);
                    }
                }
                return result;
            }
        }
        #endregion
        #region SendToFlowDriven
        public ICommand SendToFlowDrivenCommand
        {
            get
            {
                if (null == _sendToFlowDrivenCommand)
                    _sendToFlowDrivenCommand = new DelegateCommand<object>(ExecuteSendToFlowDriven, SendToFlowDrivenIsEnabled);

                return _sendToFlowDrivenCommand;
            }

        }
        /// <summary>
        /// Enabled only when a document is active, the solver thread is idle, and the static export
        /// check returns non-zero. UpdateFlowDriven and both pressure-driven commands reuse this
        /// same test.
        /// </summary>
        private bool SendToFlowDrivenIsEnabled(object arg)
        {
            bool enable = HasActiveDocument(arg);
            if (enable)
            {
                enable = !MmgSor.SolverThreadIsActive();
                if (enable)
                    enable = (DynamcisHelper.CanExportDynamicsFlowDriven() != 0);
            }
            return enable;
        }
        /// <summary>
        /// Gives the document a helper if it has none, then exports the flow-driven model for the
        /// case's full file path.
        /// </summary>
        private void ExecuteSendToFlowDriven(object arg)
        {
            if (null == DynamcisHelp)
                DynamcisHelp = new DynamcisHelper();
            string filepath = (base.Application as ApwnApplication).ActiveDocument.Case.CaseFullFilePath;
            DynamcisHelp.ExportDynamicsFlowDriven(filepath);
        }
        #endregion
        #region UpdateFlowDriven
        public ICommand UpdateFlowDrivenCommand
        {
            get
            {
                if (null == _updateFlowDrivenCommand)
                    _updateFlowDrivenCommand = new DelegateCommand<object>(ExecuteUpdateFlowDriven, UpdateFlowDrivenIsEnabled);

                return _updateFlowDrivenCommand;
            }
        }
        /// <summary>
        /// Shares the flow-driven enable rule, so update is possible exactly when send is.
        /// </summary>
        private bool UpdateFlowDrivenIsEnabled(object arg)
        {
            return SendToFlowDrivenIsEnabled(arg);
        }
        /// <summary>
        /// Uses the same helper-creation step as the send command, then updates the flow-driven
        /// export for the case file.
        /// </summary>
        private void ExecuteUpdateFlowDriven(object arg)
        {
            if (null == DynamcisHelp)
                DynamcisHelp = new DynamcisHelper();
            string filepath = (base.Application as ApwnApplication).ActiveDocument.Case.CaseFullFilePath;
            DynamcisHelp.UpdateDynamicsFlowDriven(filepath);
        }
        #endregion
        #region SendToPressureDriven
        public ICommand SendToPressureDrivenCommand
        {
            get
            {
                if (null == _sendToPressureDrivenCommand)
                    _sendToPressureDrivenCommand = new DelegateCommand<object>(ExecuteSendToPressureDriven, SendToPressureDrivenIsEnabled);

                return _sendToPressureDrivenCommand;
            }

        }
        /// <summary>
        /// Pressure-driven export follows the same enable rule as flow-driven export.
        /// </summary>
        private bool SendToPressureDrivenIsEnabled(object arg)
        {
            return SendToFlowDrivenIsEnabled(arg);
        }
        /// <summary>
        /// Same flow as the flow-driven export, calling the pressure-driven export on the
        /// document's helper.
        /// </summary>
        private void ExecuteSendToPressureDriven(object arg)
        {
            if (null == DynamcisHelp)
                DynamcisHelp = new DynamcisHelper();
            string filepath = (base.Application as ApwnApplication).ActiveDocument.Case.CaseFullFilePath;
            DynamcisHelp.ExportDynamicsPressureDriven(filepath);
        }
        #endregion
        #region UpdatePressureDriven
        public ICommand UpdatePressureDrivenCommand
        {
            get
            {
                if (null == _updatePressureDrivenCommand)
                    _updatePressureDrivenCommand = new DelegateCommand<object>(ExecuteUpdatePressureDriven, UpdatePressureDrivenIsEnabled);

                return _updatePressureDrivenCommand;
            }
        }
        /// <summary>
        /// Shares the flow-driven enable rule.
        /// </summary>
        private bool UpdatePressureDrivenIsEnabled(object arg)
        {
            return SendToFlowDrivenIsEnabled(arg);
        }
        /// <summary>
        /// Ensures the helper exists, then updates the pressure-driven export for the case file.
        /// </summary>
        private void ExecuteUpdatePressureDriven(object arg)
        {
            if (null == DynamcisHelp)
                DynamcisHelp = new DynamcisHelper();
            string filepath = (base.Application as ApwnApplication).ActiveDocument.Case.CaseFullFilePath;
            DynamcisHelp.UpdateDynamicsPressureDriven(filepath);
        }
        #endregion
        #region PressureChecker
        public ICommand PressureCheckerCommand
        {
            get
            {
                if (null == _pressureCheckerCommand)
                    _pressureCheckerCommand = new DelegateCommand<object>(ExecutePressureChecker, PressureCheckerIsEnabled);

                return _pressureCheckerCommand;
            }
        }
        /// <summary>
        /// Unlike the export commands, this does not check the solver thread; it needs only an
        /// active document and a non-zero result from the static check.
        /// </summary>
        private bool PressureCheckerIsEnabled(object arg)
        {
            bool enable = HasActiveDocument(arg);
            if (enable)
                enable = (DynamcisHelper.CanRunPressureChecker() != 0);
            return enable;
        }
        /// <summary>
        /// Ensures the document has a helper, then calls the type-level RunPressureChecker.
        /// </summary>
        private void ExecutePressureChecker(object arg)
        {
            if (null == DynamcisHelp)
                DynamcisHelp = new DynamcisHelper();
            DynamcisHelper.RunPressureChecker();
        }
        #endregion

        #region PropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Names passed here must match the bound property names exactly; otherwise bindings do not
        /// refresh.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            // NOTE make sure to use correct field name referenced in the ViewModel
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        /// <summary>
        /// Plain access to the cached document. Setting it replaces the cache that
        /// ResolvedApwnDocument fills.
        /// </summary>
        public ApwnDocument ShellActiveDocument
        {
            get
            {
                return _activeDocument;
            }
            set
            {
                _activeDocument = value;
            }
        }

        /// <summary>
        /// Fills the cache from the application's active document only while the cache is null.
        /// Once set, it keeps returning that document even if the application's active document
        /// changes, until ShellActiveDocument is reassigned.
        /// </summary>
        private ApwnDocument ResolvedApwnDocument
        {
            get
            {
                if (null == _activeDocument)
                {
                    ApwnApplication app = base.Application as ApwnApplication;
                    if (null != app && null != app.ActiveDocument)
                        ShellActiveDocument = app.ActiveDocument as ApwnDocument;
                }
                return this.ShellActiveDocument;
            }
        }

        /// <summary>
        /// Reads or writes the saved status on the resolved document. Without a document, the
        /// getter returns 0 and the setter does nothing.
        /// </summary>
        private int SavedIcarusStatus
        {
            get
            {
                int result = 0;
                ApwnDocument doc = ResolvedApwnDocument;
                if (null != doc)
                    result = doc.savedIcaursStatus;
                return result;
            }
            set
            {
                ApwnDocument doc = ResolvedApwnDocument;
                if (null != doc)
                    doc.savedIcaursStatus = value;
            }
        }

        /// <summary>
        /// False when IsAspenProperties is set or no document is active. Otherwise the first read
        /// fetches and caches the status, and later reads return the cache: a converted value of 1
        /// gives true, while 0, any other number or null gives false.
        /// </summary>
        public bool ActivateEconomicsCommandIsChecked
        {
            get
            {
                if (!SystemEnvironment.IsAspenProperties && HasActiveDocument(null))
                {
                    if (null == _activateEconomicsCommandIsChecked)
                    {
                        CxsDataProvider dataProvider = UnityContainer.Resolve<CxsDataProvider>();
                        int? activeStatus = CxsConverter.ValueToInt32(EconomicAnalysisHelp.GetEcnomicActiveStatus());
                        _activateEconomicsCommandIsChecked = (1 == activeStatus.GetValueOrDefault(0));
                    }
                    return (bool)_activateEconomicsCommandIsChecked;
                }
                else
                    return false;
            }
            // Writes 1 or 0, then updates the cache and notifies. If a CxsException is thrown, the
            // cache and the notification are skipped, so the getter keeps returning the previous
            // value.
            set
            {
                try
                {
                    CxsDataProvider dataProvider = UnityContainer.Resolve<CxsDataProvider>();
                    EconomicAnalysisHelp.SetEcnomicActiveStatus(value ? 1 : 0);
                    _activateEconomicsCommandIsChecked = value;
                    OnPropertyChanged("ActivateEconomicsCommandIsChecked");
                }
                catch (CxsException)
                {
                    //ignore we are reset to false
                }
            }
        }

        public ICommand ActivateEconomicsCommand
        {
            get
            {
                if (null == _activateEconomicsCommand)
                    _activateEconomicsCommand = new DelegateCommand<object>(ExecuteActivateEconomicsCommand, CanExecuteActivateEconomicsCommand);

                return _activateEconomicsCommand;
            }
        }

        /// <summary>
        /// Does nothing without a cached document. The flag is read before any change. If it is
        /// true and ActivateEconomicsNew(false) fails, the flag is set false and the method returns
        /// without the final dashboard sync. If it is false, any connected scenario is closed and
        /// economics state is torn down.
        /// </summary>
        private void ExecuteActivateEconomicsCommand(object arg)
        {
            if (null ==ShellActiveDocument)
            {
                return;
            }
            bool wasActive = ActivateEconomicsCommandIsChecked;

            IEconomicAnalysisAgent dashboard = UnityContainer.Resolve<IEconomicAnalysisAgent>();
            // The dashboard is synchronized before the change and again at the end; clearing
            // m_bHasBeenSaved marks the session as changed.
            SynchronizeApplicationAndEconomicsEvaluationDashboard(dashboard);
            m_bHasBeenSaved = false;
            if (wasActive)
            {
                if (!ShellActiveDocument.ActivateEconomicsNew(false))
                {
                    ActivateEconomicsCommandIsChecked = false;
                    return;
                }
            }
            else
            {
                EconomicAnalysisHelp h = ShellActiveDocument.EconomicsAnalysisHelperNew;
                // Only a connected helper's scenario is closed. Temporary economics files are
                // saved and the equipment summary grid is closed first, and any message returned
                // by CloseScenario is shown to the user.
                if ((null != h) && h.IsConnected())
                {
                    ShellActiveDocument.SaveTempEconFiles();
                    CloseEquipmentSummaryGrid();
                    string msg = h.CloseScenario();
                    if (null != msg)
                        MMMessageBox.Show(this, msg, MMVersionHelper.MVGetI18nProductNameM(), MMMessageBoxButton.OK, MMMessageBoxImage.None, false, 1, "apwn.chm", -1);
                }
                // The document's helper is cleared whether or not it was connected.
                if (null != _activeDocument.EconomicsAnalysisHelperNew)
                {
                    (_activeDocument).EconomicsAnalysisHelperNew = null;
                }
                // Auto-evaluate is switched off along with economics.
                if (this.AutoEvaluateCommandIsChecked)
                {
                    this.AutoEvaluateCommandIsChecked = false;
                }
                if (null != dashboard)
                {
                    dashboard.CloseDashboard();
                }
                // Costing status and the general status are refreshed after the dashboard has
                // closed.
                UpdateCostingStatusNew(true, false);
                UpdateStatus();
            }
            SynchronizeApplicationAndEconomicsEvaluationDashboard(dashboard);
        }
    }
}
