/*
 * Backs an options page for file settings. The constructor reads each setting into an option
 * wrapper: most come from the resolved CxsCase by BatchGet on a "Top.appModelV8.Settings.*" path,
 * with profile, registry and folder fallbacks for the directories. Bound properties then edit the
 * wrappers through SetValue(value, true) and raise the page-level Changed flag, while the
 * constructor assigns .value directly. SaveValues runs only when Changed is true and writes back
 * each option whose changed flag is set. It then asks the document to refresh all forms and clears
 * Changed.
 */
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.Modules.TurboStart;
using BelneLia.LanroVex.UnmanagedWrapper;
using Microsoft.Practices.Composite.Presentation.Commands;
using Microsoft.Practices.Unity;
using Microsoft.Win32;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Resources;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;
using BelneLia.LanroVex.Modules.TormedorDialogs;
using DialogResult = System.Windows.Forms.DialogResult;
using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;
using MessageBox = System.Windows.MessageBox;
using TextBox = System.Windows.Controls.TextBox;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    public class FilesDialogViewModel : MMViewModel, optionChildViewModel
    {
        /// <summary>
        /// Page-level dirty flag behind Changed. Every property setter and the export-list edit set
        /// it to true, and the end of the constructor and of SaveValues set it back to false.
        /// </summary>
        private bool m_changed;

        /// <summary>
        /// Read from TurboStartHelper rather than the case, and SaveValues does not write it. The
        /// IsTurboStart setter reports edits through IsTurboStartOptionChanged instead.
        /// </summary>
        private IntegerOption m_isTurboStart = new IntegerOption(0);

        private IntegerOption m_alwaysCreateBackupCopy = new IntegerOption(0);

        private IntegerOption m_autosavedocument = new IntegerOption(0);

        private IntegerOption m_autosaveinterval = new IntegerOption(0);

        /// <summary>
        /// Packed value. The sign bit is the on/off switch that USECUSTOMEXPORTLIST exposes as 0 or
        /// 1, and the low 31 bits keep the rest of the stored number. ExecuteCommandOnEdit replaces
        /// that number with the dialog's CustomExportList.
        /// </summary>
        private IntegerOption m_useCustomExportList = new IntegerOption(0);

        /// <summary>
        /// Index into m_saveDocAs_oplist, loaded from defsaveasbkp and saved back to it.
        /// </summary>
        private IntegerOption m_saveDocAsIndex = new IntegerOption(-1);

        /// <summary>
        /// Three file-type labels whose wording and extensions depend on m_isLanroVex; SAVEDOCAS
        /// indexes this list.
        /// </summary>
        private Collection<string> m_saveDocAs_oplist;

        /// <summary>
        /// Radio pair with m_apwOrAprop. The constructor sets one to 1 and the other to 0, and each
        /// setter forces its partner to the complement. Only this one is persisted, as roottype.
        /// </summary>
        private IntegerOption m_bkpOrAprbkp = new IntegerOption(0);

        private IntegerOption m_apwOrAprop = new IntegerOption(0);

        private IntegerOption m_exchangerFiles = new IntegerOption(0);

        private IntegerOption m_customStreamFiles = new IntegerOption(0);

        private IntegerOption m_runSettingsFiles = new IntegerOption(0);

        private IntegerOption m_userModelFiles = new IntegerOption(0);

        private IntegerOption m_fortranFiles = new IntegerOption(0);

        private StringOption m_defaultWorkingDir = new StringOption(null);

        private StringOption m_favoriteDir = new StringOption(null);

        /// <summary>
        /// Index into m_moreStartsVals_oplist, stored as the fileopendir setting.
        /// </summary>
        private IntegerOption m_moreFilesStartsIndex = new IntegerOption(-1);

        private Collection<string> m_moreStartsVals_oplist;

        private StringOption m_tffDir = new StringOption(null);

        /// <summary>
        /// Registry subkey path built once in the constructor. SaveValues reuses it to write
        /// mmFavorites under HKCU.
        /// </summary>
        private StringOption m_strKey = new StringOption(null);

        /// <summary>
        /// Inverse of SystemEnvironment.IsAspenProperties, fixed at construction. It selects the
        /// save-as labels, the product segment of m_strKey and the filter array passed to the
        /// export-list dialog.
        /// </summary>
        private bool m_isLanroVex;

        /// <summary>
        /// Static, so each new instance overwrites the value seen by all instances; the getter is
        /// private.
        /// </summary>
        public static IApwnApplication Application { private get; set; }

        /// <summary>
        /// The TurboStart group is collapsed whenever ApplicationHelper._automation is true.
        /// </summary>
        public Visibility TurboStartGroupVisibility => ApplicationHelper._automation ? Visibility.Collapsed : Visibility.Visible;
        /// <summary>
        /// Unlike the other setters, this one ignores a write of the current value.
        /// IsTurboStartOptionChanged therefore becomes true only on a real change.
        /// </summary>
        public int IsTurboStart
        {
            get => m_isTurboStart.value;
            set
            {
                if (value != m_isTurboStart.value)
                {
                    m_isTurboStart.SetValue(value, true);
                    IsTurboStartOptionChanged = true;
                    Changed = true;
                }
            }
        }

        public bool IsTurboStartOptionChanged { get; set; }

        /// <summary>
        /// Like most setters below, this one does not compare with the current value, so rebinding
        /// the same number still sets Changed.
        /// </summary>
        public int AUTOSAVEDOCUMENT
        {
            get => m_autosavedocument.value;
            set
            {
                m_autosavedocument.SetValue(value, true);
                Changed = true;
            }
        }

        /// <summary>
        /// The constructor replaces a stored value of zero or less with 10, so the page never shows
        /// a non-positive interval from the case.
        /// </summary>
        public int AUTOSAVEINTERVAL
        {
            get => m_autosaveinterval.value;
            set
            {
                m_autosaveinterval.SetValue(value, true);
                Changed = true;
            }
        }

        public int ALWAYSCREATEBACKUPCOPY
        {
            get => m_alwaysCreateBackupCopy.value;
            set
            {
                m_alwaysCreateBackupCopy.SetValue(value, true);
                Changed = true;
            }
        }

        /// <summary>
        /// Returns 1 when the sign bit is set (the stored value is negative), otherwise 0. For
        /// example, 0x80000005 reads 1, and after writing 0 it becomes 5 and reads 0.
        /// </summary>
        public int USECUSTOMEXPORTLIST
        {
            get
            {
                if (m_useCustomExportList.value >= 0)
                {
                    return 0;
                }
                return 1;
            }
            set
            {
                if (value == 0)
                {
                    // Clears only the sign bit and keeps the low 31 bits, e.g. -2147483643 &
                    // 0x7FFFFFFF = 5.
                    m_useCustomExportList.SetValue(m_useCustomExportList.value & 2147483647, true);
                }
                else
                {
                    // Sets the sign bit and keeps the low bits, e.g. 5 | 0x80000000 = -2147483643,
                    // which the getter reads as 1.
                    m_useCustomExportList.SetValue(m_useCustomExportList.value | -2147483648, true);
                }
                OnPropertyChanged("USECUSTOMEXPORTLIST");
                Changed = true;
            }
        }

        /// <summary>
        /// Labels for the save-as choice; SAVEDOCAS is an index into this list.
        /// </summary>
        public Collection<string> SAVEDOCASVALUES => m_saveDocAs_oplist;

        public int SAVEDOCAS
        {
            get => m_saveDocAsIndex.value;
            set
            {
                m_saveDocAsIndex.SetValue(value, true);
                Changed = true;
            }
        }

        /// <summary>
        /// Writing 1 forces APWORAPROP to 0, and any other value forces it to 1. Only the partner
        /// property raises a notification here, because this property's own value came from the
        /// binding.
        /// </summary>
        public int BKPORAPRBKP
        {
            get => m_bkpOrAprbkp.value;
            set
            {
                m_bkpOrAprbkp.SetValue(value, true);
                if (value == 1)
                {
                    m_apwOrAprop.SetValue(0, true);
                }
                else
                {
                    m_apwOrAprop.SetValue(1, true);
                }
                OnPropertyChanged("APWORAPROP");
                Changed = true;
            }
        }

        /// <summary>
        /// Mirror of BKPORAPRBKP: writing 1 forces BKPORAPRBKP to 0, anything else forces it to 1.
        /// This keeps m_bkpOrAprbkp's changed state current for SaveValues, which saves only that
        /// field.
        /// </summary>
        public int APWORAPROP
        {
            get => m_apwOrAprop.value;
            set
            {
                m_apwOrAprop.SetValue(value, true);
                if (value == 1)
                {
                    m_bkpOrAprbkp.SetValue(0, true);
                }
                else
                {
                    m_bkpOrAprbkp.SetValue(1, true);
                }
                OnPropertyChanged("BKPORAPRBKP");
                Changed = true;
            }
        }

        /// <summary>
        /// This and the next four properties pass straight through to exchangerfile, streamformat,
        /// runsettingfile, usermodelfile and fortranfile, loaded in the constructor and written by
        /// SaveValues.
        /// </summary>
        public int EXCHANGERFILES
        {
            get => m_exchangerFiles.value;
            set
            {
                m_exchangerFiles.SetValue(value, true);
                Changed = true;
            }
        }

        public int CUSTOMSTREAMFILES
        {
            get => m_customStreamFiles.value;
            set
            {
                m_customStreamFiles.SetValue(value, true);
                Changed = true;
            }
        }

        public int RUNSETTINGSFILES
        {
            get => m_runSettingsFiles.value;
            set
            {
                m_runSettingsFiles.SetValue(value, true);
                Changed = true;
            }
        }

        public int USERMODELFILES
        {
            get => m_userModelFiles.value;
            set
            {
                m_userModelFiles.SetValue(value, true);
                Changed = true;
            }
        }

        public int FORTRANFILES
        {
            get => m_fortranFiles.value;
            set
            {
                m_fortranFiles.SetValue(value, true);
                Changed = true;
            }
        }

        /// <summary>
        /// Returns string.Empty for null or empty input, the trimmed path if it exists and is
        /// writable, and otherwise null after showing an error box. DEFAULTWORKINGDIR uses only
        /// whether the result is null, so clearing the field is accepted.
        /// </summary>
        public string ValidateDefaultWorkingDirectory(string strValue)
        {
            string text = null;
            string text2;
            if (string.IsNullOrEmpty(strValue))
            {
                text2 = string.Empty;
            }
            else
            {
                strValue = strValue.Trim();
                var directoryInfo = new DirectoryInfo(strValue);
                // The caption follows the running product, matching the labels chosen in the
                // constructor.
                string textMessageBoxCaption = SystemEnvironment.IsAspenProperties ? ApwnResources.AspenPropTitle : ApwnResources.LanroVex;
                string text3 = string.Empty;
                // Existence is tested first, so a missing folder gets DirectoryNotExist and never
                // reaches the write-permission check.
                if (!Directory.Exists(strValue))
                {
                    text3 = ApwnResources.DirectoryNotExist;
                }
                else if (!ApwnDocument.CheckWritePersission(directoryInfo))
                {
                    text3 = ApwnResources.DirectoryWithoutWritePermission;
                }
                if (string.IsNullOrEmpty(text3))
                {
                    text = strValue;
                }
                else
                {
                    text = null;
                    MMMessageBox.Show(text3, textMessageBoxCaption, MMMessageBoxButton.OK, MMMessageBoxImage.Hand, false, 1, "apwn.chm", -1);
                }
                text2 = text;
            }
            return text2;
        }

        /// <summary>
        /// A directory rejected by validation leaves the stored value, Changed and notifications
        /// untouched; the validator has already shown the reason.
        /// </summary>
        public string DEFAULTWORKINGDIR
        {
            get => m_defaultWorkingDir.value;
            set
            {
                if (ValidateDefaultWorkingDirectory(value) != null)
                {
                    m_defaultWorkingDir.SetValue(value, true);
                    OnPropertyChanged("DEFAULTWORKINGDIR");
                    Changed = true;
                }
            }
        }

        /// <summary>
        /// No validation here. SaveValues writes this to the registry only when running as Aspen
        /// Properties.
        /// </summary>
        public string FAVORITEDIR
        {
            get => m_favoriteDir.value;
            set
            {
                m_favoriteDir.SetValue(value, true);
                OnPropertyChanged("FAVORITEDIR");
                Changed = true;
            }
        }

        /// <summary>
        /// Fixed order: current directory, OS default behavior, default working directory.
        /// MOREFILESSTARTS stores the position.
        /// </summary>
        public Collection<string> MOREFILESSTARTSVALUES => m_moreStartsVals_oplist;

        public int MOREFILESSTARTS
        {
            get => m_moreFilesStartsIndex.value;
            set
            {
                m_moreFilesStartsIndex.SetValue(value, true);
                Changed = true;
            }
        }

        public string TFFDIR
        {
            get => m_tffDir.value;
            set
            {
                m_tffDir.SetValue(value, true);
                OnPropertyChanged("TFFDIR");
                Changed = true;
            }
        }

        /// <summary>
        /// A notification is raised only when the flag becomes or stays true; resetting it to false
        /// is silent.
        /// </summary>
        public bool Changed
        {
            get => m_changed;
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
        /// Loads every option from the case and other sources. Fields are filled by direct .value
        /// assignment, so nothing is marked changed during construction apart from the startupdir
        /// write-back below.
        /// </summary>
        public FilesDialogViewModel(IUnityContainer container)
        {
            UnityContainer = container;
            var resolve = UnityContainerExtensions.Resolve<CxsCase>(base.UnityContainer, Array.Empty<ResolverOverride>());
            Application = UnityContainerExtensions.Resolve<IApwnApplication>(container, Array.Empty<ResolverOverride>());
            _ = Application;
            m_isLanroVex = !SystemEnvironment.IsAspenProperties;
            // Example: a stored interval of 0 or -3 becomes 10 before it reaches
            // m_autosaveinterval.
            int val = (int)resolve.BatchGet("Top.appModelV8.Settings.autosaveinterval", "value");
            if (val <= 0)
            {
                val = 10;
            }
            m_autosaveinterval.value = val;
            // Only the two autosave options turn cleanAfterQueried off. SaveValues reads both
            // through GetValue() several times and resets their changed flags itself.
            m_autosaveinterval.cleanAfterQueried = false;
            m_autosavedocument.value = (int)resolve.BatchGet("Top.appModelV8.Settings.autosavedocument", "value");
            m_autosavedocument.cleanAfterQueried = false;
            m_alwaysCreateBackupCopy.value = (int)resolve.BatchGet("Top.appModelV8.Settings.alwayssavebkp", "value");
            m_useCustomExportList.value = (int)resolve.BatchGet("Top.appModelV8.Settings.userdefinedexports", "value");
            m_isTurboStart.value = TurboStartHelper.GetTurboStartSetting();
            m_saveDocAs_oplist = new Collection<string>();
            if (m_isLanroVex)
            {
                m_saveDocAs_oplist.Add(ApwnResources.FileType_LanroVex_Document + " (*.apw)");
                m_saveDocAs_oplist.Add(ApwnResources.FileType_LanroVex_Backup_File + " (*.bkp)");
                m_saveDocAs_oplist.Add(ApwnResources.FileType_Compound_File + " (*.apwz)");
            }
            else
            {
                m_saveDocAs_oplist.Add(ApwnResources.FileType_Aspen_Properties_Document + " (*.aprop)");
                m_saveDocAs_oplist.Add(ApwnResources.FileType_Aspen_Properties_Backup_File + " (*.aprbkp)");
                m_saveDocAs_oplist.Add(ApwnResources.FileType_Compound_File + " (*.apropz)");
            }
            m_saveDocAsIndex.value = (int)resolve.BatchGet("Top.appModelV8.Settings.defsaveasbkp", "value");
            // roottype 0 selects the BKPORAPRBKP choice. SaveValues applies the inverse mapping
            // when writing it back.
            if ((int)resolve.BatchGet("Top.appModelV8.Settings.roottype", "value") == 0)
            {
                m_bkpOrAprbkp.value = 1;
                m_apwOrAprop.value = 0;
            }
            else
            {
                m_bkpOrAprbkp.value = 0;
                m_apwOrAprop.value = 1;
            }
            m_exchangerFiles.value = (int)resolve.BatchGet("Top.appModelV8.Settings.exchangerfile", "value");
            m_customStreamFiles.value = (int)resolve.BatchGet("Top.appModelV8.Settings.streamformat", "value");
            m_runSettingsFiles.value = (int)resolve.BatchGet("Top.appModelV8.Settings.runsettingfile", "value");
            m_userModelFiles.value = (int)resolve.BatchGet("Top.appModelV8.Settings.usermodelfile", "value");
            m_fortranFiles.value = (int)resolve.BatchGet("Top.appModelV8.Settings.fortranfile", "value");
            // Fallback chain for the working directory: the case's startupdir, then the "mmgini"
            // profile entry startupdir, then Documents\BelneLia\<ApplicationNameWithPathVersion>.
            m_defaultWorkingDir.value = GetStringValue(resolve, "Top.appModelV8.Settings.startupdir");
            if (string.IsNullOrEmpty(m_defaultWorkingDir.value))
            {
                m_defaultWorkingDir.value = HelperFuncs.GetProfileStringValue("mmgini", "startupdir", string.Empty);
                if (string.IsNullOrEmpty(m_defaultWorkingDir.value))
                {
                    string text = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "BelneLia", SystemEnvironment.ApplicationNameWithPathVersion);
                    // A failure to create the folder is swallowed, and the computed path is still
                    // used as the default.
                    try
                    {
                        if (!Directory.Exists(text))
                        {
                            Directory.CreateDirectory(text);
                        }
                    }
                    catch (Exception)
                    {
                    }
                    m_defaultWorkingDir.value = text;
                }
                // The resolved fallback is written to the case immediately, not deferred to
                // SaveValues. This happens only when the case value was empty.
                if (!string.IsNullOrEmpty(m_defaultWorkingDir.value))
                {
                    resolve.BatchSet("Top.appModelV8.Settings.startupdir", "value", m_defaultWorkingDir.GetValue());
                }
            }
            // Registry key path: Software\BelneLia\<product>\<internal version>\mm. The product
            // part depends on whether this is LanroVex or Aspen Properties.
            m_strKey.value = "Software\\BelneLia\\";
            if (m_isLanroVex)
            {
                m_strKey.value += "LanroVex\\";
            }
            else
            {
                m_strKey.value += "Aspen Properties\\";
            }
            m_strKey.value += ApwnApplication.ApwnApplication.InternalVersionString;
            m_strKey.value += "\\mm";
            // Opened read-only under HKCU; a missing key leaves m_favoriteDir unset and moves on
            // to the next fallback.
            RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(m_strKey.value, false);
            if (registryKey != null)
            {
                m_favoriteDir.value = (string)registryKey.GetValue("mmFavorites");
                registryKey.Close();
            }
            // Favorites fallback order: HKCU mmFavorites, then the case's MMFAVORITES, then HKLM
            // mmFavorites.
            if (string.IsNullOrEmpty(m_favoriteDir.value))
            {
                m_favoriteDir.value = (string)resolve.BatchGet("Top.appModelV8.Settings.MMFAVORITES", "value");
            }
            if (string.IsNullOrEmpty(m_favoriteDir.value))
            {
                registryKey = Registry.LocalMachine.OpenSubKey(m_strKey.value, false);
                if (registryKey != null)
                {
                    // Only the machine-wide value is remembered. SaveValues compares against it
                    // and skips writing an unchanged HKLM default into HKCU.
                    useLMfavoriteDir = (string)registryKey.GetValue("mmFavorites");
                    m_favoriteDir.value = useLMfavoriteDir;
                    registryKey.Close();
                }
            }
            // GetStringValue turns a failing read into an empty string, so a missing tffdir does
            // not stop construction.
            m_tffDir.value = GetStringValue(resolve, "Top.appModelV8.Settings.tffdir");
            m_moreStartsVals_oplist = new Collection<string>();
            m_moreStartsVals_oplist.Add(ApwnResources.Currentdirectory);
            m_moreStartsVals_oplist.Add(ApwnResources.OSdefaultbehavior);
            m_moreStartsVals_oplist.Add(ApwnResources.Defaultworkingdirectory);
            // The index is used against the three-entry list just built.
            m_moreFilesStartsIndex.value = (int)resolve.BatchGet("Top.appModelV8.Settings.fileopendir", "value");
            Changed = false;
        }

        /// <summary>
        /// Returns "" if BatchGet or the cast throws. If BatchGet returns null, the cast yields
        /// null rather than "".
        /// </summary>
        private string GetStringValue(CxsCase currentCase, string s)
        {
            string text;
            try
            {
                text = (string)currentCase.BatchGet(s, "value");
            }
            catch (Exception)
            {
                text = "";
            }
            return text;
        }

        public string HelpFile => "userguide1.chm";

        /// <summary>
        /// Each command is created lazily on first access and cached in its backing field, so
        /// bindings always get the same instance.
        /// </summary>
        public ICommand CommandOnBrowseDWD
        {
            get
            {
                if (_CommandOnBrowseDWD == null)
                {
                    _CommandOnBrowseDWD = new DelegateCommand<object>(ExecuteCommandOnBrowseDWD);
                }
                return _CommandOnBrowseDWD;
            }
        }

        public ICommand CommandOnBrowseFD
        {
            get
            {
                if (_CommandOnBrowseFD == null)
                {
                    _CommandOnBrowseFD = new DelegateCommand<object>(ExecuteCommandOnBrowseFD);
                }
                return _CommandOnBrowseFD;
            }
        }

        public ICommand CommandOnBrowseTFF
        {
            get
            {
                if (_CommandOnBrowseTFF == null)
                {
                    _CommandOnBrowseTFF = new DelegateCommand<object>(ExecuteCommandOnBrowseTFF);
                }
                return _CommandOnBrowseTFF;
            }
        }

        public ICommand CommandOnEdit
        {
            get
            {
                if (_CommandOnEdit == null)
                {
                    _CommandOnEdit = new DelegateCommand<object>(ExecuteCommandOnEdit);
                }
                return _CommandOnEdit;
            }
        }

        /// <summary>
        /// Loops until the user cancels or picks a path of at most 216 characters. For example, a
        /// 217-character choice shows PathTooLong and reopens the browser. An accepted path still
        /// goes through DEFAULTWORKINGDIR validation, and a rejection there closes the dialog
        /// without retrying.
        /// </summary>
        private void ExecuteCommandOnBrowseDWD(object arg)
        {
            while (true)
            {
                var folderBrowserDialog = new FolderBrowserDialog();
                folderBrowserDialog.Description = ApwnResources.SetWorkingDirectory;
                folderBrowserDialog.SelectedPath = DEFAULTWORKINGDIR;
                if (!folderBrowserDialog.ShowDialog().Equals(DialogResult.OK))
                {
                    return;
                }
                if (folderBrowserDialog.SelectedPath.Length <= 216)
                {
                    DEFAULTWORKINGDIR = folderBrowserDialog.SelectedPath;
                    return;
                }
                MMMessageBox.Show(ApwnResources.PathTooLong, SystemEnvironment.ApplicationName, MMMessageBoxButton.OK, MMMessageBoxImage.Hand, false, 1, "apwn.chm", -1);
            }
        }

        /// <summary>
        /// No length or existence check is applied to the favorites folder.
        /// </summary>
        private void ExecuteCommandOnBrowseFD(object arg)
        {
            var folderBrowserDialog = new FolderBrowserDialog
            {
                Description = ApwnResources.SetFavoriteWorkingDirectory,
                SelectedPath = FAVORITEDIR
            };
            if (folderBrowserDialog.ShowDialog().Equals(DialogResult.OK))
            {
                FAVORITEDIR = folderBrowserDialog.SelectedPath;
            }
        }

        private void ExecuteCommandOnBrowseTFF(object arg)
        {
            var folderBrowserDialog = new FolderBrowserDialog
            {
                Description = ApwnResources.SetTFFFileDirectory,
                SelectedPath = TFFDIR
            };
            if (folderBrowserDialog.ShowDialog().Equals(DialogResult.OK))
            {
                TFFDIR = folderBrowserDialog.SelectedPath;
            }
        }

        /// <summary>
        /// Hands the current packed value to the dialog. On OK, the returned list value is stored
        /// and the sign bit is forced on, so USECUSTOMEXPORTLIST then reads 1.
        /// </summary>
        private void ExecuteCommandOnEdit(object arg)
        {
            var userDefinedExportListDialog = new UserDefinedExportListDialog(FileFilterArray.BuildFileFilterArray(m_isLanroVex), m_useCustomExportList.value);
            if (userDefinedExportListDialog.ShowDialog() == true)
            {
                m_useCustomExportList.value = userDefinedExportListDialog.CustomExportList;
                m_useCustomExportList.SetValue(m_useCustomExportList.value | -2147483648, true);
                Changed = true;
            }
        }

        /// <summary>
        /// Writes back only options whose changed flag is set, and does nothing at all while
        /// Changed is false.
        /// </summary>
        public void SaveValues()
        {
            if (!Changed)
            {
                return;
            }
            var resolve = UnityContainerExtensions.Resolve<CxsCase>(base.UnityContainer, Array.Empty<ResolverOverride>());
            if (m_autosavedocument.changed)
            {
                resolve.BatchSet("Top.appModelV8.Settings.autosavedocument", "value", m_autosavedocument.GetValue());
            }
            if (m_autosaveinterval.changed)
            {
                resolve.BatchSet("Top.appModelV8.Settings.autosaveinterval", "value", m_autosaveinterval.GetValue());
            }
            // If either autosave option changed, both current values go to the live ApwnDocument.
            // Then both flags are cleared here.
            if (m_autosavedocument.changed || m_autosaveinterval.changed)
            {
                var apwnDocument = UnityContainerExtensions.Resolve<IApwnDocument>(base.UnityContainer, Array.Empty<ResolverOverride>()) as ApwnDocument;
                if (apwnDocument != null)
                {
                    apwnDocument.updateAutoSave(m_autosavedocument.GetValue(), m_autosaveinterval.GetValue());
                }
                m_autosaveinterval.changed = false;
                m_autosavedocument.changed = false;
            }
            if (m_alwaysCreateBackupCopy.changed)
            {
                resolve.BatchSet("Top.appModelV8.Settings.alwayssavebkp", "value", m_alwaysCreateBackupCopy.GetValue());
            }
            if (m_useCustomExportList.changed)
            {
                resolve.BatchSet("Top.appModelV8.Settings.userdefinedexports", "value", m_useCustomExportList.GetValue());
            }
            if (m_saveDocAsIndex.changed)
            {
                resolve.BatchSet("Top.appModelV8.Settings.defsaveasbkp", "value", m_saveDocAsIndex.GetValue());
            }
            // Inverse of the constructor's mapping: BKPORAPRBKP 1 saves roottype 0, and
            // BKPORAPRBKP 0 saves roottype 1.
            if (m_bkpOrAprbkp.changed)
            {
                int value = 0;
                if (m_bkpOrAprbkp.value == 0)
                {
                    value = 1;
                }
                resolve.BatchSet("Top.appModelV8.Settings.roottype", "value", value);
            }
            if (m_exchangerFiles.changed)
            {
                resolve.BatchSet("Top.appModelV8.Settings.exchangerfile", "value", m_exchangerFiles.GetValue());
            }
            if (m_customStreamFiles.changed)
            {
                resolve.BatchSet("Top.appModelV8.Settings.streamformat", "value", m_customStreamFiles.GetValue());
            }
            if (m_runSettingsFiles.changed)
            {
                resolve.BatchSet("Top.appModelV8.Settings.runsettingfile", "value", m_runSettingsFiles.GetValue());
            }
            if (m_userModelFiles.changed)
            {
                resolve.BatchSet("Top.appModelV8.Settings.usermodelfile", "value", m_userModelFiles.GetValue());
            }
            if (m_fortranFiles.changed)
            {
                resolve.BatchSet("Top.appModelV8.Settings.fortranfile", "value", m_fortranFiles.GetValue());
            }
            if (m_defaultWorkingDir.changed)
            {
                resolve.BatchSet("Top.appModelV8.Settings.startupdir", "value", m_defaultWorkingDir.GetValue());
            }
            // Favorites are written only under Aspen Properties, only when edited, and only when
            // different from the HKLM value. The HKCU key is opened writable; if it is absent
            // nothing is written, but the flag is still cleared.
            if (SystemEnvironment.IsAspenProperties && m_favoriteDir.changed && !m_favoriteDir.value.Equals(useLMfavoriteDir))
            {
                var registryKey = Registry.CurrentUser.OpenSubKey(m_strKey.GetValue(), true);
                if (registryKey != null)
                {
                    registryKey.SetValue("mmFavorites", m_favoriteDir.value, RegistryValueKind.String);
                    registryKey.Close();
                }
                m_favoriteDir.changed = false;
            }
            // A null TFF directory is never written to the case.
            if (m_tffDir.changed && m_tffDir.value != null)
            {
                resolve.BatchSet("Top.appModelV8.Settings.tffdir", "value", m_tffDir.GetValue());
            }
            if (m_moreFilesStartsIndex.changed)
            {
                resolve.BatchSet("Top.appModelV8.Settings.fileopendir", "value", m_moreFilesStartsIndex.GetValue());
            }
            // Runs after all writes so that open forms refresh against the saved settings, with
            // this view model as sender.
            var apwnDocument2 = UnityContainerExtensions.Resolve<IApwnDocument>(base.UnityContainer, Array.Empty<ResolverOverride>());
            if (apwnDocument2 != null)
            {
                (apwnDocument2 as ApwnDocument).UpdateAllForms(new BelneLia.LanroVex.MMControls.CompositeEvents.UpdateAllEventArgs(), this);
            }
            // Resetting through the property raises no notification, since the setter notifies
            // only for true.
            Changed = false;
        }

        /// <summary>
        /// HKLM mmFavorites value captured by the constructor. It stays null when HKCU or the case
        /// supplied a value or the HKLM key is missing.
        /// </summary>
        private string useLMfavoriteDir;

        /// <summary>
        /// Backing fields for the lazily created browse and edit commands.
        /// </summary>
        private DelegateCommand<object> _CommandOnBrowseDWD;

        private DelegateCommand<object> _CommandOnBrowseFD;

        private DelegateCommand<object> _CommandOnBrowseTFF;

        private DelegateCommand<object> _CommandOnEdit;
    }
}
