/*
 * Runs the flowsheet's reconcile, change-section, insert-block and join-stream commands against
 * the native flowsheet model held in pfs. Each command reads the current or root model, asks
 * MMPFSHelper for the options that apply, may show a dialog, and then applies the change natively.
 * The reconcile commands share DoDisplayStreamReconcileDialog, which turns the user's choices into
 * one numeric code plus two selections. When the user picks input variables (selection 1), the
 * chosen state-variable pair is written as the MIXED_SPEC value of each affected node through
 * SetReconcileMixSpec. Most commands end by refreshing status or the view model and marking the
 * document modified.
 */
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.AddInContracts;
using BelneLia.LanroVex.Aosapfs;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.Modules.ApwnDialogs;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.CompositeDoc;
using BelneLia.InContextGuidance.Widgets;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.Ribbon;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;

namespace BelneLia.LanroVex.Modules.ApwnFlowsheet
{
    /// <summary>
    /// Interaction logic for ApwnFlowsheetControl.xaml
    /// </summary>
    public partial class ApwnFlowsheetControl : ApwnDocumentControl, IDisposable
    {
        /// <summary>
        /// Reconciles the current model. The code from NodeGetReconcileOption is used as is unless
        /// bAllVistedSpecified asks for the dialog. A resulting code of zero means nothing is
        /// reconciled and the document is not marked dirty.
        /// </summary>
        private void DoReconcileStream()
        {
            if (pfs == null)
            {
                return;
            }

            int nSubType = 0;
            int nCurModelType = 0;
            string sCurRef = null;
            object pCurModel = null;

            pfs.GetCurrentModel(ref nCurModelType, ref pCurModel, ref nSubType);

            NodeHelper nh = new NodeHelper();

            string strPath = string.Empty;

            // strPath is the only value used below; it feeds the MIXED_SPEC path built after
            // reconciling.
            nh.GetCurrentModelInformation((IAModel)pCurModel, ref strPath, ref sCurRef);

            nh.Dispose();

            uint nLongCode = 0;

            int nStateVariables = -1;
            int nSelectVariablesToReconcile = -1;

            bool bTPSpecified = false;
            bool bCFSpecified = false;
            bool bAllVistedSpecified = false;
            nLongCode = MMPFSHelper.NodeGetReconcileOption((IAModel)pCurModel, ref bTPSpecified, ref bCFSpecified, ref bAllVistedSpecified);

            // The dialog's code replaces the native one. Cancelling returns 0, so the reconcile
            // block below is skipped.
            if(bAllVistedSpecified)
                nLongCode = DoDisplayStreamReconcileDialog(bTPSpecified , bCFSpecified, false, out nSelectVariablesToReconcile , out nStateVariables);

            if (nLongCode != 0)
            {
                MMPFSHelper.ReconcileModel((IAModel)pCurModel, nLongCode);

                // MIXED_SPEC is written only when the dialog was shown, the model path is known,
                // and the user chose input variables (selection 1).
                if (bAllVistedSpecified && !string.IsNullOrEmpty(strPath) && nStateVariables != -1 && nSelectVariablesToReconcile == 1)
                {
                    // Only a leading "Data!" is stripped, since IndexOf must be 0; 5 is its
                    // length. For example, "Data!Blocks!B1" becomes "Blocks!B1", then "Blocks.B1",
                    // then "Top.appModelV8.Blocks.B1.Input.MIXED_SPEC.MIXED".
                    if (strPath.IndexOf("Data!") == 0)
                        strPath = strPath.Substring(5);
                    strPath = strPath.Replace("!", ".");

                    strPath = "Top.appModelV8." + strPath + ".Input.MIXED_SPEC.MIXED";
                    string strStateVariables = string.Empty;

                    if (nStateVariables != -1)
                    {
                        // The dialog selection maps 0 to TP, 1 to TV and 2 to PV. Any other value
                        // leaves the string empty, and it is still written.
                        if (nStateVariables == 0)
                            strStateVariables = "TP";
                        else if (nStateVariables == 1)
                            strStateVariables = "TV";
                        else if (nStateVariables == 2)
                            strStateVariables = "PV";
                    }

                    CxsDataProvider cxsDataProvider = UnityContainer.Resolve<CxsDataProvider>();
                    if (cxsDataProvider != null)
                    {
                        cxsDataProvider.BatchSet(strPath, "value", "string", strStateVariables);
                    }
                }

                // Status refresh and the dirty flag happen only when a nonzero code was applied.
                UpdateStatus();
                SetDirtyFlag();
            }
        }

