/*
 * Starts the WPF application by reading command-line switches into static mode flags, then runs
 * the bootstrapper and chooses between showing the main window, generating input and quitting, or
 * running automation. On a plain interactive start it first looks for a running turbo instance: if
 * one exists, it queues the file to open for that instance and activates it; otherwise it may
 * spawn a new turbo process. The splash callbacks given to Run are kept in static fields, so other
 * code can call SplashScreenStatus and CloseSplashScreen later. Unhandled dispatcher exceptions
 * are logged, and OnExit shuts down the exchange adapter.
 */
using BelneLia.ActivationDashboard.Infrastructure.Contracts;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Modules;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.Modules.InContextGuidance;
using BelneLia.LanroVex.Modules.TurboStart;
using BelneLia.LanroVex.Localization;
using BelneLia.InContextGuidance.ExchangeIntegration;
using BelneLia.Visualisation.CommonShell;
using Microsoft.Practices.Composite.Logging;
using Microsoft.Practices.Unity;
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using BelneLia.LanroVex.MMControls;

namespace BelneLia.LanroVex
{
    public static class ApplicationHelper
    {
        /// <summary>
        /// Set by -input or /input. Outside automation mode, Run then generates input and quits
        /// instead of showing the main window.
        /// </summary>
        public static bool _IsGenerateInput = false;
        /// <summary>
        /// Cleared by CloseSplashScreen after its first call, so the splash is closed at most once
        /// through that method.
        /// </summary>
        private static DoCloseSplash _closeSplash;
        private static SplashStatus _splashStatus;
        /// <summary>
        /// Set by -Turbo, set again when a running turbo instance took the file, and cleared when
        /// another turbo app is found. If it is true when Run finishes, the main window is hidden.
        /// </summary>
        public static bool _IsTurboStart;
        /// <summary>
        /// Set by -Automation or /Automation. It skips the turbo handling and the main window, and
        /// Run calls RunAutomation instead.
        /// </summary>
        public static bool _automation;

        public delegate void DoCloseSplash();

        public delegate void SplashStatus(string message);

