/*
 * Implements the window's flowsheet, report, history, messages and related ribbon commands as
 * lazily created command objects whose execute and can-execute delegates check the application's
 * active document and its problem mode. Flowsheet requests go through ShowScreen with a screen
 * subject built from a "subject$parentPath" argument. When an ini key is open, they also open a
 * second flowsheet screen through a presenter resolved from the Unity container. The report
 * commands show an information message box instead of the reports dialog when CanReport or
 * CanReportInPropertiesMode is false, and GroupRunModeCommand clears the second flag. Several
 * commands hand a fixed code or dialog name to HappFuncs, and the Messages command toggles a
 * bottom pane whose key depends on whether the mode is PSV.
 */
using System;
using System.IO;
using System.Windows;
using System.Security.Permissions;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Timers;
using System.Linq;
using System.Security.Authentication;
using System.Security.Principal;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Windows.Forms;

using Microsoft.Practices.Composite.Presentation.Commands;
using Microsoft.Practices.Unity;

using BelneLia.Visualisation.CommonShell;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.Visualisation.CommonShell.Infrastructure.Wpf;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.Visualisation.CommonShell.Infrastructure;

using ValvoTec.Infrastructure;

using Microsoft.Practices.Composite.Events;
using BelneLia.LanroVex.AddInContracts;

using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;


using Infragistics.Windows.Ribbon.Events;

using BelneLia.LanroVex.MMForms;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using System.Collections.Concurrent;
using BelneLia.LanroVex.WpfSimdll;
using BelneLia.LanroVex.WpfFindComponent;
using System.ComponentModel;

namespace ValvoTec
{
    public partial class ValvoTecWindow : CommonShellWindow, IDialogManager, INotifyPropertyChanged
    {
        #region Command Handler implemention

        /// <summary>
        /// The Command Handler for Control Panel tab like buttons
        /// </summary>
        internal void ExecuteShowControlPanelCommand(object arg)
        {
            // The direct cast throws if Application is some other type, so the null check here
            // only covers a null Application.
            ApwnApplication app = (ApwnApplication)Application;
            if (app != null && app.ActiveDocument != null)
            {
                // In PSV mode the control panel is not shown, and the command does nothing.
                if(app.ActiveDocument.ActiveMode == ProblemModes.PSV)
                {
                    return;
                }
                // An AmbiguousMatchException raised while showing the screen is swallowed, so the
                // command then has no visible effect.
                try
                {
                    this.ShowScreen(new ShowScreenEventArgs { PaneName = ScreenFactoryKeys.ControlPanelScreenFactory, ScreenFactoryKey = ScreenFactoryKeys.ControlPanelScreenFactory });
                }
                catch (AmbiguousMatchException)
                {
                }
            }
        }

        /// <summary>
        /// Always enabled, because the handler itself ignores a missing document and PSV mode.
        /// </summary>
        private bool CanExecuteShowControlPanelCommand(object arg)
        {
            return true;
        }

        #endregion

        #region Command Property implementation

        /// <summary>
        /// Created on first access and cached in _showFlowsheetCommand, so every binding shares one
        /// instance. It routes to ExecuteFlowsheetCommand3, not ExecuteFlowsheetCommand.
        /// </summary>
        public ICommand ShowFlowsheetCommand
        {
            get
            {
                if (_showFlowsheetCommand == null)
                {
                    _showFlowsheetCommand = new ApwnCommand<object>(ExecuteFlowsheetCommand3, CanExecuteFlowsheetCommand3);
                }
                return _showFlowsheetCommand;
            }
        }

        /// <summary>
        /// Enabled only when the active document is an ApwnDocument in Sim or PSV mode. It returns
        /// false when Application is not an ApwnApplication or there is no document.
        /// </summary>
        private bool CanExecuteFlowsheetCommand3(object arg)
        {
            ApwnApplication app = Application as ApwnApplication;
            if (app != null)
            {
                var document = app.ActiveDocument as ApwnDocument;
                return document != null && (document.ActiveMode == ProblemModes.Sim || document.ActiveMode == ProblemModes.PSV);
            }
            return false;
        }

