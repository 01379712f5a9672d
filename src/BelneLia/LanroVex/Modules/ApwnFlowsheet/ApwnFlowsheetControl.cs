/*
 * Connects the flowsheet drawing control `pfs` with the case model, the event aggregator and the
 * shell. `GetObjectFullPath` turns short object ids into full `Top.appModelV8` paths, so that
 * rename and delete events from `pfs` are republished as model-wide events. `cxsCase_Message`
 * decodes numbered user messages and queues the matching work on the UI dispatcher. Most command
 * messages are ignored when `SystemEnvironment.IsAspenProperties` is set, and at run time they are
 * carried out only if `IsActiveScreen` finds this control in front. Shared state includes
 * `FlowsheetSubject` (the dot-separated hierarchy path of the shown flowsheet), `pfs` and the
 * cached `_animateFlag`, which `UpdateAnimateFlag` must refresh before `DoAnimate` reflects
 * changed settings.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Linq;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using BelneLia.AspenCxs;
using BelneLia.LanroVex.Aosapfs;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.Visualisation.CommonShell;
using BelneLia.LanroVex.Modules.ApwnApplication;
using Infragistics.Windows.Ribbon;
using BelneLia.LanroVex.Modules.ApwnDialogs;
using System.IO;
using ValvoTec;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Threading;

namespace BelneLia.LanroVex.Modules.ApwnFlowsheet
{
    public partial class ApwnFlowsheetControl : ApwnDocumentControl
    {
        #region Get object by Id 
        /// <summary>
        /// Builds the full model path for an object id shown on this flowsheet. Type names are
        /// matched case-insensitively. At top level, Block `B1` becomes `Top.appModelV8.Blocks.B1`,
        /// and an unrecognised type gives an empty string. Inside a hierarchy, every level of
        /// `FlowsheetSubject` adds a `Blocks.&lt;name&gt;` step, and every step after the first is
        /// preceded by `Data.`.
        /// </summary>
        private string GetObjectFullPath(string strObjectID, string strObjectType)
        {
            // A dotted id is already qualified, or is nested below this flowsheet, so no path is
            // produced for it.
            if (String.IsNullOrEmpty(strObjectID) || strObjectID.Contains("."))
                return String.Empty;

            string objectFullPath = String.Empty;
            // A null or empty subject means the flowsheet is the top level, so objects sit
            // directly under `Top.appModelV8`.
            if (FlowsheetSubject == null || String.IsNullOrEmpty(FlowsheetSubject))
            {
                if (String.Compare(strObjectType, "Block", true) == 0)
                    objectFullPath = "Top.appModelV8.Blocks." + strObjectID;
                else if (String.Compare(strObjectType, "Stream", true) == 0)
                    objectFullPath = "Top.appModelV8.Streams." + strObjectID;
                else if (String.Compare(strObjectType, "MEASUREMENT", true) == 0)
                    objectFullPath = "Top.appModelV8.Flowsheeting Options.Measurement." + strObjectID;
                else if (String.Compare(strObjectType, "DESIGN-SPEC", true) == 0)
                    objectFullPath = "Top.appModelV8.Flowsheeting Options.Design-Spec." + strObjectID;
                else if (String.Compare(strObjectType, "CALCULATOR", true) == 0)
                    objectFullPath = "Top.appModelV8.Flowsheeting Options.Calculator." + strObjectID;
                else if (String.Compare(strObjectType, "TRANSFER", true) == 0)
                    objectFullPath = "Top.appModelV8.Flowsheeting Options.Transfer." + strObjectID;
            }
            else
            {
                // Each segment of the subject is one hierarchy block that must be walked through.
                string[] path = FlowsheetSubject.Split(new char[] { '.' });
                foreach (string part in path)
                {
                    // The first segment starts the path. Each later segment drops the trailing dot
                    // before appending `.Blocks.<part>.`, so subject `H1.H2` yields
                    // `Blocks.H1.Blocks.H2.`.
                    if (objectFullPath == String.Empty)
                        objectFullPath = "Blocks." + part + '.';
                    else
                        objectFullPath = objectFullPath.TrimEnd(new char[] { '.' }) + ".Blocks." + part + '.';
                }

                // Only blocks and streams get a collection segment here. The other types add their
                // own `Data.Flowsheeting Options...` part further down.
                if (String.Compare(strObjectType, "Stream", true) == 0)
                    objectFullPath += "Streams.";
                else if (String.Compare(strObjectType, "Block", true) == 0)
                    objectFullPath += "Blocks.";

                // Only segments preceded by a dot are rewritten, so the leading `Blocks.` stays as
                // it is. Example: `Blocks.H1.Blocks.H2.Streams.` becomes
                // `Blocks.H1.Data.Blocks.H2.Data.Streams.`.
                objectFullPath = objectFullPath.Replace(".Blocks.", ".Data.Blocks.");
                objectFullPath = objectFullPath.Replace(".Streams.", ".Data.Streams.");

                // Adds the root and the id. Stream `S1` under `H1.H2` ends as
                // `Top.appModelV8.Blocks.H1.Data.Blocks.H2.Data.Streams.S1`.
                if (String.Compare(strObjectType, "Block", true) == 0 || String.Compare(strObjectType, "Stream", true) == 0)
                    objectFullPath = "Top.appModelV8." + objectFullPath + strObjectID;
                else if (String.Compare(strObjectType, "MEASUREMENT", true) == 0)
                    objectFullPath = "Top.appModelV8." + objectFullPath + "Data.Flowsheeting Options.Measurement." + strObjectID;
                else if (String.Compare(strObjectType, "DESIGN-SPEC", true) == 0)
                    objectFullPath = "Top.appModelV8." + objectFullPath + "Data.Flowsheeting Options.Design-Spec." + strObjectID;
                else if (String.Compare(strObjectType, "CALCULATOR", true) == 0)
                    objectFullPath = "Top.appModelV8." + objectFullPath + "Data.Flowsheeting Options.Calculator." + strObjectID;
                else if (String.Compare(strObjectType, "TRANSFER", true) == 0)
                    objectFullPath = "Top.appModelV8." + objectFullPath + "Data.Flowsheeting Options.Transfer." + strObjectID;
            }
            // Returns an empty string for an empty or dotted id, and for an unknown type at top
            // level.
            return objectFullPath;
        }
        #endregion

        /// <summary>
        /// block renamed 
        /// </summary>
        private void pfs_OnBlockObjectRename(object sender, AxPFSCtrlLib._DPfsctrlEvents_RenameBlockObjectEvent e)
        {
            // The analysis status is refreshed even when no container is available to publish the
            // rename.
            this.UpdateAnalysisStatus();
            if (null != UnityContainer)
            {
                // The old and new names go through the same mapping, so listeners get two paths
                // built the same way. A dotted name maps to an empty string.
                string oldObjectFullPath = GetObjectFullPath(e.bstrOldName, e.bstrObjectType);
                string newObjectFullPath = GetObjectFullPath(e.bstrNewName, e.bstrObjectType);
                // Publishes through `DispatcherPublish` with both full paths, so subscribers can
                // match on fully qualified names.
                UnityContainer.Resolve<IEventAggregator>().GetEvent<ObjectRenamedAnywhereEvent>().DispatcherPublish(ObjectRenamedAnywhereEventArgs.Create(oldObjectFullPath, newObjectFullPath));
            }
        }

        /// <summary>
        /// block has been deleted
        /// </summary>
        private void pfs_OnBlockObjectDelete(object sender, AxPFSCtrlLib._DPfsctrlEvents_DeleteBlockObjectEvent e)
        {
            if (null != UnityContainer)
            {
                // The deleted id is qualified with the same rules as a rename before the deletion
                // event is published.
                string objectFullPath = GetObjectFullPath(e.bstrID, e.bstrObjectType);
                // Subscribers get the full path, not the short id that `pfs` reported.
                UnityContainer.Resolve<IEventAggregator>().GetEvent<ObjectDeletedAnywhereEvent>().DispatcherPublish(new ObjectDeletedAnywhereEventArgs(objectFullPath));

                // If `ptew` is visible and shows this same flowsheet, `FindIncompatibleModels`
                // runs again with `ptew.bBatchProcFlag`, so its result takes the deletion into
                // account.
                if (ptew.IsVisible && FlowsheetSubject == ptew.FlowSheetSubject)
                    FindIncompatibleModels(ptew.bBatchProcFlag);
            }
        }
        /// <summary>
        /// Called when cxsCase send out message
        /// </summary>
        private void cxsCase_Message(object sender, CxsMessageEventArgs e)
        {
            // Handles every message in the batch. Only `UserMessage` entries are acted on, and
            // unknown numbers fall through the switch without effect.
            foreach (CxsMessage message in e.Messages)
            {
                if (message.MessageType == CxsMessageType.UserMessage)
                {
                    switch (message.Number)
                    {
                        case 1000: // Animate
                            // Takes the second data item when there are at least two, else the
                            // first, else null. For example, a count of 2 passes `MessageData[1]`.
                            OnAnimate(message.MessageDataCount > 1 ? message.MessageData[1] as string : message.MessageDataCount > 0 ? message.MessageData[0] as string : null);
                            break;

                        case 1001: // Refresh animation
                            object who = message.MessageData[1];
                            break;
                        case 1005: // Redraw graphics for stream result files
                            // Data item 0 carries a `StreamResultsFileStatus` value that is mapped
                            // to a `pfs` view-update hint.
                            int iHint = (Int32)message.MessageDataItem(0);
                            int i = 0;
                            switch (iHint)
                            {
                                case (int)StreamResultsFileStatus.Begin:
                                    i = HINT_PFS_BEGINIMPORT;
                                    break;
                                case (int)StreamResultsFileStatus.End:
                                    i = HINT_PFS_ENDIMPORT;
                                    break;
                                case (int)StreamResultsFileStatus.Redraw:
                                    i = HINT_PFS_REDRAW;
                                    break;
                                default:
                                    break;
                            }

                            // An unmatched status leaves the hint at 0, so nothing is redrawn for
                            // it.
                            if (i <= 0 || SystemEnvironment.IsAspenProperties)
                                break;

                            // The redraw is queued on the application dispatcher. `pfs` is checked
                            // again inside, because the action runs later and the control may be
                            // gone by then.
                            Application.Current.Dispatcher.BeginInvoke(
                                (Action<int>)((iHint2) =>
                                {
                                    if (pfs != null)
                                        pfs.OnViewUpdate(iHint2, null);
                                }), i);
                            break;

                        // Command messages follow one pattern: skip them when `IsAspenProperties`
                        // is set, queue the work, then check `IsActiveScreen` when the work runs.
                        // When several flowsheet controls receive the same message, only the one
                        // that is the active document acts on it.
                        case ID_STREAM_BREAK:
                            //Break stream
                            if (SystemEnvironment.IsAspenProperties)
                                break;
                            // Queued asynchronously, so the message handler returns before any
                            // dialog opens.
                            Application.Current.Dispatcher.BeginInvoke(
                                (Action)(() =>
                                {
                                    if (!IsActiveScreen())
                                        return;
                                    DoBreakStream();
                                }));
                            break;

                        // Same gating as the other commands: ignored when `IsAspenProperties` is
                        // set, and run only by the active screen.
                        case ID_CHANGESTREAMCLASS:
                            if (SystemEnvironment.IsAspenProperties)
                                break;
                            Application.Current.Dispatcher.BeginInvoke(
                                (Action)(() =>
                                {
                                    if (!IsActiveScreen())
                                        return;
                                    DoChangeStreamClass();
                                }));
                            break;

                        // Same gating as the other commands: ignored when `IsAspenProperties` is
                        // set, and run only by the active screen.
                        case ID_MODEL_RECONCILE:
                            //Concile stream
                            if (SystemEnvironment.IsAspenProperties)
                                break;
                            Application.Current.Dispatcher.BeginInvoke(
                                (Action)(() =>
                                {
                                    if (!IsActiveScreen())
                                        return;
                                    DoReconcileStream();
                                }));
                            break;

                        // Same gating as the other commands: ignored when `IsAspenProperties` is
                        // set, and run only by the active screen.
                        case ID_GROUP_RECONCILE:
                            //Group reconcile flowsheet
                            if (SystemEnvironment.IsAspenProperties)
                                break;
                            Application.Current.Dispatcher.BeginInvoke(
                                (Action)(() =>
                                {
                                    if (!IsActiveScreen())
                                        return;
                                    DoGroupReconcile();
                                }));
                            break;

                        // Same gating as the other commands: ignored when `IsAspenProperties` is
                        // set, and run only by the active screen.
                        case ID_CHANGESECTION:
                            //Change Section
                            if (SystemEnvironment.IsAspenProperties)
                                break;
                            Application.Current.Dispatcher.BeginInvoke(
                                (Action)(() =>
                                {
                                    if (!IsActiveScreen())
                                        return;
                                    DoChangeSection();
                                }));
                            break;

                        // Same gating as the other commands: ignored when `IsAspenProperties` is
                        // set, and run only by the active screen.
                        case ID_INSERT_BLOCK:
                            //Insert Block
                            if (SystemEnvironment.IsAspenProperties)
                                break;
                            Application.Current.Dispatcher.BeginInvoke(
                                (Action)(() =>
                                {
                                    if (!IsActiveScreen())
                                        return;
                                    DoInsertBlock();
                                }));
                            break;

                        // Same gating as the other commands: ignored when `IsAspenProperties` is
                        // set, and run only by the active screen.
                        case ID_EXPROT_FILE_WIZARD:
                            if (SystemEnvironment.IsAspenProperties)
                                break;
                            Application.Current.Dispatcher.BeginInvoke(
                                (Action)(() =>
                                {
                                    if (!IsActiveScreen())
                                        return;
                                    DoExportFileWizard();
                                })
                            );
                            break;

                        // Same gating as the other commands: ignored when `IsAspenProperties` is
                        // set, and run only by the active screen.
                        case ID_MODEL_ENABLE:
                            if (SystemEnvironment.IsAspenProperties)
                                break;
                            Application.Current.Dispatcher.BeginInvoke(
                                (Action)(() =>
                                {
                                    if (!IsActiveScreen())
                                        return;
                                    DoActivate();
                                }));
                            break;

                        // Same gating as the other commands: ignored when `IsAspenProperties` is
                        // set, and run only by the active screen.
                        case ID_STREAM_SPLICE:
                            //Join stream
                            if (SystemEnvironment.IsAspenProperties)
                                break;
                            Application.Current.Dispatcher.BeginInvoke(
                                (Action)(() =>
                                {
                                    if (!IsActiveScreen())
                                        return;
                                    DoJoinStream();
                                }));
                            break;

                        // Enable and disable messages are not limited to the active screen. Every
                        // control applies the ids that belong to its own `HierarchyModelPath`.
                        case RWN_ENABLEBLOCK:
                            if (SystemEnvironment.IsAspenProperties)
                                break;
                            // Data item 1 is a comma-separated list of dotted block ids, and
                            // surrounding blanks are trimmed from each one.
                            string[] objectId = ((Object)message.MessageDataItem(1)).ToString().Split(new char[] { ',' });
                            foreach (string theId_ in objectId)
                            {
                                string theId = theId_.Trim();
                                int iDot = theId.LastIndexOf('.');
                                // Splits each id at its last dot. With `H1.B1, B2` and
                                // `HierarchyModelPath` equal to `H1`, only `B1` is applied here.
                                // `B2` has no dot, so it is applied only where
                                // `HierarchyModelPath` is also empty.
                                string strFs = iDot < 0 ? string.Empty : theId.Substring(0, iDot);
                                string sBlockId = iDot < 0 ? theId : theId.Substring(iDot + 1);
                                if (strFs != HierarchyModelPath)
                                    continue;
                                // Data item 0 is read for each id, and any nonzero value means
                                // enable.
                                int iDisableOrEnbale = (int)message.MessageDataItem(0);
                                // The array becomes the two arguments of the queued
                                // `Action<string, bool>`, so each id is captured by value rather
                                // than by the loop variable.
                                object[] param = { sBlockId, (iDisableOrEnbale != 0) };
                                Application.Current.Dispatcher.BeginInvoke(
                                    (Action<string, bool>)((sBlockId2, bEnable) =>
                                    {
                                        if (pfs != null)
                                            pfs.EnableBlock(sBlockId2, bEnable);
                                    }), param);
                            }
                            break;
                        // close one subsystem 
                        case WM_APWNAPP_PFSCLOSE:
                            if (SystemEnvironment.IsAspenProperties)
                                break;

                            if (message.Text == HierarchyModelPath)
                            {
                                // `_noSave` is set at once, before the close that is queued below
                                // runs.
                                _noSave = true;
                                Application.Current.Dispatcher.BeginInvoke(
                                    (Action)(() =>
                                    {
                                        // Closes the screen only when the active window is a
                                        // `CommonShellWindow`. Otherwise the flag stays set and
                                        // the screen stays open.
                                        IShellApplication app = UnityContainer.Resolve<IShellApplication>();
                                        if (app != null)
                                        {
                                            CommonShellWindow shell = app.ActiveWindow as CommonShellWindow;
                                            if (shell != null)
                                            {
                                                shell.CloseScreen(this);
                                            }
                                        }
                                    }));
                            }
                            break;
                        // A redraw request reaches every control without an active-screen check.
                        case WM_APWNAPP_PFSREDRAW:
                            // request to refresh the view
                            if (SystemEnvironment.IsAspenProperties)
                                break;

                            Application.Current.Dispatcher.BeginInvoke(
                                    (Action)(() =>
                                    {
                                        if (pfs != null)
                                            pfs.OnViewUpdate(HINT_PFS_REDRAW, null);
                                    }));
                            break;
                        // The message text is a dotted block path. Everything before the last dot
                        // is the parent flowsheet.
                        case WM_APWNAPP_PFSREFRESHBLOCK: //sRunID
                            if (SystemEnvironment.IsAspenProperties)
                                break;
                            var text = message.Text;
                            string blockID, parentname;
                            blockID = text;
                            parentname = string.Empty;
                            // Example: `H1.H2.B3` gives parent `H1.H2` and block `B3`. Text
                            // without a dot keeps the whole text as the block id and uses an empty
                            // parent.
                            var indexPart = text.LastIndexOf('.');
                            if (indexPart >= 0)
                            {
                                blockID = text.Substring(indexPart + 1);
                                parentname = text.Substring(0, indexPart);
                            }

                            // Only the control showing the parent flowsheet refreshes the block.
                            if (parentname != FlowsheetSubject) break;

                            Application.Current.Dispatcher.BeginInvoke(
                                (Action)(() =>
                                {
                                    if (pfs != null)
                                        pfs.RefreshBlock(blockID);
                                }));
                            break;
                        // The text holds the block id before the rename, and data item 1 holds the
                        // block's new full path. With fewer than two data items the message is
                        // ignored.
                        case WM_APWNAPP_PFSRENAME: //blockId
                            if (SystemEnvironment.IsAspenProperties || message.MessageDataCount <= 1)
                                break;
                            var originalBlockID = message.Text;
                            var updatedPath = message.MessageData[1] as string;
                            if (!String.IsNullOrEmpty(FlowsheetSubject) &&
                                (!String.IsNullOrEmpty(originalBlockID) && !String.IsNullOrEmpty(updatedPath)))
                            {
                                // Rebuilds the old path by putting the old id in place of the last
                                // segment. For example, new path `H1.H2x` with old id `H2` gives
                                // `H1.H2`.
                                var oldPaths = updatedPath.Split('.');
                                oldPaths[oldPaths.Length - 1] = originalBlockID;

                                // renamed block by fs
                                var fsPaths = FlowsheetSubject.Split('.');
                                // The flowsheet is affected only if it sits at or below the
                                // renamed block. The length check also keeps the prefix loop
                                // inside `fsPaths`.
                                if (fsPaths.Length >= oldPaths.Length)
                                {
                                    bool isRenamedBlockInHierarchy = true;
                                    // Every segment of the old path must match the subject's
                                    // leading segments.
                                    for (int iIndex = 0; iIndex < oldPaths.Length; ++iIndex)
                                    {
                                        if (fsPaths[iIndex] != oldPaths[iIndex])
                                        {
                                            isRenamedBlockInHierarchy = false;
                                            break;
                                        }
                                    }

                                    // The new subject is the new path plus the deeper levels that
                                    // did not change. Subject `H1.H2.H3` becomes `H1.H2x.H3`.
                                    if (isRenamedBlockInHierarchy)
                                    {
                                        string sNewSubject = updatedPath;
                                        for (int iIndex = oldPaths.Length; iIndex < fsPaths.Length; ++iIndex)
                                        {
                                            sNewSubject += "." + fsPaths[iIndex];
                                        }
                                        Application.Current.Dispatcher.BeginInvoke(
                                            (Action)(() =>
                                            {
                                                // The old subject is read when the queued action
                                                // runs, just before it is replaced, and both values
                                                // go into the event.
                                                var nOldPath = FlowsheetSubject;
                                                FlowsheetSubject = sNewSubject;
                                                // The tab header is rebuilt so that it shows the
                                                // renamed path.
                                                Header = ApwnResources.Flowsheet + " - " + FlowsheetSubject;
                                                UnityContainer.Resolve<IEventAggregator>().GetEvent<HierarchyBlockRenameEvent>().Publish(
                                                    new HierarchyBlockRenameEventArgs(nOldPath, FlowsheetSubject));
                                            }));
                                    }
                                }
                            }

                            break;

                        case ID_CO_EDIT_MODEL:
                            //Edit Block
                            if (SystemEnvironment.IsAspenProperties)
                                break;
                            Application.Current.Dispatcher.BeginInvoke(
                                (Action)(() =>
                                {
                                    if (!IsActiveScreen())
                                        return;
                                    OnCOEditModel();
                                }));
                            break;

                        case ID_DATA_EXPAND:
                            //Expand numbers and graphics
                            if (SystemEnvironment.IsAspenProperties)
                                break;
                            Application.Current.Dispatcher.BeginInvoke(
                                (Action)(() =>
                                {
                                    if (!IsActiveScreen())
                                        return;
                                    OnDataExpand();
                                }));
                            break;

                        // Parses a text of the form `Flowsheet=<fs> Stream=<id> Level=<level>
                        // Info=<text>` at Input priority, and acts on it only in Simulation mode.
                        case 1019:
                            if (!SystemEnvironment.IsAspenProperties)
                            {
                                Application.Current.Dispatcher.BeginInvoke(
                                (Action<string>)((sMessageText) =>
                                {
                                    // Every marker that is missing, and every flowsheet name that
                                    // differs from `FlowsheetSubject`, ends the action silently.
                                    if (Document != null && Document.ActiveMode == ProblemModes.Simulation)
                                    {
                                        int iIndex = sMessageText.IndexOf("Flowsheet=");
                                        if (iIndex < 0)
                                            return;
                                        iIndex += 10;   // "Flowsheet=".Length
                                        int iIndex2 = sMessageText.IndexOf(" Stream=", iIndex);
                                        if (iIndex2 < 0)
                                            return;

                                        // Example: `Flowsheet=H1 Stream=S5 Level=LevelError
                                        // Info=...` continues only when `FlowsheetSubject` is
                                        // `H1`.
                                        if (sMessageText.Substring(iIndex, iIndex2 - iIndex).CompareTo(FlowsheetSubject) != 0)
                                            return;

                                        iIndex = iIndex2 + 8; // " Stream=".Length
                                        iIndex2 = sMessageText.IndexOf(" Level=", iIndex);
                                        if (iIndex2 < 0)
                                            return;

                                        string streamId = sMessageText.Substring(iIndex, iIndex2 - iIndex);

                                        iIndex = iIndex2 + 7; // " Level=".Length
                                        iIndex2 = sMessageText.IndexOf(" Info=", iIndex);
                                        if (iIndex2 < 0)
                                            return;

                                        string sLevel = sMessageText.Substring(iIndex, iIndex2 - iIndex);

                                        iIndex = iIndex2 + 6; // " Info=".Length
                                        string sMessage = sMessageText.Substring(iIndex);

                                        // `LevelWarning` maps to 1, `LevelError` to 2, and any
                                        // other level text to 0.
                                        int theLevel = 0;
                                        if (sLevel.CompareTo("LevelWarning") == 0)
                                        {
                                            theLevel = 1;
                                        }
                                        else if (sLevel.CompareTo("LevelError") == 0)
                                        {
                                            theLevel = 2;
                                        }

                                        // Reads the stream's `PSVALVE` input from the case. If it
                                        // has no value, nothing is shown.
                                        string sInputValuePath = GetCxsModelNodePath() + ".Streams." + streamId + ".Input.PSVALVE";
                                        object psvalveSettings = Document.Case.BatchGet(sInputValuePath, "value");
                                        if (psvalveSettings == null)
                                            return;

                                        string sSettings = psvalveSettings as string;
                                        // Passes the stream's settings with the parsed level to
                                        // `pfs`, together with the literal `Refresh`.
                                        if (pfs != null)
                                            pfs.SetPSVBlockErrorLevelAndMessage(sSettings, theLevel, "Refresh");
                                    }
                                    return;
                                }), System.Windows.Threading.DispatcherPriority.Input, message.Text);
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// whether Window is top.
        /// </summary>
        protected Boolean IsActiveScreen()
        {
            // Returns true only when the resolved application is an `ApwnApplication`, its active
            // window is a `ValvoTecWindow`, and that window's active document screen is this very
            // control instance.
            ApwnApplication.ApwnApplication app = UnityContainer.Resolve<IApwnApplication>() as ApwnApplication.ApwnApplication;
            if (app == null)
                return false;

            ValvoTecWindow shell = app.ActiveWindow as ValvoTecWindow;
            if (shell == null)
                return false;

            if (shell.ActiveDocumentScreen != this)
                return false;
            return true;
        }

        #region obj methods added for replacing hook methods
        /// <summary>
        /// Does nothing for a null name. Off the UI thread it calls the shell through
        /// `Dispatcher.Invoke`, which blocks the caller until `ExecuteFlowsheetCommand2` has
        /// returned.
        /// </summary>
        private void OnNewFlowsheet(String sFullName)
        {
            if (sFullName != null)
            {
                ValvoTec.ValvoTecWindow mainshell = UnityContainer.Resolve<ValvoTec.ValvoTecWindow>();
                if (mainshell != null)
                {
                    if (!mainshell.Dispatcher.CheckAccess())
                    {
                        mainshell.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)(() =>
                            {
                                mainshell.ExecuteFlowsheetCommand2(sFullName);
                            }));
                    }
                    else
                    {
                        mainshell.ExecuteFlowsheetCommand2(sFullName);
                    }
                }
            }
        }

        /// <summary>
        /// Applies the document's problem mode to `pfs` and to the control's flags. The document
        /// must be an `ApwnDocument`, otherwise nothing changes.
        /// </summary>
        protected virtual void InitializeFlowsheetMode()
        {
            ApwnApplication.ApwnDocument doc = Document as ApwnApplication.ApwnDocument;
            if (doc == null)
                return;

            // Caches the mode that was applied here.
            DocumentActiveMode = doc.ActiveMode;

            // set flowsheet lock flag.
            Boolean flowsheetLocked = CxsConverter.ValueToInt32(Document.Case.BatchGet("Top.appModelV8.Settings.lockflowsheet", "value")) == 1;

            // Simulation mode turns PSV mode on, enables undo and redo, and always sets
            // `UnFlowsheetLock` to false, whatever the stored lock setting is.
            if (doc.ActiveMode == ProblemModes.Simulation)
            {
                if (pfs != null)
                    pfs.SetPSVMode(true);

                CanUndo = true;
                CanRedo = true;

                // `m_bRestoredPSVGraphics` skips restoring only once. It is cleared right away, so
                // the next call restores again.
                if (!m_bRestoredPSVGraphics)
                    RestorePSVGraphics();
                m_bRestoredPSVGraphics = false;

                UnFlowsheetLock = false;
            }
            else
            {
                if (pfs != null)
                    pfs.SetPSVMode(false);

                // Outside simulation, the flowsheet is unlocked unless the `lockflowsheet` setting
                // is exactly 1. A missing value counts as unlocked.
                UnFlowsheetLock = ! flowsheetLocked;
            }

            // set batch or process type
            Boolean bBatchProcFlag = GetCurrentProcessType();
            pfs.SetBatchMode(bBatchProcFlag);

            // because the callback of cxsCase.SetIsActiveChanged may be called before
            // the doc is created, so CurrentFlowsheetPath may be not set in
            // cxsCase.SetIsActiveChanged callback.
            if (_lastActiveFlowsheet == null)
            {
                doc.CurrentFlowsheetPath = FlowsheetSubject;
                RefreshAfterProcessChange(bBatchProcFlag);
            }
        }
        #endregion

        /// <summary>
        /// Caches the result in `_animateFlag`. `DoAnimate` reads only the cache, so changed
        /// settings take effect after this runs.
        /// </summary>
        public void UpdateAnimateFlag()
        {
            _animateFlag = IsAnimateOn();
        }

        /// <summary>
        /// Event-handler form of `UpdateAnimateFlag`. The arguments are ignored.
        /// </summary>
        private void OnUpdateAnimateFlag(EventArgs args)
        {
            UpdateAnimateFlag();
        }

        /// <summary>
        /// Runs `DoAnimate` directly on this control's thread. From any other thread it is queued
        /// asynchronously.
        /// </summary>
        private void OnAnimate(string who)
        {
            if (Dispatcher.CurrentDispatcher == this.Dispatcher)
            {
                DoAnimate(who);
            }
            else
            {
                this.Dispatcher.BeginInvoke(new Action<string>(DoAnimate), who);
            }
        }

        /// <summary>
        /// Animation is on only when the `animation` setting is nonzero and `pseudobatch` is not 1.
        /// A missing value counts as 0 for both.
        /// </summary>
        private Boolean IsAnimateOn()
        {
            if (CxsConverter.ValueToInt32(Document.Case.BatchGet("Top.appModelV8.Settings.animation", "value")).GetValueOrDefault(0) == 0)
            {
                return false;
            }

            // Check pseudo-batch
            if (CxsConverter.ValueToInt32(Document.Case.BatchGet("Top.appModelV8.Settings.pseudobatch", "value")).GetValueOrDefault(0) == 1)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Does nothing when animation is off or `pfs` is null. A null or blank value calls
        /// `AnimateBlock` with an empty id.
        /// </summary>
        public void DoAnimate(string who)
        {
            if (_animateFlag && pfs != null)
            {
                if (String.IsNullOrWhiteSpace(who))
                {
                    pfs.AnimateBlock(string.Empty);
                    return;
                }

                string blockName = string.Empty;
                String blockId = who;
                // Splits at the last dot. `H1.B2` gives flowsheet `H1` and block `B2`, while an
                // undotted id keeps an empty flowsheet name.
                Int32 idx = who.LastIndexOf('.');
                if (idx >= 0)
                {
                    blockName = who.Substring(0, idx);
                    blockId = who.Substring(idx + 1);
                }

                // Animates only blocks of this flowsheet, compared case-insensitively with the
                // invariant culture, and never on a batch flowsheet.
                if (String.Compare(blockName, FlowsheetSubject, true, System.Globalization.CultureInfo.InvariantCulture) == 0 &&
                    !_bFlowsheetIsBatch)
                {
                    try
                    {
                        pfs.AnimateBlock(blockId);
                    }
                    catch (Exception ex)
                    {
                        // Failures from `AnimateBlock` are logged at low priority with type,
                        // message and stack trace, and not rethrown, so a failed animation leaves
                        // the message loop running.
                        string message = String.Format(System.Globalization.CultureInfo.InvariantCulture, "Unexpected Exception Caught in {0}:{3}   {1} {2}{3}    Exception Stack {4}", "ApwnFlowsheetControl.DoAnimate", ex.GetType().ToString(), ex.Message, Environment.NewLine, ex.StackTrace);
                        SystemEnvironment.Logger.Log(message, Microsoft.Practices.Composite.Logging.Category.Exception,
                                                 Microsoft.Practices.Composite.Logging.Priority.Low);
                    }
                }
            }
        }

        /// <summary>
        /// Breaks the selected stream after the user confirms. Nothing happens when there is no
        /// selection.
        /// </summary>
        private void DoBreakStream()
        {
            if (pfs == null)
                return;

            int iFlag = 0, iNodeLeaf = 0;
            object objSelectedModel = null;

            // Notes: Don't destroy selectedModel
            string NodePath = pfs.GetCurrentModel(ref iFlag, ref objSelectedModel, ref iNodeLeaf);

            if (null == objSelectedModel)
                return;

            bool bNeedReconcile = MMPFSHelper.IsStreamNeedReconcile((IAModel)objSelectedModel);

            string streamName = NodePath;
            // Below the top level, the stream name is qualified with the subject. For example,
            // `S3` in `H1` becomes `H1.S3`, which `BreakStream` needs in order to derive its
            // prefix.
            if (!this.IsRootLevel)
            {
                streamName = FlowsheetSubject + @"." + NodePath;
            }

            // A stream that needs reconciling offers three answers: Cancel aborts, Yes reconciles
            // and then breaks, and No breaks without reconciling.
            if (bNeedReconcile)
            {
                MMMessageBoxResult result = BelneLia.LanroVex.Infrastructure.MMMessageBox.Show(
                    string.Format(FlowsheetResources.PFS_RECONCILE_STREAM_BEFORE_BREAKING, NodePath),
                    ApwnResources.LanroVex, MMMessageBoxButton.YesNoCancel, MMMessageBoxImage.Question, false, 1, "apwn.chm");
                if (result == MMMessageBoxResult.Cancel)
                    return;
                else if (result == MMMessageBoxResult.Yes)
                    DoReconcileStream();

                BreakStream(streamName);
            }
            else
            {
                // Otherwise the break goes ahead only on OK.
                if (MMMessageBoxResult.OK == BelneLia.LanroVex.Infrastructure.MMMessageBox.Show(
                        string.Format(BelneLia.LanroVex.Localization.FlowsheetResources.PFS_BREAK_STREAM, NodePath),
                        ApwnResources.LanroVex, MMMessageBoxButton.OKCancel, MMMessageBoxImage.Question, false, 1, "apwn.chm"))
                    BreakStream(streamName);
            }
        }

        /// <summary>
        /// export file wizard
        /// </summary>
        private void DoExportFileWizard()
        {
            if (pfs == null)
                return;

            int iFlag = 0, iNodeLeaf = 0;
            object objSelectedModel = null;
            object objRootModel = null;

            // Notes: Don't destroy selectedModel
            pfs.GetCurrentModel(ref iFlag, ref objSelectedModel, ref iNodeLeaf);
            objRootModel = pfs.GetRootModel();

            MMPFSHelper.ExportFileWizardHierarchy((IAModel)objSelectedModel, (IAModel)objRootModel);
        }

        /// <summary>
        /// activate model using Do/Undo History
        /// </summary>
        private void DoActivate()
        {
            if (pfs == null)
                return;

            pfs.DoActiveSelectedModel();
            NotifyFlowsheetWhenNodeActiveOrDeactive();

            MMViewModel mmViewModel = UnityContainer.Resolve<MMViewModel>();

            mmViewModel.UpdateDisplay(null);
            mmViewModel.UpdateAll();

            DrawACMDOFIndicators();
        }

        /// <summary>
        /// Below the top level, the prefix is everything up to and including the last dot. `H1.S3`
        /// gives `H1.`, and a name without a dot gives an empty prefix.
        /// </summary>
        private void BreakStream(string streamName)
        {
            if (pfs == null)
                return;

            string oldName = streamName;
            string prefix = "";
            bool bHierarchy = !this.IsRootLevel;
            if (bHierarchy)
            {
                prefix = oldName.Substring(0, oldName.LastIndexOf('.') + 1);
            }
            object objRootModel = pfs.GetRootModel();
            // Asks the user for an id only when the helper supplies no default. A cancelled or
            // empty entry aborts the break.
            string sDefaultStreamId = MMPFSHelper.GetDefaultStreamId((IAModel)objRootModel, bHierarchy);
            if (string.IsNullOrEmpty(sDefaultStreamId))
            {
                string configName = ApwnResources.EnterStreamID;
                ApwnGetObjNameDialog gdlg = new ApwnGetObjNameDialog(UnityContainer, objRootModel, configName, "", bHierarchy);
                gdlg.ShowDialog();
                if (gdlg.DialogResult == true)
                {
                    sDefaultStreamId = gdlg.strNewObjectName;
                }
            }
            if (string.IsNullOrEmpty(sDefaultStreamId))
            {
                return;
            }

            // The new stream gets the same hierarchy prefix as the old one, so `S7` becomes
            // `H1.S7` inside `H1`.
            string newName = sDefaultStreamId;
            if (bHierarchy)
            {
                newName = prefix + sDefaultStreamId;
            }
            MMPFSHelper.BreakStream(sDefaultStreamId, newName, oldName, prefix, (IAModel)objRootModel);
            // After the helper has changed the model, runs `pfs_Modified` with null sender and
            // arguments.
            pfs_Modified(null, null);
        }
        #region Stream Classification
        /// <summary>
        /// This function handles the action to change the stream class
        /// </summary>
        private void DoChangeStreamClass()
        {
            if (pfs == null)
                return;
            object objModel = null;
            objModel = pfs.GetRootModel();
            if (objModel == null)
            {
                return;
            }
            string existingStreamClassName;
            bool classNameExists;
            MMPFSHelper.GetStreamClass((IAModel)objModel, out existingStreamClassName, out classNameExists);
            if (!classNameExists)
            {
                existingStreamClassName = "";
            }

            BelneLia.LanroVex.Modules.ApwnDialogs.StreamClassDialog streamClassDialog = new BelneLia.LanroVex.Modules.ApwnDialogs.StreamClassDialog(UnityContainer, "",existingStreamClassName);
            streamClassDialog.ShowDialog();
            if (streamClassDialog.DialogResult == true)
            {
                // Saves only after a confirmed dialog with a non-empty choice. Choosing the
                // localized default class entry stores an empty class id.
                if (!string.IsNullOrEmpty(streamClassDialog.NewStreamClass))
                {
                    string streamClassId = streamClassDialog.NewStreamClass;
                    if (streamClassId == ApwnResources.DefaultStreamClass)
                    {
                        streamClassId = "";
                    }
                    MMPFSHelper.SaveStreamClass((IAModel)objModel, streamClassId);
                }
            }
            // The status is refreshed whether or not the dialog was confirmed.
            UpdateStatus();
        }
        #endregion

    }
} 
