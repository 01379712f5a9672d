/*
 * Tears down a flowsheet document control and exposes its hosted flowsheet control and a
 * stream-results command. Dispose first clears the shared last-active reference, then returns at
 * once unless the underlying control field is set. Teardown then runs under the m_bPfsDisposing
 * flag, which makes the pfs property report null. On a managed dispose the control's event
 * handlers are detached and the control is disposed. On the dispatcher's own thread the instance
 * also leaves the case message event and the aggregator events, and releases the overlay and
 * hosted child elements. Failures are logged, either directly or by queuing the log call onto the
 * dispatcher.
 */
#pragma warning disable 1591

namespace BelneLia.LanroVex.Modules.ApwnFlowsheet
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Forms;
    using System.Windows.Forms.Integration;
    using System.Windows.Input;
    using BelneLia.AspenCxs;
    using BelneLia.LanroVex.Infrastructure;
    using BelneLia.LanroVex.Infrastructure.Events;
    using Infragistics.Windows.Ribbon.Events;
    using Microsoft.Practices.Composite.Events;
    using Microsoft.Practices.Composite.Presentation.Commands;
    using Microsoft.Practices.Unity;
    using Belnelia.EnergyAnalysis.Integration;
    using BelneLia.LanroVex.MMControls;
    using System.Windows.Threading;
    using Microsoft.Practices.Composite.Presentation.Events;
    using AxPFSCtrlLib;
    using System.Collections;
    using Infragistics.Windows.Ribbon;
    using BelneLia.LanroVex.MMControls.CompositeEvents;
    using BelneLia.LanroVex.UnmanagedWrapper;

    public partial class ApwnFlowsheetControl : ApwnDocumentControl, IDisposable, INotifyPropertyChanged
    {
        #region Dispose

        /// <summary>
        /// Perform finalization tasks for the instance.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // when the last active flowsheet disposed
            // clear the reference to last active flowsheet
            if (this == _lastActiveFlowsheet)
                _lastActiveFlowsheet = null;

            if (m_pfsctrl == null)
                return;

            try
            {
                // While this is true, the pfs getter returns null, so code that reads pfs during
                // teardown sees no control.
                m_bPfsDisposing = true;

                // CheckAccess is true only on the thread that owns the Dispatcher. When Dispose is
                // called from another thread, such as the finalizer's, the container lookups and
                // event removal below are skipped.
                if (Dispatcher.CheckAccess())
                {
                    CxsCase mop_cxsCase = base.UnityContainer.Resolve<CxsCase>();

                    // Removing a newly built delegate works because delegate equality compares
                    // target and method, so this matches the handler added with the same method on
                    // this instance.
                    if (mop_cxsCase != null)
                        mop_cxsCase.Message -= new EventHandler<CxsMessageEventArgs>(cxsCase_Message);
                }
                // The second test repeats the early return above; the disposing flag is what
                // matters. With disposing false the control is neither detached nor disposed, and
                // the field stays set.
                if (disposing && m_pfsctrl != null)
                {
                    m_pfsctrl.DoOleVerb -= new _DPfsctrlEvents_DoOleVerbEventHandler(pfs_DoOleVerb);
                    m_pfsctrl.ManageViewChanged -= new EventHandler(pfs_ManageViewChanged);
                    m_pfsctrl.OnZoomChanged -= new _DPfsctrlEvents_OnZoomChangedEventHandler(pfs_OnZoomChanged);
                    m_pfsctrl.OnCancelInsertMode -= new EventHandler(pfs_OnCancelInsertMode);
                    m_pfsctrl.UpdateSettings -= new _DPfsctrlEvents_UpdateSettingsEventHandler(pfs_UpdateSettings);
                    m_pfsctrl.OnSelect -= new _DPfsctrlEvents_OnSelectEventHandler(pfs_OnSelect);
                    m_pfsctrl.Modified -= new EventHandler(pfs_Modified);
                    m_pfsctrl.OnDoubleClick -= new _DPfsctrlEvents_OnDoubleClickEventHandler(pfs_OnDoubleClick);
                    m_pfsctrl.OnCancelLibBarHalfStreamInsertMode -= new EventHandler(pfs_OnCancelLibBarHalfStreamInsertMode);
                    m_pfsctrl.OnFIlePrint -= new EventHandler(pfs_OnFIlePrint);
                    m_pfsctrl.UndoRedoChanged -= new EventHandler(pfs_UndoRedoChanged);
                    m_pfsctrl.LoadingWPFForm -= new _DPfsctrlEvents_LoadingWPFFormEventHandler(pfs_LoadingWPFForm);
                    m_pfsctrl.GetObjectDescriptionText -= new _DPfsctrlEvents_GetObjectDescriptionTextEventHandler(pfs_GetObjectDescriptionText);
                    m_pfsctrl.BlockVisibleChanging -= new _DPfsctrlEvents_BlockVisibleChangingEventHandler(pfs_BlockVisibleChanging);
                    m_pfsctrl.OnDropFiles -= new _DPfsctrlEvents_OnDropFilesEventHandler(pfs_OnDropFiles);
                    m_pfsctrl.UpdateFlipRotateStatus -= new EventHandler(pfs_UpdateFlipRotateStatus);

                    // The method-group form builds the same kind of delegate as the explicit new
                    // expressions above, so removal matches in the same way.
                    m_pfsctrl.RenameBlockObject -= pfs_OnBlockObjectRename;
                    m_pfsctrl.DeleteBlockObject -= pfs_OnBlockObjectDelete;

                    m_pfsctrl.BeginInsertPSVBlock -= pfs_BeginInsertPSVBlock;
                    m_pfsctrl.FinishInsertPSVBlock -= pfs_FinishInsertPSVBlock;

                    m_pfsctrl.PSVAttachedPSVToStream -= pfs_PSVAttachedPSVToStream;
                    m_pfsctrl.GetStreamPSVName -= pfs_GetStreamPSVName;

                    m_pfsctrl.OnDeletePSVBlock -= pfs_OnDeletePSVBlock;
                    m_pfsctrl.OnAddPSVBlock -= pfs_OnAddPSVBlock;

                    m_pfsctrl.OnGetPSVBlockDescription -= pfs_OnGetPSVBlockDescription;
                    m_pfsctrl.OnRequestPSVBlockType -= pfs_OnRequestPSVBlockType;
                    m_pfsctrl.OnPSVBlockExchangeType -= pfs_OnPSVBlockExchangeType;
                    m_pfsctrl.OnGetPSVBlockErrorLevel -= pfs_OnGetPSVBlockErrorLevel;
                    m_pfsctrl.OnEditStreamSummaryForm -= pfs_OnEditStreamSummaryForm;

                    m_pfsctrl.Dispose();

                    // Nulling the field makes the early-return check at the top stop any second
                    // teardown of the control.
                    m_pfsctrl = null;
                }

                if (Dispatcher.CheckAccess())
                {
                    // Each line resolves the aggregator again and unsubscribes one handler. The
                    // handlers are left in the same grouping as the subscriptions they undo.
                    UnityContainer.Resolve<IEventAggregator>().GetEvent<NavigatorPanelTreeSelectedChangedEvent>().Unsubscribe(OnNavigatorPaneTreeSelectedChanged);
                    UnityContainer.Resolve<IEventAggregator>().GetEvent<LockFlowsheetEvent>().Unsubscribe(OnLockFlowsheetEvent);
                    UnityContainer.Resolve<IEventAggregator>().GetEvent<RetrieveUndoRedoDataEvent>().Unsubscribe(OnRetrieveUndoRedoDataEvent);
                    UnityContainer.Resolve<IEventAggregator>().GetEvent<FlowsheetControlUndoRedoExecuteEvent>().Unsubscribe(OnFlowsheetControlUndoRedoExecuteEvent);
                    UnityContainer.Resolve<IEventAggregator>().GetEvent<GridSettingsChangedEvent>().Unsubscribe(OnGridResolutionChangedEvent);
                    UnityContainer.Resolve<IEventAggregator>().GetEvent<PFSContextMenuShowEvent>().Unsubscribe(OnPFSContextMenuShowEvent);
                    UnityContainer.Resolve<IEventAggregator>().GetEvent<PFSContextMenuClosedEvent>().Unsubscribe(OnPFSContextMenuClosedEvent);
                    UnityContainer.Resolve<IEventAggregator>().GetEvent<PFSContextMenuClosedPositionEvent>().Unsubscribe(OnPFSContextMenuClosedPositionEvent);
                    UnityContainer.Resolve<IEventAggregator>().GetEvent<FlowsheetOptionChangedEvent>().Unsubscribe(OnFlowsheetOptionChangedEvent);
                    UnityContainer.Resolve<IEventAggregator>().GetEvent<NavigateTreeNodeActivateOrDeactivateEvent>().Unsubscribe(OnNavigateTreeNodeActivateOrDeactivateEvent);
                    UnityContainer.Resolve<IEventAggregator>().GetEvent<FlowsheetCustomPropSetChangedEvent>().Unsubscribe(OnFlowsheetCustomPropSetChangedEvent);
                    UnityContainer.Resolve<IEventAggregator>().GetEvent<CustomFormRenameEvent>().Unsubscribe(OnCustomFormRenameEvent);
                    UnityContainer.Resolve<IEventAggregator>().GetEvent<CustomFormDeleteEvent>().Unsubscribe(OnCustomFormDeleteEvent);
                    UnityContainer.Resolve<IEventAggregator>().GetEvent<CustomFormLayoutChangedEvent>().Unsubscribe(OnCustomFormLayoutChangedEvent);
                    UnityContainer.Resolve<IEventAggregator>().GetEvent<StreamSummaryFormLayoutChangedEvent>().Unsubscribe(OnStreamSummaryFormLayoutChangedEvent);
                    UnityContainer.Resolve<IEventAggregator>().GetEvent<RecordMoveToHierarchyEvent>().Unsubscribe(OnRecordMoveToHierarchyEvent);
                    UnityContainer.Resolve<IEventAggregator>().GetEvent<UpdateDisplayEvent>().Unsubscribe(OnUpdateDisplayEvent);
                    UnityContainer.Resolve<IEventAggregator>().GetEvent<PFSUpdateAnimateFlagEvent>().Unsubscribe(OnUpdateAnimateFlag);
                    UnityContainer.Resolve<IEventAggregator>().GetEvent<UpdatedSelectedPFSObjectEvent>().Unsubscribe(OnUpdatedSelectedPFSObjectEvent);
                    UnityContainer.Resolve<IEventAggregator>().GetEvent<SynchronizePSVConnectivityEvent>().Unsubscribe(OnSynchronizePSVConnectivityEvent);
                    UnityContainer.Resolve<IEventAggregator>().GetEvent<PSVDeleteFromTreeViewEvent>().Unsubscribe(OnPSVDeleteFromTreeViewEvent);
                    UnityContainer.Resolve<IEventAggregator>().GetEvent<PSVRenameFromTreeViewEvent>().Unsubscribe(OnPSVRenameFromTreeViewEvent);
                    UnityContainer.Resolve<IEventAggregator>().GetEvent<QueryFlowsheetModeEvent>().Unsubscribe(OnQueryFlowsheetModeEvent);
                    UnityContainer.Resolve<IEventAggregator>().GetEvent<PFSContextMenuItemLoadedEvent>().Unsubscribe(OnPFSContextMenuItemLoadedEvent);

                    UnityContainer.Resolve<IEventAggregator>().GetEvent<FODSelectObjectInFlowsheetEvent>().Unsubscribe(OnFODSelectObjectInFlowsheetEvent);
                    UnityContainer.Resolve<IEventAggregator>().GetEvent<RefreshPFSStreamEvent>().Unsubscribe(OnRefreshPFSStreamEvent);

                    UnityContainer.Resolve<IEventAggregator>().GetEvent<FlowsheetSectionChangedEvent>().Unsubscribe(OnFlowsheetSectionChangedEvent);
                    UnityContainer.Resolve<IEventAggregator>().GetEvent<StoreValueEvent>().Unsubscribe(OnStoreValueEvent);
                    UnityContainer.Resolve<IEventAggregator>().GetEvent<EmbeddedWPFFormDataChangedEvent>().Unsubscribe(OnEmbeddedWPFFormDataChangedEvent);

                    UnityContainer.Resolve<IEventAggregator>().GetEvent<SimulationRunStartedEvent>().Unsubscribe(OnSimulationRunStartedEvent);
                    UnityContainer.Resolve<IEventAggregator>().GetEvent<SimulationRunCompletedEvent>().Unsubscribe(OnSimulationRunCompletedEvent);
                    UnityContainer.Resolve<IEventAggregator>().GetEvent<SimulationRunFailedEvent>().Unsubscribe(OnSimulationRunFailedEvent);
                    // The overlay is disposed only if it was created. This sits inside the
                    // dispatcher-thread branch, so it never runs from another thread.
                    if (overlay_container != null)
                    {
                        overlay_container.Dispose();
                    }
                    // When the new flowsheet path is not in use, the first child is expected to be
                    // a WindowsFormsHost. The as-cast yields null for any other element, and then
                    // only the Clear below runs.
                    if (panel.Children.Count > 0)
                    {
                        if (!_bUsingNewPFS)
                        {
                            WindowsFormsHost windowsFormsHost = panel.Children[0] as WindowsFormsHost;
                            if (windowsFormsHost != null)
                            {
                                windowsFormsHost.Dispose();
                            }
                        }
                        panel.Children.Clear();
                    }
                }

                // This is reached only when no step threw. If a step throws, the catch leaves the
                // flag true, so pfs keeps returning null.
                m_bPfsDisposing = false;
            }
            catch (Exception mobjException)
            {
                // On the dispatcher thread the exception is logged through the container-based
                // helper. Otherwise the logging is queued to the dispatcher, since the container
                // may not be usable from this thread.
                if (Dispatcher.CheckAccess())
                {
                    ExceptionHelper.Log(mobjException, UnityContainer, SystemEnvironment.ApplicationName, "ApwnFlowsheetControl.Dispose", false);
                }
                else
                {
                    // BeginInvoke queues the delegate and returns without waiting, so Dispose
                    // finishes before the message is written.
                    Dispatcher.BeginInvoke(
                    new Action<Exception>(delegate(Exception container)
                    {
                        try
                        {
                            // Placeholder {3} is Environment.NewLine and is used twice. For an
                            // InvalidOperationException with message "x", this gives "Unexpected
                            // Exception Caught in ApwnFlowsheetControl.Dispose (GC thread):", then
                            // a line "   System.InvalidOperationException x", then "    Exception
                            // Stack" followed by the trace.
                            string s_message = string.Format(CultureInfo.InvariantCulture, "Unexpected Exception Caught in {0}:{3}   {1} {2}{3}    Exception Stack {4}",
                                "ApwnFlowsheetControl.Dispose (GC thread)",
                                mobjException.GetType().ToString(),
                                mobjException.Message,
                                Environment.NewLine,
                                mobjException.StackTrace);

                            // Any logging failure is swallowed here, so an exception from the
                            // queued delegate does not reach the dispatcher.
                            SystemEnvironment.Logger.Log(s_message, Microsoft.Practices.Composite.Logging.Category.Exception, Microsoft.Practices.Composite.Logging.Priority.Medium);
                        }
                        catch (Exception)
                        {
                            //Failed to log
                        }
                    }),
                    mobjException);
                }
            }
        }

        /// <summary>
        /// Destructor for the instance.
        /// </summary>
        ~ApwnFlowsheetControl()
        {
            // Passing false marks a call from the finalizer. Which steps run is decided by the
            // disposing flag and the Dispatcher.CheckAccess checks inside Dispose, and on this thread they are false.
            Dispose(false);
        }

            #endregion

        #region Properties
        /// <summary>
        /// This exposes the hosted flowsheet control to callers and derived classes. Its getter and
        /// Dispose share the m_bPfsDisposing flag.
        /// </summary>
        public AxPfsctrl pfs
        {
            // This returns null whenever teardown is in progress, even though the field may still
            // hold the control. Callers must handle null both before construction completes and
            // during disposal.
            get { return m_bPfsDisposing == false ? m_pfsctrl : null; }
            // Assigning null here makes a later Dispose return right after clearing the
            // last-active reference. In that case no handlers are detached and no child elements
            // are released.
            protected set { m_pfsctrl = value; }
        }
        public System.Windows.Input.ICommand IStreamResultsDialogBoxLauncher
        {
            get
            {
                // The command is built on first access and the same instance is returned
                // afterwards. Nothing synchronizes this, so it assumes access from one thread.
                if (mi_streamResultsDialogBoxLauncher == null)
                    mi_streamResultsDialogBoxLauncher = new DelegateCommand<object>(OpenFlowsheetStreamCommand_Execute);
                return mi_streamResultsDialogBoxLauncher;
            }
        }

        /// <summary>
        /// Invoke the flowsheet option dialog for Stream Result command
        /// </summary>
        /// <param name="parameter"></param>
        private void OpenFlowsheetStreamCommand_Execute(object parameter)
        {
            // The command parameter is ignored. Every execution opens the same flowsheet option
            // dialog.
            LanuchFlowsheetOptionDialog();
        }
        #endregion
    }
}
#pragma warning restore 1591
