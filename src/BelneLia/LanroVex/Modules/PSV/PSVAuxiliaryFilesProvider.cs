using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Practices.Unity;
using BelneLia.ActivationDashboard.Infrastructure.Contracts;
using BelneLia.EquipmentAnalysis.UserInterface;
using BelneLia.LanroVex.Infrastructure;
namespace BelneLia.LanroVex.Modules.PSV
{
    /// <summary>
    /// Handles the pressure-relief tool's .mdb file that sits beside the case file during recovery
    /// and backup.
    /// </summary>
    public class PSVAuxiliaryFilesProvider:IAuxiliaryFilesProvider
    {
        private IUnityContainer _UnityContainer; 
        public IUnityContainer UnityContainer
        {
            get 
            {
                return _UnityContainer;
            }
            set
            {
                _UnityContainer = value;
            }
         }

        /// <summary>
        /// Holds only the file from the last CreateRecoveryFiles call, since that call clears it
        /// first.
        /// </summary>
        List<string> RecoveryFiles = new List<string> { };

        /// <summary>
        /// Constructor
        /// Registers the auxiliary file provider to the auxiliary file manager
        /// </summary>
        /// <param name="container">Container</param>
        public PSVAuxiliaryFilesProvider(IUnityContainer container)
        {
            this.UnityContainer = container;

            try
            {
                // A missing or failing auxiliary file manager is ignored, and the provider is then
                // simply not registered.
                container.Resolve<IAuxiliaryFileManager>().RegisterHandler(this);
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Prepares a list of auxiliary files for a given recovery folder, based on
        /// the name of the current case file. Usually called when the AOL client has 
        /// changed the recovery folder.
        /// </summary>
        /// <param name="casepath">Full path to current case file</param>
        /// <param name="recoverycasepath">Full path to location of recoverable case</param>
        public string[] CreateRecoveryFiles(string casepath, string recoverycasepath)
        {
           
            // The recovery file is the recovery case path with an .mdb extension, e.g.
            // C:\rec\case.bkp becomes C:\rec\case.mdb. No file is written here; only the name is
            // returned.
            string psvfilter = Path.ChangeExtension(recoverycasepath, "mdb");
            PSVApplication pSVApplication = this.UnityContainer.Resolve<PSVApplication>();
            IApwnDocument doc = this.UnityContainer.Resolve<IApwnDocument>();
            RecoveryFiles.Clear();
            RecoveryFiles.Add(psvfilter);
            return new[] { psvfilter };
        }

        /// <summary>
        /// Deletes a list of auxiliary files from a given recovery location
        /// Usually called when the AOL client has changed the recovery location.
        /// </summary>
        /// <param name="casepath">Full path to current case file</param>
        /// <param name="recoverycasepath">Full path to location of recoverable case</param>
        public void DeleteRecoveryFiles(string casepath, string recoverycasepath)
        {
            // ".mdb" and "mdb" give the same result with Path.ChangeExtension, so this matches the
            // name built in CreateRecoveryFiles.
            string psvfile = Path.ChangeExtension(recoverycasepath, ".mdb");
            if (File.Exists(psvfile))
            {
                try
                {
                    File.Delete(psvfile);
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// Moves or copies a list of auxiliary files from a given recovery location back into a 
        /// specified case file folder. Usually called when AOL has compled prior to save or 
        /// backup the current case file.
        /// </summary>
        /// <param name="casepath">Full path to current case file</param>
        /// <param name="recoverycasepath">Full path to location of recoverable case</param>
        public string[] RestoreRecoveryFiles(string casepath, string recoverycasepath)
        {
            string psvfilter = Path.ChangeExtension(recoverycasepath, "mdb");
            string casefile = Path.ChangeExtension(casepath, "mdb");
            if (File.Exists(psvfilter))
            {
                try
                {
                    // Copy overwrites the case-side .mdb, and the recovery copy is removed only
                    // after the copy succeeds. Errors are ignored.
                    File.Copy(psvfilter, casefile, true);
                    File.Delete(psvfilter);
                }
                catch (Exception)
                {
                }
            }
            // The case-side name is returned even when no recovery file existed or the copy
            // failed.
            return new[] { casefile };
        }
        /// <summary>
        /// Called when the case file is saved
        /// </summary>
        /// <param name="casepath">full path to case file</param>
        public void OnSave(string casepath)
        {
        }

        /// <summary>
        /// Called when the "save as" command is being executed
        /// </summary>
        /// <param name="casepath">full path to current case file</param>
        /// <param name="newcasepath">full path to new case file</param>
        public void OnSaveAs(string casepath, string newcasepath)
        {
            ((IAuxiliaryFilesProvider)this).OnSave(newcasepath);
        }

        /// <summary>
        /// Called when the application is exiting. Use the event to potentially 
        /// delete old back-up or recovery files
        /// </summary>
        /// <param name="casepath">Full path to current case file</param>
        public void OnQuit(string casepath)
        {
        }
        ///  <summary>
        ///  This is used for deletion of Recovery files after saving
        /// </summary>
        /// <param name="casepath"></param>
        public void DeleteRecoveredFiles(string casepath)
        {
            // The case path is used as the recovery path, so the .mdb beside the saved case is
            // deleted.
            DeleteRecoveryFiles(null, casepath);
        }
        /// <summary>
        /// Perform additional actions at the end of AOL obsr periodic call (optional component)
        /// Performs additional task such a re-numbering the various backup files for the 
        /// given case file path
        /// </summary>
        /// <param name="casepath">Full path to current case file</param>
        /// <param name="number_to_save">Number of back files to keep</param>        
        public void CascadeBackups(string casepath, int number_to_save)
        {
        }
    }
}
