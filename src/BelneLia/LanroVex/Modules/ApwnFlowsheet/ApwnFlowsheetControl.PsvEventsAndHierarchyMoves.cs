/*
 * Connects the pfs flowsheet control and published application events to the case model for PSV
 * blocks, stream summary reports, ribbon font sizing and moves between hierarchy levels. Handlers
 * going toward the model turn the dotted FlowsheetSubject into a full model path and then read or
 * write an input node through Document.Case. Handlers coming from the tree view go the other way.
 * They strip a full stream path down to a dotted subject plus a stream name, and act only when
 * that subject equals this control's FlowsheetSubject, so only the view showing that level
 * updates. ConductPRDScenarioNameConflict and OnRecordMoveToHierarchyEvent both read the same
 * RecordMoveToHierarchyEventArgs. The first can cancel a move by setting ScenarioNameConflict; the
 * second records the target hierarchy in m_strRecordMoveToHierarchy and
 * ExtractContentAndDeleteHierarchy.
 */
namespace BelneLia.LanroVex.Modules.ApwnFlowsheet
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Resources;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Threading;
    using BelneLia.ActivationDashboard.Infrastructure;
    using BelneLia.LanroVex.Aosapfs;
    using BelneLia.LanroVex.Happ;
    using BelneLia.LanroVex.Infrastructure;
    using BelneLia.LanroVex.Infrastructure.Events;
    using BelneLia.LanroVex.Modules.ApwnDialogs;
    using BelneLia.LanroVex.UnmanagedWrapper;
    using BelneLia.AspenCxs;
    using BelneLia.LanroVex.Localization;
    using BelneLia.LanroVex.MMControls.CompositeEvents;
    using BelneLia.LanroVex.Modules.ApwnApplication;
    using BelneLia.CommonShell.Controls.Startup;
    using AxPFSCtrlLib;
    using Infragistics.Windows.DataPresenter;
    using Infragistics.Windows.Ribbon;
    using Microsoft.Practices.Composite.Events;
    using Microsoft.Practices.Composite.Presentation.Commands;
    using Microsoft.Practices.Composite.UnityExtensions;
    using Microsoft.Practices.Unity;

    /// <summary>
    /// Interaction logic for ApwnFlowsheetControl.xaml.
    /// </summary>
    public partial class ApwnFlowsheetControl : ApwnDocumentControl, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Turns a unit code into a unit label, giving the square form when iPhysicalQuantity is 1
        /// and the linear form otherwise. Codes 1 and 3 both give metres. Any other code comes back
        /// as its digits, so code 9 returns "9".
        /// </summary>
        private string UnitIntegerToString(int iUnit, int iPhysicalQuantity)
        {
            string strUnit = string.Empty;
            switch (iUnit)
            {
                case 1:
                    strUnit = iPhysicalQuantity == 1 ? "sqm" : "m";
                    break;
                case 2:
                    strUnit = iPhysicalQuantity == 1 ? "sqft" : "ft";
                    break;
                case 3:
                    strUnit = iPhysicalQuantity == 1 ? "sqm" : "m";
                    break;

                case 4:
                    strUnit = iPhysicalQuantity == 1 ? "sqcm" : "cm";
                    break;

                case 5:
                    strUnit = iPhysicalQuantity == 1 ? "sqin" : "in";
                    break;

                case 6:
                    strUnit = iPhysicalQuantity == 1 ? "sqmile" : "mile";
                    break;

                case 7:
                    strUnit = iPhysicalQuantity == 1 ? "sqmm" : "mm";
                    break;

                default:
                    strUnit = iUnit.ToString();
                    break;
            }
            return strUnit;
        }

        /// <summary>
        /// Handles the OnRequestPSVBlockType event of the pfs control.
        /// </summary>
        /// <param name="sender">the sender.</param>
        /// <param name="args">the event arguments.</param>
        private void pfs_OnRequestPSVBlockType(object sender, AxPFSCtrlLib._DPfsctrlEvents_OnRequestPSVBlockTypeEvent args)
        {
            // With no IDs there is nothing to look up, and SetPSVBlockType is not called.
            if (string.IsNullOrEmpty(args.bstrPSVBlockIDs))
            {
                return;
            }

            string strPSVTypeArray = string.Empty;
            // IDs are separated by ';'. A trailing separator yields an empty entry, which the
            // check inside the loop skips.
            string[] arrBlockIDs = args.bstrPSVBlockIDs.Split(new char[] { ';' });
            string path = string.Empty;

            foreach (string strID in arrBlockIDs)
            {

                if (!string.IsNullOrEmpty(strID))
                {
                    path = string.Empty;
                    // At the top level, PSV blocks sit directly under Top.appModelV8.PSValve.
                    if (string.IsNullOrEmpty(FlowsheetSubject))
                    {
                        path = @"Top.appModelV8.PSValve." + strID;
                    }
                    else
                    {
                        // Each subject level but the last gets ".Data.Blocks." appended. For
                        // subject "H1.H2" and ID "P1" the result is
                        // "Top.appModelV8.Blocks.H1.Data.Blocks.H2.Data.PSValve.P1".
                        string[] pathNames = FlowsheetSubject.Split(new char[] { '.' });

                        for (int i = 0; i < pathNames.Length - 1; i++)
                        {
                            path += pathNames[i] + ".Data.Blocks.";
                        }

                        path = "Top.appModelV8.Blocks." + path + pathNames[pathNames.Length - 1] + ".Data.PSValve." + strID;
                    }

                    // The node is fetched through the "HappNode" custom action, with the PRDTYPE
                    // input appended to the block path.
                    IHNode node = Document.Case.InvokeAction(@"Top.appModelV8.Custom Actions", "HappNode", (object)(path + ".Input.PRDTYPE"))
                        as IHNode;
                    if (node != null)
                    {
                        string strPRDTYPE = node.Value as string;
                        if (!string.IsNullOrEmpty(strPRDTYPE))
                        {
                            // Each pair is written as "id;type)", so two blocks give
                            // "P1;PSV)P2;RD)". A block whose type is missing or empty is left out
                            // of the string.
                            strPSVTypeArray = strPSVTypeArray + strID + ";" + strPRDTYPE + ")";
                        }
                    }
                }

            }

            // The control is only updated when at least one block yielded a type.
            if (!string.IsNullOrEmpty(strPSVTypeArray))
            {
                pfs.SetPSVBlockType(strPSVTypeArray);
            }
        }

        /// <summary>
        /// Handles the OnPSVBlockExchangeType event of the pfs control.
        /// </summary>
        /// <param name="sender">the sender.</param>
        /// <param name="args">the event arguments.</param>
        private void pfs_OnPSVBlockExchangeType(object sender, AxPFSCtrlLib._DPfsctrlEvents_OnPSVBlockExchangeTypeEvent args)
        {
            // Builds the PSV block path the same way as pfs_OnRequestPSVBlockType and writes the
            // new type into its PRDTYPE input.
            if (string.IsNullOrEmpty(args.bstrPSVBlockID))
            {
                return;
            }

            string strPath = string.Empty;

            if (string.IsNullOrEmpty(FlowsheetSubject))
            {
                strPath = @"Top.appModelV8.PSValve." + args.bstrPSVBlockID;
            }
            else
            {
                string[] pathNames = FlowsheetSubject.Split(new char[] { '.' });

                for (int i = 0; i < pathNames.Length - 1; i++)
                {
                    strPath += pathNames[i] + ".Data.Blocks.";
                }

                strPath = "Top.appModelV8.Blocks." + strPath + pathNames[pathNames.Length - 1] + ".Data.PSValve." + args.bstrPSVBlockID;
            }

            // If the PRDTYPE node cannot be resolved, the model is left unchanged.
            IHNode node = Document.Case.InvokeAction(@"Top.appModelV8.Custom Actions", "HappNode", (object)(strPath + ".Input.PRDTYPE"))
                as IHNode;
            if (node == null)
            {
                return;
            }

            // Type 1 is stored as "PSV" and type 2 as "RD". Any other value leaves the node as it
            // was.
            if (args.iNewType == 1)
            {
                node.Value = "PSV";
            }
            else if (args.iNewType == 2)
            {
                node.Value = "RD";
            }
        }
        /// <summary>
        /// Handles the OnGetPSVBlockErrorLevel event of the pfs control.
        /// </summary>
        /// <param name="sender">the sender.</param>
        /// <param name="args">the event arguments.</param>
        private void pfs_OnGetPSVBlockErrorLevel(object sender, AxPFSCtrlLib._DPfsctrlEvents_OnGetPSVBlockErrorLevelEvent args)
        {
            // Reads the STATUS input of a PSV block and reports it back to the control as an error
            // level with an empty message.
            if (this.pfs == null)
            {
                return;
            }

            string strPath = string.Empty;

            if (string.IsNullOrEmpty(args.bstrPSVBlockID))
            {
                return;
            }

            if (string.IsNullOrEmpty(FlowsheetSubject))
            {
                strPath = @"Top.appModelV8.PSValve." + args.bstrPSVBlockID;
            }
            else
            {
                string[] pathNames = FlowsheetSubject.Split(new char[] { '.' });

                for (int i = 0; i < pathNames.Length - 1; i++)
                {
                    strPath += pathNames[i] + ".Data.Blocks.";
                }

                strPath = "Top.appModelV8.Blocks." + strPath + pathNames[pathNames.Length - 1] + ".Data.PSValve." + args.bstrPSVBlockID;
            }

            // The path is built as for PRDTYPE, but it ends in the STATUS input.
            strPath += @".Input.STATUS";

            if (this.Document != null && this.Document.Case != null)
            {
                // This lookup uses ResolveNode on the case and reads the "value" attribute,
                // instead of going through the HappNode custom action.
                CxsNode node = this.Document.Case.ResolveNode(strPath);
                if (node == null)
                {
                    return;
                }

                object oStatus = node.GetAttribute("value");

                int iStatus = 0;
                // Only a status that parses as an integer is sent. A missing or non-numeric value
                // leaves the control's error level untouched.
                if (oStatus != null && int.TryParse(oStatus.ToString(), out iStatus))
                {
                    this.pfs.SetPSVBlockErrorLevelAndMessage(args.bstrPSVBlockID, iStatus, string.Empty);
                }
            }
        }

        /// <summary>
        /// Handles the CreateBlock event of the pfs control.
        /// </summary>
        /// <param name="sender">the sender.</param>
        /// <param name="args">the event arguments.</param>
        private void pfs_CreateBlock(object sender, AxPFSCtrlLib._DPfsctrlEvents_CreateBlockEvent args)
        {
            // Re-runs the incompatible-model check, with the window's batch flag, only while ptew
            // is visible and is showing this same flowsheet level.
            if (this.ptew.IsVisible && this.FlowsheetSubject == this.ptew.FlowSheetSubject)
            {
                this.FindIncompatibleModels(ptew.bBatchProcFlag);
            }
        }
        /// <summary>
        /// Maps the report target class to a model object path and a report context, then opens the
        /// stream summary report through an IStreamReportPresenter taken from the Unity container.
        /// </summary>
        private void pfs_OnEditStreamSummaryForm(object sender, AxPFSCtrlLib._DPfsctrlEvents_OnEditStreamSummaryFormEvent args)
        {
            if (this.UnityContainer == null)
            {
                return;
            }

            string objclass = string.Empty;
            FlowsheetContextType contextType = FlowsheetContextType.None;
            // If no case matches, objclass stays empty with context None, and the presenter is
            // still called with it.
            if (args.iTargetObjectClass == (int)StreamReportType.FlowsheetReport)
            {
                objclass = "Top.appModelV8.Results Summary";
                contextType = FlowsheetContextType.None;
            }
            else if (args.iTargetObjectClass == (int)StreamReportType.FlowsheetBlockReport)
            {
                objclass = UtilitiesHelper.GetBlockObjectFullPath(this.FlowsheetSubject);
                contextType = FlowsheetContextType.SingleBlock;
            }
            else if (args.iTargetObjectClass == (int)StreamReportType.BLOCK)
            {
                // Block and stream names are made relative to the current subject. At the top
                // level the bare object name is used.
                objclass = UtilitiesHelper.GetBlockObjectFullPath(
                    string.IsNullOrEmpty(this.FlowsheetSubject) ? args.bstrObjectName : this.FlowsheetSubject + "." + args.bstrObjectName);
                contextType = FlowsheetContextType.Blocks;
            }
            else if (args.iTargetObjectClass == (int)StreamReportType.STREAM)
            {
                objclass = UtilitiesHelper.GetStreamObjectFullPath(
              string.IsNullOrEmpty(this.FlowsheetSubject) ? args.bstrObjectName : this.FlowsheetSubject + "." + args.bstrObjectName);
                contextType = FlowsheetContextType.Streams;
            }

            IStreamReportPresenter reportPresenter = this.UnityContainer.TryResolve<IStreamReportPresenter>();
            if (reportPresenter != null)
            {
                // The presenter receives the short dotted form. For example,
                // "Top.appModelV8.Results Summary" becomes "Results Summary", and every ".Data."
                // collapses to ".".
                objclass = objclass.Replace("Top.appModelV8.", "");
                objclass = objclass.Replace(".Data.", ".");
                reportPresenter.OpenStreamSummaryReport(contextType, objclass, string.Empty);
            }
        }

        private void OnSynchronizePSVConnectivityEvent(SynchronizePSVConnectivityEventArgs args)
        {
            if (this.pfs == null)
            {
                return;
            }

            string strPath = args.StreamFullPath;
            if (string.IsNullOrEmpty(strPath))
            {
                return;
            }

            // Removing these path segments reduces a full stream path to a dotted subject plus a
            // stream name. "Top.appModelV8.Blocks.H1.Data.Streams.S1" becomes "H1.S1", and a
            // top-level "Top.appModelV8.Streams.S1" becomes "S1".
            strPath = strPath.Replace("Top.appModelV8.", "");
            strPath = strPath.Replace("Data.", "");
            strPath = strPath.Replace("Blocks.", "");
            strPath = strPath.Replace("Streams.", "");

            string strFlowsheetSubject = string.Empty;
            // When there is no dot, LastIndexOf returns -1, so the whole string is the stream name
            // and the subject stays empty.
            string strStreamName = strPath.Substring(strPath.LastIndexOf(".") + 1);
            if (strPath.Contains("."))
            {
                strFlowsheetSubject = strPath.Substring(0, strPath.LastIndexOf("."));
            }

            // Only the view whose subject matches the stream's level applies the change.
            if (this.FlowsheetSubject == strFlowsheetSubject)
            {
                // Connectivity is synchronized first. Then, if a PSV name was given, that one
                // block's PRDTYPE is pushed to the control in the same "id;type)" format used by
                // pfs_OnRequestPSVBlockType.
                this.pfs.SynchronizePSVConnectivity(strStreamName, args.PSVName);

                string path = string.Empty;

                // Without a PSV name, only the connectivity synchronization above takes place.
                if (string.IsNullOrEmpty(args.PSVName))
                {
                    return;
                }

                if (string.IsNullOrEmpty(FlowsheetSubject))
                {
                    path = @"Top.appModelV8.PSValve." + args.PSVName;
                }
                else
                {
                    string[] pathNames = FlowsheetSubject.Split(new char[] { '.' });

                    for (int i = 0; i < pathNames.Length - 1; i++)
                    {
                        path += pathNames[i] + ".Data.Blocks.";
                    }

                    path = "Top.appModelV8.Blocks." + path + pathNames[pathNames.Length - 1] + ".Data.PSValve." + args.PSVName;
                }

                IHNode node = Document.Case.InvokeAction(@"Top.appModelV8.Custom Actions", "HappNode", (object)(path + ".Input.PRDTYPE"))
                    as IHNode;
                if(node == null)
                {
                    return;
                }

                string strPRDTYPE = node.Value as string;
                if (string.IsNullOrEmpty(strPRDTYPE))
                {
                    return;
                }

                string strPSVTypeArray = string.Empty;
                strPSVTypeArray += args.PSVName + ";" + strPRDTYPE + ")";
                if (!string.IsNullOrEmpty(strPSVTypeArray))
                {
                    this.pfs.SetPSVBlockType(strPSVTypeArray);
                }
            }
        }

        /// <summary>
        /// Asks the control to resynchronize all PSV connectivity, with empty stream and PSV names.
        /// The call is queued at SystemIdle priority, so it runs after pending dispatcher work.
        /// </summary>
        private void SynchronizePSVConnectivity()
        {
            if (this.pfs == null)
            {
                return;
            }

            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // pfs is checked again inside the deferred action, because it may have been
                // cleared by the time the dispatcher runs it.
                if (this.pfs != null)
                {
                    this.pfs.SynchronizePSVConnectivity(string.Empty, string.Empty);
                }
            }), DispatcherPriority.SystemIdle);
        }

        /// <summary>
        /// Removes a PSV block from the drawing when it is deleted in the tree view, provided the
        /// stream belongs to this flowsheet level.
        /// </summary>
        private void OnPSVDeleteFromTreeViewEvent(PSVDeleteFromTreeViewEventArgs args)
        {
            if (this.pfs == null)
            {
                return;
            }

            string strPath = args.StreamFullPath;
            if (string.IsNullOrEmpty(strPath))
            {
                return;
            }

            // The stream path is reduced to a subject and stream name exactly as in
            // OnSynchronizePSVConnectivityEvent.
            strPath = strPath.Replace("Top.appModelV8.", "");
            strPath = strPath.Replace("Data.", "");
            strPath = strPath.Replace("Blocks.", "");
            strPath = strPath.Replace("Streams.", "");

            string strFlowsheetSubject = string.Empty;
            string strStreamName = strPath.Substring(strPath.LastIndexOf(".") + 1);
            if (strPath.Contains("."))
            {
                strFlowsheetSubject = strPath.Substring(0, strPath.LastIndexOf("."));
            }

            if (this.FlowsheetSubject == strFlowsheetSubject)
            {
                this.pfs.DeletePSVBlock(strStreamName, args.PSVName);
            }
        }

        /// <summary>
        /// Renames a PSV block on the drawing after a rename in the tree view, again only for the
        /// matching flowsheet level.
        /// </summary>
        private void OnPSVRenameFromTreeViewEvent(PSVRenameFromTreeViewEventArgs args)
        {
            if (this.pfs == null)
            {
                return;
            }

            string strPath = args.StreamFullPath;
            if (string.IsNullOrEmpty(strPath))
            {
                return;
            }

            strPath = strPath.Replace("Top.appModelV8.", "");
            strPath = strPath.Replace("Data.", "");
            strPath = strPath.Replace("Blocks.", "");
            strPath = strPath.Replace("Streams.", "");

            string strFlowsheetSubject = string.Empty;
            string strStreamName = strPath.Substring(strPath.LastIndexOf(".") + 1);
            if (strPath.Contains("."))
            {
                strFlowsheetSubject = strPath.Substring(0, strPath.LastIndexOf("."));
            }

            if (this.FlowsheetSubject == strFlowsheetSubject)
            {
                // Names are split on spaces. A three-word name becomes its second and third words
                // joined, so "A B C" gives "BC". Any other name gives its first word, so "P1"
                // gives "P1" and "A B" gives "A".
                string[] oldPSVName = args.PSVOldName.Split(new char[] { ' ' });
                string[] newPSVName = args.PSVNewName.Split(new char[] { ' ' });
                string strOldItemName = oldPSVName.Length == 3 ? oldPSVName[1] + oldPSVName[2] : oldPSVName[0];
                string strNewItemName = newPSVName.Length == 3 ? newPSVName[1] + newPSVName[2] : newPSVName[0];

                this.pfs.RenamePSVBlock(strStreamName, strOldItemName, strNewItemName);
            }
        }

        /// <summary>
        /// Answers a mode query with "Simulation" in SIMULATION mode and "PSV" in any other mode.
        /// If the document is not an ApwnDocument, the args are left unset.
        /// </summary>
        private void OnQueryFlowsheetModeEvent(QueryFlowsheetModeEventArgs args)
        {
            ApwnDocument doc = this.Document as ApwnDocument;
            if (doc == null)
            {
                return;
            }

            if (doc.ActiveMode == ProblemModes.SIMULATION)
            {
                args.FlowsheetMode = "Simulation";
            }
            else
            {
                args.FlowsheetMode = "PSV";
            }
        }

        /// <summary>
        /// Enables both font buttons, then disables enlarge at iMaxFontSizeR30 and shrink at
        /// iMinFontSizeR1, based on miRibFontSize.
        /// </summary>
        private void SetEnargeShrinkFontbtns()
        {
            bEnargeFontR.IsEnabled = true;
            bShrinkFontR.IsEnabled = true;
            if (miRibFontSize == iMaxFontSizeR30)
            {
                bEnargeFontR.IsEnabled = false;
            }

            if (miRibFontSize == iMinFontSizeR1)
            {
                bShrinkFontR.IsEnabled = false;
            }
        }

        /// <summary>
        /// The next size comes from the combo's displayed text plus one. The combo, FontSizeValue
        /// and miRibFontSize are updated only while that size stays within the maximum. The buttons
        /// are refreshed either way.
        /// </summary>
        private void bEnargeFontR_Click(object sender, RoutedEventArgs e)
        {
            int FontSize = Convert.ToInt32(nIconSizeCombo.DisplayText);
            ++FontSize;
            if (FontSize <= iMaxFontSizeR30)
            {
                string sFSize = FontSize.ToString();
                nIconSizeCombo.SelectedIndex = FontSizeList.IndexOf(sFSize);
                this.FontSizeValue = sFSize;
                miRibFontSize = FontSize;
            }

            SetEnargeShrinkFontbtns();
        }

        private void bShrinkFontR_Click(object sender, RoutedEventArgs e)
        {
            // Mirrors bEnargeFontR_Click: it subtracts one and stops at the minimum.
            int FontSize = Convert.ToInt32(nIconSizeCombo.DisplayText);
            --FontSize;
            if (FontSize >= iMinFontSizeR1)
            {
                string sFSize = FontSize.ToString();
                nIconSizeCombo.SelectedIndex = FontSizeList.IndexOf(sFSize);
                this.FontSizeValue = sFSize;
                miRibFontSize = FontSize;
            }

            SetEnargeShrinkFontbtns();
        }

        /// <summary>
        /// The Apps (context menu) key moves focus to the pfs control after base handling, so that
        /// control receives the key.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            if (e.Key == Key.Apps && this.pfs != null)
            {
                pfs.Focus();
            }
        }

        /// <summary>
        /// Asks the control for its current model and hands it to the CAPE-OPEN model editor. This
        /// happens only when a block type string is returned and the object is an IAModel. The
        /// category and block type outputs are not used.
        /// </summary>
        private void OnCOEditModel()
        {
            if (pfs != null)
            {
                int iEquipCategory = 0;
                int iAosapfsBlockType = 0;
                object modelBlock = null;
                string blockType = pfs.GetCurrentModel(ref iEquipCategory, ref modelBlock, ref iAosapfsBlockType);
                if (!string.IsNullOrEmpty(blockType) && modelBlock != null && modelBlock is IAModel)
                {
                    MMPFSHelper.CapeOpenCOEditModel(modelBlock as IAModel);
                }
            }
        }

        /// <summary>
        /// Opens the hierarchy screen for the currently selected hierarchy block, giving the
        /// screen's path relative to the whole model.
        /// </summary>
        private void OnDataExpand()
        {
            if (this.pfs == null)
            {
                return;
            }

            // If current Flowsheet is not activated screen, return
            if (this.FlowsheetSubject != m_staticStrOleVerbSubject)
            {
                return;
            }

            // GetCurrentModel returns the type string used as the last path step, along with the
            // selected object.
            int iblockCategory = 0;
            int iAosapfsBlockType = 0;
            object objCurrentblock = null;
            string strType = this.pfs.GetCurrentModel(ref iblockCategory, ref objCurrentblock, ref iAosapfsBlockType);
            if (MMPFSHelper.IsValidHierachyModel(objCurrentblock as IAModel))
            {
                // At the top level the block name alone is the subject. Below it, the name is
                // appended to the current subject, so "H1" plus "H2" gives "H1.H2".
                if (string.IsNullOrEmpty(this.FlowsheetSubject))
                {
                    ShowHierarchyScreen(strType);
                }
                else
                {
                    ShowHierarchyScreen(this.FlowsheetSubject + "." + strType);
                }
            }

            // The COM object from GetCurrentModel is released whether or not a hierarchy screen
            // was opened.
            if (objCurrentblock != null)
            {
                Marshal.ReleaseComObject(objCurrentblock);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the content extraction should be performed and the hierarchy should be deleted  .
        /// </summary>
        [DefaultValue(false)]
        public bool ExtractContentAndDeleteHierarchy
        {
            // Set by OnRecordMoveToHierarchyEvent: true when the move target is "MOVETOPARENT" and
            // false for any named target.
            get;
            private set;
        }

        /// <summary>
        /// Records the hierarchy that objects are being moved into, but only on the active screen.
        /// </summary>
        private void OnRecordMoveToHierarchyEvent(RecordMoveToHierarchyEventArgs args)
        {
            if (this.IsActiveScreen())
            {
                // "MOVETOPARENT" is stored as an empty target, which the relative step below turns
                // into the current subject itself.
                m_strRecordMoveToHierarchy = args.MoveToHierarchy == "MOVETOPARENT" ? string.Empty : args.MoveToHierarchy;
                if (args.MoveToHierarchy == "MOVETOPARENT")
                {
                    this.ExtractContentAndDeleteHierarchy = true;
                }
                else
                {
                    this.ExtractContentAndDeleteHierarchy = false;
                }

                // A relative target is prefixed with the current subject, so subject "H1" and
                // target "H2" give "H1.H2". At the top level the target is kept as given.
                if (args.HierarchyIsRelative && !string.IsNullOrEmpty(this.FlowsheetSubject))
                {
                    if (!string.IsNullOrEmpty(m_strRecordMoveToHierarchy))
                    {
                        m_strRecordMoveToHierarchy = this.FlowsheetSubject + "." + m_strRecordMoveToHierarchy;
                    }
                    else
                    {
                        m_strRecordMoveToHierarchy = this.FlowsheetSubject;
                    }
                }
            }
        }

        /// <summary>
        /// Before hierarchies are moved, compares their PSV scenario names with those in the target
        /// hierarchy. Any clash is passed to a dialog, and the move is cancelled if clashes remain.
        /// </summary>
        private void ConductPRDScenarioNameConflict(RecordMoveToHierarchyEventArgs args)
        {
            if (this.IsActiveScreen() && this.pfs != null)
            {
                string strMoveToHierarchy = string.Empty;
                bool bExtractContentAndDeleteHierarchy = false;
                // The target is resolved with the same rules as OnRecordMoveToHierarchyEvent, but
                // into local variables only.
                strMoveToHierarchy = args.MoveToHierarchy == "MOVETOPARENT" ? string.Empty : args.MoveToHierarchy;
                if (args.MoveToHierarchy == "MOVETOPARENT")
                {
                    bExtractContentAndDeleteHierarchy = true;
                }
                else
                {
                    bExtractContentAndDeleteHierarchy = false;
                }

                // The scenario move to relative hierarchy or to parent hierarchy
                if (!args.HierarchyIsRelative && !bExtractContentAndDeleteHierarchy)
                {
                    // Absolute moves that are not to the parent skip the check completely.
                    return;
                }

                // If the scenario move to relative hierarchy, update the hierarchy path and keep the strMoveToHierarchy in HierarchyPath format
                if (args.HierarchyIsRelative && !string.IsNullOrEmpty(this.FlowsheetSubject))
                {
                    if (!string.IsNullOrEmpty(strMoveToHierarchy))
                    {
                        strMoveToHierarchy = this.FlowsheetSubject + "." + strMoveToHierarchy;
                    }
                    else
                    {
                        strMoveToHierarchy = this.FlowsheetSubject;
                    }
                }

                // The selected objects come back as one ';'-separated string.
                string strSelectedPSVPath = this.pfs.GetSelectedObjectsPath();

                //  Get all selected kids of scenario
                string[] arrPSVPath = strSelectedPSVPath.Split(new char[] { ';' });
                List<string> listPSVPath = new List<string>();
                for (int i = 0; i < arrPSVPath.Length; i++)
                {
                    // Each entry loses trailing '@' characters and has '!' turned into '.', then
                    // any leading "Data." is removed and "Top.appModelV8." is prefixed. An entry
                    // "Data.Blocks!H2@" becomes "Top.appModelV8.Blocks.H2".
                    string strPath = arrPSVPath[i].TrimEnd(new char[] { '@' });
                    strPath = strPath.Replace(@"!", ".");

                    //  Update the strPath
                    if (strPath.StartsWith("Data."))
                    {
                        strPath = strPath.Substring(5);
                    }

                    strPath = "Top.appModelV8." + strPath;

                    // Keep only the selected objects that are hierarchies
                    IHNode psvNode = this.Document.Case.InvokeAction(@"Top.appModelV8.Custom Actions", "HappNode", (object)(strPath)) as IHNode;
                    // Only objects whose type name equals "HIERARCHY", ignoring case, are checked.
                    // Other selected objects cannot carry scenarios into the target.
                    if (psvNode != null && string.Compare(psvNode.AttributeValue[IHNodeAttributeIDs.TypeName_Get] as string, "HIERARCHY", true) == 0)
                    {
                        listPSVPath.Add(strPath);
                    }
                }

                if (listPSVPath.Count > 0)
                {
                    // Get all PRDScenario name of the hierarchy which be moved into
                    Dictionary<string, string> targetHierarchyScenarios = new Dictionary<string, string>();
                    // The target's scenario collection path is built from the dotted target.
                    // "H1.H2" gives "Top.appModelV8.Blocks.H1.Data.Blocks.H2.Data.PSVScenario".
                    string[] streamPath = strMoveToHierarchy.Split(new char[] { '.' });
                    string strHappTemplate = string.Empty;
                    for (int i = 0; i < streamPath.Length; i++)
                    {
                        if (i == streamPath.Length - 1)
                        {
                            strHappTemplate += streamPath[i];
                        }
                        else
                        {
                            strHappTemplate += streamPath[i] + ".Data.Blocks.";
                        }
                    }

                    strHappTemplate = @"Top.appModelV8.Blocks." + strHappTemplate;
                    strHappTemplate += ".Data.PSVScenario"; //Scenarios

                    IHNode psvScenariosNode = this.Document.Case.InvokeAction(@"Top.appModelV8.Custom Actions", "HappNode", (object)(strHappTemplate)) as IHNode;
                    // If the target's scenario node or its elements cannot be resolved, no check
                    // is made and the move continues.
                    if (psvScenariosNode == null)
                    {
                        return;
                    }

                    IHNodeCol psvScenariosElements = psvScenariosNode.Elements;
                    if (psvScenariosElements == null)
                    {
                        return;
                    }

                    for (int i = 0; i < psvScenariosElements.Count; i++)
                    {
                        // The element is fetched by index, with its other lookup arguments left as
                        // Type.Missing, and its default indexer yields the scenario name.
                        string strElementName = psvScenariosElements[i, Type.Missing, Type.Missing, Type.Missing, Type.Missing][Type.Missing] as string;
                        // The dictionary maps each scenario name to its full path.
                        targetHierarchyScenarios.Add(strElementName, strHappTemplate + "." + strElementName);
                    }

                    // A target with no scenarios cannot clash, so the move proceeds.
                    if (targetHierarchyScenarios.Count == 0)
                    {
                        return;
                    }

                    Dictionary<string, string> sourceHierarchyScenarios = new Dictionary<string, string>();
                    Dictionary<string, string> conflictNames = new Dictionary<string, string>();
                    foreach (string strHirarchy in listPSVPath)
                    {
                        string strMovingPSVPath = strHirarchy + @".Data.PSVScenario";

                        IHNode psvMovingScenariosNode = this.Document.Case.InvokeAction(@"Top.appModelV8.Custom Actions", "HappNode", (object)(strMovingPSVPath)) as IHNode;
                        if (psvMovingScenariosNode != null)
                        {
                            IHNodeCol psvMovingScenariosElements = psvMovingScenariosNode.Elements;
                            if (psvMovingScenariosElements != null)
                            {
                                for (int i = 0; i < psvMovingScenariosElements.Count; i++)
                                {
                                    string strMovingElementName = psvMovingScenariosElements[i, Type.Missing, Type.Missing, Type.Missing, Type.Missing][Type.Missing] as string;
                                    // Get the scenario conflict names
                                    if (targetHierarchyScenarios.Keys.Contains(strMovingElementName))
                                    {
                                        // A name that exists in both the target and a moving
                                        // hierarchy is recorded as a conflict, along with the
                                        // moving scenario's path.
                                        conflictNames.Add(strMovingElementName, strMovingPSVPath + "." + strMovingElementName);
                                    }

                                    // Every moving scenario is collected, clashing or not.
                                    // Dictionary.Add throws ArgumentException if two moving
                                    // hierarchies share a scenario name.
                                    sourceHierarchyScenarios.Add(strMovingElementName, strMovingPSVPath + "." + strMovingElementName);
                                }
                            }
                        }
                    }

                    // No scenario name conflict
                    if (conflictNames.Count == 0)
                    {
                        return;
                    }

                    // Open the ScenarioNameConflict Window
                    ScenarioNameConflictManageWindow ncWindow = new ScenarioNameConflictManageWindow(this.UnityContainer);
                    ApwnApplication doc = this.ActiveDocument.Application as ApwnApplication;
                    if (doc != null)
                    {
                        ValvoTec.ValvoTecWindow win = doc.ActiveWindow as ValvoTec.ValvoTecWindow;
                        if (win != null)
                        {
                            ncWindow.Owner = win;
                            ncWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                        }
                    }

                    // The dialog gets the target, source and conflict maps and is shown modally,
                    // so the check below runs only after it closes.
                    ncWindow.TargetHierarchyScenarios = targetHierarchyScenarios;
                    ncWindow.SourceHierarchyScenarios = sourceHierarchyScenarios;
                    ncWindow.ConflictNames = conflictNames;
                    ncWindow.ShowDialog();

                    // If the dialog's ConflictNames is still non-empty after it closes, the user
                    // is warned, and ScenarioNameConflict is set so the publisher cancels the
                    // move.
                    if (ncWindow.ConflictNames.Count > 0)
                    {
                        // Warn the user that the move is aborted
                        MMMessageBox.Show(FlowsheetResources.PSV_ScenarioNameConflictAbortOperation, "LanroVex", MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false);

                        // Cancel The Moved Operation
                        args.ScenarioNameConflict = true;
                    }
                }
            }
        }

        /// <summary>
        /// Joins the stream keys with a trailing ';' after each, so ["S1","S2"] gives "S1;S2;".
        /// With no streams, an empty string is passed along with the AllFlowsheet flag.
        /// </summary>
        private void OnRefreshStreamGroupsInPfsEvent(RefreshStreamGroupsInPfsEventArgs args)
        {
            StringBuilder streams = new StringBuilder();
            if (args.Streams != null && args.Streams.Count() > 0)
            {
                foreach (string strStreamKey in args.Streams)
                {
                    streams.AppendFormat("{0};", strStreamKey);
                }
            }

            this.pfs.RefreshStreamGroups(args.AllFlowsheet, streams.ToString());
        }
    }
}