        /// <summary>
        /// A null argument opens the root flowsheet. Otherwise the argument's string is split at
        /// its last '$', for example "B1$Top.Sub" gives pane name and subject "B1" and
        /// fatherNodePath "Top.Sub". A non-null argument must contain '$', or Substring gets a
        /// length of -1 and throws.
        /// </summary>
        public void ExecuteFlowsheetCommand(object arg)
        {
            ApwnApplication apwnApp = Application as ApwnApplication;
            // The cast below requires the active document to be an ApwnDocument.
            if (apwnApp != null && apwnApp.ActiveDocument != null)
            {
                // Suspend refresh to block the refresh automatism from generic view updating.
                ((ApwnDocument)apwnApp.ActiveDocument).SuspendRefresh = true;

                // The navigation group is SimulationGroup in Sim mode and PSVPlusGroup in every
                // other mode.
                this.ShowScreen(new ShowScreenEventArgs
                {
                    PaneName = arg == null ? ScreenFactoryKeys.FlowsheetScreenFactory : arg.ToString().Substring(0, arg.ToString().LastIndexOf('$')),
                    ScreenFactoryKey = ScreenFactoryKeys.FlowsheetScreenFactory,
                    ScreenSubject = new StringScreenSubject
                    {
                        NavigationGroupKey = apwnApp.ActiveDocument.ActiveMode == ProblemModes.Sim ? NavigationGroupKeys.SimulationGroup : NavigationGroupKeys.PSVPlusGroup,
                        subject = arg == null ? null : arg.ToString().Substring(0, arg.ToString().LastIndexOf('$')),
                        fatherNodePath = arg == null ? null : arg.ToString().Substring(arg.ToString().LastIndexOf('$') + 1),
                    }
                });

                // SuspendRefresh is set back to false at Loaded priority, after the
                // refresh operations queued by showing the screen have run.
                this.Dispatcher.BeginInvoke(new Action(() => ((ApwnDocument)apwnApp.ActiveDocument).SuspendRefresh = false), DispatcherPriority.Loaded);
                // Receives the whole unsplit argument, including the part after '$'. It gets null
                // when the argument is null or is not a string.
                TryShowNewFlowsheetScreen(arg as string);
            }
        }

        /// <summary>
        /// Does nothing unless the UseNewFlowsheetScreen ini key is open and a presenter resolves.
        /// It always uses SimulationGroup, whatever the active mode.
        /// </summary>
        private void TryShowNewFlowsheetScreen(string hierarchy)
        {
            if (!SystemEnvironment.IsMmgIniKeyOpen("UseNewFlowsheetScreen"))
            {
                return;
            }

            // A null container makes the null-conditional yield null, which fails the type pattern
            // and returns early.
            if (!(UnityContainer?.TryResolve<IFlowsheetScreenPresenter>() is IFlowsheetScreenPresenter flowsheetScreenPresenter))
            {
                return;
            }

            flowsheetScreenPresenter.ShowFlowsheetScreen(NavigationGroupKeys.SimulationGroup, hierarchy);
        }

        /// <summary>
        /// Uses the whole argument as pane name and subject, with no parent path, always in
        /// SimulationGroup and without suspending refresh. The argument must be non-null.
        /// </summary>
        public void ExecuteFlowsheetCommand2(object arg)
        {
            ApwnApplication app = (ApwnApplication)Application;
            if (app != null && app.ActiveDocument != null)
            {
                this.ShowScreen(new ShowScreenEventArgs
                {
                    PaneName = arg.ToString(),
                    ScreenFactoryKey = ScreenFactoryKeys.FlowsheetScreenFactory,
                    ScreenSubject = new StringScreenSubject
                    {
                        NavigationGroupKey = NavigationGroupKeys.SimulationGroup,
                        subject = arg.ToString(),
                        fatherNodePath = null
                    }
                });
            }
        }

        // This one is called when original flowsheet command tiggered.
        public void ExecuteFlowsheetCommand3(object arg)
        {
            // Silently does nothing when there is no active document or it is not an ApwnDocument.
            var app = Application as ApwnApplication;
            if (app != null && app.ActiveDocument != null)
            {
                var document = app.ActiveDocument as ApwnDocument;
                if (document != null)
                {
                    // An empty string asks the document for its top-level hierarchy screen. The
                    // new flowsheet screen is then tried with a null hierarchy.
                    document.OnShowHierarchyScreen("");
                    TryShowNewFlowsheetScreen(null);
                }
            }
        }

