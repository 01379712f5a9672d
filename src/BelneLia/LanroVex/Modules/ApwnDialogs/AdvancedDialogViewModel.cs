/*
 * Backs an options page for advanced settings. The constructor loads the editor, print command and
 * crash-reporting values from the case's settings tree, the dashboard and guidance flags from the
 * application settings, and the guidance service root from the client settings. Every editable
 * property marks Changed. SaveValues writes back nothing unless Changed is set, and writes each
 * option wrapper only if its own changed flag is set. The commands act at once rather than on
 * save: they clear registry-stored controls, reset suppressed-message flags in the case and
 * refresh every form of the open document.
 */
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.Localization;
using BelneLia.Visualisation.CommonShell;
using Microsoft.Practices.Composite.Presentation.Commands;
using Microsoft.Practices.Unity;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Forms;
using System.IO;
using ValvoTec;
using BelneLia.InContextGuidance.CfsNet;
using BelneLia.InContextGuidance.Services;
using BelneLia.LanroVex.Modules.TormedorDialogs;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    public class AdvancedDialogViewModel : MMViewModel, optionChildViewModel
    {
        /// <summary>
        /// Dirty flag for the whole page. Any property setter sets it, and it is cleared at the end
        /// of the constructor and at the end of SaveValues.
        /// </summary>
        private bool m_changed;
        private DelegateCommand<object> _CommandOnRestoreEO;
        private DelegateCommand<object> _CommandOnRestoreCaution;
        private DelegateCommand<object> _CommandOnRestoreDefaults;
        private DelegateCommand<object> _CommandBrowseEditor;
        private string _defaultStreamSummaryTemplate;
        private IEnumerable<string> _streamSummaryTemplates;
        private bool _isDashboardSmall;
        private bool _isDashboardLarge;
        private bool _isDashboardOff;
        private bool _isInContextGuidanceEnabled;
        private string _cfsUrlRoot;
        public string CreateDumpFile { get { return ApwnResources.FileType_Create_Dump_File + " (*.dmp)"; } }
        /// <summary>
        /// SaveValues reads each wrapper's changed flag to decide whether that value is written
        /// back to the case.
        /// </summary>
        private StringOption m_editor = new StringOption(null);
        private StringOption m_printCommand = new StringOption(null);
        private IntegerOption m_crashReporting = new IntegerOption(0);
        public AdvancedDialogViewModel(IUnityContainer container)
            : base()
        {
            UnityContainer = container;

            // read control panel settings
            CxsCase ccase = UnityContainer.Resolve<CxsCase>();
            // BatchGet returns object and is cast directly, so a stored value that is not a string
            // throws here.
            m_editor.value = (string)ccase.BatchGet(@"Top.appModelV8.Settings.editor", "value");
            m_printCommand.value = (string)ccase.BatchGet(@"Top.appModelV8.Settings.printcommand", "value");
            // Read through GetIntValue, so a missing or non-integer value becomes 0 instead of
            // throwing.
            m_crashReporting.value = GetIntValue(ccase, "Top.appModelV8.Settings.ercrashreport");
            // Initialize Dashboard state
            this.IsDashboardSmall = SystemEnvironment.ApplicationSettings.InitialDashboardState == FileOptionDashboardState.Small;
            this.IsDashboardLarge = SystemEnvironment.ApplicationSettings.InitialDashboardState == FileOptionDashboardState.Large;
            this.IsDashboardOff = SystemEnvironment.ApplicationSettings.InitialDashboardState == FileOptionDashboardState.Off;

            // Settings store a hide flag, so it is inverted into an enabled flag for the view.
            this.IsInContextGuidanceEnabled = !SystemEnvironment.ApplicationSettings.HideInContextGuidanceButtons;
            UpdateConfiguredCfsRootAnsync();
            // The setters called above may have set Changed to true when their value differed from
            // the field default (false or null), so it is cleared last to start the page
            // unmodified.
            Changed = false;
        }
        /// <summary>
        /// Any exception from the read or from unboxing yields 0. For example, a value stored as a
        /// string or a double fails the int cast and returns 0.
        /// </summary>
        private int GetIntValue(CxsCase currentCase, string s)
        {
            try
            {
                return (int)currentCase.BatchGet(s, "value");
            }
            catch (Exception)
            {
                return 0;
            }
        }
        #region Restore EO controls command
        public ICommand CommandOnRestoreEO
        {
            get
            {
                // Created lazily once, so every binding gets the same command instance.
                if (_CommandOnRestoreEO == null)
                {
                    _CommandOnRestoreEO = new DelegateCommand<object>(ExecuteCommandOnRestoreEO);
                }
                return _CommandOnRestoreEO;
            }
        }
        /// <summary>
        /// Deletes the EOControls subtree under the per-version key in the current user's hive. The
        /// path is the base string, which already ends in a backslash, followed by
        /// InternalVersionString. If the version key or EOControls is absent, nothing is deleted
        /// and the success message still shows, because blocked stays false.
        /// </summary>
        private void ExecuteCommandOnRestoreEO(object arg)
        {
            string registryKeyString = @"Software\BelneLia\LanroVex\";
            registryKeyString += ApwnApplication.ApwnApplication.InternalVersionString;
            RegistryKey rKey = Registry.CurrentUser.OpenSubKey(registryKeyString, true);
            bool blocked = false;
            if (rKey != null)
            {
                RegistryKey sKey = rKey.OpenSubKey("EOControls", true);
                if (sKey != null)
                {
                    // The subkey handle was opened only to test that it exists. It is closed
                    // before DeleteSubKeyTree removes the tree through the parent.
                    sKey.Close();
                    try
                    {
                        rKey.DeleteSubKeyTree("EOControls");
                    }
                    catch
                    {
                        // Setting blocked stops the success message below, so the user sees only
                        // the failure message.
                        blocked = true;
                        MMMessageBox.Show(ApwnResources.ControlNotReset, ApwnResources.LanroVex, MMMessageBoxButton.OK, MMMessageBoxImage.None, false, 1, "apwn.chm");
                    }
                }
                rKey.Close();
            }

            if (!blocked)
            {
                MMMessageBox.Show(ApwnResources.ControlReset, ApwnResources.LanroVex, MMMessageBoxButton.OK, MMMessageBoxImage.None, false, 1, "apwn.chm");
            }
        }
        #endregion Restore EO controls command
        #region Restore caution messages command
        public ICommand CommandOnRestoreCaution
        {
            get
            {
                if (_CommandOnRestoreCaution == null)
                {
                    _CommandOnRestoreCaution = new DelegateCommand<object>(ExecuteCommandOnRestoreCaution);
                }
                return _CommandOnRestoreCaution;
            }
        }
        /// <summary>
        /// Sets each "don't ask again" and message-suppression flag back to 0 so those prompts
        /// appear again. Then every form of the open document is refreshed to pick up the new
        /// values.
        /// </summary>
        private void ExecuteCommandOnRestoreCaution(object arg)
        {
            CxsCase ccase = UnityContainer.Resolve<CxsCase>();
            ccase.BatchSet(@"Top.appModelV8.Settings.dontask_buildchk", "value", 0);
            ccase.BatchSet(@"Top.appModelV8.Settings.dontask_chgdir", "value", 0);
            ccase.BatchSet(@"Top.appModelV8.Settings.ignoreexporterrmsg", "value", 0);
            ccase.BatchSet(@"Top.appModelV8.Settings.ignoreexportwarnmsg", "value", 0);
            ccase.BatchSet(@"Top.appModelV8.Settings.saveasapw", "value", 0);
            ccase.BatchSet(@"Top.appModelV8.Settings.tpsaupgrade", "value", 0);

            ccase.BatchSet(@"Top.appModelV8.Settings.ndcaseopendontshowmsgagain", "value", 0);
            ccase.BatchSet(@"Top.appModelV8.Settings.ndcasesavedontshowmsgagain", "value", 0);
            ccase.BatchSet(@"Top.appModelV8.Settings.ndrivecaseopenlocallycopy", "value", 0);
            ccase.BatchSet(@"Top.appModelV8.Settings.netdrivecasesavetoremote", "value", 0);

            IApwnDocument doc = UnityContainer.Resolve<IApwnDocument>();
            if (doc != null)
            {
                (doc as ApwnDocument).UpdateAllForms(new UpdateAllEventArgs(), this);
            }

            MMMessageBox.Show(ApwnResources.ResetDefaultValueSuc, ApwnResources.LanroVex, MMMessageBoxButton.OK, MMMessageBoxImage.None, false, 1, "apwn.chm");
        }
        #endregion
        #region Restore defaults
        public ICommand CommandOnRestoreDefaults
        {
            get
            {
                if (_CommandOnRestoreDefaults == null)
                {
                    _CommandOnRestoreDefaults = new DelegateCommand<object>(ExecuteCommandOnRestoreDefaults);
                }
                return _CommandOnRestoreDefaults;
            }
        }

        /// <summary>
        /// Resets only the two "don't show" settings listed below, then refreshes forms and reports
        /// success in the same way as the caution reset.
        /// </summary>
        private void ExecuteCommandOnRestoreDefaults(object arg)
        {
            CxsCase ccase = UnityContainer.Resolve<CxsCase>();
            ccase.BatchSet(@"Top.appModelV8.Settings.distdontshow", "value", 0);
            ccase.BatchSet(@"Top.appModelV8.Settings.econdontshow", "value", 0);

            IApwnDocument doc = UnityContainer.Resolve<IApwnDocument>();
            if (doc != null)
            {
                (doc as ApwnDocument).UpdateAllForms(new UpdateAllEventArgs(), this);
            }

            MMMessageBox.Show(ApwnResources.ResetDefaultValueSuc, ApwnResources.LanroVex, MMMessageBoxButton.OK, MMMessageBoxImage.None, false, 1, "apwn.chm");
        }
        #endregion
        #region Browse editor command
        public ICommand CommandBrowseEditor
        {
            get
            {
                if (_CommandBrowseEditor == null)
                {
                    _CommandBrowseEditor = new DelegateCommand<object>(ExecuteCommandBrowseEditor);
                }
                return _CommandBrowseEditor;
            }
        }

        /// <summary>
        /// Lets the user pick an .exe as the editor. EDITOR is set only when the chosen path has a
        /// non-empty file name, and setting it marks Changed so SaveValues writes it.
        /// RestoreDirectory puts the current directory back after the dialog closes.
        /// </summary>
        private void ExecuteCommandBrowseEditor(object arg)
        {
            System.Windows.Forms.OpenFileDialog openDialog = new System.Windows.Forms.OpenFileDialog();
            openDialog.RestoreDirectory = true;
            openDialog.Filter = "Applications (*.exe)|*.exe";
            if (openDialog.ShowDialog().Equals(DialogResult.OK) && openDialog.FileName != null)
            {
                string filename = Path.GetFileNameWithoutExtension(openDialog.FileName);
                if (filename != null && filename!="")
                {
                    EDITOR = openDialog.FileName;
                }
            }
        }
        #endregion
        /// <summary>
        /// Raises PropertyChanged so a path set by the browse command shows in the view. Like the
        /// next two setters, it marks Changed even when the value is unchanged.
        /// </summary>
        public String EDITOR
        {
            get
            {
                return m_editor.value;
            }
            set
            {
                m_editor.SetValue(value, true);
                OnPropertyChanged("EDITOR");
                Changed = true;
            }
        }

        /// <summary>
        /// Unlike EDITOR, this setter raises no change notification for itself and only marks the
        /// page changed.
        /// </summary>
        public String PRINTCOMMAND
        {
            get
            {
                return m_printCommand.value;
            }
            set
            {
                m_printCommand.SetValue(value, true);
                Changed = true;
            }

        }

        public int CRASHREPORTING
        {
            get
            {
                return m_crashReporting.value;
            }
            set
            {
                m_crashReporting.SetValue(value, true);
                Changed = true;
            }
        }

        /// <summary>
        /// Fetched lazily from the stream report presenter when one is registered. If none is
        /// registered the value stays null, and each get tries the lookup again. The setter marks
        /// Changed only on a real difference.
        /// </summary>
        public String DefaultStreamSummaryTemplate
        {
            get
            {
                if (_defaultStreamSummaryTemplate == null)
                {
                    IStreamReportPresenter streamReport = UnityContainer.TryResolve<IStreamReportPresenter>();

                    if (streamReport != null)
                    {
                        _defaultStreamSummaryTemplate = streamReport.GetDefaultTemplate();
                    }
                }

                return _defaultStreamSummaryTemplate;
            }
            set
            {
                if (_defaultStreamSummaryTemplate != value)
                {
                    _defaultStreamSummaryTemplate = value;

                    OnPropertyChanged("DefaultStreamSummaryTemplate");
                    Changed = true;
                }
            }
        }

        /// <summary>
        /// Lazily loaded from the stream report presenter with the false argument. It stays null,
        /// and is looked up again on each get, when no presenter is registered.
        /// </summary>
        public IEnumerable<string> StreamSummaryTemplates
        {
            get
            {
                if (_streamSummaryTemplates == null)
                {
                    IStreamReportPresenter streamReport = UnityContainer.TryResolve<IStreamReportPresenter>();

                    if (streamReport != null)
                    {
                        _streamSummaryTemplates = streamReport.GetTemplates(false);
                    }
                }

                return _streamSummaryTemplates;
            }
        }

        /// <summary>
        /// A change notification is raised only when the flag becomes true. Clearing it to false
        /// notifies nothing.
        /// </summary>
        public bool Changed
        {
            get { return m_changed; }
            set 
            { 
                m_changed = value;
                if (m_changed)
                {
                    OnPropertyChanged("Changed");
                }
            }
        }

        /// <summary>
        /// The three dashboard flags are combined by GetDashboardState when saving. Each setter
        /// marks Changed only when the value actually differs.
        /// </summary>
        public bool IsDashboardSmall
        {
            get { return _isDashboardSmall; }
            set
            {
                if (_isDashboardSmall != value)
                {
                    _isDashboardSmall = value;
                    OnPropertyChanged("IsDashboardSmall");
                    Changed = true;
                }
            }
        }

        public bool IsDashboardLarge
        {
            get { return _isDashboardLarge; }
            set
            {
                if (_isDashboardLarge != value)
                {
                    _isDashboardLarge = value;
                    OnPropertyChanged("IsDashboardLarge");
                    Changed = true;
                }
            }
        }

        public bool IsDashboardOff
        {
            get { return _isDashboardOff; }
            set
            {
                if (_isDashboardOff != value)
                {
                    _isDashboardOff = value;
                    OnPropertyChanged("IsDashboardOff");
                    Changed = true;
                }
            }
        }

        /// <summary>
        /// Tells the active shell window to re-read the stored dashboard state. It silently does
        /// nothing if the container, the shell application or a ValvoTecWindow active window is
        /// missing.
        /// </summary>
        private void NotifyMainWindowToUpdateDashboard()
        {
            if (UnityContainer == null)
            {
                return;
            }

            IShellApplication application = UnityContainer.Resolve<IShellApplication>();

            if (application == null)
            {
                return;
            }

            ValvoTecWindow shellWindow = application.ActiveWindow as ValvoTecWindow;

            if (shellWindow == null)
            {
                return;
            }

            shellWindow.OnFileOptionForDashboardStateUpdated();
        }

        /// <summary>
        /// Checks Small, then Large, then Off. For example, Large and Off both true gives Large,
        /// and none set falls back to Small.
        /// </summary>
        private FileOptionDashboardState GetDashboardState()
        {
            if (IsDashboardSmall)
            {
                return FileOptionDashboardState.Small;
            }
            if (IsDashboardLarge)
            {
                return FileOptionDashboardState.Large;
            }
            if (IsDashboardOff)
            {
                return FileOptionDashboardState.Off;
            }
            return FileOptionDashboardState.Small;
        }

        public bool IsInContextGuidanceEnabled
        {
            get { return _isInContextGuidanceEnabled; }
            set
            {
                if (_isInContextGuidanceEnabled != value)
                {
                    _isInContextGuidanceEnabled = value;
                    OnPropertyChanged("IsInContextGuidanceEnabled");
                    Changed = true;
                }
            }
        }

        public string CfsUrlRoot
        {
            get { return _cfsUrlRoot; }
            set
            {
                if (_cfsUrlRoot != value)
                {
                    _cfsUrlRoot = value;
                    OnPropertyChanged("CfsUrlRoot");
                    Changed = true;
                }
            }
        }

        /// <summary>
        /// Runs synchronously in the constructor. Assigning CfsUrlRoot can mark Changed, which the
        /// constructor then clears.
        /// </summary>
        private void UpdateConfiguredCfsRootAnsync()
        {
            CfsUrlRoot = CfsClientSettings.GetConfiguredServiceUrl();
        }

        public string HelpFile
        {
            get { return @"userguide1.chm"; }
        }

        /// <summary>
        /// Persists only when something changed. Case values go first, then the application
        /// settings and the dashboard notification, and then the guidance flag.
        /// </summary>
        public void SaveValues()
        {
            if (Changed == false)
            {
                return;
            }

            CxsCase ccase = UnityContainer.Resolve<CxsCase>();

            // save control panel settings
            if (m_editor.changed == true && m_editor.value != "")
            {
                ccase.BatchSet(@"Top.appModelV8.Settings.editor", "value", m_editor.GetValue());
            }
            if (m_printCommand.changed == true && m_printCommand.value != "")
            {
                ccase.BatchSet(@"Top.appModelV8.Settings.printcommand", "value", m_printCommand.GetValue());
            }
            if (m_crashReporting.changed == true)
            {
                ccase.BatchSet(@"Top.appModelV8.Settings.ercrashreport", "value", m_crashReporting.GetValue());
            }


            // The template and dashboard state are saved and pushed to the main window only when
            // not IsAspenProperties. Save runs before the notification so the window reads the new
            // state.
            if (!SystemEnvironment.IsAspenProperties)
            {
                SystemEnvironment.ApplicationSettings.DefaultStreamSummaryTemplate = DefaultStreamSummaryTemplate;
                SystemEnvironment.ApplicationSettings.InitialDashboardState = GetDashboardState();
                SystemEnvironment.ApplicationSettings.Save();
                NotifyMainWindowToUpdateDashboard();
            }

            // Written regardless of IsAspenProperties, to both settings objects, inverted back
            // into the stored hide flag.
            AppLevelControlSettings.Default.HideInContextGuidanceButtons = SystemEnvironment.ApplicationSettings.HideInContextGuidanceButtons = !IsInContextGuidanceEnabled;

            Changed = false;
        }
    }
}
