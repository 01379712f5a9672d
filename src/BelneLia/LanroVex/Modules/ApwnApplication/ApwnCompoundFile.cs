using BelneLia.CompositeDoc;
using System;
using System.Collections.Generic;
using System.IO;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    /// <summary>
    /// All members share one static AspenPackage and static lists, so overlapping calls would act
    /// on the same package instance.
    /// </summary>
    public class ApwnCompoundFile
    {
        static AspenPackage aspenPackage;

        /// <summary>
        /// One user-added file to put back into the package on save. isLinked true means it is
        /// stored as a link only; otherwise it is embedded.
        /// </summary>
        public class FileToAdd
        {
            public string fullFilePath;
            public bool? isLinked;

            public void SetValue(string nm, bool? isl)
            {
                this.fullFilePath = nm;
                this.isLinked = isl;
            }
        }

        /// <summary>
        /// Null means no list has been built, or it was cleared. Empty means the package had no
        /// user-added parts.
        /// </summary>
        static List<FileToAdd> FilesAddedByUser;

        static string sTempCompoundDir;

        /// <summary>
        /// Creates the package object only when none exists. Callers check for null first, so they
        /// know whether they own it and must release it.
        /// </summary>
        static private void LaunchCompositeDoc()
        {
            if (aspenPackage == null)
                aspenPackage = new AspenPackage();
        }

        static private void ReleaseCompositeDoc()
        {
            if (aspenPackage != null)
                aspenPackage = null;
        }

        /// <summary>
        /// Called when user clicks "close file" 
        /// or opens a file. 
        /// This is to get rid of memories holding the list of files added by users in last open but not saved in a package 
        /// </summary>
        static public void ClearFilesAddedByUser()
        {
            ApwnCompoundFile.FilesAddedByUser = null;
        }

        /// <summary>
        /// Called after package-opened and before requesting to save
        /// This is to capture those files added by users and not added in package 
        /// </summary>
        static public void CreateFilesAddedByUserList(String apwzfile, String directory)
        {
            bool bOpened = false; 

            // Replaced before the package is read, so a failed read leaves a new list, not the
            // previous one. If an exception is thrown, the list keeps only the entries added so
            // far.
            ApwnCompoundFile.FilesAddedByUser = new List<FileToAdd>();

            // just in case when this is called externally without open file
            if (aspenPackage == null)
            {
                LaunchCompositeDoc();
                bOpened = true; // tells whether I opened it
            }

            try
            {
                Package_Open(apwzfile, FileMode.Open);
                IPart[] parts = aspenPackage?.GetParts();
                if (parts != null)
                {
                    foreach (IPart aP in parts)
                    {
                        if (aP != null && aP.AddedByUser) // known as added by user
                        {
                            string filePath = aP?.FilePath;
                            bool? isLinked = aP?.IsLinkOnly;
                            // recreate the logical path from the package directory
                            string fileAddedByUser = ((isLinked == true) ? filePath : directory);
                            if (isLinked != true && !string.IsNullOrWhiteSpace(filePath))
                                fileAddedByUser = fileAddedByUser + @"\" + filePath;

                            fileAddedByUser = fileAddedByUser + @"\" + aP?.Name;
                            FileToAdd FileToAddByUser = new FileToAdd();
                            FileToAddByUser.SetValue(fileAddedByUser, isLinked);

                            ApwnCompoundFile.FilesAddedByUser.Add(FileToAddByUser);
                        }
                    }
                }
                Package_Close();
            }
            catch (Exception)
            {
                //Ignore exception  
            }//END try - catch
            if (bOpened == true)
                ReleaseCompositeDoc();
        }

        /// <summary>
        /// Deletes every part whose extension is ".apsst" from the package file. The comparison
        /// ignores case, so "Run.APSST" also matches.
        /// </summary>
        static public void RemoveOldFiles(string apwzfile)
        {
            bool bOpened = false;

            if (aspenPackage == null)
            {
                LaunchCompositeDoc();
                bOpened = true; // tells whether I opened it
            }

            try
            {
                Package_Open(apwzfile, FileMode.Open);
                IPart[] parts = aspenPackage?.GetParts();
                if (parts != null)
                {
                    foreach (IPart aP in parts)
                    {
                        String compoundFilePath = aP.Name; 
                        if (Path.GetExtension(compoundFilePath).ToLower().Equals(".apsst"))
                            Package_DeletePart(compoundFilePath);//delete file
                    }
                }
                Package_Close();
            }
            catch (Exception)
            {
                //Ignore exception  
            }//END try - catch
            if (bOpened == true)
                ReleaseCompositeDoc();
        }

        /// <summary>
        /// Returns false when no package exists, when the delete reports failure, or when it
        /// throws.
        /// </summary>
        static private bool Package_DeletePart(String part)
        {
            bool bResult = true;
            try
            {
                bResult = aspenPackage?.DeletePart(part) == true;
            }
            catch (Exception)
            {
                bResult = false;
            }
            return bResult;
        }

        /// <summary>
        /// Called before saving the package, to ensure all files added by users before opening the package and not in package will be packaged this time.
        /// Returns false when adding them throws.
        /// </summary>
        static public bool AddFilesAddedByUser(String apwzfile)
        {
            // Returns early when there is nothing to add, so the package is never opened.
            if (ApwnCompoundFile.FilesAddedByUser == null || ApwnCompoundFile.FilesAddedByUser.Count == 0)
            {
                return true;
            }
            bool bResult = true;
            bool bOpened = false;

            if (aspenPackage == null)
            {
                LaunchCompositeDoc();
                bOpened = true; // tells whether I opened it
            }

            try
            {
                Package_Open(apwzfile, FileMode.Open);
                foreach (FileToAdd aP in FilesAddedByUser)
                {
                    IPart aPart = null;
                    // Linked files become link-only parts. Other files are embedded, and the call
                    // is given the bare file name from Path.GetFileName.
                    if (aP.isLinked == true)
                        aPart = aspenPackage?.CreatePart(aP.fullFilePath, "", false, true);
                    else
                        aPart = aspenPackage?.CreateEmbeddedPart(aP.fullFilePath, "", false, Path.GetFileName(aP.fullFilePath));

                    // Marking the part as user-added lets CreateFilesAddedByUserList find it again
                    // on the next open.
                    if (aPart != null)
                        aPart.AddedByUser = true;
                }//END foreach (Part aP in FilesAddedByUser)
                Package_Close();
            }
            catch (Exception)
            {
                Package_Close();
                bResult = false;
            }//END try - catch

            if (bOpened == true)
                ReleaseCompositeDoc();
            return bResult;
        }

        /// <summary>
        /// Extracts apwzfile into a new working subfolder of directory and returns the root file
        /// path inside it. On return, directory holds that working folder, which is also recorded
        /// for DelTempCompoundDir.
        /// </summary>
        static public bool OpenCompoundFile(string apwzfile, out string rootfile, ref string directory)
        {
            bool bResult = true;
            // directory is the folder where the apwn is going to stay "before" we open it
            string saveDirectory = directory;
            string rootUri = string.Empty;

            // to use the min parts of composite doc needed, we launch it when we start
            //  and release it when we are done
            LaunchCompositeDoc();

            // whenever a composite document is written, first a directory is created to store the package
            // which has as a root file the display name of the file plus bkp extension "SmallBusiness.apwz.bkp"
            if (CreateSubFolder(apwzfile, ref saveDirectory) == true)
            {
                try
                {
                    // Step 1 open the composite package according to its documented filename.
                    if (Package_Open(apwzfile, FileMode.Open) == false)
                    {
                        // could not read composite document 
                        Package_Close();
                        rootfile = null;
                        ReleaseCompositeDoc();
                        return false;
                    }

                    // Step 2 copy the content of the apwn (and the linked design document) to the working directory 
                    //          on a lite package (without content), the only thing in the package is the rooturi and therefore 
                    //          nothing happens if we don't call save to directory
                    if (Package_SaveToDirectory(saveDirectory) == false)
                    {
                        // could not read composite document 
                        Package_Close();
                        rootfile = null;
                        ReleaseCompositeDoc();
                        return false;
                    }

                    // Must be read before Package_Close, because the root URI comes from the open
                    // package.
                    rootUri = Package_RootUri();
                    Package_Close();
                }
                catch (Exception)
                {
                    // Even after an exception the paths below are still set, so the working folder
                    // is still recorded for cleanup.
                    bResult = false;  //some exception happened within managed codes.
                }
            }

            // Only the last segment of the root URI is kept. For example, "a\b\Model.bkp" in
            // folder "D:\work\Model" gives "D:\work\Model\Model.bkp". If CreateSubFolder failed,
            // rootUri is empty and rootfile is the folder plus a trailing backslash.
            rootfile = saveDirectory + @"\" + rootUri.Substring(rootUri.LastIndexOf('\\') + 1);
            directory = saveDirectory;
            sTempCompoundDir = saveDirectory;

            // The package is still launched at this point, so CreateFilesAddedByUserList reuses it
            // and does not release it.
            if (bResult == true)
                ApwnCompoundFile.CreateFilesAddedByUserList(apwzfile, directory);

            // Released on every path that reaches this point, including when CreateSubFolder
            // returned false.
            ReleaseCompositeDoc();
            return bResult;
        }
        /// <summary>
        /// Called when closing
        /// </summary>
        static public void DelTempCompoundDir()
        {
            // composite file support
            if (!string.IsNullOrEmpty(sTempCompoundDir))  //otherwise it is just a  normal bkp
            {
                ReleaseCompositeDoc();

                int pos = sTempCompoundDir.LastIndexOf('\\');
                // A path with no backslash, or with only a leading one, skips the delete, but the
                // field is still cleared below.
                if (pos > 0)
                {
                    // Move the current directory to the parent first, so it does not sit inside
                    // the folder being deleted.
                    Directory.SetCurrentDirectory(sTempCompoundDir.Substring(0, pos));
                    DirectoryInfo subDir = new DirectoryInfo(sTempCompoundDir);
                    if (subDir.Exists == true)
                    {
                        try
                        {
                            subDir.Delete(true);
                        }
                        catch (Exception)
                        {
                             // exception happened, but delete directory fails, ignore it                           
                        }//END try - catch

                    }
                }
                sTempCompoundDir = null;
            }
        }

        // try to create a working folder for it, if the folder (because of previous accident) is in use
        // it will create a new similar folder by adding _1, _2 to the end of the name
        static private bool CreateSubFolder(string apwzfile, ref string subDir)
        {
            string vFileName = Path.GetFileNameWithoutExtension(apwzfile);

            // GetFileNameWithoutExtension returns null only for a null path.
            if (vFileName == null)
            {
                return false; // invalid file full path
            }

            // Trailing spaces are trimmed from the folder name, so "Plant .apwz" gives the folder
            // "Plant".
            string newDirectory = Path.Combine(subDir, vFileName.TrimEnd(' '));

            // first test: the folder did not exist previously
            if (Directory.Exists(newDirectory) == false)
            {
                DirectoryInfo subDirectory = Directory.CreateDirectory(newDirectory);
                subDir = newDirectory;
                return subDirectory.Exists;
            }

            // Existing names are probed as name_1, name_2 and so on. A folder that already holds a
            // backup file (*.bk$ for .apwz, *.aprbk$ otherwise) is reused. Otherwise the first
            // free name is created.
            int suffix = 1;
            string originalDirectory = newDirectory;
            bool isApwz = Path.GetExtension(apwzfile).ToLower().Equals(".apwz");

            while (Directory.Exists(newDirectory) == true)
            {
                try
                {
                    DirectoryInfo dir = new DirectoryInfo(newDirectory);
                    // An error while reading a folder counts as not reusable, and the search moves
                    // on to the next name.
                    FileInfo[] files = dir.GetFiles(isApwz ? "*.bk$" : "*.aprbk$");
                    if (files != null && files.Length != 0)
                    {
                        subDir = newDirectory;
                        return true; // this directory was pre-created
                    }
                }
                catch (Exception)
                {
                    //Ignore exception  
                }//END try - catch

                newDirectory = originalDirectory + @"_" + suffix.ToString();
                suffix++;
            }
            DirectoryInfo vdir = Directory.CreateDirectory(newDirectory);
            subDir = newDirectory;
            return (vdir.Exists);
        }

        static private bool Package_Open(string filePath, FileMode mode)
        {
            if (aspenPackage == null)
            { return false; }
            return aspenPackage.Open(filePath, mode);
        }

        static private bool Package_SaveToDirectory(string dirPath)
        {
            if (aspenPackage == null)
            { return false; }
            return aspenPackage.SaveToDirectory(dirPath);
        }

        static private string Package_RootUri()
        {
            return aspenPackage?.RootUri;
        }

        static private void Package_Close()
        {
            aspenPackage?.Close();
        }

        #region Delete Temporary Files
        /// <summary>
        /// Tries the recursive delete up to 10 times, sleeping 250 ms after each failure (2.5 s at
        /// most in total). If the last attempt also fails, nothing is reported.
        /// </summary>
        public static void DeleteTempFiles(string workingDirectory)
        {
            if (workingDirectory == null)   //The project is not open
                return;

            int pos = workingDirectory.LastIndexOf("\\");

            // Leave the folder before deleting it. A path with no backslash is used as it is.
            Directory.SetCurrentDirectory(pos != -1 ? workingDirectory.Substring(0, pos) : workingDirectory);
            int delay = 250;
            int retries = 10;
            for (int i = 0; i < retries; i++)
            {
                bool success = true;
                try
                {
                    if (Directory.Exists(workingDirectory))
                        Directory.Delete(workingDirectory, true);
                }
                catch (Exception)
                {
                    success = false;
                    System.Threading.Thread.Sleep(delay);
                }
                if (success) { break; }
            }
        }
        #endregion
    }
}
