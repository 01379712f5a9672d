/*
 * Handles auxiliary-file events for a case by registering itself with the container's
 * IAuxiliaryFileManager when it is constructed. It does nothing on recovery, save, quit or backup
 * events. Its one active hook is OnSaveAs, which carries the case's .dbs file over to the new case
 * path.
 */
using System;
using System.IO;
using Microsoft.Practices.Unity;
using BelneLia.ActivationDashboard.Infrastructure.Contracts;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    public class OLIAuxiliaryFilesProvider : IAuxiliaryFilesProvider 
    {


        private IUnityContainer _UnityContainer;

        public IUnityContainer UnityContainer
        {
            get { return _UnityContainer; }
            set { _UnityContainer = value; }
        }


        public OLIAuxiliaryFilesProvider(IUnityContainer container)
        {            
            this.UnityContainer = container;
            try
            {
                // If resolving the manager or registering fails, the error is swallowed, so the
                // provider is still constructed but stays unregistered.
                container.Resolve<IAuxiliaryFileManager>().RegisterHandler(this);
            }
            catch (Exception)
            {
            }
        }      

        #region IAuxiliaryFilesProvider Members

        public string[] CreateRecoveryFiles(string casepath, string recoverycasepath)
        {
            // Returns null rather than an empty array, so this handler reports no recovery files.
            return null;
        }

        public void DeleteRecoveryFiles(string casepath, string recoverycasepath)
        {            
        }

        public string[] RestoreRecoveryFiles(string casepath, string recoverycasepath)
        {
            return null;
        }

        public void OnSave(string casepath)
        {
        }

        /// <summary>
        /// Copy the case's .dbs file next to the new case path if it is not there yet.
        /// </summary>
        /// <param name="casepath"></param>
        /// <param name="newcasepath"></param>
        public void OnSaveAs(string casepath, string newcasepath)
        {
            // For example, a newcasepath of b.bkp gives b.dbs in the same folder, and an existing
            // .dbs there is left untouched.
            string dbsPath = Path.ChangeExtension(newcasepath, ".dbs");
            if (!File.Exists(dbsPath))
            {
                string oldDbsPath = Path.ChangeExtension(casepath, ".dbs");
                if (File.Exists(oldDbsPath))
                {
                    try
                    {
                        // Any copy error is swallowed, so OnSaveAs never throws and the new case
                        // is simply left without a .dbs file.
                        File.Copy(oldDbsPath, dbsPath, true);
                    }
                    catch
                    {

                    }
                }
            }
        }

        public void OnQuit(string casepath)
        {
        }

        public void DeleteRecoveredFiles(string casepath)
        {
        }
        #endregion

        public void CascadeBackups(string casepath, int number_to_save)
        {
           
        }

    }
}
