/*
 * SearchObject holds one Find Object result and builds its display text lazily. The first read of
 * Description or Status runs GetStatusAndDescriptionText. That method rewrites OriginalPath into a
 * backslash node path and inserts "Subobjects" segments for subobjects such as columns, column
 * internals, strippers and pumparounds. It then queries MMPFSHelper and caches both texts behind
 * one flag. Tooltip combines name, type and block information with those texts, so reading it also
 * triggers the lookup. SearchOrderObject pairs a result with a sort index.
 * FindObjectDialogContextMenu binds three items to commands on its FindObjectDialog DataContext
 * and refreshes their state each time it opens.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.LanroVex.Localization;

namespace BelneLia.LanroVex
{
    /// <summary>
    /// The find result object that Find Object dialog will display to user
    /// </summary>
    public class SearchObject
    {
        /// <summary>
        /// The object's name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The full name of the object. Usually, it is the object's path in the .appdf
        /// </summary>
        public string FullName { get; set; }

        /// <summary>
        /// The type of the object. Such as Block, Stream...
        /// </summary>
        public string GenericType { get; set; }

        /// <summary>
        /// For those block's substream, such as Unit Operation's Feed and Product streams. type means FEED or PROD
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// It shows the type's heritable typing and block section, if applicable
        /// </summary>
        public string Hierarchy { get; set; }

        /// <summary>
        /// Indicated the original path of this objects, since the path might be transferred by Find Object dialog, 
        /// originalpath will save the first search result of objectmanager
        /// </summary>
        public string OriginalPath { get; set; }

        public string Path { get; set; }

        /// <summary>
        /// Backing store for Description. A value assigned before the first read is replaced,
        /// because the lookup writes its own result through the setter.
        /// </summary>
        private string m_strDescription = string.Empty;

        public FindObjectDialogContextMenu FODContextMenu { get; set; }

        /// <summary>
        /// Get the status's description
        /// </summary>
        public string Tooltip
        {
            // There are two layouts. A Subobject whose OriginalPath lies under "!Blocks!" gets a
            // block-based line; anything else gets "GenericType Name (Type)". Description and
            // Status are then appended on their own lines. Any exception is logged, and whatever
            // text was built so far is returned.
            get
            {
                string tooltip = string.Empty;
                try
                {
                    // A null OriginalPath throws here when GenericType is "Subobject" and Type is
                    // set. The catch then returns the partial tooltip.
                    if(!string.IsNullOrEmpty(GenericType) && !string.IsNullOrEmpty(Type) && string.Compare(GenericType, "Subobject") == 0 && OriginalPath.Contains("!Blocks!"))
                    {
                        string blockType = string.Empty;
                        string blockName = string.Empty;
                        // Cuts the path just before the ".Type." segment. Replacing "!" with "."
                        // keeps the length, so the index is valid on OriginalPath. For example,
                        // "Data!Blocks!B1!Data!Blocks!B2!X!FEED!S1" with Type "FEED" becomes
                        // "Data.Blocks.B1.Data.Blocks.B2.X". If the segment is absent, IndexOf
                        // gives -1, Substring throws, and the catch handles it.
                        string originalPath = OriginalPath.Substring(0, OriginalPath.Replace("!", ".").IndexOf("." + Type + ".")).Replace("!", ".");
                        string blockPath = string.Empty;
                        string stream1Group = string.Empty;
                        string[] originalPathSplitted = originalPath.Split('.');
                        // Scanning from the end finds the innermost segment preceded by "Blocks".
                        // For [Data,Blocks,B1,Data,Blocks,B2,X], i stops at B2, giving blockPath
                        // "Data.Blocks.B1.Data.Blocks.B2" and stream1Group "X". With no "Blocks"
                        // segment, both stay empty.
                        for (int i = originalPathSplitted.Length-1; i >= 0; i--)
                        {
                            if ((i-1 >= 0) && (originalPathSplitted[i-1] == "Blocks"))
                            {
                                for (int j = 0; j <= i; j++)
                                {
                                    blockPath += (originalPathSplitted[j] + ".");
                                }
                                blockPath = blockPath.TrimEnd('.');
                                // When the block name is the last segment, there is no trailing
                                // group and stream1Group stays empty.
                                if (originalPathSplitted.Length <= (i+1))
                                {
                                    break;
                                }
                                else
                                {
                                    for (int j=i+1; j < originalPathSplitted.Length; j++)
                                    {
                                        stream1Group += (originalPathSplitted[j] + ".");
                                    }
                                }
                                stream1Group = stream1Group.TrimEnd('.');
                                break;
                            }
                        }
                        // The helper receives the backslash form, for example
                        // "Data\Blocks\B1\Data\Blocks\B2".
                        blockType = MMPFSHelper.GetBlockBaseTypeName(blockPath.Replace(".", "\\"));
                        // Nested block prefixes collapse to dots, then the leading 12-character
                        // "Data.Blocks." is dropped. For example, "Data.Blocks.B1.Data.Blocks.B2"
                        // becomes "Data.Blocks.B1.B2" and then "B1.B2".
                        blockName = blockPath.Replace(".Data.Blocks.", ".");
                        if (blockName.StartsWith("Data.Blocks."))
                        {
                            blockName = blockName.Substring(12);
                        }
                        // Continuing the example with base type T and Name "S1", the result is
                        // "Block B1.B2 (T)  X FEED S1"; the doubled space comes from the
                        // separators around the type and the group.
                        if (!string.IsNullOrEmpty(blockName))
                        {
                            tooltip += "Block ";
                            tooltip += blockName;
                        }
                        if (!string.IsNullOrEmpty(blockType))
                        {
                            tooltip += " ";
                            tooltip += "(" + blockType + ")";
                            tooltip += " ";
                        }
                        if (!string.IsNullOrEmpty(stream1Group))
                        {
                            tooltip += " ";
                            tooltip += stream1Group;
                            tooltip += " ";
                        }
                        if (!string.IsNullOrEmpty(Type))
                        {
                            tooltip += Type;
                            tooltip += " ";
                        }
                        if (!string.IsNullOrEmpty(Name))
                        {
                            tooltip += Name;
                        }
                    }
                    else
                    {
                        // For example, GenericType "Block", Name "B1" and Type "T" give "Block B1
                        // (T)".
                        if (!string.IsNullOrEmpty(GenericType))
                        {
                            tooltip += GenericType;
                        }

                        if (!string.IsNullOrEmpty(Name))
                        {
                            if (!string.IsNullOrEmpty(GenericType))
                            {
                                tooltip += " ";
                            }
                            tooltip += Name;
                        }

                        if (!string.IsNullOrEmpty(Type))
                        {
                            tooltip += " ";
                            tooltip += "(" + Type + ")";
                        }
                    }
                    

                    // Reading Description and Status here runs the MMPFSHelper lookup on the first
                    // tooltip request.
                    if (!string.IsNullOrEmpty(Description))
                    {
                        tooltip += "\n";
                        tooltip += Description;
                    }

                    if (!string.IsNullOrEmpty(Status))
                    {
                        tooltip += "\n";
                        tooltip += Status;
                    }
                }
                catch (Exception ex)
                {
                    SystemEnvironment.Logger.Log(ex.Message, Microsoft.Practices.Composite.Logging.Category.Exception, Microsoft.Practices.Composite.Logging.Priority.High);
                }

                return tooltip;
            }
        }

        /// <summary>
        /// One flag guards both texts. It is set at the start of the lookup, so a lookup that
        /// throws part-way is not retried, and later reads return whatever the fields hold.
        /// </summary>
        private bool m_bGotStatusAndDescription = false;
        /// <summary>
        /// The description string
        /// </summary>
        public string Description
        {
            get
            {
                if (m_bGotStatusAndDescription)
                    return m_strDescription;

                GetStatusAndDescriptionText();
                return m_strDescription;
            }
            set
            {
                m_strDescription = value;
            }
        }

        /// <summary>
        /// The status code
        /// </summary>
        public string StatusCode { get; set; }

        /// <summary>
        /// Backing store for Status. Like Description, a value set before the first read is
        /// overwritten when the lookup runs.
        /// </summary>
        private string m_strStatusString = string.Empty;
        /// <summary>
        /// The status string
        /// </summary>
        public string Status
        {
            get
            {
                if (m_bGotStatusAndDescription)
                    return m_strStatusString;

                GetStatusAndDescriptionText();
                return m_strStatusString;
            }
            set
            {
                m_strStatusString = value;
            }
        }

        /// <summary>
        /// The constructor for SearchObject
        /// </summary>
        /// <param name="contextMenu"></param>
        public SearchObject(FindObjectDialogContextMenu contextMenu)
        {
            FODContextMenu = contextMenu;
        }

        /// <summary>
        /// Builds the node path, fetches the description, then derives the status either from
        /// StatusCode bits or from a CA_ACTIVE1 input path.
        /// </summary>
        private void GetStatusAndDescriptionText()
        {
            if (m_bGotStatusAndDescription == true)
                return;

            m_bGotStatusAndDescription = true;

            // Both "!" and "." become path separators, so dotted names also split into separate
            // levels.
            string strNodePath = OriginalPath.Replace("!", @"\").Replace(".", @"\");
            string strInputActivePath = string.Empty;
            string strColumnInternalsPath = @"\Column Internals\";
            string strColumnInternalsSubobjectPath = @"\Subobjects\Column Internals\";
            string strSectionsPath = @"\Sections\";
            string strSubSectionsPath = @"\Subobjects\Sections\";
            string strType = "Column Internals";
            bool bIsCIsubObj = false;

            // For column-internals objects, the node is moved under Subobjects. The description
            // and status are read from CA_DESCRIP and CA_ACTIVE1 entries keyed by the last dot
            // segment of Name; for example, Name "C1.CI-1" gives key "CI-1".
            if (string.Equals(Type, strType, StringComparison.OrdinalIgnoreCase))
            {
                strNodePath = strNodePath.Replace(strColumnInternalsPath, strColumnInternalsSubobjectPath);
                strInputActivePath = strNodePath + @"\Input\CA_ACTIVE1\" + Name.Substring(Name.LastIndexOf('.') + 1);
                strNodePath = strNodePath + @"\Input\CA_DESCRIP\" + Name.Substring(Name.LastIndexOf('.') + 1);
                bIsCIsubObj = true;
            }
            else if (strNodePath.Contains(@"\Columns\") && string.Compare(GenericType, "Subobject") == 0)
            {
                if (!strNodePath.Contains(@"\Subobjects\"))
                {
                    strNodePath = strNodePath.Replace(@"\Columns\", @"\Subobjects\Columns\");
                }
            }
            else if (strNodePath.Contains(strColumnInternalsPath) && strNodePath.Contains(strSectionsPath)
                     && string.Compare(GenericType, "Subobject") == 0)
            {
                strNodePath = strNodePath.Replace(strColumnInternalsPath, strColumnInternalsSubobjectPath);
                strNodePath = strNodePath.Replace(strSectionsPath, strSubSectionsPath);

                string strSectionName = "";
                int nCISubobjPlace = strNodePath.IndexOf(strColumnInternalsSubobjectPath);
                int nSectionsPlace = strNodePath.IndexOf(strSubSectionsPath);
                int nColSubobjNameStartPlace = nCISubobjPlace + strColumnInternalsSubobjectPath.Length;
                strSectionName = strNodePath.Substring(nColSubobjNameStartPlace, nSectionsPlace - nColSubobjNameStartPlace);
                strInputActivePath = strNodePath + @"\Input\CA_ACTIVE1\" + strSectionName;
            }
            else if (strNodePath.Contains(@"\Strippers\") && string.Compare(GenericType, "Subobject") == 0)
            {
                if (!strNodePath.Contains(@"\Subobjects\"))
                {
                    strNodePath = strNodePath.Replace(@"\Strippers\", @"\Subobjects\Strippers\");
                }
            }
            else if (strNodePath.Contains(@"\Pumparounds\") && string.Compare(GenericType, "Subobject") == 0)
            {
                if (!strNodePath.Contains(@"\Subobjects\"))
                {
                    strNodePath = strNodePath.Replace(@"\Pumparounds\", @"\Subobjects\Pumparounds\");
                }
            }
            // Runs after the branches above. It inserts "Subobjects" before every "\Type\"
            // occurrence unless that form is already present. A column-internals path already
            // matches, so it is left alone.
            if (string.Compare(GenericType, "Subobject") == 0 && !string.IsNullOrEmpty(Type) && !strNodePath.Contains(@"\Subobjects\" + Type + @"\"))
            {
                strNodePath = strNodePath.Replace(@"\" + Type + @"\", @"\Subobjects\" + Type + @"\");
            }
            // Assigning through the setter does not recurse, because the loaded flag is already
            // true.
            string strDescription = MMPFSHelper.GetNodeDescription(strNodePath, bIsCIsubObj);
            Description = strDescription;

            if (string.IsNullOrEmpty(strInputActivePath))
            {
                // A null or unparsable StatusCode gives 0, which ends in ResultsAvailable. A value
                // of -1 fetches the code from the node and writes it back to StatusCode.
                int status = 0;
                int.TryParse(StatusCode, out status);

                if (status == -1)
                {
                    status = MMPFSHelper.GetNodeStatusCode(strNodePath);
                    StatusCode = status.ToString();
                }

                // The first matching bit wins, in this order. For example, 0x1040 has both the
                // deactivated and incomplete bits and yields only Deactivated.
                if ((status & 0x1000) != 0)//#define STATUSBIT_DEACTIVE  0x00001000
                    m_strStatusString = ApwnResources.Deactivated;
                else if ((status & 0x0040) != 0)//#define STATUSBIT_INCOMPLETE_INPUT  0x00000040
                    m_strStatusString = ApwnResources.InputIncomplete;
                else if ((status & 0x0010) != 0)//#define STATUSBIT_RESULT_OBSOLETE  0x00000010
                    m_strStatusString = ApwnResources.InputChanged;
                else if ((status & 0x0020) != 0)//#define STATUSBIT_INTERNAL_ERROR  0x00000020
                    m_strStatusString = ApwnResources.ResultsError;
                else if ((status & 0x0004) != 0)//#define STATUSBIT_RESULT_WARNINGS  0x00000004 STATUSBIT_INPUT_REVIEW
                    m_strStatusString = ApwnResources.ResultsWarning;
                else if ((status & 0x0002) != 0)//#define STATUSBIT_RESULT_PRESENT  0x00000002
                {
                    // With the result-present bit set, input-complete chooses the text: 0x0082
                    // gives InputComplete and 0x0002 gives ResultsNotAvailable. Only a code with
                    // none of the checked bits reaches ResultsAvailable.
                    if ((status & 0x0080) != 0)//#define STATUSBIT_INPUT_COMPLETE 0x00000080
                        m_strStatusString = ApwnResources.InputComplete;
                    else
                        m_strStatusString = ApwnResources.ResultsNotAvailable;
                }
                else
                    m_strStatusString = ApwnResources.ResultsAvailable;

                // A second line is appended from the analysis bits, with its own first-match
                // order. For example, 0x24000 yields EODisabled, not EOSync. The obsolete bit
                // reuses the EOSyncErrors text, and EOSync appears only when none of the others is
                // set.
                if ((status & 0x20000) != 0)//#define STATUSBIT_ANALYSIS_IGNOREDSTATUS 0x00020000 /* The object status is ignored */
                {
                    m_strStatusString += ("\n" + ApwnResources.EODisabled);
                }
                else if ((status & 0x00040000) != 0)//#define STATUSBIT_ANALYSIS_FAILED 0x00040000   /* The analysis failed for any reason */
                {
                    m_strStatusString += ("\n" + ApwnResources.EOSyncFailed);
                }
                else if ((status & 0x00080000) != 0)//#define STATUSBIT_ANALYSIS_ERRORS 0x00080000   /* The analysis completed with at least one error */
                {
                    m_strStatusString += ("\n" + ApwnResources.EOSyncErrors);
                }
                else if ((status & 0x00008000) != 0)//#define STATUSBIT_ANALYSIS_WARNINGS 0x00008000 /* The analysis completed with at least one warning */
                {
                    m_strStatusString += ("\n" + ApwnResources.EOSyncWarnings);
                }
                else if ((status & 0x00010000) != 0)//#define STATUSBIT_ANALYSIS_OBSOLETE 0x00010000 /* ie a re-sync is needed */
                {
                    m_strStatusString += ("\n" + ApwnResources.EOSyncErrors);
                }
                else
                {
                    if ((status & 0x00004000) != 0)//#define STATUSBIT_ANALYSIS_DONE 0x00004000     /* The analysis was synchronized with this status */
                        m_strStatusString += ("\n" + ApwnResources.EOSync);
                }
            }
            else
            {
                // The whole status text comes from the CA_ACTIVE1 node, and StatusCode is not
                // consulted.
                m_strStatusString = MMPFSHelper.GetNodeStatusByPath(strInputActivePath);
            }
        }
    }

    /// <summary>
    /// The object for add a serial number for a SearchObject, inorder to sort the search result
    /// </summary>
    public class SearchOrderObject
    {
        /// <summary>
        /// The serial number
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// The search result object
        /// </summary>
        public SearchObject SearchObject { get; set; }
    }

    /// <summary>
    /// Find Object Dialog context menu class
    /// </summary>
    public class FindObjectDialogContextMenu : ContextMenu
    {
        private MenuItem miFindOnFlowsheet = new MenuItem();
        private MenuItem miViewInput = new MenuItem();
        private MenuItem miViewResults = new MenuItem();

        /// <summary>
        /// The constructor for FindObjectDialogContextMenu
        /// </summary>
        /// <param name="fod"></param>
        public FindObjectDialogContextMenu(FindObjectDialog fod)
        {
            // The dialog as DataContext lets each binding path below resolve to a command property
            // on FindObjectDialog.
            DataContext = fod;

            //Find on Flowsheet menu
            miFindOnFlowsheet.Header = FindDialogResource.Find_On_Flowsheet;
            System.Windows.Data.Binding bindingFindOnFlowSheet = new System.Windows.Data.Binding("IContextMenuFindOnFlowsheetCommand");
            miFindOnFlowsheet.SetBinding(MenuItem.CommandProperty, bindingFindOnFlowSheet);
            // Passing the menu itself gives the command handlers access to this menu instance.
            miFindOnFlowsheet.CommandParameter = this;

            Items.Add(miFindOnFlowsheet);

            //View Input menu
            miViewInput.Header = FindDialogResource.View_Input;
            System.Windows.Data.Binding bindingViewInput = new System.Windows.Data.Binding("IContextMenuViewInputCommand");
            miViewInput.SetBinding(MenuItem.CommandProperty, bindingViewInput);
            miViewInput.CommandParameter = this;
            Items.Add(miViewInput);

            //View Results menu
            miViewResults.Header = FindDialogResource.View_Results;
            System.Windows.Data.Binding bindingViewResult = new System.Windows.Data.Binding("IContextMenuViewResultsCommand");
            miViewResults.SetBinding(MenuItem.CommandProperty, bindingViewResult);
            miViewResults.CommandParameter = this;
            Items.Add(miViewResults);
        }

        /// <summary>
        /// Asks the dialog to raise CanExecuteChanged so that item enabled states are refreshed
        /// every time the menu opens. It does nothing when the DataContext is not a
        /// FindObjectDialog.
        /// </summary>
        protected override void OnOpened(System.Windows.RoutedEventArgs e)
        {
            //update menu item's status
            FindObjectDialog objFindObjectDialog = DataContext as FindObjectDialog;
            if (DataContext is FindObjectDialog)
            {
                objFindObjectDialog.RaiseContextMenuCanExecuteChanged();
            }
            
            base.OnOpened(e);
        }
    }
}
