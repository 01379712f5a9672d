/*
 * Handles the economics commands, the temporary economics files and the Save command for the
 * document. Each economics command is gated on IsEconomicsAnalysisActivated and then on the
 * economics helper's CanExecute or status. TempEconFileNames is the shared list of temporary
 * scenario files, each kept at <tempDir>\<name>Cost\<scenario>\<scenario>.izp with a matching .szp
 * beside it. SaveTempEconFiles adds to that list, DeleteScenario and CleanUpTempEconFileStuff
 * remove from it, and the restore methods copy its files next to a real case file.
 * ExecuteSaveCommand runs the whole save pipeline: it flushes pending edits, writes the temporary
 * economics files, saves the UI state, saves the case, and finally resets the modified flag if the
 * save succeeded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.LanroVex.Modules.ApwnFlowsheet;
using BelneLia.LanroVex.Modules.SpecChemPlot;
using BelneLia.LanroVex.UnmanagedWrapper;
using ValvoTec;
using ValvoTec.Infrastructure;
using BelneLia.LanroVex.AddInContracts;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.MMForms.CustomForms;
using BelneLia.Visualisation.CommonShell;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Commands;
using Microsoft.Practices.Unity;

using System.Threading;
using System.Text;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    public sealed partial class ApwnDocument : DependencyObject, IApwnDocument
    {
        /// <summary>
        /// Starts an economic evaluation. When a post-run list exists, the evaluation is queued on
        /// it once, and the helper is passed a native pointer to the callback delegate. If the
        /// helper returns 1, the solver is run and _economicsAnalysisAfterRun is set to the run
        /// mode. Any other result only refreshes the shell status.
        /// </summary>
        public void Evaluate()
        {
            if (IsEconomicsAnalysisActivated)
            {
                if (null != _lstPostRunProcessing)
                {
                    // The Contains check keeps repeated Evaluate calls from queuing the economic
                    // evaluation more than once.
                    if (!_lstPostRunProcessing.Contains(PostRunProcessing.EconomicEvaluation))
                    {
                        _lstPostRunProcessing.Add(PostRunProcessing.EconomicEvaluation);
                        _econRequestLevel = (Int32)FRMode.feEcon;
                    }
                }
                // The return value 1 is the only result that starts a solver run from here.
                if (1 == _economicsAnalysisHelperNew.Evaluate(Marshal.GetFunctionPointerForDelegate(EconCallBackPtrNew), 0))
                {
                    Case.InvokeAction("Top.Solver", "Run");
                    _economicsAnalysisAfterRun = (Int32)FRMode.feRun;
                }
                else
                {
                    _economicsAnalysisHelperNew.UpdateShellStatus();
                }
            }
            return;
        }

        public bool CanEvaluate()
        {
            return IsEconomicsAnalysisActivated ? _economicsAnalysisHelperNew.CanExecute() : false;
        }

        public void OpenInvestmentAnalysis()
        {
            if (IsEconomicsAnalysisActivated)
            {
                _economicsAnalysisHelperNew.OpenInvestmentAnalysis();
            }
        }
        /// <summary>
        /// Investment analysis needs the status to be at least ecValidated and not ecEvaluating.
        /// This relies on the integer order of the ECStatus values. It also needs the helper's
        /// CanExecute, and it returns false when economics is not activated.
        /// </summary>
        public bool CanOpenInvestmentAnalysis()
        {
            bool bRet = false;
            if (IsEconomicsAnalysisActivated)
            {
                int iStatus = GetCurrentIcarusStatus();
                if (iStatus >= (Int32)EconomicAnalysisHelp.ECStatus.ecValidated
                 && iStatus != (Int32)EconomicAnalysisHelp.ECStatus.ecEvaluating)
                    bRet = _economicsAnalysisHelperNew.CanExecute();
            }
            return bRet;
        }

        /// <summary>
        /// Returns 0 when economics is not activated. Otherwise it returns the helper's status and
        /// discards the locking-application string that the helper also reports.
        /// </summary>
        public int GetCurrentIcarusStatus()
        {
            int iStatus = 0;
            if (IsEconomicsAnalysisActivated)
            {
                string pLockedByApp;
                _economicsAnalysisHelperNew.GetStatus(out iStatus, out pLockedByApp);
            }
            return iStatus;
        }

        public bool CanViewEquipment()
        {
            return IsEconomicsAnalysisActivated ? _economicsAnalysisHelperNew.CanExecute() : false;
        }
        /// <summary>
        /// Always true. It does not depend on the activation state.
        /// </summary>
        public bool IsEconomicsDashboardEnabled
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Deletes the current scenario through the helper and returns the helper's result, or 0
        /// when economics is not activated. Only when the result is 1 are the scenario's files
        /// removed from disk and from TempEconFileNames.
        /// </summary>
        public int DeleteScenario()
        {
            int result = 0;
            string scenarioToDelete = null;
            if (IsEconomicsAnalysisActivated)
            {
                // The scenario name is read before DeleteScenario is called, so the cleanup below
                // uses the name of the scenario that is being deleted.
                scenarioToDelete = _economicsAnalysisHelperNew.ScenarioName();

                result = _economicsAnalysisHelperNew.DeleteScenario();
            }
            if (1 == result && scenarioToDelete != null)
            {
                //remove...
                string dir = Path.GetDirectoryName(Case.CaseFilePath) + "\\" + Path.GetFileNameWithoutExtension(Case.CaseFilePath) + @"Cost\" + scenarioToDelete;
                // The cost directory sits beside the case file as
                // <caseDir>\<caseName>Cost\<scenario>. For example, a case named Plant with
                // scenario Base gives <caseDir>\PlantCost\Base.
                HelperFuncs.RemoveCostDir(dir, true);

                // Only the first temp file whose base name equals the scenario name is handled.
                foreach (string f in TempEconFileNames)
                {
                    if (scenarioToDelete == Path.GetFileNameWithoutExtension(f))
                    {
                        DeleteATempEconFile(f);

                        if (TempEconFileNames.Contains(f))
                        {
                            TempEconFileNames.Remove(f);
                        }
                        // The break is required: Remove has just changed TempEconFileNames, and
                        // continuing the foreach would throw.
                        break;
                    }
                }
            }
            return result;
        }

        public bool CanDeleteScenario()
        {
            return IsEconomicsAnalysisActivated ? _economicsAnalysisHelperNew.CanExecute() : false;
        }

        /// <summary>
        /// Writes the current scenario into a temporary backup and records the scenario's .izp path
        /// in TempEconFileNames. It reuses the temp directory of an existing entry for this
        /// scenario, or creates a new randomly named directory under the system temp path.
        /// </summary>
        public void SaveTempEconFiles()
        {
            string existingAPWZTempDir = null;

            string current = _economicsAnalysisHelperNew.ScenarioName();

            foreach (string f in TempEconFileNames)
            {
                if (current == Path.GetFileNameWithoutExtension(f))
                {
                    // Three levels up from <tempDir>\<name>Cost\<scenario>\<scenario>.izp is
                    // <tempDir>, which is the directory to reuse.
                    existingAPWZTempDir = Directory.GetParent(Directory.GetParent(Directory.GetParent(f).FullName).FullName).FullName;
                    break;
                }
            }

            string apwzPath = null;
            if (null == existingAPWZTempDir)
            {
                // A random file name without its extension becomes both the new directory name and
                // the base name of the backup file.
                apwzPath = Path.GetFileNameWithoutExtension(Path.GetRandomFileName());
                existingAPWZTempDir = Path.GetTempPath() + apwzPath;
                Directory.CreateDirectory(existingAPWZTempDir);
            }
            // When an existing directory was reused, the name is taken from its last path segment.
            // This keeps apwzPath matching the directory in both branches.
            if (null == apwzPath)
            {
                int index = existingAPWZTempDir.LastIndexOf("\\");
                apwzPath = existingAPWZTempDir.Substring(index + 1);
            }
            String output = null;

            // For example, with a directory named ab12 this gives <temp>\ab12\ab12.bkp.
            string newTempFileName = existingAPWZTempDir + "\\" + apwzPath + ".bkp";

            int iRet;

            _economicsAnalysisHelperNew.SaveScenarioAs(newTempFileName, out iRet, out output);

            // Any non-null error text from the helper is shown, and the method returns without
            // recording a path.
            if (output != null)
            {
                MMMessageBox.Show(string.Format(ApwnResources.ErrorSaveCost, output),
                                              SystemEnvironment.ApplicationName,
                                              MMMessageBoxButton.OK,
                                              MMMessageBoxImage.Error,
                                              false,
                                              1,
                                              "apwn.chm",
                                              -1);
                return;
            }
            // The recorded path uses the same layout that SaveTempEconFiles, GetTempEconFileName
            // and RestoreEconFiles walk back through. For example,
            // <temp>\ab12\ab12Cost\Base\Base.izp.
            string icFileName = existingAPWZTempDir + "\\" + apwzPath + @"Cost\" + current + @"\" + current + ".izp";

            // Duplicates are skipped, so saving the same scenario again adds no second entry.
            if (!TempEconFileNames.Contains(icFileName))
            {
                TempEconFileNames.Add(icFileName);
            }
        }

        /// <summary>
        /// Holds the status that ExecuteSaveCommand fills in after a non-compound scenario save.
        /// </summary>
        public int savedIcaursStatus
        {
            get { return _savedIcarusStatus; }
            set { _savedIcarusStatus = value; }
        }

        /// <summary>
        /// Deletes a temp .izp file and its .szp sibling. It then removes the scenario directory,
        /// the Cost directory and the temp root, moving up one level at a time while each holds no
        /// files. Every exception is swallowed, including the one Directory.Delete throws when
        /// subdirectories remain. Cleanup therefore stops quietly and never fails the caller.
        /// </summary>
        private void DeleteATempEconFile(string fname)
        {
            try
            {
                if (File.Exists(fname))
                {
                    File.Delete(fname);
                }
                // The .szp file is checked separately, so it is removed even when the .izp file is
                // already gone.
                string szpFileToRemove = Path.ChangeExtension(fname, "szp");
                if (File.Exists(szpFileToRemove))
                {
                    File.Delete(szpFileToRemove);
                }
                string directory = Path.GetDirectoryName(fname);
                if (Directory.Exists(directory) && Directory.GetFiles(directory).Length == 0)
                {// if Cost\\Scenario directory is empty, then delete it
                    Directory.Delete(directory);

                    string dotCostDir = Directory.GetParent(directory).FullName;

                    if (Directory.Exists(dotCostDir) && Directory.GetFiles(dotCostDir).Length == 0)
                    {//if Cost directory is empty then delete it
                        Directory.Delete(dotCostDir);

                        string apwzTempDir = Directory.GetParent(dotCostDir).FullName;
                        if (Directory.Exists(apwzTempDir) && Directory.GetFiles(apwzTempDir).Length == 0)
                        {
                            Directory.Delete(apwzTempDir);
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Deletes every recorded temp file and then empties the list. When the list is already
        /// empty, the method returns at once.
        /// </summary>
        public void CleanUpTempEconFileStuff()
        {
            if (TempEconFileNames.Count == 0)
                return;
            foreach (string fname in TempEconFileNames)
            {
                DeleteATempEconFile(fname);
            }
            TempEconFileNames.Clear();
        }

        /// <summary>
        /// Returns the first recorded path whose base name equals the scenario name from
        /// EconomicAnalysisHelp.CostRecordScenarioName, or null when no entry matches.
        /// </summary>
        private string GetTempEconFileName()
        {
            string current = EconomicAnalysisHelp.CostRecordScenarioName();
            foreach (string f in TempEconFileNames)
            {
                if (current == Path.GetFileNameWithoutExtension(f))
                {
                    return f;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns a value only when a temp file exists and filepath is null. In that case it
        /// returns the backup path, rebuilt the same way SaveTempEconFiles builds it, for example
        /// &lt;temp&gt;\ab12\ab12.bkp. With a filepath, it copies the temp .izp and .szp to the IC
        /// file location for that path and returns null.
        /// </summary>
        private string RestoreEconFiles(string filepath)
        {
            string existingAPWZTempDir = null;

            string tempFile = GetTempEconFileName();
            if (null != tempFile)
            {
                if (null == filepath)
                {// filepath/Save As may be null - they closed Save As dialog through X.
                    existingAPWZTempDir = Directory.GetParent(Directory.GetParent(Directory.GetParent(tempFile).FullName).FullName).FullName;
                    int index = existingAPWZTempDir.LastIndexOf("\\");
                    string tempFilename = existingAPWZTempDir.Substring(index + 1);
                    string newTempFileName = existingAPWZTempDir + "\\" + tempFilename + ".bkp";

                    return newTempFileName;
                }
                else
                {
                    string icFile = EconomicAnalysisHelp.GetICFileName(filepath);
                    // Any IO failure, including a missing .szp source, is swallowed. The copy may
                    // then be left partly done.
                    try
                    {
                        if (File.Exists(tempFile))
                        {
                            string dir = Path.GetDirectoryName(icFile);
                            if (!Directory.Exists(dir))
                            {
                                Directory.CreateDirectory(dir);
                            }
                            // File.Copy without overwrite throws when the target exists, so
                            // existing targets are deleted first.
                            if (File.Exists(icFile))
                            {
                                File.Delete(icFile);
                            }

                            File.Copy(tempFile, icFile);

                            string szpSource = Path.ChangeExtension(tempFile, "szp");
                            icFile = Path.ChangeExtension(icFile, "szp");
                            if (File.Exists(icFile))
                            {
                                File.Delete(icFile);
                            }
                            File.Copy(szpSource, icFile);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Publishes the temp .szp path as the TempICFileName global. This happens only outside
        /// Properties mode, for a compound (.apwz) save, and while economics is not activated.
        /// ExecuteSaveCommand first sets the value to "Nothing", so this overwrites it before the
        /// case is saved.
        /// </summary>
        private void SaveCostFileNameForCompoundDoc(bool isCompoundFile)
        {
            if (!SystemEnvironment.IsAspenProperties)
            {
                if (isCompoundFile)
                {
                    if (!IsEconomicsAnalysisActivated)
                    {
                        //103481, for apwz, replace rc.izp with <scenario>.szp in temp file location
                        string tempFile = GetTempEconFileName();
                        if (null != tempFile)
                        {
                            tempFile = Path.ChangeExtension(tempFile, "szp");

                            HelperFuncs.SetGlobalTableValue("TempICFileName", tempFile);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies every recorded temp scenario next to the IC file of filepath. Each scenario goes
        /// into a sibling directory of the IC file's folder, named after the scenario, as
        /// &lt;scenario&gt;.izp plus &lt;scenario&gt;.szp. A failure on one file is swallowed and
        /// the loop moves on to the next.
        /// </summary>
        public void RestoreAllEconFiles(string filepath)
        {
            string icFile = EconomicAnalysisHelp.GetICFileName(filepath);

            foreach (string f in TempEconFileNames)
            {
                try
                {
                    if (File.Exists(f))
                    {
                        // The parent of the IC file's directory is used as the root, so all
                        // scenarios end up side by side under it.
                        string dir = Directory.GetParent(Path.GetDirectoryName(icFile)).FullName;
                        dir = dir + "\\" + Path.GetFileNameWithoutExtension(f);

                        if (!Directory.Exists(dir))
                        {
                            Directory.CreateDirectory(dir);
                        }
                        string costFile = dir + "\\" + Path.GetFileNameWithoutExtension(f) + ".izp";
                        if (File.Exists(costFile))
                        {
                            File.Delete(costFile);
                        }
                        File.Copy(f, costFile);

                        string szpSource = Path.ChangeExtension(f, "szp");
                        costFile = Path.ChangeExtension(costFile, "szp");
                        if (File.Exists(costFile))
                        {
                            File.Delete(costFile);
                        }
                        File.Copy(szpSource, costFile);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        public EnergyAnalysisHelp EnergyAnalysisHelper
        {
            get
            {
                return _energyHelper;
            }
            set
            {
                _energyHelper = value;
            }
        }

        public FlareAnalysisHelp FlareAnalysisHelper
        {
            get
            {
                return _flareHelper;
            }
            set
            {
                _flareHelper = value;
            }
        }

        public EDRHeatExchangerHelp EDRHeatExchangerHelper
        {
            get
            {
                return _EDRHeatExchangerHelper;
            }
            set
            {
                _EDRHeatExchangerHelper = value;
            }
        }

        public bool ScriptRunning { get; set; }

        /// <summary>
        /// Case versions above 1000 are divided by 100 with integer division. For example, 3650
        /// becomes 36, while 36 is returned unchanged.
        /// </summary>
        public int FileVersionNumber
        {
            get
            {
                int iVersion = MMVersionHelper.MVGetCaseVersion();
                if (iVersion > 1000)
                {
                    iVersion = iVersion / 100;
                }
                return iVersion;
            }
        }
        #region Commands
        /// <summary>
        /// Created once, on first access. It binds Ctrl+S to the window that is active at that
        /// moment.
        /// </summary>
        public System.Windows.Input.ICommand SaveCommand
        {
            get
            {
                return _saveCommand ??
                          (_saveCommand = new ApwnCommand<object>(ExecuteSaveCommand, CanExecuteSaveCommand, (Application as IShellApplication).ActiveWindow as ValvoTecWindow, new KeyGesture(Key.S, ModifierKeys.Control)));
            }
        }
        /// <summary>
        /// Saves the case in a fixed order. Pending edits are stored first, then the temporary
        /// economics files, the simulation panel state, custom forms, flowsheets, spec chem plots
        /// and shell settings. Only then does the SaveDocument custom action run. SaveFlag starts
        /// as true, and any caught failure sets it to false. A false SaveFlag skips the saved-flag
        /// update, the modified-flag reset and the PSV dirty clear, and SaveFlag is set to false
        /// again at the end.
        /// </summary>
        private void ExecuteSaveCommand(object arg)
        {
            // unlockCaseFile is always called because it comes first in the expression. An
            // untitled case is also marked for relocking.
            bool relockCaseFile = unlockCaseFile() || IsUntitled;

            Mouse.OverrideCursor = Cursors.Wait;
            SaveFlag = true;
            var window = (Application as IShellApplication).ActiveWindow as ValvoTecWindow;
            if (window != null)
            {
                window.CloseApplicationMenu();

                // Apply store value if possible
                window.UnityContainer.Resolve<IEventAggregator>().GetEvent<StoreValueEvent>().Publish(new StoreValueEventArgs());
                // In Simulation Wizard mode the simulation environment is restored and marked as
                // saved before the case is written.
                if (ProblemModes.SimulationWizard == ActiveMode)
                {
                    window.RestoreSimEnvironment();
                    window.SimEnvironmentSaved = true;
                }

            }
            // Untitled cases go to Save As. The early return also skips the relock step at the end
            // of this method.
            if (this.IsUntitled)
            {
              SaveFlag = false;
              // Case is untitled. Redirect to SaveAs command.
              this.ExecuteSaveAsCommand(arg);

              //Cursors do not work when a SaveAsDialog box is displayed
              Mouse.OverrideCursor = null;
              return;
            }
            if (!SystemEnvironment.IsAspenProperties && null != this.UnityContainer)
            {
                this.UnityContainer.Resolve<IEventAggregator>().GetEvent<AOLSaveEvent>().Publish(new AOLSaveEventArgs());
            }
            #region Handle Energy, Economic and Flare files
            // The global is reset on every save. SaveCostFileNameForCompoundDoc may overwrite it
            // later for compound files.
            HelperFuncs.SetGlobalTableValue("TempICFileName", "Nothing");

            String caseFilePath = _case.CaseFullFilePath;
            string ext = Path.GetExtension(caseFilePath);
            // Only the .apwz extension counts as compound, compared without regard to case. Every
            // other extension takes the non-compound scenario save further down.
            bool isCompoundFileSave = string.Equals(ext, ".apwz", StringComparison.CurrentCultureIgnoreCase);
            if (!SystemEnvironment.IsAspenProperties)
            {
                if (isCompoundFileSave)
                {
                    //Energy analysis
                    this.UnityContainer.Resolve<IEventAggregator>().GetEvent<AOLBeforeSaveCompoundFileEvent>().Publish(new AOLBeforeSaveCompoundFileEventArgs()
                    {
                        FileFullName = _case.CaseFullFilePath
                    });
                }
            }
            // Runs whenever a helper exists, whether or not economics is activated, so the temp
            // backup is refreshed before the case is saved.
            if (null != _economicsAnalysisHelperNew)
            {
                SaveTempEconFiles();
                _economicsAnalysisHelperNew.UpdateIcarusStatus();
            }

            #endregion
            // Tell the simulation control to save it's environment
            string pillsBoxPath = this.UnityContainer.Resolve<IApwnSimulationViewModel>().Save();
            // The path is handed to the case only when it is non-empty. A failure of the custom
            // action marks the save as failed but does not stop the remaining steps.
            if (!string.IsNullOrEmpty(pillsBoxPath))
            {
                try
                {
                    _case.InvokeAction("Top.appModelV8.Custom Actions", "SetControlPanelPersist", pillsBoxPath);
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
            // Raise store values command again as dirty flag will be cleared at ApWn level after save
            if (null != this.UnityContainer)
            {
                this.UnityContainer.Resolve<IEventAggregator>().GetEvent<BeforeSavingEvent>().Publish(new BeforeSavingEventArgs());
            }
            // Save custom form layouts
            CxsNode[] customFormNodes = DataHelper.FindAllCustomForms(_case);
            if (_case != null && customFormNodes != null)
            {
                for (int formIndex = 0; formIndex < customFormNodes.Length; formIndex++)
                {
                    DataHelper.UpdateCustomFormLayout(customFormNodes[formIndex], _provider);
                }
            }
            //save framework screen
            ValvoTecWindow win = (Application as IShellApplication).ActiveWindow as ValvoTecWindow;
            if (win != null)
            {
              //Aspen Zephyr graph view ADS
              if (TopFlowsheet != null)
              {
                ApwnNewFlowsheetControl.SaveADS(TopFlowsheet);
              }

              //continue to WebUI save
              foreach (var screen in win.SelectScreens(ssc => ssc.ScreenFactoryKey == ScreenFactoryKeys.FlowsheetScreenFactory))
              {
                var fsCtrl = screen as ApwnFlowsheetControl;
                fsCtrl.BeforeSaveOrClose();

              }

            }
            //save the spec chem plot models
            win = (Application as IShellApplication).ActiveWindow as ValvoTecWindow;
            if (win != null)
            {
                //Now for each spec chem plot screen create a copy for the clipboard that has only
                //selected records
                foreach (var view in win.SelectScreens(ssc => ssc.ScreenFactoryKey == ScreenFactoryKeys.SpecChemPlotScreenFactory))
                {
                    SpecChemPlotScreen ssc = view as SpecChemPlotScreen;
                    if (ssc != null && ssc.SpecChemPlotControl != null)
                    {
                        SpecChemPlotContextMenuHelper helper = ssc.SpecChemPlotControl.ContextMenuHelper;
                        // A plot record is saved only when that screen's command exists and
                        // reports that it can run.
                        if (helper.SavePlotRecordCommand != null && helper.SavePlotRecordCommand.CanExecute(null))
                        {
                            helper.SavePlotRecordCommand.Execute(null);
                        }
                    }
                }
            }

            try
            {
                // The shell settings file is written just before SaveDocument and deleted right
                // after it, on success and in every catch branch.
                ShellSettingsSerializer.SaveDocumentShellSettings(UnityContainer, _strshellsettingfile);

                SaveCostFileNameForCompoundDoc(isCompoundFileSave);
                #region Apply changes to Case
                _case.InvokeAction("Top.appModelV8.Custom Actions", "SaveDocument", Case.CaseFullFilePath);

                DeleteShellSettingsFile();
                //#100074, update the remote case file after Case->Save
                var app = Application as ApwnApplication;
                if (app != null)
                {
                    app.SaveRemoteCaseFile(Case.CaseFullFilePath);
                }

                #endregion

            }
            catch (CxsException)
            {
                DeleteShellSettingsFile();
                SaveFlag = false;
            }
            catch (COMException)
            {
                DeleteShellSettingsFile();
                SaveFlag = false;
            }
            catch (Exception)
            {

                DeleteShellSettingsFile();
                SaveFlag = false;
            }

            //#103616 - Guess User Forgot To Click Save As... Button
            var shellApp = Application as ApwnApplication;
            if (shellApp != null && SaveFlag)
            {
              shellApp.SetCopiedTempFileOrDirectorySavedFlag(this.Case.CaseFullFilePath);
            }

            // For non-compound files, economics data is saved separately. Without a helper, the
            // temp files are copied beside the case and the return value is ignored. With a
            // helper, the scenario is saved against the case path and any error text fails the
            // save.
            if (!isCompoundFileSave)
            {
                if (null == _economicsAnalysisHelperNew)
                {
                    RestoreEconFiles(_case.CaseFilePath);
                }
                else
                {
                    int iRet;
                    string bstrErrorMessage = null;
                    // save scenario with a new name
                    _economicsAnalysisHelperNew.SaveScenarioAs(Case.CaseFullFilePath, out iRet, out bstrErrorMessage);
                    if (bstrErrorMessage != null)
                    {
                        MMMessageBox.Show(ApwnResources.ErrorSaveCost + bstrErrorMessage,
                                                      SystemEnvironment.ApplicationName,
                                                      MMMessageBoxButton.OK,
                                                      MMMessageBoxImage.Error,
                                                      false,
                                                      1,
                                                      "apwn.chm",
                                                      -1);
                        SaveFlag = false;
                    }

                    // The status is captured after the scenario save and exposed through
                    // savedIcaursStatus.
                    _economicsAnalysisHelperNew.GetStatus(out _savedIcarusStatus, out string lockby);
                }
            }
            if (SaveFlag)
            {
              // The reset is queued at Input priority, so it runs after the work already queued on
              // the dispatcher. Without a dispatcher it runs at once.
              if (_dispatcher != null)
              {
                //#98845 Want to do minimal delay, but want to wait until ApplyGetRecords() is finish updating the contents
                _dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(() =>
                {
                  resetModifyFlag();
                }));
              }
              else
              {
                resetModifyFlag();
              }
            }

            if (!SystemEnvironment.IsAspenProperties)
            {
                // The after-save compound event is published whether or not the save succeeded,
                // pairing it with the before-save event.
                if (isCompoundFileSave)
                {
                    //Energy analysis
                    this.UnityContainer.Resolve<IEventAggregator>().GetEvent<AOLAfterSaveCompoundFileEvent>().Publish(new AOLAfterSaveCompoundFileEventArgs()
                    {
                        FileFullName = _case.CaseFullFilePath
                    });
                }
                if (SaveFlag)
                    this.ClearPsvDocumentIsDirty();
            }
            ReFreshAfterSave = true;
            SaveFlag = false;
            #region Setting Open Path
            // When no open path is set, a compound save records its root file as the open path.
            if (isCompoundFileSave && string.IsNullOrWhiteSpace(this.ActualOpenPath))
            {
                openDocPath = this.CompoundDocRootFile;
            }
            #endregion
            Mouse.OverrideCursor = null;

            // The lock is taken again only when the case was unlocked above or was untitled.
            if (relockCaseFile == true)
            {
                lockCaseFile();
            }
        }

        /// <summary>
        /// Saving is allowed only while a case is connected and no simulation is running.
        /// </summary>
        private bool CanExecuteSaveCommand(object arg)
        {
            if (_case == null || !_case.IsConnected)
            {
                return false;
            }
            if (!IsSimNotRunning)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Created once, on first access. Unlike SaveCommand, it has no key gesture.
        /// </summary>
        public System.Windows.Input.ICommand SaveAsCommand
        {
            get
            {
                return _saveAsCommand ??
                          (_saveAsCommand = new DelegateCommand<object>(ExecuteSaveAsCommand, CanExecuteSaveAsCommand));
            }

        }

        /// <summary>
        /// Looks for a named mutex built from the Base64 form of the UTF-8 bytes of a fixed prefix
        /// plus the lowercased path. Lowercasing makes the check ignore the case of the path.
        /// OpenExisting throws when no such mutex exists, and every exception leads to false.
        /// </summary>
        private bool IsFileAreadyOpened(string filePath)
        {
            try
            {
                string mutextId = Convert.ToBase64String(Encoding.UTF8.GetBytes(@"LanroVex" + filePath.ToLowerInvariant()));
                System.Threading.Mutex mObj = Mutex.OpenExisting(mutextId);
                if (mObj != null)
                {
                    mObj.Close();
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }
        #endregion
    }
}
