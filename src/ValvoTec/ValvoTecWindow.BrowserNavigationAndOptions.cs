/*
 * Handles navigation to pages of the browser tree, the follow-up choice dialogs shown after runs
 * and syncs, and a group of shell commands (model palette, about box, run options, batch setup
 * pages, variable explorer). Navigation happens in one of two ways: publishing a NavigateToEvent
 * through the EventAggregator, or calling NavigateTo with a group key and a dotted path built from
 * resource strings. Each choice dialog returns an integer that picks one case of a switch, and any
 * value without a case does nothing. Commands are created the first time their property getter
 * runs and are then cached in backing fields. The code shares the active document, the navigator
 * bar and the disableITOnly flag with the rest of the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Reflection;
using System.IO;
using System.Drawing;
using System.Text;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Events;	
using Microsoft.Practices.Composite.Presentation.Commands;
using System.Windows.Threading;

using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.MMForms;
using BelneLia.Visualisation.CommonShell;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.AspenCxs;
using BelneLia.LanroVex.MMDialogs;
using System.ComponentModel;
using System.Resources;
using LanroVex.Modules.ApwnBrowser;
using BelneLia.LanroVex.WpfSimdll;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using ValvoTec.Infrastructure;
using LanroVex.Modules.ApwnSimulation;
using System.Diagnostics;
using Microsoft.Practices.Unity;
using BelneLia.LanroVex.Modules.ApwnFlowsheet;

namespace ValvoTec
{
    public partial class ValvoTecWindow : CommonShellWindow
    {
        // Get a browser node by the FULL path to it in the simulation tree, else null
        // Doesn't create the node when not there
        private LanroVex.Modules.ApwnBrowser.ApwnBrowserNode GetBrowserNodeFromPath(string dataPath, out TreeNavigatorView nvout, out int nvindex, out bool isprop)
        {
            // Every out parameter must be assigned before any return, so all three get defaults
            // before the search starts.
            isprop = false;
            nvout = null;  // Return the nav group associated with the node
            nvindex = 0; // Need the index to directly execute the navigation
            if (NavigatorBar != null && NavigatorBar.NavigatorViews.Count > 0)
            {
                // We will simply test against whatever root names are in the navigation
                NavigatorViewCollection views = NavigatorBar.NavigatorViews;
                // Views are scanned in bar order and the first view whose view model resolves the
                // path wins. For example, if the properties view at index 0 does not resolve the
                // path and the flowsheet view at index 1 does, the node comes back with nvindex 1
                // and isprop false.
                for (int i = 0; i < views.Count; i++)
                {
                    NavigatorView row = views[i];
                    LanroVex.Modules.ApwnBrowser.ApwnNavigatorViewModel nodeSearch = null;
                    // The type test is an exact GetType comparison, so derived view types do not
                    // match. Views of any other type leave nodeSearch null and are skipped.
                    if (row.GetType() == typeof(LanroVex.Modules.ApwnBrowser.ApwnPropertiesNavigatorView))
                    {
                        LanroVex.Modules.ApwnBrowser.ApwnPropertiesNavigatorView propView = row as LanroVex.Modules.ApwnBrowser.ApwnPropertiesNavigatorView;
                        nvout = propView;
                        nodeSearch = propView.ViewModel as LanroVex.Modules.ApwnBrowser.ApwnNavigatorViewModel;
                        isprop = true;
                    }
                    else if (row.GetType() == typeof(LanroVex.Modules.ApwnBrowser.ApwnFlowsheetNavigatorView))
                    {
                        LanroVex.Modules.ApwnBrowser.ApwnFlowsheetNavigatorView flwView = row as LanroVex.Modules.ApwnBrowser.ApwnFlowsheetNavigatorView;
                        nvout = flwView;
                        nodeSearch = flwView.ViewModel as LanroVex.Modules.ApwnBrowser.ApwnNavigatorViewModel;
                        isprop = false;
                    }
                    if (nodeSearch != null)
                    {
                        // The path lookup is left to the view model. A null result means this view
                        // does not hold the path, and the loop moves on to the next view.
                        LanroVex.Modules.ApwnBrowser.ApwnBrowserNode incNode = nodeSearch.IncompleteNode(dataPath);
                        if (incNode != null)
                        {
                            nvindex = i;
                            return incNode;
                        }
                    }
                }
            }
            // Clearing nvout here means a failed search never hands back the last view that was
            // examined.
            nvout = null;
            return null;
        }

        /// <summary>
        /// Picks the view model from the currently selected navigator group. A properties view
        /// gives the properties view model, and any other selection is treated as the flowsheet
        /// view. The result is null when there is no navigator bar.
        /// </summary>
        private LanroVex.Modules.ApwnBrowser.ApwnNavigatorViewModel GetNavigatorViewModel()
        {
            // The selected group of the navigation bar decides which view model is used
            LanroVex.Modules.ApwnBrowser.ApwnNavigatorViewModel nvm = null;
            if (NavigatorBar != null)
            {
                if (NavigatorBar.SelectedGroup.GetType() == typeof(LanroVex.Modules.ApwnBrowser.ApwnPropertiesNavigatorView))
                {
                    nvm = (NavigatorBar.SelectedGroup as LanroVex.Modules.ApwnBrowser.ApwnPropertiesNavigatorView).ViewModel as LanroVex.Modules.ApwnBrowser.ApwnPropertiesNavigatorViewModel;
                }
                else
                {
                    nvm = (NavigatorBar.SelectedGroup as LanroVex.Modules.ApwnBrowser.ApwnFlowsheetNavigatorView).ViewModel as LanroVex.Modules.ApwnBrowser.ApwnFlowsheetNavigatorViewModel;
                }
            }
            return nvm;
        }

        // Forwards a next request to the active form, if it is loaded
        private void OnNavNextSucceeded()
        {
            // Only a loaded form host receives the request. Any other kind of active screen, or a
            // host that has not finished loading, is ignored.
            ApwnFormContentHost content = ActiveDocumentScreen as ApwnFormContentHost;
            if (content != null && content.IsLoaded)
            {
                content.NextHit(false);
            }
        }

        /// <summary>
        /// Runs through the shared RunCommand, so it is gated by the same command that CanRun
        /// queries.
        /// </summary>
        private void OnRunRun()
        {
            ((SimulationCommands as ApwnSimulationCommands).RunCommand).Execute(null);
        }
        private bool CanRun()
        {
            return ((SimulationCommands as ApwnSimulationCommands).RunCommand).CanExecute(null);
        }
        /// <summary>
        /// Shows the "run complete" choice dialog, or skips it while scripting. A positive
        /// ScriptingRunCompleteOption is used as the choice directly. For example, a value of 2
        /// goes straight to the solve options page with no dialog. A choice of 0, or any value
        /// other than 1 to 3, does nothing.
        /// </summary>
        private void DoNavigate(string title, string msg)
        {
            int choice = 0;
            if (IsScripting && ScriptingRunCompleteOption > 0)
            {
                choice = ScriptingRunCompleteOption;
            }
            else
            {
                DialogDriver dlgDriver = new DialogDriver();
                choice = dlgDriver.ShowSuperNextDlg("next_sm_complete", title, msg);
            }

            switch (choice)
            {
                case 1:
                    // Opens Run Status in a new tab. The navigation in PutUpDB reuses a tab
                    // instead.
                    EventAggregator.GetEvent<NavigateToEvent>().Publish(
                    new NavigateToEventArgs
                    {
                        Group = NavigationGroupKeys.SimulationGroup,
                        Path = String.Format("{0}.{1}", ApwnResources.BrowserResultsSummary, ApwnResources.BrowserRunStatus),
                        TabName = ApwnResources.StatusTabHeader,
                        UseNewTab = true
                    }
                    );
                    break;
                case 2:
                    NavigateTo(NavigationGroupKeys.SimulationGroup, String.Format("{0}.{1}", ApwnResources.BrowserEOConfiguration, ApwnResources.BrowserSolveOptions));
                    break;
                // Opens the control panel with its options expander shown, then switches the
                // active document to EO mode and triggers the sync action. All of this is skipped
                // when there is no active document.
                case 3:
                    ExecuteShowControlPanelCommand(null);
                    ApwnDocument doc = (Application as ApwnApplication).ActiveDocument as ApwnDocument;
                    if (doc != null)
                    {
                        ControlPanelView controlPanelView = FindNamedPaneScreen(ValvoTec.Infrastructure.ScreenFactoryKeys.ControlPanelScreenFactory) as ControlPanelView;
                        if (controlPanelView != null)
                            controlPanelView.expOptions.IsExpanded = true;

                        // Must set this to EO mode and sync - should be a seamless sync
                        doc.SolutionMode = ApwnResources.EoRibEoMode;
                        doc.Case.InvokeAction("Top.appModelV8.Custom Actions", "EO Sync", false, 1);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Follow-up dialog after an EO sync. Unlike DoNavigate it always shows the dialog, even
        /// while scripting. Choice 1 opens EO variables, 2 checks results, 3 opens solve options,
        /// and 4 opens the control panel and starts a run.
        /// </summary>
        private void DoNavigate2(string title, string msg)
        {
            DialogDriver dlgDriver = new DialogDriver();
            int choice = dlgDriver.ShowSuperNextDlg("next_eo_sync", title, msg);
            switch (choice)
            {
                case 1:
                    NavigateTo(NavigationGroupKeys.SimulationGroup, String.Format("{0}.{1}", ApwnResources.BrowserEOConfiguration, ApwnResources.BrowserEOVariables));
                    break;
                case 2:
                    this.ExecuteCheckResult(null);
                    break;
                case 3:
                    NavigateTo(NavigationGroupKeys.SimulationGroup, String.Format("{0}.{1}", ApwnResources.BrowserEOConfiguration, ApwnResources.BrowserSolveOptions));
                    break;
                case 4:
                    ExecuteShowControlPanelCommand(null);
                    OnRunRun();
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// Shows an OK/Cancel box and, only on OK, navigates to the Run Status page of the given
        /// group. The simulation group reaches it under the results summary node, and the
        /// properties group under the results node. For any other group key, no box is shown at
        /// all.
        /// </summary>
        private void PutUpDB(string group, string title, string msg)
        {
            if (group == NavigationGroupKeys.SimulationGroup)
            {
                MMMessageBoxResult result = MMMessageBox.Show(this, msg, title,
                    (MMMessageBoxButton)MMMessageBoxButton.OKCancel, (MMMessageBoxImage)MMMessageBoxImage.None,
                    false, 1, "apwn.chm", -1);
                if (result == MMMessageBoxResult.OK)
                {
                    // Point to the Run Status page first.
                    EventAggregator.GetEvent<NavigateToEvent>().Publish(
                    new NavigateToEventArgs
                    {
                        Group = NavigationGroupKeys.SimulationGroup,
                        Path = String.Format("{0}.{1}", ApwnResources.BrowserResultsSummary, ApwnResources.BrowserRunStatus),
                        TabName = ApwnResources.StatusTabHeader
                    });
                }
            }
            else if (group == NavigationGroupKeys.PropertiesGroup)
            {
                MMMessageBoxResult result = MMMessageBox.Show(this, msg, title,
                        (MMMessageBoxButton)MMMessageBoxButton.OKCancel, (MMMessageBoxImage)MMMessageBoxImage.None,
                        false, 1, "apwn.chm", -1);
                if (result == MMMessageBoxResult.OK)
                {
                    EventAggregator.GetEvent<NavigateToEvent>().Publish(
                          new NavigateToEventArgs
                          {
                              Group = NavigationGroupKeys.PropertiesGroup,
                              Path = String.Format("{0}.{1}", ApwnResources.BrowserResults, ApwnResources.BrowserRunStatus),
                              TabName = ApwnResources.StatusTabHeader
                          });
                }
            }
        }
        /// <summary>
        /// Error variant of the EO sync dialog with five choices. Choice 1 opens a dialog through
        /// HappFuncs. Choices 2 to 4 navigate to EO variables, Run Status and solve options. Choice
        /// 5 opens the control panel and runs.
        /// </summary>
        private void DoNavigate3(string title, string msg)
        {
            DialogDriver dlgDriver = new DialogDriver();
            int choice = dlgDriver.ShowSuperNextDlg("next_eo_sync_err", title, msg);
            switch (choice)
            {
                case 1:
                    HappFuncs.HappDialogM("EO error dialog");
                    break;
                case 2:
                    NavigateTo(NavigationGroupKeys.SimulationGroup, String.Format("{0}.{1}", ApwnResources.BrowserEOConfiguration, ApwnResources.BrowserEOVariables));
                    break;
                case 3:
                    NavigateTo(NavigationGroupKeys.SimulationGroup, String.Format("{0}.{1}", ApwnResources.BrowserResultsSummary, ApwnResources.BrowserRunStatus));
                    break;
                case 4:
                    NavigateTo(NavigationGroupKeys.SimulationGroup, String.Format("{0}.{1}", ApwnResources.BrowserEOConfiguration, ApwnResources.BrowserSolveOptions));
                    break;
                case 5:
                    ExecuteShowControlPanelCommand(null);
                    OnRunRun();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Dialog shown when the properties problem is complete. Choice 1 runs the problem and
        /// choice 2 switches to the flowsheet.
        /// </summary>
        private void DoNavigate4(string title, string msg)
        {
            DialogDriver dlgDriver = new DialogDriver();
            int choice = dlgDriver.ShowSuperNextDlg("next_prop_complete", title, msg);
            switch (choice)
            {
                case 1:
                    // The flag is saved so that forcing it to true only affects this one run. It
                    // is restored right after OnRunRun returns, so the changed value is only seen
                    // while the run command executes.
                    bool oldITOnly = disableITOnly;
                    if (CanRun()) //Back to Define
                        disableITOnly = true;
                    ExecuteShowControlPanelCommand(null);
                    OnRunRun();
                    disableITOnly = oldITOnly;
                    break;
                case 2:
                    // Switch to the flowsheet view
                    int ndx = GetFlowsheetView();
                    // GetFlowsheetView returns -1 when there is no flowsheet view. The bar
                    // selection is then left alone, but the document mode is still switched to
                    // Flowsheet.
                    if (ndx != -1)
                        NavigatorBar.NavigatorViews[ndx].IsSelected = true;
                    ApwnDocument doc = (Application as ApwnApplication).ActiveDocument as ApwnDocument;
                    if (doc != null)
                        doc.ActiveMode = ProblemModes.Flowsheet;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// True only when the solver stopped in a convergence error or a run error state. Every
        /// other run state gives false.
        /// </summary>
        private bool CanReadBackResult()
        {
            bool res = false;

            ApwnDocument doc = (Application as ApwnApplication).ActiveDocument as ApwnDocument;
            if (doc.Case.Solver.RunState == CxsSolverRunState.ConvergenceError ||
             doc.Case.Solver.RunState == CxsSolverRunState.RunError)
                res = true;

            return res;
        }

        /// <summary>
        /// Pulls form data, makes the HappRunM call, then pulls data again. After that it reports
        /// whether the control panel is on screen and asks MmgSor for the error run status. A
        /// nonzero status starts the next-input step.
        /// </summary>
        private void OnRunReadBackResult()
        {
            ApwnDocument doc = (Application as ApwnApplication).ActiveDocument as ApwnDocument;

            // Pull up the data
            doc.UpdateAllForms(new UpdateAllEventArgs(), this);
            HappFuncs.HappRunM(3);

            // Pull some more data over to see if there is an idle stop
            doc.UpdateAllForms(new UpdateAllEventArgs(), this);

            int IdObj = 0; 
            ControlPanelView cpView = FindNamedPaneScreen(ValvoTec.Infrastructure.ScreenFactoryKeys.ControlPanelScreenFactory) as ControlPanelView;
            // The control panel counts as shown only if it is loaded and still has a visual
            // parent. A pane that is loaded but detached from the visual tree passes 0.
            if (cpView != null && cpView.IsLoaded && VisualTreeHelper.GetParent(cpView) != null)
            {
                IdObj = 1;
            }
            int errStatus = MmgSor.HasErrorRunStatus(3, IdObj);
            if (errStatus != 0)
            {
                NextInput_Executed(null, new RoutedEventArgs());
            }
        }


        /// <summary>
        /// Enables the command only when an active document is not in Results mode. In every other
        /// case the arguments are left untouched, so CanExecute stays false and the event is not
        /// marked handled, which lets it keep routing.
        /// </summary>
        private void NextInput_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (HasActiveDocument(null))
            {
                ApwnApplication app = Application as ApwnApplication;
                if (app != null && app.ActiveDocument.ActiveMode != ProblemModes.Results)
                {
                    e.CanExecute = true;
                    e.Handled = true;
                }
            }
        }

        #region Model palette related code

        /// <summary>
        /// Wrapper for a dependency property whose value is kept current by
        /// ShowModelPaletteCommand_CanExecute.
        /// </summary>
        public bool HasActiveModelPalette
        {
            get { return (bool)GetValue(HasActiveModelPaletteProperty); }
            set { SetValue(HasActiveModelPaletteProperty, value); }
        }

        /// <summary>
        /// Toggles the palette: an open palette is closed, otherwise one is shown. Nothing happens
        /// without an active document.
        /// </summary>
        private void ShowModelPaletteCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (_activeDocument != null)
            {
                var modelLibraryPresenter = UnityContainer.Resolve<IModelLibraryPresenter>();
                if (modelLibraryPresenter != null)
                {
                    if (modelLibraryPresenter.ActivePalette != null)
                        modelLibraryPresenter.CloseModelLibraryPalette();
                    else
                        modelLibraryPresenter.ShowModelLibraryPalette();
                }
            }
        }

        /// <summary>
        /// Besides setting CanExecute, this refreshes HasActiveModelPalette every time WPF
        /// requeries the command. The value is forced to false when running as the properties-only
        /// environment.
        /// </summary>
        private void ShowModelPaletteCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = HasActiveDocument(null);

            if (_activeDocument != null)
            {
                if (SystemEnvironment.IsAspenProperties)
                {
                    HasActiveModelPalette = false;
                }
                else
                {
                    var modelLibraryPresenter = UnityContainer.Resolve<IModelLibraryPresenter>();
                    if (modelLibraryPresenter != null)
                        HasActiveModelPalette = modelLibraryPresenter.ActivePalette != null;
                }
            }

            // PropertyChanged is raised on every requery, even when the value did not change, so
            // bindings re-read the property each time.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs("HasActiveModelPalette"));
        }

        #endregion

        #region Model view file commands and properties

        /// <summary>
        /// The command has no can-execute delegate, so it is always enabled once created.
        /// </summary>
        public ICommand InvokeTestCommand
        {
            get
            {
                if (_invokeTestCommand == null)
                {
                    _invokeTestCommand = new DelegateCommand<object>(
                        ExecuteInvokeTestCommand);
                }

                return _invokeTestCommand;
            }
        }

        /// <summary>
        /// Runs the InvokeTest custom action on the data provider from the container. Any exception
        /// the action throws is caught and discarded, so the command reports no failure.
        /// </summary>
        private void ExecuteInvokeTestCommand(object arg)
        {
            CxsDataProvider doc = UnityContainer.Resolve<CxsDataProvider>();

            try
            {
                doc.InvokeAction("Top.appModelV8.Custom Actions", "InvokeTest", false /*No backup*/);
            }
            catch (Exception ex)
            {
            }
        }

        #region Help menu commands
        public ICommand AboutAppCommand
        {
            get
            {
                if (_aboutAppCommand == null)
                {
                    _aboutAppCommand = new DelegateCommand<object>(
                        ExecuteAboutAppCommand);
                }

                return _aboutAppCommand;
            }
        }

        /// <summary>
        /// Joins three version parts with dots. For example, the parts "12", "1" and "345" give
        /// "12.1.345".
        /// </summary>
        private static string _MVGetAppVersion()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(MMVersionHelper.MVGetVersionStringM());
            sb.Append(".");
            sb.Append(MMVersionHelper.MVGetDashM());
            sb.Append(".");
            sb.Append(MMVersionHelper.MVGetBuildNumberM());
            return sb.ToString();
        }

        /// <summary>
        /// Builds the legal text in a fixed order: the acknowledgements, then the version
        /// description minus its first line, then a custom recdef line if one is defined, and last
        /// the box's own Legal text.
        /// </summary>
        private static string _MVGetLegal(BelneLia.AboutBox.AspenAboutBox aboutDlg)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("The flowsheet graphics and plot components of LanroVex® were developed by LorbeMex, Inc.\r\n\r\n");
            sb.Append("This software includes NIST Standard Reference Database 103b: NIST Thermodata Engine Version 10.4." + " \r\n\r\n");
            sb.Append("The software includes data from the 2020 version of the AIChE® DIPPR® database. " +
                "Design Institute for Physical Property Data and its acronym DIPPR® are registered trademarks of the American Institute of Chemical Engineers (AIChE®) and are used by permission.");
            string description = MMVersionHelper.MVGetVersionDescriptionM();
            // Only the text after the first newline is kept. For "V1\nNotes" this appends "Notes".
            // A description with no newline adds nothing.
            int index = description.IndexOf('\n');
            if (index != -1)
            {
                sb.Append("\r\n\r\n");
                sb.Append(description.Substring(index + 1));
            }

            string userDef = MMVersionHelper.MDgetudefM();
            if (userDef.Length > 0)
            {

                sb.Append("\r\nCustom recdef: ");
                sb.Append(userDef);
            }

            sb.Append("\r\n\r\n");
            // This reads the box's existing Legal value before ExecuteAboutAppCommand overwrites
            // it with this method's result. Keeping that order keeps the box's default text at the
            // end.
            sb.Append(aboutDlg.Legal);

            return sb.ToString();
        }

        /// <summary>
        /// Closes the application menu, then builds and shows a non-modal about box with a wait
        /// cursor. The cursor is restored in the finally block whether or not building the box
        /// succeeded.
        /// </summary>
        private void ExecuteAboutAppCommand(object arg)
        {
            CloseApplicationMenu();

            BelneLia.AboutBox.AspenAboutBox aboutDlg = null;
            Cursor originalCursor = Cursor;
            try
            {
                this.Cursor = Cursors.Wait;
                aboutDlg = new BelneLia.AboutBox.AspenAboutBox();
                aboutDlg.AppName = MMVersionHelper.MVGetProductNameM();

                aboutDlg.BeginCopyDate = "1981";
                aboutDlg.EndCopyDate = MMVersionHelper.MVGetCopyRightYear();
                aboutDlg.ExternalVersion = SystemEnvironment.ExternalVersionString;
                aboutDlg.AppVersion = _MVGetAppVersion();
                aboutDlg.Legal = _MVGetLegal(aboutDlg);
                string licInfo = MMVersionHelper.DCGetLicenceInfoM();
                // If the licence info is non-empty and does not start with '=', the text before
                // the first '=' is put in front of the box's existing LicenseInfo. For example,
                // "Network=abc" adds "Network" in front.
                if (licInfo.Length > 0 && licInfo[0] != '=') //licence type case unknown
                {
                    aboutDlg.LicenseInfo = licInfo.Substring(0, licInfo.IndexOf('=')) + aboutDlg.LicenseInfo;
                }
                aboutDlg.Show();
            }
            catch (Exception ex)
            {

            }
            finally
            {
                this.Cursor = originalCursor;
            }
            // aboutDlg is still null only if creating the box itself threw. In that case a message
            // box is shown instead.
            if (aboutDlg == null)
                MMMessageBox.Show(this, ApwnResources.AboutDlgReg, "");
        }
        #endregion

        #region Options
        /// <summary>
        /// Enabled only when there is an active document, and bound to Ctrl+F7.
        /// </summary>
        public ICommand OptionsCommand
        {
            get
            {
                if (_optionsCommand == null)
                {
                    _optionsCommand = new ApwnCommand<object>(
                        ExecuteOptionsCommand, HasActiveDocument, this, new KeyGesture(Key.F7, ModifierKeys.Control));
                }

                return _optionsCommand;
            }
        }

        //this is internal to be easily called by DLGCHECK.
        internal void ExecuteOptionsCommand(object arg)
        {
            Type optionsDlg = null;
            if (SystemEnvironment.IsAspenProperties)
                optionsDlg = UnityContainer.Resolve<MMFormsCatalog>().LookupControlType("WpfSimdll.RunSettingsDlgAP");
            else
                optionsDlg = UnityContainer.Resolve<MMFormsCatalog>().LookupControlType("WpfSimdll.RunSettingsDlg");
            if (optionsDlg != null)
            {
                // The result is null if the resolved object is not a Window. In that case no
                // dialog is shown.
                Window window = UnityContainer.Resolve(optionsDlg) as Window;
                if (arg != null)
                {
                    try
                    {
                        optionsDlg.InvokeMember("InitialTab", BindingFlags.SetProperty, null, window, new object[] { arg.ToString() });
                    }
                    catch (Exception)
                    {
                    }
                    
                }
                if (window != null)
                {
                    window.Owner = Window.GetWindow(this);
                    window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    window.ShowDialog();
                    // The run commands are refreshed only after the modal dialog closes, so
                    // changed settings show up in the run command states.
                    ApwnDocument doc = (Application as ApwnApplication).ActiveDocument as ApwnDocument;
                    doc.RefreshRunCommands();
                }
            }
        }
        #endregion

        #region BatchOptions
        public ICommand BatchOptionsCommand
        {
            get
            {
                if (_batchOptionsCommand == null)
                {
                    _batchOptionsCommand = new ApwnCommand<object>(
                        ExecuteBatchOptionsCommand, CanExecute_BatchOptionsCommand);
                }
                return _batchOptionsCommand;
            }
        }
        /// <summary>
        /// Navigates to the batch options setup page of the batch process that contains the current
        /// flowsheet. A null root aborts. An empty root means the top level and needs no prefix.
        /// Otherwise "Blocks." is placed before each dot-separated segment. For example, root
        /// "B1.B2" gives the prefix "Blocks.B1.Blocks.B2.", followed by the convergence node,
        /// ".Batch-Options." and the setup node.
        /// </summary>
        internal void ExecuteBatchOptionsCommand(object arg)
        {
            if (!(SystemEnvironment.IsAspenProperties) && (ShellActiveDocument.IsCurrentFlowsheetBatch))
            {
                string treeIndex = ApwnFlowsheetControl.GetBatchProcessRoot(ShellActiveDocument.Case, ShellActiveDocument.CurrentFlowsheetPath);
                if (treeIndex == null)
                {
                    return;
                }
                string treePrefix = string.Empty;
                if (treeIndex != string.Empty)
                {
                    treePrefix = "Blocks." + treeIndex.Replace(".", ".Blocks.") + ".";
                }
                NavigateTo(NavigationGroupKeys.SimulationGroup, (treePrefix + ApwnResources.BrowserConvergence + ".Batch-Options." + ApwnResources.Browser_BatchOptions_Setup));
            }
        }
        /// <summary>
        /// Every check can only clear the result, so the command is enabled only when all of these
        /// hold: there is an active document, this is not the properties-only environment, the
        /// current flowsheet is batch, and the mode is neither Properties nor Results.
        /// </summary>
        private bool CanExecute_BatchOptionsCommand(object arg)
        {
            bool result = true;
            if (!(HasActiveDocument(null)))
            {
                result = false;
            }
            if (SystemEnvironment.IsAspenProperties)
            {
                result = false;
            }
            if (_activeDocument != null && !_activeDocument.IsCurrentFlowsheetBatch)
            {
                result = false;
            }
            if (_activeDocument != null && _activeDocument.ActiveMode == ProblemModes.Properties)
            {
                result = false;
            }
            if (_activeDocument != null && _activeDocument.ActiveMode == ProblemModes.Results)
            {
                result = false;
            }
            return result;
        }
        #endregion

        #region BatchUnitProcedures
        public ICommand BatchUnitProceduresCommand
        {
            get
            {
                if (_batchUnitProceduresCommand == null)
                {
                    _batchUnitProceduresCommand = new ApwnCommand<object>(
                        ExecuteBatchUnitProceduresCommand, CanExecute_BatchUnitProceduresCommand);
                }
                return _batchUnitProceduresCommand;
            }
        }
        /// <summary>
        /// Uses the same batch-root path rule as ExecuteBatchOptionsCommand, but ends at the "Unit
        /// Procedures" node under that root.
        /// </summary>
        internal void ExecuteBatchUnitProceduresCommand(object arg)
        {
            if (!(SystemEnvironment.IsAspenProperties) && (ShellActiveDocument.IsCurrentFlowsheetBatch))
            {
                string treeIndex = ApwnFlowsheetControl.GetBatchProcessRoot(ShellActiveDocument.Case, ShellActiveDocument.CurrentFlowsheetPath);
                if (treeIndex == null)
                {
                    return;
                }
                string treePrefix = string.Empty;
                if (treeIndex != string.Empty)
                {
                    treePrefix = "Blocks." + treeIndex.Replace(".", ".Blocks.") + ".";
                }
                NavigateTo(NavigationGroupKeys.SimulationGroup, (treePrefix + "Unit Procedures"));

            }
        }
        private bool CanExecute_BatchUnitProceduresCommand(object arg)
        {
            // The current flowsheet path is refreshed first, so the batch test below sees the
            // flowsheet that is current now. CanExecute_BatchOptionsCommand does not refresh it.
            RefreshCurrentFlowsheetPath();
            bool result = true;
            if (!(HasActiveDocument(null)))
            {
                result = false;
            }
            if (SystemEnvironment.IsAspenProperties)
            {
                result = false;
            }
            if (_activeDocument != null && !_activeDocument.IsCurrentFlowsheetBatch)
            {
                result = false;
            }
            if (_activeDocument != null && _activeDocument.ActiveMode == ProblemModes.Properties)
            {
                result = false;
            }
            if (_activeDocument != null && _activeDocument.ActiveMode == ProblemModes.Results)
            {
                result = false;
            }
            return result;
        }
        #endregion
        /// <summary>
        /// Enabled only while there is an active document.
        /// </summary>
        public ICommand VariableExplorerCommand
        {
            get
            {
                if (_variableExplorerCommand == null)
                {
                    _variableExplorerCommand = new DelegateCommand<object>(
                        ExecuteVariabeExlorerCommand, HasActiveDocument);
                }

                return _variableExplorerCommand;
            }
        }
        private void ExecuteVariabeExlorerCommand(object arg)
        {

            // Asks the form content screen factory to open the variable explorer form, with its
            // type looked up by name in the forms catalog. It opens in a new tab in the same
            // window at the default location.
            UnityContainer.Resolve<IEventAggregator>().GetEvent<ShowScreenEvent>().Publish(new ShowScreenEventArgs
            {
                ScreenFactoryKey = ValvoTec.Infrastructure.ScreenFactoryKeys.ApwnFormContentFactory,
                ScreenSubject = new ApwnFormScreenSubject
                {
                    ShowFormArgs = new ShowFormEventArgs
                    {
                        FormType = UnityContainer.Resolve<MMFormsCatalog>().LookupControlType("VARIABLEEXPLORER.VARIABLEEXPLORER"),
                        FormKey = "Variable Explorer",
                        Header = ApwnResources.VariableExplorer,
                    }
                },
                CreateNewTab = true,
                CreateNewWindow = false,
                InitialLocation = ScreenLocation.Default
            });

        }

        #endregion
    }
}
