/*
 * Loads simulation run settings from the CxsCase held in the Unity container, exposes them as
 * bindable properties for a settings dialog, and writes back only the edited ones when SaveValues
 * is called. The constructor reads every setting once into IntegerOption or StringOption holders.
 * Each property setter stores the new value and raises the shared Changed flag, which SaveValues
 * checks before touching the case. Two settings are shown inverted from how they are stored, and
 * run type is shown as a list index but stored as the option text. Two commands open a file
 * browser for the economic template and a time stamp editor, and both feed their results back
 * through the same property setters.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Windows.Input;
using BelneLia.AspenCxs;
using Microsoft.Practices.Unity;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.MMControls;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Commands;
using System.Windows.Forms;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.WpfSimdll;
using BelneLia.LanroVex.Modules.TormedorDialogs;
using Microsoft.Win32;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// Settings page view model; each option field mirrors one Top.appModelV8.Settings entry, and
    /// SaveValues writes each edited field back to its own entry in that same namespace.
    /// </summary>
    public class SimulationDialogViewModel : MMViewModel, optionChildViewModel
    {
        bool m_changed = false;
        Collection<string> m_runTypes_oplist;

        IntegerOption m_expressRun = new IntegerOption(0);
        IntegerOption m_interactiveLoad = new IntegerOption(0);
        IntegerOption m_animation = new IntegerOption(0);
        IntegerOption m_editInput = new IntegerOption(0);
        /// <summary>
        /// Starts at -1 so a stored run type that matches no entry in the option list leaves no
        /// selection.
        /// </summary>
        IntegerOption m_runTypeIndex = new IntegerOption(-1);
        StringOption m_economicTemplate = new StringOption(null);
        IntegerOption m_runOnlyComplete = new IntegerOption(0);
        IntegerOption m_checkFortran = new IntegerOption(0);
        IntegerOption m_checkAutoEvaluate = new IntegerOption(0);
        IntegerOption m_accountingRequred = new IntegerOption(0);
        /// <summary>
        /// Held as an integer but exposed to the view as text through EO_OOMFTIMEOUT.
        /// </summary>
        IntegerOption m_EO_OOMFTimeOut = new IntegerOption(0);
        IntegerOption m_includeDynamics = new IntegerOption(0);
        StringOption m_timeStamp = new StringOption(null);
        IntegerOption m_timeStampAutoUpdate = new IntegerOption(0);
        IntegerOption m_adinstalled = new IntegerOption(0);
        /// <summary>
        /// Value of auto_evaluate as last loaded or saved; SaveValues compares against it instead
        /// of the option's changed flag.
        /// </summary>
        int _oldAutoEvaluate;

        string REG_APSEN_ICARUS_PRODUCTS = @"SOFTWARE\BelneLia\Aspen Icarus Products\";
        string ASPEN_ICARUS_IPE = @"IPE";

        public SimulationDialogViewModel(IUnityContainer container)
            : base()
        {
            this.UnityContainer = container;
            CxsCase cxsCase = UnityContainer.Resolve<CxsCase>();
            m_expressRun.value = (int)cxsCase.BatchGet("Top.appModelV8.Settings.pseudobatch", "value");
            m_interactiveLoad.value = (int)cxsCase.BatchGet("Top.appModelV8.Settings.partial", "value");
            m_animation.value = (int)cxsCase.BatchGet("Top.appModelV8.Settings.animation", "value");
            m_editInput.value = (int)cxsCase.BatchGet("Top.appModelV8.Settings.editinput", "value");
            m_economicTemplate.value = CxsConverter.ValueToString(cxsCase.BatchGet("Top.appModelV8.Settings.econtemplate", "value"));
            m_runOnlyComplete.value = (int)cxsCase.BatchGet("Top.appModelV8.Settings.runanyway", "value");
            // The case stores the opposite sense, so 1 becomes 0 and 0 becomes 1 here; SaveValues
            // flips it back before writing, e.g. runanyway 1 shows RUNONLYCOMPLETE 0, and ticking
            // it saves runanyway 0.
            m_runOnlyComplete.value = m_runOnlyComplete.value == 1 ? 0 : 1;
            m_checkFortran.value = (int)cxsCase.BatchGet("Top.appModelV8.Settings.ftn_check", "value");
            // Read through the converter with a 0 fallback, so a missing auto_evaluate value loads
            // as 0 rather than going through a direct int cast.
            m_checkAutoEvaluate.value = CxsConverter.ValueToInt32(cxsCase.BatchGet("Top.appModelV8.Settings.auto_evaluate", "value")) ?? 0;
            m_accountingRequred.value = (int)cxsCase.BatchGet("Top.appModelV8.Settings.account-info", "value");
            m_EO_OOMFTimeOut.value = (int)cxsCase.BatchGet("Top.appModelV8.Settings.timeout", "value");
            // Comes from the application, not the case, and SaveValues only writes dynaplusenabled
            // when this is 1.
            m_adinstalled.value = ApwnApplication.ApwnApplication.DynamicsInstalled;
            m_includeDynamics.value = (int)cxsCase.BatchGet("Top.appModelV8.Settings.dynaplusenabled", "value");
            m_timeStamp.value = CxsConverter.ValueToString(cxsCase.BatchGet("Top.appModelV8.Settings.timestamp", "value"));
            m_timeStampAutoUpdate.value = (int)cxsCase.BatchGet("Top.appModelV8.Settings.timestampastext", "value");
            // Inverted the same way as runanyway, and flipped back on save.
            m_timeStampAutoUpdate.value = m_timeStampAutoUpdate.value == 1 ? 0 : 1;

            m_runTypes_oplist = CxsConverter.ValueToStringCollection(cxsCase.BatchGet("Top.appModelV8.Settings.runtype", "option_list"));
            string option = CxsConverter.ValueToString(cxsCase.BatchGet("Top.appModelV8.Settings.runtype", "value"));
            // Finds the stored run type in the option list ignoring case, e.g. stored "dynamic"
            // matches list entry "Dynamic"; the first match wins and the loop stops there.
            for (int i = 0; i < m_runTypes_oplist.Count; i++)
            {
                if (m_runTypes_oplist[i].ToUpper().Equals(option.ToUpper()))
                {
                    m_runTypeIndex.value = i;
                    break;
                }
            }

            _oldAutoEvaluate = m_checkAutoEvaluate.value;
            // Clears any flag the loads may have left; assigning false raises no change
            // notification.
            Changed = false;
        }
        public Collection<string> RUNTYPEVALUES
        {
            get
            {
                return m_runTypes_oplist;
            }
        }

        public int EXPRESSRUN
        {
            get { return m_expressRun.value; }
            set
            {
                m_expressRun.SetValue(value ,true);
                // The animation control's enabled state depends on express run, so the view must
                // re-read AnimationEnabled whenever this changes.
                OnPropertyChanged("AnimationEnabled");
                Changed = true;
            }
        }

        public int INTERACTIVELOAD
        {
            get { return m_interactiveLoad.value; }
            set
            {
                m_interactiveLoad.SetValue(value ,true);
                Changed = true;
            }
        }
        public int ANIMATION
        {
            get { return m_animation.value; }
            set
            {
                m_animation.SetValue(value ,true);
                Changed = true;
            }
        }
        public bool AnimationEnabled
        {
            get
            {
                // Animation can be edited only while express run is off (any value other than 1).
                return !(m_expressRun.value == 1);
            }
        }
        public int EDITINPUT
        {
            get { return m_editInput.value; }
            set
            {
                m_editInput.SetValue(value ,true);
                Changed = true;
            }
        }
        public int RUNONLYCOMPLETE
        {
            get { return m_runOnlyComplete.value; }
            set
            {
                m_runOnlyComplete.SetValue(value ,true);
                Changed = true;
            }
        }
        public int CHECKFORTRAN
        {
            get { return m_checkFortran.value; }
            set
            {
                m_checkFortran.SetValue(value ,true);
                Changed = true;
            }
        }
        public int CHECKAUTOEVALUATE
        {
            get { return m_checkAutoEvaluate.value; }
            set
            {
                m_checkAutoEvaluate.SetValue(value, true);
                Changed = true;
            }
        }
        public int ACCOUNTINGREQUIRED
        {
            get { return m_accountingRequred.value; }
            set
            {
                m_accountingRequred.SetValue(value ,true);
                Changed = true;
            }
        }

        public string EO_OOMFTIMEOUT
        {
            get { return m_EO_OOMFTimeOut.value.ToString(); }
            // A null value from the view stores 1000; other text goes through Convert.ToInt32,
            // which throws on non-numeric text, so the option and Changed are then left as they
            // were.
            set
            {
                if (value == null)
                {
                    m_EO_OOMFTimeOut.SetValue(1000, true);
                }
                else
                {
                    m_EO_OOMFTimeOut.SetValue(Convert.ToInt32(value), true);
                }
                Changed = true;
            }
        }
        public int INCLUDEDYNAMICS
        {
            get { return m_includeDynamics.value; }
            set
            {
                m_includeDynamics.SetValue(value ,true);
                Changed = true;
            }
        }
        public int TIMESTAMPAUTOUPDATE
        {
            get { return m_timeStampAutoUpdate.value; }
            set
            {
                m_timeStampAutoUpdate.SetValue(value ,true);
                Changed = true;
            }
        }
        public int RUNTYPE
        {
            get { return m_runTypeIndex.value; }
            set
            {
                m_runTypeIndex.SetValue(value,true);
                Changed = true;
            }
        }

        public string ECONOMICTEMPLATE
        {
            get { return m_economicTemplate.value; }
            set
            {
                m_economicTemplate.SetValue(value,true);
                OnPropertyChanged("ECONOMICTEMPLATE");
                Changed = true;
            }
        }

        public string TIMESTAMP
        {
            get { return m_timeStamp.value; }
            set
            {
                m_timeStamp.SetValue(value,true);
                OnPropertyChanged("TIMESTAMP");
                Changed = true;
            }
        }

        public int DynamicsInstalled
        {
            get { return m_adinstalled.value; }
            // Setting this does not mark the page changed.
            set { m_adinstalled.SetValue(value, true); }
        }

        public bool Changed
        {
            get { return m_changed; }
            set
            {
                // Only a change to true is announced; resetting to false after a save updates the
                // field silently.
                m_changed = value;
                if (m_changed)
                {
                    OnPropertyChanged("Changed");
                }
            }
        }

        public string HelpFile
        {
            get { return "userguide1.chm"; }
        }

        ICommand _commandOnBrowseEconTemplate;
        public ICommand CommandOnBrowseEconTemplate
        {
            get
            {
                if (this._commandOnBrowseEconTemplate == null)
                {
                    this._commandOnBrowseEconTemplate = new DelegateCommand<object>(this.ExecuteCommandOnBrowseEconTemplate);
                }
                return this._commandOnBrowseEconTemplate;
            }
        }

        /// <summary>
        /// Returns the subkey name under the current user's product key with the largest numeric
        /// value, e.g. subkeys "10.0", "12.1" and "Tools" give "12.1"; names that do not parse as
        /// invariant-culture numbers are logged and skipped. Returns null when the key is missing
        /// or no name parses to a value above 0.
        /// </summary>
        private string GetIcarusCurrentVersion()
        {
            int maxVersionIndex = -1;
            string keyname = @"Software\BelneLia\Aspen Icarus Products";
            RegistryKey regkey = Registry.CurrentUser.OpenSubKey(keyname);
            if (regkey != null)
            {
                string[] regvalNames = regkey.GetSubKeyNames();
                if (regvalNames != null)
                {
                    double curMaxVersion = 0;
                    for (int i = 0; i < regvalNames.Length; i++)
                    {
                        try
                        {
                            double val = Convert.ToDouble(regvalNames[i], CultureInfo.InvariantCulture);
                            if (val > curMaxVersion)
                            {
                                curMaxVersion = val;
                                maxVersionIndex = i;
                            }
                        }
                        catch (Exception ex)
                        {
                            SystemEnvironment.Logger.Log(ex.Message.ToString(), Microsoft.Practices.Composite.Logging.Category.Exception, Microsoft.Practices.Composite.Logging.Priority.Medium);
                        }
                    }
                }
                regkey.Close();
                if (maxVersionIndex != -1)
                {
                    // The names array is read after Close, which is fine since it is an in-memory
                    // copy of the subkey names.
                    return regvalNames[maxVersionIndex];
                }
            }
            return null;
        }

        private void ExecuteCommandOnBrowseEconTemplate(object arg)
        {
            string InitialFolder = null; 

            string currentVersion = GetIcarusCurrentVersion();
            if(null != currentVersion)
            {
                // The machine key path joins the base key, the version, then the IPE name, a
                // space, the version again, and InstallDir, e.g. version "12.1" gives base +
                // "12.1\IPE 12.1\InstallDir".
                string keyname = REG_APSEN_ICARUS_PRODUCTS + currentVersion + "\\" + ASPEN_ICARUS_IPE + " " + currentVersion + "\\InstallDir";
                RegistryKey regkey = Registry.LocalMachine.OpenSubKey(keyname);
                if (regkey != null)
                {
                    InitialFolder = (string)regkey.GetValue("UserTemplatesDir");
                    regkey.Close();
                }
            }
            
            // When no template folder is found the user is told so, but the file dialog still
            // opens without a starting folder.
            if (InitialFolder == null)
            {
                MMMessageBox.Show(ApwnResources.BadEcon, ApwnResources.LanroVex, MMMessageBoxButton.OK, MMMessageBoxImage.Information, false, 1, "apwn.chm", -1);
            }

            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
           
            ofd.RestoreDirectory = true;
            ofd.Filter = ApwnResources.FileType_Templates + " (*.izt)|*.izt";
            
            if (!string.IsNullOrEmpty(InitialFolder))
            {
                ofd.InitialDirectory = InitialFolder;
            }

            DialogResult result = ofd.ShowDialog();            
            if (result.Equals(System.Windows.Forms.DialogResult.OK) && ofd.FileName != null)
            {
                // Only the file name without folder or extension is kept, e.g.
                // "C:\Templates\Plant.izt" becomes "Plant".
                string econFile = Path.GetFileNameWithoutExtension(ofd.FileName);                
                if (econFile != null)
                {
                    // Going through the property raises its change notification and marks the page
                    // changed, so SaveValues will write the new template.
                    ECONOMICTEMPLATE = econFile;             
                }
            }            
        }


        ICommand _commandOnTimeStamp;
        public ICommand CommandOnTimeStamp
        {
            get
            {
                if (this._commandOnTimeStamp == null)
                {
                    this._commandOnTimeStamp = new DelegateCommand<object>(this.ExecuteCommandOnTimeStamp);
                }
                return this._commandOnTimeStamp;
            }
        }

        private void ExecuteCommandOnTimeStamp(object arg)
        {
            // The dialog starts from the current time stamp, and the property is updated only when
            // it returns true; cancel or close leaves it as is.
            TimeStampDialog timestampDialog = new TimeStampDialog(TIMESTAMP);
            bool? result = timestampDialog.ShowDialog();
            if (result == true)
            {
                TIMESTAMP = timestampDialog.TimeStamp;                
            }
        }

        /// <summary>
        /// Writes each option whose changed flag is set, then refreshes all open forms and
        /// publishes the animate-flag event. Does nothing when Changed is false.
        /// </summary>
        public void SaveValues()
        {
            if (!Changed)
                return;

            CxsCase cxsCase = UnityContainer.Resolve<CxsCase>();
            if (m_expressRun.changed)
            {
                cxsCase.BatchSet("Top.appModelV8.Settings.pseudobatch", "value", m_expressRun.GetValue());
            }
            if (m_interactiveLoad.changed)
            {
                cxsCase.BatchSet("Top.appModelV8.Settings.partial", "value", m_interactiveLoad.GetValue());
            }
            if (m_animation.changed)
            {
                cxsCase.BatchSet("Top.appModelV8.Settings.animation", "value", m_animation.GetValue());
            }
            if (m_editInput.changed)
            {
                cxsCase.BatchSet("Top.appModelV8.Settings.editinput", "value", m_editInput.GetValue());
            }
            if (m_economicTemplate.changed)
            {
                cxsCase.BatchSet("Top.appModelV8.Settings.econtemplate", "value", m_economicTemplate.GetValue());
            }
            if (m_runOnlyComplete.changed)
            {
                // Reverses the inversion made in the constructor so the case keeps its own sense.
                int tempValue = m_runOnlyComplete.GetValue() == 1 ? 0 : 1;
                cxsCase.BatchSet("Top.appModelV8.Settings.runanyway", "value", tempValue);
            }
            if (m_checkFortran.changed)
            {
                cxsCase.BatchSet("Top.appModelV8.Settings.ftn_check", "value", m_checkFortran.GetValue());
            }
            // Compared by value, so toggling auto-evaluate and then back writes nothing and
            // publishes no event; when it does differ, the new value is written,
            // EconomicAutoEvaluateChangedEvent is published, and the snapshot is moved forward for
            // the next save.
            if (_oldAutoEvaluate != m_checkAutoEvaluate.value)
            {
                cxsCase.BatchSet("Top.appModelV8.Settings.auto_evaluate", "value", m_checkAutoEvaluate.GetValue());
                this.UnityContainer.Resolve<IEventAggregator>().GetEvent<EconomicAutoEvaluateChangedEvent>().Publish(EventArgs.Empty);
                _oldAutoEvaluate = m_checkAutoEvaluate.value;
            }
            if (m_accountingRequred.changed)
            {
                cxsCase.BatchSet("Top.appModelV8.Settings.account-info", "value", m_accountingRequred.GetValue());
            }
            if (m_EO_OOMFTimeOut.changed)
            {
                cxsCase.BatchSet("Top.appModelV8.Settings.timeout", "value", m_EO_OOMFTimeOut.GetValue());
            }
            // The dynamics flag is saved only when dynamics is installed, even if it was edited.
            if (DynamicsInstalled == 1 && m_includeDynamics.changed)
            {
                cxsCase.BatchSet("Top.appModelV8.Settings.dynaplusenabled", "value", m_includeDynamics.GetValue());
            }
            if (m_timeStamp.changed)
            {
                cxsCase.BatchSet("Top.appModelV8.Settings.timestamp", "value", m_timeStamp.GetValue());
            }
            if (m_timeStampAutoUpdate.changed)
            {
                int tempValue = m_timeStampAutoUpdate.GetValue() == 1 ? 0 : 1;
                cxsCase.BatchSet("Top.appModelV8.Settings.timestampastext", "value", tempValue);
            }

            // Writes the option text at the selected index, not the index itself, and only for an
            // index inside the list; a -1 selection is never saved. The flag is cleared so a later
            // save does not write it again.
            if (RUNTYPE > -1 && RUNTYPE < m_runTypes_oplist.Count && m_runTypeIndex.changed)
            {
                cxsCase.BatchSet("Top.appModelV8.Settings.runtype", "value", m_runTypes_oplist[RUNTYPE]);
                m_runTypeIndex.changed = false;
            }

            // The document is cast to the concrete ApwnDocument to reach UpdateAllForms, so open
            // forms show the new settings.
            IApwnDocument apwnDocument = UnityContainer.Resolve<IApwnDocument>();
            if (apwnDocument != null)
            {
                (apwnDocument as ApwnApplication.ApwnDocument).UpdateAllForms(new MMControls.CompositeEvents.UpdateAllEventArgs(), this);
            }

            UnityContainer.Resolve<IEventAggregator>().GetEvent<PFSUpdateAnimateFlagEvent>().Publish(new EventArgs());
            Changed = false;
        }
    }
}