        public static void Run(Application application, DoCloseSplash closeSplash, SplashStatus splashStatus)
        {
            // This runs before the null check on application, so it executes even when Run then
            // throws.
            InContextGuidanceManager.Initialize();
            _closeSplash = closeSplash;
            _splashStatus = splashStatus;
            if (application == null)
            {
                throw new ArgumentNullException("application");
            }
            application.DispatcherUnhandledException += App_DispatcherUnhandledException;
            // The application keeps running until Shutdown is called explicitly, so hiding the
            // main window at the end of Run in turbo mode does not end the process.
            application.ShutdownMode = ShutdownMode.OnExplicitShutdown;
            // Element 0 is the executable path, so Length >= 2 below means at least one real
            // argument is present.
            string[] commands = Environment.GetCommandLineArgs();
            bool bNewTurboAppStart = false;
            
            // Switches match case-insensitively with either a - or / prefix. An automation switch
            // ends the scan, so with "/AUTOMATION -Turbo" the turbo flag stays false.
            foreach (string args in commands)
            {
                if (string.Compare(args, "-Automation", true, CultureInfo.InvariantCulture) == 0 ||
                    string.Compare(args, "/Automation", true, CultureInfo.InvariantCulture) == 0)
                {
                    _automation = true;

                    break;
                }
                else if (string.Compare(args, "-input", true, CultureInfo.InvariantCulture) == 0 ||
                    string.Compare(args, "/input", true, CultureInfo.InvariantCulture) == 0)
                {
                    _IsGenerateInput = true;
                }
                else if (string.Compare(args, "-Turbo", true, CultureInfo.InvariantCulture) == 0 ||
                       string.Compare(args, "/Turbo", true, CultureInfo.InvariantCulture) == 0)
                {
                    _IsTurboStart = true;
                }
            }
            // Only a start with none of the three switches looks for a running turbo instance or
            // spawns one.
            if (!_automation && !_IsTurboStart && !_IsGenerateInput)     // not in automation/turbo mode or to generate input
            { 
                // search for any running turbo instance
                if (TurboStartHelper.HasTurboAppRunning())
                {
                    // one turbo instance already running in this machine - just use this running instance to launch the new file
                    SystemEnvironment.Logger.Log("Turbo application found", Category.Warn, Priority.Medium);

                    string dataImport = "";
                    if (commands.Length >= 2)
                    {
                        // The last argument is taken as the file to open, e.g. "app.exe model.bkp"
                        // gives "model.bkp". With no arguments, an empty line is queued.
                        dataImport = commands[commands.Length - 1];
                    }

                    // Lines are appended rather than overwritten, so requests from several
                    // launches accumulate in the shared temp file.
                    File.AppendAllLines(TurboStartHelper.GetTurboOpenTempFilePath(), new string[] { dataImport});
                    TurboStartHelper.ActivateTurboApp();
                    Thread.Sleep(500);
                    closeSplash();
                    // This makes the later non-turbo branch set turbo mode before showing the
                    // window, which then hides it at the end of Run.
                    bNewTurboAppStart = true;
                }
                else
                {
                    // With no turbo instance running, a new one is spawned only when the setting
                    // is not Off; this process still continues its normal start.
                    if (TurboStartHelper.GetTurboStartSetting() != TurboStartMode.Off)
                    {
                        SystemEnvironment.Logger.Log("Created Turbo application", Category.Info, Priority.None);
                        TurboStartHelper.StartNewTurboApp();
                    }
                }
            }
            // This does nothing if the splash was already closed through CloseSplashScreen.
            SplashScreenStatus(BravilioResources.LoadingModules);
            var bootstrapper = new ValvoTecBootstrapper(SystemEnvironment.Logger);
            bootstrapper.Run();

            // Lengthen the tool tip show duration (problem in electricity design)
            ToolTipService.ShowDurationProperty.OverrideMetadata(typeof(FrameworkElement), new FrameworkPropertyMetadata(30000));
            // Values are in milliseconds: the tooltip appears after 1000, switches between
            // tooltips after 1, and stays for 30000. Overriding metadata for FrameworkElement a
            // second time throws, so a second call to Run would fail here.
            ToolTipService.InitialShowDelayProperty.OverrideMetadata(typeof(FrameworkElement), new FrameworkPropertyMetadata(1000));
            ToolTipService.BetweenShowDelayProperty.OverrideMetadata(typeof(FrameworkElement), new FrameworkPropertyMetadata(1));

            if (!SystemEnvironment.IsBravilioProperties)
            {
                bootstrapper.Container.Resolve<IEDRActivationParams>().SetBjacVersion(SystemEnvironment.CompatibleExchangerVersionString);
            }
            if (!_automation)
            {
                try
                {
                    if (_IsTurboStart)
                    {
                        // A -Turbo start gives up turbo mode if another turbo app already runs, so
                        // this window stays visible.
                        if (TurboStartHelper.HasTurboAppRunning())
                        {
                            SystemEnvironment.Logger.Log("There is a Turbo Application running already. Start this application normally.", Category.Warn, Priority.Medium);
                            _IsTurboStart = false;
                        }
                        try
                        {
                            bootstrapper.ShowMainWindow();
                        }
                        catch (Exception ex)
                        {
                            // A failure to show the window is logged and the application is shut
                            // down explicitly, because the shutdown mode would otherwise keep it
                            // alive.
                            ExceptionHelper.Log(ex, bootstrapper.Container, SystemEnvironment.ApplicationName, "ApplicationHelper.Run() ShowMainWindow");
                            SystemEnvironment.Logger.Log("Main window closed", Category.Warn, Priority.Medium);
                            Application.Current.Shutdown();
                        }
                    }
                    else
                    {
                        if (_IsGenerateInput == false)
                        {
                            try
                            {
                                // Both branches show the window; the only difference is that turbo
                                // mode is set first, so the window is hidden at the end of Run.
                                if (bNewTurboAppStart)
                                {
                                    _IsTurboStart = true;
                                    bootstrapper.ShowMainWindow();
                                }
                                else
                                    bootstrapper.ShowMainWindow();
                            }
                            catch (Exception ex)
                            {
                                ExceptionHelper.Log(ex, bootstrapper.Container, SystemEnvironment.ApplicationName, "ApplicationHelper.Run() ShowMainWindow");
                                SystemEnvironment.Logger.Log("Main window closed", Category.Warn, Priority.Medium);
                                Application.Current.Shutdown();
                            }
                        }
                        else
                        {
                            var app = bootstrapper.Container.Resolve<IApwnApplication>();
                            // If the resolved implementation is another type, realApp is null and
                            // the NullReferenceException handler below shuts the application down.
                            var realApp = app as Modules.ApwnApplication.ApwnApplication;
                            realApp.GenerateInput();
                            realApp.Quit();
                        }
                    }
                }
                catch (NullReferenceException ex)
                {
                    // This handler returns early, so the bootstrapper is not registered and the
                    // window is not hidden. Application.Current is checked here because it may be
                    // null.
                    ExceptionHelper.Log(ex, bootstrapper.Container, SystemEnvironment.ApplicationName, "ApplicationHelper.Run() ShowMainWindow");
                    SystemEnvironment.Logger.Log("Main window closed", Category.Warn, Priority.Medium);
                    if (Application.Current != null)
                    {
                        Application.Current.Shutdown();
                    }
                    return;
                }
            }
            else
            {
                var app = bootstrapper.Container.Resolve<IApwnApplication>();
                (app as Modules.ApwnApplication.ApwnApplication).RunAutomation();
            }

            // The bootstrapper is registered in its own container only after the window or
            // automation path, so it cannot be resolved from the container before this point.
            bootstrapper.Container.RegisterInstance(bootstrapper);

            if (_IsTurboStart)
            {
                SystemEnvironment.Logger.Log("App in turbo mode, Hiding application MainWnd.", Category.Info, Priority.Medium);
                application.MainWindow.Hide();
            }
        }

