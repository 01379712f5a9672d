using System;
using System.Xml;
using System.IO;
using BelneLia.LanroVex.UnmanagedWrapper;
using Microsoft.Practices.Unity;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.Infrastructure;


namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    class ApwnLoadBlockResults
    {
        #region Methods

        /// <summary>
        /// Load the Economics results for the specified block ids.
        /// </summary>
        /// <param name="BlockIds">list of blocks.</param>
        /// <param name="helper">Helper object to call the Actuate block results functions </param>
        /// <returns>XML report result file.</returns>
        public static string LoadBlockResults(EconomicAnalysisHelp helper, string[] BlockIds)
        {          
            string plantResultfilePath = null;            
            XmlDocument fullPlant = null;
            XmlDocument partPlant = null;
            XmlNode plantNode = null;

            // An empty id array skips everything and returns null.
            if (BlockIds.GetLength(0) > 0)
            {
                int count = 0;
                foreach (string blockId in BlockIds)
                {
                    // A block that yields no file is reported and skipped without incrementing
                    // count, so the next good block becomes the base file.
                    string filePath = helper.GenerateBlockResults(blockId);
                    if (filePath == null)
                    {
                        MMMessageBox.Show (ApwnResources.FailedGenBlock + " " + blockId + ".  " + ApwnResources.DidYouRun,ApwnResources.LanroVex,MMMessageBoxButton.OK,MMMessageBoxImage.Error, false);
                        continue;
                    }                        
                    if (count == 0)
                    {
                        // With exactly one id, the generated file path is returned as is, with no
                        // temp copy.
                        if (BlockIds.GetLength(0) == 1)
                        {
                            return filePath;
                        }
                        else
                        {
                            try
                            {                                
                                // The temp file GetTempFileName creates stays behind as .tmp; only
                                // its .xml-renamed twin receives the copy.
                                plantResultfilePath = Path.GetTempFileName().Replace(".tmp", ".xml");
                                File.Copy(filePath, plantResultfilePath);
                            }
                            catch
                            {
                                return null;
                            }
                        }
                    }
                    else
                    {
                        //if more than 1 block, load the generated file ref into
                        //a new instance of XmlDocument.                        
                        if (count == 1)
                        {
                            try
                            {
                                FileStream fs = new FileStream(plantResultfilePath,
                                                System.IO.FileMode.Open);
                                fullPlant = new XmlDocument();
                                fullPlant.Load(fs);
                                fs.Close();

                                // FirstChild is taken as the plant root, so the file must not
                                // begin with an XML declaration or comment.
                                plantNode = fullPlant.FirstChild;
                            }
                            catch
                            {
                                return null;
                            }
                        }

                        try
                        {
                            //load the part (one or containers) generated results
                            //so that we can export that part into the Full Plant hierarchy
                            FileStream fs = new FileStream(filePath, System.IO.FileMode.Open, FileAccess.Read);
                            partPlant = new XmlDocument();
                            partPlant.Load(fs);
                            fs.Close();

                        }
                        catch (Exception)
                        {
                            // On a read failure the blocks merged so far are saved before
                            // returning null, leaving the temp file partly merged.
                            if (fullPlant != null)
                            {
                                fullPlant.Save(plantResultfilePath);
                            }
                            return null;
                        }

                        // Import the <Plant> element from Part Plant
                        // to the full plant hierarchy
                        XmlNode partNode = null;
                        // Every top-level child of the part's root is imported except run status;
                        // streams and utilities are added only if no same-named element of that
                        // kind already exists.
                        foreach (XmlNode xmlParentNode in partPlant.FirstChild.ChildNodes)
                        {

                            //do not copy the Run-status
                            if (xmlParentNode.Name.Equals("Run-status"))
                                continue;

                            //Don't copy Duplicate streams
                            if (xmlParentNode.Name.StartsWith("Stream") || xmlParentNode.Name.Equals("Utility"))
                            {
                                if (DoesntHaveElement(xmlParentNode, plantNode))
                                {
                                    partNode = plantNode.OwnerDocument.ImportNode(xmlParentNode, true);
                                    plantNode.AppendChild(partNode);
                                }
                            }
                            else
                            {
                                partNode = plantNode.OwnerDocument.ImportNode(xmlParentNode, true);
                                plantNode.AppendChild(partNode);
                            }

                        }
                    }
                    count++;                
                }
               // fullPlant stays null when fewer than two blocks succeed, so the base copy is
               // returned unmerged.
               if (fullPlant != null)
                    fullPlant.Save(plantResultfilePath);                
            }

            return plantResultfilePath;
        }


        /// <summary>
        /// Returns false if an xml node has attribute name equal to the partnode counterpart
        /// </summary>
        /// <param name="partnode"></param>
        /// <param name="fullPlant"></param>
        /// <returns></returns>
        private static bool DoesntHaveElement(XmlNode partnode, XmlNode fullPlant)
        {
            if (partnode != null)
            {
                string partname = partnode.Attributes.GetNamedItem("name").Value;
                if (partname != null)
                {
                    foreach (XmlNode node in fullPlant.ChildNodes)
                    {
                        if (partnode.Name.Equals(node.Name))
                        {
                            String name = node.Attributes.GetNamedItem("name").Value;
                            if (name !=null)
                            {
                                if (name.Equals(partname)){
                                    return false; 
                                }
                            }
                        }
                    }
                }
            }
            return true;
        
        }
        #endregion
    }
}