        /// <summary>
        /// The gallery item keyed "rootFlowsheet" opens the root with a null argument. Any other
        /// item passes its Tag, which must then be in the "subject$parentPath" form that
        /// ExecuteFlowsheetCommand splits.
        /// </summary>
        private void ViewFlowsheet_ItemClicked(object sender, GalleryItemEventArgs e)
        {
            if (e.Item.Key.ToString() == "rootFlowsheet")
                this.ExecuteFlowsheetCommand(null);
            else
                this.ExecuteFlowsheetCommand(e.Item.Tag);
        }

        /// <summary>
        /// Cached like ShowFlowsheetCommand, and its can-execute rule is identical: an ApwnDocument
        /// in Sim or PSV mode.
        /// </summary>
        public ICommand ShowNewFlowsheetCommand
        {
            get
            {
                if (_showNewFlowsheetCommand == null)
                {
                    _showNewFlowsheetCommand = new ApwnCommand<object>(ExecuteNewFlowsheetCommand, CanExecuteNewFlowsheetCommand);
                }
                return _showNewFlowsheetCommand;
            }
        }

        private bool CanExecuteNewFlowsheetCommand(object arg)
        {
            ApwnApplication app = Application as ApwnApplication;
            if (app != null)
            {
                var document = app.ActiveDocument as ApwnDocument;
                return document != null && (document.ActiveMode == ProblemModes.Sim || document.ActiveMode == ProblemModes.PSV);
            }
            return false;
        }

        public void ExecuteNewFlowsheetCommand(object arg)
        {
            ApwnApplication app = Application as ApwnApplication;
            if (app != null && app.ActiveDocument != null)
            {
                var document = app.ActiveDocument as ApwnDocument;
                if (document != null)
                {
                    // Unlike ExecuteFlowsheetCommand3, this does not also try the ini-gated
                    // flowsheet screen.
                    document.OnShowNewHierarchyScreen("");
                }
            }
        }

        public ICommand ShowInputSummaryCommand
        {
            get
            {
                if (_showInputSummaryCommand == null)
                {
                    _showInputSummaryCommand = new ApwnCommand<object>(ExecuteShowInputSummaryCommand, HasActiveDocument, this, new KeyGesture(Key.I, ModifierKeys.Alt | ModifierKeys.Control ));
                }
                return _showInputSummaryCommand;
            }
        }

