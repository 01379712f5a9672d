/*
 * Hosts the shell's application object. At start it reads URL configuration and the command line,
 * creates the COM document object and an application-level CxsCase attached to it, and starts a
 * separate Dispatcher thread that waits on the license layer, updates _IsReady and marshals its
 * callbacks back to the UI dispatcher. Open, new, reload, close and automation requests all go
 * through the private OpenDocument, NewDocument and CloseDocument. These keep _activeDocument, the
 * _inOpenOrNew command gate, a named per-file mutex and the dictionary of copied temporary files
 * consistent with each other. Case files on network drives or in unwritable folders are first
 * copied to a local working folder and can later be uploaded back. Auxiliary-file providers
 * register for a cookie and receive each backup, save, quit and recovery action through
 * DoFileAction; Quit must come last because it stops the wait thread, closes the case and
 * document, releases the COM object and shuts the WPF application down.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Globalization;
using System.Windows.Threading;
using System.Web.Script.Serialization;
using Microsoft.Win32;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Events;
using BelneLia.Visualisation.CommonShell;

using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.AspenCxs;
using BelneLia.LanroVex.UnmanagedWrapper;

using ValvoTec;
using System.Windows.Input;
using BelneLia.LanroVex.Localization;
using System.Runtime.InteropServices;
using BelneLia.LanroVex.SimulationEngineAdapter;
using BelneLia.LanroVex.Modules.ApwnDialogs;
using System.IO;
using Microsoft.Practices.Composite.Presentation.Events;
using BelneLia.LanroVex.AddInContracts;
using System.Diagnostics;
using System.IO.Compression;
using System.Windows.Controls;
using BelneLia.LanroVex.MMControls;
using BelneLia.Visualisation.Controls.Support.Commands;
using BelneLia.LanroVex.MMDialogs;
using System.Resources;
using System.Reflection;
using System.Collections;
using InteropLib = Interop.SLMErrorDialogLib;
using BelneLia.LanroVex.ColumnAnalysisIntegration.Contracts;
using BelneLia.LanroVex.Modules.PSV;

using BelneLia.Visualisation.CommonShell.Infrastructure;

using System.Windows.Shell;
using BelneLia.ColumnAnalysis.UserInterfaces;
using BelneLia.ActivationDashboard.Infrastructure.Contracts;

using System.Net;
using BelneLia.ActivationDashboard.Infrastructure.Events;
using System.Threading;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    /// <summary>Class ApwnApplication</summary>
    public sealed class ApwnApplication : CommonShellApplication, IApwnApplication, IApplication, IAuxiliaryFileManager, System.ComponentModel.INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Starts true and is cleared only by the /Automation or -Automation switch in
        /// ProcessCommandLine.
        /// </summary>
        bool _IsShowSplash = true;
        /// <summary>
        /// Set by /Automation. It is passed to every WaitForDocumentM call, stops ProcessAped from
        /// showing messages or closing the window, turns on _IsSupressDialogs, and keeps the
        /// shell-settings file in place when recovery info is created.
        /// </summary>
        bool _IsRunAutomated = false;
        bool _IsSupressDialogs = false;
        /// <summary>
        /// Set by /input; from then on each plain file argument, and the current FileArgument at
        /// the moment /input is seen, feeds GenFile and GenInputFile.
        /// </summary>
        bool _IsGenerateInput = false;
        /// <summary>
        /// Three-state readiness flag, changed under lock(this) from both the wait thread and the
        /// UI thread. It is false while a checkout is pending, true once the wait layer succeeds or
        /// OnWaitCB receives code 3, and null after OnWaitCB receives code 1.
        /// </summary>
        internal bool? _IsReady = false;
        /// <summary>
        /// Dispatcher of the UI thread, captured in the constructor. Code on the wait thread uses
        /// it to reach windows and message boxes, which must only be touched on the UI thread.
        /// </summary>
        readonly Dispatcher UIDispacther;
        /// <summary>
        /// Dispatcher of the dedicated wait thread. The thread publishes it before the constructor
        /// continues, and ReleaseWait sets it back to null. CheckLicense queues work on it, so it
        /// needs ReleaseWait not to have run yet.
        /// </summary>
        internal Dispatcher WaitDispatcher = null;
        /// <summary>
        /// Value of the first message argument that makes message 1013 show the application; any
        /// other value hides it.
        /// </summary>
        private const int MV_APLUS = 1;
        /// <summary>
        /// Folder of custom actions on the case. Every InvokeAction in this class uses it:
        /// Initialize, Uninitialize, DoClose, LockCount, ShellOpened, ShellClosed, CloseDocument
        /// and ShellDocumentClosed.
        /// </summary>
        private const string customActionsFolder = "Top.appModelV8.Custom Actions";
        /// <summary>
        /// True only while Quit is running; reset just before the application shutdown call.
        /// </summary>
        public bool _isClosing;
        private IApwnDocument _activeDocument;
        /// <summary>
        /// The document being opened inside the private OpenDocument. It is set just before
        /// ApwnDocument.OpenDocument runs and cleared afterwards, so that a recovery-file request
        /// in DoFileAction during the open can be applied to it.
        /// </summary>
        private ApwnDocument _openingDocument;
        /// <summary>
        /// Hidden parent window. It is created for automation and input generation, or when the
        /// last main window closes while LockCount is above 1; AutomationQuit closes it and sets
        /// the field to null.
        /// </summary>
        private OLEWindow _oleWindow;
        /// <summary>
        /// Makes sure that only the first CheckLicense call during turbo start tries the silent
        /// callbacks.
        /// </summary>
        private bool firstTurboStartLicenseCheckout = true;
        /// <summary>
        /// Set by the private OpenDocument after a network case file has been downloaded to a local
        /// path. SaveRemoteCaseFile returns at once unless this is true.
        /// </summary>
        private bool m_bRemoteCaseFileCopiedLocal;
        /// <summary>
        /// Network path the local copy was made from. After a successful upload it is replaced by
        /// the uploaded path, so the next upload goes to the same place.
        /// </summary>
        private string m_strRemoteCaseFileName = string.Empty;
        /// <summary>
        /// Last cookie handed out by RegisterHandler. It only grows, so cookies start at 1 and a
        /// revoked cookie is not handed out again.
        /// </summary>
        private int _providerCookie;
        /// <summary>
        /// Registered providers keyed by cookie. DoFileAction passes each action on to every entry.
        /// </summary>
        private readonly Dictionary<int, IAuxiliaryFilesProvider> _providers = new Dictionary<int, IAuxiliaryFilesProvider>();

        /// <summary>
        /// Application-level case attached to the COM document object in the constructor.
        /// CloseDocument and AutomationVisible send actions through it, separately from the active
        /// document's own Case.
        /// </summary>
        public CxsCase Case
        {
            get { return _case; }
        }

        /// <summary>
        /// Maps each path copied to a local working folder (a folder or a single file) to a saved
        /// flag. DeleteCopiedTempFileOrDirectory removes entries whose flag is false when a
        /// document closes; SetCopiedTempFileOrDirectorySavedFlag sets the flag to true once the
        /// user saves into the copy. The dictionary stays null until the first copy.
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        public Dictionary<string, bool> DictionaryCopiedTempFileOrDirectory
        {
            get;
            private set;
        }

        /// <summary>Resolves assemblies from the EDR executable folder.</summary>
        private Assembly edr_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Runtime assembly names carry version, culture and key after the first comma, so
            // 'Foo, Version=..., Culture=neutral' is cut down to 'Foo' before the file name is
            // built.
            string assemblyName = args.Name;
            if (args.Name.IndexOf(',') != -1)
            {
                assemblyName = args.Name.Substring(0, args.Name.IndexOf(','));
            }
            if (!string.IsNullOrEmpty(assemblyName))
            {
                // The candidate path is built by plain concatenation: BJacTop()'s value, then
                // 'XEQ\', then the simple name and '.dll'. No separator is inserted in front of
                // 'XEQ', so one has to come from BJacTop's value.
                string assemblyPath = Container.Resolve<IEDRActivationParams>().BJacTop() + "XEQ\\" + assemblyName + ".dll";
                if (File.Exists(assemblyPath))
                {
                    try
                    {
                        // Loads the file in the LoadFrom context. A FileNotFoundException raised
                        // while loading is swallowed and the method falls through to null.
                        return Assembly.LoadFrom(assemblyPath);
                    }
                    catch (FileNotFoundException)
                    {
                    }
                }
            }
            // Returning null tells the runtime that this handler could not supply the assembly, so
            // the runtime's normal load failure follows.
            return null;
        }

        #region Constructor
        //
        // Summary:
        //     Initializes a new instance of the BelneLia.Visualisation.CommonShell.CommonShellApplication
        //     class.
        //
        // Parameters:
        //   container:
        //     The container used to resolve shell specific services.
        public ApwnApplication(IUnityContainer container )
            : base( container )
        {
            {
                // URL settings go into SystemEnvironment.ConfigurationInfo before any other step
                // of construction.
                ReadConfigurationFile();

                // The assembly probe for the EDR folder is hooked only outside IsAspenProperties
                // mode.
                if( !SystemEnvironment.IsAspenProperties)
                {
                    AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(edr_AssemblyResolve);
                }

                // Parsed before the wait thread starts: _IsRunAutomated, set here, is handed to
                // WaitForDocumentM below and is also checked by ProcessAped further on.
                ProcessCommandLine();

                // Both section callbacks forward to SimulatorCADataProvider with the
                // UnityContainer property, which is only assigned further down in this
                // constructor.
                HelperFuncs.CAInitCBFuncsM(OnCARegSectCB, OnCAUnRegSectCB);

                // Setup auxiliary file callback handler:
                HelperFuncs.SetAuxFileCB( OnAuxFileAction );
                // Register IAuxiliaryFiles
                Container.RegisterInstance<IAuxiliaryFileManager>( this, new ExternallyControlledLifetimeManager() );

                // listen to prepare for checkpoint event.
                Container.Resolve< IEventAggregator >().GetEvent< PrepareForCheckpointEvent >().Subscribe( OnPrepareForCheckpointEvent );

                // The providers are resolved and then discarded, so only the side effects of
                // constructing them count here. IsAspenProperties mode creates only the OLI
                // provider; otherwise PSV, economic and OLI providers are created, in that order.
                if( SystemEnvironment.IsAspenProperties )
                {
                    Container.Resolve< OLIAuxiliaryFilesProvider >();
                }
                else
                {
                    // resolve PSV auxiliary file provider so that it's callback can be registered.
                    Container.Resolve< PSVAuxiliaryFilesProvider >();
                    // resolve economic analysis provider
                    Container.Resolve< EconomicAuxiliaryFilesProvider >();
                    // resolve oli auxiliary file provider
                    Container.Resolve< OLIAuxiliaryFilesProvider >();

                }

                // During turbo start the native dialogs are suppressed from the outset.
                if (ApplicationHelper._IsTurboStart)
                    HelperFuncs.SetDialogsSuppressed(true);

                // Captured before the wait thread exists, so callbacks that run on that thread can
                // post back to the UI.
                UIDispacther = Application.Current.Dispatcher;
                {
                    // The event blocks the constructor until the new thread has stored its
                    // Dispatcher. Without it, WaitDispatcher.BeginInvoke below could run while the
                    // field is still null.
                    var waitForWaitEvent = new ManualResetEvent(false);
                    // A new Thread is a foreground thread by default. Its dispatcher loop keeps
                    // running until ReleaseWait shuts it down, which Quit does before the
                    // application exits.
                    new Thread(() =>
                    {
                        WaitDispatcher = Dispatcher.CurrentDispatcher;
                        waitForWaitEvent.Set();
                        Dispatcher.Run();
                    }).Start();

                    waitForWaitEvent.WaitOne();

                    // The queued work runs on the wait thread, so the blocking WaitForDocumentM
                    // call never stalls the UI thread.
                    WaitDispatcher.BeginInvoke((Action)(() =>
                    {
                        HelperFuncs.InitializeWaitStruct();

                        bool ok = true;

                        if (!ApplicationHelper._IsTurboStart)
                        {
                            // Outside turbo start, the wait layer runs with the interactive
                            // callbacks; false means it did not succeed.
                            ok = HelperFuncs.WaitForDocumentM(OnWaitCB, OnSplashScreenCloseCB, OnWaitError, _IsRunAutomated);
                        }
                        else
                        {
                            // Turbo start skips the wait entirely and only closes the splash
                            // screen, leaving ok true.
                            OnSplashScreenCloseCB();
                        }

                        // The lock pairs with the locks in OnWaitCB so that _IsReady changes from
                        // the two threads do not interleave. OnReady is queued only when a main
                        // window already exists; otherwise no window is enabled here.
                        lock (this)
                        {
                            if (ok)
                            {
                                _IsReady = true;
                                if(MainWindows.Count>0)
                                    UIDispacther.BeginInvoke((Action)OnReady);
                            }
                            else
                            {
                                _IsReady = ok;
                            }
                        }
                    }));
                }
            }
            // APED is set up on the UI thread while the wait thread works. On a hard failure
            // outside automation, ProcessAped force-closes, which ends in Quit.
            ApplicationHelper.SplashScreenStatus(AspenResources.InitializingAped);
            ProcessAped();
            // The title starts as the no-document text; opening, creating or saving a document
            // replaces it.
            ApplicationTitle = FormatAppliactionTitle(ApwnResources.NoDocument);
            this.UnityContainer = container;
            ScriptFile = string.Empty;

            //Set up Active Mode
            CommonShellPreferences.MultipleMainWindowsEnabled = false;
            CommonShellPreferences.NavigationMode = ShellNavigationMode.MenuButton;
            // Turbo start puts a 100 x 100 window, minimized, at (-5000, -5000), off every screen.
            // Otherwise the saved position, size and state are restored.
            if (ApplicationHelper._IsTurboStart)
            {
                FirstWindowPos = new Point(-5000, -5000);
                FirstWindowSize = new System.Windows.Size(100, 100);
                FirstWindowState = WindowState.Minimized;
            }
            else
            {
                FirstWindowPos = SystemEnvironment.ApplicationSettings.SavedWindowPosition;
                FirstWindowSize = SystemEnvironment.ApplicationSettings.SavedWindowSize;
                FirstWindowState = SystemEnvironment.ApplicationSettings.SavedWindowState;
            }
            RibbonQATCustomization = SystemEnvironment.ApplicationSettings.RibbonQATCustomization;
            // Any publisher of CancelOpenDocumentEvent sets openDocumentCanceled, which suppresses
            // the failure messages after an open.
            Container.Resolve<IEventAggregator>().GetEvent<CancelOpenDocumentEvent>().Subscribe(OnCancelOpenDocumentEvent);

            // Update registory so the ActiveX can pick up the current folder 
            UtilityHelper.CreateStartupdirEntryInRegistor();  
            
            // Create the ActiveX Object
            Type app;  // Application object
            // The ProgID is the fixed prefix plus InternalVersionString. If the ProgID is not
            // registered, GetTypeFromProgID returns null and CreateInstance throws. The catch then
            // leaves apwn null, and the check below turns that into an ApwnException that aborts
            // construction.
            app = Type.GetTypeFromProgID( "Apwn.Document.IP." + InternalVersionString);
            
            object apwn = null;
            try
            {
                apwn = Activator.CreateInstance(app);
            }
            catch (Exception)
            {
            }
            if (apwn == null)
            {
                throw new ApwnException(ApwnResources.ErrorCreateApplicationObject);
            }

            // Kept in a static property, so this COM object is reachable from anywhere as
            // ApwnApplication.MMDocumentObject until Quit releases it.
            MMDocumentObject = apwn;
            _case = new CxsCase();
            // The message handler is attached before the case connects, so messages sent while
            // attaching or running Initialize are already handled.
            _case.Message += new EventHandler<CxsMessageEventArgs>(_case_Message);
            try
            {
                // The default case name depends on the mode. A CxsException or COMException from
                // attaching or from the Initialize action becomes an ApwnException and ends
                // construction.
                _case.CaseFilePath = SystemEnvironment.IsAspenProperties ? "Case 1.aprbkp" : "Simulation 1.bkp";
                _case.AttachToRunningCase(MMDocumentObject);
                _case.InvokeAction(customActionsFolder, "Initialize");
            }
            catch (CxsException)
            {
                throw new ApwnException(ApwnResources.ErrorInitializeApplicationObject);
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                throw new ApwnException(ApwnResources.ErrorInitializeApplicationObject);
            }
            // The COM object is published to the container as 'RootApplicationObject' only when
            // the case connected. Its lifetime manager is externally controlled, so the container
            // never disposes it.
            if (_case.IsConnected && UnityContainer != null)
            {
                // Register the object to be used by descendants
                UnityContainer.RegisterInstance<object>("RootApplicationObject", MMDocumentObject, new ExternallyControlledLifetimeManager());
            }

            // Execute OnApplicationStart
            SimulationEventNotification.RegisterApplication(this, container);
            // Registration happens last, once the case and the COM object exist.
            EventsNotifier.Register(this, container);
        }
        #endregion

        #region License and Checkout
        /// <summary>Does initial check out of HASP and gets the method information</summary>
        internal void CheckLicense()
        {
            // Readiness is cleared before the work is queued, so anything polling _IsReady sees a
            // pending checkout straight away.
            _IsReady = false;

            // Runs on the wait thread and therefore needs WaitDispatcher to be set.
            WaitDispatcher.BeginInvoke((Action)(() =>
            {
                HelperFuncs.InitializeWaitStruct();
                bool ok = false;

                // Only the first call during turbo start tries the quiet callbacks, which answer 0
                // without any UI. If that attempt fails, the wait structure is released and
                // created again so the interactive retry below starts fresh.
                if (ApplicationHelper._IsTurboStart && firstTurboStartLicenseCheckout)
                {
                    firstTurboStartLicenseCheckout = false;
                    ok = HelperFuncs.WaitForDocumentM(OnWaitCBTurboStart, OnSplashScreenCloseCB, OnWaitErrorTurboStart, _IsRunAutomated);
                    if (!ok)
                    {
                        HelperFuncs.ReleaseWaitStruct(); //Release the old wait struct
                        HelperFuncs.InitializeWaitStruct();
                    }
                }
                // A normal call, or a failed quiet attempt, ends up here with the interactive
                // callbacks and dialogs.
                if (!ok)
                {
                    ok = HelperFuncs.WaitForDocumentM(OnWaitCB, OnSplashScreenCloseCB, OnWaitError, _IsRunAutomated);
                }
                lock (this)
                {
                    if (ok)
                    {
                        _IsReady = true;
                        if(MainWindows.Count>0)
                            UIDispacther.BeginInvoke((Action)OnReady);
                    }
                    else
                    {
                        _IsReady = ok;
                    }
                }
                // Cleared after the first run, so every later checkout takes the interactive path.
                ApplicationHelper._IsTurboStart = false;
            }));
        }
        #endregion

        #region Configuration
        /// <summary>Read Configuration file</summary>
        private void ReadConfigurationFile()
        {
            // Without a configuration file, a fixed set of URL keys is filled in. With a file,
            // only the entries under its 'Urls' object are copied, so keys the file leaves out
            // stay unset.
            if (!File.Exists(SystemEnvironment.ConfigurationFile))
            {
                // Default to LanroVex urls
                SystemEnvironment.ConfigurationInfo["AspenUpdateCenterUrl"] = "https://support.vendor.example/updates/";
                SystemEnvironment.ConfigurationInfo["AspenRssFeedUrl"] = "http://www.vendor.example/rss/product.xml";
                SystemEnvironment.ConfigurationInfo["AspenHomeUrl"] = @"http://www.vendor.example";

                SystemEnvironment.ConfigurationInfo["AspenUpdateLinkedInPageUrl"] = @"https://www.vendor.example/community";

                SystemEnvironment.ConfigurationInfo["AspenNoHelpUrl"] = "http://www.vendor.example/nohelp.html";
                SystemEnvironment.ConfigurationInfo["AspenDechemaUrl"] = "http://i-systems.dechema.de/detherm";
                SystemEnvironment.ConfigurationInfo["AspenDipprURL"] = @"https://www.aiche.org/dippr";
            }
            else
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                // The file is JSON. JavaScriptSerializer returns nested objects as
                // Dictionary<string, object>, which is why the 'Urls' value can be cast to
                // IDictionary.
                var configuration = serializer.Deserialize<Dictionary<string, object>>(File.ReadAllText(SystemEnvironment.ConfigurationFile));
                if (configuration.ContainsKey("Urls"))
                {
                    foreach (KeyValuePair<string, object> url in (IDictionary<string, object>)configuration["Urls"])
                    {
                        // Each value is stored as text through ToString, so a number or boolean
                        // under 'Urls' ends up as its string form.
                        SystemEnvironment.ConfigurationInfo[url.Key] = url.Value.ToString();
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Created once in the constructor; Quit unhooks its handler and disposes it.
        /// </summary>
        private readonly CxsCase _case;
        /// <summary>
        /// Reacts to case messages by number. Each reaction is posted through
        /// ApwnDocument._SyncContext, so the handler returns at once and the UI work runs later on
        /// that context.
        /// </summary>
        private void _case_Message(object sender, CxsMessageEventArgs e)
        {
            foreach (CxsMessage message in e.Messages)
            {
                // Message 1017 posts AutomationQuit, which either quits directly or closes the
                // main window normally.
                if (message.Number == 1017)
                {
                    // Application is not visible - close it (now and in the future)
                    ApwnDocument._SyncContext.Post(delegate
                    {
                        AutomationQuit();
                    }, null);
                }
                else if (message.Number == 1013)
                {
                    // Make the application visible/invisible according to the first
                    // message float argument
                    if (message.MessageData.Count > 0)
                    {
                        // The first argument is unboxed as int. For example [1] equals MV_APLUS
                        // and shows the application, [0] hides it, and an empty argument list does
                        // nothing.
                        bool visible = ((int)message.MessageData[0] == MV_APLUS);
                        ApwnDocument._SyncContext.Post(delegate
                        {
                            AutomationVisible(visible);
                        }, null);
                    }
                }
                else if (message.Number == 1023)
                {
                    // PSV simulation completed. Navigate to the result overview screen
                    CommonShellWindow workspace = this.ActiveWindow as CommonShellWindow;
                    // The active window is read before posting. Navigation is skipped when that
                    // window is not a CommonShellWindow, but the completion event fires either
                    // way.
                    ApwnDocument._SyncContext.Post(delegate
                    {
                        if (workspace != null)
                        {
                            workspace.NavigateTo(NavigationGroupKeys.PSVPlusGroup, "", null);
                        }
                        // Fire the PSV completion event
                        HappFuncs.HappFireCalculationCompleted();
                    }, null);
                }
            }
        }

        #region Application Method and Properties

        /// <summary>
        /// Re-enables the first main window and refreshes its status after a successful license
        /// wait; this undoes the disabling done in OnWaitCB for code 1.
        /// </summary>
        private void OnReady()
        {
            if (MainWindows.Count > 0)
            {
                ((ValvoTecWindow)MainWindows[0]).IsEnabled = true;
                ((ValvoTecWindow)MainWindows[0]).UpdateStatus();
            }
        }
        /// <summary>
        /// Example: 'Case.bkp' gives 'Case.bkp - ', then
        /// SystemEnvironment.ApplicationNameWithVersion, then a fixed suffix.
        /// </summary>
        public static string FormatAppliactionTitle(string fileName)
        {
            return string.Format("{0} - {1} - aspenONE", fileName, SystemEnvironment.ApplicationNameWithVersion);
        }

        /// <summary>Gets the type of the shell main window.</summary>
        /// <value>The type of the shell main window.</value>
        protected override Type ShellMainWindowType
        {
            // Main windows are created with this type, and the casts of MainWindows[0] and
            // ActiveWindow to ValvoTecWindow throughout the class depend on that.
            get { return typeof(ValvoTecWindow); }
        }

        /// <summary>Called when [shell main window activated].</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        protected override void OnShellMainWindowActivated(object sender, EventArgs e)
        {
            base.OnShellMainWindowActivated(sender, e);
        }

        /// <summary>
        /// Re-open any screens which were open when the application was closed.
        /// Also restores the page which was selected when the application was closed.
        /// Overridden to restore workspaces for each navigation group.
        /// </summary>
        /// <param name="settings">The settings to restore.</param>
        public override void RestoreShellSettings(CommonShellSettings settings)
        {
            // Adjusts the restored settings before handing them on. A saved PSV selection is
            // swapped for the simulation workspace, and energy analysis is re-initialised when
            // needed; then the base class and the navigator groups apply the result.
            if (settings == null)
            {
                return;
            }
            //Restore settings for Energy Analyzer and PSV overlay
            if (this.ActiveWindow != null)
            {
                // Navigator services receive the settings first, before the workspace selection
                // below changes them.
                NavigatorBar navigatorBar = (this.ActiveWindow as CommonShellWindow).NavigatorBar;
                if (navigatorBar != null)
                {
                    navigatorBar.NotifySettingsRestoringToNavigatorServices(settings);
                }
            }
            //Re-initialize Energy Analyzer document
            if (settings.CurrentWorkspace != null)
            {
                // The energy analyzer document is re-initialised when it was never initialised or
                // its engine is no longer alive.
                if (settings.CurrentWorkspace.NavigationGroupToSelect == NavigationGroupKeys.EnergyAnalysisGroup)
                {
                    ApwnDocument doc = this.ActiveDocument as ApwnDocument;
                    if (doc != null)
                    {
                        //If the Energy Analyzer environment has not been initialized, or the service is not alive, 
                        //need re-initialize energy analyzer docuemnt
                        bool isNeedInitEA = true;
                        if (doc.IsEnergyAnalyzerInit)
                        {
                            isNeedInitEA = !((Belnelia.EnergyAnalysis.Integration.StartEnergyAnalysis)(this.ActiveWindow as ValvoTecWindow).StartEnergyAnalysis).IsEnginAlive;
                        }
                        if (isNeedInitEA)
                        {
                            (this.ActiveWindow as ValvoTecWindow).InitializeEnergyAnalysisDocument(doc, true, true);
                        }
                    }
                }
                else if (settings.CurrentWorkspace.NavigationGroupToSelect ==
                    NavigationGroupKeys.PSVPlusGroup)
                {
                    // set default navigation group to simulation
                    ShellWorkspace defaultNavigationWorkspace =
                        settings.NavigatorGroupWorkspaces.FirstOrDefault(x => x.NavigationGroupToSelect ==
                            NavigationGroupKeys.SimulationGroup);
                    // The PSV workspace is not restored as current. The simulation workspace
                    // becomes current; the PSV workspace is added to the group list if it is not
                    // already there; and the simulation workspace is taken out of the list because
                    // it is now current. Without a saved simulation workspace, the settings stay
                    // as they are.
                    if (defaultNavigationWorkspace != null)
                    {
                        ShellWorkspace temp = settings.CurrentWorkspace;
                        settings.CurrentWorkspace = defaultNavigationWorkspace;
                        // move this inactive workspace to the end since the inactive ones will remove from the cache setting.
                        if (!settings.NavigatorGroupWorkspaces.Contains(temp))
                        {
                            settings.NavigatorGroupWorkspaces.Add(temp);
                        }
                        settings.NavigatorGroupWorkspaces.Remove(defaultNavigationWorkspace);
                    }
                }
            }
            
            // The base class restores the possibly rewritten settings first, and only then does
            // each navigator group receive its default workspace.
            base.RestoreShellSettings(settings);
            RestoreNavigatorWorkspaces(settings);

        }
        /// <summary>
        /// Gives each navigator view the saved workspace whose group key matches, or null when none
        /// matches. A layout that is not empty and does not start with '&lt;' is trimmed, so '
        /// &lt;Layout/&gt;' becomes '&lt;Layout/&gt;', while a layout already starting with '&lt;'
        /// is left untouched.
        /// </summary>
        private void RestoreNavigatorWorkspaces(CommonShellSettings settings)
        {
            ValvoTecWindow window = this.ActiveWindow as ValvoTecWindow;
            if (window == null || window.NavigatorBar == null)
            {
                return;
            }
            foreach (NavigatorView group in window.NavigatorBar.NavigatorViews)
            {
                group.DefaultWorkspace = settings.NavigatorGroupWorkspaces.FirstOrDefault(x => x.NavigationGroupToSelect == group.Key);
                if (group.DefaultWorkspace != null)
                {
                    if (!string.IsNullOrEmpty(group.DefaultWorkspace.Layout) && group.DefaultWorkspace.Layout.First() != '<')
                    {
                        group.DefaultWorkspace.Layout = group.DefaultWorkspace.Layout.Trim();
                    }
                }
            }
        }

        /// <summary>
        /// The wait structure is released on the wait thread itself, and shutdown is queued behind
        /// it at the same Normal priority, so the release runs first. Nulling the field makes a
        /// second call do nothing.
        /// </summary>
        internal void ReleaseWait()
        {
            if (WaitDispatcher != null)
            {
                WaitDispatcher.BeginInvoke((Action)HelperFuncs.ReleaseWaitStruct);
                WaitDispatcher.BeginInvokeShutdown(DispatcherPriority.Normal);
                WaitDispatcher = null;
            }
        }

        /// <summary>Quits the session and unloads the Document.
        /// Any compound documents are deleted in this routine, and there is a
        /// allocated license checked out.
        /// No further code may exist after this call.
        /// </summary>
        public void Quit()
        {
            // The order matters. First the wait thread is stopped; then the case is told to
            // uninitialise and close and is disposed; then the active document is closed. Only
            // after that is the COM object released and the application shut down. Errors from the
            // case actions are swallowed so shutdown always goes ahead.
            _isClosing = true;
            ReleaseWait();
            if (MMDocumentObject != null)
            {
                //Unhook event handlers, 		AFTER notification

                _case.Message -= new EventHandler<CxsMessageEventArgs>(_case_Message);
                try
                {
                    _case.InvokeAction(customActionsFolder, "Uninitialize");
                    _case.InvokeAction(customActionsFolder, "DoClose");
                    _case.Dispose();
                }
                catch (Exception)
                {
                }
            }
            if (_activeDocument != null)
            {
                // notify is false, so CloseDocument sends no CloseDocument action to the case that
                // was just closed and disposed above.
                CloseDocument(_activeDocument, false);
                _activeDocument = null;
            }
            if (MMDocumentObject != null)
            {
                // The COM object is released last, after the case and the document that used it
                // are gone. A .NET class registered for COM (the engine's stand-in) comes back as
                // itself, not as a COM wrapper, and has nothing to release.
                if (Marshal.IsComObject(MMDocumentObject))
                    Marshal.ReleaseComObject(MMDocumentObject);
                MMDocumentObject = null;
            }
            _isClosing = false;
            Application.Current.Shutdown(0);    // Cause whole app to close *after* actually ending showing toolwindow
        }
        /// <summary>
        /// Native section callbacks registered in the constructor; both pass their arguments
        /// unchanged to SimulatorCADataProvider.
        /// </summary>
        private void OnCARegSectCB(string sFullblockPath, string sOption, string sSection)
        {
            SimulatorCADataProvider.CARegisterSection(UnityContainer, sFullblockPath, sOption, sSection);
        }

        private void OnCAUnRegSectCB(string sFullblockPath, string sOption, string sSection)
        {
            SimulatorCADataProvider.CAUnregisterSection(UnityContainer, sFullblockPath, sOption, sSection);
        }

        /// <summary>
        /// Quiet error callback for the first turbo-start attempt: it shows nothing and answers 0.
        /// </summary>
        private int OnWaitErrorTurboStart(string msg, string lKey)
        {
            return 0; //Default is NOCONF
        }
        /// <summary>
        /// Called from the wait thread. Invoke blocks that thread until the UI thread has shown the
        /// native error dialog and, when a license key is named, a Retry/Cancel box. The box's
        /// result is returned as an int; with an empty key the result is 0.
        /// </summary>
        private int OnWaitError(string msg, string lKey)
        {
            int retval = 0;
            UIDispacther.Invoke((Action)(() =>
            {
                var x = new InteropLib.SLMCommonErrorDialogObjectClass();
                x.Display(lKey, msg);
                if (!string.IsNullOrEmpty(lKey))
                {
                    retval = (int)MMMessageBox.Show(Application.Current.MainWindow, ApwnResources.CheckOutFailed, MMVersionHelper.MVGetI18nProductNameM(), MMMessageBoxButton.RetryCancel, MMMessageBoxImage.Warning);
                }
            }));

            return retval;
        }
        private void OnSplashScreenCloseCB()
        {
            ApplicationHelper.CloseSplashScreen();
        }

        /// <summary>
        /// Quiet status callback for turbo start: it ignores every code and returns 0, so _IsReady
        /// and the window are left alone.
        /// </summary>
        private int OnWaitCBTurboStart(int code, ValueType arg)
        {
            return 0;
        }


        /// <summary>
        /// Status callback from the wait layer. Codes 1 and 3 update _IsReady on whichever thread
        /// calls. Off the UI thread the call is then repeated on the UI thread: synchronously for
        /// code 1, so its answer can be returned, and asynchronously for the other codes, which
        /// return 0 at once. On the UI thread the flag is therefore set twice, to the same value.
        /// </summary>
        private int OnWaitCB(int code, ValueType arg)
        {
            Dispatcher UIDispatcher = Application.Current.Dispatcher;
            if (code == 1) // clear bool flags
            {
                lock (this)
                {
                    _IsReady = null;
                }
            }
            else if (code == 3) // set bool flags
            {
                lock (this)
                {
                    _IsReady = true;
                }
            }
            // On the wait thread, Dispatcher.CurrentDispatcher is that thread's own dispatcher, so
            // this comparison tells which thread is running.
            if (Dispatcher.CurrentDispatcher != UIDispatcher)
            {
                if (code == 1) // synchronous call from license thread
                    return (int) UIDispatcher.Invoke(new Func<int,ValueType,int>(OnWaitCB),code,arg);
                else // Asynchronous, possibly co-operative multi-tasking as well. FYI, UIDispatcher is able to abort HASP heartbeat thread!
                {
                    UIDispatcher.BeginInvoke(new Func<int, ValueType, int>(OnWaitCB), code, arg);
                    return 0;
                }
            }
            // Code 1 on the UI thread disables the main window, asks a running simulation to stop,
            // and then lets the user decide. Retry returns 1 and keeps the application running;
            // anything else returns 0. When MMGetSuppressM() is 1, the text is echoed and 0
            // returned without asking.
            if (code == 1)
            {
                if (MainWindows.Count > 0)
                {
                    ((ValvoTecWindow)MainWindows[0]).IsEnabled = false;
                    ((ValvoTecWindow)MainWindows[0]).UpdateStatus();
                }
                if ((_activeDocument is ApwnDocument) && !(_activeDocument as ApwnDocument).IsSimNotRunning)
                {
                    HappFuncs.HappRunM(10);        // Request shutdown by sending msg to happ server
                }
                if (MmgSor.MMGetSuppressM() != 1)
                {
                    if (MMMessageBox.Show(string.Format(ApwnResources.Invalid, SystemEnvironment.ApplicationName), SystemEnvironment.ApplicationName,
                        MMMessageBoxButton.RetryCancel, MMMessageBoxImage.Error) != MMMessageBoxResult.Retry)
                    {
                        return 0; // Shut down: License error
                    }
                    else
                    {
                        return 1; // No shut down: Permission given by user from the license error dialog
                    }
                }
                else
                {
                    SimHelper.Echo(ApwnResources.Invalid2);
                    return 0; // Shut down: License error (quiet)
                }
            }
            else if (code == 2) // quit now
            {
                // Code 2 closes with force, so CloseMainWindow also calls Quit.
                SystemEnvironment.Logger.Log(string.Format("Closing application due to license failure or heartbeat."), Microsoft.Practices.Composite.Logging.Category.Exception, Microsoft.Practices.Composite.Logging.Priority.High);
                CloseMainWindow(true);
                return 0; // Do not call shut down anymore. It is already shutting down.
            }
            else if (code == 3)
            {
                OnReady();
                return 0; // Not shutting down
            }
            return 0; // Not shutting down
        }
        /// <summary>
        /// Acts only when the last main window has closed. With no document the application quits.
        /// Otherwise, outside IsAspenProperties mode, the EDR and BJAC objects are released, and
        /// then the case's LockCount decides: above 1 the process stays alive behind a hidden OLE
        /// window and sends ShellClosed; otherwise it quits.
        /// </summary>
        protected override void OnShellMainWindowClosed(object sender, EventArgs e)
        {
            base.OnShellMainWindowClosed(sender, e);
            if (this.MainWindows.Count() == 0)
            {
                if (_activeDocument == null)
                {
                    Quit();
                    return;
                }

                // Release interop COM objects. Not necessary, but a mature action
                if (!SystemEnvironment.IsAspenProperties)
                {
                    var helper = (ActiveDocument as ApwnDocument).EDRHeatExchangerHelper;
                    if (helper != null)
                    {
                        helper.endBjac();
                    }

                    try
                    {
                        var bjacWrapper = UnityContainer.Resolve<IAplusBJACWrapper>();
                        if (bjacWrapper.IsInitialized)
                        {
                            object bjac = bjacWrapper.BJACApp;
                            Type bjacType = bjacWrapper.ComType;
                            if (bjac != null)
                            {
                                // ReleaseObjects is called late-bound through the wrapper's
                                // ComType. Any failure, including a wrapper that cannot be
                                // resolved, is ignored so closing continues.
                                bjacType.InvokeMember("ReleaseObjects", System.Reflection.BindingFlags.InvokeMethod, null, bjac, new object[0]);
                                bjac = null;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                // Check to see I am closing a sessioned process instance. I cannot use IsAspenProperties here to decide closing, it may be LanroVex sessioned.
                int lockCount = 0;
                try
                {
                    // 'as int?' gives null for anything other than a boxed int, and a failed call
                    // leaves the count at 0, so both cases lead to Quit.
                    lockCount = (_activeDocument.Case.InvokeAction(customActionsFolder, "LockCount") as int?) ?? 0;  // If activeDocument is overriden by version update and notification fails, AMSYS won't respond
                }
                catch (Exception)
                {
                    // Continue closing
                }
                // Example: a LockCount of 2 keeps the process alive; 1, 0 or a failed query quits.
                if (lockCount> 1)
                {
                    if (_oleWindow == null)
                    { // Visible is off, hide the hidden parent OLE window!
                        // Created at most once, so a later close reuses the existing hidden
                        // window.
                        _oleWindow = new OLEWindow();
                        _oleWindow.Show();
                    }
                    try{ _activeDocument.Case.InvokeAction(customActionsFolder, "ShellClosed");}
                    catch (Exception) {} // Ignore AMSYS doesn't respond anything.
                }
                else
                {
                    Quit();
                }
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// When disposing, the active document is disposed. The property is then cleared through
        /// its setter, so ActiveDocumentChanged fires if a document was set, and IsDisposed is
        /// marked.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (ActiveDocument != null)
                {
                    ((IDisposable)ActiveDocument).Dispose();
                }
            }
            // Indicate that the instance has been disposed.
            ActiveDocument = null;
            IsDisposed = true;
        }

        #endregion


        #region IApwnApplication Members


        /// <summary>
        /// Every set raises ApplicationTitleChanged and PropertyChanged, even when the value has
        /// not changed.
        /// </summary>
        public string ApplicationTitle
        {
            get
            {
                return _applicationTitle;
            }
            set
            {
                _applicationTitle = value;
                this.OnApplicationTitleChanged();
            }
        }

        public event EventHandler ApplicationTitleChanged;
        private void OnApplicationTitleChanged()
        {
            if (this.ApplicationTitleChanged != null)
            {
                this.ApplicationTitleChanged(this, EventArgs.Empty);
            }
            OnPropertyChanged("ApplicationTitle");

        }

        String _applicationTitle;
        /// <summary>
        /// True while CloseDocument is running its teardown.
        /// </summary>
        public bool documentClosing { get; protected set; }


        /// <summary>
        /// The setter raises change notifications only when the reference actually differs. Code
        /// that writes _activeDocument directly skips them, and several close paths below do
        /// exactly that.
        /// </summary>
        public IApwnDocument ActiveDocument
        {
            get
            {
                return _activeDocument;
            }
            set
            {
                if (value != _activeDocument)
                {
                    _activeDocument = value;
                    this.OnActiveDocumentChanged();
                }
            }
        }

        public event EventHandler ActiveDocumentChanged;
        /// <summary>
        /// Besides the two events, this re-evaluates the close command's CanExecute. If the first
        /// main window has a PSV tree navigator view, its view model is told whether a document
        /// with a case is available.
        /// </summary>
        private void OnActiveDocumentChanged()
        {
            if (this.ActiveDocumentChanged != null)
            {
                this.ActiveDocumentChanged(this, EventArgs.Empty);
            }
            OnPropertyChanged("ActiveDocument");
            if (_closeDocumentCommand != null)
                _closeDocumentCommand.RaiseCanExecuteChanged();
            if (MainWindows != null && MainWindows.Count > 0 && MainWindows[0] != null)
            {
                var workspace = (MainWindows[0] as ValvoTecWindow).NavigatorBar.NavigatorViews.FirstOrDefault(v => v is BelneLia.EquipmentAnalysis.UserInterface.PSVBrowser.New.PSVTreeNavigatorView);
                if (workspace != null)
                {
                    var viewModel = (workspace as BelneLia.EquipmentAnalysis.UserInterface.PSVBrowser.New.PSVTreeNavigatorView).ViewModel as BelneLia.EquipmentAnalysis.UserInterface.PSVBrowser.New.PSVTreeNavigatorViewModel;
                    if (viewModel != null)
                    {
                        bool enableNavigatorItem = ActiveDocument != null && ActiveDocument.Case != null;
                        viewModel.ActiveDocumentChanged(enableNavigatorItem);
                    }
                }
            }
        }

        /// <summary>
        /// Set to true by /testing; otherwise it stays null.
        /// </summary>
        public bool? ShowTesting { get; private set; }
        public bool IsDisposed
        {
            get;
            private set;
        }


        public IUnityContainer UnityContainer
        {
            get;
            private set;
        }


        /// <summary>
        /// Script path taken from the argument that follows /py or -py; empty when none is given.
        /// </summary>
        public string ScriptFile
        {
            get;
            private set;
        }

        #endregion




        /// <summary>
        /// Created on first access, bound to Ctrl+O and to whichever window was active at that
        /// moment. It is disabled while _inOpenOrNew is set.
        /// </summary>
        public ICommand FileOpenCommand
        {
            get
            {
                return _fileOpenCommand ??
                       (_fileOpenCommand = new ApwnCommand<object>(ExecuteFileOpenCommand, CanExecuteFileOpenCommand, ActiveWindow as ValvoTecWindow, new KeyGesture(Key.O, ModifierKeys.Control)));
            }
        }
        private ApwnCommand<object> _fileOpenCommand;
        /// <summary>
        /// Set while an open, new, reload or automation setup is running. File Open, New and Close
        /// read it in CanExecute, and AutomationClose will not close a document while it is set.
        /// </summary>
        public bool _inOpenOrNew = false;


        bool CanExecuteFileOpenCommand(object arg)
        {
            return !_inOpenOrNew; // Not allow File>Open during OPENFILE/NEWFILE
        }
        /// <summary>
        /// Shares Ctrl+O with FileOpenCommand and is always executable, even during an open or new.
        /// </summary>
        public ICommand ExampleOpenCommand
        {
            get
            {
                return _exampleOpenCommand ??
                       (_exampleOpenCommand = new ApwnCommand<object>(ExecuteExampleOpenCommand, CanExecuteExampleOpenCommand, ActiveWindow as ValvoTecWindow, new KeyGesture(Key.O, ModifierKeys.Control)));
            }
        }
        private ApwnCommand<object> _exampleOpenCommand;
        bool CanExecuteExampleOpenCommand(object arg)
        {
            return true;
        }

        /// <summary>
        /// Closes the application menu only when the active window is a ValvoTecWindow; otherwise
        /// it does nothing.
        /// </summary>
        private void CloseApplicationMenuIfNecessary()
        {
            if (ActiveWindow != null)
            {
                ValvoTecWindow wnd = ActiveWindow as ValvoTecWindow;
                if (wnd != null)
                {
                    wnd.CloseApplicationMenu();
                }
            }
        }
        /// <summary>
        /// Passed as the command argument to open the file dialog in a given folder, instead of
        /// naming a file to open.
        /// </summary>
        public class InitializePath
        {
            public string Path = "";

            public InitializePath ()
            {

            }
        }
        /// <summary>
        /// Cleared at the start of each private OpenDocument, and set when the user cancels the
        /// copy prompt or when CancelOpenDocumentEvent arrives. While it is set,
        /// ExecuteExampleOpenCommand skips its failure message and log, and the public OpenDocument
        /// skips its .bkp format message.
        /// </summary>
        private bool openDocumentCanceled;
        /// <summary>
        /// Named mutex held while this process has the file open; other processes find the file
        /// open by finding the name. It is closed when the document closes, when an open fails, and
        /// before it is given a new name.
        /// </summary>
        private Mutex mutexForSingleFileOpen;

        /// <summary>
        /// Passes a null argument, so the file dialog is shown.
        /// </summary>
        public void OpenFileAction()
        {
            ExecuteFileOpenCommand(null);
        }

        /// <summary>
        /// An empty argument or an InitializePath shows the file dialog; any other argument is
        /// treated as a path and only checked for characters and length. The path then goes through
        /// the already-open check (reload or refuse) and the close-current prompt (close here, open
        /// in a new process, or cancel), and finally to FileOpenCommandImpl.
        /// </summary>
        private void ExecuteFileOpenCommand(object arg)
        {
            string fileName = null;
            var type = ApwnDocument.OpenType.aftUnknown;
            InitializePath init = arg as InitializePath;
            // Kept so it can be checked afterwards whether the open replaced the document.
            IApwnDocument currentDoc = this._activeDocument;

            if (arg == null || string.IsNullOrEmpty(arg.ToString()) || init != null)
            {
                CloseApplicationMenuIfNecessary();

                string fn = string.Empty;
                int fi = 0;
                try
                {
                    var dlg = new System.Windows.Forms.OpenFileDialog();
                    // Restore to previous directory
                    if (init != null)
                    {
                        dlg.InitialDirectory = init.Path;
                    }
                    else
                    {
                        string path_dlgbox = string.Empty;
                        // A starting folder is chosen only when a case file name is set. The
                        // profile value 'fileopendir' decides it: 1 is the Documents folder, 2 is
                        // the 'startupdir' setting, and anything else, including the default -1,
                        // is the last save-dialog folder or, failing that, the current case's
                        // folder.
                        if (!string.IsNullOrEmpty(_case.CaseFileName))
                        {
                            switch (HelperFuncs.GetProfileIntValue("mmgini", "fileopendir", -1))
                            {
                                case 1:
                                    path_dlgbox = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                                    break;
                                case 2:
                                    path_dlgbox = HelperFuncs.GetProfileStringValue("mmgini", "startupdir", string.Empty);
                                    break;
                                case 0:
                                default:
                                    path_dlgbox = string.IsNullOrEmpty(ValvoTecWindow.RecentUsedSaveDialogDirectory) ? Path.GetDirectoryName(_case.CaseFullFilePath) : ValvoTecWindow.RecentUsedSaveDialogDirectory;
                                    break;
                            }
                            dlg.InitialDirectory = path_dlgbox;
                        }
                    }

                    if (SystemEnvironment.IsAspenProperties)
                    {
                        //  Aspen Properties files | *.aprop;*.aprbkp;*.aprt;*.aprinp;*.apropz |
                        // Aspen Properties Documents (*.aprop) | *.aprop |Aspen Properties Backup Files(*.aprbkp) | *.aprbkp |
                        // Templates Files(*.aprt) | *.aprt | Input Files(*.aprinp) | *.aprinp | Compound Files(*.apropz) | *.apropz
                        string filter = ApwnResources.FileType_Aspen_Properties_Files + " (*.aprop, *.aprbkp, *.aprt, *.aprinp, *.apropz)|*.aprop;*.aprbkp;*.aprt;*.aprinp;*.apropz|" +
                                       ApwnResources.FileType_Aspen_Properties_Documents + " (*.aprop)|*.aprop|" +
                                       ApwnResources.FileType_Aspen_Properties_Backup_Files + " (*.aprbkp)|*.aprbkp|" +
                                       ApwnResources.FileType_Templates + " (*.aprt)|*.aprt|" +
                                       ApwnResources.FileType_Input_Files + " (*.aprinp)|*.aprinp|" +
                                       ApwnResources.FileType_Compound_Files + " (*.apropz)|*.apropz||";
                        // This filter has six entries, so its indexes 1 to 6 line up with the
                        // switch below.
                        dlg.Filter = filter;
                    }
                    else
                    {
                        //  LanroVex files |*.bkp;*.apw;*.apt;*.inp;*.apwz |
                        // LanroVex Documents (*.apw) | *.apw |LanroVex Backup Files(*.bkp) | *.bkp |
                        //            Templates Files(*.apt) | *.apt | Input Files(*.inp) | *.inp | Compound Files(*.apwz) | *.apwz
                        string filter = ApwnResources.FileType_LanroVex_Files + " (*.bkp,*.apw,*.apt,*.inp,*.apwz,*.apm)|*.bkp;*.apw;*.apt;*.inp;*.apwz;*.apm;|" +
                                       ApwnResources.FileType_LanroVex_Documents + " (*.apw)|*.apw|" +
                                       ApwnResources.FileType_LanroVex_Backup_Files + " (*.bkp)|*.bkp|" +
                                       ApwnResources.FileType_Templates + " (*.apt)|*.apt|" +
                                       ApwnResources.FileType_Input_Files + " (*.inp)|*.inp|" +
                                       ApwnResources.FileType_Compound_Files + " (*.apwz)|*.apwz|" +
                                       ApwnResources.FileType_LanroVex_Model_Library + " (*.apm)|*.apm||";
                        // This filter has seven entries. Index 7, model libraries, has no case in
                        // the switch below and becomes aftUnknown through default.
                        dlg.Filter = filter;
                    }

                    // These checks run before the dialog closes, and setting e.Cancel keeps it
                    // open so the user can pick another name. All three checks run every time, so
                    // more than one message can appear for one name.
                    dlg.FileOk += (obj, e) =>
                    {
                        // 177531
                        string inValidchar = "";
                        int fileNameLength = 240;
                        foreach (char c in dlg.FileName)
                        {
                            // Each character is converted from UTF-16 to the system ANSI code page
                            // with a replacement fallback of 'INVALID'. A character the code page
                            // cannot represent comes back as that text and is collected. For
                            // example, on a Western code page a CJK character is collected, while
                            // 'A' round-trips unchanged.
                            byte[] GBbytes = System.Text.Encoding.Unicode.GetBytes(c.ToString());
                            byte[] shiftbytes = System.Text.Encoding.Convert(System.Text.Encoding.Unicode, System.Text.Encoding.GetEncoding(System.Text.Encoding.Default.CodePage, new System.Text.EncoderReplacementFallback("INVALID"), new System.Text.DecoderReplacementFallback("INVALID")), GBbytes);
                            string temp = System.Text.Encoding.Default.GetString(shiftbytes);
                            if (temp == "INVALID")
                            {
                                inValidchar += c.ToString();
                            }
                        }
                        if (inValidchar != "")
                        {
                            MMMessageBox.Show(string.Format(ApwnResources.Valvotec_Modules_ApwnApplication_ApwnDocument_GetSaveAsFileName_Invalid_Filename_Message,
                                inValidchar, System.Text.Encoding.Default.EncodingName), ApwnResources.Valvotec_Modules_ApwnApplication_ApwnDocument_GetSaveAsFileName_Invalid_Filename_Title, MMMessageBoxButton.OK, MMMessageBoxImage.Error);
                            e.Cancel = true;
                        }
                        // Compound files (.apwz, .apropz) get a tighter limit of 237 - 101 = 136
                        // characters, below the general limit of 240 checked next.
                        if (System.IO.Path.GetExtension(dlg.FileName) == ".apwz" || Path.GetExtension(dlg.FileName) == ".apropz")
                        {
                            // 177531
                            int compoundFileNameLength = 237 - 101;
                            if (dlg.FileName.Length > compoundFileNameLength)
                            {
                                MMMessageBox.Show(string.Format(ApwnResources.FileNameTooLong,
                                    dlg.FileName, compoundFileNameLength.ToString()), ApwnResources.Valvotec_Modules_ApwnApplication_SourcePathTooLong_Title, MMMessageBoxButton.OK, MMMessageBoxImage.Error);
                                e.Cancel = true;
                            }
                        }
                        if (dlg.FileName.Length > fileNameLength)
                        {
                            MMMessageBox.Show(string.Format(ApwnResources.FileNameTooLong,
                                dlg.FileName, (fileNameLength).ToString()), ApwnResources.Valvotec_Modules_ApwnApplication_SourcePathTooLong_Title, MMMessageBoxButton.OK, MMMessageBoxImage.Error);
                            e.Cancel = true;
                        }
                    };
                    // Cancelling leaves fn empty, and the command then returns without doing
                    // anything further.
                    if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    { fn = string.Empty; }
                    else
                    {
                        fn = dlg.FileName;
                        fi = dlg.FilterIndex;
                    }
                }

                catch (Exception e)
                {
                    // Any exception from building or showing the dialog is shown as a message and
                    // ends the command.
                    MMMessageBox.Show(e.Message, string.Empty, MMMessageBoxButton.OK, MMMessageBoxImage.None);
                    return;
                }

                if (fn != String.Empty)
                {
                    fileName = fn;

                    strFileHasBeenSelected = fn;

                    // OPENFILE: User has already selected the file and type in above statement.
                    // Here it directly goes with 'Input' for *.inp and *.aprinp files.
                    if (fi == 1) // If 'All openable files (*.bkp;*.apw;*.apt;*.inp;*.apwz)' is selected
                    {
                        string ext = Path.GetExtension(fn);
                        if (string.Compare(ext, ".aprinp",true) == 0 || string.Compare(ext, ".inp", true) == 0)
                            fi = 5; // OPENFILE: Replace file type with Input for input files
                    }
                    // Maps the filter index to an open type: 1 unknown, 2 document, 3 archive, 4
                    // template, 5 input, 6 compound; any other index falls to unknown. Example:
                    // 'run.INP' picked under index 1 matches '.inp' ignoring case and becomes 5,
                    // aftInput.
                    switch (fi)
                    {
                        default:
                        case 1:
                            type = ApwnDocument.OpenType.aftUnknown;
                            break;
                        case 2:
                            type = ApwnDocument.OpenType.aftDocument;
                            break;
                        case 3:
                            type = ApwnDocument.OpenType.aftArchive;
                            break;
                        case 4:
                            type = ApwnDocument.OpenType.aftTemplate;
                            break;
                        case 5:
                            type = ApwnDocument.OpenType.aftInput;
                            break;
                        case 6:
                            type = ApwnDocument.OpenType.aftCompound;
                            break;
                    }
                }
                else
                {
                    // Command issued from File>Open canceled. No further action
                    // Focus will be echoed back to shell's control bar by OpenOrNew command finalization
                    return;
                }
            }
            else
            {
                // A path argument gets the same character check as the dialog, but only the
                // 240-character limit. A bad path is refused outright instead of prompting again.
                fileName = arg.ToString();
                string inValidchar = "";
                int fileNameLength = 240;
                foreach (char c in fileName)
                {
                    byte[] GBbytes = System.Text.Encoding.Unicode.GetBytes(c.ToString());
                    byte[] shiftbytes = System.Text.Encoding.Convert(System.Text.Encoding.Unicode, System.Text.Encoding.GetEncoding(System.Text.Encoding.Default.CodePage, new System.Text.EncoderReplacementFallback("INVALID"), new System.Text.DecoderReplacementFallback("INVALID")), GBbytes);
                    string temp = System.Text.Encoding.Default.GetString(shiftbytes);
                    if (temp == "INVALID")
                    {
                        inValidchar += c.ToString();
                    }
                }
                if (inValidchar != "")
                {
                    MMMessageBox.Show(string.Format(ApwnResources.Valvotec_Modules_ApwnApplication_ApwnDocument_GetSaveAsFileName_Invalid_Filename_Message,
                        inValidchar, System.Text.Encoding.Default.EncodingName), ApwnResources.Valvotec_Modules_ApwnApplication_ApwnDocument_GetSaveAsFileName_Invalid_Filename_Title, MMMessageBoxButton.OK, MMMessageBoxImage.Error);
                    return;
                }
                if (fileName.Length > fileNameLength)
                {
                    MMMessageBox.Show(ApwnResources.Valvotec_Modules_ApwnApplication_SourcePathTooLong_Message, ApwnResources.Valvotec_Modules_ApwnApplication_SourcePathTooLong_Title, MMMessageBoxButton.OK, MMMessageBoxImage.Error);
                    return;
                }

                // Update File MRU here, since early-binding command cannot do is for us
                UpdateFileMRU(fileName);
            }

            // A mutex with this file's name means some process has it open, this one included.
            // Reloading is offered only when it is the active document's own file; any other match
            // refuses the open.
            if (CheckFileAreadyOpened(fileName))
            {
                if (ActiveDocument != null && (ActiveDocument as ApwnDocument).Case != null && (ActiveDocument as ApwnDocument).Case.CaseFullFilePath == fileName)
                {
                    if (!ReloadOpenedFile(fileName)) {
                        return;
                    }
                    // After a reload, a document in EDR mode leaves the safety environment and the
                    // PSV messenger is told to leave as well.
                    if ((ActiveDocument as ApwnDocument).ActiveMode == ProblemModes.EDR)
                    {
                        (ActiveDocument as ApwnDocument).ExitSafetyEnvironment();
                        var wnd = Container.Resolve<EquipmentAnalysis.Infrastructure.IPSVMessager>();
                        if (wnd != null)
                            wnd.LeavePSVEnvironment();
                    }
                }
                else
                {
                    MMMessageBox.Show(string.Format(ApwnResources.ApwnApplicationFileIsAlreadyOpened, fileName), SystemEnvironment.ApplicationName,
                                                    MMMessageBoxButton.OK, MMMessageBoxImage.Warning);
                    return;
                }                
            }
            else if (ActiveDocument != null && (ActiveDocument as ApwnDocument).Case.CaseFullFilePath != string.Empty)
            {
                // A document with a saved path is open. Yes closes it and reuses this process; No
                // starts a separate sessioned process for the new file and stops here; Cancel does
                // nothing. When the current path is empty, no question is asked and the open goes
                // ahead.
                MMMessageBoxResult result = MMMessageBox.Show(Application.Current.MainWindow,
                        ApwnResources.ApwnApplicationWhetherCloseCurrentBeforeRunNew,
                        MMVersionHelper.MVGetI18nProductNameM(), MMMessageBoxButton.YesNoCancel, MMMessageBoxImage.Question);
                if (result == MMMessageBoxResult.Yes)
                {

                    HelperFuncs.CheckInTrackingKeysAll();

                    // The gate goes up before the window's close handling, so the commands stay
                    // disabled while that handling may wait on a save prompt. A vetoed close
                    // lowers it again.
                    _inOpenOrNew = true;

                    if (MainWindows.Count > 0)
                    {
                        var cancelArgs = new System.ComponentModel.CancelEventArgs();
                        (MainWindows[0] as ValvoTecWindow).OnCloseDocument(cancelArgs);
                        if (cancelArgs.Cancel)
                        {
                            _inOpenOrNew = false;
                            return;
                        }
                    }

                    // The compound working folder is read before closing, because CloseDocument
                    // queues the document's disposal. Its temporary files are deleted once the
                    // document is closed.
                    string oldCompoundWorkingDir = null;
                    if (_activeDocument != null)
                    {
                        (_activeDocument as ApwnDocument).OnWaitCursor(0); // wait cursor off
                        oldCompoundWorkingDir = (_activeDocument as ApwnDocument).CompoundDocWorkingDirectory;
                        CloseDocument(_activeDocument, true);
                        // Cleared through the field, so ActiveDocumentChanged does not fire at
                        // this point.
                        _activeDocument = null;
                    }

                    if (!SystemEnvironment.IsAspenProperties && UnityContainer != null)
                    {
                        // Outside IsAspenProperties mode, AOLCloseEvent is published once the old
                        // document is closed.
                        UnityContainer.Resolve<IEventAggregator>().GetEvent<AOLCloseEvent>().Publish(new AOLCloseEventArgs());
                    }

                    if (!String.IsNullOrEmpty(oldCompoundWorkingDir))
                    {
                        ApwnCompoundFile.DeleteTempFiles(oldCompoundWorkingDir);
                    }
                }
                else if (result == MMMessageBoxResult.No)
                {
                    OpenFileInNewProcess(fileName);
                    return;
                }
                else
                {
                    return;
                }
            }
            // Opens the file; FileOpenCommandImpl also updates the MRU list on success.
            FileOpenCommandImpl(fileName, type);

            // No new document became active: the field still holds the document seen at the start,
            // or it is null. The document is then cleared, the first main window's screens are
            // closed and its cursors reset.
            if (currentDoc == this._activeDocument || this._activeDocument == null)
            {
                ActiveDocument = null;
                if (MainWindows.Count > 0)
                {
                    (MainWindows[0] as ValvoTecWindow).CloseAllScreens();
                    (this.ActiveWindow as Window).Cursor = null;
                    Mouse.OverrideCursor = null;
                }
            }
            
            // The override cursor is reset on every path that reaches the end of the command.
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// On success the MRU list gets the case's own path, which can differ from fileName after a
        /// local copy or an input conversion. On failure the first main window is told the
        /// simulation is not running.
        /// </summary>
        private void FileOpenCommandImpl(string fileName, ApwnDocument.OpenType fot)
        {
            if (OpenDocument(fileName, fot))
            {
                if (ActiveDocument != null
                    && ActiveDocument.Case != null
                    && !string.IsNullOrEmpty(ActiveDocument.Case.CaseFilePath))
                {
                    UpdateFileMRU(ActiveDocument.Case.CaseFilePath);
                }
                else
                {
                    UpdateFileMRU(fileName);
                }
            }
            else
            {
                if (MainWindows.Count > 0)
                    (MainWindows[0] as ValvoTecWindow).SimNotRunningChanged(true);
            }
        }

        /// <summary>
        /// Follows the same flow as ExecuteFileOpenCommand but uses the advanced file dialog with
        /// favourites. It does not check characters or length, does not publish AOLCloseEvent when
        /// replacing a document, and may show an unknown-format message for a .bkp file that fails
        /// to open.
        /// </summary>
        private void ExecuteExampleOpenCommand(object arg)
        {
            string fileName = null;
            var type = ApwnDocument.OpenType.aftUnknown;
            InitializePath init = arg as InitializePath;
            if (arg == null || String.IsNullOrEmpty(arg.ToString()) || init != null)
            {
                bool? isOK;
                string fn = String.Empty;
                int fi = 0;
                try
                {
                    var dlg = new AxAdvancedFileDialogLib.AxAdvancedFileDialog();
                    dlg.CreateControl();

                    if (init != null)
                    {
                        dlg.SetInitialDir(init.Path);
                    }
                    if (SystemEnvironment.IsAspenProperties)
                    {
                        //  Aspen Properties files | *.aprop;*.aprbkp;*.aprt;*.aprinp;*.apropz |
                        // Aspen Properties Documents (*.aprop) | *.aprop |Aspen Properties Backup Files(*.aprbkp) | *.aprbkp |
                        // Templates Files(*.aprt) | *.aprt | Input Files(*.aprinp) | *.aprinp | Compound Files(*.apropz) | *.apropz
                        string filter = ApwnResources.FileType_Aspen_Properties_Files + " (*.aprop, *.aprbkp, *.aprt, *.aprinp, *.apropz)|*.aprop;*.aprbkp;*.aprt;*.aprinp;*.apropz|" +
                                       ApwnResources.FileType_Aspen_Properties_Documents + " (*.aprop)|*.aprop|" +
                                       ApwnResources.FileType_Aspen_Properties_Backup_Files + " (*.aprbkp)|*.aprbkp|" +
                                       ApwnResources.FileType_Templates + " (*.aprt)|*.aprt|" +
                                       ApwnResources.FileType_Input_Files + " (*.aprinp)|*.aprinp|" +
                                       ApwnResources.FileType_Compound_Files + " (*.apropz)|*.apropz||";
                        dlg.SetFilter(filter);
                    }
                    else
                    {
                        //  LanroVex files |*.bkp;*.apw;*.apt;*.inp;*.apwz |
                        // LanroVex Documents (*.apw) | *.apw |LanroVex Backup Files(*.bkp) | *.bkp |
                        //            Templates Files(*.apt) | *.apt | Input Files(*.inp) | *.inp | Compound Files(*.apwz) | *.apwz|
                        string filter = ApwnResources.FileType_LanroVex_Files + " (*.bkp,*.apw,*.apt,*.inp,*.apwz)|*.bkp;*.apw;*.apt;*.inp;*.apwz;|" +
                                       ApwnResources.FileType_LanroVex_Documents + " (*.apw)|*.apw|" +
                                       ApwnResources.FileType_LanroVex_Backup_Files + " (*.bkp)|*.bkp|" +
                                       ApwnResources.FileType_Templates + " (*.apt)|*.apt|" +
                                       ApwnResources.FileType_Input_Files + " (*.inp)|*.inp|" +
                                       ApwnResources.FileType_Compound_Files + " (*.apwz)|*.apwz||";
                        dlg.SetFilter(filter);
                    }

#region GET FILE NAME GUI

                    // Set favorites path before showing file dialog
                    dlg.SetFavoritesPath(MMPFSHelper.GetFavoritesPath());
                    dlg.SetChangeDir(SystemEnvironment.IsAspenProperties ? 1 : 0); /* Change dir to selected path. But not for Apw due to new PFS explorer. */

                    // A nonzero result means a file was chosen. The path and filter index are read
                    // even after a cancel but are used only when isOK is true.
                    isOK = dlg.ShowOpenFileDialog(0 /*MMOPEN_FLAGS.MMOPEN_NORMAL*/) != 0;
                    fn = dlg.GetPathName();
                    fi = dlg.GetFilterIndex();

                    dlg.Dispose();