        /// <summary>
        /// Logs the message and stack trace, plus one level of inner exception. For the inner
        /// exception, format item {1} puts a newline before the indented text. Only an
        /// IndexOutOfRangeException whose Source is that DataPresenter assembly is marked handled;
        /// every other exception stays unhandled after logging.
        /// </summary>
        private static void App_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            // Structured source for event log sake.
            if (e.Exception != null)
            {
                string exceptionSource = string.Format("Exception: {0}{1}{2}",
                                                        e.Exception.Message, Environment.NewLine,
                                                        e.Exception.StackTrace);
                if (e.Exception.InnerException != null)
                {
                    exceptionSource = exceptionSource +
                               string.Format("{1}   Inner Exception: {0}{1}{2}",
                                             e.Exception.InnerException.Message, Environment.NewLine,
                                             e.Exception.InnerException.StackTrace);
                }

                SystemEnvironment.Logger.Log(
                    exceptionSource,
                    Category.Exception,
                    Priority.High);
            }

            // it is not crucial to notify user about IndexOutOfRange exception
            // if the control contains this exception then just skip it
            if (e.Exception != null && e.Exception.GetType() == typeof(IndexOutOfRangeException) && e.Exception.Source == "InfragisticsWPF4.DataPresenter.v11.2")
                e.Handled = true;
        }

        /// <summary>
        /// Calls the splash close callback once, then drops both callbacks, so later status
        /// messages are ignored.
        /// </summary>
        public static void CloseSplashScreen()
        {
            if (_closeSplash != null)
            {
                _closeSplash();
                _closeSplash = null;
                _splashStatus = null;
            }
        }

        public static void SplashScreenStatus(string message)
        {
            if (_splashStatus != null)
            {
                _splashStatus(message);
            }
        }

        /// <summary>
        /// The exit arguments are not used; the only action is shutting down the shared exchange
        /// adapter.
        /// </summary>
        public static void OnExit(ExitEventArgs e)
        {
            ExchangeAdapter.Default.Shutdown();
        }
    }
}