        private void ExecuteShowInputSummaryCommand(object _)
        {
            // Resolve runs outside the try, so a resolution failure propagates. Any exception from
            // InvokeAction is swallowed, and the command then just does nothing.
            var cxsProvider = UnityContainer.Resolve<CxsDataProvider>();
            try
            {
                cxsProvider.InvokeAction("Top.appModelV8.Custom Actions", "ShowInputSummary", false);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Enabled only with an active document and while no simulation is running, as
        /// CanExecuteReportCommand checks.
        /// </summary>
        public ICommand ReportCommand
        {
            get
            {
                if (_reportCommand == null)
                {
                    _reportCommand = new ApwnCommand<object>(ExecuteReportCommand, CanExecuteReportCommand);
                }
                return _reportCommand;
            }
        }

        private void ExecuteReportCommand(object arg)
        {
            // When reporting is not allowed, an information box replaces the dialog. Its title is
            // the case's application name, swapped for the localized product name when it equals
            // the plain product name.
            if (!CanReport)
            {
                string name = _activeDocument.Case.ApplicationName;
                if (name == MMVersionHelper.MVGetProductNameM()) name = MMVersionHelper.MVGetI18nProductNameM();
                MMMessageBox.Show(this, ApwnResources.CannotReport, name, MMMessageBoxButton.OK,
                                  MMMessageBoxImage.Information, false, 1, "apwn.chm", -1);
                return;
            }
            // The reports dialog is owned by the window that contains this control.
            DialogDriver shwnd = new DialogDriver();
            var window = Window.GetWindow(this);
            shwnd.ShowSimReportsDlg(window, UnityContainer);
        }

        private bool CanExecuteReportCommand(object arg)
        {
            if (!HasActiveDocument(arg))
                return false;
            if (IsSimRunning())
                return false;
            return true;
        }

        /// <summary>
        /// A plain DelegateCommand enabled by HasActiveDocument. Executing it only clears the
        /// properties-mode report flag.
        /// </summary>
        public ICommand GroupRunModeCommand
        {
            get
            {
                if (_groupRunModeCommand == null)
                {
                    _groupRunModeCommand = new DelegateCommand<object>(ExecuteGroupRunModeCommand, HasActiveDocument);
                }
                return _groupRunModeCommand;
            }
        }

        private void ExecuteGroupRunModeCommand(object arg)
        {
            // With this flag false, ReportCommandInPropertiesMode shows the mode message instead
            // of opening the dialog.
            CanReportInPropertiesMode = false;
        }

        public ICommand ReportCommandInPropertiesMode
        {
            get
            {
                if (_reportCommandInPropertiesMode == null)
                {
                    _reportCommandInPropertiesMode =
                        new ApwnCommand<object>(ExecuteReportCommandInPropertiesMode,
                                                CanExecuteReportCommandInPropertiesMode);
                }
                return _reportCommandInPropertiesMode;
            }
        }

        private void ExecuteReportCommandInPropertiesMode(object arg)
        {
            if (!CanReportInPropertiesMode)
            {
                // The label defaults to "Analysis", and Estimation is checked before Regression.
                // For example, a document with IsEstimationMode true formats "Estimation" into
                // ReportPropertiesType, even if IsRegressionMode is also true.
                String mode = "Analysis";
                // This path dereferences both as-casts directly, so it relies on an
                // ApwnApplication holding an ApwnDocument.
                ApwnDocument doc = (Application as ApwnApplication).ActiveDocument as ApwnDocument;
                if (doc.IsEstimationMode)
                {
                    mode = "Estimation";
                }
                else if (doc.IsRegressionMode)
                {
                    mode = "Regression";
                }
                string name = _activeDocument.Case.ApplicationName;
                if (name == MMVersionHelper.MVGetProductNameM()) name = MMVersionHelper.MVGetI18nProductNameM();
                string csMessage = String.Format(ApwnResources.ReportPropertiesType, mode);
                MMMessageBox.Show(this, csMessage, name, MMMessageBoxButton.OK, MMMessageBoxImage.Information,
                                  false, 1, "apwn.chm", -1);
                return;
            }
            // Same dialog driver as ReportCommand, but it opens the properties-mode variant of the
            // reports dialog.
            DialogDriver shwnd = new DialogDriver();
            var window = Window.GetWindow(this);
            shwnd.ShowSimReportsDlgInPropertiesMode(window, UnityContainer);
        }

        /// <summary>
        /// Needs only an active document. Unlike CanExecuteReportCommand, it does not block while a
        /// simulation is running.
        /// </summary>
        private bool CanExecuteReportCommandInPropertiesMode(object arg)
        {
            if (!HasActiveDocument(arg))
                return false;
            return true;
        }

        public ICommand EOReportCommand
        {
            get
            {
                if (_eoreportCommand == null)
                {
                    _eoreportCommand = new DelegateCommand<object>(ExecuteEOReportCommand, CanExecuteEOReportCommand);
                }
                return _eoreportCommand;
            }
        }

        private void ExecuteEOReportCommand(object arg)
        {
            // Delegates entirely to HappRunM with a fixed code; the return has no effect.
            HappFuncs.HappRunM(35);
            return;
        }

        private bool CanExecuteEOReportCommand(object arg)
        {
            if (!HasActiveDocument(arg))
                return false;
            return true;
        }

        public ICommand EOActiveBoundsCommand
        {
            get
            {
                if (_eoactiveboundsCommand == null)
                {
                    _eoactiveboundsCommand = new DelegateCommand<object>(ExecuteEOActiveBoundsCommand, CanExecuteEOActiveBoundsCommand);
                }
                return _eoactiveboundsCommand;
            }
        }

        private void ExecuteEOActiveBoundsCommand(object arg)
        {
            // Same pattern as the EO report command, with a different fixed code.
            HappFuncs.HappRunM(37);
            return;
        }

        private bool CanExecuteEOActiveBoundsCommand(object arg)
        {
            if (!HasActiveDocument(arg))
                return false;
            return true;
        }

        #region Command 'History Log'

        public ICommand HistoryCommand
        {
            get
            {
                if (_historyCommand == null)
                {
                    // Enabled by HasActiveDocument, and bound to Ctrl+Alt+H on this window.
                    _historyCommand = new ApwnCommand<object>(ExecuteHistoryCommand, HasActiveDocument, this, new KeyGesture( Key.H, ModifierKeys.Alt | ModifierKeys.Control));
                }
                return _historyCommand;
            }
        }

        private void ExecuteHistoryCommand(object arg)
        {
            HappFuncs.HappRunM(19);
        }
        #endregion

        #region Command 'EO Sync Errors'

        public ICommand EOSyncErrorsCommand
        {
            get
            {
                if (_eoSyncErrorsCommand == null)
                {
                    // Bound to Ctrl+Alt+E on this window.
                    _eoSyncErrorsCommand = new ApwnCommand<object>(ExecuteEOSyncErrorsCommand, CanExecuteEOSyncErrorsCommand, this, new KeyGesture(Key.E, ModifierKeys.Control | ModifierKeys.Alt));
                }
                return _eoSyncErrorsCommand;
            }
        }

        private void ExecuteEOSyncErrorsCommand(object arg)
        {
            HappFuncs.HappDialogM("EO error dialog");
        }

        /// <summary>
        /// Returns false with no document or while the solver thread is active. With an
        /// ApwnApplication, it is enabled only when the simulation is not running and HappFuncs
        /// agrees. With any other application type that has a document, it is enabled.
        /// </summary>
        private bool CanExecuteEOSyncErrorsCommand(object arg)
        {
            if (!HasActiveDocument(arg)) return false;
            if (MmgSor.SolverThreadIsActive()) return false;
            if (this.Application is ApwnApplication apwnApp)
            {
                // The cast requires the active document to be an ApwnDocument.
                if (((ApwnDocument)apwnApp.ActiveDocument).IsSimNotRunning)
                    return HappFuncs.HappCanExecuteEOSyncErrorsCommandM();
                return false;
            }
            return true;
        }

        #endregion

        #region Command 'Show Messages'

        public ICommand ShowMessagesCommand
        {
            get
            {
                if (_showMessagesCommand == null)
                {
                    // Uses the parameterless ApwnCommand form, so neither delegate receives a
                    // command argument.
                    _showMessagesCommand = new ApwnCommand(ExecuteShowMessagesCommand, CanExecuteShowMessagesCommand);
                }
                return _showMessagesCommand;
            }
        }

        private void ExecuteShowMessagesCommand()
        {
            // PSV mode toggles the "PsvMessageScreen" pane with a fixed initial size. Other modes
            // toggle the prompt view pane at its default size.
            if (ActiveMode == ProblemModes.PSV)
            {
                SwitchMessagePaneVisibility("PsvMessageScreen", true);
                return;
            }

            SwitchMessagePaneVisibility(ScreenFactoryKeys.PromptViewFactory, false);
        }

        /// <summary>
        /// Acts as a toggle. If the mode's message pane is displayed, the pane named by key is
        /// closed; otherwise it is opened in the bottom pane. HasMessagePaneDisplayed checks the
        /// same key for the same mode, so close and open target one pane.
        /// </summary>
        private void SwitchMessagePaneVisibility(string key, bool setInitialSize)
        {
            if (HasMessagePaneDisplayed)
            {
                this.CloseNamedPane(key);
            }
            else
            {
                ShowScreenEventArgs showArgs = new ShowScreenEventArgs
                {
                    PaneName = key,
                    ScreenFactoryKey = key,
                    InitialLocation = ScreenLocation.BottomPane
                };
                if (setInitialSize)
                {
                    // A 150 by 150 initial size is applied only when the caller asks, which only
                    // the PSV path does.
                    showArgs.InitialSize = new Size(150, 150);
                }
                this.ShowScreen(showArgs);
            }
        }

        /// <summary>
        /// Because this runs on every command requery, change notification for
        /// HasMessagePaneDisplayed is raised each time the UI re-evaluates the command.
        /// </summary>
        private bool CanExecuteShowMessagesCommand()
        {
            // Tells the UI framework to update the notifications on the Show/Hide Messages button.
            OnPropertyChanged("HasMessagePaneDisplayed");
            return true;
        }

        public ProblemModes ActiveMode
        {
            get
            {
                // Falls back to Sim when there is no ApwnApplication or no active document, so
                // callers treat that case as non-PSV.
                return (this.Application as ApwnApplication)?.ActiveDocument?.ActiveMode ?? ProblemModes.Sim;
            }
        }

        /// <summary>
        /// Indicates whether the Messages pane is currently visible. Used by the UI framework, 
        /// such as by the Show/Hide Messages button.
        /// </summary>
        public bool HasMessagePaneDisplayed
        {
            // Outside PSV, the prompt view pane must be found and be an ApwnDocumentControl. In
            // PSV, any non-null "PsvMessageScreen" pane counts as displayed.
            get => ((ActiveMode != ProblemModes.PSV) && (FindNamedPaneScreen(ScreenFactoryKeys.PromptViewFactory) is ApwnDocumentControl))
                || ((ActiveMode == ProblemModes.PSV) && (FindNamedPaneScreen("PsvMessageScreen") != null));
        }

        #endregion

        #endregion

        /// <summary>
        /// Skips events already handled. When the event has a source, bRunAfterInputIsComplete is
        /// forced true for the duration of NextInputFn, then set back to its previous value.
        /// </summary>
        private void OnNextButtonClickedEvent(NextButtonClickedEventArgs args)
        {
            if (!args.Handled)
            {
                bool bOldSate = this.bRunAfterInputIsComplete;
                if (args.Source != null)
                {
                    this.bRunAfterInputIsComplete = true;
                }
                NextInputFn();
                this.bRunAfterInputIsComplete = bOldSate;
            }
        }

        /// <summary>
        /// Toggles the integer "value" at args.Path. A stored 0 becomes 1, and anything else,
        /// including a null or unconvertible value, becomes 0. A null argument or empty path does
        /// nothing.
        /// </summary>
        private void OnFindPropertiesEvent(FindPropertiesEventArgs args)
        {
            if (args == null || string.IsNullOrEmpty(args.Path))
            {
                return;
            }

            // Store the current selection to restore it when the dialog is cancelled
            int errcpt0 = MmgSor.MMinqcpt();
            int errpgc0 = MmgSor.MMinqpgc();
            int compno0 = MmgSor.MMinqnec();

            CxsDataProvider dataProvider = UnityContainer.Resolve<CxsDataProvider>();
            if (dataProvider != null)
            {
                int? oldValue = CxsConverter.ValueToInt32(dataProvider.BatchGet(args.Path, "value", null));
                if (oldValue != null && 0 == oldValue)
                {
                    dataProvider.BatchSet(args.Path, "value", null, 1);
                }
                else
                {
                    dataProvider.BatchSet(args.Path, "value", null, 0);
                }
            }

            // if the create properties dialog is cancelled then re-select the node
            // that had the selection before launching the dialog
            if (DefaultCreatePropertyDialog.IsCancelled)
            {
                // Restores only when the create-properties dialog reports itself cancelled.
                // Otherwise the selection left by the toggle stays.
                MmgSor.MMsetcpt(errcpt0);
                MmgSor.MMsetpgc(errpgc0);
                MmgSor.MMsetnec(compno0);
            }
        }

        /// <summary>
        /// Skips PSV mode only. With no active document it still falls through and calls
        /// NextInputFn.
        /// </summary>
        private void NextInput_Executed(object sender, RoutedEventArgs arg)
        {
            if (_activeDocument != null)
            {
                if (ProblemModes.PSV == _activeDocument.ActiveMode)
                {
                    // this method shouldn't be executed under PSV problem type.
                    return;
                }
            }
            NextInputFn();
        }
    }
}
