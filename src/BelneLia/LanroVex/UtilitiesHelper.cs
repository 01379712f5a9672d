namespace BelneLia.LanroVex
{
    /// <remarks>
    /// Make sure ObjectIsBlock and ObjectIsStream APIs work properly as these two APIs are the basis of the other APIS.
    /// </remarks>
    public class UtilitiesHelper
    {
        /// <summary>
        /// Returns if the object path is a block object path
        /// </summary>
        public static bool ObjectIsBlock(string strPath)
        {
            // Only the text up to and including the last dot is checked. "Blocks.B1" and
            // "Top.appModelV8.Blocks.B1" give true; "Blocks.B1.Input" gives false.
            if (string.IsNullOrEmpty(strPath))
            {
                return false;
            }

            /*  If the string doesn't contain "." */
            if (!strPath.Contains("."))
            {
                return false;
            }

            int iIndexLastDot = strPath.LastIndexOf(".");
            string strDividedPath = strPath.Substring(0, iIndexLastDot + 1);

            if (strDividedPath == "Blocks." || strDividedPath.EndsWith(".Blocks."))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns if the object path is a stream path
        /// </summary>
        public static bool ObjectIsStream(string strPath)
        {
            // Same rule as ObjectIsBlock, with "Streams.": "Streams.S1" gives true,
            // "Streams.S1.Input" gives false.
            if (string.IsNullOrEmpty(strPath))
            {
                return false;
            }

            /*  If the string doesn't contain "." */
            if (!strPath.Contains("."))
            {
                return false;
            }

            int iIndexLastDot = strPath.LastIndexOf(".");
            string strDividedPath = strPath.Substring(0, iIndexLastDot + 1);

            if (strDividedPath == "Streams." || strDividedPath.EndsWith(".Streams."))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Converts a block object name to a block object path.
        /// </summary>
        public static string GetBlockObjectFullPath(string strName)
        {
            if (string.IsNullOrEmpty(strName))
            {
                // Empty or null input gives the bare prefix, with a trailing dot and no name.
                return "Top.appModelV8.Blocks.";
            }

            // Paths that already hold both the root and ".Data.Blocks." are returned unchanged, so
            // full paths pass through.
            if (strName.Contains("Top.appModelV8.") && strName.Contains(".Data.Blocks."))
            {
                return strName;
            }

            string strPath = string.Empty;

            /*  remove the "Blocks." prefix */
            if (strName.StartsWith("Blocks."))
            {
                strName = strName.Substring(7);
            }

            /*  if block path name is "Blocks.B1", return "Top.appmodelv8.Blocks.B1" */
            if (!strName.Contains("."))
            {
                // "B1" or "Blocks.B1" becomes "Top.appModelV8.Blocks.B1".
                strPath = "Top.appModelV8.Blocks." + strName;

                return strPath;
            }

            /*
            //convert all blocks/streams names to block form sub form path by Replacing ".Data." and ".Blocks." and ".Streams."  Which are properties in ViewModelBase by public field name, ViewModelBase takes care of the rest.
            // ".Blocks." -- ".Data.Blocks.", e.g. "Data.Blocks.B1.Data.Blocks.B2.Blocks.B3" or "Data.Blocks.B1.Blocks.B2.Blocks.B3" 
            */
            strName = strName.Replace(".Data.", ".");
            // ".Data." is replaced before ".Blocks.", so ".Data.Blocks." collapses to a single
            // dot; every separator word is removed, leaving only names.
            strName = strName.Replace(".Blocks.", ".");
            strName = strName.Replace(".Streams.", ".");
            strName = strName.Replace("Top.appModelV8.", "");

            if (!strName.Contains("."))
            {
                return "Top.appModelV8.Blocks." + strName;
            }

            /*  if case1: strName = "Data.Blocks.B1.Blocks.B2.Blocks.B3", strBlock = "B1.B2"*/
            strPath = strName.Substring(0, strName.LastIndexOf("."));

            if (strPath.StartsWith("Streams."))
            {
                strPath = strPath.Substring(8);
            }

            if (strPath.StartsWith("Blocks."))
            {
                strPath = strPath.Substring(7);
            }

            string strShortName = strName.Substring(strName.LastIndexOf(".") + 1);

            // Worked example: "Blocks.B1.Blocks.B2.Blocks.B3" becomes "B1.B2.B3". The parent is
            // "B1.B2", which becomes "B1.Data.Blocks.B2". The result is
            // "Top.appModelV8.Blocks.B1.Data.Blocks.B2.Data.Blocks.B3".
            strPath = strPath.Replace(".", ".Data.Blocks.");

            if (strPath.StartsWith("Data."))
            {
                strPath = strPath.Substring(5);
            }

            /*  if case2: strName = "Data.Blocks.B1.Data.Blocks.B2.Blocks.B3", strPath = "Blocks.B1.B2.B3" */
            strPath = "Top.appModelV8.Blocks." + strPath + ".Data.Blocks." + strShortName;

            return strPath;
        }

        /// <summary>
        /// Converts a stream object name to a stream object path.
        /// </summary>
        public static string GetStreamObjectFullPath(string strName)
        {
            if (string.IsNullOrEmpty(strName))
            {
                // Empty or null input gives the bare streams prefix, with a trailing dot and no
                // name.
                return "Top.appModelV8.Streams.";
            }

            if (strName.Contains("Top.appModelV8.") && strName.Contains(".Data.Streams."))
            {
                return strName;
            }

            string strPath = string.Empty;

            /*  remove the "Streams." prefix */
            if (strName.StartsWith("Streams."))
            {
                strName = strName.Substring(8);
            }

            /*  if stream path name is "S1", return "Top.appmodelv8.Streams.S1"*/
            if (!strName.Contains("."))
            {
                // "S1" or "Streams.S1" becomes "Top.appModelV8.Streams.S1".
                strPath = "Top.appModelV8.Streams." + strName;

                return strPath;
            }

            /*
            //convert all blocks/streams names to block form by Replacing ".Data." and ".Blocks." and ".Streams."  Which are properties in ViewModelBase by public field name, ViewModelBase takes care of the rest.
            // ".Blocks." -- ".Data.Blocks.", e.g. "Data.Blocks.B1.Data.Blocks.B2.Blocks.B3" or "Data.Blocks.B1.Blocks.B2.Blocks.B3" 
            */
            strName = strName.Replace(".Data.", ".");
            strName = strName.Replace(".Blocks.", ".");
            strName = strName.Replace(".Streams.", ".");
            strName = strName.Replace("Top.appModelV8.", "");

            if (!strName.Contains("."))
            {
                return "Top.appModelV8.Streams." + strName;
            }

            /*  if case1: strName = "Data.Blocks.B1.Blocks.B2.Blocks.B3", strPath = "B1.B2/s" */
            strPath = strName.Substring(0, strName.LastIndexOf("."));

            if (strPath.StartsWith("Streams."))
            {
                strPath = strPath.Substring(8);
            }

            if (strPath.StartsWith("Blocks."))
            {
                strPath = strPath.Substring(7);
            }

            strPath = strPath.Replace(".", ".Data.Blocks.");
            // Worked example: "Blocks.B1.Streams.S9" becomes "Blocks.B1.S9". The parent is "B1",
            // giving "Top.appModelV8.Blocks.B1.Data.Streams.S9".
            strPath += ".Data.Streams." + strName.Substring(strName.LastIndexOf(".") + 1);

            if (strPath.StartsWith("Data."))
            {
                strPath = strPath.Substring(5);
            }

            /*  if case2: strName = "Blocks.B1.Data.Blocks.B2.Blocks.B3.Streams.S9", strPath = Blocks.B1.B2.B3.S9 */
            strPath = "Top.appModelV8.Blocks." + strPath;

            return strPath;
        }

        /// <summary>
        /// Converts global object's  name to object path.
        /// </summary>
        public static string GetNonBlockOrStreamObjectFullPath(string strShortPath)
        {
            if (string.IsNullOrEmpty(strShortPath))
            {
                // Null and empty are returned as given, null included.
                return strShortPath;
            }

            if (strShortPath.Contains("Top.appModelV8."))
            {
                return strShortPath;
            }

            bool bContainsDoubleConvergence = false;

            if (strShortPath.Contains(".Convergence.Convergence."))
            {
                // The double form is handled first and marked with the flag. Otherwise the general
                // ".Convergence." replace would insert ".Data." a second time.
                strShortPath = strShortPath.Replace(".Convergence.Convergence.", ".Data.Convergence.Convergence.");
                bContainsDoubleConvergence = true;
            }

            // A path that starts with "Convergence.Convergence." has no leading dot and is left as
            // typed.
            if (!bContainsDoubleConvergence && !strShortPath.StartsWith("Convergence.Convergence."))
            {
                strShortPath = strShortPath.Replace(".Convergence.", ".Data.Convergence.");
            }

            // Only segments preceded by a dot get ".Data." inserted. "Setup.Global" stays as it
            // is, and "B1.Setup.X" becomes "B1.Data.Setup.X"; the root is then prefixed to both.
            strShortPath = strShortPath.Replace(".Flowsheeting Options.", ".Data.Flowsheeting Options.");
            strShortPath = strShortPath.Replace(".Model Analysis Tools.", ".Data.Model Analysis Tools.");
            strShortPath = strShortPath.Replace(".EO Configuration.", ".Data.EO Configuration.");
            strShortPath = strShortPath.Replace(".Dynamic Configuration.", ".Data.Dynamic Configuration.");
            strShortPath = strShortPath.Replace(".Setup.", ".Data.Setup.");
            strShortPath = strShortPath.Replace(".Analysis.", ".Data.Analysis.");
            strShortPath = strShortPath.Replace(".Blocks.", ".Data.Blocks.");

            strShortPath = "Top.appModelV8." + strShortPath;

            return strShortPath;
        }

        /// <summary>
        /// Combines custom form path in block form. block form e.g block form "B1.Data.Blocks.B2.Data.Blocks.B3" or "Data.Blocks.B1.Data.Blocks.B2.Blocks.B3".
        /// </summary>
        public static void CombineCustomFormPathByNames(ref string strOldName, ref string strNewName)
        {
            //strName can be "Blocks.B1.Blocks.S0.Custom Forms.1" or ""Blocks.B1.Blocks.B2.Blocks.B3.Custom Forms.1".
            //be sure , "Data.Blocks.B1.Blocks.S0.Custom Forms.1"  or "Data.Blocks.B1.Data.Blocks.B2.Blocks.B3.Custom Forms.1".
            //so that ViewModelBase object can handle it.
            //just inside the object's custom form file name, this function should not call ViewModelBase object.
            //another import thing, this function doesnot alter the "B1.B2.1" name which is used as key name to point a custom form exist or not.
            //aother key name is total path name including the ".Custom.Forms." key

            strOldName = strOldName.Replace("Top.appModelV8.", "");
            // Both names go through the same steps as CombineSingleCustomFormPathByName, each on
            // its own.
            strNewName = strNewName.Replace("Top.appModelV8.", "");

            //old form name

            //remove Blocks. first if exist
            if (strOldName.StartsWith("Blocks."))
            {
                strOldName = strOldName.Substring(7);
            }

            //Replace Blocks to Data.Blocks
            strOldName = strOldName.Replace(".Blocks", ".Data.Blocks");

            //replace .Custom Forms by .Data.Flowsheet.Custom Forms if block path does not start from Block Type
            if (!strOldName.StartsWith("Flowsheet.") && !strOldName.Contains(".Flowsheet"))
            {
                // A Flowsheet-rooted name keeps its custom-form segment unchanged.
                strOldName = strOldName.Replace(".Custom Forms", ".Data.Flowsheet.Custom Forms");
            }

            //new form name
            //remove Blocks. first if exist
            if (strNewName.StartsWith("Blocks."))
            {
                strNewName = strNewName.Substring(7);
            }

            //Replace Blocks to Data.Blocks
            strNewName = strNewName.Replace(".Blocks", ".Data.Blocks");

            //replace .Custom Forms by .Data.Flowsheet.Custom Form if block path does not start from Block Type
            if (!strNewName.StartsWith("Flowsheet.") && !strNewName.Contains(".Flowsheet"))
            {
                strNewName = strNewName.Replace(".Custom Forms", ".Data.Flowsheet.Custom Forms");
            }

            // Names rooted at "Flowsheet." get no "Blocks." prefix.
            if (!strOldName.StartsWith("Flowsheet."))
            {
                strOldName = "Blocks." + strOldName;
            }

            if (!strNewName.StartsWith("Flowsheet."))
            {
                strNewName = "Blocks." + strNewName;
            }

            strOldName = "Top.appModelV8." + strOldName;
            strNewName = "Top.appModelV8." + strNewName;
        }

        /// <summary>
        /// Combines custom form path in block form. block form e.g. "Blocks.B1.Data.Blocks.B2.Data.Blocks.B3" or "Data.Blocks.B1.Data.Blocks.B2.Blocks.B3".
        /// </summary>
        public static void CombineSingleCustomFormPathByName(ref string strName)
        {
            //strName can be "Blocks.B1.Blocks.S0.Custom Forms.1" or ""Blocks.B1.Blocks.B2.Blocks.B3.Custom Forms.1".
            //be sure , "Data.Blocks.B1.Blocks.S0.Custom Forms.1"  or "Data.Blocks.B1.Data.Blocks.B2.Blocks.B3.Custom Forms.1".
            //so that ViewModelBase object can handle it.
            //just inside the object's custom form file name, this function should not call ViewModelBase object.
            //another import thing, this function doesnot alter the "B1.B2.1" name which is used as key name to point a custom form exist or not.
            //aother key name is total path name including the ".Custom.Forms." key

            strName = strName.Replace("Top.appModelV8.", "");

            //remove Blocks. first if exist
            if (strName.StartsWith("Blocks."))
            {
                strName = strName.Substring(7);
            }

            //Replace Blocks to Data.Blocks
            strName = strName.Replace(".Blocks", ".Data.Blocks");

            //replace .Custom Forms by .Data.Flowsheet.Custom Forms if block path does not start from Block Type
            if (!strName.StartsWith("Flowsheet.") && !strName.Contains(".Flowsheet"))
            {
                // Example: "Blocks.B1.Blocks.B2.Custom Forms.1" becomes
                // "Top.appModelV8.Blocks.B1.Data.Blocks.B2.Data.Flowsheet.Custom Forms.1".
                strName = strName.Replace(".Custom Forms", ".Data.Flowsheet.Custom Forms");
            }

            if (!strName.StartsWith("Flowsheet."))
            {
                strName = "Blocks." + strName;
            }

            strName = "Top.appModelV8." + strName;
        }

        /// <summary>
        /// Joins the name after each ".Blocks." with dots. "Blocks.B1.Blocks.B2.Input" gives
        /// "B1.B2".
        /// </summary>
        public static string RetrieveFlowshetSubjectFromPath(string sPath)
        {
            string strSubject = string.Empty;
            if (string.IsNullOrEmpty(sPath))
            {
                return string.Empty; ;
            }

            if (sPath.StartsWith("Blocks."))
            {
                // The root is added so a leading "Blocks." also matches ".Blocks.".
                sPath = "Top.appModelV8." + sPath;
            }

            string SxSubject = ".Blocks.";
            int iIdx = 0;
            for (iIdx = sPath.IndexOf(SxSubject, 0); iIdx >= 0;
                     iIdx = sPath.IndexOf(SxSubject, iIdx))
            {
                // The search resumes past the match, so the loop always moves forward and ends.
                iIdx += 8;//".Blocks." length:8
                int iNextDotIndex = sPath.IndexOf('.', iIdx);
                // A name with no following dot is skipped, so "Blocks.B1" gives an empty string.
                if (iNextDotIndex != -1)
                {
                    if (strSubject != string.Empty)
                    {
                        strSubject += ".";
                    }

                    strSubject += sPath.Substring(iIdx, iNextDotIndex - iIdx);
                }
            }

            return strSubject;
        }
    }
}
