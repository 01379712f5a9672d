/*
 * Decides whether the shell may switch to another navigation group, and prepares the Energy
 * Analysis and PSV groups on entry. The static constructor runs once, before any instance exists:
 * it routes the Help command for several control types to shared handlers and chooses the UI font.
 * The switch handler runs its checks in a fixed order, and each check can set args.Cancel. Later
 * steps read that flag, so a veto from one check skips the dialogs that follow it. The base
 * handler runs only if nothing vetoed the switch. CheckDisconnectedPSVAndScenarios is called only
 * on the way into the PSV group, after the results checks have passed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Text;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BelneLia.AspenCxs;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.Modules.ApwnDialogs;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.Visualisation.CommonShell;
using Microsoft.Practices.Unity;

namespace ValvoTec
{
    /// <summary>
    /// Interaction logic for ValvoTecWindow.xaml
    /// </summary>
    public partial class ValvoTecWindow : CommonShellWindow, IDialogManager, INotifyPropertyChanged
    {
        public string NavigationGroupToSelect
        {
            get;
            set;
        }

        static ValvoTecWindow()
        {

            // Class bindings apply to every instance of each listed type, so Help raised inside
            // any of them reaches the same two static handlers; the Window entry covers Help
            // raised in any window.
            CommandManager.RegisterClassCommandBinding(typeof(BelneLia.LanroVex.Infrastructure.ApwnDocumentControl), new CommandBinding(ApplicationCommands.Help, OnHelpExecuted, OnHelpCanExecute));
            CommandManager.RegisterClassCommandBinding(typeof(BelneLia.LanroVex.Modules.ApwnApplication.ApwnModalForm), new CommandBinding(ApplicationCommands.Help, OnHelpExecuted, OnHelpCanExecute));
            CommandManager.RegisterClassCommandBinding(typeof(BelneLia.LanroVex.Infrastructure.ApwnPanelControl), new CommandBinding(ApplicationCommands.Help, OnHelpExecuted, OnHelpCanExecute));
            CommandManager.RegisterClassCommandBinding(typeof(Infragistics.Windows.Controls.TabItemEx), new CommandBinding(ApplicationCommands.Help, OnHelpExecuted, OnHelpCanExecute));
            CommandManager.RegisterClassCommandBinding(typeof(BelneLia.LanroVex.MMControls.MMScrollArea), new CommandBinding(ApplicationCommands.Help, OnHelpExecuted, OnHelpCanExecute));
            CommandManager.RegisterClassCommandBinding(typeof(BelneLia.LanroVex.MMControls.MMTabPage), new CommandBinding(ApplicationCommands.Help, OnHelpExecuted, OnHelpCanExecute));
            CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(ApplicationCommands.Help, OnHelpExecuted, OnHelpCanExecute));

            // Prefers Segoe UI at size 12 when that family is installed and otherwise falls back
            // to Tahoma at 11. Because the static constructor assigns them, SelectedFont and
            // SelectedFontSize are static and shared by every window.
            InstalledFontCollection installedFonts = new InstalledFontCollection();

            if (installedFonts.Families.FirstOrDefault(family => family.Name == "Segoe UI") != null)
            {
                SelectedFont = "Segoe UI";
                SelectedFontSize = 12;
            }
            else
            {
                SelectedFont = "Tahoma";
                SelectedFontSize = 11;
            }
        }

        /// <summary>
        /// Vetoes a workspace switch by setting args.Cancel. The closing cause is set to
        /// NavigationGroupChange for the duration and reset to None afterwards, whether the switch
        /// goes ahead or is cancelled.
        /// </summary>
        protected override void OnSelectedNavigationGroupChanging(SelectedNavigationGroupChangingEventArgs args)
        {
            try
            {
                // Set before any check, so it stays in effect for every call below. The finally
                // block resets it even on an early return or an exception.
                FormClosingCauseHelper.UpdateClosingCause(FormClosingCause.NavigationGroupChange);

                // A switch driven by screen synchronization skips the busy-engine check and the
                // open-analysis-form check.
                if (!args.IsFromScreenSynchronization)
                {
                    // Vetoes the switch while a live energy engine's agent reports that it is
                    // finding design changes; a null flag counts as not busy.
                    if (UnityContainer != null && _energyAnalysis != null && _energyAnalysis.IsEnginAlive)
                    {
                        var engineAgent = UnityContainer.Resolve<BelneLia.ActivationDashboard.Infrastructure.Contracts.IEnergyAnalysisAgent>();
                        if (engineAgent != null)
                        {
                            if (engineAgent.IsFindingDesignChanges.GetValueOrDefault(false))
                            {
                                args.Cancel = true;
                                return;
                            }
                        }
                    }

                    // ToList takes a snapshot of the form hosts. If any form is showing one of the
                    // listed node types, the user is told to close it first and the switch is
                    // cancelled. Forms that report a null node type are ignored.
                    foreach (ScreenContentControl screen in base.SelectScreens(ssc => ssc is ApwnFormContentHost).ToList())
                    {
                        string nodeType = ((ApwnFormContentHost)screen).GetCurrentNodeType();
                        if (nodeType != null)
                        {
                            if (nodeType == "BUBBLE" || nodeType == "POINT" || nodeType == "COMPFL" || nodeType == "COMPSI" ||
                                nodeType == "PETROL" || nodeType == "DISCUR" || nodeType == "PVCUR" || nodeType == "TVCUR")
                            {
                                string caption = ApwnResources.LanroVex;
                                if (MMVersionHelper.MVIsAspenProperties())
                                {
                                    caption = ApwnResources.LanroVexProperties;
                                }
                                MMMessageBox.Show(this, string.Format(ApwnResources.CloseAnaWinFirst), caption, MMMessageBoxButton.OK, MMMessageBoxImage.Information, false, 1, "apwn.chm", -1);
                                args.Cancel = true;
                                return;
                            }
                        }
                    }
                }

                // Keys are compared ignoring case, because the third argument of string.Compare is
                // true. This setup runs before the navigator service check, which can still cancel
                // the switch afterwards.
                if (args.NewGroup != null && string.Compare(NavigationGroupKeys.EnergyAnalysisGroup, args.NewGroup.Key, true) == 0)
                {
                    if (EnergyAnalysisInstance.IsEnginAlive || UnityContainer.Resolve<BelneLia.ActivationDashboard.Infrastructure.Contracts.IEnergyAnalysisMessenger>().IsActivationDone)
                    {
                        if (!_activeDocument.IsEnergyAnalyzerInit)
                        {
                            _activeDocument.IsEnergyAnalyzerInit = true;
                        }
                        // After syncing, the PropertyChanged notifications below make bindings
                        // re-read the button visibility and command properties that depend on this
                        // state.
                        SyncChangesToEnergyAnalysisComponent();
                        _isTransfered = true;
                        _refreshButtonVisible = Visibility.Visible;

                        OnPropertyChanged("AddSavingPotentialsButtonVisible");
                        OnPropertyChanged("RefreshButtonVisible");
                        OnPropertyChanged("AddScenarioCommand");
                        OnPropertyChanged("EACAddProjectCommand");
                        OnPropertyChanged("AddSavingPotentialsCommand");
                        OnPropertyChanged("ViewCopyIndepentlyCommand");
                        OnPropertyChanged("EACRemoveProjectCommand");
                        OnPropertyChanged("EACCompareProjectCommand");
                    }
                }

                if (args.NewGroup != null && string.Compare(NavigationGroupKeys.PSVPlusGroup, args.NewGroup.Key, true) == 0)
                {
                    // Without a top-level ADB object for the active document the PSV group cannot
                    // be entered at all.
                    if (MmgSor.GetActiveDocAdbTop() == null)
                    {
                        args.Cancel = true;
                        MMMessageBox.Show(this, ApwDlgRes.CannotEnterPSV, MMVersionHelper.MVGetI18nProductNameM(), MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
                    }
                    else if (_activeDocument != null)
                    {
                        // The Case comes from the application's active document, while ActiveMode
                        // comes from the _activeDocument field.
                        ApwnDocument activeDocument = (base.Application as ApwnApplication).ActiveDocument as ApwnDocument;
                        ProblemModes mode = _activeDocument.ActiveMode;
                        int appModelState;
                        int goodPdf = 1;

                        if (_appModelWatch != null)
                        {
                            // The state is the second element of the watch's Values array, or -1
                            // if it does not convert. goodpdf is read from Top.appmodelV8 and
                            // defaults to 0. Without a watch the state is 4, which never counts as
                            // having results.
                            appModelState = CxsConverter.ValueToInt32(((object[])_appModelWatch.Values)[1]).GetValueOrDefault(-1);
                            goodPdf = CxsConverter.ValueToInt32((object)activeDocument.Case.BatchGet("Top.appmodelV8", "goodpdf")).GetValueOrDefault(0);
                        }
                        else
                        {
                            appModelState = 4;
                        }

                        bool hasResults = false;
                        bool needsWarning = false;
                        // Only states 0, 1 and 2 with goodPdf equal to 1 count as having results.
                        // State 1 also asks for confirmation. States 3 to 5 and any other value,
                        // such as -1, leave hasResults false. Example: state 1 with goodPdf 1
                        // gives hasResults true and needsWarning true, so the user is asked, and
                        // answering No cancels the switch.
                        switch (appModelState)
                        {
                            case 0:
                                if (goodPdf == 1)
                                {
                                    hasResults = true;
                                }
                                break;
                            case 1:
                                if (goodPdf == 1)
                                {
                                    hasResults = true;
                                }
                                needsWarning = true;
                                break;
                            case 2:
                                if (goodPdf == 1)
                                {
                                    hasResults = true;
                                }
                                break;
                            case 3:
                            case 4:
                            case 5:
                                break;
                        }

                        // During screen synchronization a missing result neither prompts nor
                        // cancels. The else-if below can still show the warning, for example for
                        // state 1 with goodPdf 0.
                        if (!hasResults && !args.IsFromScreenSynchronization)
                        {
                            // Outside Simulation mode the user is only told to run a simulation.
                            // In Simulation mode with CanRun true, answering Yes starts the
                            // solver's Run action. Both answers cancel the switch, so the user
                            // enters the group again once results exist.
                            if (mode != ProblemModes.Simulation)
                            {
                                MMMessageBox.Show(this, ApwDlgRes.SimulationNeedsToRun, MMVersionHelper.MVGetI18nProductNameM(), MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
                                args.Cancel = true;
                            }
                            else if (CanRun())
                            {
                                if (MMMessageBox.Show(this, ApwDlgRes.AskRunSimulation, MMVersionHelper.MVGetI18nProductNameM(), MMMessageBoxButton.YesNo, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1) == MMMessageBoxResult.Yes)
                                {
                                    activeDocument.Case.Solver.InvokeAction("Run");
                                    args.Cancel = true;
                                }
                                else
                                {
                                    args.Cancel = true;
                                }
                            }
                            else
                            {
                                MMMessageBox.Show(this, ApwDlgRes.SimulationNotComplete, MMVersionHelper.MVGetI18nProductNameM(), MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
                                args.Cancel = true;
                            }
                        }
                        else if (needsWarning && MMMessageBox.Show(this, ApwDlgRes.EnterPSVWarning, MMVersionHelper.MVGetI18nProductNameM(), MMMessageBoxButton.YesNo, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1) != MMMessageBoxResult.Yes)
                        {
                            args.Cancel = true;
                        }

                        // The disconnected-PSV dialogs are only shown when every earlier check let
                        // the switch through.
                        if (!args.Cancel)
                        {
                            CheckDisconnectedPSVAndScenarios(args);
                        }

                        // On a veto the PSV tree navigator view is deselected, so it does not stay
                        // selected while the current group remains.
                        if (args.Cancel && base.NavigatorBar != null && base.NavigatorBar.NavigatorViews != null)
                        {
                            NavigatorView psvView = base.NavigatorBar.NavigatorViews.FirstOrDefault(view => view.GetType() == typeof(BelneLia.EquipmentAnalysis.UserInterface.PSVBrowser.New.PSVTreeNavigatorView));
                            if (psvView != null && psvView.IsSelected)
                            {
                                psvView.IsSelected = false;
                            }
                        }
                    }
                }

                // The navigator services see the args whatever their Cancel state, and they may
                // set Cancel themselves before the base call is decided.
                NavigatorServiceExtensions.CheckNavigatorServices(args);

                if (!args.Cancel)
                {
                    base.OnSelectedNavigationGroupChanging(args);
                }
            }
            finally
            {
                FormClosingCauseHelper.UpdateClosingCause(FormClosingCause.None);
            }
        }

        /// <summary>
        /// Runs in two stages. First, one dialog covers all disconnected PSV blocks. Then, if that
        /// stage did not cancel, one dialog is shown per PSV that has scenarios. A false or null
        /// dialog result in either stage shows NotAllPSVsConnected and cancels the switch.
        /// </summary>
        private void CheckDisconnectedPSVAndScenarios(SelectedNavigationGroupChangingEventArgs args)
        {
            Dictionary<string, string> disconnectedBlocks = MMPFSHelper.GetDisconnectedPSVBlocks(false);
            if (disconnectedBlocks != null && disconnectedBlocks.Count > 0)
            {
                DisconnectedPSVSizingObjects sizingDialog = new DisconnectedPSVSizingObjects(disconnectedBlocks, UnityContainer) { Owner = this };
                bool? sizingResult = sizingDialog.ShowDialog();

                if (_activeDocument != null && _activeDocument.Case != null)
                {
                    // Deletions chosen in the dialog are recorded as (CXS path, name) pairs on the
                    // document even when the dialog result then cancels the switch.
                    foreach (KeyValuePair<string, string> psv in sizingDialog.PSVsToBeDeleted)
                    {
                        // The PSV name is the text after the last "!" in the value; with no "!"
                        // the index is -1 and the whole value is used. Example: "A!B!P1" gives
                        // "P1".
                        int separatorIndex = psv.Value.LastIndexOf("!");
                        string psvName = psv.Value.Substring(separatorIndex + 1);
                        string psvPath = psv.Value;
                        _activeDocument.PsvsToBeDeleted.Add((DisconnectedPSVSizingObjects.GetCxsPath(psvPath), psvName));
                    }
                }

                // A null result, from a dialog closed without a result, is treated like false.
                if (!sizingResult.GetValueOrDefault(false))
                {
                    MMMessageBox.Show(this, ApwDlgRes.NotAllPSVsConnected, MMVersionHelper.MVGetI18nProductNameM(), MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
                    args.Cancel = true;
                }
            }

            if (!args.Cancel)
            {
                Dictionary<string, Dictionary<string, string>> allScenarios = MMPFSHelper.GetAllPSVScenarios();
                if (allScenarios != null && allScenarios.Count > 0)
                {
                    bool allConnected = true;
                    // Every PSV's dialog is shown even after an earlier one fails; allConnected
                    // only collects the outcome, and the cancel happens once after the loop.
                    foreach (KeyValuePair<string, Dictionary<string, string>> psvScenarios in allScenarios)
                    {
                        DisconnectedPSVScenarios scenarioDialog = new DisconnectedPSVScenarios(psvScenarios.Key, psvScenarios.Value, UnityContainer) { Owner = this };
                        bool? scenarioResult = scenarioDialog.ShowDialog();

                        if (_activeDocument != null && _activeDocument.Case != null)
                        {
                            foreach (KeyValuePair<string, string> scenario in scenarioDialog.ScenariosToBeDeleted)
                            {
                                string scenarioName = scenario.Key;
                                string blockPath = scenario.Value;
                                // A scenario is deleted at once by sending a message to its block,
                                // and only when the block's Input.ROWNUMBER is a positive integer.
                                // Example: scenario "S1" at row 3 sends "DeleteEmergencyScenario
                                // S1 3".
                                int? rowNumber = CxsConverter.ValueToInt32((object)_activeDocument.Case.BatchGet(blockPath + ".Input.ROWNUMBER", "value"));
                                if (rowNumber.HasValue && rowNumber.Value > 0)
                                {
                                    _activeDocument.Case.InvokeAction(blockPath, "SendMessage", new object[] { "DeleteEmergencyScenario " + scenarioName + " " + rowNumber.ToString() });
                                }
                            }
                        }

                        if (!scenarioResult.GetValueOrDefault(false))
                        {
                            allConnected = false;
                        }
                    }

                    if (!allConnected)
                    {
                        MMMessageBox.Show(this, ApwDlgRes.NotAllPSVsConnected, MMVersionHelper.MVGetI18nProductNameM(), MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
                        args.Cancel = true;
                    }
                }
            }
        }
    }
}
