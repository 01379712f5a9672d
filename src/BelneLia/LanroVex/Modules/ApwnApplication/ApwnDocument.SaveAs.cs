using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Markup;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Threading;
using System.IO;
using System.Security.Principal;
using System.Security.AccessControl;

using BelneLia.ActivationDashboard.Infrastructure;
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.AddInContracts;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.LanroVex.MMForms.CustomForms;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.Modules.ApwnFlowsheet;
using BelneLia.LanroVex.Modules.SpecChemPlot;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.Visualisation.CommonShell;
using ValvoTec;
using ValvoTec.Infrastructure;
using BelneLia.Visualisation.CommonImages;
using Microsoft.Practices.Composite.Presentation.Commands;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    public sealed partial class ApwnDocument : DependencyObject, IApwnDocument, IDisposable, INotifyPropertyChanged
    {
        #region mehtods

        private void ExecuteSaveAsCommand(object arg)
        {
            //add code to unlock ic file when saveAs is clicked.                                    
            unlockCaseFile();

            //restore the environment of file to default status
            HelperFuncs.SetGlobalTableValue("TempICFileName", "Nothing");

            // Each validation failure shows a message and continues, which asks for a new name.
            // Leaving the loop always goes through a return. That happens on cancel, on the
            // directory check, on an exception during save, or after a completed save.
            while (true)
            {
                // This is reset to true on every pass. Later steps only ever clear it, so it stays
                // true only if no step along the way reported a failure.
                SaveFlag = true;

                // A null or empty name means the dialog was cancelled. The case file unlocked
                // above is locked again before leaving, so a cancelled save-as keeps the original
                // file locked.
                string filename = GetSaveAsFileName(arg);

                //reset the saveFlag according to the saveAs operation status
                if (string.IsNullOrEmpty(filename))
                {
                    SaveFlag = false;
                    //add code to lock the source DKF files.
                    lockCaseFile();
                    return;
                }

                Mouse.OverrideCursor = Cursors.Wait;

                //prevent saving to a file that's already open in the application.
                if (IsFileAreadyOpened(filename))
                {
                    Mouse.OverrideCursor = null;
                    MMMessageBox.Show(String.Format("{0}\r\n({1})", ApwnResources.FileNameAlreadyOpen, filename), SystemEnvironment.ApplicationName, MMMessageBoxButton.OK, MMMessageBoxImage.Warning);
                    continue;
                }

                //Add checks to prevent saving file names and paths that are too long.
                //The restricition is 255 characters, including path and extension. I check to make sure the full path
                //is less than 216 to be sure, since FullPath length also accounts for the drive letter and slash.
                //Also for .apwz, check the directory length for length of temp filenames.
                int directoryStringLength = filename.LastIndexOf('\\') - 1;

                //prevent saving to paths that are too long
                if (directoryStringLength > 216)
                {
                    Mouse.OverrideCursor = null;
                    MMMessageBox.Show(ApwnResources.PathTooLong, SystemEnvironment.ApplicationName, MMMessageBoxButton.OK, MMMessageBoxImage.Error);
                    continue;
                }

                //checking to see if filename (with extension) is too long.
                string fileExtension = System.IO.Path.GetExtension(filename).ToUpper();
                bool isCompoundDocSaveAs = fileExtension == ".APWZ";

                string adocFullName = null;
                if (isCompoundDocSaveAs)
                {
                    // need to check if the file name is longer than allowed for the internal name of the APW file
                    int filenameLength = System.IO.Path.GetFileNameWithoutExtension(filename).Length;
                    // The stem is counted twice here, because the compound file also holds an
                    // inner case file named after the same stem. For example, a 100-character
                    // directory, a 75-character stem and ".APWZ" give 100 + 150 + 5 = 255, which
                    // passes. A 76-character stem gives 257 and is rejected.
                    if (directoryStringLength + filenameLength * 2 + fileExtension.Length > 256)
                    {
                        Mouse.OverrideCursor = null;
                        MMMessageBox.Show(string.Format(ApwnResources.FileNameTooLong, Path.GetFullPath(filename), "136"), SystemEnvironment.ApplicationName, MMMessageBoxButton.OK, MMMessageBoxImage.Error);
                        continue;
                    }

                    // The name keeps the directory and extension of the currently open file but
                    // takes the stem of the new compound file. This is the inner case path that
                    // cost data is compared and copied against further down.
                    adocFullName = Path.GetDirectoryName(ActualOpenPath) + "\\"; ;
                    adocFullName += System.IO.Path.GetFileNameWithoutExtension(filename);
                    adocFullName += System.IO.Path.GetExtension(ActualOpenPath);
                }
                else
                {
                    int filenameLength = System.IO.Path.GetFileNameWithoutExtension(filename).Length;

                    if (directoryStringLength + filenameLength + fileExtension.Length > 240)
                    {
                        Mouse.OverrideCursor = null;
                        MMMessageBox.Show(string.Format(ApwnResources.FileNameTooLong, Path.GetFullPath(filename), "240"), SystemEnvironment.ApplicationName, MMMessageBoxButton.OK, MMMessageBoxImage.Error);
                        continue;
                    }
                    // For a classic save this keeps the open path. The cost-folder branch below
                    // uses the target file name instead.
                    adocFullName = ActualOpenPath;
                }

                ValvoTecWindow.RecentUsedSaveDialogDirectory = Path.GetDirectoryName(filename);

                var applicationControler = (Application as IShellApplication).ActiveWindow as ValvoTec.ValvoTecWindow;
                if (applicationControler != null)
                {
                    // Values still being edited in the active window are pushed into the model
                    // here. This has to happen before anything below reads or saves the case.
                    applicationControler.UnityContainer.Resolve<IEventAggregator>().GetEvent<StoreValueEvent>().Publish(new StoreValueEventArgs());
                }

                // A true result aborts the save before anything is written. The open file is
                // locked again, as on cancel.
                if (HelperFuncs.CheckMMDir(Path.GetDirectoryName(filename), true))
                {
                    SaveFlag = false;
                    Mouse.OverrideCursor = null;
                    lockCaseFile();
                    return;
                }

                if (!SystemEnvironment.IsAspenProperties)
                {
                    UnityContainer.Resolve<IEventAggregator>().GetEvent<AOLSaveAsEvent>().Publish(new AOLSaveAsEventArgs(filename));

                    //preprocess for AOL add-in to save embeded file since this is an independent task.
                    if (isCompoundDocSaveAs)
                    {
                        UnityContainer.Resolve<IEventAggregator>().GetEvent<AOLBeforeSaveCompoundFileEvent>().Publish(new AOLBeforeSaveCompoundFileEventArgs { FileFullName = filename });
                    }
                }

                // before saving flowsheet information to case, restore
                // the SimEnvironment flowsheet, if it has been saved. otherwise some
                // flowsheets without "concurrent" nav access point might be saved twice.
                if (applicationControler != null && ActiveMode == ProblemModes.Flowsheet)
                {
                    // The simulation environment flowsheet must be restored before layouts are
                    // saved. Otherwise flowsheets without a concurrent navigation access point can
                    // be stored twice.
                    applicationControler.RestoreSimEnvironment();
                    applicationControler.SimEnvironmentSaved = true;
                }

                // call save() here to sync up control panel state, etc.
                // then update saved DisplayPersisted property with returned information by action.
                var strDisplayPersisted = UnityContainer.Resolve<IApwnSimulationViewModel>().Save();

                // This action may raise CxsException and COMException
                if (!String.IsNullOrEmpty(strDisplayPersisted))              
                {
                    // A failure here only clears SaveFlag and the save continues. The file is
                    // still written, but the modified flag is not reset and the PSV dirty state is
                    // not cleared afterwards.
                    try
                    {
                         _case.InvokeAction("Top.appModelV8.Custom Actions", "SetControlPanelPersist", strDisplayPersisted);
                    }
                    catch (CxsException)
                    {
                        SaveFlag = false;
                    }
                    catch (COMException)
                    {
                        SaveFlag = false;
                    }
                    catch (Exception)
                    {
                        SaveFlag = false;
                    }
                   
                }
            
                //save misc info tree need pass this event to save flashdrum2 report info            
                if (UnityContainer != null)
                {
                    UnityContainer.Resolve<IEventAggregator>().GetEvent<BeforeSavingEvent>().Publish(new BeforeSavingEventArgs());
                }								
			
                //Sync "Custom Forms" data.
                if (_case != null)
                {
                    CxsNode[] customForms = DataHelper.FindAllCustomForms(_case);

                    if (customForms != null)
                    {
                        foreach (CxsNode customForm in customForms)
                        {
                            DataHelper.UpdateCustomFormLayout(customForm, _provider);
                        }
                    }
                }               

                //save flowsheet layouts
                applicationControler = (Application as IShellApplication).ActiveWindow as ValvoTec.ValvoTecWindow;
                if (applicationControler != null)
                {
                    if (TopFlowsheet != null)
                    {
                        //Update flowsheet connection data
                        ApwnNewFlowsheetControl.SaveADS(TopFlowsheet);
                    }

                    foreach (ScreenContentControl screen in applicationControler.SelectScreens(
                                (ssc) => ssc.ScreenFactoryKey == ScreenFactoryKeys.FlowsheetScreenFactory))
                    {
                        (screen as ApwnFlowsheetControl).BeforeSaveOrClose();                     
                    }
                }

                // This only runs for a classic save that has no economics helper. The compound and
                // helper cases handle their cost files in the branches below.
                if (!isCompoundDocSaveAs && _economicsAnalysisHelperNew == null)
                {
                    RestoreEconFiles(filename);
                }
                if (_economicsAnalysisHelperNew != null)
                {
                    SaveTempEconFiles();
                    _economicsAnalysisHelperNew.UpdateIcarusStatus();
                }
                // The following is used to move the cost data folder to stay in sync with the apwn.
                string costCompareFile = null;
                if (_economicsAnalysisHelperNew != null)
                {
                    // We will now save cost data whenever you save the file (saveAs now works correctly)
                    // but if it's called from saving a DKF, we only want this to happen if it's a save as,
                    // hence the 'if' statement below.
                    if (!isCompoundDocSaveAs)
                    {
                        int costSaveResult;
                        string errorMess = null;
                        _economicsAnalysisHelperNew.SaveScenarioAs(filename, out costSaveResult, out errorMess);
                        if (errorMess != null)
                        {
                            MMMessageBox.Show(string.Format(ApwnResources.ErrorSaveCost, errorMess), SystemEnvironment.ApplicationName, MMMessageBoxButton.OK, MMMessageBoxImage.None);
                            // Clearing the flag keeps the document marked as modified even though
                            // the case itself is still written below.
                            SaveFlag = false; // Must not allow a successful APW save without the cost file saving correctly.
                        }
                    }
                }
                else
                {
                    string case2Save = isCompoundDocSaveAs ? adocFullName : filename;
                    // Cost data is only copied when the target differs from the current case file,
                    // ignoring case, and no temporary cost file is already in use.
                    if (!string.Equals(Case.CaseFullFilePath, case2Save, StringComparison.CurrentCultureIgnoreCase) && GetTempEconFileName() == null)
                    {
                        string srcCostFolder = Path.ChangeExtension(openDocPath, null) + "Cost";
                        if (Directory.Exists(srcCostFolder))
                        {
                            string destCostFolder = Path.ChangeExtension(case2Save, null) + "Cost";
                            string costScenarioName = EconomicAnalysisHelp.CostRecordScenarioName();
                            //the temp directory will be removed when quit app, therefore, save file at the temp to release share variable
                            string tempFile2Save = destCostFolder + "\\" + costScenarioName + "\\" + costScenarioName + ".szp";
                            // maps to the new Cost path regardless of whether we want to save or not, then modifies the DKF files to be up to date 
                            HelperFuncs.SetGlobalTableValue("TempICFileName", tempFile2Save);
                            // The destination is only recorded when this call creates it. A folder
                            // that already existed is never deleted later, even after a successful
                            // compound save.
                            if (!Directory.Exists(destCostFolder))
                                costCompareFile = destCostFolder;

                            try
                            {
                                // A failed copy is ignored and the case save still proceeds.
                                DirectoryCopy(srcCostFolder, destCostFolder, true);
                            }
                            catch { }
                        }
                    }
                }
                    
                try
                {
                    applicationControler = (Application as IShellApplication).ActiveWindow as ValvoTec.ValvoTecWindow;
                    if (applicationControler != null)
                    {
                        foreach (ScreenContentControl screen in applicationControler.SelectScreens(
                            (ssc) => ssc.ScreenFactoryKey == ScreenFactoryKeys.SpecChemPlotScreenFactory))
                        {
                            SpecChemPlotScreen specChemPlotScreen = screen as SpecChemPlotScreen;

                            if (specChemPlotScreen != null && specChemPlotScreen.SpecChemPlotControl != null)
                            {
                                SpecChemPlotContextMenuHelper contextMenuHelper = specChemPlotScreen.SpecChemPlotControl.ContextMenuHelper;
                                if (contextMenuHelper.SavePlotRecordCommand != null && contextMenuHelper.SavePlotRecordCommand.CanExecute(null))
                                {
                                    contextMenuHelper.SavePlotRecordCommand.Execute(null);
                                }
                            }
                        }
                    }

                    //store the Navigator group status even if there is no ".aprocz" file generated but moniker by OPEN HYSYS
                	ShellSettingsSerializer.SaveDocumentShellSettings(UnityContainer, _strshellsettingfile);

                    // Save cost file name for compound document doc properties
                    SaveCostFileNameForCompoundDoc(isCompoundDocSaveAs);

                    // Now we have saved the case into save file, backup file could be deleted if necessary.
                    if (isCompoundDocSaveAs && File.Exists(filename))
                    {
                        // Leftover files from an earlier save to this same target are removed only
                        // when the target already exists. This happens before the new content is
                        // written.
                        ApwnCompoundFile.RemoveOldFiles(filename);
                    }

                    // A null result from this call counts as not saved. In that case the
                    // user-added files are not recorded below.
                    bool? saveOK = _case.InvokeAction("Top.appModelV8.Custom Actions", "SaveAsDocument", filename).ValueToBoolean();

                    if (isCompoundDocSaveAs && _economicsAnalysisHelperNew != null)
                    {
                        int status;
                        string message;
                        _economicsAnalysisHelperNew.GetStatus(out status, out message);
                        savedIcaursStatus = status;
                    }

                    // Shell settings were written to a side file before the case save. That file
                    // is removed on both the success path and every failure path.
                    DeleteShellSettingsFile();

                    if (isCompoundDocSaveAs)
                    {
                        // If the save on disk is successful, then we update the files added by user dictionary
                        if (saveOK == true)
                        {
                            if (!ApwnCompoundFile.AddFilesAddedByUser(filename))
                            {
                                SaveFlag = false;
                            }
                            if (costCompareFile != null) // remove the old cost directory if we moved and things were saved
                            {
                                try
                                {
                                    System.IO.Directory.Delete(costCompareFile, true);
                                }
                                catch { }
                                costCompareFile = null;
                            }
                        }
                    }
                    else
                    {
                        // For Classic files, empty the user files added dictionary.
                        ApwnCompoundFile.ClearFilesAddedByUser();
                    }

                    //Update remote case file
                    {
                        ApwnApplication apwnApplication = Application as ApwnApplication;
                        if (apwnApplication != null)
                        {
                            apwnApplication.SaveRemoteCaseFile(filename);
                        }
                    }
                }
                catch (CxsException)
                {
                    DeleteShellSettingsFile();

                    SaveFlag = false;

                    if (isCompoundDocSaveAs)
                    {
                        // having to cleanup the _ directories to save space.
                        // The directory that we copy the user-reference-attachment files to has the name "_APWZ_NAME.apwz" 
                        // Also need to delete the original _[Classic_NAME].apwz if necessary
                        DeleteEnergyAnalysisFile(String.Format(@"{0}\_{1}{2}", Path.GetDirectoryName(ActualOpenPath), Path.GetFileNameWithoutExtension(ActualOpenPath).Substring(1), fileExtension));
                    }

                    Mouse.OverrideCursor = null;

                    // Any failure while saving ends the command. The file lock is not restored on
                    // this path.
                    return;
                }
                catch (COMException)
                {
                    DeleteShellSettingsFile();

                    SaveFlag = false;

                    if (isCompoundDocSaveAs)
                    {
                        // having to cleanup the _ directories to save space.
                        // The directory that we copy the user-reference-attachment files to has the name "_APWZ_NAME.apwz" 
                        // Also need to delete the original "_[Classic_NAME].apwz" if necessary
                        DeleteEnergyAnalysisFile(String.Format(@"{0}\_{1}{2}", Path.GetDirectoryName(ActualOpenPath), Path.GetFileNameWithoutExtension(ActualOpenPath).Substring(1), fileExtension));
                    }

                    Mouse.OverrideCursor = null;

                    return;
                }
                catch (Exception)
                {
                    DeleteShellSettingsFile();

                    SaveFlag = false;

                    if (isCompoundDocSaveAs)
                    {
                        // having to cleanup the _ directories to save space.
                        // The directory that we copy the user-reference-attachment files to has the name "_APWZ_NAME.apwz" 
                        // Also need to delete the original "_[Classic_NAME].apwz" if necessary
                        DeleteEnergyAnalysisFile(String.Format(@"{0}\_{1}{2}", Path.GetDirectoryName(ActualOpenPath), Path.GetFileNameWithoutExtension(ActualOpenPath).Substring(1), fileExtension));
                    }

                    Mouse.OverrideCursor = null;

                    return;
                }

                ApwnApplication application = Application as ApwnApplication;
                if (application != null)
                {
                    application.SetCopiedTempFileOrDirectorySavedFlag(filename);
                }

				if(Application is ApwnApplication)
				{
					(Application as ApwnApplication).SetFileAlreadyOpened(filename);
				}
                // The document only takes the new path after the save block completes without an
                // exception. Title, recent files and project tree below all read that path.
                IsUntitled = false;
                _case.CaseFilePath = filename;

                (Application as ApwnApplication).ApplicationTitle = ApwnApplication.FormatAppliactionTitle(Path.GetFileName(_case.CaseFilePath));
                // update the file menu MRU items
                (Application as ApwnApplication).UpdateFileMRU(filename);

                //Update the project tree caption
                this.UpdateAllForms(new UpdateAllEventArgs(), this);

                // This uses the window from the save block without a null check. It relies on an
                // active shell window existing at this point.
                foreach (ScreenContentControl screen in applicationControler.SelectScreens(
                                (ssc) => ssc.ScreenFactoryKey == ScreenFactoryKeys.FlowsheetScreenFactory))
                {
                    (screen as ApwnFlowsheetControl).AfterSaveAs();
                }

                if (_editCompoundFileCommand != null)
                {
                    _editCompoundFileCommand.RaiseCanExecuteChanged();
                }

                if (SaveFlag)
                {
                    if (_dispatcher != null)
                    {
                        // The reset is queued at Input priority so it runs after pending change
                        // notifications from the save. Otherwise those notifications could mark
                        // the document as modified again.
                        _dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(resetModifyFlag));
                    }
                    else
                    {
                        resetModifyFlag();
                    }
                }

                if (!SystemEnvironment.IsAspenProperties)
                {
                    if (isCompoundDocSaveAs)
                    {
                        UnityContainer.Resolve<IEventAggregator>().GetEvent<AOLAfterSaveCompoundFileEvent>().Publish(new AOLAfterSaveCompoundFileEventArgs { FileFullName = filename });
                    }

                    // The PSV dirty state is only cleared when every step above kept SaveFlag set.
                    if (SaveFlag)
                    {
                        ClearPsvDocumentIsDirty();
                    }
                }

                ReFreshAfterSave = true;
               
                // SaveFlag only marks an active save-as and is cleared before returning. Later
                // code cannot read it as the result of the last save.
                SaveFlag = false;
                bDirectoryChanged = false;

                // update the icon if the directory or filename has changed
                UpdateEnergyAnalysisStatus();

                Mouse.OverrideCursor = null;
                //add code to lock the new DKF files.
                lockCaseFile();
                return;

            }
           
        }

        /// <summary>
        /// Copies files, and optionally whole subtrees, into the destination. Destination
        /// directories are created as needed.
        /// </summary>
        public static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            // Get the subdirectories for the specified directory.
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);
            DirectoryInfo[] dirs = dir.GetDirectories();
            
            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException( "Source directory does not exist or could not be found: " + sourceDirName);
            }
            // If the destination directory doesn't exist, create it.
            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            // Get the files in the directory and copy them to the new location.
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                // The comparison is ordinal and case-sensitive, so only the exact name
                // "PROJECT.LCK" is skipped.
                if (!file.Name.Equals("PROJECT.LCK"))       // don't copy a lock file
                {
                    string temppath = System.IO.Path.Combine(destDirName, file.Name);
                    // With overwrite off, an existing file at the destination throws IOException.
                    // The save-as caller swallows that exception, so the copy stops early without
                    // any message.
                    file.CopyTo(temppath, false);      // don't force overwrite
                }
            }

            // If copying subdirectories, copy them and their contents to new location.
            if (copySubDirs)
            {
                // The subdirectory list was read before the destination was created. Copying into
                // a folder nested inside the source therefore does not recurse into itself.
                foreach (DirectoryInfo subdir in dirs)
                {
                    string temppath = System.IO.Path.Combine(destDirName, subdir.Name);
                    DirectoryCopy(subdir.FullName, temppath, copySubDirs);
                }
            }
        }

        /// <summary>
        /// Save-as is disabled until a connected case exists, and while a simulation is running.
        /// </summary>
        private bool CanExecuteSaveAsCommand(object arg)
        {
            // when not initialized yet
            if (_case == null || !_case.IsConnected)
            {
                return false;
            }

            // If it is simulation mode, it can not save to a different name
            if (!IsSimNotRunning)
            {
                return false;
            }

            return true;
        }

        void UpdateEnergyAnalysisStatus()
        {
            var applicationControler = (Application as IShellApplication).ActiveWindow as ValvoTec.ValvoTecWindow;
            // Command states are only refreshed when the energy analysis group is the selected
            // navigator group, compared ignoring case.
            if (applicationControler == null || applicationControler.NavigatorBar == null || applicationControler.NavigatorBar.SelectedGroup == null || 
                String.Compare(applicationControler.NavigatorBar.SelectedGroup.Key, NavigationGroupKeys.EnergyAnalysisGroup, true) != 0)
            {
                return;
            }
            RaiseEnergyAnalysisCommandCanExecuteChanged("StartEACCommand", "EACRefreshCommand", "AddSavingPotentialsCommand",
                "AddScenarioCommand", "RemoveScenarioCommand", 
                "CompareScenariosCommand", "ModifyXchangerCommand", "AddXchangerCommand",
                "RelocateXchangerCommand", "ViewCopyIndepentlyCommand");
        }

        /// <summary>
        /// Each name is raised as a property change on the shell window so the matching command's
        /// state is evaluated again. The window is assumed non-null, which the caller checks first.
        /// </summary>
        void RaiseEnergyAnalysisCommandCanExecuteChanged(params string[] propertyNames)
        {
            var applicationControler = (Application as IShellApplication).ActiveWindow as ValvoTec.ValvoTecWindow;
            foreach (string propertyName in propertyNames)
            {
                applicationControler.OnPropertyChanged(propertyName);
            }
        }
        #endregion
    }
}
