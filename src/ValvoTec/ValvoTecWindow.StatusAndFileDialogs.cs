/*
 * Keeps the window's status text and background in step with two watched values of Top.appmodelV8,
 * the status text and the status code, and reacts to certain status transitions by marking
 * economic analysis input as changed, refreshing run commands and clearing the document's
 * run-complete flag. The watch and its data provider are created lazily by the first UpdateStatus
 * call that finds an active document. Every later change of either watched value re-enters
 * UpdateStatus through the watch's ValuesChanged handler. UpdateBatchStatus and
 * CheckStatusMannually only act on the watch once it exists. The rest of the file converts
 * message-box request events into MMMessageBox calls, translating between WPF and MM enums or
 * validated raw integers, and provides lazily cached commands and routed handlers for folder
 * browsing, test dialogs, Save As, New, Open and the TDE screen.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;
using System.Windows.Threading;

using Microsoft.Practices.Unity;
using Microsoft.Win32;

using ApmsM = BelneLia.LanroVex.Modules.ApwnApplication;
using ValvoTec.Infrastructure;
using BelneLia.LanroVex.AddInContracts;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.LanroVex.MMControls.Scripting;
using BelneLia.LanroVex.MMDialogs;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.Modules.ApwnSimulation;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.Visualisation.CommonShell;
using BelneLia.Visualisation.CommonShell.Infrastructure;

using BelneLia.Visualisation.Controls.Support.Commands;

using BelneLia.ActivationDashboard.Infrastructure.Contracts;
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;

using BelneLia.CommonShell.Controls;
using BelneLia.CommonShell.Controls.Startup;
using Infragistics.Windows.Ribbon;

using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Commands;

using System.Windows.Input;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.MMForms;
using BelneLia.AspenCxs.CxsViewModel.CompositeEvents;

namespace ValvoTec
{
    /// <summary>
    /// Interaction logic for ValvoTecWindow.xaml
    /// </summary>
    public partial class ValvoTecWindow : CommonShellWindow, IDialogManager, INotifyPropertyChanged
    {
        #region Status update

        /// <summary>
        /// Recomputes StatusText and StatusTextBackground from the watch. The optional hint is only
        /// checked for the value 109, which forces the input-changed handling below even when the
        /// status text has not just changed.
        /// </summary>
        internal void UpdateStatus(int? hint = null)
        {
            ApmsM.ApwnApplication apwnApplication1 = this.Application as ApmsM.ApwnApplication;
            // A null _IsReady shows the licence-wait text and returns before the watch is created,
            // so nothing else happens until a later call finds the application ready.
            if (apwnApplication1 != null && apwnApplication1._IsReady == null)
            {
                StatusText = ApwnResources.WaitingForLicense;
                return;
            }

            // One-time setup, guarded by _appModelWatch being null. The first call that has an
            // active document subscribes to UpdateDisplayEvent and watches status and then
            // status_code. That order matters because Values[0] is read as text and Values[1] as
            // the code further down.
            if (_appModelWatch == null && HasActiveDocument(null))
            {
                EventAggregator.GetEvent<UpdateDisplayEvent>().Subscribe(OnUpdateDisplayEvent);
                _provider = UnityContainer.Resolve<CxsDataProvider>();
                _appModelWatch = _provider.CreateWatch();
                _appModelWatch.AddWatch("Top.appmodelV8", "status");
                _appModelWatch.AddWatch("Top.appmodelV8", "status_code");
                // The handler calls back into UpdateStatus, so each change of either watched value
                // re-runs this whole method.
                _appModelWatch.ValuesChanged += _appModelWatch_ValuesChanged;
            }

            ApmsM.ApwnApplication apwnApplication = this.Application as ApmsM.ApwnApplication;
            // Only the first main window drives the status. Its active document is what the later
            // run-state checks use. When its analysis pane hosts an ApwnDocumentControl, the
            // status is left untouched.
            if (apwnApplication.MainWindows.Count == 0)
                return;
            ValvoTecWindow mainWindow = apwnApplication.MainWindows[0] as ValvoTecWindow;
            ContentControl screenContentControl = mainWindow.FindNamedPaneScreen(ScreenFactoryKeys.AnalysisScreenFactory);
            if (screenContentControl is BelneLia.LanroVex.Infrastructure.ApwnDocumentControl)
                return;
            string strStatusText = "";
            Brush strStatusTextBackground = System.Windows.Media.Brushes.Transparent;
            // With no watch the text stays empty and the background transparent. With a
            // one-element Values array the text is set but the background stays transparent. A
            // null code becomes -1 before the brush lookup.
            if (_appModelWatch != null)
            {
                object[] objectStatustext = _appModelWatch.Values;
                if (objectStatustext != null && objectStatustext.Length >= 1)
                    strStatusText = CxsConverter.ValueToString(objectStatustext[0]);
                if (objectStatustext != null && objectStatustext.Length >= 2)
                {
                    int? statusCode = CxsConverter.ValueToInt32(objectStatustext[1]);
                    strStatusTextBackground = SimulationStatusViewBuilder.GetBrush(statusCode.GetValueOrDefault(-1));
                }
            }

            // These localized strings are compared with the watched text by exact Equals, except
            // the results-available one, which is also matched by prefix further down.
            string sINWarning = SimulationStatus.REQUIRED_INPUT_INCOMPLETE.Localized;
            string sPRWarning = SimulationStatus.REQUIRED_PROPERTIES_INPUT_COMPLETE.Localized;
            string sResWarning = SimulationStatus.RESULTS_AVAILABLE.Localized;
            string sResWarning2 = SimulationStatus.RESULTS_AVAILABLE_WITH_WARNINGS.Localized;
            string sResWarning3 = SimulationStatus.RESULTS_AVAILABLE_WITH_ERRORS.Localized;
            string sInChanged = SimulationStatus.INPUT_CHANGED.Localized;
            //Because of a possible race condition (EA started prior to system being ready)
            //force this call regardless and the call will be ignored if EA is not set.
            if (strStatusText.Equals(sInChanged) && (!SystemEnvironment.IsAspenProperties) && this._activeDocument != null && this._activeDocument.ActiveMode == ProblemModes.SIMULATIONMODE && this.UnityContainer != null)
            {
                // The agent is resolved on every call where the status equals input-changed in
                // simulation mode. It is not tied to a transition, so the dashboard gets
                // SimChanged on each update for as long as that status holds.
                IEnergyAnalysisAgent energyDashboard = UnityContainer.Resolve<IEnergyAnalysisAgent>();
                if (energyDashboard != null)
                {
                    energyDashboard.UpdateDashboardStatus(new UpdateDashboardStatusArgs()
                    {
                        Mode = BelneLia.ActivationDashboard.Infrastructure.Controls.StatusControlDisplayMode.SimChanged,
                        Hint = "SimChanged"
                    });
                }
            }
            // The comparison with this.StatusText sees the value from the previous call, because
            // the new text is assigned only at the end. This branch therefore fires only on a
            // transition into input-changed, or when hint is 109. On the very first call
            // StatusText is null, so there is no transition.
            if ((hint.HasValue && hint == 109) || (strStatusText.Equals(sInChanged) && this.StatusText != null && !this.StatusText.Equals(sInChanged)))
            {
                // SuppressEAHelperInputChanged lets the document block this handling. It also
                // applies only outside the properties-only environment and only in simulation
                // mode.
                if (!SystemEnvironment.IsAspenProperties && this._activeDocument != null && !this._activeDocument.SuppressEAHelperInputChanged && this._activeDocument.ActiveMode == ProblemModes.SIMULATIONMODE)
                {
                    EconomicAnalysisHelp econHelp = _activeDocument.EconomicsAnalysisHelperNew;
                    // When the helper exists it is marked input-changed and the
                    // investment-analysis command re-queries CanExecute. Otherwise the static
                    // SetGRStatus(17) is used. UpdateCostingStatusNew(true, false) runs in both
                    // cases.
                    if (econHelp != null)
                    {
                        econHelp.SetInputChanged();
                        if (_openInvestmentAnalysisCommand != null)
                        {
                            _openInvestmentAnalysisCommand.RaiseCanExecuteChanged();
                        }
                    }
                    else
                    {
                        EconomicAnalysisHelp.SetGRStatus(17);
                    }
                    UpdateCostingStatusNew(true, false);
                }
            }
            // Run commands are refreshed only when entering either incomplete-input status from a
            // different previous status, not on every update that repeats it.
            if ((strStatusText.Equals(sINWarning) && (this.StatusText != null) && (!this.StatusText.Equals(sINWarning))) ||
                (strStatusText.Equals(sPRWarning) && (this.StatusText != null) && (!this.StatusText.Equals(sPRWarning))))
            {
                this.SimulationCommands.RefreshRunCommands();
            }

            // This check is an exact match. Any other text, including results-available text with
            // extra characters, clears bRunComplete on the main window's active document.
            if (!strStatusText.Equals(sResWarning))
                if (mainWindow != null)
                {
                    ApmsM.ApwnDocument activeDocument = mainWindow._activeDocument;
                    if (activeDocument != null)
                    {
                        activeDocument.bRunComplete = false;
                    }
                }

            // While the solver reports State_Running, status _1910 is replaced by the _1924
            // resource text.
            if (strStatusText.Equals(BelneLia.LanroVex.Localization.SorResources._1910) && mainWindow != null)
            {
                ApmsM.ApwnDocument activeDocument = mainWindow._activeDocument;
                if (activeDocument != null && activeDocument.Case.Solver.RunState == CxsSolverRunState.State_Running)
                    strStatusText = string.Format(BelneLia.LanroVex.Localization.SorResources._1924);
            }

            // The results-available family is overridden only while some object is solving in
            // simulation mode. For example, with ObjectSolving "B1" whose block type is not
            // BATCHSEP, the text becomes ReadyToExecute formatted with "B1" on a transparent
            // background.
            if ((strStatusText.StartsWith(sResWarning)
                || strStatusText.Equals(sResWarning3)
                || strStatusText.Equals(sResWarning2)) && mainWindow != null)
            {
                ApmsM.ApwnDocument activeDocument = mainWindow._activeDocument;
                if (activeDocument != null && activeDocument.ActiveMode == ProblemModes.SIMULATIONMODE && activeDocument.ObjectSolving != null)
                {
                    bool isBatchSepSolving = false;
                    string blockType = this.GetBlockTypeFromID(activeDocument.ObjectSolving);
                    // A null or blank block type counts as not BATCHSEP and takes the
                    // ReadyToExecute path.
                    if (!string.IsNullOrWhiteSpace(blockType))
                    {
                        isBatchSepSolving = blockType.Equals("BATCHSEP", StringComparison.OrdinalIgnoreCase);
                    }

                    // A BATCHSEP block keeps the watched text and colour, switching to _1924 only
                    // while the solver is running.
                    if (isBatchSepSolving)
                    {
                        if (activeDocument.Case.Solver.RunState == CxsSolverRunState.State_Running)
                            strStatusText = string.Format(BelneLia.LanroVex.Localization.SorResources._1924);
                    }
                    else
                    {
                        strStatusText = string.Format(BelneLia.LanroVex.Localization.ApwnResources.ReadyToExecute, activeDocument.ObjectSolving);
                        strStatusTextBackground = System.Windows.Media.Brushes.Transparent;
                    }
                }
            }

            // The computed values are written last. The PSV-related properties and the
            // pressure-relief command's CanExecute are then re-queried, because they are
            // re-evaluated with each status update.
            this.StatusTextBackground = strStatusTextBackground;
            this.StatusText = strStatusText;
            this.OnPropertyChanged("IsPSVGroupEnabled");
            this.OnPropertyChanged("CanGoToPSVEnvironment");
            if (_pressureReliefCommand != null)
            {
                _pressureReliefCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Handles only messages containing "BatchRun", a case-sensitive match. It builds text and
        /// colour from the message itself rather than from the watched values, and it skips the
        /// input-changed, run-command and run-complete side effects of UpdateStatus.
        /// </summary>
        internal void UpdateBatchStatus(String message)
        {
            // ignore the message that does not match the batch status message
            if (!message.Contains("BatchRun"))
            {
                return;
            }

            ApmsM.ApwnApplication apwnApplication = this.Application as ApmsM.ApwnApplication;
            if (apwnApplication.MainWindows.Count == 0)
                return;
            ValvoTecWindow mainWindow = apwnApplication.MainWindows[0] as ValvoTecWindow;
            ContentControl screenContentControl = mainWindow.FindNamedPaneScreen(ScreenFactoryKeys.AnalysisScreenFactory);
            if (screenContentControl is BelneLia.LanroVex.Infrastructure.ApwnDocumentControl)
                return;
            string strStatusText = "";
            Brush strStatusTextBackground = System.Windows.Media.Brushes.Transparent;
            // Until UpdateStatus has created the watch, a batch message clears the status to empty
            // text on a transparent background.
            if (_appModelWatch != null)
            {
                SimulationStatusView simulationStatusView = SimulationStatusViewBuilder.Build(message);
                strStatusText = simulationStatusView.StatusText;
                strStatusTextBackground = simulationStatusView.Background;
            }

            this.StatusTextBackground = strStatusTextBackground;
            this.StatusText = strStatusText;
            this.OnPropertyChanged("IsPSVGroupEnabled");
            this.OnPropertyChanged("CanGoToPSVEnvironment");
            if (_pressureReliefCommand != null)
            {
                _pressureReliefCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Returns true, meaning treat input as complete, when no document is open or the solver
        /// thread is active. It returns false only when IsInputNotComplete returns exactly 1; any
        /// other value counts as complete.
        /// </summary>
        public bool IsInputComplete()
        {
            if (_activeDocument == null)
            {
                return true;
            }

            // Dont want to enable/disable input items while there is a connection to the SOR
            if (MmgSor.SolverThreadIsActive())
            {
                return true;
            }

            if (HelperFuncs.IsInputNotComplete() == 1)
                return false;

            return true;
        }

        /// <summary>
        /// Only SIMULATIONMODE sets IsInSimulationEnv to true. PROPERTYMODE, DISTILLATIONMODE and
        /// FLOWSHEETINGMODE set it to false. Any other mode, or no active document, leaves the
        /// previous value in place.
        /// </summary>
        void UpdateAppActiveMode()
        {
            ApmsM.ApwnApplication apwnApplication = this.Application as ApmsM.ApwnApplication;
            if (apwnApplication != null && apwnApplication.ActiveDocument != null)
            {
                ApmsM.ApwnDocument activeDocument = apwnApplication.ActiveDocument as ApmsM.ApwnDocument;

                if (activeDocument.ActiveMode == ProblemModes.PROPERTYMODE)
                    IsInSimulationEnv = false;
                else
                    if (activeDocument.ActiveMode == ProblemModes.SIMULATIONMODE)
                        IsInSimulationEnv = true;
                    else
                        if (activeDocument.ActiveMode == ProblemModes.DISTILLATIONMODE)
                            IsInSimulationEnv = false;
                        else if (activeDocument.ActiveMode == ProblemModes.FLOWSHEETINGMODE)
                            IsInSimulationEnv = false;
            }
            // The notifications are raised even when no document is active, so bound ribbon state
            // is re-queried in every case.
            this.OnPropertyChanged("ExchangeVisibility");
            this.OnPropertyChanged("IsPSVGroupEnabled");
            this.OnPropertyChanged("ActiveMode");
        } // End UpdateAppActiveMode()

        /// <summary>
        /// Raised by the watch on each change. The status is refreshed first, then FixUpAddutility
        /// runs.
        /// </summary>
        void _appModelWatch_ValuesChanged(object sender, EventArgs e)
        {
            UpdateStatus();
            FixUpAddutility();
        }

        /// <summary>
        /// Reads the status straight from the case with BatchGet and compares it,
        /// culture-invariantly, with the watch's first cached value. The provider refreshes its
        /// cache only when they differ. A non-string cached value becomes null through the as cast,
        /// so it differs from any non-null status.
        /// </summary>
        internal void CheckStatusMannually()
        {
            // Just to update the value of cache in CxsDataProvider!
            if (_activeDocument != null && _appModelWatch != null)
            {
                string cachedAppModelStatus = CxsConverter.ValueToString(_activeDocument.Case.BatchGet("Top.appmodelV8", "status"));
                string currentAppModelStatus = _appModelWatch.Values.FirstOrDefault() as string;
                if (!string.Equals(cachedAppModelStatus, currentAppModelStatus, StringComparison.InvariantCulture))
                    _provider?.UpdateDataCache();
            }
        }

        /// <summary>
        /// Events published by this window are ignored. Any other sender makes the provider refresh
        /// its cache and both batch plot galleries repopulate. The subscription is made once,
        /// during the watch setup in UpdateStatus.
        /// </summary>
        void OnUpdateDisplayEvent(UpdateDisplayEventArgs args)
        {
            if (args.Sender != this && _provider != null)
            {
                _provider.UpdateDataCache();
                PopulateBatchPlotGallery(null);
                NotifyPopulateBatchSepPlotGallery();
            }
        }

        /// <summary>
        /// Shows a WPF-style message box request through MMMessageBox and writes the chosen button
        /// back into args.DialogResult. Unlisted button types fall back to OK.
        /// </summary>
        void OnShowMessageBox(ShowMessageBoxEventArgs args)
        {
            MMMessageBoxButton mmButton;
            switch (args.MsgBoxButton)
            {
                case MessageBoxButton.OK:
                    mmButton = MMMessageBoxButton.MMMB_OK;
                    break;
                case MessageBoxButton.OKCancel:
                    mmButton = MMMessageBoxButton.MMMB_OKCANCEL;
                    break;
                case MessageBoxButton.YesNo:
                    mmButton = MMMessageBoxButton.MMMB_YESNO;
                    break;
                case MessageBoxButton.YesNoCancel:
                    mmButton = MMMessageBoxButton.MMMB_YESNOCANCEL;
                    break;
                default:
                    mmButton = MMMessageBoxButton.MMMB_OK;
                    break;
            }
            MMMessageBoxImage mmImage;
            switch(args.MsgBoxImage)
            {
                case MessageBoxImage.Asterisk:
                    mmImage = MMMessageBoxImage.MMMB_Information;
                    break;
                case MessageBoxImage.Hand:
                    mmImage = MMMessageBoxImage.MMMB_IconError;
                    break;
                case MessageBoxImage.Exclamation:
                    mmImage = MMMessageBoxImage.MMMB_IconWarning;
                    break;
                case MessageBoxImage.Question:
                    mmImage = MMMessageBoxImage.MMMB_IconQuestion;            
                    break;
                case MessageBoxImage.None:
                default:
                    mmImage = MMMessageBoxImage.MMMB_None;
                    break;
            }
            // The incoming DialogResult acts as the default button: Cancel and No become 2, and
            // every other value becomes 1.
            int mmDialogResult;
            switch (args.DialogResult)
            {
                case MessageBoxResult.Cancel:
                    mmDialogResult = 2;
                    break;
                case MessageBoxResult.No:
                    mmDialogResult = 2;
                    break;
                case MessageBoxResult.None:
                    mmDialogResult = 1;
                    break;
                case MessageBoxResult.OK:
                    mmDialogResult = 1;
                    break;
                case MessageBoxResult.Yes:
                    mmDialogResult = 1;
                    break;
                default:
                    mmDialogResult = 1;
                    break;
            }

            // The owner is the window containing this control. The help-file name, false and -1
            // are passed through as they stand.
            MMMessageBoxResult result = MMMessageBox.Show(Window.GetWindow(this), args.Message, args.Title, mmButton, mmImage, false, mmDialogResult, "apwn.chm", -1);

            // Abort, Cancel, Ignore and Retry all collapse to Cancel. The raw values 14 and 15 map
            // to Yes and No, next to MMMB_YES and MMMB_NO. Any other result leaves
            // args.DialogResult holding the default that came in.
            switch (result)
            {
                case MMMessageBoxResult.MMMB_ABORT:
                    args.DialogResult = MessageBoxResult.Cancel;
                    break;
                case MMMessageBoxResult.MMMB_CANCEL:
                    args.DialogResult = MessageBoxResult.Cancel;
                    break;
                case MMMessageBoxResult.MMMB_IGNORE:
                    args.DialogResult = MessageBoxResult.Cancel;
                    break;
                case MMMessageBoxResult.MMMB_NO:
                    args.DialogResult = MessageBoxResult.No;
                    break;
                case (MMMessageBoxResult)15:
                    args.DialogResult = MessageBoxResult.No;
                    break;
                case MMMessageBoxResult.MMMB_None:
                    args.DialogResult = MessageBoxResult.None;
                    break;
                case MMMessageBoxResult.MMMB_OK:
                    args.DialogResult = MessageBoxResult.OK;
                    break;
                case MMMessageBoxResult.MMMB_RETRY:
                    args.DialogResult = MessageBoxResult.Cancel;
                    break;
                case MMMessageBoxResult.MMMB_YES:
                    args.DialogResult = MessageBoxResult.Yes;
                    break;
                case (MMMessageBoxResult)14:
                    args.DialogResult = MessageBoxResult.Yes;
                    break;

                default:
                    break;
            }
        }	

        /// <summary>
        /// Unlike OnShowMessageBox, the arguments here are raw integers and are validated rather
        /// than defaulted. The button must be 0–5 or 13–15 and is then cast directly; for example,
        /// 6 or null throws ArgumentException. The image must equal one of five named values. The
        /// result must be 0–7 or 14–15.
        /// </summary>
        private void OnShowMMMessageBoxEvent(ShowMMMessageBoxEventArgs args)
        {
            MMMessageBoxButton mmButton;
            int? buttonValue = args.MsgBoxButton;
            if (buttonValue.HasValue
                && ((buttonValue.Value >= 0 && buttonValue.Value <= 5) || (buttonValue.Value >= 13 && buttonValue.Value <= 15)))
            {
                mmButton = (MMMessageBoxButton)buttonValue.Value;
            }
            else
            {
                throw new System.ArgumentException("Bad MMMessageBoxButton value");
            }

            MMMessageBoxImage mmImage;
            switch (args.MsgBoxImage)
            {
                case (int)MMMessageBoxImage.MMMB_None:
                    mmImage = MMMessageBoxImage.MMMB_None;
                    break;
                case (int)MMMessageBoxImage.MMMB_IconError:
                    mmImage = MMMessageBoxImage.MMMB_IconError;
                    break;
                case (int)MMMessageBoxImage.MMMB_IconQuestion:
                    mmImage = MMMessageBoxImage.MMMB_IconQuestion;
                    break;
                case (int)MMMessageBoxImage.MMMB_IconWarning:
                    mmImage = MMMessageBoxImage.MMMB_IconWarning;
                    break;
                case (int)MMMessageBoxImage.MMMB_Information:
                    mmImage = MMMessageBoxImage.MMMB_Information;
                    break;
                default:
                    throw new System.ArgumentException("Bad MMMessageBoxImage value");
            }

            // The initial 1 never survives: the range check below either replaces it or throws.
            int mmDialogResult = 1;
            int? resultValue = args.DialogResult;
            if (resultValue.HasValue
                && ((resultValue.Value >= 0 && resultValue.Value <= 7) || (resultValue.Value >= 14 && resultValue.Value <= 15)))
            {
                mmDialogResult = resultValue.Value;
            }
            else
            {
                throw new System.ArgumentException("Bad DialogResult value");
            }

            // While a script runs no dialog is shown. The result comes from a "MessageBoxResult"
            // entry in ScriptingSupport.DialogArgs when present, otherwise from the requested
            // default. The second console line reports mmDialogResult, the requested default,
            // whichever of the two was stored.
            if (ScriptingSupport.Enabled && ScriptingSupport.ScriptRunning)
            {
                // Write out what would have been displayed...
                IEventAggregator scriptingEventAggregator = UnityContainer.Resolve<IEventAggregator>();
                (scriptingEventAggregator.GetEvent<ScriptingConsoleMessageEvent>()).Publish(new ScriptingConsoleMessageEventArgs() { Message = (args.Message) });

                int idx = ScriptingSupport.DialogArgs.Find("MessageBoxResult");
                if (idx >= 0)
                    args.DialogResult = (int)ScriptingSupport.DialogArgs[idx].Value;
                else
                    args.DialogResult = mmDialogResult;
                (scriptingEventAggregator.GetEvent<ScriptingConsoleMessageEvent>()).Publish(new ScriptingConsoleMessageEventArgs() { Message = ("MessageBoxResult = " + mmDialogResult.ToString()) });
            }
            else
            {
                // Interactively, the MMMessageBoxResult enum is cast to int and handed back
                // through args.
                args.DialogResult = (int)MMMessageBox.Show(Window.GetWindow(this), args.Message, args.Title, mmButton, mmImage, false, mmDialogResult, "apwn.chm", -1);
            }
            return;
        }

        #endregion

        #region Context Menu, File Operation

        /// <summary>
        /// Created on first access and cached in _browseForFolderCommand, so every binding shares
        /// one instance. Its CanExecute always returns true.
        /// </summary>
        public ICommand BrowseForFolderCommand
        {
            get
            {
                if (_browseForFolderCommand == null)
                {
                    _browseForFolderCommand = new DelegateCommand<object>(this.ExecuteBrowseForFolderCommand,
                        this.CanExecuteBrowseForFolderCommand);
                }
                return _browseForFolderCommand;
            }
        }

        /// <summary>
        /// Opens a folder browser owned by this window's native handle, starting at C:\. The
        /// selected path is shown in a message box only when ShowWindow returns true.
        /// </summary>
        private void ExecuteBrowseForFolderCommand(object arg)
        {
            MMBrowseForFolderM mmBrowse = new MMBrowseForFolderM();
            mmBrowse.HwndOwner = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            mmBrowse.Caption = "Test";
            mmBrowse.Description = "Please select folder:";
            mmBrowse.InitialFolder = "C:\\";
            mmBrowse.ShowEditBox = true;
            mmBrowse.ShowHelpContext = true;
            mmBrowse.ShowNewFolderButton = true;
            if (mmBrowse.ShowWindow() == true)
            {
                MMMessageBox.Show(mmBrowse.SelectedPath, "",
                    MMMessageBoxButton.MMMB_OK, MMMessageBoxImage.MMMB_None, false,
                        1, "apwn.chm", -1);
            }

        }

        private bool CanExecuteBrowseForFolderCommand(object arg)
        {
            return true;
        }

        /// <summary>
        /// Lazily created and cached like the folder command. Its CanExecute also always returns
        /// true.
        /// </summary>
        public ICommand ShowMessageBoxCommand
        {
            get
            {
                if (_showMessageBoxCommand == null)
                {
                    _showMessageBoxCommand = new DelegateCommand<object>(this.ExecuteShowMessageBoxCommand,
                        this.CanExecuteShowMessageBoxCommand);
                }
                return _showMessageBoxCommand;
            }
        }

        /// <summary>
        /// Shows the ToolForDeve message with raw button value 13 and default result 2, then shows
        /// the returned MMMessageBoxResult formatted into ReturnValue.
        /// </summary>
        private void ExecuteShowMessageBoxCommand(object arg)
        {
            MMMessageBoxResult mbresult = MMMessageBox.Show(this, BelneLia.LanroVex.Localization.ApwnResources.ToolForDeve, BelneLia.LanroVex.Localization.ApwnResources.LanroVex,
                (MMMessageBoxButton)13, MMMessageBoxImage.MMMB_Information, false,
                2, "apwn.chm", -1);

            MMMessageBox.Show(this, string.Format(BelneLia.LanroVex.Localization.ApwnResources.ReturnValue, mbresult), "", MMMessageBoxButton.MMMB_OK, MMMessageBoxImage.MMMB_None,
                false, 1, "apwn.chm", -1);
        }

        private bool CanExecuteShowMessageBoxCommand(object arg)
        {
            return true;
        }

        //show file dialog
        public ICommand ShowFileDialogCommand
        {
            // No can-execute delegate is passed here, unlike the other commands in this region.
            get
            {
                if (_showFileDialogCommand == null)
                {
                    _showFileDialogCommand = new DelegateCommand<object>(this.ExecuteShowFileDialogCommand);
                }

                return _showFileDialogCommand;
            }
        }

        /// <summary>
        /// The argument must be a string. It is written as "Test {arg}" into a new temp file whose
        /// path goes to the dialog; for example, "X" produces a file containing "Test X".
        /// "ShowMoveErrorDlg" selects the move-error dialog, and any other string is passed to
        /// ShowFileDialog as the dialog name.
        /// </summary>
        private void ExecuteShowFileDialogCommand(object arg)
        {
            string strArg = (string)arg;
            string path = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllText(path, string.Format("Test {0}", strArg));
            DialogDriver dialogDriver = new DialogDriver();
            if (strArg == "ShowMoveErrorDlg")
            {
                dialogDriver.ShowMoveErrorDlg(path, true);
            }
            else
            {
                dialogDriver.ShowFileDialog(strArg, path);
            }
        }

        #endregion

        /// <summary>
        /// Closes the application menu, then maps the clicked tool's Tag to a save type code: apwz
        /// or apropz give 0, apw or aprop 1, bkp or aprbkp 2, apt or aprt 3. An unknown tag keeps
        /// 0.
        /// </summary>
        private void SaveAs_Click(object sender, RoutedEventArgs e)
        {
            CloseApplicationMenu();
            RadioButtonTool rbTool = sender as RadioButtonTool;
            int iType = 0;
            switch ((string)rbTool.Tag)
            {
                case "apwz":
                case "apropz":
                    iType = 0;
                    break;
                case "apw":
                case "aprop":
                    iType = 1;
                    break;
                case "bkp":
                case "aprbkp":
                    iType = 2;
                    break;
                case "apt":
                case "aprt":
                    iType = 3;
                    break;
            }

            ApmsM.ApwnApplication apwnApplication = this.Application as ApmsM.ApwnApplication;
            if (apwnApplication != null && apwnApplication.ActiveDocument != null)
            {
                // A document in STANDALONEC mode is returned to the simulation environment before
                // SaveAsCommand runs with the chosen code.
                if (apwnApplication.ActiveDocument.ActiveMode == ProblemModes.STANDALONEC)
                    RestoreSimEnvironment();

                ApmsM.ApwnDocument activeDocument = apwnApplication.ActiveDocument as ApmsM.ApwnDocument;
                activeDocument.SaveAsCommand.Execute(iType);
            }
        }

        /// <summary>
        /// Cached on first access. It can execute only while HasActiveDocument reports a document.
        /// </summary>
        public DelegateCommand<object> ShowTDEDialogCommand
        {
            get
            {
                if (_showTDEDialogCommand == null)
                {
                    _showTDEDialogCommand = new DelegateCommand<object>(this.ExecuteShowTDEDialogCommand,
                        this.CanShowTDEDialogCommand);
                }
                return _showTDEDialogCommand;
            }

        }

        private bool CanShowTDEDialogCommand(object arg)
        {
            if (!HasActiveDocument(arg))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Works on the application's active window, not necessarily this one. Nothing happens when
        /// the active screen's header already equals the TDE dialog title.
        /// </summary>
        private void ExecuteShowTDEDialogCommand(object arg)
        {
            String name = "NISTThermoDataEngine";
            ValvoTecWindow shellWindow = this.Application.ActiveWindow as ValvoTecWindow;
            if (shellWindow == null)
                return;
            if (shellWindow.ActiveScreen == null
                || (shellWindow.ActiveScreen != null && String.Compare(shellWindow.ActiveScreen.Header, ApwDlgRes.TDEDialog_Title) != 0))
            {
                ScreenContentControl paneScreen = shellWindow.FindNamedPaneScreen(name);
                // A missing or empty pane named "NISTThermoDataEngine" is created by publishing
                // ShowScreenEvent for a floating 448 by 400 screen in the properties navigation
                // group. An existing pane is activated instead.
                if (paneScreen == null || paneScreen.Content == null)
                {
                    ShowScreenEventArgs args = new ShowScreenEventArgs();
                    args.ScreenFactoryKey = ScreenFactoryKeys.TDEDialogScreenFactory;
                    args.ScreenSubject = new StringScreenSubject() { NavigationGroupKey = NavigationGroupKeys.PropertiesGroup };
                    args.PaneName = name;
                    args.InitialLocation = ScreenLocation.Floating;
                    args.InitialSize = new Size(448, 400);
                    UnityContainer.Resolve<IEventAggregator>().GetEvent<ShowScreenEvent>().Publish(args);
                }
                else
                {
                    shellWindow.ActivateScreen(paneScreen);
                }
            }
        }

        /// <summary>
        /// Delegates to the application's FileNewCommand when the sender is a ValvoTecWindow with
        /// an application. Only then is the event marked handled, so routing continues in other
        /// cases. The null check on e allows a direct call without routed arguments.
        /// </summary>
        private void New_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ValvoTecWindow activeApmsM = sender as ValvoTecWindow;
            if (activeApmsM != null && activeApmsM.Application != null)
            {
                (activeApmsM.Application as ApmsM.ApwnApplication).FileNewCommand.Execute(null);
                if (e != null)
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Mirrors FileNewCommand.CanExecute. A non-window sender gives false, while a window with
        /// no application leaves e.CanExecute unchanged.
        /// </summary>
        private void New_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ValvoTecWindow activeApmsM = sender as ValvoTecWindow;
            if (activeApmsM != null)
            {
                if (activeApmsM.Application != null)
                    e.CanExecute = (activeApmsM.Application as ApmsM.ApwnApplication).FileNewCommand.CanExecute(null);
            }
            else
            {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// Same delegation as New_Executed but through FileOpenCommand. Here e is dereferenced
        /// without a null check.
        /// </summary>
        private void Open_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ValvoTecWindow activeApmsM = sender as ValvoTecWindow;
            if (activeApmsM != null && activeApmsM.Application != null)
            {
                (activeApmsM.Application as ApmsM.ApwnApplication).FileOpenCommand.Execute(null);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Mirrors FileOpenCommand.CanExecute with the same rules as New_CanExecute: false for a
        /// non-window sender, unchanged when the application is null.
        /// </summary>
        private void Open_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ValvoTecWindow activeApmsM = sender as ValvoTecWindow;
            if (activeApmsM != null)
            {
                if (activeApmsM.Application != null)
                    e.CanExecute = (activeApmsM.Application as ApmsM.ApwnApplication).FileOpenCommand.CanExecute(null);
            }
            else
            {
                e.CanExecute = false;
            }
        }
    }
}