        /// <summary>
        /// Shows the modal reconcile dialog and packs its checkboxes and radio choices into one
        /// code through NodeGetReconcileLongCode. It returns 0, and both outputs are -1, unless the
        /// dialog closes with true. nStateVariables comes from m_tp_radio and
        /// nSelectVariablesToReconcile from m_input_radio. bDefaultCheckTearStream is only passed
        /// to the dialog.
        /// </summary>
        private uint DoDisplayStreamReconcileDialog(bool bMultiStream, bool bHasSpec,bool bSelect ,out int nSelectVariablesToReconcile ,out int nStateVariables,bool bDefaultCheckTearStream=false)
        {
            uint nLongCode = 0;
            BelneLia.LanroVex.Modules.ApwnDialogs.StreamReconcileDialog dlg = new BelneLia.LanroVex.Modules.ApwnDialogs.StreamReconcileDialog(UnityContainer, bMultiStream, bHasSpec, bSelect, bDefaultCheckTearStream);
            dlg.ShowDialog();
            // Both outputs are assigned before the result is checked, so every return path sets
            // them.
            nStateVariables = -1;
            nSelectVariablesToReconcile = -1;
            bool? bDialogResult = dlg.DialogResult;
            if (bDialogResult.HasValue)
            {
                if (bDialogResult.Value == true)
                {
                    NodeHelper nh = new NodeHelper();
                    nLongCode = (uint)nh.NodeGetReconcileLongCode(bMultiStream, bHasSpec,bSelect,dlg.m_feed_check, dlg.m_tear_check, dlg.m_input_check, dlg.m_other_check, dlg.m_input_radio, dlg.m_tp_radio, dlg.m_cf_radio, dlg.m_mimole_radio, dlg.m_cimole_radio);
                    nStateVariables = dlg.m_tp_radio;
                    nSelectVariablesToReconcile = dlg.m_input_radio;
                    nh.Dispose();
                }
            }

            return nLongCode;
        }

        /// <summary>
        /// Reconciles a group from the root model. The dialog is shown only when bArbRecycleTear is
        /// set. Otherwise nLongCode stays 0 and GroupReconcileModel still runs with that code.
        /// </summary>
        public void DoGroupReconcile()
        {
            if (pfs == null)
            {
                return;
            }

            object pRoot = null;
           pRoot = pfs.GetRootModel();

            if (pRoot == null)
            {
                return;
            }
            int nModelType = 0;
            bool bTPSpecified = false;
            bool bCFSpecified = false;
            bool bAllVistedSpecified = false;
            bool bArbRecycleTear = false;

            // When no group option applies, the root COM reference is released before leaving.
            if (!MMPFSHelper.GetGroupReconcileOption((IAModel)pRoot, ref nModelType, ref bTPSpecified, ref bCFSpecified, ref bAllVistedSpecified, ref bArbRecycleTear))
            {
                Marshal.ReleaseComObject(pRoot);
                return;
            }

            uint nLongCode = 0;

            int nStateVariables = -1;
            int nSelectVariablesToReconcile = -1;

            if (bArbRecycleTear)
            {
                // The first flag is forced true when nModelType is above 1, and the second is true
                // when either CF or TP is specified. bAllVistedSpecified becomes the dialog's
                // bSelect argument.
                nLongCode = DoDisplayStreamReconcileDialog(nModelType > 1 ? true : bTPSpecified, bCFSpecified ? true : bTPSpecified,bAllVistedSpecified ,out nSelectVariablesToReconcile , out nStateVariables);

                // A cancelled dialog releases the root and stops, so nothing is reconciled.
                if (nLongCode == 0)
                {
                    Marshal.ReleaseComObject(pRoot);
                    return;
                }
            }
            // This list is handed to GroupReconcileModel. Whatever it holds afterwards is given
            // the MIXED_SPEC value below.
            List<string> listNodesHasH2oMixSpec = new List<string>();
            MMPFSHelper.GroupReconcileModel((IAModel)pRoot, nLongCode, listNodesHasH2oMixSpec);

            if (bArbRecycleTear && nSelectVariablesToReconcile == 1)
            {
                // Entries are copied into local dictionaries before the returned dictionary is
                // cleared, so that Clear cannot empty the snapshots used below.
                Dictionary<string, string> BeforeGroupReconcileModelDic = new Dictionary<string, string>();
                Dictionary<string, string> AfterGroupReconcileModelDic = new Dictionary<string, string>();

                Dictionary<string, string> dicTempGroupReconcile = new Dictionary<string, string>();
                dicTempGroupReconcile = BelneLia.LanroVex.UnmanagedWrapper.MMPFSHelper.GetNodesGroupReconcileBeforeInformation();
                foreach (string key in dicTempGroupReconcile.Keys)
                {
                    BeforeGroupReconcileModelDic.Add(key, dicTempGroupReconcile[key]);
                }
                dicTempGroupReconcile.Clear();

                dicTempGroupReconcile = BelneLia.LanroVex.UnmanagedWrapper.MMPFSHelper.GetNodesGroupReconcileAfterInformation();
                foreach (string key in dicTempGroupReconcile.Keys)
                {
                    AfterGroupReconcileModelDic.Add(key, dicTempGroupReconcile[key]);

                }
                dicTempGroupReconcile.Clear();

                // Nodes from the list and nodes whose before and after values differ are both
                // written. A node in both is written twice with the same value.
                SetReconcileMixSpec(listNodesHasH2oMixSpec, nStateVariables);
                SetReconcileAllMixSpec(BeforeGroupReconcileModelDic, AfterGroupReconcileModelDic, nStateVariables);

                BeforeGroupReconcileModelDic.Clear();
                AfterGroupReconcileModelDic.Clear();
                dicTempGroupReconcile.Clear();

            }
            UpdateStatus();

            SetDirtyFlag();
        }

