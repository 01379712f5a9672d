/*
 * Runs the main shell window's startup and supplies a few state-driven properties. When the window
 * loads, it wires application events and builds the list of case file extensions accepted in the
 * current mode. It then queues onto the dispatcher any open, new-case or script request passed at
 * launch. In turbo start mode, a worker thread creates two named machine-wide events, blocks until
 * one fires, and returns to the UI thread through the captured SynchronizationContext, either to
 * close the application or to show the window and open the pending case. A workspace restore that
 * switches to the "PSVPlus" group can be cancelled when simulation results aren't ready, and the
 * PSV navigator group gets bindings so its enabled state, opacity and tooltip follow window
 * properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Windows.Threading;
using Belnelia.EnergyAnalysis.ClassLibrary;
using Belnelia.EnergyAnalysis.Integration;
using BelneLia.ActivationDashboard.Infrastructure;
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.Modules;
using BelneLia.LanroVex.Modules.ApwnApplication;
using LanroVex.Modules.ApwnBrowser;
using BelneLia.LanroVex.Modules.InContextGuidance;
using BelneLia.LanroVex.Modules.StartPage;
using BelneLia.LanroVex.Modules.TurboStart;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.HtmlHelp.HelpIntegration;
using Infragistics.Windows.Ribbon;
using Infragistics.Windows.Ribbon.Events;
using Microsoft.Practices.Unity;
using BelneLia.LanroVex.MMForms.SummaryGrid;
using System.Windows.Controls.Primitives;
using BelneLia.LanroVex.Localization;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using BelneLia.EquipmentAnalysis.UserInterface.PSVBrowser.New;
using Infragistics.Windows.OutlookBar;

namespace ValvoTec
{
    /// <summary>
    /// Interaction logic for ValvoTecWindow.xaml
    /// </summary>
    public partial class ValvoTecWindow : BelneLia.Visualisation.CommonShell.CommonShellWindow, IDialogManager, INotifyPropertyChanged
    {
        #region Overridden Method onRestoringScreenLayoutFromWorkspace

        /// <summary>
        /// Decides whether a workspace layout restore may go ahead. Setting eventArgs.Cancel stops
        /// it, and only an uncancelled restore presets the document mode and calls the base
        /// restore.
        /// </summary>
        protected override void OnRestoringScreenLayoutFromWorkspace(BelneLia.Visualisation.CommonShell.RestoringScreenLayoutFromWorkspaceEventArgs eventArgs)
        {
            // With no open document there are no results to check and no mode to preset, so the
            // requested group is recorded and the base restore runs directly.
            if (_activeDocument == null)
            {
                if (eventArgs != null && eventArgs.Workspace != null)
                {
                    this.NavigationGroupToSelect = eventArgs.Workspace.NavigationGroupToSelect;
                }
                base.OnRestoringScreenLayoutFromWorkspace(eventArgs);
                return;
            }

            // The requested group is recorded before any check, so it is kept even when the
            // restore is cancelled below.
            if(eventArgs!=null && eventArgs.Workspace!=null)
            {
                this.NavigationGroupToSelect = eventArgs.Workspace.NavigationGroupToSelect;
            }
            // Only a switch to the "PSVPlus" group, from a document not already in Safety mode,
            // runs the readiness checks. Any other group goes straight to the preset and base
            // restore.
            if (eventArgs != null && eventArgs.Workspace != null && eventArgs.Workspace.NavigationGroupToSelect == "PSVPlus" && _activeDocument != null && _activeDocument.ActiveMode != ProblemModes.Safety)
            {
                // The document is fetched again through the application to reach its Case, which
                // the BatchGet and solver calls below use.
                ApwnDocument activeDocument = (base.Application as ApwnApplication).ActiveDocument as ApwnDocument;
                ProblemModes activeMode = this._activeDocument.ActiveMode;
                int number;
                int number2 = 1;
                if (this._appModelWatch != null)
                {
                    // number comes from the second entry of the model watch values and falls back
                    // to -1 when it can't be converted. number2 is read from the case and falls
                    // back to 0, so a missing value never counts as 1.
                    number = CxsConverter.ValueToInt32(((object[])this._appModelWatch.Values)[1]).GetValueOrDefault(-1);
                    number2 = CxsConverter.ValueToInt32(activeDocument.Case.BatchGet("Top.appmodelV8", "goodpdf")).GetValueOrDefault();
                }
                else
                {
                    // Without a model watch, number is 4 and number2 stays 1. Case 4 leaves flag
                    // false, so this path always leads to the not-ready prompts below.
                    number = 4;
                }
                bool flag = false;
                bool isPFD = false;
                // Only cases 0 and 2 depend on number2, and case 1 passes but also sets isPFD to
                // ask for confirmation. Cases 3, 4, 5, -1 and any other value leave flag false.
                // For example, number 2 with number2 0 gives flag false, so the switch is refused
                // or a run is offered.
                switch (number)
                {
                    case 0:
                        flag = number2 == 1;
                        break;
                    case 1:
                        flag = true;
                        isPFD = true;
                        break;
                    case 2:
                        flag = number2 == 1;
                        break;
                    case 3:
                    case 4:
                    case 5:
                        break;
                }
                if (!flag)
                {
                    // Outside Simulation mode the user is only told that a run is needed, and the
                    // restore is cancelled.
                    if (activeMode != ProblemModes.Simulation)
                    {
                        MMMessageBox.Show(this, ApwDlgRes.SimulationNeedsToRun, MMVersionHelper.MVGetI18nProductNameM(), BelneLia.LanroVex.Infrastructure.MMMessageBoxButton.OK, BelneLia.LanroVex.Infrastructure.MMMessageBoxImage.Exclamation, false, 1, "apwn.chm", -1);
                        eventArgs.Cancel = true;
                    }
                    else if (this.CanRun())
                    {
                        // When CanRun allows it, the user may start a run. On Yes the solver's
                        // "Run" action is invoked, but the restore is cancelled on both answers,
                        // so the group switch has to be requested again after the run.
                        if (MMMessageBox.Show(this, ApwDlgRes.AskRunSimulation, MMVersionHelper.MVGetI18nProductNameM(), BelneLia.LanroVex.Infrastructure.MMMessageBoxButton.YesNo, BelneLia.LanroVex.Infrastructure.MMMessageBoxImage.Exclamation, false, 1, "apwn.chm", -1) == BelneLia.LanroVex.Infrastructure.MMMessageBoxResult.Yes)
                        {
                            activeDocument.Case.Solver.InvokeAction("Run", new object[0]);
                            eventArgs.Cancel = true;
                        }
                        else
                        {
                            eventArgs.Cancel = true;
                        }
                    }
                    else
                    {
                        // In Simulation mode when CanRun returns false, the user is told the
                        // simulation is not complete and the switch is refused.
                        MMMessageBox.Show(this, ApwDlgRes.SimulationNotComplete, MMVersionHelper.MVGetI18nProductNameM(), BelneLia.LanroVex.Infrastructure.MMMessageBoxButton.OK, BelneLia.LanroVex.Infrastructure.MMMessageBoxImage.Exclamation, false, 1, "apwn.chm", -1);
                        eventArgs.Cancel = true;
                    }
                }
                else if (isPFD)
                {
                    // In case 1 the results are accepted, but the user must confirm a warning
                    // first; any answer other than Yes cancels.
                    if (MMMessageBox.Show(this, ApwDlgRes.EnterPSVWarning, MMVersionHelper.MVGetI18nProductNameM(), BelneLia.LanroVex.Infrastructure.MMMessageBoxButton.YesNo, BelneLia.LanroVex.Infrastructure.MMMessageBoxImage.Exclamation, false, 1, "apwn.chm", -1) != BelneLia.LanroVex.Infrastructure.MMMessageBoxResult.Yes)
                    {
                        eventArgs.Cancel = true;
                    }
                }
                // The simulation environment is saved only when the switch will go ahead, so a
                // refused attempt leaves it untouched.
                if (!eventArgs.Cancel)
                {
                    this.SaveSimEnvironment();
                }
            }

            if (!eventArgs.Cancel)
            {
                // PresetMode gets the group key and a flag that is false only for the properties
                // group, compared ignoring case. An empty group key skips the preset, but the base
                // restore still runs.
                if (_activeDocument != null && eventArgs.Workspace != null && !String.IsNullOrEmpty(eventArgs.Workspace.NavigationGroupToSelect))
                {
                    _activeDocument.PresetMode(eventArgs.Workspace.NavigationGroupToSelect, !String.Equals(eventArgs.Workspace.NavigationGroupToSelect, NavigationGroupKeys.PropertiesGroup, StringComparison.InvariantCultureIgnoreCase));
                }
                base.OnRestoringScreenLayoutFromWorkspace(eventArgs);
            }
        }
        #endregion

        /// <summary>
        /// Resolves the energy analysis service from the container on first use and caches it. If
        /// the registered implementation isn't a StartEnergyAnalysis, the cast gives null, so the
        /// resolve repeats on each get.
        /// </summary>
        StartEnergyAnalysis EnergyAnalysisInstance
        {
            get
            {
                if (_energyAnalysis == null)
                {
                    _energyAnalysis = Container.Resolve<IEnergyAnalysis>() as StartEnergyAnalysis;
                }
                return _energyAnalysis;
            }
        }

        /// <summary>
        /// Shows a splash status and runs the base first load. It then subscribes to
        /// ContentRendered, so the splash closes only once the window has actually been drawn.
        /// </summary>
        protected override void OnFirstLoad()
        {
            ApplicationHelper.SplashScreenStatus(AspenResources.LoadingShell);
            base.OnFirstLoad();
            ContentRendered += ValvoTecWindow_ContentRendered;
        }

        /// <summary>
        /// Shows What's New at most once. It is skipped under automation, when IsHelpExtractDone
        /// returns false, or when it reports that nothing was extracted. The first-use setting is
        /// cleared and saved before the ini key is checked, so the page won't come back even when
        /// that key suppressed it this time.
        /// </summary>
        private void ShowWhatsNewOnFIRSTUSE()
        {
            if (SystemEnvironment.IsLaunchedByAutomation)
            {
                return;
            }

            // exracted is filled by IsHelpExtractDone through ref, and both the call's result and
            // this flag must be true.
            bool exracted = false;
            if (htmlHelpHelper != null && htmlHelpHelper.IsHelpExtractDone(ref exracted) && exracted && Settings.Default.MainWnd_FIRSTUSE)
            {
                Settings.Default.MainWnd_FIRSTUSE = false;
                Settings.Default.Save();
                if (!SystemEnvironment.IsMmgIniKeyOpen("DisableWhatsNewOnFirstUse"))
                {
                    this.ExecuteShowWhatsNew(null);
                }
            }
        }

        /// <summary>
        /// One-shot handler: it unsubscribes first, so later renders don't close the splash again.
        /// What's New is queued at ApplicationIdle so it waits behind pending startup work, and it
        /// is not queued at all when the launch opens a case directly.
        /// </summary>
        private void ValvoTecWindow_ContentRendered(object sender, EventArgs e)
        {
            this.ContentRendered -= new EventHandler(ValvoTecWindow_ContentRendered);
            ApplicationHelper.CloseSplashScreen();
            if (!IsLaunchingToOpenCaseDirectly())
                this.Dispatcher.BeginInvoke(new System.Action(ShowWhatsNewOnFIRSTUSE), DispatcherPriority.ApplicationIdle);
        }

        /// <summary>
        /// Static, so the chosen font is shared by every instance of this window; only this class
        /// can set it.
        /// </summary>
        public static string SelectedFont
        {
            get
            {
                return _selectedFont;
            }

            private set
            {
                _selectedFont = value;
            }
        }

        public static int SelectedFontSize { get; private set; }

        public IUnityContainer UnityContainer { get; private set; }

        public IApwnSimulationCommands SimulationCommands { get; private set; }

        public bool IsScripting { get; private set; }

        public int ScriptingRunCompleteOption { get; set; }

        /// <summary>
        /// Ribbon theme by mode: "Office2010Blue" when IsAspenProperties is set, otherwise
        /// "Office2013".
        /// </summary>
        public string RibbonTheme
        { 
            get
            {
                if (SystemEnvironment.IsAspenProperties)
                {
                    return "Office2010Blue";
                }

                return "Office2013";
            }
        }

        /// <summary>
        /// Visible unless IsAspenProperties is set; AspenPropertiesMode below returns the exact
        /// opposite.
        /// </summary>
        public System.Windows.Visibility LanroVexMode 
        { 
            get{
                if (SystemEnvironment.IsAspenProperties)
                {
                    return System.Windows.Visibility.Collapsed;
                }

                return System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Collapsed in IsAspenProperties mode or while the active document is in Inputs mode. It
        /// is visible in every other case, including when there is no application or no active
        /// document.
        /// </summary>
        public Visibility ExchangeVisibility 
        { 
            get
            {
                if (SystemEnvironment.IsAspenProperties)
                {
                    return System.Windows.Visibility.Collapsed;
                }
                
                if (this.Application != null)
                {
                    var plus = this.Application as ApwnApplication;
                    if (plus != null && plus.ActiveDocument != null && (plus.ActiveDocument as ApwnDocument).ActiveMode == ProblemModes.Inputs)
                    {
                        return System.Windows.Visibility.Collapsed;
                    }
                }
                
                return System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Same lazy resolve as EnergyAnalysisInstance, but it is cached in the separate _eac field
        /// and typed as the interface. Without a Container it returns _eac unchanged, which is null
        /// if nothing was resolved before.
        /// </summary>
        public Belnelia.EnergyAnalysis.Integration.IEnergyAnalysis StartEnergyAnalysis
        {
            get
            {
                if (_eac == null && this.Container != null)
                {
                    _eac = this.Container.Resolve<IEnergyAnalysis>();
                }
                return _eac;
            }
        }

        public System.Windows.Visibility AspenPropertiesMode
        {
            get
            {
                if (SystemEnvironment.IsAspenProperties)
                {
                    return System.Windows.Visibility.Visible;
                }

                return System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Keeps both report flags equal and then refreshes the stream analysis enabled state so it
        /// follows the new value.
        /// </summary>
        public void MakeCanReport(bool bCanReport)
        {
            this.CanReportInPropertiesMode = bCanReport;
            this.CanReport = bCanReport;
            UpdateIsEnabledStreamAnalysis();
        }

        /// <summary>
        /// Wraps a registered dependency property, so bindings and triggers see changes made
        /// through SetValue.
        /// </summary>
        public bool IsActiveDocument
        {
            get
            {
                return (bool)GetValue(IsActiveDocumentProperty);
            }
            set
            {
                SetValue(IsActiveDocumentProperty, value);
            }
        }

        public bool IsInSimulationEnv
        {
            get
            {
                return (bool)GetValue(IsInSimulationEnvProperty);
            }
            set
            {
                SetValue(IsInSimulationEnvProperty, value);
            }
        }

        public string UnitsValue
        {
            get
            {
                return (string)GetValue(UnitsValueProperty);
            }
            set
            {
                SetValue(UnitsValueProperty, value);
            }
        }

        /// <summary>
        /// Builds the navigation path of the default stream results form from the case setting
        /// strmresformdefault. A value of 1 selects the custom stream summary; 0, a missing value
        /// or a non-Int32 value gives "Simulation!" plus the results summary name, a dot and the
        /// streams name. It needs an active document with a Case.
        /// </summary>
        public string StreamDefaultFormParameter
        {
            get
            {
                Int32? v = _activeDocument.Case.BatchGet("Top.appModelV8.Settings.strmresformdefault", "value") as Int32?;
                if (v.HasValue && v.Value == 1)
                {
                    return "Simulation!" + string.Format("{0}.{1}", ApwnResources.BrowserResultsSummary, ApwnResources.BrowserCustomStreamSummary);
                }

                return "Simulation!" + string.Format("{0}.{1}", ApwnResources.BrowserResultsSummary, ApwnResources.BrowserStreams);
            }
        }

        public bool IsFindObjectEnabled
        {
            get
            {
                return (bool)GetValue(IsFindObjectEnabledProperty);
            }
            set
            {
                SetValue(IsFindObjectEnabledProperty, value);
            }
        }

        /// <summary>
        /// Ties the window to the application on load: title and its change event, the active
        /// document event, menus, command-line files and script, undo and redo tools, ribbon and
        /// help setup, and finally the turbo start listener.
        /// </summary>
        private void ValvoTecWindow_Loaded(object sender, RoutedEventArgs e)
        {
            LoadSorRC();

            var apwnApp = base.Application as ApwnApplication;

            if (apwnApp != null)
            {
                base.Title = apwnApp.ApplicationTitle;
                apwnApp.ApplicationTitleChanged += new EventHandler(ValvoTecWindow_ApplicationTitleChanged);
                apwnApp.ActiveDocumentChanged += new EventHandler(apwnApp_ActiveDocumentChanged);

                InitializingMenu();

                // command line

                var extensionList = new List<string>();

                // The accepted extensions depend on the mode. The list only filters FileArgument
                // in the open branch below; the new-case branch passes its file on unchecked.
                if (SystemEnvironment.IsAspenProperties)
                {
                    extensionList.Add(".aprop");
                    extensionList.Add(".aprbkp");
                    extensionList.Add(".aprt");
                    extensionList.Add(".aprinp");

                    // prop zip extension
                    extensionList.Add(".apropz");
                }
                else
                {
                    extensionList.Add(".apw");
                    extensionList.Add(".bkp");
                    extensionList.Add(".apt");
                    extensionList.Add(".inp");
                    extensionList.Add(".inp");
                    extensionList.Add(".apm");
                    // lanrovex simulation zip extension
                    extensionList.Add(".apwz");
                }

                // OpenNewArgument is a nullable bool, and only true takes this branch. The file is
                // handed to NewWhenReady through the dispatcher, so it runs after this handler
                // returns. Both arguments are cleared so they are used once. In turbo start this
                // is skipped, because the case arrives through the turbo events instead.
                if (apwnApp.OpenNewArgument == true && !ApplicationHelper._IsTurboStart)
                {
                    this.Dispatcher.BeginInvoke(
                        (Action<string>)((string filename) =>
                        {
                             
                             NewWhenReady(filename);
                        }), apwnApp.FileArgument);

                    apwnApp.OpenNewArgument = null;
                    apwnApp.FileArgument = null;
                }
                else if (apwnApp.FileArgument != null && !ApplicationHelper._IsTurboStart)
                {
                    // A file opens only if it exists and its extension matches one in the list,
                    // ignoring case; for example "case.BKP" matches ".bkp". FileInfo turns the
                    // path into a full path before it is queued. FileArgument is cleared even when
                    // the file is rejected.
                    if (File.Exists(apwnApp.FileArgument) && extensionList.Count(p => string.Compare(p, Path.GetExtension(apwnApp.FileArgument), StringComparison.OrdinalIgnoreCase) == 0) > 0)
                    {
                        FileInfo fileInfo = new FileInfo(apwnApp.FileArgument);
                        this.Dispatcher.BeginInvoke(
                            (Action<string>)((string filename) =>
                            {
                                 
                                OpenWhenReady(filename);
                            }), fileInfo.FullName);
                    }
                    apwnApp.FileArgument = null;
                }

                // The script is queued at ApplicationIdle, so it runs after the open or new call
                // queued above at the default, higher priority.
                if (apwnApp.ScriptFile != string.Empty)
                {
                    this.Dispatcher.BeginInvoke(
                        (Action<string>)((string filename) =>
                        {
                             
                            ExecutePythonConsoleCommand(filename);
                        }), DispatcherPriority.ApplicationIdle, apwnApp.ScriptFile);
                }

                // _IsReady is checked under a lock on the application object. While it has no
                // value the window is disabled and the status refreshed, so the user can't act
                // before the application reports ready.
                lock (apwnApp)
                {
                    if (!apwnApp._IsReady.HasValue)
                    {
                        this.IsEnabled = false;
                        UpdateStatus();
                    }
                }
            }

            // The undo and redo tools get Opening handlers, which run each time the tool opens.
            MTUndo.Opening += new EventHandler<ToolOpeningEventArgs>(MTUndo_Opening);
            MTRedo.Opening += new EventHandler<ToolOpeningEventArgs>(MTRedo_Opening);
            //Tfs#1316358 set ribbonitem text
            UpdateRibbonText();

            InitializeApplicationMenu();

            // PSV ribbon items and the PSV group bindings are added only when IsAspenProperties is
            // not set.
            if (!SystemEnvironment.IsAspenProperties)
            {
                AddPsvRibbonItems();
                SetIsEnabledBindingForPSVGroup();
            }

            this.Dispatcher.BeginInvoke(
                (Action)(() =>
                {
                }), DispatcherPriority.Input);

            htmlHelpHelper_Init();

            // turbo start case opening
            if (ApplicationHelper._IsTurboStart)
            {
                // The UI thread's SynchronizationContext is captured here, while still on the
                // dispatcher thread, and passed to the worker. The worker blocks on wait handles,
                // so it can't run on the UI thread and needs this context to call back.
                var sc2 = System.Threading.SynchronizationContext.Current;

                Thread thread = new Thread(SetAsTurboAppFunc);
                thread.Start(sc2);
            }
        }

        /// <summary>
        /// Turbo start listener, run on its own thread. It creates two named events that grant full
        /// control to the local SID. If either event already exists, or creating them throws, the
        /// window is simply shown through ActivateMainWindow. Otherwise the thread waits until a
        /// start or close event is signalled.
        /// </summary>
        private void SetAsTurboAppFunc(object state)
        {
            var sc = state as System.Threading.SynchronizationContext;

            EventWaitHandle TurboStartEventWaitHandle = null, TurboCloseEventWaitHandle = null;

            try
            {

                EventWaitHandleAccessRule eventWaitHandleAccessRule =
            new EventWaitHandleAccessRule(
                new SecurityIdentifier(WellKnownSidType.LocalSid, null),
                EventWaitHandleRights.FullControl, AccessControlType.Allow);

                EventWaitHandleSecurity eventWaitHandleSecurity = new EventWaitHandleSecurity();

                eventWaitHandleSecurity.AddAccessRule(eventWaitHandleAccessRule);

                bool created;

                // The event names include the application name with version, so each version has
                // its own pair of events.
                var teb = SystemEnvironment.ApplicationNameWithVersion + "TurboStartEvent";

                // AutoReset with an initial state of false: a single Set wakes the waiting thread,
                // and the event resets itself. created tells whether this call made the event or
                // opened one that already existed.
                TurboStartEventWaitHandle = new EventWaitHandle(false, EventResetMode.AutoReset, teb, out created, eventWaitHandleSecurity);

                //if turbo event not created, then return;
                if (!created)
                {
                    // An existing start event means another process already listens on that name.
                    // This handle is closed, and the window is shown normally through a
                    // synchronous Send to the UI thread.
                    TurboStartEventWaitHandle.Close();

                    if (sc != null)
                    {
                        sc.Send(ActivateMainWindow, null);
                    }

                    return;
                }

                var tceb = SystemEnvironment.ApplicationNameWithVersion + "TurboStartCloseEvent";

                TurboCloseEventWaitHandle = new EventWaitHandle(false, EventResetMode.AutoReset, tceb, out created, eventWaitHandleSecurity);

                //if turbo close event not created, then return;
                if (!created)
                {
                    // Same fallback when the close event already exists; both handles are closed
                    // first.
                    TurboStartEventWaitHandle.Close();
                    TurboCloseEventWaitHandle.Close();

                    if (sc != null)
                    {
                        sc.Send(ActivateMainWindow, null);
                    }

                    return;
                }
            }
            catch (Exception)
            {
                // Any failure while building the security rule or the events also falls back to
                // showing the window normally.
                if (sc != null)
                {
                    sc.Send(ActivateMainWindow, null);
                }
                return;
            }

            // delete invaid turbo temp file if any when this application started the first time.
            TurboStartHelper.DeleteTurboOpenTempFile();

            // WaitAny returns the array index of the signalled handle: 0 for the start event and 1
            // for the close event.
            var i = System.Threading.WaitHandle.WaitAny(new WaitHandle[] { TurboStartEventWaitHandle, TurboCloseEventWaitHandle });

            if (i == 1)//TurboCloseEvent occurred, 
            {
                // On the close event, CloseCurrentApplication is sent synchronously, so this
                // thread waits until the UI thread has run it.
                SystemEnvironment.Logger.Log("Received TurboCloseEvent. This turbo application will close.", Microsoft.Practices.Composite.Logging.Category.Info, Microsoft.Practices.Composite.Logging.Priority.Medium);

                TurboCloseEventWaitHandle.Close();

                if (sc != null)
                {
                    sc.Send(TurboStartHelper.CloseCurrentApplication, null);
                }
            }
            else //next turbostart event occurred, turbo this main application
            {
                SystemEnvironment.Logger.Log("Received TurboStartEvent. This turbo application will be activated.", Microsoft.Practices.Composite.Logging.Category.Info, Microsoft.Practices.Composite.Logging.Priority.Medium);

                TurboStartEventWaitHandle.Close();
                TurboCloseEventWaitHandle.Close();

                if (sc != null)
                {
                    // Post rather than Send: the case opening is queued on the UI thread, and this
                    // thread goes on to log and end without waiting for it.
                    sc.Post(ActivateTurboInstanceAndOpenCase, null);
                }
            }

            SystemEnvironment.Logger.Log("ValvoTecWindow.SetAsTurboAppFunc ended", Microsoft.Practices.Composite.Logging.Category.Info, Microsoft.Practices.Composite.Logging.Priority.Medium);
        }

        /// <summary>
        /// Leaves turbo mode before opening, so the window then acts as a normal instance.
        /// </summary>
        private void ActivateTurboInstanceAndOpenCase(object args)
        {
            TurboStartHelper.SetAsNormalApp();
            this.OpenCaseForTurboApp();
        }

        /// <summary>
        /// Brings the window on screen. It reloads settings, restores the saved position, size and
        /// state (defaulting to 200,200, 900 by 800 and Normal), lifts dialog suppression and runs
        /// the license check.
        /// </summary>
        private void ActivateMainWindow(object args)
        {
            //reload app settings to fetch any updates when main app is idle
            ApplicationSettings.ReloadDefault();

            SystemEnvironment.Logger.Log("ValvoTecWindow.ActivateMainWindow started", Microsoft.Practices.Composite.Logging.Category.Info, Microsoft.Practices.Composite.Logging.Priority.Medium);

            TurboStartHelper.GetCaseFileNameInPending();

            // Open the default file menu
            OpenDefaultFileMenu();

            var pos = SystemEnvironment.ApplicationSettings.SavedWindowPosition;
            var size = SystemEnvironment.ApplicationSettings.SavedWindowSize;
            var WindowState = SystemEnvironment.ApplicationSettings.SavedWindowState;

            if (pos != null)
            {
                this.Left = pos.Value.X;
                this.Top = pos.Value.Y;
            }
            else
            {
                this.Left = 200;
                this.Top = 200;
            }

            if (size != null)
            {
                this.Width = size.Value.Width;
                this.Height = size.Value.Height;
            }
            else
            {
                this.Width = 900;
                this.Height = 800;
            }

            // Position and size are set before Show, so the window appears in place; the saved
            // state is applied after Show.
            this.Show();

            if (WindowState != null)
            {
                this.WindowState = WindowState.Value;
            }
            else
            {
                this.WindowState = System.Windows.WindowState.Normal;
            }

            // re-enable dialog-suppressed mode for turbo start
            BelneLia.LanroVex.UnmanagedWrapper.HelperFuncs.SetDialogsSuppressed(false);
            this.Activate();
            // Turning Topmost on and then off lifts the window above others without leaving it
            // pinned on top.
            this.Topmost = true;
            this.Topmost = false;
            this.Focus();

            // license check
            var app = base.Application as ApwnApplication;
            if (app != null)
            {
                app.CheckLicense();
            }
            else
            {
                // Without an ApwnApplication no license check can run, so the turbo flag is
                // cleared here instead.
                ApplicationHelper._IsTurboStart = false;
            }

            SystemEnvironment.Logger.Log("ValvoTecWindow.ActivateMainWindow ended", Microsoft.Practices.Composite.Logging.Category.Info, Microsoft.Practices.Composite.Logging.Priority.Medium);
        }

        /// <summary>
        /// When visible is true, the start group is selected according to the mode before the
        /// startup dialog opens; false closes the dialog.
        /// </summary>
        private void ShowStartingUsingDialogForTurboApp(bool visible)
        {
            if (visible)
            {
                if (SystemEnvironment.IsAspenProperties)
                {
                    this.Get_Started.IsSelected = true;
                }
                else
                {
                    this.Get_Resources.IsSelected = true;
                }

                StartupDialogManager.OpenStartupDialog(this);
            }
            else
            {
                StartupDialogManager.CloseStartupDialog(this);
            }
        }

        /// <summary>
        /// Runs on the UI thread after a turbo start event. It reads the pending list, shows the
        /// window, takes the pending case name, deletes the temp file and then queues the open.
        /// </summary>
        private void OpenCaseForTurboApp()
        {
            SystemEnvironment.Logger.Log("ValvoTecWindow.OpenCaseForTurboApp started", Microsoft.Practices.Composite.Logging.Category.Info, Microsoft.Practices.Composite.Logging.Priority.Medium);

            // read turbo open temp file, and store all of them into one memory with delimit ';'
            TurboStartHelper.GetTurboOpenTempFilePath();

            // resume this main window
            ActivateMainWindow(null);

            var file = TurboStartHelper.GetCaseFileNameInPending();

            // delete turbo open temp file
            TurboStartHelper.DeleteTurboOpenTempFile();

            // open the file by static method with honoring the turbo start case management 
            if (!String.IsNullOrEmpty(file))
            {
                // Names ending in .apt or .aprt, either alone or followed by "|PROP", go to
                // NewWhenReady, and any other name goes to OpenWhenReady. For example,
                // "a.aprt|PROP" creates a new case and "a.apw" is opened. An empty or null name
                // queues nothing.
                if (file.EndsWith(".apt", System.StringComparison.InvariantCultureIgnoreCase)
                    || file.EndsWith(".apt|PROP", System.StringComparison.InvariantCultureIgnoreCase)
                    || file.EndsWith(".aprt", System.StringComparison.InvariantCultureIgnoreCase)
                    || file.EndsWith(".aprt|PROP", System.StringComparison.InvariantCultureIgnoreCase))
                {
                    this.Dispatcher.BeginInvoke(
                        (Action<string>)((string fn) =>
                        {
                             
                            NewWhenReady(fn);
                        }), file);
                }
                else
                {
                    this.Dispatcher.BeginInvoke(
                        (Action)(() =>
                        {
                             
                            OpenWhenReady(file);
                        }));
                }
            }

            SystemEnvironment.Logger.Log("ValvoTecWindow.OpenCaseForTurboApp ended", Microsoft.Practices.Composite.Logging.Category.Info, Microsoft.Practices.Composite.Logging.Priority.Medium);
        }

        /// <summary>
        /// Finds the navigator groups by the type of their content and binds the PSV group's
        /// enabled state to IsPSVGroupEnabled, with its opacity and tooltip following that state.
        /// Nothing is bound unless both the PSV group and the flowsheet group are found.
        /// </summary>
        private void SetIsEnabledBindingForPSVGroup()
        {
            if (this.NavigatorBar != null)
            {
                // The groups are reached through the Infragistics template part
                // "PART_NavigationArea". If that part isn't found, or it has no items, the method
                // does nothing.
                GroupsPresenter groupsPresenter = Infragistics.Windows.Utilities.GetDescendantFromName(this.NavigatorBar, "PART_NavigationArea") as GroupsPresenter;
                if (groupsPresenter != null && groupsPresenter.Items != null)
                {
                    OutlookBarGroup psvBrowserGroup = null;
                    OutlookBarGroup flowsheetBrowserGroup = null;
                    OutlookBarGroup propertiesBrowserGroup = null;
                    OutlookBarGroup energyBrowserGroup = null;
                    foreach (object group in groupsPresenter.Items)
                    {
                        OutlookBarGroup outlookBarGroup = group as OutlookBarGroup;

                        if (outlookBarGroup != null && outlookBarGroup.Content != null && outlookBarGroup.Content.GetType() == typeof(PSVTreeNavigatorView))
                        {
                            psvBrowserGroup = outlookBarGroup;
                        }

                        if (outlookBarGroup != null && outlookBarGroup.Content != null && outlookBarGroup.Content.GetType() == typeof(ApwnFlowsheetNavigatorView))
                        {
                            flowsheetBrowserGroup = outlookBarGroup;
                        }

                        if (outlookBarGroup != null && outlookBarGroup.Content != null && outlookBarGroup.Content.GetType() == typeof(ApwnPropertiesNavigatorView))
                        {
                            propertiesBrowserGroup = outlookBarGroup;
                        }

                        // The energy view is matched by its full type name string instead of
                        // typeof, and it is optional below.
                        if (outlookBarGroup != null && outlookBarGroup.Content != null && outlookBarGroup.Content.GetType().FullName == "Belnelia.EnergyAnalysis.UserInterface.UINavigtorView")
                        {
                            energyBrowserGroup = outlookBarGroup;
                        }

                        // Scanning stops as soon as all four groups have been found.
                        if (psvBrowserGroup != null && flowsheetBrowserGroup != null && propertiesBrowserGroup != null && energyBrowserGroup !=null )
                            break;
                    }

                    if (psvBrowserGroup != null && flowsheetBrowserGroup != null)
                    {
                        psvBrowserGroup.SetBinding(OutlookBarGroup.IsEnabledProperty, new Binding()
                        {
                            Source = this,
                            Path = new PropertyPath("IsPSVGroupEnabled")
                        });

                        // Opacity is bound to the group's own IsEnabled through a converter, so it
                        // changes whenever the IsPSVGroupEnabled binding does.
                        psvBrowserGroup.SetBinding(OutlookBarGroup.OpacityProperty, new Binding()
                        {
                            RelativeSource = RelativeSource.Self,
                            Path = new PropertyPath(OutlookBarGroup.IsEnabledProperty.Name),
                            Converter = new PSVGroupIsEnabledToOpacityConverter()
                        });

                        var binding_OutlookBarGroup_IsEnabled = new Binding()
                        {
                            RelativeSource = RelativeSource.Self,
                            Path = new PropertyPath(OutlookBarGroup.IsEnabledProperty.Name)
                        };

                        var binding_ApwnFlowsheetNavigatorView_IsSelected = new Binding()
                        {
                            Source = flowsheetBrowserGroup,
                            Path = new PropertyPath(OutlookBarGroup.IsSelectedProperty.Name)
                        };

                        // The tooltip combines two inputs, the PSV group's enabled state and
                        // whether the flowsheet group is selected, through a multi-value
                        // converter.
                        MultiBinding multiBinding_OutlookBarGroup_ToolTip = new MultiBinding();
                        multiBinding_OutlookBarGroup_ToolTip.Bindings.Add(binding_OutlookBarGroup_IsEnabled);
                        multiBinding_OutlookBarGroup_ToolTip.Bindings.Add(binding_ApwnFlowsheetNavigatorView_IsSelected);
                        multiBinding_OutlookBarGroup_ToolTip.Converter = new PSVGroupIsEnabledSimulationEnvironmentToTooltipMultiConverter();

                        if (psvBrowserGroup != null)
                        {
                            psvBrowserGroup.SetBinding(OutlookBarGroup.ToolTipProperty, multiBinding_OutlookBarGroup_ToolTip);
                            psvBrowserGroup.ToolTip = ApwnResources.ValvoTecSafetyAnalysis;
                            // ShowOnDisabled lets the tooltip appear while the group is disabled,
                            // which is when the tooltip matters most.
                            ToolTipService.SetIsEnabled(psvBrowserGroup, true);
                            ToolTipService.SetShowOnDisabled(psvBrowserGroup, true);
                        }

                        // The flowsheet, properties and energy groups get fixed tooltips, which
                        // are also shown while disabled.
                        flowsheetBrowserGroup.ToolTip = ApwnResources.Simulation;
                        ToolTipService.SetIsEnabled(flowsheetBrowserGroup, true);
                        ToolTipService.SetShowOnDisabled(flowsheetBrowserGroup, true);

                        propertiesBrowserGroup.ToolTip = ApwnResources.ValvoTecProperties;
                        ToolTipService.SetIsEnabled(propertiesBrowserGroup, true);
                        ToolTipService.SetShowOnDisabled(propertiesBrowserGroup, true);

                        if (energyBrowserGroup != null)
                        {
                            energyBrowserGroup.ToolTip = ApwnResources.ValvoTecEnergyAnalyzerTip;
                            ToolTipService.SetIsEnabled(energyBrowserGroup, true);
                            ToolTipService.SetShowOnDisabled(energyBrowserGroup, true);
                        }
                    }
                }
            }
        }

    }

}
