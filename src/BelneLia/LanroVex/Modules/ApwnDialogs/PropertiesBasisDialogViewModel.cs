/*
 * Backs an options page that edits the basis settings of the current case: a set of integer and
 * string options, plus two editable file lists. The constructor reads each setting from the
 * CxsCase resolved from the Unity container. The property setters store edits in the option
 * objects and set Changed. SaveValues later writes back only the options whose own changed flag is
 * set, replaces either list wholesale if it was edited, refreshes all document forms and then
 * clears Changed. The two lists are edited as local copies built on first access, so list edits
 * reach the case only when SaveValues runs.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Windows.Forms;
using System.Windows.Input;
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.AspenCxs.CxsViewModel.ViewData;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.Localization;
using Microsoft.Practices.Composite.Presentation.Commands;
using Microsoft.Practices.Unity;
using BelneLia.LanroVex.Modules.TormedorDialogs;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    public class PropertiesBasisDialogViewModel : MMViewModel, optionChildViewModel
    {
        /// <summary>
        /// Page-wide dirty flag exposed through Changed; while it is false, SaveValues returns
        /// without writing anything.
        /// </summary>
        private bool m_changed;
        /// <summary>
        /// Set only by the CollectionChanged handlers of the local list copies; it tells SaveValues
        /// which list must be rewritten into the case and is reset after that write.
        /// </summary>
        private bool pureChanged = false;
        private bool binaryChanged = false;
        /// <summary>
        /// Choices offered for the general input selection, filled once in the constructor from
        /// localized resources.
        /// </summary>
        private Collection<string> m_genInput_oplist;

        /// <summary>
        /// Declares the list variable at the purebank data path; lstpPureDataBanks__filesymnam_var
        /// reads it back through GetValue, the lazy getter copies from it and SaveValues writes
        /// into it.
        /// </summary>
        new public static readonly CxvPropertyDeclaration LstpPureDataBanks__filesymnam_var_Property = CxvPropertyDeclaration.Register("lstpPureDataBanks__filesymnam_var", typeof(PropertiesBasisDialogViewModel),
            new CxvVariableProperty { ExposeAs = CxvVariableTypeCode.List_manual, DataPath = "Top.appModelV8.Settings.purebank", AllowSort = true });
        /// <summary>
        /// Same kind of declaration for the paramdata list, read back through
        /// lstpBinaryDataBanks_filesymnam_var.
        /// </summary>
        public static readonly CxvPropertyDeclaration LstpBinaryDataBank_filesymnam_var_Property = CxvPropertyDeclaration.Register("lstpBinaryDataBanks_filesymnam_var", typeof(PropertiesBasisDialogViewModel),
            new CxvVariableProperty { ExposeAs = CxvVariableTypeCode.List_manual, DataPath = "Top.appModelV8.Settings.paramdata", AllowSort = true });

        /// <summary>
        /// Lazily built editable copies of the two case lists; they stay null until their getters
        /// first run.
        /// </summary>
        private CxvManualListData _lstpPureDataBanks_filesymnam;
        private CxvManualListData _lstpBinaryDataBanks_filesymnam;

        private DelegateCommand<object> _commandOnBrowse;
        /// <summary>
        /// Each option holds one setting; the constructor fills all of them except m_genInputIndex,
        /// either from the case or, for m_APEDInstalled, from the unmanaged check.
        /// </summary>
        IntegerOption m_regression = new IntegerOption(0);
        IntegerOption m_estimation = new IntegerOption(0);
        IntegerOption m_retrievedParameters = new IntegerOption(0);
        IntegerOption m_purgeIncomplete = new IntegerOption(0);
        IntegerOption m_askForUpdating = new IntegerOption(0);
        IntegerOption m_allowDefinition = new IntegerOption(0);
        IntegerOption m_retrieveBinary = new IntegerOption(0);
        IntegerOption m_selectDataSet = new IntegerOption(0);
        IntegerOption m_setDefaultBinary = new IntegerOption(0);
        StringOption m_propertyMethodsAssistant = new StringOption(null);
        IntegerOption m_compUsing = new IntegerOption(0);
        IntegerOption m_genInputIndex = new IntegerOption(0);
        IntegerOption m_APEDInstalled = new IntegerOption(0);

        public PropertiesBasisDialogViewModel(Microsoft.Practices.Unity.IUnityContainer container)
        {
            this.UnityContainer = container;
            CxsCase cxsCase = UnityContainer.Resolve<CxsCase>();
            // Values go straight into .value rather than through the public setters, so loading
            // does not set Changed; when the conversion yields null the option falls back to 0.
            m_regression.value = CxsConverter.ValueToInt32(cxsCase.BatchGet("Top.appModelV8.Settings.regdbank", "value")) ?? 0;
            m_estimation.value = CxsConverter.ValueToInt32(cxsCase.BatchGet("Top.appModelV8.Settings.copy_estimation", "value")) ?? 0;
            m_retrievedParameters.value = CxsConverter.ValueToInt32(cxsCase.BatchGet("Top.appModelV8.Settings.copy_retrieved", "value")) ?? 0;
            m_purgeIncomplete.value = CxsConverter.ValueToInt32(cxsCase.BatchGet("Top.appModelV8.Settings.purge_incomp_params", "value")) ?? 0;
            m_askForUpdating.value = CxsConverter.ValueToInt32(cxsCase.BatchGet("Top.Solver.AskUpdateIntParms", "value")) ?? 0;
            m_allowDefinition.value = CxsConverter.ValueToInt32(cxsCase.BatchGet("Top.appModelV8.Settings.allow_system_userprops", "value")) ?? 0;
            m_propertyMethodsAssistant.value = CxsConverter.ValueToString(cxsCase.BatchGet("Top.appModelV8.Settings.proppkgsel", "value"));
            m_retrieveBinary.value = CxsConverter.ValueToInt32(cxsCase.BatchGet("Top.appModelV8.Settings.allow_system_autoparam", "value")) ?? 0;
            m_selectDataSet.value = CxsConverter.ValueToInt32(cxsCase.BatchGet("Top.appModelV8.Settings.set_default_dataset1", "value")) ?? 0;
            m_setDefaultBinary.value = CxsConverter.ValueToInt32(cxsCase.BatchGet("Top.appModelV8.Settings.set_default_biparams", "value")) ?? 0;
            // The order of these two entries fixes the position each choice has in GENINPVALUES.
            m_genInput_oplist = new Collection<string>();
            m_genInput_oplist.Add(ApwnResources.ComponentName);
            m_genInput_oplist.Add(ApwnResources.ComponentFormula);
            m_compUsing.value = CxsConverter.ValueToInt32(cxsCase.BatchGet("Top.appModelV8.Settings.component", "value")) ?? 0;
            // Cast to int so APEDIsEnabled can expose it as an integer, like the other options.
            m_APEDInstalled.value = (int)BelneLia.LanroVex.UnmanagedWrapper.APEDInstalled.GetAPEDInstalled();
            // Ends in a clean state so a freshly loaded page does not report unsaved edits; the
            // setter raises no notification for false.
            Changed = false;
        }

        public object lstpPureDataBanks_filesymnam
        {
            get
            {
                // Built once, on first access; the copy keeps edits in the view apart from the
                // case list until SaveValues writes them back.
                if (_lstpPureDataBanks_filesymnam == null)
                {
                    CxvListVariableData propPath = lstpPureDataBanks__filesymnam_var as CxvListVariableData;

                    ObservableCollection<string> oc = new ObservableCollection<string>();
                    // A missing variable or a null value yields an empty list rather than an
                    // exception, and the prompts and options then stay null as well.
                    if (propPath != null && propPath.Value != null)
                    {
                        foreach (string str in propPath.Value)
                        {
                            oc.Add(str);
                        }
                    }
                    // Subscribed after the copy loop so the initial Adds do not mark the page as
                    // changed; for example, a 3-entry case list loads silently, and adding a
                    // fourth entry then sets both Changed and pureChanged.
                    oc.CollectionChanged += pure_value_CollectionChanged;

                    _lstpPureDataBanks_filesymnam = new CxvManualListData
                    {
                        IsEnabled = true,
                        IsReadOnly = false,
                        IsCalculated = false,
                        IsEntered = true,
                        CanReorder = true,
                        OptionPrompts = propPath == null ? null : propPath.OptionPrompts,
                        Options = propPath == null ? null : propPath.Options,
                        VariablePrompt = propPath == null ? null : propPath.VariablePrompt,
                        Value = oc,
                    };
                }

                return _lstpPureDataBanks_filesymnam;
            }
        }

        /// <summary>
        /// Any add, remove, move or replace on the pure list copy marks both the page and that list
        /// as dirty.
        /// </summary>
        void pure_value_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Changed = true;
            pureChanged = true;
        }

        public object lstpBinaryDataBanks_filesymnam
        {
            get
            {
                // Same lazy copy scheme as the pure list, but with its own handler, so SaveValues
                // can rewrite each list independently.
                if (_lstpBinaryDataBanks_filesymnam == null)
                {
                    CxvListVariableData propPath = lstpBinaryDataBanks_filesymnam_var as CxvListVariableData;

                    ObservableCollection<string> oc = new ObservableCollection<string>();
                    if (propPath != null && propPath.Value != null)
                    {
                        foreach (string str in propPath.Value)
                        {
                            oc.Add(str);
                        }
                    }
                    oc.CollectionChanged += binary_value_CollectionChanged;

                    _lstpBinaryDataBanks_filesymnam = new CxvManualListData
                    {
                        IsEnabled = true,
                        IsReadOnly = false,
                        IsCalculated = false,
                        IsEntered = true,
                        CanReorder = true,
                        OptionPrompts = propPath == null ? null : propPath.OptionPrompts,
                        Options = propPath == null ? null : propPath.Options,
                        VariablePrompt = propPath == null ? null : propPath.VariablePrompt,
                        Value = oc,
                    };
                }

                return _lstpBinaryDataBanks_filesymnam;
            }
        }

        void binary_value_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Changed = true;
            binaryChanged = true;
        }

        /// <summary>
        /// Raw case list variable read through the registered declaration; the lazy getter copies
        /// from it and SaveValues writes back into it.
        /// </summary>
        public object lstpPureDataBanks__filesymnam_var
        {
            get
            {
                return base.GetValue(LstpPureDataBanks__filesymnam_var_Property);
            }
        }

        public object lstpBinaryDataBanks_filesymnam_var
        {
            get
            {
                return base.GetValue(LstpBinaryDataBank_filesymnam_var_Property);
            }
        }

        /// <summary>
        /// Created once and then reused, so every binding gets the same command instance.
        /// </summary>
        public ICommand CommandOnBrowse
        {
            get
            {
                if (_commandOnBrowse == null)
                {
                    _commandOnBrowse = new DelegateCommand<object>(ExecuteCommandOnBrowse);
                }
                return _commandOnBrowse;
            }
        }

        void ExecuteCommandOnBrowse(object arg)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.RestoreDirectory = true;
            // Starts in the application's common directory; RestoreDirectory puts the process
            // working directory back after the dialog closes.
            string strDirectory = ApwnApplication.ApwnApplication.CommonXeq;
            dlg.InitialDirectory = strDirectory;
            dlg.Filter = ApwnResources.FileType_XML_Files + " (*.amf)|*.amf";
            if (dlg.ShowDialog().Equals(DialogResult.OK) &&
                dlg.FileName != null)
            {
                // Only the bare name is stored, so picking methods.amf stores methods; going
                // through the property raises its notification and marks the page changed.
                string fileName = Path.GetFileNameWithoutExtension(dlg.FileName);
                if (fileName != null)
                    PROPERTYMETHODSASSISTANT = fileName;
            }
        }

        #region optionChildViewModel
        /// <summary>
        /// Reports the value taken from the unmanaged check in the constructor; it is read-only and
        /// never saved.
        /// </summary>
        public int APEDIsEnabled
        {
            get { return m_APEDInstalled.value; }
        }

        /// <summary>
        /// Mirrors SELECTDATASET, which is why that setter also raises a notification for this
        /// name.
        /// </summary>
        public int SDBPIsEnabled
        {
            get { return SELECTDATASET; }
        }

        /// <summary>
        /// Notifies only when set to true, so clearing the flag on load or after a save raises
        /// nothing.
        /// </summary>
        public bool Changed
        {
            get { return m_changed; }
            set
            {
                m_changed = value;
                if (m_changed)
                    OnPropertyChanged("Changed");
            }
        }

        /// <summary>
        /// Each option setter records the value through SetValue and marks the page changed; most
        /// of them raise no property notification of their own.
        /// </summary>
        public int REGRESSION
        {
            get { return m_regression.value; }
            set
            {
                m_regression.SetValue(value, true);
                Changed = true;
            }
        }

        public int ESTIMATION
        {
            get { return m_estimation.value; }
            set
            {
                m_estimation.SetValue(value, true);
                Changed = true;
            }
        }

        public int RETRIEVEDPARAMETERS
        {
            get { return m_retrievedParameters.value; }
            set
            {
                m_retrievedParameters.SetValue(value, true);
                Changed = true;
            }
        }

        public int PURGEINCOMPLETE
        {
            get { return m_purgeIncomplete.value; }
            set
            {
                m_purgeIncomplete.SetValue(value, true);
                Changed = true;
            }
        }

        public int ASKFORUPDATING
        {
            get { return m_askForUpdating.value; }
            set
            {
                m_askForUpdating.SetValue(value, true);
                Changed = true;
            }
        }

        public int ALLOWDEFINITION
        {
            get { return m_allowDefinition.value; }
            set
            {
                m_allowDefinition.SetValue(value, true);
                Changed = true;
            }
        }

        public int RETRIEVEBINARY
        {
            get { return m_retrieveBinary.value; }
            set
            {
                m_retrieveBinary.SetValue(value, true);
                Changed = true;
            }
        }

        public int SELECTDATASET
        {
            get { return m_selectDataSet.value; }
            set
            {
                m_selectDataSet.SetValue(value, true);
                // Keeps bindings on SDBPIsEnabled in step with this value, since that getter
                // returns it.
                OnPropertyChanged("SDBPIsEnabled");
                Changed = true;
            }
        }

        public int SETDEFAULTBINARY
        {
            get { return m_setDefaultBinary.value; }
            set
            {
                m_setDefaultBinary.SetValue(value, true);
                Changed = true;
            }
        }

        public string PROPERTYMETHODSASSISTANT
        {
            get { return m_propertyMethodsAssistant.value; }
            set
            {
                m_propertyMethodsAssistant.SetValue(value, true);
                // Raised explicitly because ExecuteCommandOnBrowse sets this property from code,
                // and the view must show the new name.
                OnPropertyChanged("PROPERTYMETHODSASSISTANT");
                Changed = true;
            }
        }

        public int COMPUSING
        {
            get { return m_compUsing.value; }
            set
            {
                m_compUsing.SetValue(value, true);
                Changed = true;
            }
        }

        /// <summary>
        /// Selection index for the GENINPVALUES choices; changing it marks the page changed like
        /// the other options.
        /// </summary>
        public int GENINPSEL
        {
            get { return m_genInputIndex.value; }
            set
            {
                m_genInputIndex.SetValue(value, true);
                Changed = true;
            }
        }

        public Collection<string> GENINPVALUES
        {
            get { return m_genInput_oplist; }
        }

        public string HelpFile
        {
            get { return "userguide1.chm"; }
        }

        public void SaveValues()
        {
            CxsCase cxsCase;
            IApwnDocument doc;

            // The early return keeps an untouched page from writing anything or refreshing forms.
            if (!Changed)
                return;

            cxsCase = UnityContainer.Resolve<CxsCase>();

            // Each setting is written only when its own option reports a change, so unedited
            // settings keep whatever value the case already holds.
            if (m_regression.changed)
                cxsCase.BatchSet("Top.appModelV8.Settings.regdbank", "value", m_regression.GetValue());

            if (m_estimation.changed)
                cxsCase.BatchSet("Top.appModelV8.Settings.copy_estimation", "value", m_estimation.GetValue());

            if (m_retrievedParameters.changed)
                cxsCase.BatchSet("Top.appModelV8.Settings.copy_retrieved", "value", m_retrievedParameters.GetValue());

            if (m_purgeIncomplete.changed)
                cxsCase.BatchSet("Top.appModelV8.Settings.purge_incomp_params", "value", m_purgeIncomplete.GetValue());

            if (m_askForUpdating.changed)
                cxsCase.BatchSet("Top.Solver.AskUpdateIntParms", "value", m_askForUpdating.GetValue());

            if (m_allowDefinition.changed)
                cxsCase.BatchSet("Top.appModelV8.Settings.allow_system_userprops", "value", m_allowDefinition.GetValue());

            if (m_propertyMethodsAssistant.changed)
                cxsCase.BatchSet("Top.appModelV8.Settings.proppkgsel", "value", m_propertyMethodsAssistant.GetValue());

            if (m_retrieveBinary.changed)
                cxsCase.BatchSet("Top.appModelV8.Settings.allow_system_autoparam", "value", m_retrieveBinary.GetValue());

            if (m_selectDataSet.changed)
                cxsCase.BatchSet("Top.appModelV8.Settings.set_default_dataset1", "value", m_selectDataSet.GetValue());

            if (m_setDefaultBinary.changed)
                cxsCase.BatchSet("Top.appModelV8.Settings.set_default_biparams", "value", m_setDefaultBinary.GetValue());

            if (m_compUsing.changed)
                cxsCase.BatchSet("Top.appModelV8.Settings.component", "value", m_compUsing.GetValue());

            // The list is replaced wholesale, with BeginEdit and EndEdit bracketing the clear and
            // the re-adds; the local copy cannot be null here, because pureChanged is only set by
            // the handler attached in its getter.
            if (pureChanged)
            {
                ((CxvListVariableData)lstpPureDataBanks__filesymnam_var).BeginEdit();
                ((CxvListVariableData)lstpPureDataBanks__filesymnam_var).Value.Clear();
                foreach (string s in _lstpPureDataBanks_filesymnam.Value)
                {
                    ((CxvListVariableData)lstpPureDataBanks__filesymnam_var).Value.Add(s);
                }
                ((CxvListVariableData)lstpPureDataBanks__filesymnam_var).EndEdit();
                pureChanged = false;
            }

            // Same wholesale replacement for the binary list, guarded the same way by its own
            // flag.
            if (binaryChanged)
            {
                ((CxvListVariableData)lstpBinaryDataBanks_filesymnam_var).BeginEdit();
                ((CxvListVariableData)lstpBinaryDataBanks_filesymnam_var).Value.Clear();
                foreach (string s in _lstpBinaryDataBanks_filesymnam.Value)
                {
                    ((CxvListVariableData)lstpBinaryDataBanks_filesymnam_var).Value.Add(s);
                }
                ((CxvListVariableData)lstpBinaryDataBanks_filesymnam_var).EndEdit();
                binaryChanged = false;
            }

            // Forms across the document are refreshed after all writes so they show the new
            // settings; this page is passed as the sender.
            doc = UnityContainer.Resolve<IApwnDocument>();
            if (doc != null)
                (doc as ApwnDocument).UpdateAllForms(new MMControls.CompositeEvents.UpdateAllEventArgs(), this);

            // Cleared last, after the writes and the refresh, so a later SaveValues call with no
            // new edits returns early.
            Changed = false;
        }
        #endregion
    }
}