        /// <summary>
        /// Reconciles every node. When input variables are chosen, it snapshots node values before
        /// and after ReconcileAll and writes MIXED_SPEC only on nodes whose value changed.
        /// </summary>
        public void DoReconcileAll(bool bDefaultCheckTearStream=false) {
            bool bTPSpecified = false;
            bool bCFSpecified = false;
            bool bAllVistedSpecified = false;
            uint nLongCode = 0;

            int nStateVariables = -1;
            int nSelectVariablesToReconcile = -1;

            // Without the dialog, this native code is passed unchanged to ReconcileAll, even when
            // it is zero.
            nLongCode = MMPFSHelper.GetReconcileAllOption(ref bTPSpecified, ref bCFSpecified, ref bAllVistedSpecified);

            if (bAllVistedSpecified)
            {
                nLongCode = DoDisplayStreamReconcileDialog(bTPSpecified, bCFSpecified, false, out nSelectVariablesToReconcile, out nStateVariables,bDefaultCheckTearStream);

                // Cancelling the dialog leaves without reconciling or marking the document dirty.
                if (nLongCode == 0)
                {
                    return;
                }
            }
             Dictionary<string, string> dicBeforeReconcileAll = new Dictionary<string, string>();
            Dictionary<string, string> dicAfterReconcileAll = new Dictionary<string, string>();

            Dictionary<string, string> dicTempReconcileAll = new Dictionary<string, string>();

            // The before snapshot must be taken ahead of ReconcileAll, because the comparison
            // depends on it.
            if (bAllVistedSpecified && nSelectVariablesToReconcile == 1)
            {
                dicTempReconcileAll = MMPFSHelper.TraversalReconcileNodes();
                foreach (string key in dicTempReconcileAll.Keys)
                {
                    dicBeforeReconcileAll.Add(key, dicTempReconcileAll[key]);
                }
                dicTempReconcileAll.Clear();
            }

            MMPFSHelper.ReconcileAll(nLongCode);

            // The after snapshot uses the same traversal. Keys present in only one snapshot are
            // ignored by the comparison.
            if (bAllVistedSpecified && nSelectVariablesToReconcile == 1)
            {
                dicTempReconcileAll = MMPFSHelper.TraversalReconcileNodes();
                foreach (string key in dicTempReconcileAll.Keys)
                {
                    dicAfterReconcileAll.Add(key, dicTempReconcileAll[key]);
                }
                dicTempReconcileAll.Clear();
                SetReconcileAllMixSpec(dicBeforeReconcileAll, dicAfterReconcileAll, nStateVariables);
            }

            dicBeforeReconcileAll.Clear();
            dicAfterReconcileAll.Clear();

            UpdateStatus();

            SetDirtyFlag();
        }

