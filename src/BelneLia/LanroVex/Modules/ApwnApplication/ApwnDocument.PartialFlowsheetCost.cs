/*
 * Runs partial flowsheet costing for the document and handles several flowsheet context-menu,
 * custom-form and find-object events. A costing request gets its block list from the event or from
 * the costing selection of the current or root flowsheet. It checks whether those blocks already
 * have equipment evaluation, then either shows the summary grid at once or opens a modal
 * in-process dialog whose Loaded handler activates economics and starts loading or silent sizing.
 * The field arrayOfPartialFlowsheetBlocksToCost carries the block list between these steps, while
 * _partialProcessCostCanceled and the EconomicAnalysisAgent flags record progress and
 * cancellation. The right-click handlers cache the chosen object's type, path and model type so
 * that later icon and block-type queries can answer from those fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;


using Microsoft.Practices.Composite.Presentation.Events;
using Microsoft.Practices.Composite.Events;

using BelneLia.Adb.Acs;
using BelneLia.LanroVex.Aosapfs;
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.LanroVex.AddInContracts;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.ActivationDashboard.Infrastructure.Contracts;

using BelneLia.Visualisation.CommonShell;


using Infragistics.Windows.DataPresenter;
using Microsoft.Practices.Unity;
using BelneLia.LanroVex.Modules.ApwnDialogs;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
	public sealed partial class ApwnDocument : DependencyObject, IApwnDocument
	{
        /// <summary>
        /// Returns false as soon as one resolvable block has a record whose IsEEEvaluated is null
        /// or false. Paths that do not resolve, or blocks without a record, are skipped, so an
        /// empty array or an array of only unknown paths gives true.
        /// </summary>
        private bool AreAllBlocksEvaluated(string[] saBlockArray)
        {
            // The flowsheet is read again from the active document's top record on every call, so
            // the check always uses the document that is active now.
            var sys = new AcsTopRecord(BelneLia.LanroVex.UnmanagedWrapper.MmgSor.GetActiveDocAdbTop()).Flowsheet;

            foreach (var block in saBlockArray)
            {
                var simBlock = sys.SimulationBlockFromPath(block);
                if (simBlock != null && simBlock.Record != null)
                {
                    
                    var simUoBlock = new AcsUoBlock(simBlock.Record);
                    if (simUoBlock!=null && simUoBlock.Record!=null)
                    {
                        // A null IsEEEvaluated leaves this false, so a block with no evaluation
                        // state counts as not evaluated.
                        var isEquipSizingUpdated = false;
                        if (simUoBlock.IsEEEvaluated != null && simUoBlock.IsEEEvaluated != null)
                        {
                            isEquipSizingUpdated = (simUoBlock.IsEEEvaluated.Value);
                        }
                        if (!isEquipSizingUpdated)
                        {
                            return false;
                        }
                    }

                }
            }
            
            return true;
        }

        /// <summary>
        /// Asks MMPFSHelper for the costing selection of the current flowsheet, or of RootModel
        /// when there is no current one, and splits the returned string with GetDataItemList before
        /// passing it to FlatSelectedBlockList. A null or empty string gives an empty list.
        /// </summary>
        public List<string> GetSelectedObjects()
        {
            List<string> ListDataItems = new List<string>();

            // iReserved is passed by reference, but its value is not read afterwards.
            int iReserved = 0;
            BelneLia.LanroVex.Aosapfs.IAModel aosapfsCurrentFlowsheet = GetCurrentFlowsheet();
            if (aosapfsCurrentFlowsheet == null)
            {
                aosapfsCurrentFlowsheet = RootModel;
            }
            string dataItemList = MMPFSHelper.GetSelectedBlockListForCosting(aosapfsCurrentFlowsheet, ref iReserved);
            if (!String.IsNullOrEmpty(dataItemList))
            {
                ListDataItems = GetDataItemList(dataItemList);
                FlatSelectedBlockList(ListDataItems);
            }
            return ListDataItems;
        }

        /// <summary>
        /// Publishes an ABEIntegrationEvent for partial flowsheet costing from the economics menu,
        /// and does nothing when no EventAggregator is set. GetSelectedObjects is called here only
        /// for its effect, and the list it returns is discarded.
        /// </summary>
        private void InvokeABE(ShowABEventArgs args)
        {
            if (null != EventAggregator)
            {
                // The shared block array is cleared so that OnShowPartialFlowsheetCostBlocksEvent,
                // which prefers a non-null array, does not reuse a list from an earlier run.
                arrayOfPartialFlowsheetBlocksToCost = null;

                GetSelectedObjects();

                ABEIntegrationEventArgs abeargs = new ABEIntegrationEventArgs();
                abeargs.Host = Sim.LanroVex;
                abeargs.Trigger = Trig.Economics_Menu;
                abeargs.App = ABEApp.Partial_Flowsheet_Costing;
                EventAggregator.GetEvent<ABEIntegrationEvent>().Publish(abeargs);
            }
        }

        /// <summary>
        /// Starts a partial costing run: the agent flags are set to running and not completed, and
        /// the cancel flag is cleared. If the event carries no block ids they are read from the
        /// current selection, and an empty selection resets the flags and returns. When a helper
        /// exists, any visible equipment cost window is closed, and a status of 12 or a skip shows
        /// the summary grid directly. Otherwise a modal in-process dialog is opened, and its Loaded
        /// handler does the work.
        /// </summary>
        private void OnShowPartialFlowsheetCostBlocksEvent(ShowPartialFlowsheetCostBlocksEventArgs args)
        {
            EconomicAnalysisAgent.IsPartialFlowsheetCosting = true;
            EconomicAnalysisAgent.IsPartialFlowsheetCostingCompleted = false;
            _partialProcessCostCanceled = false;
            if (args.ArrayofBlockIds == null)
            {
                int iReserved = 0;
                BelneLia.LanroVex.Aosapfs.IAModel aosapfsCurrentFlowsheet = GetCurrentFlowsheet();
                if (aosapfsCurrentFlowsheet == null)
                {
                    aosapfsCurrentFlowsheet = RootModel;
                }
                string dataItemList = MMPFSHelper.GetSelectedBlockListForCosting(aosapfsCurrentFlowsheet, ref iReserved);
                if (!String.IsNullOrEmpty(dataItemList))
                {
                    List<string> ListDataItems = GetDataItemList(dataItemList);

                    FlatSelectedBlockList(ListDataItems);

                    // A non-null arrayOfPartialFlowsheetBlocksToCost takes priority over the list
                    // that was just read.
                    args.ArrayofBlockIds =
                        arrayOfPartialFlowsheetBlocksToCost != null ?
                            arrayOfPartialFlowsheetBlocksToCost : ListDataItems.ToArray();
                }
                else
                {
                    // No blocks are selected, so no run starts and both flags are set back to
                    // false.
                    EconomicAnalysisAgent.IsPartialFlowsheetCosting = false;
                    EconomicAnalysisAgent.IsPartialFlowsheetCostingCompleted = false;
                    return;
                }
            }
            if (args.EEAction == CostAction.LoadAndEvaluate)
            {
                // For LoadAndEvaluate only, the calculation is skipped when every resolvable block
                // is already evaluated. Other actions keep the SkipCalculation value that came
                // with the event.
                args.SkipCalculation = AreAllBlocksEvaluated(args.ArrayofBlockIds);
            }
            int iStatus;
            string sDebugMess;
            if (_economicsAnalysisHelperNew != null)
            {
                if (_equipCostWindow != null && _equipCostWindow.IsVisible)
                {
                    // The dialogs belong to _dispatcher's thread, so a call from any other thread
                    // is marshalled with a synchronous Invoke. Both branches do the same work.
                    if (_dispatcher != System.Windows.Threading.Dispatcher.CurrentDispatcher)
                    {
                        _dispatcher.Invoke(new System.Action(() =>
                        {
                            // The flag is raised just before Close and lowered right after it, so
                            // it is true only during this programmatic close.
                            _isEquipCostWindowClosedNotByUser = true;
                            _equipCostWindow.Close();
                            _isEquipCostWindowClosedNotByUser = false;
                        }));
                    }
                    else
                    {
                        _isEquipCostWindowClosedNotByUser = true;
                        _equipCostWindow.Close();
                        _isEquipCostWindowClosedNotByUser = false;
                    }
                }
                _economicsAnalysisHelperNew.GetStatus(out iStatus, out sDebugMess);

                // Status 17 forces a full calculation, even when AreAllBlocksEvaluated said every
                // block was done.
                if (iStatus == 17)
                {
                    args.SkipCalculation = false;
                }
                if (iStatus == 12 || args.SkipCalculation)
                {
                    //Blocks has been evaluated already                    
                    if (args.SkipCalculation)
                    {
                        // When skipping, the event's block list is stored in the shared field
                        // before the grid is shown.
                        arrayOfPartialFlowsheetBlocksToCost = args.ArrayofBlockIds;
                    }

                    if (_dispatcher != System.Windows.Threading.Dispatcher.CurrentDispatcher)
                    {
                        _dispatcher.Invoke(new System.Action(PartialFlowsCostShowSummaryGrid));
                    }
                    else
                    {
                        PartialFlowsCostShowSummaryGrid();
                    }

                    return;
                }
            }

            // A dialog left from an earlier run that was not canceled has its Loaded and
            // CancelOccured handlers detached before a new dialog replaces the field. This stops
            // the old instance from calling back into this document.
            if (!_partialProcessCostCanceled && _partialProcessCostInProcessDialog != null)
            {
                if (_dispatcher != System.Windows.Threading.Dispatcher.CurrentDispatcher)
                {
                    _dispatcher.Invoke(new System.Action(() =>
                    {
                        _partialProcessCostInProcessDialog.Loaded -= new RoutedEventHandler(_partialProcessCostInProcess_Loaded);
                        _partialProcessCostInProcessDialog.CancelOccured -= new EventHandler(_partialProcessCostInProcess_CancelOccured);
                    }));
                }
                else
                {
                    _partialProcessCostInProcessDialog.Loaded -= new RoutedEventHandler(_partialProcessCostInProcess_Loaded);
                    _partialProcessCostInProcessDialog.CancelOccured -= new EventHandler(_partialProcessCostInProcess_CancelOccured);
                }
            }

            // ShowDialog blocks until the dialog closes, and Invoke keeps a caller on another
            // thread blocked too, so this method returns only once the dialog is gone. The dialog
            // carries args so the Loaded handler can read the block list. Owner comes from an as
            // cast and is null when the active window is of another type.
            if (_dispatcher != System.Windows.Threading.Dispatcher.CurrentDispatcher)
            {
                _dispatcher.Invoke(new System.Action(() =>
                    {
                        ValvoTec.ValvoTecWindow mainWnd = ((BelneLia.LanroVex.Modules.ApwnApplication.
                             ApwnApplication)Application).ActiveWindow as ValvoTec.ValvoTecWindow;
                        _partialProcessCostInProcessDialog = new PartialProcessCostInProcessDialog();
                        _partialProcessCostInProcessDialog.ShowPartialFlowsheetCostBlocksEventArgs = args;
                        _partialProcessCostInProcessDialog.Loaded += new RoutedEventHandler(_partialProcessCostInProcess_Loaded);
                        _partialProcessCostInProcessDialog.CancelOccured += new EventHandler(_partialProcessCostInProcess_CancelOccured);
                        _partialProcessCostInProcessDialog.Owner = mainWnd;
                        _partialProcessCostInProcessDialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                        _partialProcessCostInProcessDialog.ShowDialog();
                    }));
            }
            else
            {
                ValvoTec.ValvoTecWindow mainWnd = ((BelneLia.LanroVex.Modules.ApwnApplication.
                                ApwnApplication)Application).ActiveWindow as ValvoTec.ValvoTecWindow;
                _partialProcessCostInProcessDialog = new PartialProcessCostInProcessDialog();
                _partialProcessCostInProcessDialog.ShowPartialFlowsheetCostBlocksEventArgs = args;
                _partialProcessCostInProcessDialog.Loaded += new RoutedEventHandler(_partialProcessCostInProcess_Loaded);
                _partialProcessCostInProcessDialog.CancelOccured += new EventHandler(_partialProcessCostInProcess_CancelOccured);
                _partialProcessCostInProcessDialog.Owner = mainWnd;
                _partialProcessCostInProcessDialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                _partialProcessCostInProcessDialog.ShowDialog();
            }
        }

        /// <summary>
        /// Defers the work with BeginInvoke at SystemIdle priority, so it runs only after the
        /// dispatcher has finished higher-priority work for the freshly loaded dialog. If
        /// activating economics fails, the dialog is closed and the run is marked canceled and not
        /// running.
        /// </summary>
        private void _partialProcessCostInProcess_Loaded(object sender, RoutedEventArgs e)
        {
            BelneLia.LanroVex.Modules.ApwnApplication.ApwnApplication app =
                (BelneLia.LanroVex.Modules.ApwnApplication.ApwnApplication)Application;

            ValvoTec.ValvoTecWindow mainWnd = app.ActiveWindow as ValvoTec.ValvoTecWindow;
            mainWnd.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.SystemIdle,
            ((Action)(() =>
            {
                mainWnd.UpdateCostingStatusNew(true, false);
                if (!IsEconomicsAnalysisActivated)
                {
                    ActivateEconomicsNew(true);
                }

                // This is checked again because ActivateEconomicsNew may leave economics inactive.
                if (IsEconomicsAnalysisActivated)
                {
                    _partialProcessCostCanceled = false;

                    var args = ((BelneLia.LanroVex.Modules.ApwnDialogs.PartialProcessCostInProcessDialog)
                                (sender)).ShowPartialFlowsheetCostBlocksEventArgs;
                    // The dialog's block list is stored, so the load callback and the summary
                    // grid use it too.
                    arrayOfPartialFlowsheetBlocksToCost = args.ArrayofBlockIds;
                    try
                    {
                        int iStatus;
                        string sDebugMess;
                        _economicsAnalysisHelperNew.GetStatus(out iStatus, out sDebugMess);
                        // Loading is chosen for status below 3, status 4, status 17, or when the
                        // helper reports NeedsLoading. Any other status goes straight to silent
                        // sizing and evaluation of the stored blocks.
                        if (iStatus < 3 || iStatus == 4 || iStatus == 17 || _economicsAnalysisHelperNew.NeedsLoading())
                        {
                            _iCostLoadCnt = 0;
                            // The counter is zeroed before each load. The delegate held in
                            // EconLoadCallBackPtrNew must stay referenced for as long as native
                            // code may call the pointer made from it, because the pointer does not
                            // keep the delegate alive.
                            _economicsAnalysisHelperNew.Load(Marshal.GetFunctionPointerForDelegate(EconLoadCallBackPtrNew));
                        }
                        else
                        {
                            MapSizeEvaluateBlocksSilently(arrayOfPartialFlowsheetBlocksToCost);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    if (_partialProcessCostInProcessDialog != null && _partialProcessCostInProcessDialog.IsVisible)
                    {
                        _partialProcessCostInProcessDialog.Close();
                    }
                    _partialProcessCostCanceled = true;
                    EconomicAnalysisAgent.IsPartialFlowsheetCosting = false;
                    EconomicAnalysisAgent.IsPartialFlowsheetCostingCompleted = false;
                }
            })));
        }

        /// <summary>
        /// Handles a cancel from the dialog: closes the dialog if it is visible and marks the run
        /// canceled. When economics was activated from partial costing and no partial costing has
        /// completed yet, the dashboard is told to stop mid-run and the method returns with the
        /// agent flags unchanged.
        /// </summary>
        private void _partialProcessCostInProcess_CancelOccured(object sender, EventArgs e)
        {
            if (_partialProcessCostInProcessDialog != null && _partialProcessCostInProcessDialog.IsVisible)
            {
                _partialProcessCostInProcessDialog.Close();
            }

            _partialProcessCostCanceled = true;

            _bCalledfromPartialFlowsheetCosting = false;
            if (IsActivatedFromPartialFlowsheetCosting == true)
            {
                if (EconomicAnalysisAgent.IsPartialFlowsheetCostingCompletedOnce == false)
                {
                    var EconomicsDashboard = UnityContainer.Resolve<IEconomicDashboardItem>();
                    EconomicsDashboard.StopAnalysisOnMidRun(true);
                    IsActivatedFromPartialFlowsheetCosting = false;
                    return;
                }
            }
                
            EconomicAnalysisAgent.IsPartialFlowsheetCosting = false;
            EconomicAnalysisAgent.IsPartialFlowsheetCostingCompleted = false;

            var mainWnd = ((BelneLia.LanroVex.Modules.ApwnApplication.ApwnApplication)Application).ActiveWindow as ValvoTec.ValvoTecWindow;

            int iStatus;
            string sDebugMess;
            EconomicsAnalysisHelperNew.GetStatus(out iStatus, out sDebugMess);
            // Polls every 100 ms until the helper status is above 2, blocking the calling thread
            // while it waits, and then refreshes the main window's costing status.
            while (iStatus <= 2)
            {
                System.Threading.Thread.Sleep(100);
                EconomicsAnalysisHelperNew.GetStatus(out iStatus, out sDebugMess);
            }

            mainWnd.UpdateCostingStatusNew(true, false);

        }

        /// <summary>
        /// Answers whether partial flowsheet costing is available. When no helper exists, a
        /// temporary one is created and the field is set back to null afterwards, so a query does
        /// not leave a helper behind, while a helper that already existed is kept.
        /// </summary>
        private void OnIsIPEInstalledRetrieveEvent(IsIPEInstalledRetrieveEventArgs args)
        {
            bool blFreeHelper = false;
            if (_economicsAnalysisHelperNew == null)
            {
                blFreeHelper = true;
                _economicsAnalysisHelperNew = new EconomicAnalysisHelp();
            }
            args.IsIPEInstalled = _economicsAnalysisHelperNew.IsPartialFlowsCostingEnabled();
            if (args.IsIPEInstalled)
            {
                int iStatus;
                string sDebugMess;
                _economicsAnalysisHelperNew.GetStatus(out iStatus, out sDebugMess);
                // Even with costing enabled, the answer becomes false for status 0 with a non-null
                // debug message, or for status 2, 5, 8, 11 or 14.
                if ((iStatus == 0 && sDebugMess != null) ||
                    iStatus == 2 ||
                    iStatus == 5 ||
                    iStatus == 8 ||
                    iStatus == 11 ||
                    iStatus == 14)
                {
                    args.IsIPEInstalled = false;
                }
            }
            if (blFreeHelper)
            {
                _economicsAnalysisHelperNew = null;
            }
        }

        /// <summary>
        /// Caches the right-clicked object's type, path and model type name. The icon and
        /// block-type handlers below read these fields, so they describe the last object reported
        /// here.
        /// </summary>
        private void OnRMBObjectSelectedEvent(RMBObjectSelectedEventArgs args)
        {
            m_iRMBObjectType = args.ObjectType;
            m_strPFSRMBStreamOrBlockNavigationPath = args.ObjectPath;
            m_strPFSRMBStreamOrBlockModelTypeName = args.ObjectModelTypeName;
        }

        private void OnPFSContextMenuIconRetrieveEvent(PFSContextMenuItemIconRetrieveEventArgs args)
        {
            ImageSource imageSource = GetRMBObjectInputOrResultImage(args.ItemType);

            args.StatusImage = imageSource;
        }

        /// <summary>
        /// Fills the request from the cached right-click fields. NavigatorPath is set only when
        /// Application is a shell, its active window is the main window type and there is a current
        /// selection.
        /// </summary>
        private void OnPFSContextMenuBlockTypeRetrieveEvent(PFSContextMenuItemBlockTypeRetrieveEventArgs args)
        {
            if (args == null)
                return;

            args.NodeType = m_iRMBObjectType;
            args.NodePath = m_strPFSRMBStreamOrBlockNavigationPath;
            args.BlockType = m_strPFSRMBStreamOrBlockModelTypeName;
            IShellApplication shellApp = Application as IShellApplication;
            if (null != shellApp)
            {
                ValvoTec.ValvoTecWindow mainWnd = shellApp.ActiveWindow as ValvoTec.ValvoTecWindow;
                if (null != mainWnd)
                {
                    if (null != mainWnd.CurrentSelection)
                    {
                        args.NavigatorPath = mainWnd.CurrentSelection.ObjectNavigatorPath;
                    }
                }
            }
        }

        /// <summary>
        /// Picks the input or result status icon for the cached object. An empty path, a null
        /// status code, or a type other than "Input" or "Result" gives null. The bits are tested in
        /// a fixed order and the first match wins.
        /// </summary>
        private ImageSource GetRMBObjectInputOrResultImage(string strType)
        {
            if (string.IsNullOrEmpty(m_strPFSRMBStreamOrBlockNavigationPath))
            {
                return null;
            }

            int? iStatusCode = 0;
            ImageSource imageSource = null;

            // The status code is read from the case with BatchGet. In steady-state mode, a code
            // cached in m_dicStreamPathToStatusCode for the same path overrides it.
            iStatusCode = CxsConverter.ValueToInt32(
                Case.BatchGet(m_strPFSRMBStreamOrBlockNavigationPath, "status_code"));

            if (ActiveMode == ProblemModes.Steady_State &&
                m_dicStreamPathToStatusCode.Keys.Contains(m_strPFSRMBStreamOrBlockNavigationPath))
            {
                iStatusCode = m_dicStreamPathToStatusCode[m_strPFSRMBStreamOrBlockNavigationPath];
            }

            if (!iStatusCode.HasValue)
            {
                return null;
            }

            // Example: a code of 4160 (4096 + 64) gives the deactivated image, because bit 4096 is
            // tested first. For HEAT or WORK model types, compared without regard to case, bit 512
            // gives the neutral image when bits 4096 and 64 are clear.
            if (strType == "Input")
            {
                if ((iStatusCode & 4096) != 0)
                {
                    imageSource = ValvoTec.Images.ImageResources.FormDeactivated;
                }
                else if ((iStatusCode & 64) != 0)
                {
                    imageSource = ValvoTec.Images.ImageResources.FormInputIncomplete;
                }
                else if ((m_strPFSRMBStreamOrBlockModelTypeName.ToUpper() == "HEAT" || m_strPFSRMBStreamOrBlockModelTypeName.ToUpper() == "WORK") &&
                    ((iStatusCode) & 512) != 0)
                {
                    imageSource = ValvoTec.Images.ImageResources.FormInputNeutral;
                }
                else
                {
                    imageSource = ValvoTec.Images.ImageResources.FormInputComplete;
                }
            }
            else if (strType == "Result")
            {
                // Example: a code of 36 (32 + 4) gives the error image, because bit 32 is tested
                // before bit 4. A code of 18 (16 + 2) gives the no-results image, because bit 2 is
                // tested before bit 16.
                if ((iStatusCode & 4096) != 0)
                {
                    imageSource = ValvoTec.Images.ImageResources.FormDeactivated;
                }
                else if ((((iStatusCode) & 2) != 0) ||
                    ((iStatusCode) & 8) != 0)
                {
                    imageSource = ValvoTec.Images.ImageResources.FormNoResults;
                }
                else if (((iStatusCode) & 16) != 0)
                {
                    imageSource = ValvoTec.Images.ImageResources.FormInputChanged;
                }
                else if (((iStatusCode) & 32) != 0)
                {
                    imageSource = ValvoTec.Images.ImageResources.FormResultsError;
                }
                else if (((iStatusCode) & 4) != 0)
                {
                    imageSource = ValvoTec.Images.ImageResources.FormResultsWarning;
                }
                else
                {
                    imageSource = ValvoTec.Images.ImageResources.FormResults;
                }
            }

            return imageSource;
        }


        /// <summary>
        /// In simulation mode only, and only when both names lie under Custom Tables or both under
        /// Custom Forms, the rename is published as a CustomFormRenameEvent. Other renames are
        /// ignored.
        /// </summary>
        private void CustomFormNodeRename(BelneLia.LanroVex.Infrastructure.Events.ObjectRenameEventArgs args)
        {
            if (ActiveMode != ProblemModes.Simulation)
                return;

            string strOldName = args.OldName;
            string strNewName = args.NewName;

            if ((strOldName.Contains("Custom Tables") && strNewName.Contains("Custom Tables")) ||
                (strOldName.Contains("Custom Forms") && strNewName.Contains("Custom Forms")))
            {
                string FlowsheetSubject = String.Empty;
                // Names are given the Top.appModelV8. prefix when it is missing. The flowsheet
                // subject is then taken from the new name before Custom Tables is rewritten as
                // Custom Forms.
                if (!strOldName.Contains("Top.appModelV8."))
                    strOldName = "Top.appModelV8." + strOldName;

                if (!strNewName.Contains("Top.appModelV8."))
                    strNewName = "Top.appModelV8." + strNewName;

                FlowsheetSubject = UtilitiesHelper.RetrieveFlowshetSubjectFromPath(strNewName);

                strOldName = strOldName.Replace("Custom Tables", "Custom Forms");
                strNewName = strNewName.Replace("Custom Tables", "Custom Forms");

                UtilitiesHelper.CombineCustomFormPathByNames(ref strOldName, ref strNewName);

                // Only the text after the last dot is published; for example, "a.b.Form1" gives
                // "Form1". A name with no dot stays whole, because LastIndexOf returns -1 and the
                // substring then starts at 0.
                strOldName = strOldName.Substring(strOldName.LastIndexOf(".") + 1);
                strNewName = strNewName.Substring(strNewName.LastIndexOf(".") + 1);

                Microsoft.Practices.Composite.Events.IEventAggregator eventAggregator =
                    UnityContainer.Resolve<Microsoft.Practices.Composite.Events.IEventAggregator>();
                eventAggregator.GetEvent<CustomFormRenameEvent>().Publish(
                    new CustomFormRenameEventArgs(FlowsheetSubject, strOldName, strNewName));
            }
        }

        /// <summary>
        /// Delete counterpart of CustomFormNodeRename for simulation mode: it publishes the
        /// flowsheet subject and the last dotted segment of the name. Unlike the rename path, no
        /// prefix is added and CombineCustomFormPathByNames is not called.
        /// </summary>
        private void CustomFormNodeDelete(BelneLia.LanroVex.Infrastructure.Events.ObjectDeleteEventArgs args)
        {
            if (ActiveMode != ProblemModes.Simulation)
                return;

            string strName = args.Name;
            if (strName.Contains("Custom Tables") || strName.Contains("Custom Forms"))
            {
                string FlowsheetSubject = String.Empty;

                FlowsheetSubject = UtilitiesHelper.RetrieveFlowshetSubjectFromPath(strName);

                strName = strName.Replace("Custom Tables", "Custom Forms");

                strName = strName.Substring(strName.LastIndexOf(".") + 1);

                Microsoft.Practices.Composite.Events.IEventAggregator eventAggregator =
                    UnityContainer.Resolve<Microsoft.Practices.Composite.Events.IEventAggregator>();
                eventAggregator.GetEvent<CustomFormDeleteEvent>().Publish(
                    new CustomFormDeleteEventArgs(FlowsheetSubject, strName));
            }
        }

        /// <summary>
        /// Receives selection moves and does nothing with them.
        /// </summary>
        private void OnMoveSelectionEvent(MoveSelectionEventArgs args)
        {
        }
        #region FIND OBJECT functionality in FOD dialog box
        //select the required pfs object according to flowsheet subject,path and model class type
        private void OnFODFindObjectInFlowsheetEvent(FODFindObjectInFlowsheetEventArgs args)
        {
            // The request is stored in fields because SelectPFSObject takes no arguments and may
            // run later. When ShowHierarchyScreen returns true, the selection is deferred to
            // ApplicationIdle priority so it runs after pending dispatcher work; otherwise it runs
            // at once.
            m_fodFlowsheetSubject = args.FlowsheetSubject;
            m_fodObjectName = args.ObjectName;
            m_fodObjectClass = args.ObjectClass;
            if (ShowHierarchyScreen(args.FlowsheetSubject))
            {
                Dispatcher.BeginInvoke(new Action(SelectPFSObject), DispatcherPriority.ApplicationIdle);
            }
            else
            {
                SelectPFSObject();
            }
        }

        //Open the pre-defined data browser form in FOD
        private void OnFODOpenFormInPSVEvent(FODOpenFormInPSVEventArgs args)
        {
            DoShowDataBrowser(args.CommandID, false, args);
        }

        //select pfs object as destination in FOD
        private void SelectPFSObject()
        {
            // Republishes the stored find request as a FODSelectObjectInFlowsheetEvent, and
            // returns quietly when there is no container to resolve the aggregator from.
            if (UnityContainer == null)
                return;

            var eventAggregator = UnityContainer.Resolve<Microsoft.Practices.Composite.Events.IEventAggregator>();
            FODSelectObjectInFlowsheetEventArgs args = new FODSelectObjectInFlowsheetEventArgs()
            {
                FlowsheetSubject = m_fodFlowsheetSubject,
                ObjectName = m_fodObjectName,
                ObjectClass = m_fodObjectClass
            };
            eventAggregator.GetEvent<FODSelectObjectInFlowsheetEvent>().Publish(args);
        }
        #endregion

        /// <summary>
        /// Restyles stream lines after a run, but only when the product code is 1, the mode is not
        /// batch and the document is not opening.
        /// </summary>
        public void UpdateStreamsStyleAfterRunEvent()
        {
            int iProductCode = MMVersionHelper.MVGetProductCodeM();
            if (iProductCode != 1 || ActiveMode == ProblemModes.Batch)
            {
                return;
            }

            if (m_bDocumentIsOpening == true) return;

            // Backup flowsheet setting..
            int iOldCPT = MmgSor.MMinqcpt();
            int iOldPGC = MmgSor.MMinqpgc();
            int iOldNEC = MmgSor.MMinqnec();

            GothroughStreamGroupsAndSetStreamLineStyle();

            // Restore Flowsheet setting..
            MmgSor.MMsetcpt(iOldCPT);
            MmgSor.MMsetpgc(iOldPGC);
            MmgSor.MMsetnec(iOldNEC);
        }
	}
}
