/*
 * Handles the flowsheet document control's WPF Loaded event and the helpers it calls. On the first
 * load only, it subscribes handlers to the shared event aggregator, writes a fixed set of settings
 * back into the case, queues an embedded-form refresh and restores or synchronizes PSV stream
 * routes. On every load, it rebuilds the ribbon lists and display state from the pfs ActiveX
 * control. The other methods turn pfs queries into ribbon bookmark buttons, view check states, a
 * published ObjectSelectedEvent and a "Top.appModelV8." path for a single selected block or
 * stream. The pfs control can be null, so each use checks it first, and the _loadedTimes counter
 * and the PSV flag carry state across repeated loads.
 */
using BelneLia.LanroVex.Aosapfs;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.LanroVex.UnmanagedWrapper;
using AxPFSCtrlLib;
using Infragistics.Windows.Ribbon;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.Windows;

namespace BelneLia.LanroVex.Modules.ApwnFlowsheet
{
    /// <summary>
    /// Interaction logic for ApwnFlowsheetControl.xaml
    /// </summary>
    public partial class ApwnFlowsheetControl : ApwnDocumentControl
    {
        /// <summary>
        /// WPF can raise Loaded more than once, for example each time the control is put back into
        /// a loaded visual tree, so the work here is split between first-load-only steps and steps
        /// repeated on every load.
        /// </summary>
        protected virtual void ApwnFlowsheetControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The counter only grows, so `_loadedTimes == 1` is true on exactly one call, and both
            // first-load blocks below key off it.
            _loadedTimes = _loadedTimes + 1;
            // Subscribing only on the first load keeps each handler from being registered again on
            // later loads, which would make every published event run its handler several times.
            if (_loadedTimes == 1)
            {
                UnityContainer.Resolve<IEventAggregator>().GetEvent<LockFlowsheetEvent>().Subscribe((arg) => OnLockFlowsheetEvent(arg));

                GetSelectedItemAttributes();

                UnityContainer.Resolve<IEventAggregator>().GetEvent<RetrieveUndoRedoDataEvent>().Subscribe((arg) => OnRetrieveUndoRedoDataEvent(arg));
                UnityContainer.Resolve<IEventAggregator>().GetEvent<FlowsheetControlUndoRedoExecuteEvent>().Subscribe((arg) => OnFlowsheetControlUndoRedoExecuteEvent(arg));
                UnityContainer.Resolve<IEventAggregator>().GetEvent<GridSettingsChangedEvent>().Subscribe((arg) => OnGridResolutionChangedEvent(arg));

                UnityContainer.Resolve<IEventAggregator>().GetEvent<PFSContextMenuShowEvent>().Subscribe((arg) => OnPFSContextMenuShowEvent(arg));
                UnityContainer.Resolve<IEventAggregator>().GetEvent<PFSContextMenuClosedEvent>().Subscribe((arg) => OnPFSContextMenuClosedEvent(arg));

                UnityContainer.Resolve<IEventAggregator>().GetEvent<PFSContextMenuClosedPositionEvent>().Subscribe((arg) => OnPFSContextMenuClosedPositionEvent(arg));
                UnityContainer.Resolve<IEventAggregator>().GetEvent<FlowsheetOptionChangedEvent>().Subscribe((arg) => OnFlowsheetOptionChangedEvent(arg));
                UnityContainer.Resolve<IEventAggregator>().GetEvent<NavigateTreeNodeActivateOrDeactivateEvent>().Subscribe((arg) => OnNavigateTreeNodeActivateOrDeactivateEvent(arg));

                UnityContainer.Resolve<IEventAggregator>().GetEvent<FlowsheetCustomPropSetChangedEvent>().Subscribe((arg) => OnFlowsheetCustomPropSetChangedEvent(arg));

                UnityContainer.Resolve<IEventAggregator>().GetEvent<CustomFormRenameEvent>().Subscribe((arg) => OnCustomFormRenameEvent(arg));
                UnityContainer.Resolve<IEventAggregator>().GetEvent<CustomFormDeleteEvent>().Subscribe((arg) => OnCustomFormDeleteEvent(arg));
                UnityContainer.Resolve<IEventAggregator>().GetEvent<CustomFormLayoutChangedEvent>().Subscribe((arg) => OnCustomFormLayoutChangedEvent(arg));

                UnityContainer.Resolve<IEventAggregator>().GetEvent<StreamSummaryFormLayoutChangedEvent>().Subscribe((arg) => OnStreamSummaryFormLayoutChangedEvent(arg));

                UnityContainer.Resolve<IEventAggregator>().GetEvent<RecordMoveToHierarchyEvent>().Subscribe((arg) => OnRecordMoveToHierarchyEvent(arg));

                UnityContainer.Resolve<IEventAggregator>().GetEvent<UpdateDisplayEvent>().Subscribe((arg) => OnUpdateDisplayEvent(arg));

                UnityContainer.Resolve<IEventAggregator>().GetEvent<SynchronizePSVConnectivityEvent>().Subscribe((arg) => OnSynchronizePSVConnectivityEvent(arg));
                UnityContainer.Resolve<IEventAggregator>().GetEvent<PSVDeleteFromTreeViewEvent>().Subscribe((arg) => OnPSVDeleteFromTreeViewEvent(arg));
                UnityContainer.Resolve<IEventAggregator>().GetEvent<PSVRenameFromTreeViewEvent>().Subscribe((arg) => OnPSVRenameFromTreeViewEvent(arg));

                UnityContainer.Resolve<IEventAggregator>().GetEvent<QueryFlowsheetModeEvent>().Subscribe((arg) => OnQueryFlowsheetModeEvent(arg));

                UnityContainer.Resolve<IEventAggregator>().GetEvent<PFSContextMenuItemLoadedEvent>().Subscribe((arg) => OnPFSContextMenuItemLoadedEvent(arg));

                UnityContainer.Resolve<IEventAggregator>().GetEvent<FODSelectObjectInFlowsheetEvent>().Subscribe((arg) => OnFODSelectObjectInFlowsheetEvent(arg));

                UnityContainer.Resolve<IEventAggregator>().GetEvent<RefreshPFSStreamEvent>().Subscribe((arg) => OnRefreshPFSStreamEvent(arg));
                UnityContainer.Resolve<IEventAggregator>().GetEvent<FlowsheetSectionChangedEvent>().Subscribe((arg) => OnFlowsheetSectionChangedEvent(arg));

                UnityContainer.Resolve<IEventAggregator>().GetEvent<StoreValueEvent>().Subscribe((arg) => OnStoreValueEvent(arg));
                UnityContainer.Resolve<IEventAggregator>().GetEvent<EmbeddedWPFFormDataChangedEvent>().Subscribe((arg) => OnEmbeddedWPFFormDataChangedEvent(arg));
                UnityContainer.Resolve<IEventAggregator>().GetEvent<SimulationRunStartedEvent>().Subscribe((arg) => OnSimulationRunStartedEvent(arg));
                UnityContainer.Resolve<IEventAggregator>().GetEvent<SimulationRunCompletedEvent>().Subscribe((arg) => OnSimulationRunCompletedEvent(arg));
                UnityContainer.Resolve<IEventAggregator>().GetEvent<SimulationRunFailedEvent>().Subscribe((arg) => OnSimulationRunFailedEvent(arg));

                UnityContainer.Resolve<IEventAggregator>().GetEvent<RefreshStreamGroupsInPfsEvent>().Subscribe((arg) => OnRefreshStreamGroupsInPfsEvent(arg));

                // Names of settings nodes under Top.appModelV8.Settings that are read back and
                // written again unchanged; the grouping comments inside the array are labels only
                // and the loop treats all entries alike.
                string[] streamPlacements = new string[]
                {
                    //placement
                    "autoblockid",
                    "autostreamid",
                    "blockprefix",
                    "streamprefix",
                    //items
                    "showblockid",
                    "showstreamid",
                    //apperance
                    "autoplacement",
                    "grid",
                    "gridresolution",
                    "scale",
                    "placement",
                    "labelfont",
                    "labelscale",
                    "3DOn",
                    //format
                    "qwformat",
                    "tempformat",
                    "presformat",
                    "flowformat",
                    "strmqwformat",
                    "vflowformat",
                    "mflowformat",
                    "vfracformat",
                    //Material stream
                    "material_color",
                    "material_style",
                    "material_width",
                    "material_termid",
                    "heat_color",
                    "heat_style",
                    "heat_width",
                    "heat_termid",
                    "work_color",
                    "work_style",
                    "work_width",
                    "work_termid",
                    "connections_color",
                    "connections_style",
                    "connections_width",
                    "connections_termid",
                    "measurements_color",
                    "measurements_style",
                    "measurements_width",
                    "measurements_termid",
                    //Show error/warnings
                    "globalshowcalcerror",
                    "globalshowcalcwarning",
                    "globalshowdisabled"
                };

                // Each name is turned into a full path, e.g. "gridresolution" becomes
                // "Top.appModelV8.Settings.gridresolution", and its "value" attribute is fetched
                // by BatchGet.
                for (int siIndex = 0; siIndex < streamPlacements.Length; siIndex++)
                {
                    string strPath = "Top.appModelV8.Settings." + streamPlacements[siIndex];
                    object objValue = this.Document.Case.BatchGet(strPath, "value");
                    //the value acquired from flowsheet, for some nodes, ie "qwformat" its type is not string
                    //so for 1st time open, need to set once so that when open again it will not record pfs's default value
                    if (objValue != null)
                    {
                        // Only non-null values are written, so a setting that BatchGet cannot
                        // supply is not created or overwritten here.
                        this.Document.Case.BatchSet(strPath, "value", objValue);
                    }
                }

                // BeginInvoke queues the embedded form refresh on the dispatcher, so it runs after
                // this Loaded handler has returned rather than in the middle of it; pfs is checked
                // again inside because the check happens only when the queued action runs.
                Dispatcher.BeginInvoke(
                    new Action(() =>
                    {
                        if (this.pfs != null)
                        {
                            this.pfs.EmbeddedWPFFormUpdateData();
                        }
                    }));
            }