        /// <summary>
        /// Collects keys present in both dictionaries whose values differ. For example, before
        /// {A:x, B:y} and after {A:x, B:z, C:w} give [B]. The inner loop stops at the first
        /// matching key, and the search costs before count times after count.
        /// </summary>
        private void SetReconcileAllMixSpec(Dictionary<string, string> dicBeforeReconcileAll, Dictionary<string, string> dicAfterReconcileAll, int nStateVariables)
        {
            List<string> lstNodePath = new List<string>();
            foreach (string Beforekey in dicBeforeReconcileAll.Keys)
            {
                foreach (string Afterkey in dicAfterReconcileAll.Keys)
                {
                    if (Beforekey == Afterkey)
                    {
                        if (dicBeforeReconcileAll[Beforekey] != dicAfterReconcileAll[Afterkey])
                        {
                            lstNodePath.Add(Beforekey);
                        }
                        break;
                    }
                }
            }

            SetReconcileMixSpec(lstNodePath, nStateVariables);

        }

        /// <summary>
        /// Writes the state-variable pair to each node's MIXED_SPEC path. It does nothing when no
        /// selection was made (-1), when the list is null, or when no CxsDataProvider resolves.
        /// </summary>
        private void SetReconcileMixSpec(List<string> lstNodePath, int nStateVariables)
        {
            if (nStateVariables == -1 || lstNodePath == null)
            {
                return;
            }

             string strStateVariables = string.Empty;
            if (nStateVariables != -1)
            {
                if (nStateVariables == 0)
                    strStateVariables = "TP";
                else if (nStateVariables == 1)
                    strStateVariables = "TV";
                else if (nStateVariables == 2)
                    strStateVariables = "PV";
            }

            CxsDataProvider cxsDataProvider = UnityContainer.Resolve<CxsDataProvider>();
            if (cxsDataProvider == null)
            {
                return;
            }

             string strPath = string.Empty;
            // An exception from any node ends the loop, so later nodes are not written, and the
            // exception does not reach the caller.
            try
            {
                foreach (string node in lstNodePath)
                {
                    strPath = node;
                    // Same path transform as in DoReconcileStream. Substring is taken from node,
                    // which at that point equals strPath.
                    if (strPath.IndexOf("Data!") == 0)
                        strPath = node.Substring(5);
                    strPath = strPath.Replace("!", ".");

                    strPath = "Top.appModelV8." + strPath + ".Input.MIXED_SPEC.MIXED";
                    cxsDataProvider.BatchSet(strPath, "value", "string", strStateVariables);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Lets the user switch, or create and switch, the root model's section. The dialog is
        /// prefilled with the current section name only when IsInitSection reports one.
        /// </summary>
        private void DoChangeSection()
        {
            if (pfs == null)
            {
                return;
            }

            object pRoot = null;
            pRoot = pfs.GetRootModel();

            if (pRoot == null)
            {
                return;
            }

             string strSectionName = null;
            bool bIsInitSection = false;

            if (!MMPFSHelper.IsInitSection((IAModel)pRoot, ref strSectionName, ref bIsInitSection))
            {
                return;
            }

            ChangeSectionDialog dlg = new ChangeSectionDialog(UnityContainer, pRoot);

            dlg.ModelFullName = FlowsheetSubject;

            if (bIsInitSection)
                dlg.SectionName = strSectionName;

            dlg.ShowDialog();

            if (dlg.DialogResult == true && !string.IsNullOrEmpty(dlg.NewSectionId))
            {
                // A failed create-and-switch returns before the display refresh and
                // LoadSectionList. The message is shown only when bIddSame reports a duplicate ID.
                if (dlg.NewAndChangeSection)
                {
                    bool bIddSame = false;
                    if (!MMPFSHelper.NewAndChangeSection((IAModel)pRoot, dlg.NewSectionId, ref bIddSame))
                    {
                        if (bIddSame)
                        {
                            MMMessageBox.Show(dlg.NewSectionId + " " + ApwDlgRes.ChangeSection_NEWID_AlreadyExists, ApwDlgRes.Dialog_Title_LanroVex, MMMessageBoxButton.OK, MMMessageBoxImage.Exclamation);
                        }
                        return;
                    }
                }
                else
                {
                    MMPFSHelper.ChangeSection((IAModel)pRoot, dlg.NewSectionId);
                }

                // The view model is refreshed only after a confirmed change with a non-empty
                // section ID.
                MMViewModel pMMViewModel = UnityContainer.Resolve<MMViewModel>();
                pMMViewModel.UpdateDisplay(null);
                pMMViewModel.UpdateAll();
            }

            // The section list is reloaded even when the dialog was cancelled.
            LoadSectionList();
        }

        /// <summary>
        /// Inserts a block into the current stream. This runs only for model type 2 whose stream
        /// type name equals "Material", ignoring case.
        /// </summary>
        private void DoInsertBlock()
        {
            if (pfs == null)
            {
                return;
            }

             int nModelType = 0;
            int nSubType = 0;
            object pCurModel = null;
            string strCurRef;

            strCurRef = pfs.GetCurrentModel(ref nModelType, ref pCurModel, ref nSubType);

            if (nModelType != 2)
                return;

            if (String.Compare(MMPFSHelper.GetStreamTypeName((IAModel)pCurModel), "Material", true) != 0)
                return;
           
			if (MMPFSHelper.IsStreamNeedReconcile((IAModel)pCurModel))
            {
                // Only Yes reconciles first. No and Cancel both continue to the insert.
                if (MMMessageBox.Show(string.Format(FlowsheetResources.PFS_RECONCILE_STREAM_BEFORE_INSERTING_BLOCK, strCurRef),
                                    ApwnResources.LanroVex, MMMessageBoxButton.YesNoCancel,
                                    MMMessageBoxImage.Question) == MMMessageBoxResult.Yes)
                {
                    DoReconcileStream();
                }
            }

            InsertBlock(pCurModel);

            // The current-model COM reference is released after InsertBlock returns.
            Marshal.ReleaseComObject(pCurModel);

        }

        /// <summary>
        /// Splits the given stream by inserting a user-named block. The stream's layout and port
        /// data are read first, because BindStreamToBlock needs them after the new stream exists.
        /// </summary>
        private void InsertBlock(object curModel)
        {
            if (pfs == null)
            {
                return;
            }

            string strCurRef;
            string strPath = String.Empty;
            // bIsRootLevel holds the negation of IsRootLevel and is passed on as-is to the naming
            // and stream-creation calls.
            bool bIsRootLevel = !IsRootLevel;

            int nRow = 0;
            int nCol = 0;
            int nRow1 = 0;
            int nCol1 = 0;
            int nLabelOffset = 0;
            string strStreamRef = null;
            string strProductName = null;
            string strDirection = null;
            string strPortDatum = null;
            string strTypeName = null;
            MMPFSHelper.GetStreamInfo((IAModel)curModel, ref nRow, ref nCol, ref nRow1, ref nCol1, ref nLabelOffset, ref strStreamRef, ref strProductName, ref strDirection, ref strPortDatum, ref strTypeName);

            strCurRef = strStreamRef;

            // The hierarchy prefix is kept together with its trailing dot. For example, "H1.S3"
            // gives "H1.", while a stream without a dot leaves the path empty, meaning the block
            // goes at the top level.
            if (strCurRef.Contains('.'))
            {
                strPath = strCurRef.Substring(0, strCurRef.LastIndexOf('.')) + ".";
            }

            object pRoot = null;
            pRoot = pfs.GetRootModel();

            if (pRoot == null)
            {
                return;
            }

            // An empty default name aborts before the dialog, after releasing the root.
            string strNewID = MMPFSHelper.GetDefaultBlockName((IAModel)pRoot, bIsRootLevel);

            if (string.IsNullOrEmpty(strNewID))
            {
                Marshal.ReleaseComObject(pRoot);
                return;
            }

            InsertBlockDialog dlg = new InsertBlockDialog(UnityContainer, pRoot, strNewID, FlowsheetSubject);

            MMHelp.SetHelpFile(dlg, "userguide1.chm");
            MMHelp.SetHelpId(dlg, 755);

            dlg.ShowDialog();

            if (dlg.DialogResult == true)
            {
                string strNewBlockID = dlg.NewBlockID;
                string strRealPath = strPath + strNewBlockID;

                // The new block is bound to the stream only if its ports are free. Otherwise an
                // error names the full block path.
                if (MMPFSHelper.IsPortAvailableForBlock(strRealPath))
                {
                    // A second stream is created under the same prefix, with the original product
                    // and parameter type, to carry one side of the split.
                    string strNewStreamId = MMPFSHelper.CreateNewStream((IAModel)pRoot, bIsRootLevel, strPath, productname: strProductName, parameterType: strTypeName);

                    MMPFSHelper.BindStreamToBlock(nRow, nCol, nRow1, nCol1, nLabelOffset, strStreamRef, strProductName, strDirection, strPortDatum,
                                             strNewBlockID, strNewStreamId, strPath);
                    pfs.AutoPositionBlock(strNewBlockID);

                    MMPFSHelper.HighlightNewBlock((IAModel)pRoot, strNewBlockID);

                    MMViewModel vm = UnityContainer.Resolve<MMViewModel>();
                    vm.UpdateDisplay(null);
                    vm.UpdateAll();

                    // Turns the dotted block path into a diagram path by inserting "Blocks."
                    // before each level. For example, "H1.B2" becomes "Blocks.H1.Blocks.B2", and
                    // "B2" becomes "Blocks.B2".
                    string curDiagramFullPath = "Blocks.";
                    int startIndex = 0, endIndex = 0;
                    endIndex = strRealPath.IndexOf('.', startIndex);
                    while (endIndex >= 0)
                    {
                        curDiagramFullPath += strRealPath.Substring(startIndex, endIndex - startIndex) + ".Blocks.";
                        startIndex = endIndex + 1;
                        endIndex = strRealPath.IndexOf('.', startIndex);
                    }
                    curDiagramFullPath += strRealPath.Substring(startIndex);

                    // When the active window is not an ValvoTecWindow, pWnd is null and no
                    // navigation happens.
                    ValvoTec.ValvoTecWindow pWnd = ((Document.Application as BelneLia.Visualisation.CommonShell.IShellApplication).ActiveWindow as ValvoTec.ValvoTecWindow);

                    if (pWnd != null)
                        pWnd.NavigateTo(NavigationGroupKeys.SimulationGroup, curDiagramFullPath);
                }
                else
                {
                    MMMessageBox.Show(string.Format(FlowsheetResources.PFS_PORTS_ARE_NOT_AVAILABLE_FOR_BLOCK, strRealPath), ApwnResources.LanroVex, MMMessageBoxButton.OK, MMMessageBoxImage.Error);
                }
            }

            // Reached on both the OK and the cancel paths, so the root reference is released after
            // the dialog in either case.
            Marshal.ReleaseComObject(pRoot);
        }

        /// <summary>
        /// CanJoinStreams fills strErrMsg in both outcomes. On success the text is a confirmation
        /// with OK and Cancel plus a help link. On failure it is shown as an error. Only OK joins
        /// the streams and raises pfs_Modified with null arguments to flag the change.
        /// </summary>
        private void DoJoinStream()
        {
            if (pfs == null)
            {
                return;
            }

            object pRoot = pfs.GetRootModel();
            if (pRoot == null)
            {
                return;
            }

            string strErrMsg = null;
            if (MMPFSHelper.CanJoinStreams((IAModel)pRoot, ref strErrMsg))
            {
                if (MMMessageBox.Show(strErrMsg, ApwnResources.LanroVex, MMMessageBoxButton.OKCancel, MMMessageBoxImage.Information, false, 1, "userguide1.chm", 8) == MMMessageBoxResult.OK)
                {
                    MMPFSHelper.JoinStreams((IAModel)pRoot);
                    pfs_Modified(null, null);
                }
            }
            else
            {
                MMMessageBox.Show(strErrMsg, ApwnResources.LanroVex, MMMessageBoxButton.OK, MMMessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Calls Dispose(true) and then suppresses finalization, so a finalizer does not run for an
        /// object that is already disposed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
