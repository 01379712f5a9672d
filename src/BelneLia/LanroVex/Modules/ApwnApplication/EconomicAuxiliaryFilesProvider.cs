using System;
using System.Linq;
using System.IO;
using Microsoft.Practices.Unity;
using BelneLia.ActivationDashboard.Infrastructure.Contracts;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.UnmanagedWrapper;
using Microsoft.Practices.Composite.Logging;
using BelneLia.LanroVex.Localization;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    /// <summary>
    /// Keeps the cost estimate folder, named after the case file with "Cost" appended, in step with
    /// the case through recovery, save and quit.
    /// </summary>
    public class EconomicAuxiliaryFilesProvider : IAuxiliaryFilesProvider 
    {


        private IUnityContainer _UnityContainer;

        public IUnityContainer UnityContainer
        {
            get { return _UnityContainer; }
            set { _UnityContainer = value; }
        }


        public EconomicAuxiliaryFilesProvider(IUnityContainer container)
        {            
            this.UnityContainer = container;
            // Registration failure is ignored, so the provider can exist without receiving any
            // callbacks.
            try
            {
                container.Resolve<IAuxiliaryFileManager>().RegisterHandler(this);
            }
            catch (Exception)
            {
            }
        }      

        #region IAuxiliaryFilesProvider Members

        string EconomicFilesRecoveryDirectory;

        /// <summary>
        /// Creates the recovery files of the given casepath. Returns the list of recovery files created.
        /// </summary>
        /// <param name="casepath"></param>
        /// <returns></returns>
        public string[] CreateRecoveryFiles(string casepath, string recoverycasepath)
        {
            // No cost files exist in this mode, so no recovery is made.
            if (SystemEnvironment.IsAspenProperties)
            {
                return null;
            }

            ApwnDocument apwnDoc = UnityContainer.Resolve<IApwnDocument>() as ApwnDocument;

            if(apwnDoc==null)
            {
                return null;
            }
                                             
            string tempEmrBackupFile = Directory.GetCurrentDirectory() + @"\" + HelperFuncs.GetEmrBkpFile();
            string RecoverTempEmrBackupFile = Directory.GetCurrentDirectory() + @"\" + HelperFuncs.GetEmrCostDir();

            // Any stale recovery folder in the working directory is cleared first so the copy
            // below does not mix old and new files.
            if (Directory.Exists(RecoverTempEmrBackupFile))
            { 
                HelperFuncs.RemoveCostDir(RecoverTempEmrBackupFile, true);                
            }

            // Example: a case at C:\x\plant.apw gives C:\x\plantCost.
            string EmrCostDir = Path.ChangeExtension(apwnDoc.ActualOpenPath, null) + "Cost";
            if (Directory.Exists(EmrCostDir))
            {
                try
                {
                    ApwnDocument.DirectoryCopy(EmrCostDir, RecoverTempEmrBackupFile, true);
                }
                catch
                {

                }
            }

            // Cost files are restored before SaveScenarioAs writes the scenario to the backup
            // path.
            apwnDoc.RestoreAllEconFiles(tempEmrBackupFile);
                                   
            if(apwnDoc.EconomicsAnalysisHelperNew != null)
            {
                int iErrorCode;
                string strErrorMessage = null;

                apwnDoc.EconomicsAnalysisHelperNew.SaveScenarioAs(tempEmrBackupFile, out iErrorCode, out strErrorMessage);

                //Show an error message if there is an error while saving the cost.
                if (strErrorMessage != null)
                {                                                            
                    MMMessageBox.Show(string.Format(ApwnResources.ErrorSaveCost , strErrorMessage), SystemEnvironment.ApplicationName, MMMessageBoxButton.OK, MMMessageBoxImage.None, false);                               
                }

                //Set the Economics Analysis Status as unmodified to avoid closing dialog while clicking in Ribbon Tabs
                int iIsDirty = 1;

                apwnDoc.EconomicsAnalysisHelperNew.SetIsDirty(iIsDirty);                
                           
            }

            this.EconomicFilesRecoveryDirectory = RecoverTempEmrBackupFile;                      
            
            // The recovery folder path is returned even if the copy above failed silently.
            return new string[] { RecoverTempEmrBackupFile };
        }

        
        /// <summary>
        /// Delete the EMR cost directory of the recovery case.
        /// </summary>
        /// <param name="casepath"></param>
        /// <param name="recoverycasepath"></param>
        public void DeleteRecoveryFiles(string casepath, string recoverycasepath)
        {            
            // Same "Cost" suffix rule as the live case, applied to the recovery case path.
            string path = Path.GetDirectoryName(recoverycasepath) + @"\" + Path.GetFileNameWithoutExtension(recoverycasepath) + "Cost";
            if (Directory.Exists(path))
            {
                try
                {
                    HelperFuncs.RemoveCostDir(path, true);                    
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Restore the EMR cost directory in OLC.
        /// </summary>
        /// <param name="casepath"></param>        
        public string[] RestoreRecoveryFiles(string casepath, string recoverycasepath)
        {
            string emrCostDirInOlc = Path.GetDirectoryName(casepath) + @"\" + Path.GetFileNameWithoutExtension(casepath) + "Cost";
            string emrRecvDirInTemp = Path.GetDirectoryName(recoverycasepath) + @"\" + Path.GetFileNameWithoutExtension(recoverycasepath) + "Cost";
            if (emrRecvDirInTemp != null)
            {
                if (Directory.Exists(emrRecvDirInTemp))
                {
                    try
                    {
                        // The live cost folder is deleted before the copy so no files from the
                        // older state remain.
                        if (Directory.Exists(emrCostDirInOlc))
                        {
                            HelperFuncs.RemoveCostDir(emrCostDirInOlc, true);                            
                        }

                        ApwnDocument.DirectoryCopy(emrRecvDirInTemp, emrCostDirInOlc, true);
                        // The recovery copy is removed only after a successful copy; any failure
                        // leaves both folders as they are.
                        HelperFuncs.RemoveCostDir(emrRecvDirInTemp, true);                        
                        

                    }
                    catch (Exception)
                    {

                    }
                }
            }
            return new string[]{emrCostDirInOlc};
        }

        /// <summary>
        /// Check the files that can be attached in this handler in the given casepath
        /// and on close and save attach them in case.
        /// </summary>
        /// <param name="casepath"></param>
        public void OnSave(string casepath)
        {
            ApwnDocument apwnDoc = UnityContainer.Resolve<IApwnDocument>() as ApwnDocument;

            if (apwnDoc == null)
            {
                return;
            }

            // Runs even when the cost environment is inactive, so files are put back on every
            // save.
            apwnDoc.RestoreAllEconFiles(casepath);

            //Do nothing if Cost Environment is not active
            if (apwnDoc.EconomicsAnalysisHelperNew == null)
            {
                return;
            }           
            
            int iErrorCode;
            string strErrorMessage = null;

            apwnDoc.EconomicsAnalysisHelperNew.SaveScenarioAs(casepath, out iErrorCode, out strErrorMessage);

            //Show an error message if there is an error while saving the cost.
            if (strErrorMessage != null)
            {
                
                MMMessageBox.Show(string.Format(ApwnResources.ErrorSaveCost , strErrorMessage), SystemEnvironment.ApplicationName, MMMessageBoxButton.OK, MMMessageBoxImage.None, false);
               
            }
            
        }

        /// <summary>
        /// Check the files that can be attached in this handler in the given casepath
        /// and on close and save attach them in case.
        /// </summary>
        /// <param name="casepath"></param>
        public void OnSaveAs(string casepath, string newcasepath)
        {
            // Saves cost data under the new path only; the old case's folder is untouched.
            this.OnSave(newcasepath);
        }

        public void OnQuit(string casepath)
        {
            try           
            {
                ApwnDocument apwnDoc = UnityContainer.Resolve<IApwnDocument>() as ApwnDocument;

                if (apwnDoc == null || apwnDoc.EconomicsAnalysisHelperNew == null)
                {
                    return;
                }

                string strErrorMessage = apwnDoc.EconomicsAnalysisHelperNew.CloseScenario();
                //Show an error message if there is an error while saving the cost.
                if (strErrorMessage != null)
                {                    
                    MMMessageBox.Show(string.Format(ApwnResources.ErrorSaveCost, strErrorMessage), SystemEnvironment.ApplicationName, MMMessageBoxButton.OK, MMMessageBoxImage.None, false);
                }

                //reset
                apwnDoc.EconomicsAnalysisHelperNew = null;
            }
            catch (Exception)
            {
                                
            }

        }

        /// <summary>
        /// Remove the recovered files from some other place.
        /// </summary>
        /// <param name="casepath"></param>
        public void DeleteRecoveredFiles(string casepath)
        {
            // The recovered case is passed as the recovery path, so its own "Cost" folder is
            // deleted.
            DeleteRecoveryFiles(null, casepath);
        }
        #endregion



        public void CascadeBackups(string casepath, int number_to_save)
        {
           
        }

    }
}
