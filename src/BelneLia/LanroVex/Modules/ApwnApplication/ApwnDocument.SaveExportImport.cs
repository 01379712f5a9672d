/*
 * Chooses a save-as path and file type, saves the case to its own path or quietly to a new one,
 * exports and imports case data, and provides the version-compare and compound-file-edit commands.
 * GetSaveAsFileName builds the filter, default extension and start folder from case settings, then
 * shows the older ActiveX dialog or the WinForms one; on cancel it clears SaveFlag and returns an
 * empty string. Both save paths first hand the simulation view model's control-panel config to the
 * case, then write the shell settings file, then invoke the case's save action, and delete that
 * settings file afterwards. Each import runs with SuspendRefresh set and then refreshes all forms,
 * and Import also re-derives the document's modes from the run class.
 */
namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows;
    using System.Windows.Forms;
    using System.Windows.Input;
    using System.Windows.Threading;
    using BelneLia.AspenCxs;
    using BelneLia.LanroVex.Infrastructure;
    using BelneLia.LanroVex.Infrastructure.Events;
    using BelneLia.LanroVex.Localization;
    using BelneLia.LanroVex.MMControls;
    using BelneLia.LanroVex.MMControls.CompositeEvents;
    using BelneLia.LanroVex.UnmanagedWrapper;
    using BelneLia.Visualisation.CommonShell;
    using Microsoft.Practices.Composite.Presentation.Commands;
    using Microsoft.Practices.Unity;
    using Microsoft.Win32;
    using Window = System.Windows.Window;

    /// <summary>
    /// # @summary Contains all the documents currently loaded in the application.
    /// </summary>
    public sealed partial class ApwnDocument
    {
        /// <summary>
        /// Gets the save as file name.
        /// </summary>
        /// <param name="arg">The argument.</param>
        /// <returns>File name</returns>
        private string GetSaveAsFileName(object arg)
        {
            // A string argument is taken as the chosen path and returned as is, with no dialog. A
            // null argument opens the dialog on the type matching the case's extension, and an int
            // argument opens it preselecting that key of docSaveAsTypes. An empty return means the
            // dialog was cancelled or failed.
            var strFileName = string.Empty;
            
            if (arg != null && arg is string)
            {
                strFileName = (string)arg;
            }
            else
            {
                int filterIdx = 0;
                var strDocSaveAsType = string.Empty;
                string filter = string.Empty;
                var strFileNameWithoutExt = string.Empty;
                var fileSaveDir = string.Empty;
                var addExtension = false;
                var bOverwritePrompt = false;

                // The saved default format picks the extension through the switches below (0, 1 or
                // 2, by extension). It only applies while the case has no file on disk; any other
                // value keeps the current extension.
                var defSaveAsBkp = (int)this._case.BatchGet("Top.appModelV8.Settings.defsaveasbkp", "value");
                // This is the lower-cased extension of the current case name, so "Plant.APW" gives
                // ".apw". It is the default type unless the setting above replaces it.
                string strDocSaveAsTypeNoFilter = Path.GetExtension(this.Case.CaseFileName).ToLower();

                // Maps the caller's zero-based key to the dialog's 1-based filter position and
                // extension. Keys and FilterIndex values must stay in the same order as the pairs
                // in the filter string built in each branch.
                var docSaveAsTypes = new Dictionary<int, DocSaveAsType>();

                // APW v36  can choose between different file types when saving new case files, not ones already saved.
                if (SystemEnvironment.IsAspenProperties)
                {
                    if (!Case.CaseFileExists)
                    {
                        switch (defSaveAsBkp)
                        {
                            case 0:
                                strDocSaveAsTypeNoFilter = ".aprop";
                                break;
                            case 1:
                                strDocSaveAsTypeNoFilter = ".aprbkp";
                                break;
                            case 2:
                                strDocSaveAsTypeNoFilter = ".apropz";
                                break;
                        }
                    }

                    // Filter text is made of pipe-separated description/pattern pairs and ends
                    // with "||". The ActiveX dialog gets it unchanged, and the WinForms branch
                    // strips that ending.
                    filter = ApwnResources.FileType_Compound_Files + " (*.apropz)|*.apropz|" + ApwnResources.FileType_Aspen_Properties_Documents + " (*.aprop)|*.aprop|" + ApwnResources.FileType_Aspen_Properties_Backup_Files + " (*.aprbkp)|*.aprbkp|" + ApwnResources.FileType_Templates + " (*.aprt)|*.aprt||";
                    docSaveAsTypes.Add(0, new DocSaveAsType() { FilterIndex = 1, Ext = ".apropz" });
                    docSaveAsTypes.Add(1, new DocSaveAsType() { FilterIndex = 2, Ext = ".aprop" });
                    docSaveAsTypes.Add(2, new DocSaveAsType() { FilterIndex = 3, Ext = ".aprbkp" });
                    docSaveAsTypes.Add(3, new DocSaveAsType() { FilterIndex = 4, Ext = ".aprt" });
                }
                else
                {
                    if (!Case.CaseFileExists)
                    {
                        switch (defSaveAsBkp)
                        {
                            case 0:
                                strDocSaveAsTypeNoFilter = ".apw";
                                break;
                            case 1:
                                strDocSaveAsTypeNoFilter = ".bkp";
                                break;
                            case 2:
                                strDocSaveAsTypeNoFilter = ".apwz";
                                break;
                        }
                    }

                    // Same layout as the other branch, with four pairs in the order compound,
                    // document, backup, template, which matches FilterIndex 1 to 4 below.
                    filter = ApwnResources.FileType_Compound_Files + " (*.apwz)|*.apwz|" + ApwnResources.FileType_LanroVex_Documents + " (*.apw)|*.apw|" + ApwnResources.FileType_LanroVex_Backup_Files + " (*.bkp)|*.bkp|" + ApwnResources.FileType_Templates + " (*.apt)|*.apt||";
                    docSaveAsTypes.Add(0, new DocSaveAsType() { FilterIndex = 1, Ext = ".apwz" });
                    docSaveAsTypes.Add(1, new DocSaveAsType() { FilterIndex = 2, Ext = ".apw" });
                    docSaveAsTypes.Add(2, new DocSaveAsType() { FilterIndex = 3, Ext = ".bkp" });
                    docSaveAsTypes.Add(3, new DocSaveAsType() { FilterIndex = 4, Ext = ".apt" });
                }

                if (arg == null)
                {
                    try
                    {
                        // Finds the filter position for the default extension. For an existing
                        // "plant.apw" in this branch, ".apw" matches FilterIndex 2. With no match,
                        // ToArray()[0] throws and the catch picks 3, the backup-file entry.
                        filterIdx = (from item in docSaveAsTypes
                                     where string.Compare(item.Value.Ext, strDocSaveAsTypeNoFilter, true) == 0
                                     select item.Value.FilterIndex).ToArray()[0];
                    }
                    catch (Exception)
                    {
                        filterIdx = 3;
                    }
                    
                    // With a null argument, the dialog's default extension is the case's own or
                    // settings-chosen extension, even if it fell back to filter 3.
                    strDocSaveAsType = strDocSaveAsTypeNoFilter;
                }
                else
                {
                    // The int argument is a zero-based key, so 0 gives filter 1 and the compound
                    // extension. A key outside 0–3 makes the dictionary lookup throw
                    // KeyNotFoundException.
                    filterIdx = (int)arg + 1;
                    strDocSaveAsType = docSaveAsTypes[(int)arg].Ext;
                }

                // Untitled documents keep the whole case name. Saved ones drop everything from the
                // last dot, so "run.v2.apw" becomes "run.v2", and the dialog then adds the default
                // extension to that bare name.
                if (this.IsUntitled)
                {
                    strFileNameWithoutExt = this._case.CaseFileName;
                }
                else
                {
                    strFileNameWithoutExt = this._case.CaseFileName;
                    string strCaseFileName = this._case.CaseFileName;
                    int intIndex = strCaseFileName.LastIndexOf(".");
                    if (intIndex != -1)
                    {
                        strFileNameWithoutExt = strCaseFileName.Substring(0, intIndex);
                    }
                }

                // The fileopendir setting picks the starting folder. Value 0 reuses the last
                // save-dialog folder, falling back to startupdir for untitled cases or to the case
                // file's folder otherwise. Value 1 uses the user's Documents folder, and value 2
                // uses startupdir. Any other value leaves the folder empty.
                switch (CxsConverter.ValueToInt32(this._case.BatchGet("Top.appModelV8.Settings.fileopendir", "value")))
                {
                    case 0:
                        if (string.IsNullOrEmpty(ValvoTec.ValvoTecWindow.RecentUsedSaveDialogDirectory))
                        {
                            if (this.IsUntitled)
                            {
                                fileSaveDir = CxsConverter.ValueToString(this._case.BatchGet("Top.appModelV8.Settings.startupdir", "value"));
                            }
                            else
                            {
                                fileSaveDir = Path.GetDirectoryName(this._case.CaseFullFilePath);
                            }
                        }
                        else
                        {
                            fileSaveDir = ValvoTec.ValvoTecWindow.RecentUsedSaveDialogDirectory;
                        }

                        break;
                    case 1:
                        fileSaveDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                        break;
                    case 2:
                        fileSaveDir = CxsConverter.ValueToString(this._case.BatchGet("Top.appModelV8.Settings.startupdir", "value"));
                        break;
                }

                addExtension = true;
                bOverwritePrompt = true;

                // Systems with OS major version 5 or lower (Windows XP and earlier) use the
                // ActiveX advanced file dialog, and newer ones use the WinForms SaveFileDialog.
                if (Environment.OSVersion.Version.Major <= 5)
                {
                    AxAdvancedFileDialogLib.AxAdvancedFileDialog dlg = new AxAdvancedFileDialogLib.AxAdvancedFileDialog();
                    dlg.CreateControl();
                    dlg.SetInitialDir(fileSaveDir);
                    dlg.SetChangeDir((int)FileDialogChangeDir.NoChangeDir);
                    dlg.SetFilter(filter);
                    dlg.SetFileName(strFileNameWithoutExt);
                    dlg.SetFilter(filter);
                    dlg.SetFilterIndex(filterIdx);
                    dlg.SetTitle(ApwnResources.SaveAs);
                    dlg.SetProductType(MMVersionHelper.MVGetProductCodeM());
                    dlg.SetFavoritesPath(MMPFSHelper.GetFavoritesPath());
                    dlg.SetDefaultExt(strDocSaveAsType);
                    // A non-zero result from ShowSaveFileDialog means the user confirmed. The path
                    // is read before Dispose, and on cancel it is replaced by an empty string and
                    // SaveFlag is cleared.
                    bool saveAsResult = dlg.ShowSaveFileDialog((int)FileDialogStyle.APFileSaveAs) != 0;
                    strFileName = dlg.GetPathName();
                    dlg.Dispose();
                    if (!saveAsResult)
                    {
                        SaveFlag = false;
                        strFileName = string.Empty;
                    }
                }
                else
                {
                    // The WinForms Filter must hold only complete description/pattern pairs, so
                    // the trailing "||" is removed. FilterIndex is 1-based, as in docSaveAsTypes,
                    // and OverwritePrompt asks before replacing an existing file.
                    var dlg = new System.Windows.Forms.SaveFileDialog
                    {
                        AddExtension = addExtension,
                        OverwritePrompt = bOverwritePrompt,
                        FileName = strFileNameWithoutExt,
                        DefaultExt = strDocSaveAsType,
                        Filter = filter.EndsWith("||") ? filter.Remove(filter.Length - 2) : filter,
                        FilterIndex = filterIdx,
                        InitialDirectory = fileSaveDir
                    };

                    // Runs when the user confirms a name. Each character of the chosen path is
                    // converted on its own from UTF-16 into the system default ANSI code page,
                    // with a replacement fallback that emits the marker text "INVALID".
                    dlg.FileOk += delegate (object obj, System.ComponentModel.CancelEventArgs e)
                    {
                        var strInvalidChars = "";
                        string strUserInputFileName = dlg.FileName;
                        for (int i = 0; i < strUserInputFileName.Length; i++)
                        {
                            char charValue = strUserInputFileName[i];
                            byte[] dbcsBytes = Encoding.Unicode.GetBytes(charValue.ToString());
                            byte[] ansiBytes = Encoding.Convert(
                              Encoding.Unicode,
                              Encoding.GetEncoding(
                                Encoding.Default.CodePage,
                                new EncoderReplacementFallback("INVALID"),
                                new DecoderReplacementFallback("INVALID")),
                              dbcsBytes);
                            // A character is collected only when its converted bytes decode back
                            // to exactly the marker. That happens when the code page has no
                            // mapping for it, so the saved name could not be represented there.
                            if (Encoding.Default.GetString(ansiBytes) == "INVALID")
                            {
                                strInvalidChars += charValue.ToString();
                            }
                        }
                        // Every unmappable character is listed in one message, together with the
                        // code page name.
                        if (strInvalidChars != "")
                        {
                            MMMessageBox.Show(
                              string.Format(ApwnResources.Valvotec_Modules_ApwnApplication_ApwnDocument_GetSaveAsFileName_Invalid_Filename_Message, strInvalidChars, Encoding.Default.EncodingName), 
                              ApwnResources.Valvotec_Modules_ApwnApplication_ApwnDocument_GetSaveAsFileName_Invalid_Filename_Title, 
                              MMMessageBoxButton.OK, 
                              MMMessageBoxImage.Error, 
                              false,
                              1, 
                              "apwn.chm");
                            // Cancelling FileOk keeps the dialog open, so the user can fix the
                            // name instead of getting a path back.
                            e.Cancel = true;
                        }
                    };

                    try
                    {
                        // Both a non-OK result and any exception from ShowDialog give an empty
                        // name and a cleared SaveFlag. An exception also shows its message first.
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            strFileName = dlg.FileName;
                        }
                        else
                        {
                            SaveFlag = false;
                            strFileName = string.Empty;
                        }                        
                    }
                    catch (Exception ex)
                    {
                        MMMessageBox.Show(ex.Message);
                        SaveFlag = false;
                        strFileName = string.Empty;
                    }
                }
            }

            return strFileName;
        }

        /// <summary>
        /// Gets the version compare command.
        /// </summary>
        /// <value>The version compare command.</value>
        public ICommand VersionCompareCommand
        {
            get
            {
                // The command is built on first read and cached in _versionCompareCommand, so
                // every binding shares one instance and one CanExecute check.
                return this._versionCompareCommand
               ?? (this._versionCompareCommand =
              new DelegateCommand<object>(this.ExecuteVersionCompareCommand, this.CanExecuteVersionCompareCommand));
            }
        }

        /// <summary>
        /// Gets the AVCA remote launcher unique identifier.
        /// </summary>
        /// <returns>Guid</returns>
        private Guid getAVCARemoteLauncherGuid()
        {
            // The same fixed CLSID is used by the registry check in
            // CanExecuteVersionCompareCommand and by the COM activation in
            // ExecuteVersionCompareCommand, so both look up the same registration.
            return new Guid("17AAF0C1-9254-4C1E-9B9C-3629BB482F95");
        }

        /// <summary>
        /// Executes the version compare command.
        /// </summary>
        /// <param name="arg">The argument.</param>
        private void ExecuteVersionCompareCommand(object arg)
        {
            try
            {
                // GetTypeFromCLSID resolves the COM class registered for the CLSID. Start is then
                // found by reflection and called with the product name and the case object. Every
                // exception is swallowed, so a failure leaves the command doing nothing.
                Type launherType = Type.GetTypeFromCLSID(getAVCARemoteLauncherGuid());
                if (launherType != null)
                {
                    object renoteLauncher = Activator.CreateInstance(launherType);
                    MethodInfo launchMethod = launherType.GetMethod("Start");
                    if (launchMethod != null)
                    {
                        launchMethod.Invoke(renoteLauncher, new object[] { "LanroVex", this._case });
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Determines whether this instance [can execute version compare command].
        /// </summary>
        /// <param name="arg">The argument.</param>
        /// <returns>Boolean</returns>
        private bool CanExecuteVersionCompareCommand(object arg)
        {
            try
            {
                // The command is enabled only when HKEY_CLASSES_ROOT\CLSID has a subkey named
                // after the GUID in braced "B" form, "{…}". A missing key or any registry error
                // counts as unavailable.
                RegistryKey clsidKey = Registry.ClassesRoot.OpenSubKey("CLSID");
                if (clsidKey != null)
                {
                    var extensionKey = clsidKey.OpenSubKey(getAVCARemoteLauncherGuid().ToString("B"));
                    return extensionKey != null;
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Gets the edit compound file command.
        /// </summary>
        /// <value>The edit compound file command.</value>
        public ICommand EditCompoundFileCommand
        {
            get
            {
                // Built once and cached like VersionCompareCommand. CanExecute allows it only for
                // compound-file paths.
                return this._editCompoundFileCommand
               ?? (this._editCompoundFileCommand =
              new DelegateCommand<object>(
                 this.ExecuteEditCompoundFileCommand,
                 this.CanExecuteEditCompoundFileCommand));
            }
        }

        /// <summary>
        /// Executes the edit compound file command.
        /// </summary>
        /// <param name="arg">The argument.</param>
        private void ExecuteEditCompoundFileCommand(object arg)
        {
            // The case file lock is released for the EditCompoundDocument action and taken again
            // at the end. Errors in the action are caught and shown, so lockCaseFile still runs
            // after a failed edit.
            unlockCaseFile();
            var app = this.Application as ApwnApplication;
            if (app != null)
            {
                // The application menu of the active ValvoTec window is closed before the edit
                // action starts.
                if (app.ActiveWindow != null)
                {
                    var mainForm = app.ActiveWindow as ValvoTec.ValvoTecWindow;
                    if (mainForm != null)
                    {
                        mainForm.CloseApplicationMenu();
                    }
                }
            }
            try
            {
                var activeWindow = (this.Application as IShellApplication).ActiveWindow;
                this._case.InvokeAction("Top.appModelV8.Custom Actions", "EditCompoundDocument", Case.CaseFullFilePath);
                
                // After the edit, the list of files the user added is rebuilt from the compound
                // file and the case working directory.
                ApwnCompoundFile.CreateFilesAddedByUserList(Case.CaseFullFilePath, Case.CaseWorkingDirectory);
            }
            catch (Exception ex)
            {
                MMMessageBox.Show(ex.Message);
            }

            lockCaseFile();
        }

        /// <summary>
        /// Determines whether this instance [can execute edit compound file command] the specified argument.
        /// </summary>
        /// <param name="arg">The argument.</param>
        /// <returns>Boolean</returns>
        private bool CanExecuteEditCompoundFileCommand(object arg)
        {
            if (this._case != null)
            {
                if (this._case.CaseFullFilePath != null)
                {
                    // Only paths ending in ".apwz" or ".apropz" enable the command. EndsWith here
                    // is case-sensitive, so "RUN.APWZ" leaves it disabled, and a null case or path
                    // also returns false.
                    if (this._case.CaseFullFilePath.EndsWith(".apwz") || this._case.CaseFullFilePath.EndsWith(".apropz"))
                    {
                        return true;
                    }
                }
            }
            
            return false;
        }

        /// <summary>
        /// Deletes the shell settings file.
        /// </summary>
        public void DeleteShellSettingsFile()
        {
            try
            {
                // Errors are written to the console and not rethrown, so the save paths that call
                // this after every attempt are not interrupted.
                if (File.Exists(this._strshellsettingfile))
                {
                    File.Delete(HelperFuncs.GetShellSettingsFile());
                }
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
            }
        }

        /// <summary>
        /// Deletes the energy analysis file.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        private void DeleteEnergyAnalysisFile(string filePath)
        {
            // A null or empty path does nothing.
            if (string.IsNullOrEmpty(filePath))
            {
                return;
            }

            // ChangeExtension adds the dot itself, so "C:\work\run.apw" gives "C:\work\run.hch"
            // and "C:\work\run.xml". If deleting the .hch file throws, the .xml file is not tried
            // and the error is ignored.
            string hchFile = Path.ChangeExtension(filePath, "hch");
            string xmlFile = Path.ChangeExtension(filePath, "xml");
            try
            {
                if (File.Exists(hchFile))
                {
                    File.Delete(hchFile);
                }

                if (File.Exists(xmlFile))
                {
                    File.Delete(xmlFile);
                }
            }
            catch
            {
                // nothing is needed.
            }
        }

        /// <summary>
        /// Saves this document.
        /// </summary>
        /// <returns>Boolean value</returns>
        internal bool SaveDocument()
        {
            var controlPanelConfig = string.Empty;
            // The view model's control-panel config is handed to the case before the save action
            // runs. An empty config skips this step, and any exception from it is ignored, so the
            // save goes on.
            controlPanelConfig = this.UnityContainer.Resolve<IApwnSimulationViewModel>().Save();

            if (!string.IsNullOrEmpty(controlPanelConfig))
            {
                try
                {
                    this._case.InvokeAction("Top.appModelV8.Custom Actions", "SetControlPanelPersist", controlPanelConfig);
                }
                catch (CxsException)
                {
                }
                catch (COMException)
                {
                }
                catch (Exception)
                {
                }
            }

            try
            {
                // Shell settings are written before the case is saved. If that write fails, the
                // write-protected message is shown and false is returned without calling
                // SaveDocument on the case.
                ShellSettingsSerializer.SaveDocumentShellSettings(this.UnityContainer, this._strshellsettingfile);
            }
            catch (Exception)
            {
                MMMessageBox.Show((ValvoTec.ValvoTecWindow)((ApwnApplication)this.Application).ActiveWindow, string.Format(ApwnResources.WriteProtected, this.Case.CaseFullFilePath), MMVersionHelper.MVGetI18nProductNameM(), MMMessageBoxButton.OK, MMMessageBoxImage.Information);
                return false;
            }

            try
            {
                // The shell settings file is deleted after the save action, both on success and in
                // every catch. A false return means the case's SaveDocument action threw.
                this._case.InvokeAction("Top.appModelV8.Custom Actions", "SaveDocument", this.Case.CaseFullFilePath);
                this.DeleteShellSettingsFile();
            }
            catch (CxsException)
            {
                this.DeleteShellSettingsFile();
                return false;
            }
            catch (COMException)
            {
                this.DeleteShellSettingsFile();
                return false;
            }
            catch (Exception)
            {
                this.DeleteShellSettingsFile();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Saves as this document.
        /// </summary>
        /// <returns>Boolean value</returns>
        internal bool SaveAsDocument()
        {
            return true;
        }

        /// <summary>
        /// Saves as document quietly.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns>Boolean</returns>
        internal bool SaveAsDocumentQuietly(string filePath)
        {
            var controlPanelConfig = string.Empty;
            // Follows the same order as SaveDocument, targets filePath instead of the current
            // path, and returns false without any message when the shell settings write fails.
            controlPanelConfig = this.UnityContainer.Resolve<IApwnSimulationViewModel>().Save();

            if (!string.IsNullOrEmpty(controlPanelConfig))
            {
                try
                {
                    this._case.InvokeAction("Top.appModelV8.Custom Actions", "SetControlPanelPersist", controlPanelConfig);
                }
                catch (CxsException)
                {
                }
                catch (COMException)
                {
                }
                catch (Exception)
                {
                }
            }

            try
            {
                ShellSettingsSerializer.SaveDocumentShellSettings(this.UnityContainer, this._strshellsettingfile);
            }
            catch (Exception)
            {
                return false;
            }

            // originValue stays null if GetDialogsSuppressed throws, so the finally block restores
            // only a value that was actually read. Dialogs stay suppressed only for the
            // SaveAsDocument action.
            bool? originValue = null;
            try
            {
                originValue = HelperFuncs.GetDialogsSuppressed();
                HelperFuncs.SetDialogsSuppressed(true);
                this._case.InvokeAction("Top.appModelV8.Custom Actions", "SaveAsDocument", filePath);
                this.DeleteShellSettingsFile();
            }
            catch (CxsException)
            {
                this.DeleteShellSettingsFile();
                return false;
            }
            catch (COMException)
            {
                this.DeleteShellSettingsFile();
                return false;
            }
            catch (Exception)
            {
                this.DeleteShellSettingsFile();
                return false;
            }
            finally
            {
                if (originValue.HasValue)
                {
                    HelperFuncs.SetDialogsSuppressed(originValue.Value);
                }
            }

            // Only after a successful save is the application told that filePath is now saved,
            // through SetCopiedTempFileOrDirectorySavedFlag.
            var app = this.Application as ApwnApplication;
            if (app != null)
            {
                app.SetCopiedTempFileOrDirectorySavedFlag(filePath);
            }

            if (!IsSimNotRunning)
            {
                // When IsSimNotRunning is false, a synchronous Invoke of an empty action at
                // Background priority lets already queued dispatcher work of higher priority run
                // before this method returns.
                Dispatcher.CurrentDispatcher.Invoke(() => {}, DispatcherPriority.Background);
            }
            
            return true;
        }

        /// <summary>
        /// export as the specified file name.
        /// 
        ///  minutes:       ConstSaveFile_Type_History = 1   ;
        ///                 ConstSaveFile_Type_PHD = 2,
        ///                 ConstSaveFile_Type_Hierarchy = 3,
        ///                 ConstSaveFile_Type_Graph = 4,
        ///                 ConstSaveFile_Type_Table = 5,
        ///                 ConstSaveFile_Type_ControlPanel = 6,
        ///                 ConstSaveFile_Type_Documentation = 7,
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="fileName">Name of the file.</param>
        internal bool Export(int type, string fileName)
        {
            // Control-panel exports are written locally by ExportControlPanel, and every other
            // type code goes to the case's Export action. The method returns true whenever it
            // finishes, and exceptions from the case action reach the caller.
            if (type == (int)ExportFileType.ControlPanel)
            {
                this.ExportControlPanel(fileName);
            }
            else
            {
                this._case.InvokeAction("Top.appModelV8.Custom Actions", "Export", type, fileName);
            }

            return true;
        }

        /// <summary>
        /// export as the specified file name and hierarchy.
        /// 
        ///  minutes:       ConstSaveFile_Type_History = 1   ;
        ///                 ConstSaveFile_Type_PHD = 2,
        ///                 ConstSaveFile_Type_Hierarchy = 3,
        ///                 ConstSaveFile_Type_Graph = 4,
        ///                 ConstSaveFile_Type_Table = 5,
        ///                 ConstSaveFile_Type_ControlPanel = 6,
        ///                 ConstSaveFile_Type_Documentation = 7,
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="hierarchy">The hierarchy.</param>
        internal bool Export(int type, string fileName, string hierarchy)
        {
            // Same split as the two-argument Export, but the hierarchy is also passed to the case.
            // The control-panel export ignores it.
            if (type == (int)ExportFileType.ControlPanel)
            {
                this.ExportControlPanel(fileName);
            }
            else
            {
                this._case.InvokeAction("Top.appModelV8.Custom Actions", "Export", type, fileName, hierarchy);
            }
            
            return true;
        }

        /// <summary>
        /// fix file name according to the ext
        /// </summary>
        /// <param name="filename"> file name user input </param>
        /// <param name="ext"> extension</param>
        /// <returns> processed file name</returns>
        private string FixFileName(string filename, string ext)
        {
            // Replaces the extension and keeps the directory, so "C:\out\panel.txt" with ".cpm"
            // gives "C:\out\panel.cpm". The ext argument must include its leading dot.
            return Path.GetDirectoryName(filename) + "\\" + Path.GetFileNameWithoutExtension(filename) + ext;
        }

        /// <summary>
        /// export control panel
        /// </summary>
        /// <param name="fileName"> file name user input </param>
        internal void ExportControlPanel(string fileName)
        {
            // The file is always written with a .cpm extension, whatever extension the user typed.
            var cpFile = this.FixFileName(fileName, ".cpm");
            // Text comes from the simulation view model's Messages. A null result writes no file.
            var strFlowInfo = this.UnityContainer.Resolve<IApwnSimulationViewModel>().Messages();
            if (strFlowInfo != null)
            {
                // Lone carriage returns become CR LF pairs, so "a\rb" becomes "a\r\nb".
                strFlowInfo = strFlowInfo.Replace("\r", "\r\n");
                try
                {
                    // StreamWriter(path) overwrites an existing file. Write errors are shown and
                    // end the method without rethrowing.
                    var objStreamWriter = new StreamWriter(cpFile);
                    if (objStreamWriter != null)
                    {
                        objStreamWriter.Write(strFlowInfo);
                        objStreamWriter.Flush();
                        objStreamWriter.Close();
                    }
                }
                catch (Exception ex)
                {
                    MMMessageBox.Show(ex.Message);
                    return;
                }
            }
        }

        /// <summary>
        /// Imports the specified file name.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>Boolean</returns>
        internal bool Import(string fileName)
        {
            // In EO mode, SolutionMode is set to the EO ribbon mode before the import runs.
            if (this.IsEOMode)
            {
                this.SolutionMode = ApwnResources.EoRibSmMode;
            }

            // Refresh stays suspended only for the import call. If Import throws, it is still
            // reset to false.
            this.SuspendRefresh = true;
            try
            {
                this._case.InvokeAction("Top.appModelV8.Custom Actions", "Import", fileName);
            }
            finally
            {
                this.SuspendRefresh = false;
            }

            // After the import, the "Form" document flag is cleared and all forms are refreshed
            // before the modes are worked out from the run class.
            SetDocumentFlag(false, "Form");
            this.UpdateAllForms(new UpdateAllEventArgs(), this);

            // The run class only switches the estimation, regression or analysis mode on and never
            // turns one off here. Econ, utility and enviro all map to analysis mode.
            int runClass = ControlPanel.GetRunClass();
            if (runClass == (int)RunClass.RUN_CLASS_ESTIMATION && this.IsEstimationMode == false)
            {
                this.IsEstimationMode = true;
            }
            else if (runClass == (int)RunClass.RUN_CLASS_REGRESSION && this.IsRegressionMode == false)
            {
                this.IsRegressionMode = true;
            }
            else if (runClass == (int)RunClass.RUN_CLASS_ECON || runClass == (int)RunClass.RUN_CLASS_UTILITY || runClass == (int)RunClass.RUN_CLASS_ENVIRO)
            {
                if (this.IsAnalysisMode == false)
                {
                    this.IsAnalysisMode = true;
                }
            }

            if (!SystemEnvironment.IsAspenProperties)
            {
                ProblemModes oldSimMode = this._activeMode;
                // Outside the IsAspenProperties case, the active mode comes from the RUN_CLASS
                // text. Exactly "FLOWSHEET" gives Flowsheet, and any other non-empty text gives
                // Simulation. Empty text falls back to the integer run class.
                string runType = CxsConverter.ValueToString(this._case.BatchGet("Top.appModelV8.Setup.Main.Input.RUN_CLASS", "value"));

                if (!string.IsNullOrEmpty(runType))
                {
                    ActiveMode = runType == "FLOWSHEET" ? ProblemModes.Flowsheet : ProblemModes.Simulation;
                }
                else
                {
                    ActiveMode = runClass == (int)RunClass.RUN_CLASS_FLOWSHEET ? ProblemModes.Flowsheet : ProblemModes.Simulation;
                }

                // The event is published only when the mode changed. For example, an old
                // Simulation mode with "FLOWSHEET" publishes Flowsheet, while an unchanged mode
                // publishes nothing.
                if (ActiveMode != oldSimMode)
                {
                    this.EventAggregator.GetEvent<ActiveModeChangedEvent>().Publish(new ActiveModeChangedEventArg() { NewMode = ActiveMode });
                }
            }

            return true;
        }

        /// <summary>
        /// Updates the EO ribbon.
        /// </summary>
        private void UpdateEoRibbon()
        {
            // The three refills run in sequence without error handling, so an exception in one
            // skips the ones after it.
            this.RefillScopes(true);
            this.RefillRunMode();
            this.RefillObjectives();
        }

        /// <summary>
        /// Imports to hierarchy.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="strHierarchy">The string hierarchy.</param>
        /// <returns>Boolean</returns>
        internal bool ImportToHierarchy(string fileName, string strHierarchy)
        {
            // Works like Import, but NodeHelper places the file under strHierarchy. Afterwards
            // only the forms are refreshed; the document flag, run-class modes and active mode are
            // not changed.
            if (this.IsEOMode)
            {
                this.SolutionMode = ApwnResources.EoRibSmMode;
            }

            this.SuspendRefresh = true;
            // The helper is disposed before refresh resumes. If the import throws, SuspendRefresh
            // is still reset to false.
            try
            {
                using (NodeHelper nodeImporHelper = new NodeHelper())
                {
                    nodeImporHelper.ImportToHierarchy(fileName, strHierarchy);
                }
            }
            finally
            {
                this.SuspendRefresh = false;
            }
            
            this.UpdateAllForms(new UpdateAllEventArgs(), this);
            return true;
        }

        /// <summary>
        /// Property: Gets or sets the CompoundDoc root file.
        /// </summary>
        /// <value>The CompoundDoc root file.</value>
        public string CompoundDocRootFile { get; set; }

        /// <summary>
        /// Gets or sets the Application CompoundDoc working directory.
        /// </summary>
        /// <value>
        /// The Application CompoundDoc working directory.
        /// </value>
        public string CompoundDocWorkingDirectory { get; set; }

        /// <summary>
        /// to indicate if EA is initialized
        /// </summary>
        public bool IsEnergyAnalyzerInit { get; set; }

        /// <summary>
        /// # @summary Gets valu of file actually opened by Apwn.
        /// </summary>
        /// <value>@value Actual file open by Apwn.</value>
        public string ActualOpenPath
        {
            get
            {
                // Read-only here: the value is the openDocPath field, and no setter is exposed.
                return this.openDocPath;
            }
        }

        /// <summary>
        /// Property: Indicate if directory has changed during saveAs
        /// </summary>
        public bool bDirectoryChanged { get; set; }

        /// <summary>
        /// the flag to mark if it is compound doc, to replace [this.UnityContainer.Resolve<IApwnSimulationViewModel>().IsEnergyAnalyzerMode],
        /// because that only means it is in EA mode. 
        /// </summary>
        public bool IsCompoundDoc { get; set; }
    }
}