            // These refresh steps run on every load, so the section, unit operation and bookmark
            // lists, the undo/redo list, the lock and animate flags and the flowsheet mode are
            // rebuilt from the current pfs state each time the control is shown again.
            LoadSectionList();
            LoadUnitOperationList();
            LoadBookmarkList();
            SetContextMenuShortcutFunction();
            SetTextColorPicker();
            GetUndoRedoObservableList();
            UpdateDisplayAidsRibbonGroup();
            UpdateStreamResultsEvent(null);
            RetrieveLockFlowsheetFlag();
            UpdateAnimateFlag();
            InitializeFlowsheetMode();
            DrawACMDOFIndicators();

            // This second first-load block runs after the refresh calls above, so PSV handling
            // sees lists and mode that are already initialized.
            if (_loadedTimes == 1)
            {

                //the following lines will do the re-establishing the PSV streams with corresponding PFS stream
                var activeApplication = ActiveDocument.Application as BelneLia.LanroVex.Modules.ApwnApplication.ApwnApplication;
                if (activeApplication != null)
                {
                    // The PSV route is handled in one of two ways: if this control is the shell's
                    // active screen, connectivity is synchronized and the flag is set; if another
                    // screen is active, pfs only restores its stored PSV stream routes, and the
                    // flag stays false so a later load can still synchronize.
                    var shell = activeApplication.ActiveWindow as ValvoTec.ValvoTecWindow;
                    if (shell != null && shell.ActiveScreen == this)
                    {
                        this.SynchronizePSVConnectivity();
                        this.m_bPSVStreamSynchronizedThroughPFSLoading = true;
                    }
                    else if (shell != null && shell.ActiveScreen != this && this.pfs != null)
                    {
                        this.pfs.RestorePSVStreamRoute();
                    }

                    // Focus is given to pfs only when this control is the shell's active document
                    // screen, which is a separate property from ActiveScreen.
                    if (shell != null && shell.ActiveDocumentScreen == this && this.pfs != null)
                    {
                        this.pfs.Focus();
                    }

                }

                // In the BCHSCHSTATUS mode the flowsheet is locked on first load.
                if (DocumentActiveMode == ProblemModes.BCHSCHSTATUS && this.pfs != null)
                {
                    pfs.LockFlowsheet(true);
                }
            }