#endregion
                }
                catch (Exception e)
                {
                    MMMessageBox.Show(e.Message, string.Empty, MMMessageBoxButton.OK, MMMessageBoxImage.None);
                    return;
                }

                if (isOK.HasValue && isOK.Value)
                {
                    fileName = fn;

                    strFileHasBeenSelected = fn;

                    // OPENFILE: User has already selected the file and type in above statement.
                    // Here it directly goes with 'Input' for *.inp and *.aprinp files.
                    if (fi == 1) // If 'All openable files (*.bkp;*.apw;*.apt;*.inp;*.apwz)' is selected
                    {
                        string ext = Path.GetExtension(fn);
                        if (string.Compare(ext, ".aprinp", true) == 0 || string.Compare(ext, ".inp", true) == 0)
                            fi = 5; // OPENFILE: Replace file type with Input for input files
                    }
                    // Same index-to-type mapping as in ExecuteFileOpenCommand.
                    switch (fi)
                    {
                        default:
                        case 1:
                            type = ApwnDocument.OpenType.aftUnknown;
                            break;
                        case 2:
                            type = ApwnDocument.OpenType.aftDocument;
                            break;
                        case 3:
                            type = ApwnDocument.OpenType.aftArchive;
                            break;
                        case 4:
                            type = ApwnDocument.OpenType.aftTemplate;
                            break;
                        case 5:
                            type = ApwnDocument.OpenType.aftInput;
                            break;
                        case 6:
                            type = ApwnDocument.OpenType.aftCompound;
                            break;
                    }
                }
                else
                {
                    // Command issued from File>Open & Example canceled. No further action
                    // Focus will be echoed back to shell's control bar by OpenOrNew command finalization
                    return;
                }
            }
            else
            {
                fileName = arg.ToString();

                // Update File MRU here, since early-binding command cannot do is for us
                UpdateFileMRU(fileName);
            }
            if (CheckFileAreadyOpened(fileName))
            {
                if (ActiveDocument != null && (ActiveDocument as ApwnDocument).Case != null &&(ActiveDocument as ApwnDocument).Case.CaseFullFilePath == fileName)
                {
                    if (!ReloadOpenedFile(fileName)) {
                        return;
                    }
                }
                else
                {
                    MMMessageBox.Show(string.Format(ApwnResources.ApwnApplicationFileIsAlreadyOpened, fileName), SystemEnvironment.ApplicationName,
                                                    MMMessageBoxButton.OK, MMMessageBoxImage.Warning);
                    return;
                }
            } 
            else if (ActiveDocument != null && (ActiveDocument as ApwnDocument).Case != null && (ActiveDocument as ApwnDocument).Case.CaseFullFilePath != string.Empty)
            {
                MMMessageBoxResult result = MMMessageBox.Show(Application.Current.MainWindow,
                        ApwnResources.ApwnApplicationWhetherCloseCurrentBeforeRunNew,
                        MMVersionHelper.MVGetI18nProductNameM(), MMMessageBoxButton.YesNoCancel, MMMessageBoxImage.Question);
                if (result == MMMessageBoxResult.Yes)
                {
                    _inOpenOrNew = true;
                    if (MainWindows.Count > 0)
                    {
                        var cancelArgs = new System.ComponentModel.CancelEventArgs();
                        (MainWindows[0] as ValvoTecWindow).OnCloseDocument(cancelArgs);
                        if (cancelArgs.Cancel)
                        {
                            _inOpenOrNew = false;
                            return;
                        }
                    }


                    string oldCompoundWorkingDir = null;
                    if (_activeDocument != null)
                    {
                        (_activeDocument as ApwnDocument).OnWaitCursor(0); // wait cursor off
                        oldCompoundWorkingDir = (_activeDocument as ApwnDocument).CompoundDocWorkingDirectory;
                        CloseDocument(_activeDocument, true);
                        ActiveDocument = null;
                    }
                    if (!String.IsNullOrEmpty(oldCompoundWorkingDir))
                    {
                        ApwnCompoundFile.DeleteTempFiles(oldCompoundWorkingDir);
                    }
                }
                else if (result == MMMessageBoxResult.No)
                {
                    OpenFileInNewProcess(fileName);
                    return;
                }
                else
                {
                    return;
                }
            }
            // Calls the private OpenDocument directly and adds fileName itself to the MRU list,
            // not the case's final path.
            if (OpenDocument(fileName, type))
            {
                UpdateFileMRU(fileName);
            }
            else
            {
                if (!openDocumentCanceled)
                {
                    String ext = Path.GetExtension(fileName);
                    // The extension without its dot is compared in lowercase, so 'Case.BKP' counts
                    // as a backup file. The unknown-format message appears only when the native
                    // layer reports an invalid format.
                    ext = ext.Substring(1, (ext.Length - 1));
                    if (ext.ToLower() == "bkp" && !openDocumentCanceled)
                    {
                        if (MmgSor.InvalidFormat())
                        { 
                            MMMessageBox.Show(string.Format(ApwnResources.UnknownFormat, SystemEnvironment.ApplicationName),
                            SystemEnvironment.ApplicationName, MMMessageBoxButton.OK, MMMessageBoxImage.Error);
                        }
                    }
                    SystemEnvironment.Logger.Log(string.Format("Failed to open {0}", fileName), Microsoft.Practices.Composite.Logging.Category.Exception, Microsoft.Practices.Composite.Logging.Priority.High);
                }
                if (MainWindows.Count > 0)
                    (MainWindows[0] as ValvoTecWindow).SimNotRunningChanged(true);
            }
        }

        
        /// <summary>
        /// When forced, the window's _forcingClose flag is set before Close and Quit follows. When
        /// not forced, the window closes through its normal path, which can still ask for
        /// confirmation. With no window, only a forced call does anything, and it goes straight to
        /// Quit.
        /// </summary>
        public void CloseMainWindow(bool isForceQuit)
        {
            if (MainWindows.Count > 0)
            {
                // If we are not forced, do not pass any confirmation requests from the main window here
				if (isForceQuit)
                    (MainWindows[0] as ValvoTecWindow)._forcingClose = true;
                (MainWindows[0] as ValvoTecWindow).SimNotRunningChanged(true);
                (MainWindows[0] as ValvoTecWindow).Close();
                if (isForceQuit)
                    Quit(); // Forced quit the backend connections. otherwise just close window.
            }
            else if (isForceQuit)
            {
                Quit(); // We are already closed. Safely to do whatever we need without confirmation or delay.
            }
        }
        
        public bool CanceledOpenDocument
        {
            get { return openDocumentCanceled; }
        }
        private void OnCancelOpenDocumentEvent(CancelOpenDocumentEventArgs args)
        {
            // Stays set until the next private OpenDocument resets it.
            openDocumentCanceled = true;
        }


        /// <summary>
        /// Drops any mutex held for the previous file, then creates one named after this path. The
        /// name is the Base64 of the UTF-8 bytes of a fixed prefix plus the lowercase path, so
        /// paths that differ only in letter case share a name and backslashes never reach the
        /// kernel object name. Returns false when the mutex cannot be created.
        /// </summary>
        internal bool SetFileAlreadyOpened(string filePath)
        {
            try
            {
                if (mutexForSingleFileOpen != null)
                {
                    mutexForSingleFileOpen.Close();
                    mutexForSingleFileOpen = null;
                }
                string mutexName = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("LanroVex" + filePath.ToLowerInvariant()));
                // Not owned initially: only the existence of the name matters, and nothing waits
                // on it.
                mutexForSingleFileOpen = new Mutex(false, mutexName);
                return true;
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// True when a mutex with the same derived name exists, whether another process or this one
        /// created it. The probe handle is closed at once so it does not keep the name alive; any
        /// error counts as not open.
        /// </summary>
        private bool CheckFileAreadyOpened(string filePath)
        {
            try
            {
                string mutexName = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("LanroVex" + filePath.ToLowerInvariant()));
                Mutex testMutexExist = null;
                if (Mutex.TryOpenExisting(mutexName, out testMutexExist))
                {
                    testMutexExist.Close();
                    testMutexExist = null;
                    return true;
                }
            }
            catch (Exception)
            { 
            }
			return false;
        }

		/// <summary>
        /// Generate file path for reload.
        /// </summary>
        /// <param name="originalPath">the original file path.</param>
        /// <returns>file path for reload.</returns>
        private string GenerateFilePathForReload(string originalPath)
        {
            // Builds a free sibling name of the form '<name> - modified(n)<ext>'. The folder is
            // the file's own folder when the document has a case working directory, otherwise the
            // process's current directory. n is one above the highest number already used: with
            // 'Case - modified(1).bkp' and 'Case - modified(3).bkp' present, 'Case.bkp' gives
            // 'Case - modified(4).bkp'; with none present it gives 'modified(1)'.
            string strFormat = " - modified({0})";
            string strCurrentWorkingFolder = System.Environment.CurrentDirectory;

            if (ActiveDocument as ApwnDocument != null && (ActiveDocument as ApwnDocument).Case != null && !string.IsNullOrEmpty((ActiveDocument as ApwnDocument).Case.CaseWorkingDirectory))
            {
                strCurrentWorkingFolder = (ActiveDocument as ApwnDocument).Case.CaseWorkingDirectory;
                string folderFromFilePath = Path.GetDirectoryName(originalPath);
                if (strCurrentWorkingFolder.ToUpper() != folderFromFilePath.ToUpper())
                {
                    strCurrentWorkingFolder = folderFromFilePath;
                }
            }
            string strSourceFileNameNoExt = Path.GetFileNameWithoutExtension(originalPath);
            string strSourceFileName = Path.GetFileName(originalPath);
            string strExtension = Path.GetExtension(originalPath);
            int maxRevisionNum = 0;
            string searchPattern = strSourceFileNameNoExt + " - modified(*)" + strExtension;
            string[] modifiedFiles = Directory.GetFiles(strCurrentWorkingFolder, searchPattern);
            foreach (var modifiedFile in modifiedFiles)
            {
                try
                {
                    string modifiedFileName = Path.GetFileNameWithoutExtension(modifiedFile);
                    int iExtract = modifiedFileName.LastIndexOf("(");
                    int iExtractEnd = modifiedFileName.LastIndexOf(")");
                    // Takes the text between the last '(' and the last ')'. An empty or
                    // non-integer text is skipped, and a name without both brackets makes
                    // Substring throw an ArgumentException subtype, which is also skipped.
                    string strRevisionNumber = modifiedFileName.Substring(iExtract + 1, iExtractEnd - iExtract - 1);
                    if (string.IsNullOrEmpty(strRevisionNumber))
                    {
                        continue;
                    }
                    int revisionNumber = 0;
                    if (int.TryParse(strRevisionNumber, out revisionNumber))
                    {
                        maxRevisionNum = Math.Max(revisionNumber, maxRevisionNum);
                    }
                }
                catch (ArgumentException)
                {
                    continue;
                }
            }

            return Path.Combine(strCurrentWorkingFolder, string.Format(strSourceFileNameNoExt + strFormat, maxRevisionNum + 1) + strExtension);
        }
        /// <summary>
        /// Reload opened file.
        /// </summary>
        /// <returns>true if success.</returns>
        private bool ReloadOpenedFile(string filePath)
        {

            // Button result 2 means reload from disk. The document's current state is first saved
            // quietly as a ' - modified(n)' copy and added to the MRU list; then the document is
            // closed so the caller can open the file again from disk. Returns true only after that
            // close; pressing OK, or having no ApwnDocument, returns false and changes nothing.
            BelneLia.LanroVex.MMDialogs.MessageBox msgBox = new BelneLia.LanroVex.MMDialogs.MessageBox();
            string strMessage = string.Format(ApwnResources.ApwnApplicationFormatFileIsAlreadyOpened, filePath);
            var currentDoc = ActiveDocument as ApwnDocument;
            if (2 == msgBox.ShowOpenMessageBox(ApwnResources.File_Is_Already_Open,
                strMessage, ApwDlgRes.OkBtnok, ApwDlgRes.ReloadFromDiskBtn))
            {
                (this.ActiveWindow as ValvoTecWindow).setStatusBarReloading();

                string strNewFilePath = GenerateFilePathForReload(filePath);

                // save active document to strNewFilePath then close it and open strNewFilePath.

                ValvoTecWindow shellWindow = this.ActiveWindow as ValvoTecWindow;

                if (ActiveDocument as ApwnDocument != null)
                {
                    // The gate is still up on return; the open that follows lowers it.
                    _inOpenOrNew = true;
                    currentDoc.SaveAsDocumentQuietly(strNewFilePath); //OPENFILE: We need to save them as only in this scenario, yet virtually intact for Open Existing!
                    UpdateFileMRU(strNewFilePath);

                    if (shellWindow != null)
                    {
                        // Reset the value of the property whenever DPS-needed simulation run is triggered. Temporarily
                        shellWindow.bSaveDlgPopuped = false;
                        // The window is cleared of the document and of its modified state before
                        // its close handling runs, and the cancel result of that handling is not
                        // checked.
                        shellWindow.ShellActiveDocument = null;

                        shellWindow.ResetModifyFlag();
                        var cancelArgs = new System.ComponentModel.CancelEventArgs();
                        shellWindow.OnCloseDocument(cancelArgs);
                    }

                    string oldCompoundWorkingDir = null;
                    if (_activeDocument != null)
                    {
                        (_activeDocument as ApwnDocument).OnWaitCursor(0); // wait cursor off
                        oldCompoundWorkingDir = (_activeDocument as ApwnDocument).CompoundDocWorkingDirectory;

                        // If filePath is a recorded temporary copy, its flag is forced to true for
                        // the length of CloseDocument, so DeleteCopiedTempFileOrDirectory keeps
                        // the copy that is about to be reopened. The previous flag is restored
                        // afterwards.
                        if (DictionaryCopiedTempFileOrDirectory != null && DictionaryCopiedTempFileOrDirectory.Keys.Contains(filePath))
                        {
                            bool lastOne = DictionaryCopiedTempFileOrDirectory[filePath];
                            if (!lastOne)
                            { 
                                DictionaryCopiedTempFileOrDirectory[filePath] = true;
                            }

                            CloseDocument(_activeDocument, true);

                            DictionaryCopiedTempFileOrDirectory[filePath] = lastOne;
                        }
                        else
                        {
                            CloseDocument(_activeDocument, true);
                        }
                    }
                    if (!String.IsNullOrEmpty(oldCompoundWorkingDir))
                    {
                        ApwnCompoundFile.DeleteTempFiles(oldCompoundWorkingDir);
                    }

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Last path chosen in either open dialog; it is static, so all instances share it.
        /// </summary>
        static string strFileHasBeenSelected = null;
        /// <summary>
        /// The ten extensions OpenDropFile accepts, compared in lowercase.
        /// </summary>
        static string[] _SupportedFileTypes = { ".bkp", ".apw", ".apt", ".inp", ".apwz", ".aprop", ".aprbkp", ".aprt", ".aprinp", ".apropz"};
        //Reject unwanted file types
        private bool CheckFileTypeSuppported(string filePath)
        {
            // Example: 'Case.BKP' becomes '.bkp' and is accepted, while 'notes.txt', or a name
            // without an extension, shows the not-supported message and returns false.
            string extension = Path.GetExtension(filePath);
            bool isSupported = _SupportedFileTypes.Contains(extension.ToLower());
            if (!isSupported)
            {
                MMMessageBox.Show(ApwnResources.FileTypeNotSupported, SystemEnvironment.ApplicationName, MMMessageBoxButton.OK, MMMessageBoxImage.None);
            }
            return isSupported;
        }

        /// <summary>
        /// Handle file drop operation
        /// </summary>
        /// <param name="fileName"></param>
        public void OpenDropFile(string fileName)
        {
            // A dropped file is type-checked first. It then goes through the same already-open and
            // close-current steps as the open commands, and FileOpenCommandImpl opens it with
            // automatic type detection.
            if (!CheckFileTypeSuppported(fileName))
            {
                return;
            }
            if (CheckFileAreadyOpened(fileName))
            {
                if (ActiveDocument != null && (ActiveDocument as ApwnDocument).Case != null && (ActiveDocument as ApwnDocument).Case.CaseFullFilePath == fileName)
                {
                    if (!ReloadOpenedFile(fileName)) {
                        return;
                    }
                }
                else
                {
                    MMMessageBox.Show(string.Format(ApwnResources.ApwnApplicationFileIsAlreadyOpened, fileName), SystemEnvironment.ApplicationName,
                                                    MMMessageBoxButton.OK, MMMessageBoxImage.Warning);
                    return;
                }
            }
            else if (ActiveDocument != null && (ActiveDocument as ApwnDocument).Case.CaseFullFilePath != string.Empty)
            {
                MMMessageBoxResult result = MMMessageBox.Show(Application.Current.MainWindow,
                        ApwnResources.ApwnApplicationWhetherCloseCurrentBeforeRunNew,
                        MMVersionHelper.MVGetI18nProductNameM(), MMMessageBoxButton.YesNoCancel, MMMessageBoxImage.Question);
                if (result == MMMessageBoxResult.Yes)
                {
                    _inOpenOrNew = true;

                    if (MainWindows.Count > 0)
                    {
                        var cancelArgs = new System.ComponentModel.CancelEventArgs();
                        (MainWindows[0] as ValvoTecWindow).OnCloseDocument(cancelArgs);
                        if (cancelArgs.Cancel)
                        {
                            _inOpenOrNew = false;
                            return;
                        }
                    }

                    string oldCompoundWorkingDir = null;
                    if (_activeDocument != null)
                    {
                        (_activeDocument as ApwnDocument).OnWaitCursor(0); // wait cursor off
                        oldCompoundWorkingDir = (_activeDocument as ApwnDocument).CompoundDocWorkingDirectory;
                        CloseDocument(_activeDocument, true);
                        ActiveDocument = null;
                    }
                    if (!String.IsNullOrEmpty(oldCompoundWorkingDir))
                    {
                        ApwnCompoundFile.DeleteTempFiles(oldCompoundWorkingDir);
                    }
                }
                else if (result == MMMessageBoxResult.No)
                {
                    OpenFileInNewProcess(fileName);
                    return;
                }
                else
                {
                    return;
                }
            }
            FileOpenCommandImpl(fileName, ApwnDocument.OpenType.aftUnknown);
        }

        /// <summary>
        /// Open the new file instance in current session with specified filename
        /// </summary>
        /// <param name="fileName"></param>
        private void OpenFileInNewProcess(string fileName)
        {
            // Example: 'C:\Cases\A B.bkp' gives the arguments /sessioned "C:\Cases\A B.bkp". The
            // quotes keep a path with spaces as one argument. The new process starts from
            // SystemEnvironment.ExecutablePath and is not waited on.
            string firstArgument = "/sessioned";
            if (!string.IsNullOrEmpty(fileName))
            {
                firstArgument = firstArgument + " " + @"""" + fileName + @"""";
            }
            Process.Start(SystemEnvironment.ExecutablePath, firstArgument);
        }

        /// <summary>
        /// Shell function that adds a path to the shell's recently used documents, which also feed
        /// the taskbar's recent list.
        /// </summary>
        [DllImport("shell32.dll")]
        static extern void SHAddToRecentDocs(uint flag, [MarshalAs(UnmanagedType.LPWStr)] string pv);
	
        /// <summary>
        /// A name without ':' is treated as relative to the current directory; Path.Combine returns
        /// a rooted name such as a UNC path unchanged. Forward slashes become backslashes. An entry
        /// matching while ignoring case is moved to the front with its stored spelling; otherwise
        /// the new path is inserted at the front. With 20 entries, adding a new path briefly makes
        /// 21 and the last one is dropped.
        /// </summary>
        public void UpdateFileMRU(string fileName)
        {
            string tmp = "";
            if (!fileName.Contains(":"))
            {
                tmp = System.IO.Path.Combine(System.Environment.CurrentDirectory, fileName);
            }
            else
            {
                tmp = fileName;
            }

            fileName = tmp.Replace("/", "\\");


            var MRU = SystemEnvironment.MostRecentlyUsedFiles;
            // Remove item if it already exists in MRU
            string inMRU = string.Empty;
            foreach (string item in MRU)
            {
                if (!string.IsNullOrEmpty(item) && item.ToUpper() == fileName.ToUpper())
                {
                    inMRU = item;
                    MRU.Remove(item);
                    break;
                }
            }
            MRU.Insert(0, string.IsNullOrEmpty(inMRU) ? fileName : inMRU);
 
            const int maxNumberOfMRUFiles = 20;
            if (MRU.Count > maxNumberOfMRUFiles)
            {
                MRU.RemoveAt(MRU.Count - 1);
            }
            var window = this.ActiveWindow as ValvoTecWindow;
            if (window != null)
            {
                window.UpdateRecentCases();
            }
            // Settings are saved on every call. The shell call that follows passes flag 3
            // (SHARD_PATHW, a wide-character path), which matches the LPWStr marshalling.
            SystemEnvironment.ApplicationSettings.Save();

            // Add the file in recently used of taskbar
            SHAddToRecentDocs(0x00000003, fileName);
        }
        #region Commands
        /// <summary>
        /// Created on first access and bound to Ctrl+O's sibling Ctrl+N; disabled while an open or
        /// new is running.
        /// </summary>
        public ICommand FileNewCommand
        {
            get
            {
                if (_fileNewCommand == null)
                    _fileNewCommand = new ApwnCommand<object>(ExecuteFileNewCommand, CanExecuteFileNewCommand, ActiveWindow as ValvoTecWindow, new KeyGesture(Key.N, ModifierKeys.Control));
                return _fileNewCommand;
            }
        }
        bool CanExecuteFileNewCommand(object arg)
        {
            return !_inOpenOrNew; // Not allow File>New during OPENFILE/NEWFILE
        }

        private ApwnCommand<object> _fileNewCommand;


        /// <summary>
        /// Outside IsAspenProperties mode this only opens the window's new-file menu and returns.
        /// In that mode, a non-empty string argument is used as a template with '|PROP' appended.
        /// Without one, NewFileDialog chooses between the blank case template under MMTOPDir, the
        /// blank batch template, or a selected template with '|PROP' appended.
        /// </summary>
        private void ExecuteFileNewCommand(object arg)
        {
            //LanroVex we need open popup menu
            if (!SystemEnvironment.IsAspenProperties)
            {
                if (ActiveWindow != null)
                {
                    ValvoTecWindow v = ActiveWindow as ValvoTecWindow;
                    if (v != null)
                    {
                        v.OpenNewFileMenu();
                    }
                }
                return;
            }
            //we do not open popup menu
            CloseApplicationMenuIfNecessary();
            string templatePath = string.Empty;
            //We use a blank template for properties

            if (!SystemEnvironment.IsAspenProperties)
            {
                templatePath = MMTOPDir + @"\Templates\BlankSimulation.apt";
            }
            else
            {
                templatePath = MMTOPDir + @"\Templates\BlankCase.aprt";
            }

            if (!String.IsNullOrEmpty(arg as string))
            {
                var tmplt = (string)arg;
                if (String.IsNullOrEmpty(tmplt))
                {
                    NewDocument(templatePath);
                } 
                else
                {
                    NewDocument(tmplt + "|PROP");
                }
            } 
            else 
            { 
                // The dialog is owned by the active window, and nothing happens unless its view
                // model reports OK.
                var form = UnityContainer.Resolve<NewFileDialog>();
                form.Owner = Window.GetWindow(ActiveWindow as DependencyObject);
                form.ShowDialog();
                if (form.ViewModel != null && form.ViewModel.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    if (form.ViewModel.IsBlank)
                    {
                        NewDocument(templatePath);
                    }
                    else if (form.ViewModel.IsBlankBatchProcess)
                    {
                        NewDocument(MMTOPDir + @"\Templates\Blank Batch Process.apt");
                    }
                    else if (!string.IsNullOrEmpty(form.ViewModel.SelectedTemplate))
                    {
                        NewDocument(form.ViewModel.SelectedTemplate + "|PROP");
                    }
                }
            }
        }

        /// <summary>
        /// Also bound to Ctrl+N and gated exactly like FileNewCommand.
        /// </summary>
        public ICommand PlusFileNewCommand
        {
            get
            {
                if (_plusFileNewCommand == null)
                    _plusFileNewCommand = new ApwnCommand<object>(ExecutePlusFileNewCommand, CanExecutePlusFileNewCommand, ActiveWindow as ValvoTecWindow, new KeyGesture(Key.N, ModifierKeys.Control));
                return _plusFileNewCommand;
            }
        }
        bool CanExecutePlusFileNewCommand(object arg)
        {
            return !_inOpenOrNew; // Not allow File>New during OPENFILE/NEWFILE
        }

        private ApwnCommand<object> _plusFileNewCommand;


        /// <summary>
        /// A non-null argument goes to NewDocument as given, without '|PROP'. Otherwise the user
        /// picks a template in the advanced dialog, which starts in the shared application-data
        /// Templates folder when it exists, and the chosen path gets '|PROP' appended.
        /// </summary>
        private void ExecutePlusFileNewCommand(object arg)
        {
            CloseApplicationMenuIfNecessary();

            if (arg != null)
            {
                string templatePath = arg.ToString();
                NewDocument(templatePath);
            }
            else
            {
                // Cannot use AxAFDL.GetOpenFileName() as user activation happens, but doesn't return value.
                bool isAP = SystemEnvironment.IsAspenProperties;
                var dlg = new AxAdvancedFileDialogLib.AxAdvancedFileDialog();
                dlg.CreateControl();
                string filter = isAP ? ApwnResources.FileType_Templates + " (*.aprt)|*.aprt||"
                                : ApwnResources.FileType_Templates + " (*.apt)|*.apt||";
                dlg.SetFilter(filter);
                string templateFolder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                                       "BelneLia", SystemEnvironment.ApplicationNameWithPathVersion, "Templates");
                if (Directory.Exists(templateFolder))
                {
                    dlg.SetInitialDir(templateFolder);
                }
                dlg.SetChangeDir(0);
                // No explorer window at all!
                bool isOK = dlg.ShowOpenFileDialog(0) != 0;
                string templatePath = dlg.GetPathName();

                dlg.Dispose(); // COM object dispose!

                if (isOK && !string.IsNullOrEmpty(templatePath))
                {
                    NewDocument(templatePath + "|PROP");
                }
                else
                {
                    // Command issued from File>New canceled. No further action
                    // Focus will be echoed back to shell's control bar by OpenOrNew command finalization
                    return;
                }
            }
        }

        /// <summary>
        /// Has no key gesture; it is enabled only while a document is active and no open or new is
        /// running.
        /// </summary>
        public ICommand CloseDocumentCommand
        {
            get
            {
                return _closeDocumentCommand ??
                       (_closeDocumentCommand = new ApwnCommand<object>(ExecuteCloseDocumentCommand, CanExecuteCloseDocumentCommand));
            }
        }

        private ApwnCommand<object> _closeDocumentCommand;

        /// <summary>
        /// The close is queued at ApplicationIdle priority, so it runs after closing the menu and
        /// other pending UI work. The window can veto it through OnCloseDocument. Otherwise the
        /// document is closed with notification, workspaces and tracking keys are cleared,
        /// AOLCloseEvent is published outside IsAspenProperties mode, compound temporaries are
        /// deleted and the title is reset.
        /// </summary>
        public void ExecuteCloseDocumentCommand(object arg)
        {
            CloseApplicationMenuIfNecessary();
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke((Action)delegate
            {
                if (this.MainWindows.Count > 0)
                {
                    ValvoTecWindow mainWindow = this.MainWindows[0] as ValvoTecWindow;
                    var args = new System.ComponentModel.CancelEventArgs();
                    mainWindow.OnCloseDocument(args);
                    if (args.Cancel)
                    {
                        return;
                    }
                }
                string compoundDocDir = null;
                if (_activeDocument != null)
                {
                    ApwnDocument activeDocument = _activeDocument as ApwnDocument;
                    if (activeDocument != null)
                    {
                        compoundDocDir = activeDocument.CompoundDocWorkingDirectory;
                    }
                    CloseDocument(_activeDocument, true);
                    //Initialize
                    if (RootWorkspaceFolder != null)
                    {
                        RootWorkspaceFolder.Workspaces.Clear();
                    }
                    ActiveDocument = null;
                    HelperFuncs.CheckInTrackingKeysAll();
                    ValvoTecWindow childWind = this.ActiveWindow as ValvoTecWindow;
                    if (childWind != null)
                    {
                        childWind.CloseDocumentButtonVisibility = Visibility.Collapsed;
                    }
                }

                if (!SystemEnvironment.IsAspenProperties && UnityContainer != null)
                {
                    UnityContainer.Resolve<IEventAggregator>().GetEvent<AOLCloseEvent>().Publish(new AOLCloseEventArgs());
                }

                if (!String.IsNullOrEmpty(compoundDocDir))
                {
                    ApwnCompoundFile.DeleteTempFiles(compoundDocDir);
                }

                ApplicationTitle = FormatAppliactionTitle(ApwnResources.NoDocument);

            }, DispatcherPriority.ApplicationIdle);
        }

        private bool CanExecuteCloseDocumentCommand(object arg)
        {
            return ActiveDocument != null && !_inOpenOrNew; // Not allow File>Close during OPENFILE/NEWFILE
        }
        #endregion

        #region Document Methods
        /// <summary>
        /// With a document open, the user chooses. Cancel returns false. Yes closes the current
        /// document here, and the window may veto. No starts a separate process with '/new
        /// /sessioned' and the quoted template, returns true, and leaves this session untouched.
        /// Then a fresh ApwnDocument is resolved and asked to build from the template.
        /// </summary>
        public bool NewDocument(string templatePath)
        {
            if (ActiveDocument != null)
            {
                MMMessageBoxResult result = MMMessageBox.Show((ActiveWindow as ValvoTecWindow),
                    ApwnResources.CloseCurrentRun,
                    MMVersionHelper.MVGetI18nProductNameM(), MMMessageBoxButton.YesNoCancel, MMMessageBoxImage.Question, false, 2);
                if (result == MMMessageBoxResult.Cancel)
                {
                    return false;
                }
                _inOpenOrNew = true; // Disable the command until the document is closed to prevent recursion while waiting for Save on close
                if (result == MMMessageBoxResult.Yes)
                {
                    if (MainWindows.Count > 0)
                    {
                        var cancelArgs = new System.ComponentModel.CancelEventArgs();
                        (MainWindows[0] as ValvoTecWindow).OnCloseDocument(cancelArgs);
                        if (cancelArgs.Cancel)
                        {
                            _inOpenOrNew = false;
                            return false;
                        }
                    }

                    string oldCompoundWorkingDir = null;
                    if (_activeDocument != null)
                    {
                        (_activeDocument as ApwnDocument).OnWaitCursor(0); // wait cursor off
                        oldCompoundWorkingDir = (_activeDocument as ApwnDocument).CompoundDocWorkingDirectory;
                        CloseDocument(_activeDocument, true);
                    }

                    if (!SystemEnvironment.IsAspenProperties && UnityContainer != null)
                    {
                        UnityContainer.Resolve<IEventAggregator>().GetEvent<AOLCloseEvent>().Publish(new AOLCloseEventArgs());
                    }

                    if (!String.IsNullOrEmpty(oldCompoundWorkingDir))
                    {
                        ApwnCompoundFile.DeleteTempFiles(oldCompoundWorkingDir);
                    }
                }
                else
                { // User press No
                    // Fire an OPENFILE in a new APED sessioned with a NEWFILE flag.
                    _inOpenOrNew = false;
                    // Example: template 'C:\T\Blank.apt' gives /new /sessioned "C:\T\Blank.apt",
                    // started in the folder of the running executable.
                    string firstArgument = "/new /sessioned";
                    if (!string.IsNullOrEmpty(templatePath))
                    {
                        firstArgument = firstArgument + " " + @"""" + templatePath + @"""";
                    }
                    System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo();
                    info.FileName = SystemEnvironment.ExecutablePath;
                    info.Arguments = firstArgument;
                    info.WorkingDirectory = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
                    Process.Start(info);
                    return true; // Start complete
                }
            }
            // If creation fails, the new document is disposed, the gate is lowered and the main
            // window is closed without force. The document the field still refers to, if any, gets
            // its wait cursor back.
            ApwnDocument doc = UnityContainer.Resolve<ApwnDocument>();
            if (!doc.NewDocument(templatePath))
            {
                doc.Dispose();
                _inOpenOrNew = false; // Enable command after new file is fully loaded (except temp compound folder deletion at new simulation)
                CloseMainWindow(false);
                ApwnDocument previousDoc = _activeDocument as ApwnDocument;
                if (previousDoc != null)
                    previousDoc.OnWaitCursor(1); // wait cursor on
                return false;
            }
            ActiveDocument = doc;
            _inOpenOrNew = false; // Enable command after new file is fully loaded (except temp compound folder deletion at new simulation)

            // The title shows only the file-name part of the new case path.
            ApplicationTitle = FormatAppliactionTitle(Path.GetFileName(ActiveDocument.Case.CaseFilePath));
            ValvoTecWindow wnd = ActiveWindow as ValvoTecWindow;
            if (wnd != null)
            {
                wnd.MakeCanReport(false);

                wnd.EnableShellCloseDocumentButton();
            }
            return true;
        }

        /// <summary>
        /// Entry point for callers outside the commands, such as RunAutomation. It handles an
        /// already-open file as the commands do, then runs the private open with automatic type
        /// detection. On failure a .bkp file may show the unknown-format message unless the open
        /// was cancelled; the failure is always logged, the main window closed without force and
        /// the active document cleared.
        /// </summary>
        public bool OpenDocument(string casePath)
        {
            if (CheckFileAreadyOpened(casePath))
            {
                if (ActiveDocument != null && (ActiveDocument as ApwnDocument).Case != null &&(ActiveDocument as ApwnDocument).Case.CaseFullFilePath == casePath)
                {
                    if (!ReloadOpenedFile(casePath)) {
                        return false;
                    }
                }
                else
                {
                    MMMessageBox.Show(string.Format(ApwnResources.ApwnApplicationFileIsAlreadyOpened, casePath), SystemEnvironment.ApplicationName,
                                                    MMMessageBoxButton.OK, MMMessageBoxImage.Warning);
                    return false;
                }
            }

            if (OpenDocument(casePath, ApwnDocument.OpenType.aftUnknown))
            {
                return true;
            }

            String ext = System.IO.Path.GetExtension(casePath);
            ext = ext.Substring(1, (ext.Length - 1));
            if (ext.ToLower() == "bkp" && !openDocumentCanceled)
            {
                if (MmgSor.InvalidFormat())
                {
                    MMMessageBox.Show(ApwnResources.UnknownFormatDoc,
                    ApwnResources.LanroVex, MMMessageBoxButton.OK, MMMessageBoxImage.Information);
                }
            }
            SystemEnvironment.Logger.Log(string.Format("Failed to open {0}", casePath), Microsoft.Practices.Composite.Logging.Category.Exception, Microsoft.Practices.Composite.Logging.Priority.High);
            CloseMainWindow(false);
            ActiveDocument = null;
            return false;
        }

        /// <summary>
        /// Builds a folder under the user's Documents folder: a fixed company folder, then
        /// ApplicationNameWithPathVersion. The folder is not created here.
        /// </summary>
        private string GenerateDefaultWorkingDirectory()
        {
            //Get Default working directory into global string
            //PSV folder should not be created here. It is created when user activates PSV.

            string return_Value = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                                    @"BelneLia", SystemEnvironment.ApplicationNameWithPathVersion);
            return return_Value;
        }

        /// <summary>
        /// Remote means a UNC path whose host is not this machine, or a path on a mapped network
        /// drive. With bCheckExists, a missing file is never remote. Example: '\\srv\share\a.bkp'
        /// gives the host 'srv', the text between the leading '\\' and the next '\', which is
        /// compared, ignoring case, with the host name and with every local IP address string.
        /// </summary>
        private bool IsRemoteCaseFile(string casePath, bool bCheckExists)
        {
            bool bRemoteCaseFile = false;
            string filePath = casePath;
            if (bCheckExists && !File.Exists(filePath))
                return false;

            if (filePath.StartsWith(@"\\"))
            {
                int startindex = filePath.IndexOf('\\');
                int endIndex = filePath.IndexOf('\\', startindex + 2);
                string machineName = filePath.Substring(startindex + 2, endIndex - startindex - 2);
                string localMachineName = Dns.GetHostName();
                bool isLocalMachine = false;
                if (string.Equals(machineName, localMachineName, StringComparison.OrdinalIgnoreCase))
                    isLocalMachine = true;
                else
                {
                    foreach (IPAddress ip in System.Net.Dns.GetHostAddresses(localMachineName))
                    {
                        if (string.Equals(machineName, ip.ToString(), StringComparison.OrdinalIgnoreCase))
                            isLocalMachine = true;
                    }
                }

                bRemoteCaseFile = !isLocalMachine;
            }
            else
            {
                // For drive paths, the root such as 'Z:\' is matched against drives of type
                // Network, so a local fixed drive never counts as remote.
                string strRootDir = Directory.GetDirectoryRoot(casePath);
                DriveInfo[] drives = DriveInfo.GetDrives();

                foreach (DriveInfo drive in drives)
                {
                    if (drive.Name == strRootDir && drive.DriveType == DriveType.Network)
                    {
                        bRemoteCaseFile = true;
                        break;
                    }
                }
            }

            return bRemoteCaseFile;
        }

        /// <summary>
        /// Offers to copy a locally saved case back to the folder of the network file it came from.
        /// It does nothing unless the last open copied a remote file locally, both names are set
        /// and the local file exists. Every exception is logged and swallowed.
        /// </summary>
        public void SaveRemoteCaseFile(string strLocalFileCaseFullName)
        {
            try
            {
                if (!RemoteCaseFileCopiedToLocal)
                    return;

                if(string.IsNullOrEmpty(RemoteCaseFileName))
                    return;

                if (string.IsNullOrEmpty(strLocalFileCaseFullName))
                    return;

                if (!File.Exists(strLocalFileCaseFullName))
                    return;

                ValvoTecWindow wnd = null;
                if (ActiveWindow is ValvoTecWindow)
                {
                    wnd = ActiveWindow as ValvoTecWindow;
                }

                bool bSaveRemote = false;
                int iSaveRemote = 0;
                int dontShowMsgAgain = 0;
                // The preferences live in a per-version 'mmgini' key under the current user:
                // 'netdrivecasesavetoremote' (1 means save back) and 'ndcasesavedontshowmsgagain'.
                // Missing values are first written as 0. If the key itself is missing, both stay 0
                // and the dialog is shown.
                string strRegLocationKey = @"SOFTWARE\BelneLia\" + SystemEnvironment.ApplicationName + @"\" + InternalVersionString + @"\" + @"mmgini";
                RegistryKey regkey = Registry.CurrentUser.OpenSubKey(strRegLocationKey, true);
                if (regkey != null)
                {
                    if (regkey.GetValue("netdrivecasesavetoremote") == null)
                        regkey.SetValue("netdrivecasesavetoremote", iSaveRemote);
                    if (regkey.GetValue("ndcasesavedontshowmsgagain") == null)
                        regkey.SetValue("ndcasesavedontshowmsgagain", dontShowMsgAgain);

                    string strSaveRemote = regkey.GetValue("netdrivecasesavetoremote").ToString();
                    string strValue = regkey.GetValue("ndcasesavedontshowmsgagain").ToString();

                    Int32.TryParse(strSaveRemote, out iSaveRemote);
                    Int32.TryParse(strValue, out dontShowMsgAgain);

                    bSaveRemote = iSaveRemote == 1;

                    regkey.Close();
                }

                // The dialog appears unless 'don't show again' was stored. Its answer and checkbox
                // are written back, and the answer replaces the stored choice for this call.
                if (dontShowMsgAgain == 0)
                {
                    RemoteCaseFileDialog dlg = new RemoteCaseFileDialog();
                    dlg.Owner = wnd;
                    dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                    dlg.TxtBlockContent.Text = ApwnResources.RemoteCaseFile_SaveBack;
                    bool? bRes = dlg.ShowDialog();
                    // Workaround: Call Mouse.OverrideCursor = Cursors.Arrow; on LanroVex throw an exception here when using new APW GUI
                    // reset Cursor instead of overriding!!
                    dlg.Cursor = Cursors.Arrow;
                    
                    bSaveRemote = bRes.HasValue && bRes.Value;

                    regkey = Registry.CurrentUser.OpenSubKey(strRegLocationKey, true);
                    if (regkey != null)
                    {
                        regkey.SetValue("netdrivecasesavetoremote", (bSaveRemote ? 1 : 0));
                        regkey.SetValue("ndcasesavedontshowmsgagain", (dlg.DontShowMessageAgain ? 1 : 0));

                        regkey.Close();
                    }
                }

                if (bSaveRemote)
                {
                    // The remote folder must still exist, and the file keeps its local name.
                    // Example: remote '\\srv\share\old.bkp' and local 'C:\W\new.bkp' upload to
                    // '\\srv\share\new.bkp'.
                    string folderPath = RemoteCaseFileName.Substring(0, RemoteCaseFileName.LastIndexOf('\\'));
                    if (!Directory.Exists(folderPath))
                        return;

                    string netdrivecasepath = Path.Combine(folderPath, strLocalFileCaseFullName.Substring(strLocalFileCaseFullName.LastIndexOf('\\') + 1));
                    WebClient client = new WebClient();
                    FileAttributes atttibs = FileAttributes.Normal;
                    // An existing target's attributes are remembered and reset to Normal so a
                    // read-only file can be overwritten, then put back after the upload. A new
                    // target ends up Normal.
                    if (File.Exists(netdrivecasepath))
                    {
                        atttibs = File.GetAttributes(netdrivecasepath);
                        File.SetAttributes(netdrivecasepath, FileAttributes.Normal);
                    }
                    client.UploadFile(netdrivecasepath, strLocalFileCaseFullName);

                    // From now on RemoteCaseFileName points at the uploaded file, so the next
                    // save-back goes to the same place.
                    RemoteCaseFileName = netdrivecasepath;
                    File.SetAttributes(netdrivecasepath, atttibs);
                }
            }
            catch (Exception e)
            {
                SystemEnvironment.Logger.Log(e.Message, Microsoft.Practices.Composite.Logging.Category.Exception, Microsoft.Practices.Composite.Logging.Priority.Medium);
            }
        }

        public bool RemoteCaseFileCopiedToLocal
        {
            get { return m_bRemoteCaseFileCopiedLocal; }
            set { m_bRemoteCaseFileCopiedLocal = value; }
        }

        public string RemoteCaseFileName
        {
            get { return m_strRemoteCaseFileName; }
            set { m_strRemoteCaseFileName = value; }
        }

        /// <summary>
        /// Core open path. A remote file may first be copied locally. A file in a folder that is
        /// not writable, or that CheckMMDir flags, is copied to the local working folder after the
        /// user agrees. Then the mutex is set, the document opened, the mutex renamed for converted
        /// input files and copied paths recorded. On success the document becomes active and the
        /// title and MRU list are updated; each failure disposes the new document and lowers
        /// _inOpenOrNew.
        /// </summary>
        private bool OpenDocument(string casePath, ApwnDocument.OpenType fileOpenType)
        {
            // The remote state is reset on every open, so a save-back only follows the open that
            // made the copy.
            RemoteCaseFileCopiedToLocal = false;
            RemoteCaseFileName = string.Empty;

            // for net drive case file, set RemoteCaseFileCopiedToLocal=true and RemoteCaseFileName if opened and change net drive case path to temp path.
            if (IsRemoteCaseFile(casePath, true))
            {
                bool bCopyToLocal = false;
                int iCopyToLocal = 0;
                int dontShowMsgAgain = 0;
                // Same 'mmgini' key as SaveRemoteCaseFile, here with 'ndrivecaseopenlocallycopy'
                // and 'ndcaseopendontshowmsgagain'; missing values are seeded with 0.
                string strRegLocationKey = @"SOFTWARE\BelneLia\" + SystemEnvironment.ApplicationName + @"\" + InternalVersionString + @"\" + @"mmgini";
                RegistryKey regkey = Registry.CurrentUser.OpenSubKey(strRegLocationKey, true);
                if (regkey != null)
                {
                    if (regkey.GetValue("ndrivecaseopenlocallycopy") == null)
                        regkey.SetValue("ndrivecaseopenlocallycopy", iCopyToLocal);
                    if (regkey.GetValue("ndcaseopendontshowmsgagain") == null)
                        regkey.SetValue("ndcaseopendontshowmsgagain", dontShowMsgAgain);

                    string strCopyToLocal = regkey.GetValue("ndrivecaseopenlocallycopy").ToString();
                    string strValue = regkey.GetValue("ndcaseopendontshowmsgagain").ToString();

                    Int32.TryParse(strCopyToLocal, out iCopyToLocal);
                    Int32.TryParse(strValue, out dontShowMsgAgain);

                    bCopyToLocal = iCopyToLocal == 1;

                    regkey.Close();
                }

                if (dontShowMsgAgain == 0)
                {
                    RemoteCaseFileDialog dlg = new RemoteCaseFileDialog();
                    dlg.TxtBlockContent.Text = ApwnResources.RemoteCaseFile_OpenCopyLocally;
                    if (Application.Current != null)
                    {
                        dlg.Owner = Application.Current.MainWindow;
                        dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                    }

                    // The override cursor is lifted while the dialog is open and restored
                    // afterwards, so the dialog shows a normal pointer.
                    System.Windows.Input.Cursor currentMouseCursor = System.Windows.Input.Mouse.OverrideCursor;
                    System.Windows.Input.Mouse.OverrideCursor = null;
                    bool? bRes = dlg.ShowDialog();
                    System.Windows.Input.Mouse.OverrideCursor = currentMouseCursor;
                    
                    bCopyToLocal = bRes.HasValue && bRes.Value;

                    regkey = Registry.CurrentUser.OpenSubKey(strRegLocationKey, true);
                    if (regkey != null)
                    {
                        regkey.SetValue("ndrivecaseopenlocallycopy", (bCopyToLocal ? 1 : 0));
                        regkey.SetValue("ndcaseopendontshowmsgagain", (dlg.DontShowMessageAgain ? 1 : 0));

                        regkey.Close();
                    }
                }

                if (bCopyToLocal)
                {
                    // The branch depends on the 'don't show again' value read from the registry
                    // before the dialog. When it was already 1, the copy is made without asking
                    // into '<working folder>\<name>_<i>', where i is the first unused number.
                    // Otherwise the user picks the local target in a save dialog.
                    if (dontShowMsgAgain == 1)
                    {
                        try
                        {
                            string strLocalDefaultWorkingDirectory = GetLocalDefaultWorkingDirectory();
                            FileInfo fileInfo = new FileInfo(casePath);
                            // The name is cut at its first dot, so 'plant.v2.bkp' gives 'plant'.
                            // If 'plant_0' already exists, the copy goes to
                            // 'plant_1\plant.v2.bkp'.
                            string casePathNameWithoutExtension = fileInfo.Name.Substring(0, fileInfo.Name.IndexOf('.'));
                            string localCasePathFolder = strLocalDefaultWorkingDirectory;
                            string localTempCasePath = string.Empty;

                            int i = 0;
                            for (; Directory.Exists(localCasePathFolder + "\\" + casePathNameWithoutExtension + "_" + i.ToString()); i++)
                            { }

                            localCasePathFolder = localCasePathFolder + "\\" + casePathNameWithoutExtension + "_" + i.ToString();
                            Directory.CreateDirectory(localCasePathFolder);
                            localTempCasePath = localCasePathFolder + "\\" + fileInfo.Name;
                            RemoteCaseFileName = casePath;
                            WebClient fileManager = new WebClient();
                            fileManager.DownloadFile(RemoteCaseFileName, localTempCasePath);
                            RemoteCaseFileCopiedToLocal = true;
                            casePath = localTempCasePath;
                        }
                        catch (Exception e)
                        {
                            SystemEnvironment.Logger.Log(e.Message, Microsoft.Practices.Composite.Logging.Category.Exception, Microsoft.Practices.Composite.Logging.Priority.Medium);
                            return false;
                        }
                    }
                    else
                    {
                        bool? dlgRes = null;
                        FileInfo fileInfo = new FileInfo(casePath);
                        string ext = fileInfo.Extension.TrimStart(new char[] { '.' });
                        string filter = "*." + ext + "|*." + ext;
                        string fileName = fileInfo.Name;

                        // The save dialog repeats until a local target is chosen. A remote choice
                        // shows a message and asks again; a target already open somewhere ends the
                        // open with false; cancelling leaves the loop without copying, and the
                        // original remote path is opened.
                        while (true) //while loop for user double check filename to save to
                        {
                            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
                            dlg.Filter = filter;
                            dlg.FileName = fileName;

                            dlgRes = dlg.ShowDialog();
                            if (!(dlgRes.HasValue && dlgRes.Value))
                                break;

                            try
                            {
                                if (IsRemoteCaseFile(dlg.FileName, false))
                                {
                                    MMMessageBox.Show(System.Windows.Application.Current.MainWindow,
                                        ApwnResources.RemoteCaseFile_SpecifyLocalFolder, MMVersionHelper.MVGetI18nProductNameM(), MMMessageBoxButton.OK, MMMessageBoxImage.Exclamation);
                                    continue;
                                }
                                if (CheckFileAreadyOpened(dlg.FileName))
                                {
                                    MMMessageBox.Show(string.Format(ApwnResources.ApwnApplicationFileIsAlreadyOpened, dlg.FileName), SystemEnvironment.ApplicationName,
                                                                    MMMessageBoxButton.OK, MMMessageBoxImage.Warning);
                                    return false;
                                }

                                string localTempCasePath = dlg.FileName;
                                RemoteCaseFileName = casePath;
                                WebClient fileManager = new WebClient();
                                fileManager.DownloadFile(RemoteCaseFileName, localTempCasePath);
                                RemoteCaseFileCopiedToLocal = true;
                                casePath = localTempCasePath;
                            }
                            catch (Exception e)
                            {
                                SystemEnvironment.Logger.Log(e.Message, Microsoft.Practices.Composite.Logging.Category.Exception, Microsoft.Practices.Composite.Logging.Priority.Medium);
                                return false;
                            }
                            break;
                        }
                    }
                }
            }

            // From here on the commands are disabled; each return path below lowers the gate
            // again.
            _inOpenOrNew = true; // Disable the command until the document is opened to prevent multiple sessions launched
            openDocumentCanceled = false;

            ApwnDocument document = UnityContainer.Resolve<ApwnDocument>();
            
            document.FileOpenType = fileOpenType;

            UtilityHelper.CreateStartupdirEntryInRegistor(); // Has to be moved here AFTER closing the previous document instance.
            DirectoryInfo di = new DirectoryInfo(Path.GetDirectoryName(casePath));
            string sOpenBkpFileName = casePath;
            bool bCopyToTemp = false;
            // A copy is needed when the folder is not writable or CheckMMDir flags the path. The
            // user confirms in a box that remembers 'don't ask' (1 means OK). Cancel marks the
            // open as cancelled, so no failure message follows.
            if (!ApwnDocument.CheckWritePersission(di) || HelperFuncs.CheckMMDir(casePath, false))
            {
                string localCasePath = GetLocalDefaultWorkingDirectory();
                string strMessage = string.Format(ApwnResources.FileCopiedToDefaultDirectoryWarning, localCasePath);
                var dlg = new DialogDriver();
                System.Windows.Input.Cursor currentMouseCursor = System.Windows.Input.Mouse.OverrideCursor;
                System.Windows.Input.Mouse.OverrideCursor = null;
                int ans = dlg.DontAskMB(strMessage, "dontask_chgdir", 1); // OK/Cancel buttons
                System.Windows.Input.Mouse.OverrideCursor = currentMouseCursor;

                if (ans == 1) // OK
                {
                    bCopyToTemp = true;
                }
                else
                {
                    _inOpenOrNew = false; // Enable the command when opening document cancelled

                    openDocumentCanceled = true;
                    return false;
                }

                string strSourceFilePath = string.Empty;
                string strTempWorkingFolder = string.Empty;
                // For a .bkp file, its associated files are copied along into a new folder, unless
                // any of them sits in a subfolder (its name contains a backslash); then only the
                // .bkp file is copied. Example: 'a.dat' and 'b.dat' give a folder copy, while
                // 'sub\a.dat' gives a single-file copy.
                if (casePath.ToUpper().EndsWith(".BKP"))
                {
                    List<string> associatedFiles = new List<string>();
                    associatedFiles = UtilityHelper.ExtractAssociatedFileList(casePath);
                    bool bOpenBKPWithAssociatedFilesInAFolder = false;
                    foreach (string fileName in associatedFiles)
                    {
                        if (!string.IsNullOrEmpty(fileName) && fileName.Contains('\\'))
                        {
                            bOpenBKPWithAssociatedFilesInAFolder = true;
                            break;
                        }
                    }
                    if (bOpenBKPWithAssociatedFilesInAFolder)
                    {
                        associatedFiles.Clear();
                    }
                    //copy bkp file and associated file into a new folder
                    if (associatedFiles.Count > 0)
                    {
                        strSourceFilePath = CreateFolderAndCopyFilesToLocalWorkingDirectory(casePath, associatedFiles);
                        strTempWorkingFolder = Path.GetDirectoryName(strSourceFilePath);
                    }
                    else
                    {//copy bkp file to local working directory
                        strSourceFilePath = CopyFileToLocalWorkingDirectory(casePath);
                        // For a single file the recorded path is the copy itself; for a folder
                        // copy it is the folder, so a later deletion removes everything that was
                        // copied.
                        strTempWorkingFolder = strSourceFilePath;
                    }
                }
                else
                {
                    strSourceFilePath = CopyFileToLocalWorkingDirectory(casePath);
                    strTempWorkingFolder = strSourceFilePath;
                }
                // An empty result, or a copy that left no file behind, ends the open.
                if (string.IsNullOrEmpty(strSourceFilePath) || !File.Exists(strSourceFilePath))
                {
                    document.Dispose();
                    _inOpenOrNew = false; // Enable the command when copying the case fails
                    return false;
                }

                casePath = strSourceFilePath;
                if (!string.IsNullOrEmpty(strTempWorkingFolder))
                {
                    // The dictionary is replaced rather than extended, so it holds only this
                    // open's copy, with its flag starting false (not yet saved).
                    DictionaryCopiedTempFileOrDirectory = new Dictionary<string, bool>() { { strTempWorkingFolder, false} };
                }
            }

            // The mutex is taken before the document opens, named after the path actually being
            // opened.
            SetFileAlreadyOpened(casePath);

            _openingDocument = document;  // OPENFILE: For checkpoint file
            if (!document.OpenDocument(casePath))
            {
                document.Dispose();
                if (mutexForSingleFileOpen != null)
                {
                    mutexForSingleFileOpen.Close();
                    mutexForSingleFileOpen = null;
                }
                _openingDocument = null;
                _inOpenOrNew = false; // Enable the command when opening document fails
                return false;
            }
            _openingDocument = null;

            //Due to the new feature of using .brz to backup user's original file(.inp),
            //when a  a_inp.brz file opened, we need to set the AlreadyOpenedFile the .inp file name other than .brz file name to prevent open this .inp file again.
            if (document.Case != null && !string.IsNullOrEmpty(casePath) && casePath.ToUpper().EndsWith(".INP") && !document.Case.CaseFullFilePath.ToUpper().EndsWith(".INP"))
            {
                // After the rename, the .inp path itself is no longer reported as open; the case's
                // own path is.
                if (mutexForSingleFileOpen != null)
                {
                    mutexForSingleFileOpen.Close();
                    mutexForSingleFileOpen = null;
                }
                SetFileAlreadyOpened(document.Case.CaseFullFilePath);
            }

            // When a copy was made and the case path differs, ignoring case, from the single
            // recorded entry, the case path is recorded too. A folder copy then holds both the
            // folder and the case file, both unsaved.
            if (bCopyToTemp && DictionaryCopiedTempFileOrDirectory != null && DictionaryCopiedTempFileOrDirectory.Count == 1 && DictionaryCopiedTempFileOrDirectory.Any(kvp => document.Case != null && !string.Equals(document.Case.CaseFullFilePath, kvp.Key, StringComparison.InvariantCultureIgnoreCase)))
            {
                DictionaryCopiedTempFileOrDirectory.Add(document.Case.CaseFullFilePath, false);
            }

            ValvoTecWindow wnd = this.ActiveWindow as ValvoTecWindow;
            if (wnd != null)
            {
                wnd.MakeCanReport(false);
                wnd.EnableShellCloseDocumentButton();
            }

            //Here need add this if back up file is opened, it need save as when "Save"
            UpdateFileMRU(!bCopyToTemp ? document.Case.CaseFilePath : sOpenBkpFileName);

            // The document becomes active only after every other step succeeded, so
            // ActiveDocumentChanged fires once for a finished open.
            ActiveDocument = document;

            _inOpenOrNew = false; // Enable the command after opening document is done

            ApplicationTitle = FormatAppliactionTitle(Path.GetFileName(ActiveDocument.Case.CaseFilePath));
            return true;
        }

        /// <summary>
        /// Tears down a document in a fixed order: view model reset, document Unloading,
        /// DocumentClosedEvent, then, outside IsAspenProperties mode, economics, PSV, energy
        /// analysis and EDR cleanup. After that the case is told only when notify is true, compound
        /// temporaries are removed, disposal is queued, the mutex released and unsaved copies
        /// deleted. The closing cause is reset in finally on every path, including a null document.
        /// </summary>
        internal void CloseDocument(IApwnDocument document, bool notify)
        {
            try
            {
                FormClosingCauseHelper.UpdateClosingCause(FormClosingCause.FileClose);

                if (document == null)
                    return;
                documentClosing = true;
                IApwnSimulationViewModel viewModel = null;
                if (ActiveWindow != null)
                {
                    ValvoTecWindow win = ActiveWindow as ValvoTecWindow;
                    win.setStatusBarOpening();
                }
				//#156671
                try
                {
                    // A failure to resolve the view model is logged and the close continues
                    // without it.
                    viewModel = UnityContainer.Resolve<IApwnSimulationViewModel>();
                }
                catch (Exception ex)
                {
                    ExceptionHelper.Log(ex, UnityContainer, SystemEnvironment.ApplicationName, "ApwnApplication.CloseDocument resolving controlpanelviewmodel");
                }
                if (viewModel != null)
                {
                    viewModel.Initialize("", null);
                }

                var adoc = document as ApwnDocument;
                // A document that is not an ApwnDocument stops here, after the view model reset.
                if (adoc == null)
                {
                    return;
                }


                adoc.Unloading();

                ValvoTecWindow wnd = this.ActiveWindow as ValvoTecWindow;
                if (wnd != null)
                {
                    wnd.MakeCanReport(false);
                    wnd.DisableShellCloseDocumentButton();
                }

                // Publish document closed event, such as Shell Manager (ABC) will subscribe and call Scan interface.
                Container.Resolve<IEventAggregator>().GetEvent<DocumentClosedEvent>().Publish(new DocumentClosedEventArgs());
                if (!SystemEnvironment.IsAspenProperties)
                {

                    var economicHelper = adoc.EconomicsAnalysisHelperNew;
                    if (economicHelper != null)
                    {
                        // A non-empty message from closing the economics scenario is shown before
                        // continuing.
                        string message = economicHelper.CloseScenario();
                        if (!string.IsNullOrEmpty(message))
                        {
                            MMMessageBox.Show(message, MMVersionHelper.MVGetI18nProductNameM(),
                                MMMessageBoxButton.OK, MMMessageBoxImage.None);
                        }
                        adoc.EconomicsAnalysisHelperNew = null;
                    }

                    adoc.ClosePSVDocument();
                    /*inform energy analysis that the case will be closed.*/
                    ValvoTecWindow shellWindow = this.ActiveWindow as ValvoTecWindow;
                    // donot call RemoveApplicationCreatedEnergyAnalyzerService because A&EE will listen for aplus msg to close file.
                    if (shellWindow != null && adoc.Case != null)
                    {
                        Belnelia.EnergyAnalysis.Integration.IEnergyAnalysis energyAnalysisMgr = shellWindow.StartEnergyAnalysis;
                        if (energyAnalysisMgr != null)
                        {
                            energyAnalysisMgr.RemoveClosedFile(adoc.Case.CaseFilePath);
                        }
                    }

                    //closeBJAC
                    var helpEDR = adoc.EDRHeatExchangerHelper;
                    if (helpEDR != null)
                    {
                        helpEDR.endBjac();
                    }

                    // Release interop COM objects. Not necessary, but a mature action
                    try
                    {
                        var bjacWrapper = UnityContainer.Resolve<IAplusBJACWrapper>();  // BJAC/EDR
                        if (bjacWrapper.IsInitialized)
                        {
                            object bjac = bjacWrapper.BJACApp;
                            Type bjacType = bjacWrapper.ComType;
                            if (bjac != null)
                            {
                                bjacType.InvokeMember("ReleaseObjects", System.Reflection.BindingFlags.InvokeMethod, null, bjac, new object[0]);
                                bjac = null;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                // Close the case in remote mode complying with net drive case editing.
                // It closes BKS/BKT file and delete net drive temp working folder, assoicated files that has been copied to the temp working folder
                string theCaseFullFilePath = this._case.CaseFullFilePath;
                string compoundDocumentWorkingDirectory = adoc.CompoundDocWorkingDirectory;
                string theCaseDirectory = Path.GetDirectoryName(theCaseFullFilePath);
                try
                {
                    // The action goes to the application-level case, not the document's own. Any
                    // error from it is swallowed or logged, so the temporary files are still
                    // removed.
                    if (notify)
                        this._case.InvokeAction(customActionsFolder, "CloseDocument");
                }
                catch (CxsException)
                { }
                catch (System.Runtime.InteropServices.COMException)
                {}
                catch (Exception ex)
                {
                    ExceptionHelper.Log(ex, UnityContainer, SystemEnvironment.ApplicationName, "ApwnApplication.CloseDocument  Notify _case.InvokeAction");
                }

                if (compoundDocumentWorkingDirectory != null
                    && Directory.Exists(compoundDocumentWorkingDirectory))
                {
                    ApwnCompoundFile.DeleteTempFiles(compoundDocumentWorkingDirectory);
                }

                ApwnCompoundFile.DelTempCompoundDir();

                // Disposal is queued on the UI dispatcher at Input priority, so the document
                // object outlives this call and is disposed after the current work returns.
                UIDispacther.BeginInvoke((Action<IApwnDocument>)delegate(IApwnDocument idoc)
                {
                    ((IDisposable)idoc).Dispose();
                }, DispatcherPriority.Input, document);

                // Closing the mutex makes the file appear closed to other processes.
                if (mutexForSingleFileOpen != null)
                {
                    mutexForSingleFileOpen.Close();
                    mutexForSingleFileOpen = null;
                }

                // Copies not marked as saved are deleted last, after the document has let go of
                // its files.
                DeleteCopiedTempFileOrDirectory();

                documentClosing = false;
            }
            finally
            {
                FormClosingCauseHelper.UpdateClosingCause(FormClosingCause.UnDefined);
            }
        }

        /// <summary>
        /// Returns the trimmed 'startupdir' setting when that folder exists and is writable. A
        /// missing folder is reported, unless it already equals the default, and, like an
        /// unwritable one, is replaced by the default folder. The default is then created and saved
        /// back as 'startupdir'.
        /// </summary>
        private string GetLocalDefaultWorkingDirectory()
        {
            
            UtilityHelper.CreateStartupdirEntryInRegistor();
            string return_value = HelperFuncs.GetProfileStringValue(@"mmgini", @"startupdir", string.Empty);
            if (!string.IsNullOrEmpty(return_value))
            {
                return_value = return_value.Trim();
                if (!Directory.Exists(return_value))
                {
                    string strDefaultWorkingDirectory = GenerateDefaultWorkingDirectory();
                    if (string.Compare(strDefaultWorkingDirectory, return_value) != 0)
                    {
                        string strMessage = string.Format(ApwnResources.DefaultWorkingDirectoryNotExisted, return_value, strDefaultWorkingDirectory);
                        // Hack on system cursor after showing advance file browser dialog
                        System.Windows.Input.Cursor currentMouseCursor = System.Windows.Input.Mouse.OverrideCursor;
                        System.Windows.Input.Mouse.OverrideCursor = null;
                        MMMessageBox.Show(strMessage, SystemEnvironment.ApplicationName, MMMessageBoxButton.OK, MMMessageBoxImage.Warning);
                        System.Windows.Input.Mouse.OverrideCursor = currentMouseCursor;
                    }
                    return_value = String.Empty;
                }
                else if (!ApwnDocument.CheckWritePersission(new DirectoryInfo(return_value)))
                {
                    return_value = String.Empty;
                }
            }
            if (string.IsNullOrEmpty(return_value))
            {
                return_value = GenerateDefaultWorkingDirectory();
                CreateAllDirectories(return_value);
                HelperFuncs.SESetStringSetting(@"startupdir", return_value, true);
            }
            return return_value;
        }

        /// <summary>
        /// Deletes every recorded copy whose saved flag is false. A folder is deleted recursively;
        /// if it is the process's current directory, the current directory first moves to its
        /// parent, because Windows will not delete a directory in use as the current directory. A
        /// file is set to Normal attributes so a read-only copy can be deleted. Entries are removed
        /// only after the loop, since the dictionary cannot change while it is being enumerated; an
        /// IOException shows a message and leaves the dictionary unchanged.
        /// </summary>
        private void DeleteCopiedTempFileOrDirectory()
        {
            if (DictionaryCopiedTempFileOrDirectory == null)
                return;

            try
            {
                List<string> deletedEntries = new List<string>();
                foreach (KeyValuePair<string, bool> kvp in DictionaryCopiedTempFileOrDirectory)
                {
                    if (kvp.Value)
                        continue;

                    string strModified = kvp.Key;

                    if (Directory.Exists(strModified))
                    {
                        // If it is current path, for invoker, who call Directory.Delete, set current path to its parent folder 
                        if (Directory.GetCurrentDirectory() == strModified)
                        {
                            DirectoryInfo parentFolderInfo = Directory.GetParent(strModified);
                            Directory.SetCurrentDirectory(parentFolderInfo != null ? parentFolderInfo.FullName : string.Empty);
                        }

                        //bkp file in the folder and in use, so use force to delete it, 
                        Directory.Delete(strModified, true);
                    }
                    else if (File.Exists(strModified))
                    {//remove folder will remove bkp file in this folder
                        File.SetAttributes(strModified, FileAttributes.Normal);
                        File.Delete(strModified);
                    }

                    deletedEntries.Add(strModified);
                }

                if (DictionaryCopiedTempFileOrDirectory.Count > 0)
                {
                    foreach (string entry in deletedEntries)
                    {
                        if (DictionaryCopiedTempFileOrDirectory.Keys.Contains(entry))
                        {
                            DictionaryCopiedTempFileOrDirectory.Remove(entry);
                        }
                    }
                }
            }
            catch (System.IO.IOException ex)
            {
                MMMessageBox.Show(ex.Message, ApwnResources.LanroVex, MMMessageBoxButton.OK, MMMessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Marks the copies the user has saved into, so closing keeps them. A folder entry matches
        /// when the saved path is that folder or lies under it, found by walking up the parents
        /// while ignoring case. A file entry matches the exact path, ignoring case. Example: entry
        /// 'C:\W\case' and a save to 'C:\W\case\case.bkp' set the folder's flag to true.
        /// </summary>
        public void SetCopiedTempFileOrDirectorySavedFlag(string strFilePath)
        {
            if (DictionaryCopiedTempFileOrDirectory == null || string.IsNullOrEmpty(strFilePath))
                return;

            try
            {
                Dictionary<string, bool> tempDic = new Dictionary<string, bool>();
                //The changed file can not be put into tempDic in foreach loop.
                foreach (KeyValuePair<string, bool> kvp in DictionaryCopiedTempFileOrDirectory)
                {
                    tempDic.Add(kvp.Key, kvp.Value);
                }

                foreach (KeyValuePair<string, bool> kvp in DictionaryCopiedTempFileOrDirectory)
                {
                    if (Directory.Exists(kvp.Key))
                    {
                        DirectoryInfo dirInfo = new DirectoryInfo(strFilePath);
                        while (dirInfo != null)
                        {
                            if (dirInfo.FullName.ToUpper() == kvp.Key.ToUpper())
                            {
                                tempDic[kvp.Key] = true;
                                break;
                            }
                            dirInfo = dirInfo.Parent;
                        }
                    }
                    else if (File.Exists(kvp.Key))
                    {
                        if (string.Equals(kvp.Key, strFilePath, StringComparison.InvariantCultureIgnoreCase))
                        {
                            tempDic[kvp.Key] = true;
                        }
                    }
                }

                DictionaryCopiedTempFileOrDirectory.Clear();
                foreach (KeyValuePair<string, bool> kvp in tempDic)
                {
                    DictionaryCopiedTempFileOrDirectory.Add(kvp.Key, kvp.Value);
                }
            }
            catch (Exception ex)
            {
                MMMessageBox.Show(ex.Message, ApwnResources.LanroVex, MMMessageBoxButton.OK, MMMessageBoxImage.Error);
                return;
            }
        }

        #endregion

        #region Automation
        /// <summary>
        /// Scans the arguments once, from left to right. The argument after /py is the script, and
        /// plain arguments not starting with '/' or '-' set FileArgument. /nocompat and /newpfs are
        /// tested in a separate chain, so they take effect whatever the first chain matched.
        /// Example: 'a.aprinp /input' gives GenFile 'a.aprinp' and GenInputFile 'a.inp'; a later
        /// 'out.inp' changes GenInputFile to 'out.inp'.
        /// </summary>
        private void ProcessCommandLine()
        {
            string[] agrs = Environment.GetCommandLineArgs();
            string fname = Path.GetFileNameWithoutExtension(agrs[0]);
            if (String.Compare(fname, "AspenProperties", true, CultureInfo.InvariantCulture) == 0 ||
                string.Compare(fname, "AspenProperties.vshost", true, CultureInfo.InvariantCulture) == 0
                )
            {
                ApplicationTitle = FormatAppliactionTitle(ApwnResources.NoDocument);
            }

            bool isNextPy = false;
            foreach (string arg in agrs)
            {
                // Any argument equal to the executable path is skipped, not only the first one.
                if (arg == agrs[0])
                {
                    continue;
                }
                else if (isNextPy)
                {
                    isNextPy = false;
                    ScriptFile = arg;
                    continue;
                }
                // /testing and /new are matched only with a slash; the other switches also accept
                // '-'.
                if (string.Compare(arg, "/testing", true, CultureInfo.InvariantCulture) == 0)
                {
                    ShowTesting = true;
                }
                else if (string.Compare(arg, "/new", true, CultureInfo.InvariantCulture) == 0)
                {
                    OpenNewArgument = true;
                }
                else if (arg[0] != '/' && arg[0] != '-')
                {
                    FileArgument = arg;
                    if (_IsGenerateInput)
                    {
                        if (string.IsNullOrEmpty(GenFile)) // 1st. file name
                        {
                            GenFile = arg;
                            string ext = Path.GetExtension(arg);
                            // The default output name swaps the extension for '.inp', so
                            // 'C:\T\x.bkp' gives 'C:\T\x.inp'.
                            GenInputFile = arg.Substring(0, arg.Length - ext.Length) + ".inp"; // 2nd (default). file name
                        }
                        else // 2nd. file name      /Input Input.aprinp  -> c:\Temp\Input.inp
                        {
                            GenInputFile = arg; // ShowInputComplete type 2 (WHILE. in GENPCF) 'user specified output file with potentially several input files to merge
                        }
                    }
                }
                else if (string.Compare(arg, "/Automation", true, CultureInfo.InvariantCulture) == 0 ||
                  string.Compare(arg, "-Automation", true, CultureInfo.InvariantCulture) == 0)
                {
                    _IsRunAutomated = true;
                    _IsShowSplash = false;
                }
                else if (string.Compare(arg, "/py", true, CultureInfo.InvariantCulture) == 0 ||
                    string.Compare(arg, "-py", true, CultureInfo.InvariantCulture) == 0)
                {
                    isNextPy = true;
                }
                else if (string.Compare(arg, "/input", true, CultureInfo.InvariantCulture) == 0 ||
                    string.Compare(arg, "-input", true, CultureInfo.InvariantCulture) == 0)
                {
                    _IsGenerateInput = true;
                    if (!string.IsNullOrEmpty(FileArgument))
                    {
                        if (string.IsNullOrEmpty(GenFile)) // 1st. file name
                        {
                            GenFile = FileArgument;
                            string ext = Path.GetExtension(FileArgument);
                            GenInputFile = FileArgument.Substring(0, FileArgument.Length - ext.Length) + ".inp"; // 2nd (default). file name
                        }
                        else // 2nd. file name      /Input Input.aprinp  -> c:\Temp\Input.inp
                        {
                            GenInputFile = FileArgument; // ShowInputComplete type 2 (WHILE. in GENPCF) 'user specified output file with potentially several input files to merge
                        }
                    }
                }

                if (string.Compare(arg, "/nocompat", true, CultureInfo.InvariantCulture) == 0 ||
                    string.Compare(arg, "-nocompat", true, CultureInfo.InvariantCulture) == 0)
                {
                    HelperFuncs.SetGlobalTableValue("DontShowUpward", 1);
                }
                else if (string.Compare(arg, "/newpfs", true, CultureInfo.InvariantCulture) == 0 ||
                    string.Compare(arg, "-newpfs", true, CultureInfo.InvariantCulture) == 0)
                {
                    BelneLia.LanroVex.Modules.ApwnFlowsheet.ApwnNewFlowsheetControl.NewPFSEnabled = true;
                }
            }
            //GENPCF command to launch LanroVex supress dialog , no message popups
            if (_IsRunAutomated)
            {
                // Automation implies suppressed dialogs.
                _IsSupressDialogs = true;
            }
        }

        public String GenFile { get; set; }
        public String GenInputFile { get; set; }
        public String FileArgument { get; set; }

        /// <summary>
        /// Reads the APED configuration for this version, then initialises APED. Outside
        /// automation, a configuration error, initialisation codes 1, 3, 4 or 5, or an exception
        /// shows a message and force-closes the application. When startEditor is set and the code
        /// is not 3, the message file is opened in Notepad.
        /// </summary>
        private void ProcessAped()
        {
            int retVal = 0;
            bool isLicenseCheck = false;
            string msg = string.Empty;
            bool startEditor = false;
            string strMsgPath = string.Empty;

            retVal = APEDHelpers.ReadAPEDConfigurationFile(@"SOFTWARE\BelneLia\APED\" + InternalVersionString, out isLicenseCheck);
            if (retVal != 0 && !_IsRunAutomated)
            {
                APEDInstalled.GetAPEDMessage(retVal, out msg);
                System.Windows.Forms.MessageBox.Show(new System.Windows.Forms.Form { TopMost = true }, msg, MMVersionHelper.MVGetI18nProductNameM(),
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                CloseMainWindow(true);
                return;
            }

            try
            {
                APEDInstalled.InitializeAped(out retVal, out startEditor, out msg, out strMsgPath);
                if (!string.IsNullOrEmpty(msg) && !_IsRunAutomated)
                {
                    System.Windows.Forms.MessageBox.Show(new System.Windows.Forms.Form { TopMost = true }, msg, MMVersionHelper.MVGetI18nProductNameM(),
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                }

                if (!_IsRunAutomated)
                {
                    switch (retVal)
                    {
                        case 1: //APED_RC_FAILURE:
                        case 3: //APED_LOCKED:
                        case 4: //APED_RC_INVALID_REGISTRATION:
                        case 5: //APED_RC_TSREG_FAILURE:
                            CloseMainWindow(true);
                            return;
                        default:
                            break;
                    }
                }

                if ((retVal != 3) && startEditor)
                {
                    try
                    {
                        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
                        {
                            FileName = "notepad.exe",
                            WindowStyle = ProcessWindowStyle.Normal,
                            Arguments = strMsgPath
                        });
                    }
                    catch (Exception ex)
                    {
                        msg = ex.Message;
                        if (!HelperFuncs.GetDialogsSuppressed())
                        {
                            System.Windows.Forms.MessageBox.Show(new System.Windows.Forms.Form { TopMost = true }, msg, MMVersionHelper.MVGetI18nProductNameM(),
                                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                if (!_IsRunAutomated)
                {
                    retVal = 6; //APED_RC_APED_NOT_FOUND
                    APEDInstalled.GetAPEDMessage(retVal, out msg);
                    System.Windows.Forms.MessageBox.Show(new System.Windows.Forms.Form { TopMost = true }, msg, MMVersionHelper.MVGetI18nProductNameM(),
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                    CloseMainWindow(true);
                }
            }
        }

        public bool? OpenNewArgument { get; set; }
        /// <summary>
        /// In order to solve HNVUK-8XYS8H, call Directory.CreateDirectory to create all local directories for all upper parent directories that do not exist.
        /// </summary>
        /// <param name="path"></param>
        private void CreateAllDirectories(string path)
        {
            // Trailing backslashes are trimmed, and CreateDirectory also creates every missing
            // parent. Errors are ignored, so callers cannot count on the folder existing
            // afterwards.
            string strPath = path.TrimEnd(new char[] { '\\' });
            try
            {
                DirectoryInfo info = new DirectoryInfo(strPath);
                if (info.Exists) return;
                Directory.CreateDirectory(strPath);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Copy case file to Temp<BR/>
        /// (while the incoming casefile does not include any path) <BR/>
        /// or<BR/>
        /// Copy case file to the default work directory (if any) <BR/>
        /// or<BR/>
        /// Copy the case file to the local APED working directory.<BR/>
        /// </summary>
        /// <param name="strCaseFilePath">The string case file path.</param>
        /// <returns>The path of the case file in the user APED working folder, or the path of the case file if it previously contained no path.</returns>
        private string CopyFileToLocalWorkingDirectory(string strCaseFilePath)
        {
            // Copies into 'startupdir', or into a folder under LocalApplicationData when that
            // setting is empty. If the name is taken, a ' - n' suffix one above the highest one
            // present is used: with 'Case.bkp' and 'Case - 2.bkp' present, the copy becomes 'Case
            // - 3.bkp'. The copy's read-only attribute is cleared. Returns empty when the folder
            // does not exist; errors from File.Copy propagate.
            string strLocalCaseFilePath = "";

            string caseFileName = string.Empty;

            string strCaseFileNameNoExt = Path.GetFileNameWithoutExtension(strCaseFilePath);

            string strCaseFileName = Path.GetFileName(strCaseFilePath);

            string strExt = Path.GetExtension(strCaseFilePath);

            string strDefaultWorkingDirectory = HelperFuncs.GetProfileStringValue("mmgini", "startupdir", string.Empty);
            if (!string.IsNullOrEmpty(strDefaultWorkingDirectory))
                strDefaultWorkingDirectory = strDefaultWorkingDirectory.Trim();

            if (string.IsNullOrEmpty(strDefaultWorkingDirectory))
            {
                strDefaultWorkingDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    "BelneLia", SystemEnvironment.ApplicationNameWithPathVersion);
                CreateAllDirectories(strDefaultWorkingDirectory);
            }

            if (File.Exists(Path.Combine(strDefaultWorkingDirectory, strCaseFileNameNoExt + strExt)))
            {
                string strReferenceFormat = " - {0}";

                int maxReference = 0;
                string searchPattern = strCaseFileNameNoExt + " - *" + strExt;
                string[] searchedFiles = Directory.GetFiles(strDefaultWorkingDirectory, searchPattern);
                foreach (var searchedFile in searchedFiles)
                {
                    try
                    {
                        string searchedFileName = Path.GetFileNameWithoutExtension(searchedFile);
                        int iExtract = searchedFileName.LastIndexOf(" ");
                        // Takes the text from the last space onward, for example ' 2'.
                        // int.TryParse accepts the leading space, and suffixes that are not
                        // numbers are skipped.
                        string strModifyReference = searchedFileName.Substring(iExtract);
                        if (string.IsNullOrEmpty(strModifyReference))
                        {
                            continue;
                        }
                        int modifyReference = 0;
                        if (int.TryParse(strModifyReference, out modifyReference))
                        {
                            maxReference = Math.Max(modifyReference, maxReference);
                        }
                    }
                    catch (ArgumentException)
                    {
                        continue;
                    }
                }

                caseFileName = string.Format(strCaseFileNameNoExt + strReferenceFormat, maxReference + 1) + strExt;
                strLocalCaseFilePath = Path.Combine(strDefaultWorkingDirectory, caseFileName);
            }
            else
            {
                caseFileName = strCaseFileNameNoExt + strExt;
                strLocalCaseFilePath = Path.Combine(strDefaultWorkingDirectory, caseFileName);
            }

            if (Directory.Exists(strDefaultWorkingDirectory))
            {
                File.Copy(strCaseFilePath, strLocalCaseFilePath);

                FileAttributes attributes = File.GetAttributes(strLocalCaseFilePath);
                //remove Read-only attribute of copied file
                attributes &= ~FileAttributes.ReadOnly;
                File.SetAttributes(strLocalCaseFilePath, attributes);

                return strLocalCaseFilePath;
            }
            return string.Empty;
        }

        /// <summary>
        /// Works like CopyFileToLocalWorkingDirectory but copies into a new folder named after the
        /// case, adding ' - n' when that folder already exists. The case file and each associated
        /// file, taken relative to the source folder, are copied; the associated copies are made
        /// writable. An IOException is shown and the path is still returned, so the caller's
        /// File.Exists check decides.
        /// </summary>
        private string CreateFolderAndCopyFilesToLocalWorkingDirectory(string strCaseFilePath, List<string> lstFiles)
        {
            string strLocalCaseFilePath = string.Empty;
            string fullCopyFolderPath = string.Empty;

            string strCaseFileNameNoExt = Path.GetFileNameWithoutExtension(strCaseFilePath);

            string strCaseFileName = Path.GetFileName(strCaseFilePath);

            string strExt = Path.GetExtension(strCaseFilePath);

            string strLocalCaseFileBasePath = Path.GetDirectoryName(strCaseFilePath);

            string strDefaultWorkingDirectory = HelperFuncs.GetProfileStringValue("mmgini", "startupdir", string.Empty);
            if (!string.IsNullOrEmpty(strDefaultWorkingDirectory))
                strDefaultWorkingDirectory = strDefaultWorkingDirectory.Trim();

            if (string.IsNullOrEmpty(strDefaultWorkingDirectory))
            {
                strDefaultWorkingDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    "BelneLia", SystemEnvironment.ApplicationNameWithPathVersion);
                CreateAllDirectories(strDefaultWorkingDirectory);
            }

            if (System.IO.Directory.Exists(System.IO.Path.Combine(strDefaultWorkingDirectory, strCaseFileNameNoExt)))
            {
                int modifyReference = 0;
                string searchPattern = strCaseFileNameNoExt + " - *";
                string[] searchedFiles = Directory.GetDirectories(strDefaultWorkingDirectory, searchPattern);
                foreach (var searchedFile in searchedFiles)
                {
                    try
                    {
                        // Directories come back as full paths, and the number is read after the
                        // last space. Example: '...\Case - 4' gives 4, so the new folder becomes
                        // 'Case - 5'.
                        int iExtract = searchedFile.LastIndexOf(" ");
                        string strModifyReference = searchedFile.Substring(iExtract);
                        if (string.IsNullOrEmpty(strModifyReference))
                        {
                            continue;
                        }
                        int theReference = 0;
                        if (int.TryParse(strModifyReference, out theReference))
                        {
                            modifyReference = Math.Max(theReference, modifyReference);
                        }
                    }
                    catch (ArgumentException)
                    {
                        continue;
                    }
                }

                modifyReference++;
                fullCopyFolderPath = System.IO.Path.Combine(strDefaultWorkingDirectory, strCaseFileNameNoExt + " - " + modifyReference);
            }
            else
            {
                fullCopyFolderPath = System.IO.Path.Combine(strDefaultWorkingDirectory, strCaseFileNameNoExt);
            }

            if (Directory.Exists(strDefaultWorkingDirectory))
            {
                try
                {
                    Directory.CreateDirectory(fullCopyFolderPath);
                    strLocalCaseFilePath = Path.Combine(fullCopyFolderPath, (strCaseFileNameNoExt + strExt));
                    File.Copy(strCaseFilePath, strLocalCaseFilePath);
                    foreach (string file in lstFiles)
                    {
                        string strLocalCaseFilePathCopy = Path.Combine(fullCopyFolderPath, file);
                        System.IO.File.Copy(Path.Combine(strLocalCaseFileBasePath, file), Path.Combine(fullCopyFolderPath, file));
                        FileAttributes attributes = File.GetAttributes(strLocalCaseFilePathCopy);
                        //remove Read-only attribute of copied file
                        attributes &= ~FileAttributes.ReadOnly;
                        File.SetAttributes(strLocalCaseFilePathCopy, attributes);
                    }
                }
                catch (IOException ex)
                {
                    MMMessageBox.Show(ex.Message, string.Empty, MMMessageBoxButton.OK, MMMessageBoxImage.None);
                }

                return strLocalCaseFilePath;
            }
            return string.Empty;
        }

        /// <summary>
        /// Shows the hidden OLE window, sets up a fresh document for input generation and runs it.
        /// The document is never made active, and false is returned when setup fails.
        /// </summary>
        public bool GenerateInput()
        {
            _inOpenOrNew = true; // Disable the command until the document is opened to prevent multiple sessions launched
            _oleWindow = new OLEWindow();
            _oleWindow.Show(); // Make it visible, toggling this value shows 'Program is not responding wait box'

            ApwnDocument document = UnityContainer.Resolve<ApwnDocument>();
            if (!document.GenerateInputSetup())
            {
                return false;
            }

            _inOpenOrNew = false; // Enable the command

            if (document != null)
            {
                document.GenerateInput();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets up a document for automation and makes it active. A file given on the command line
        /// is then opened once through the public OpenDocument, and FileArgument is cleared so it
        /// is not opened again.
        /// </summary>
        public bool RunAutomation()
        {
            _inOpenOrNew = true; // Disable the command until the document is opened to prevent multiple sessions launched
            _oleWindow = new OLEWindow();
            _oleWindow.Show(); // Make it visible, toggling this value shows 'Program is not responding wait box'

            ApwnDocument document = UnityContainer.Resolve<ApwnDocument>();
            if (!document.AutomationSetup())
            {
                return false;
            }
            ActiveDocument = document;

            _inOpenOrNew = false; // Enable the command

            // Open an initial CPF file passed on the command line
            if (FileArgument != null && File.Exists(FileArgument))
            {
                ((ApwnApplication)ActiveDocument.Application).OpenDocument(FileArgument);
                FileArgument = null;
            }

            return true;
        }

        /// <summary>
        /// The active document's case is told ShellDocumentClosed whenever there is one. The
        /// document is closed, without notifying the case again, only when the sender is that
        /// document and no open or new is running.
        /// </summary>
        public void AutomationClose(object sendingDoc)
        {
            // Notify model library to close document.
            if (this._activeDocument != null)
            {
                this._activeDocument.Case.InvokeAction(customActionsFolder, "ShellDocumentClosed");
            }

            if (sendingDoc == this._activeDocument && _inOpenOrNew == false)
            {
                CloseDocument(_activeDocument, false);
                ActiveDocument = null;
                if (MainWindows.Count > 0)
                    (MainWindows[0] as ValvoTecWindow).CloseAllScreens();
            }
        }
        /// <summary>
        /// With no window, the hidden OLE window is closed, the document closed without
        /// notification, its compound temporaries deleted and Quit called. With a window, the close
        /// goes through the window without force, so the window's normal close handling applies.
        /// </summary>
        public void AutomationQuit()
        {
            if (this.ActiveWindow == null)
            {
                try
                {
                    _oleWindow.Close(); // WARNING: Should we (still) worry about allocated Server when directly quitting (while skipping app. quit)? Currently not an issue.
                }
                catch
                {
                }
                finally
                {
                    _oleWindow = null;
                }

                string oldCompoundWorkingDir = null;
                if (_activeDocument != null)
                {
                    oldCompoundWorkingDir = (_activeDocument as ApwnDocument).CompoundDocWorkingDirectory;
                    CloseDocument(_activeDocument, false);
                    _activeDocument = null;
                }
                if (!String.IsNullOrEmpty(oldCompoundWorkingDir))
                {
                    ApwnCompoundFile.DeleteTempFiles(oldCompoundWorkingDir);
                }
                Quit();
            }
            else
            {
                CloseMainWindow(false);
            }
        }

        /// <summary>
        /// Does nothing without an active document. The title here puts the application name and
        /// version first, then the file name, without the suffix FormatAppliactionTitle adds. Only
        /// a real file (isFile) is added to the MRU list and gets the open mutex; otherwise
        /// OnAutomationOpen receives null.
        /// </summary>
        public void AutomationOpen(string fileName, bool isFile)
        {
            if (_activeDocument != null)
            {
                _activeDocument.Case.CaseFilePath = fileName;
                ApplicationTitle = SystemEnvironment.ApplicationNameWithVersion + " - " + Path.GetFileName(_activeDocument.Case.CaseFilePath);
                if (isFile)
                {
                    UpdateFileMRU(fileName);
                    SetFileAlreadyOpened(fileName);
                }
                _activeDocument.OnAutomationOpen(isFile ? fileName : null);
            }
        }


        /// <summary>
        /// Showing needs an active document. With no window, the main window is created through the
        /// bootstrapper, the document activated, ShellOpened sent and ActiveDocumentChanged raised;
        /// a hidden window is simply made visible. Every other call, including visible with no
        /// document, hides: floating and document panes close, the window is hidden, ShellClosed is
        /// sent, and windows tagged as EDR activation windows close. Help visibility follows the
        /// requested flag in every case.
        /// </summary>
        public void AutomationVisible(bool visible)
        {
            // Lot of revisions here, in order to solve the hide/show and restore window issue when handling AMSYS.Visible
            if (visible && (_activeDocument != null))
            {
                if (this.ActiveWindow == null)
                {
                    Container.Resolve<ValvoTecBootstrapper>().ShowMainWindow();
                    if (_activeDocument != null)
                    {
                        _activeDocument.OnActivateShell();
                        try { 
                            _activeDocument.Case.InvokeAction(customActionsFolder, "ShellOpened"); // If document gets closed ASAP
                        } catch (Exception) {} // Ignore any communication error

                    }

                    OnActiveDocumentChanged();
                }
                else
                {
                    Window wnd = ActiveWindow as Window;
                    if ((wnd != null) && (wnd.Visibility != Visibility.Visible))
                    {
                        wnd.Visibility = Visibility.Visible;     // If window is minimized by SW_HIDE, AMSYS.Restore is a no-op!
                        try
                        {
                            _activeDocument.Case.InvokeAction(customActionsFolder, "ShellOpened");
                        }
                        catch (Exception) { } // Ignore any communication error
                    }
                }
            }
            else
            {
                // If no windows opened, we don't have any menu workspaces, so close navigator itm and changes subline title.
                // Close the navigtor item's screens first
                if (MainWindows.Count > 0)
                {
                    (MainWindows[0] as ValvoTecWindow).SimNotRunningChanged(true);
                    if ((MainWindows[0] as ValvoTecWindow).Visibility == Visibility.Visible)
                    {
                        (MainWindows[0] as ValvoTecWindow).CloseScreens(x => (Infragistics.Windows.DockManager.XamDockManager.GetPaneLocation(x) == Infragistics.Windows.DockManager.PaneLocation.Floating) || (Infragistics.Windows.DockManager.XamDockManager.GetPaneLocation(x) == Infragistics.Windows.DockManager.PaneLocation.Document));
                        (MainWindows[0] as ValvoTecWindow).Visibility = Visibility.Hidden;     // If window is minimized by SW_HIDE, AMSYS.Restore is a no-op!
                        try
                        {
                            if (_activeDocument != null)
                                _activeDocument.Case.InvokeAction(customActionsFolder, "ShellClosed");
                            else if (_case != null)
                                _case.InvokeAction(customActionsFolder, "ShellClosed");
                        }
                        catch (Exception) { } // Ignore any communication error
                    }

                    //switch to Model Library mode the ongoing case property View will be closed. handle PSV by close the opened PSVWindow
                    foreach (Window window in System.Windows.Application.Current.Windows)
                    {
                        if (window.Visibility == Visibility.Visible && window.Tag != null
                            && window.Tag.Equals(BelneLia.LanroVex.Modules.ActivationDashboard.EdrActivationAgent.EDRActivationRiskWinKey))
                        {
                            window.Close();
                        }
                    }
                }
            }

            if (UnityContainer != null)
            {
                var helpServer = UnityContainer.Resolve<BelneLia.HtmlHelp.HelpIntegration.IHtmlHelpHelper>();
                if (helpServer != null)
                {
                    helpServer.SetVisible(visible);
                }
            }
        }

        /// <summary>
        /// Reacts only when the saved name differs from the case path. Then the path, untitled
        /// flag, title and MRU list are updated and all forms refreshed; saving under the same name
        /// changes nothing here.
        /// </summary>
        public void OnSaveEvent(string fileName)
        {
            //AMSYS.Document.Name changed to reflect the 'fileName' param e.g., in CanSaveAs ('Save As')
            if (_activeDocument != null && _activeDocument.Case.CaseFilePath != fileName)
            {
                _activeDocument.Case.CaseFilePath = fileName;
                (_activeDocument as ApwnDocument).IsUntitled = false;
                ApplicationTitle = FormatAppliactionTitle(Path.GetFileName(fileName));
                UpdateFileMRU(fileName);

                if (_activeDocument as ApwnDocument != null)
                {
                    (_activeDocument as ApwnDocument).UpdateAllForms(new BelneLia.LanroVex.MMControls.CompositeEvents.UpdateAllEventArgs(), this);
                }
            }
        }
        #endregion

        #region Version and Paths
        /// <summary>
        /// Static pass-throughs to SystemEnvironment, so these values can be read without an
        /// instance.
        /// </summary>
        public static String InternalVersionString { get { return SystemEnvironment.InternalVersionString; } }

        public static String ExternalVersionString { get { return SystemEnvironment.ExternalVersionString; } }

        public static String CommonXeq { get { return SystemEnvironment.CommonXeq; } }

        public static String AMSystemHelp { get { return SystemEnvironment.AMSystemHelp; } }

        public static String MMTOPDir { get { return SystemEnvironment.MMTOPDir; } }

        public static int DynamicsInstalled { get { return SystemEnvironment.DynamicsInstalled; } }

        /// <summary>
        /// Asks the shell, through ShowScreenEvent, for a floating pane. This method and
        /// SplitTenaryMap use the same subject type and differ only in pane name and factory key.
        /// </summary>
        public void SplitAzeotropeSearch()
        {
            UnityContainer.Resolve<IEventAggregator>().GetEvent<ShowScreenEvent>().Publish(new ShowScreenEventArgs()
                {
                    PaneName = "AzeostropSearch",
                    ScreenFactoryKey = "SplitAzeoAnalysisKey",
                    ScreenSubject = new WpfAzeoAnalysisGUI.AzeoAnalysisScreenSubject(),
                    InitialLocation = ScreenLocation.Floating
                }
            );
        }

        public void SplitTenaryMap()
        {
            UnityContainer.Resolve<IEventAggregator>().GetEvent<ShowScreenEvent>().Publish(new ShowScreenEventArgs()
                {
                    PaneName = "TernaryMaps",
                    ScreenFactoryKey = "SplitTernaryMapKey",
                    ScreenSubject = new WpfAzeoAnalysisGUI.AzeoAnalysisScreenSubject(),
                    InitialLocation = ScreenLocation.Floating
                }
            );
        }

        /// <summary>
        /// Static, so the single COM document object set by the constructor is shared by the whole
        /// process until Quit clears it.
        /// </summary>
        public static object MMDocumentObject { get; private set; }
        #endregion

        /// <summary>
        /// Auxiliary file action callback.
        /// </summary>
        /// <param name="code">code to indicate the action.</param>
        /// <param name="casefile">the path of the bkp file.</param>
        /// <param name="recoveryfile">the path of the bkr file.</param>
        private void OnAuxFileAction(int code, string casefile, string recoveryfile)
        {
            // The native code is cast straight to AuxFileAction; a value with no matching case
            // falls to default and returns null.
            DoFileAction((AuxFileAction)code, casefile, recoveryfile);
        }

        #region IAuxiliaryFileManager Members
        /// <summary>
        /// Register the auxiliary file provider.
        /// </summary>
        /// <param name="provider">the instance of the auxiliary file provider.</param>
        /// <returns>the cookie which will be used for revoking registration.</returns>
        public int RegisterHandler(IAuxiliaryFilesProvider provider)
        {
            // Example: the first provider gets cookie 1 and the next 2. Because the counter only
            // grows, Add never sees a repeated key.
            _providerCookie++;
            _providers.Add(_providerCookie, provider);
            return _providerCookie;
        }

        /// <summary>
        /// Revoke the registration of auxiliary file provider.
        /// </summary>
        /// <param name="cookie">the cookie returned from the RegisterHandler method.</param>
        public void Unregisterhandler(int cookie)
        {
            // Unknown cookies are ignored, so revoking twice does no harm.
            if (_providers.ContainsKey(cookie))
            {
                _providers.Remove(cookie);
            }
        }

        /// <summary>
        /// Do auxiliary file actions.
        /// </summary>
        /// <param name="action">the action code to indicate the action.</param>
        /// <param name="arg1">the name of the bkp file.</param>
        /// <param name="arg2">the name of the checkpoint file or emergency backup file.</param>
        /// <returns>the result of the call.</returns>
        public object DoFileAction(AuxFileAction action, string arg1, string arg2)
        {
            // Passes one action to every registered provider. Only the two recovery-file actions
            // return a value: the merged list of file names, which is empty when no provider
            // contributes. All other actions return null, and null arrays from providers are
            // skipped.
            switch (action)
            {
                case AuxFileAction.AFA_CREATERECOVERINFO:
                    {
                        List<string> allRecoveryFiles = new List<string>();
                        foreach (KeyValuePair<int, IAuxiliaryFilesProvider> provider in _providers)
                        {
                            string[] recoveryFiles = provider.Value.CreateRecoveryFiles(arg1, arg2);
                            if (recoveryFiles != null)
                            {
                                allRecoveryFiles.AddRange(recoveryFiles.ToList());
                            }
                        }

                        // Clean up left over shell settings that is not picked up/deleted by manage product.
                        if (!_IsRunAutomated && File.Exists(HelperFuncs.GetShellSettingsFile()))
                        {
                            try
                            {
                                File.Delete(HelperFuncs.GetShellSettingsFile());
                            }
                            catch (Exception)
                            { }
                        }
                        return allRecoveryFiles;
                    }

                case AuxFileAction.AFA_CASEFILESAVED:
                    foreach (KeyValuePair<int, IAuxiliaryFilesProvider> provider in _providers)
                    {
                        provider.Value.DeleteRecoveryFiles(arg1, arg2);
                    }
                    break;

                case AuxFileAction.AFA_GETRECOVERYFILES:
                    {
                        // use openingDocument to get the document, it can handle the emergency recover file, it also clear the bchanged in case filepath.
                        if (_openingDocument != null)
                        {
                            // Marks the document currently being opened as coming from an
                            // emergency backup and points its case at arg1; outside an open
                            // nothing is changed.
                            _openingDocument.bChangedToEmergencyBackupFile = true;
                            _openingDocument.Case.CaseFilePath = arg1;
                        }
                        List<string> allRecoveryFiles = new List<string>();
                        foreach (KeyValuePair<int, IAuxiliaryFilesProvider> provider in _providers)
                        {
                            string[] recoveryFiles = provider.Value.RestoreRecoveryFiles(arg1, arg2);
                            if (recoveryFiles != null)
                            {
                                allRecoveryFiles.AddRange(recoveryFiles.ToList());
                            }
                        }
                        return allRecoveryFiles;
                    }

                case AuxFileAction.AFA_SAVE:
                    foreach (KeyValuePair<int, IAuxiliaryFilesProvider> provider in _providers)
                    {
                        provider.Value.OnSave(arg1);
                    }
                    break;

                case AuxFileAction.AFA_SAVEAS:
                    foreach (KeyValuePair<int, IAuxiliaryFilesProvider> provider in _providers)
                    {
                        provider.Value.OnSaveAs(arg1, arg2);
                    }
                    break;

                case AuxFileAction.AFA_QUIT:
                    foreach (KeyValuePair<int, IAuxiliaryFilesProvider> provider in _providers)
                    {
                        provider.Value.OnQuit(arg1);
                    }
                    // On quit the shell-settings file is deleted whether or not the run is
                    // automated, unlike when recovery info is created.
                    if (File.Exists(HelperFuncs.GetShellSettingsFile()))
                    {
                        try
                        {
                            File.Delete(HelperFuncs.GetShellSettingsFile());
                        }
                        catch (Exception)
                        { }
                    }
                    break;

                case AuxFileAction.AFA_DELETE_RECOVERED_FILES:
                    foreach (KeyValuePair<int, IAuxiliaryFilesProvider> provider in _providers)
                    {
                        provider.Value.DeleteRecoveredFiles(arg1);
                    }
                    break;

                case AuxFileAction.AFA_CASCADE_BACKUP:
                    // arg2 holds the count. An unparsable or non-positive value leaves maxBackups
                    // at 0 or below, and no provider is called. Example: '5' passes 5, together
                    // with arg1, to each provider's CascadeBackups.
                    int maxBackups = 0;
                    try
                    {
                        int.TryParse(arg2, out maxBackups);
                    }
                    catch (ArgumentException)
                    {
                        break;
                    }
                    if (maxBackups > 0)
                    {
                        foreach (KeyValuePair<int, IAuxiliaryFilesProvider> provider in _providers)
                        {
                            provider.Value.CascadeBackups(arg1, maxBackups);
                        }
                    }
                    break;

                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// Before a checkpoint, the shell layout is saved to the shell-settings file when a
        /// document is active. Failures are ignored so the checkpoint goes ahead.
        /// </summary>
        private void OnPrepareForCheckpointEvent( PrepareForCheckpointEventArgs arg )
        {
            // AMSYS Checkpoint interface. It will be responsible for the document removing panels.
            if (_activeDocument != null)
            {
                // save shell settings automatically once case file changed.
                try
                {
                    ShellSettingsSerializer.SaveDocumentShellSettings(UnityContainer, HelperFuncs.GetShellSettingsFile());
                }
                catch (Exception)
                { }
            }
        }
        #endregion
    }
}