            // Covers loads where the first-load path did not synchronize, e.g. when the control
            // was not the active screen then; once the flag is true, neither path in this handler
            // synchronizes again.
            if (this.m_bPSVStreamSynchronizedThroughPFSLoading == false)
            {
                if (this.ActiveDocument != null)
                {
                    var activeApplication = this.ActiveDocument.Application as BelneLia.LanroVex.Modules.ApwnApplication.ApwnApplication;
                    if (activeApplication != null)
                    {
                        var shell = activeApplication.ActiveWindow as ValvoTec.ValvoTecWindow;
                        if (shell != null && shell.ActiveScreen == this)
                        {
                            // The flag is set before SynchronizePSVConnectivity is called here,
                            // whereas the first-load path sets it after the call.
                            this.m_bPSVStreamSynchronizedThroughPFSLoading = true;
                            SynchronizePSVConnectivity();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Rebuilds the recall and delete bookmark button lists from the newline-separated string
        /// returned by pfs; with pfs null it returns early and leaves both lists and m_siTextColor
        /// as they were.
        /// </summary>
        public void LoadBookmarkList()
        {
            if (pfs == null)
            {
                return;
            }

            // The text color index is refreshed here as well, so every call that reloads bookmarks
            // also updates m_siTextColor.
            m_siTextColor = pfs.GetTextColorIndex();

            // Get bookmark list via active X control
            string strBookmarkList = "";
            strBookmarkList = pfs.GetBookmarkList();

            string[] straBookmarkList = new string[0];
            // Splitting an empty string gives one empty element, which is the case tested next for
            // "no bookmarks".
            straBookmarkList = strBookmarkList.Split('\n');
            //If no bookmark, just return
            if (straBookmarkList.Length == 1 && straBookmarkList[0] == "")
            {
                // Clear items if they exist
                m_olRecallBookmarkItems.Clear();
                // Both lists are cleared so that bookmarks deleted in pfs no longer show as ribbon
                // items.
                m_olDeleteBookmarkItems.Clear();
                return;
            }
            List<string> lstBookmarks = new List<string>();
            // Duplicate names are dropped and the rest sorted with the default string comparer,
            // e.g. "B\nA\nB" gives the list A, B.
            foreach (string strBookmark in straBookmarkList)
            {
                if (!lstBookmarks.Contains(strBookmark))
                {
                    lstBookmarks.Add(strBookmark);
                }
            }
            lstBookmarks.Sort();

            // Clear items if they exist
            m_olRecallBookmarkItems.Clear();
            m_olDeleteBookmarkItems.Clear();

            foreach (string strBookmark in lstBookmarks)
            {
                ButtonTool buttonTool = new ButtonTool();
                buttonTool.Caption = strBookmark;
                buttonTool.Command = this.IRecallBookmarkCommand;
                // The button itself is the command parameter, so the recall command can read the
                // bookmark name from its Caption.
                buttonTool.CommandParameter = buttonTool;
                m_olRecallBookmarkItems.Add(buttonTool);
            }

            foreach (string strBookmark in lstBookmarks)
            {
                // A separate ButtonTool is created for the delete list instead of reusing the
                // recall button, so each collection holds its own instances, each bound to its own
                // command.
                ButtonTool buttonTool = new ButtonTool();

                buttonTool.Caption = strBookmark;
                buttonTool.Command = this.IDeleteBookmarkCommand;
                buttonTool.CommandParameter = buttonTool;
                m_olDeleteBookmarkItems.Add(buttonTool);
            }
        }

        /// <summary>
        /// Check hide items
        /// </summary>
        private void CheckHideItems()
        {
            // Each menu item's state is read from pfs into a 16-bit flag through a ref argument.
            if (this.pfs != null)
            {
                Int16 siShowObjectID = 0;
                Int16 siShowGlobalData = 0;
                Int16 siShowAnnotation = 0;
                Int16 siShowOLE = 0;
                pfs.CheckMenuItem(ID_VIEW_ID, ref siShowObjectID);
                // ObjectID is inverted compared with the other three: a nonzero flag unchecks it,
                // so siShowObjectID = 1 gives IsChecked false, while siShowGlobalData = 1 gives
                // GlobalData IsChecked true.
                this.ObjectID.IsChecked = (siShowObjectID != 0) ? false : true;
                pfs.CheckMenuItem(ID_VIEW_GLOBALDATA, ref siShowGlobalData);
                this.GlobalData.IsChecked = (siShowGlobalData != 0) ? true : false;
                pfs.CheckMenuItem(ID_VIEW_ANNOTATION, ref siShowAnnotation);
                this.Annotation.IsChecked = (siShowAnnotation != 0) ? true : false;
                pfs.CheckMenuItem(ID_VIEW_OLE, ref siShowOLE);
                this.OLEObjects.IsChecked = (siShowOLE != 0) ? true : false;
            }
            else
            {
                // Without pfs, fixed defaults are used: ObjectID and Annotation checked,
                // GlobalData and OLEObjects unchecked.
                this.ObjectID.IsChecked = true;
                this.GlobalData.IsChecked = false;
                this.Annotation.IsChecked = true;
                this.OLEObjects.IsChecked = false;
            }
        }

        /// <summary>
        /// Publishes an ObjectSelectedEvent for the object pfs reports as current; with pfs null
        /// nothing is published.
        /// </summary>
        private void UpdateAnalysisStatus()
        {
            if (this.pfs == null)
            {
                return;
            }

            // These start as 0 and empty strings, so if GetCurrentModel returns no model the event
            // still goes out, with an empty name and path and whatever type GetCurrentModel wrote.
            int iObjectType = 0;
            int iObjectSelectedCount = 0;
            string strObjectDescription = null;

            object pbobjModel = null;
            //Get Current Model
            pfs.GetCurrentModel(ref iObjectType, ref pbobjModel, ref iObjectSelectedCount);
            string strNodePathInGUITree = string.Empty;
            string strObjectID = string.Empty;
            if (pbobjModel != null)
            {
                NodeHelper moCurNodeHelper = new NodeHelper();
                // NodeHelper supplies the node path in the GUI tree and the full model name, which
                // becomes the published ObjectName.
                moCurNodeHelper.GetCurrentModelInformation((IAModel)pbobjModel, ref strNodePathInGUITree, ref strObjectDescription);
                moCurNodeHelper.GetCurrentModelFullName((IAModel)pbobjModel, ref strObjectID);
                if (!string.IsNullOrEmpty(strNodePathInGUITree))
                {
                    // Only a non-empty path is reformatted by PrepareNodeNavPath; an empty one is
                    // published as is.
                    strNodePathInGUITree = PrepareNodeNavPath(strNodePathInGUITree);
                }

                // The helper is disposed once both lookups are done and before the event is
                // published.
                moCurNodeHelper.Dispose();
            }
            UnityContainer.Resolve<IEventAggregator>().GetEvent<ObjectSelectedEvent>().Publish(new ObjectSelectedEventArgs()
            {
                ObjectName = strObjectID,
                ObjectType = iObjectType,
                ObjectNavigatorPath = strNodePathInGUITree
            });
        }

        /// <summary>
        /// Holds the model type name of the single selected block or stream; only
        /// GetSingleSelectedElementPathAndModelTypeName sets it, and it is empty when the selection
        /// is not exactly one block or stream with a resolvable path.
        /// </summary>
        public string SingleSelectedModelTypeName
        {
            get
            {
                return m_strSingleSelectedModelTypeName;
            }

            private set
            {
                m_strSingleSelectedModelTypeName = value;
            }
        }

        /// <summary>
        /// Both out values start empty and stay empty unless the event type, the pfs current model
        /// type and the model path all check out; the property is set on every exit, including when
        /// e is null.
        /// </summary>
        private void GetSingleSelectedElementPathAndModelTypeName(_DPfsctrlEvents_OnSelectEvent e, out string strObjectPath, out string strModelTypeName)
        {
            strObjectPath = string.Empty;
            strModelTypeName = string.Empty;
            if (e != null)
            {
                // OBJECT_BLOCK, OBJECT_STREAM
                if (e.type == 1 || e.type == 2)
                {
                    if (pfs != null)
                    {
                        // When several blocks are selected, no single model is resolved.
                        if (pfs.GetMultipleBlockObjectSelected())
                        {
                            // An early return here skips the assignment at the end, so with
                            // several blocks selected SingleSelectedModelTypeName is cleared
                            // before returning.
                            SingleSelectedModelTypeName = strModelTypeName;
                            return;
                        }

                        int iType;
                        int iNumberOfObjectSelected;
                        string strCurrentModelPath;
                        string strModelTypeNameTmp = null;

                        // The current model is re-queried from pfs rather than taken from the
                        // event, and its type must again be 1 or 2.
                        IAModel pbobjModel = GetCurrentModel(out strCurrentModelPath, out iType, out iNumberOfObjectSelected);
                        if (pbobjModel != null)
                        {
                            if (iType == 1 || iType == 2)
                            {
                                NodeHelper moCurNodeHelper = new NodeHelper();
                                string strModelPath = string.Empty;

                                moCurNodeHelper.GetCurrentModelInformation(pbobjModel, ref strModelPath, ref strModelTypeNameTmp);
                                // The helper is disposed as soon as the path and type name are
                                // read, before the path is reformatted.
                                moCurNodeHelper.Dispose();
                                if (!string.IsNullOrEmpty(strModelPath))
                                {
                                    // convert to path with "." and start with Top.appModelV8.
                                    strModelPath = strModelPath.Replace("!", ".");
                                    if (strModelPath.StartsWith("Data."))
                                    {
                                        strModelPath = strModelPath.Substring(5);
                                    }
                                    strModelPath = "Top.appModelV8." + strModelPath;

                                    strObjectPath = strModelPath;
                                    // The type name is returned only together with a non-empty
                                    // path, so a model whose path comes back empty yields two
                                    // empty strings.
                                    strModelTypeName = strModelTypeNameTmp;
                                }
                            }
                        }
                    }
                }
            }
            // Reached on every path except the multiple-selection return, so an event that is not
            // a block or stream also clears the property.
            SingleSelectedModelTypeName = strModelTypeName;
        }

    }
}
