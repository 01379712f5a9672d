/*
 * Handles a switch between the shell's navigation groups (Simulation, Properties, Energy Analysis
 * and PSVPlus) by moving the active document into the matching problem mode, entering or leaving
 * the safety environment, starting energy analysis when needed, choosing a default layout and
 * ribbon tab, and showing or hiding quick-access tools. OnSelectedNavigationGroupChanged takes one
 * of two paths. When the bar is synchronizing with the active screen, it only notifies navigator
 * services, sets the mode and returns early. Otherwise it presets the mode, calls the base
 * handler, then does the per-group layout, ribbon and toolbar work. Window state such as
 * IsSimulation, NavigationGroupToSelect and the remembered toolbar placeholders carries between
 * switches, and the helpers below serve this handler.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Windows.Markup;
using System.Windows.Threading;
using ValvoTec.Infrastructure;
using Belnelia.EnergyAnalysis.Integration;
using BelneLia.ActivationDashboard.Infrastructure.Contracts;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.AddInContracts;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.Modules.ApwnFlowsheet;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.CommonShell.Controls.Startup;
using BelneLia.EquipmentAnalysis.Infrastructure;
using BelneLia.EquipmentAnalysis.UserInterface;
using BelneLia.Visualisation.CommonShell;
using BelneLia.Visualisation.CommonShell.Infrastructure;
using Infragistics.Windows.Ribbon;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Belnelia.EnergyAnalysis.UserInterface;

namespace ValvoTec
{
    /// <summary>
    ///     ValvoTec.xaml 的交互逻辑
    /// </summary>
    public partial class ValvoTecWindow : CommonShellWindow, IDialogManager
    {
        /// <summary>
        /// Called with the group being left and the group being entered. Either can be null; a null
        /// oldGroup is treated as a first selection, so most layout and mode steps that need a real
        /// switch are skipped.
        /// </summary>
        protected override void OnSelectedNavigationGroupChanged(NavigatorView oldGroup,
            NavigatorView newGroup)
        {
            // The outer try/finally clears the switching flag and closing cause even when the
            // method returns early, or when an exception escapes.
            try
            {
                // Both markers are set before any screen is closed or mode changed below. They
                // therefore cover the whole switch, including the suppressed and synchronizing
                // early returns.
                FormClosingCauseHelper.UpdateClosingCause(FormClosingCause.SwitchingTheEnvironment);
                SystemEnvironment.SetIsSwitchingEnvironmentFlag(true);

                UpdateDashboardApplicable();

                // If Application is not an ApwnApplication, wrapper and activeDocument are null,
                // and every document-specific step below is skipped.
                var wrapper = Application as ApwnApplication;
                var activeDocument = wrapper != null ? wrapper.ActiveDocument : null;

                // This runs before the suppress check, so entering PSVPlus saves the simulation
                // environment even when the rest of the processing is suppressed. The literal is
                // compared case-sensitively, unlike the NavigationGroupKeys comparisons below.
                if (newGroup != null && newGroup.Key == "PSVPlus")
                {
                    SaveSimEnvironment();
                    if (wrapper != null && wrapper.WaitDispatcher != null)
                    {
                        // The wait item is queued on the wrapper's own dispatcher rather than
                        // added inline, so it runs when that dispatcher next processes work.
                        wrapper.WaitDispatcher.BeginInvoke(new Action(() =>
                            {
                                HelperFuncs.AddWaitItem(1, false, false);
                            }));
                    }
                }


                // When suppressed, only the dashboard update and the PSVPlus save have run; the
                // finally block still resets the switching markers.
                if (_suppressNavigationGroupChangedProcess)
                {
                    return;
                }

                //AS110019 PSV Final invalidation due to Navigationview click does not trigger Corresponding events will be triggered
                NavigationGroupToSelect = string.Empty;

                // Synchronizing path: it notifies navigator services, leaves the safety
                // environment if PSVPlus was the old group, and sets the mode for the new group.
                // It then returns without calling base.OnSelectedNavigationGroupChanged.
                if (SynchronizingNavigationBarWithActiveScreen)
                {
                    #region Synchronizing with active screen flag 'true'

                    // The trailing true marks this as the synchronizing notification; the full
                    // path sends false at the end, after the base handler has run.
                    NavigatorServiceExtensions.NotifyGroupChangedToNavigatorServices(NavigatorBar, oldGroup,
                        newGroup, true);

                    //Here we need to exit the SafetyAnalysis environment before we switch symantic of the Document. 
                    if (oldGroup != null &&
                        string.Equals(oldGroup.Key, NavigationGroupKeys.PSVPlusGroup,
                            StringComparison.InvariantCultureIgnoreCase) &&
                        activeDocument != null)
                    {
                        (activeDocument as ApwnDocument).ExitSafetyEnvironment();
                    }

                    // Each recognised group key sets both the document's ActiveMode and
                    // IsSimulation. An unrecognised key changes neither.
                    if (newGroup != null)
                    {
                        // The sim environment is restored only when coming back from PSVPlus with
                        // a document, which pairs it with the SaveSimEnvironment call made on
                        // entry.
                        if (string.Equals(newGroup.Key, NavigationGroupKeys.SimulationGroup,
                            StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (oldGroup != null && oldGroup.Key == "PSVPlus" && activeDocument != null)
                            {
                                RestoreSimEnvironment();
                            }

                            if (activeDocument != null)
                            {
                                activeDocument.ActiveMode = ProblemModes.Internal_Simulation;
                            }

                            IsSimulation = true;
                        }
                        else if (string.Equals(newGroup.Key, NavigationGroupKeys.PropertiesGroup,
                            StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (activeDocument != null)
                            {
                                activeDocument.ActiveMode = ProblemModes.Internal_Properties;
                            }

                            IsSimulation = false;
                        }
                        else if (string.Equals(newGroup.Key, NavigationGroupKeys.EnergyAnalysisGroup,
                            StringComparison.InvariantCultureIgnoreCase))
                        {
                            // AS120200 // TD0021100 - In case there is Licence, but EADashboard ribbon disapear. 
                            CloseScreens(p => p.GetType().Name != "UIPageScreen");

                            if (oldGroup != null && oldGroup.Key == "PSVPlus" && activeDocument != null)
                            {
                                RestoreSimEnvironment();
                            }

                            if (activeDocument != null)
                            {
                                activeDocument.ActiveMode = ProblemModes.Internal_EnergyAnalysis;
                            }

                            IsSimulation = false;

                            // Energy analysis is initialized only outside the properties-only
                            // environment, and only if the document's analyzer flag is false or
                            // the engine is not alive. For example, with IsEnergyAnalyzerInit true
                            // but IsEnginAlive false, the document is initialized again with
                            // updateTree true.
                            if (!SystemEnvironment.IsAspenProperties && activeDocument != null && (!((ApwnDocument)activeDocument).IsEnergyAnalyzerInit || !((Belnelia.EnergyAnalysis.Integration.StartEnergyAnalysis)StartEnergyAnalysis).IsEnginAlive))
                            {
                                InitializeEnergyAnalysisDocument(activeDocument, true, false);
                            }
                        }
                        else if (string.Equals(newGroup.Key, NavigationGroupKeys.PSVPlusGroup,
                            StringComparison.InvariantCultureIgnoreCase))
                        {
                            // Both values are read before entering the safety environment and
                            // written back in the finally block, so any change made to them during
                            // entry is undone. The wait cursor is also cleared even if entry
                            // throws.
                            int saveValue = MmgSor.MMinqpgc();
                            int saveVaue2 = MmgSor.MMinqcpt();
                            try
                            {
                                IsSimulation = false;
                                if (activeDocument != null &&
                                    activeDocument.ActiveMode != ProblemModes.Internal_Safety)
                                {
                                    activeDocument.ActiveMode = ProblemModes.Internal_Safety;
                                }

                                // Recording the group lets later code reselect PSVPlus; it was
                                // cleared to empty above for every other switch.
                                NavigationGroupToSelect = "PSVPlus";

                                Mouse.OverrideCursor = Cursors.Wait;
                                if (activeDocument != null)
                                {
                                    (activeDocument as ApwnDocument).EnterSafetyEnvironment(false);
                                }
                            }
                            finally
                            {
                                MmgSor.MMsetpgc(saveValue);
                                MmgSor.MMsetcpt(saveVaue2);
                                Mouse.OverrideCursor = null;
                            }
                        }

                        // Leaving PSVPlus is reported to the messager only after the new group's
                        // mode has been applied.
                        if (oldGroup != null &&
                            string.Equals(oldGroup.Key, NavigationGroupKeys.PSVPlusGroup,
                                StringComparison.InvariantCultureIgnoreCase))
                        {
                            var psvMessagerLeave = Container.Resolve<IPSVMessager>();
                            if (psvMessagerLeave != null)
                            {
                                psvMessagerLeave.LeavePSVEnvironment();
                            }
                        }
                    }
                    // The mode is pushed to the application before the early return;
                    // DocumentActiveMode and the toolbar work at the end are not reached on this
                    // path.
                    UpdateAppActiveMode();

                    #endregion
                    return;
                }
                // Null when the active document is not an ApwnDocument.
                var document = activeDocument as ApwnDocument;
                // The mode is preset only for a real switch, with both groups known. The second
                // argument is true only when the target is Simulation.
                if (newGroup != null && document != null && oldGroup != null)
                {
                    document.PresetMode(newGroup.Key, string.Equals(newGroup.Key,
                        NavigationGroupKeys.SimulationGroup,
                        StringComparison.InvariantCultureIgnoreCase));
                }
                // Automatic bar synchronization is turned off for the duration of the switch and
                // restored from this saved value near the end, before a deferred synchronization
                // is queued.
                bool autoSynchronizeNavigationBar = AutoSynchronizeNavigationBar;
                AutoSynchronizeNavigationBar = false;
                CanReportInPropertiesMode = false;

                // Every screen's pane is set to be removed, not kept, when closed, so that screens
                // closed during the switch are dropped.
                ForEachScreen(x =>
                {
                    var pane = x.Parent as ContentPane;
                    if (pane != null)
                    {
                        pane.CloseAction = PaneCloseAction.RemovePane;
                    }
                });

                // The TDE result view reload is requested only when arriving in Properties from
                // another group.
                if (oldGroup != null && newGroup != null && string.Equals(newGroup.Key,
                    NavigationGroupKeys.PropertiesGroup, StringComparison.InvariantCultureIgnoreCase))
                {
                    ReloadTDEResultView = true;
                }

                if (oldGroup != null && string.Equals(oldGroup.Key,
                    NavigationGroupKeys.PSVPlusGroup, StringComparison.InvariantCultureIgnoreCase) &&
                    activeDocument != null)
                {
                    document.ExitSafetyEnvironment();
                }
                // Entering Energy Analysis clears NeedSaveClose; going from Energy Analysis to
                // Simulation sets it back to true further down.
                if (newGroup != null && string.Equals(newGroup.Key,
                    NavigationGroupKeys.EnergyAnalysisGroup,
                    StringComparison.InvariantCultureIgnoreCase))
                {
                    BelneLia.ActivationDashboard.Infrastructure.Contracts.IEnergyAnalysisAgent eaAgent =
                        UnityContainer.Resolve<BelneLia.ActivationDashboard.Infrastructure.Contracts.IEnergyAnalysisAgent>();
                    if (eaAgent != null)
                    {
                        eaAgent.NeedSaveClose = false;
                    }
                }
                if (newGroup != null)
                {
                    // Entering PSVPlus reads IfAnyMoveHierarchyOperation, passes it to
                    // EnterSafetyEnvironment, then resets it to false, so a pending move is handed
                    // over once. For example, true on one entry becomes false for the next entry
                    // unless it is set again.
                    if (newGroup.Key == "PSVPlus")
                    {
                        // As in the synchronizing path, these two values are saved and restored
                        // around the safety entry, and the wait cursor is always cleared.
                        int saveValue = MmgSor.MMinqpgc();
                        int saveVaue2 = MmgSor.MMinqcpt();
                        try
                        {
                            if (activeDocument != null)
                            {
                                activeDocument.ActiveMode = ProblemModes.Internal_Safety;
                            }
                            NavigationGroupToSelect = "PSVPlus";
                            Mouse.OverrideCursor = Cursors.Wait;
                            bool ifAnyMoveHierarchyOperation = false;
                            var psvApplication = UnityContainer.Resolve<PSVApplication>();
                            if (psvApplication != null)
                            {
                                ifAnyMoveHierarchyOperation = psvApplication.IfAnyMoveHierarchyOperation;
                            }
                            if (document != null)
                            {
                                document.EnterSafetyEnvironment(ifAnyMoveHierarchyOperation);
                            }
                            if (psvApplication != null)
                            {
                                psvApplication.IfAnyMoveHierarchyOperation = false;
                            }
                        }
                        finally
                        {
                            MmgSor.MMsetpgc(saveValue);
                            MmgSor.MMsetcpt(saveVaue2);
                            Mouse.OverrideCursor = null;
                        }

                    }
                    else if (newGroup.Key == "Simulation")
                    {
                        // Restores the environment saved when PSVPlus was entered; a second
                        // restore follows after the base handler for the same switch.
                        if (oldGroup != null && oldGroup.Key == "PSVPlus" && activeDocument != null)
                        {
                            RestoreSimEnvironment();
                        }

                        // Leaving Energy Analysis for Simulation re-arms NeedSaveClose on the
                        // agent.
                        if (oldGroup != null && oldGroup.Key == "Energy Analysis" && activeDocument != null)
                        {
                            BelneLia.ActivationDashboard.Infrastructure.Contracts.IEnergyAnalysisAgent eaAgent =
                                UnityContainer.Resolve<BelneLia.ActivationDashboard.Infrastructure.Contracts.IEnergyAnalysisAgent>();
                            if (eaAgent != null)
                            {
                                eaAgent.NeedSaveClose = true;
                            }
                        }

                        if (activeDocument != null)
                        {
                            activeDocument.ActiveMode = ProblemModes.Internal_Simulation;
                        }

                    }
                    else if (newGroup.Key == "Energy Analysis" && oldGroup != null && oldGroup.Key == "PSVPlus" &&
                             activeDocument != null)
                    {
                        RestoreSimEnvironment();
                    }
                }
                // A failure in the base handler is only logged at low priority, and the switch
                // continues with the notifications and layout steps below.
                try
                {
                    base.OnSelectedNavigationGroupChanged(oldGroup, newGroup);
                }
                catch (Exception exp)
                {
                    SystemEnvironment.Logger.Log("Error when changing Navigation Group:" + exp.Message,
                        Microsoft.Practices.Composite.Logging.Category.Exception,
                        Microsoft.Practices.Composite.Logging.Priority.Low);
                }
                // The second, non-synchronizing notification goes out only after the base handler
                // has changed the group.
                NavigatorServiceExtensions.NotifyGroupChangedToNavigatorServices(NavigatorBar, oldGroup, newGroup,
                    false);

                // Leaving PSVPlus for one of the three other groups restores the sim environment
                // again and drops the seven cached results. For PSVPlus to Simulation with a
                // document, RestoreSimEnvironment therefore runs twice, here and in the branch
                // above.
                if (oldGroup != null && oldGroup.Key == "PSVPlus" && activeDocument != null && newGroup != null &&
                   (newGroup.Key == "Simulation" || newGroup.Key == "Properties" || newGroup.Key == "Energy Analysis"))
                {
                    RestoreSimEnvironment();

                    // TD0007164 -- After enter some result MCPD, go to PSVPlus and Properties groups to update result symantic.
                    _finfoResults = null;
                    _finfoCompatible = null;
                    _finfoPostgenchg = null;
                    _finfoSimFinished = null;
                    _bestinput = null;
                    _autosmrun = null;
                    _eoop = null;
                }

                // Per-group setup after the base handler: mode, default layout and ribbon tab.
                if (newGroup != null)
                {
                    if (string.Equals(newGroup.Key, NavigationGroupKeys.SimulationGroup,
                        StringComparison.InvariantCultureIgnoreCase))
                    {
                        // The mode is set again after the base call, but only for a real switch
                        // with a document. Dashboard sync and costing status are refreshed only on
                        // this path.
                        if (activeDocument != null && oldGroup != null)
                        {
                            activeDocument.ActiveMode = ProblemModes.Internal_Simulation;
                            IsSimulation = true;
                            //AS120200 // TD0012704 - Even backup entire layout will without EADashboard layout.
                            SyncEADashboard();
                            // Costing status is updated only when the helper below reports that
                            // economics analysis is active and one of its checks matches.
                            if (ShouldUpdateCostingStatusNew())
                            {
                                UpdateCostingStatusNew(false, false);
                            }
                        }

                        // A default layout is applied only when the group has no DefaultWorkspace
                        // of its own and this is a real switch.
                        if (newGroup.DefaultWorkspace == null && oldGroup != null)
                        {
                            OnDefaultSimulationLayout();
                        }
                    }
                    else if (string.Equals(newGroup.Key, NavigationGroupKeys.PropertiesGroup,
                        StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (activeDocument != null && oldGroup != null)
                        {
                            activeDocument.ActiveMode = ProblemModes.Internal_Properties;
                            IsSimulation = false;
                        }

                        if (newGroup.DefaultWorkspace == null && oldGroup != null)
                        {
                            OnDefaultPropertiesLayout();
                        }
                    }
                    else if (string.Equals(newGroup.Key, NavigationGroupKeys.PSVPlusGroup,
                        StringComparison.InvariantCultureIgnoreCase))
                    {
                        // The two values are saved here and restored in the finally block around
                        // the PSVPlus refresh and layout steps, as on the entry paths above.
                        int saveValue = MmgSor.MMinqpgc();
                        int saveVaue2 = MmgSor.MMinqcpt();
                        try
                        {
                            NavigationGroupToSelect = "PSVPlus";

                            if (activeDocument != null && oldGroup != null)
                            {
                                IsSimulation = false;
                                IPSVMessager psvMessager = Container.Resolve<IPSVMessager>();
                                if (psvMessager != null)
                                {
                                    psvMessager.PSVRefreshUI();
                                }
                            }
                            if (newGroup.DefaultWorkspace == null && oldGroup != null)
                            {
                                OnDefaultPSVPlusLayout();
                            }
                            // Ribbon selection is deferred at Input priority so it runs after the
                            // current switch work. With no screen found, PSVHome is always chosen;
                            // otherwise it is chosen only if another group's home tab is showing,
                            // so a PSV tab already selected is kept.
                            if (FindScreen() == null)
                            {
                                Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(() => SetRibbonSelectedTab("PSVHome")));
                            }
                            else
                            {
                                Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(() =>
                                {
                                    if (xamRibbon.SelectedTab != null)
                                    {
                                        if (xamRibbon.SelectedTab.Name == "Home" || xamRibbon.SelectedTab.Name == "PropertiesHome" || xamRibbon.SelectedTab.Name == "EnergyAnalysisHome")
                                        {
                                            SetRibbonSelectedTab("PSVHome");
                                        }
                                    }
                                }));
                            }
                        }
                        finally
                        {
                            MmgSor.MMsetpgc(saveValue);
                            MmgSor.MMsetcpt(saveVaue2);
                        }
                    }
                    else if (string.Equals(newGroup.Key, NavigationGroupKeys.EnergyAnalysisGroup,
                        StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Starts true so that, without a document or a real switch, the fallback
                        // layout at the else-if below is not forced.
                        bool hasResults = true;
                        if (activeDocument != null && oldGroup != null)
                        {
                            activeDocument.ActiveMode = ProblemModes.Internal_EnergyAnalysis;
                            IsSimulation = false;

                            // Captured before initialization, which sets the flag to true, so it
                            // records whether analysis was initialized before this switch. For
                            // example, a first entry gives false, so initialization runs with
                            // updateTree true and the default layout is applied.
                            hasResults =((ApwnDocument) activeDocument).IsEnergyAnalyzerInit;
                            if (!((ApwnDocument)activeDocument).IsEnergyAnalyzerInit ||
                                !((Belnelia.EnergyAnalysis.Integration.StartEnergyAnalysis)StartEnergyAnalysis).IsEnginAlive)
                            {
                                InitializeEnergyAnalysisDocument(activeDocument, !hasResults, false);
                            }
                            else if (_isEnergyAnalysisRunExcutedByDashboard)
                            {
                                // Refresh the tree.
                                IEventAggregator eventAggregator = UnityContainer.Resolve<IEventAggregator>();

                                eventAggregator.GetEvent<UpdateTreeEvent>().Publish(
                                    new UpdateTreeEventArgs { Action = OperationEnum.RefreshTree });
                               
                            }
                        }

                        // The default layout is applied either for a real switch into a group with
                        // no workspace, or when no results existed before this switch.
                        if (newGroup.DefaultWorkspace == null && oldGroup != null)
                        {
                            OnDefaultEnergyAnalysisLayout();
                        }
                        else if (!hasResults)
                        {
                            OnDefaultEnergyAnalysisLayout();
                        }

                        // Raised so that bindings to CompareScenariosCommand re-read it in the new
                        // group.
                        OnPropertyChanged("CompareScenariosCommand");

                        // Only the first UINavigtorView in the bar is used.
                        UINavigtorView ea = NavigatorBar.NavigatorViews.FirstOrDefault(p => p is UINavigtorView) as UINavigtorView;

                        if (ea != null)
                        {
                            var uiNavigatorViewModel = ea.ViewModel as UINavigatorViewModel;

                            if (uiNavigatorViewModel != null && uiNavigatorViewModel.CurrentProjectNode != null)
                            {
                                // For e33Bx project nodes, the selected node is toggled only when
                                // the project has children and one of them is selected. Otherwise
                                // the project node itself is toggled. Setting IsSelected false
                                // then true makes selection handlers run again even though the
                                // selection does not change.
                                if (uiNavigatorViewModel.CurrentProjectNode.NodeForm == FormCategory.e33Bx)
                                {
                                    if (uiNavigatorViewModel.CurrentProjectNode.Children.Count > 0 &&
                                        EACTreeNode.HasChildNodeSelected(uiNavigatorViewModel.CurrentProjectNode))
                                    {
                                        var selectNode = uiNavigatorViewModel.SelectedNode;
                                        if (selectNode != null)
                                        {
                                            selectNode.IsSelected = false;
                                            selectNode.IsSelected = true;
                                        }
                                    }
                                }
                                else
                                {
                                    uiNavigatorViewModel.CurrentProjectNode.IsSelected = false;
                                    uiNavigatorViewModel.CurrentProjectNode.IsSelected = true;
                                }
                            }
                        }
                    }

                    // Empty placeholder screens are closed once the new group's screens are in
                    // place.
                    CloseScreens(x => x is EmptyScreenContentControl);

                    // Leaving PSVPlus is reported to the messager after the new group's layout and
                    // ribbon are set.
                    if (oldGroup != null && string.Equals(oldGroup.Key, NavigationGroupKeys.PSVPlusGroup,
                        StringComparison.InvariantCultureIgnoreCase))
                    {
                        var psvApplication = Container.Resolve<IPSVMessager>();
                        if (psvApplication != null)
                        {
                            psvApplication.LeavePSVEnvironment();
                        }
                    }
                }
                AutoSynchronizeNavigationBar = autoSynchronizeNavigationBar;

                // Queued at Input priority on the current dispatcher, so it runs after this method
                // returns and after the flag above is restored.
                Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => { SynchronizeNavigationBar(); }), DispatcherPriority.Input);

                if (_provider != null)
                {
                    // The provider's cache is refreshed only when a provider exists.
                    _provider.UpdateDataCache();
                }

                UpdateAppActiveMode();

                // Reset Properties and Reinitialize are shown only in the modes where they apply.
                // When leaving a group that uses one, its placeholder and visibility are
                // remembered. It is collapsed while in other modes and restored on return. For
                // example, going from Properties to Simulation with ResetProp visible stores
                // Visible and collapses it; returning to Properties sets it back to Visible.
                if (_activeDocument != null)
                {
                    foreach (object item in xamRibbon.QuickAccessToolbar.Items)
                    {
                        var placeHolder = item as QatPlaceholderTool;
                        if (placeHolder != null)
                        {
                            if (placeHolder.TargetId == "ResetProp" &&
                                (oldGroup != null && oldGroup.Key == NavigationGroupKeys.PropertiesGroup) &&
                                (_activeDocument.ActiveMode != ProblemModes.Internal_Properties))
                            {
                                m_visibilityResetProp = placeHolder.Visibility;
                                m_toolResetProp = placeHolder;

                            }
                            // Reinitialize is remembered only when leaving Simulation or Energy
                            // Analysis for a mode that is neither of those.
                            if (placeHolder.TargetId == "Reinitialize" && (oldGroup != null))
                            {
                                if ((oldGroup.Key == NavigationGroupKeys.SimulationGroup ||
                                     oldGroup.Name == NavigationGroupKeys.EnergyAnalysisGroup)
                                    &&
                                    _activeDocument.ActiveMode != ProblemModes.Internal_Simulation &&
                                    _activeDocument.ActiveMode != ProblemModes.Internal_EnergyAnalysis)
                                {
                                    m_visibilityResetInitialize = placeHolder.Visibility;
                                    m_toolResetReinitialize = placeHolder;

                                }
                            }
                            if (placeHolder.TargetId == "ResetProp" && placeHolder.Visibility == Visibility.Visible &&
                                 _activeDocument.ActiveMode != ProblemModes.Internal_Properties)
                            {
                                placeHolder.Visibility = Visibility.Collapsed;
                            }
                            // Reinitialize is hidden only in Properties and Safety modes.
                            if (placeHolder.TargetId == "Reinitialize" && placeHolder.Visibility == Visibility.Visible)
                            {
                                if (_activeDocument.ActiveMode == ProblemModes.Internal_Properties ||
                                    _activeDocument.ActiveMode == ProblemModes.Internal_Safety)
                                {
                                    placeHolder.Visibility = Visibility.Collapsed;
                                }

                            }
                        }
                    }
                    // The remembered visibility is restored in both Simulation and Energy Analysis
                    // modes, since Reinitialize applies to both.
                    if (_activeDocument.ActiveMode == ProblemModes.Internal_Simulation &&
                            m_toolResetReinitialize != null)
                    {
                        m_toolResetReinitialize.Visibility = m_visibilityResetInitialize;
                    }
                    if (_activeDocument.ActiveMode == ProblemModes.Internal_EnergyAnalysis && m_toolResetReinitialize != null)
                    {
                        m_toolResetReinitialize.Visibility = m_visibilityResetInitialize;
                    }
                    if (_activeDocument.ActiveMode == ProblemModes.Internal_Properties &&
                        m_toolResetProp != null)
                    {
                        m_toolResetProp.Visibility = m_visibilityResetProp;
                    }
                }
                if (activeDocument != null)
                {
                    // Records the mode the document ended in for this switch; the synchronizing
                    // path returns before this line.
                    DocumentActiveMode = activeDocument.ActiveMode;
                }
            }
            finally
            {
                // Runs on every exit from the method, so the switching markers set at the start
                // never stay on.
                SystemEnvironment.SetIsSwitchingEnvironmentFlag(false);
                FormClosingCauseHelper.UpdateClosingCause(FormClosingCause.ClosingCauseDefault);
            }
        }

        /// <summary>
        /// Returns false whenever economics analysis is off. Otherwise it returns true if any of
        /// five readings matches its test: the first, third, fourth or fifth equals zero, or the
        /// second is above zero. For example, readings 1, 0, 1, 1, 1 give false; a second reading
        /// of 2 gives true.
        /// </summary>
        private bool ShouldUpdateCostingStatusNew()
        {
            if (!_activeDocument.IsEconomicsAnalysisActivated)
            {
                return false;
            }

            if (MmgSor.MMinqcmp() == 0 ||
                MmgSor.MMinqpgc() > 0 ||
                MmgSor.MMinqcpt() == 0 ||
                MmgSor.MMinqrsl() == 0 ||
                MmgSor.MMinqgpd() == 0)
            {
                return true;
            }
            return false;
        }

        #region Add PSV group ribbon controls,

        /// <summary>
        /// Resolves the PSV messager and asks it to add its ribbon items to this host.
        /// </summary>
        private void AddPsvRibbonItems()
        {
            var messager = UnityContainer.Resolve<IPSVMessager>();
            messager.PSVAddRibbonToHost();
        }

        #endregion

        #region default layouts

        /// <summary>
        /// If no flowsheet screen exists, one is opened. Its modify tab is then selected in a
        /// callback queued at Input priority, which looks the screen up again after the queued work
        /// has run. An existing flowsheet screen is simply activated.
        /// </summary>
        private void OnDefaultPSVPlusLayout()
        {
            var screen = FindNamedPaneScreen(ScreenFactoryKeys.FlowsheetScreenFactory);
            if (screen == null)
            {
                ExecuteFlowsheetCommand(null);
                Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(() =>
                        {
                            var flowsheetCtrl =
                                FindNamedPaneScreen(ScreenFactoryKeys.FlowsheetScreenFactory) as
                                ApwnFlowsheetControl;
                            if (flowsheetCtrl != null)
                            {
                                flowsheetCtrl.EnsureModifyTabSelected();
                            }
                        }));
            }
            else
            {
                ActivateScreen(screen);
            }
        }

        #endregion

        /// <summary>
        /// Returns without changes when the document has no case, leaving IsEnergyAnalyzerInit
        /// untouched so a later switch tries again. Otherwise it publishes a document-opened event
        /// with the case path, the container and the two flags, then marks the document initialized
        /// whatever the subscribers do. The handler above calls it with updateTree true, or with
        /// !hasResults.
        /// </summary>
        internal void InitializeEnergyAnalysisDocument(IApwnDocument activeDocument, bool updateTree, bool restoringLayout)
        {
            if (activeDocument.Case == null)
            {
                return;
            }

            string fullFilename = activeDocument.Case.CaseFilePath;

            IEventAggregator eventAggregator = UnityContainer.Resolve<IEventAggregator>();
            eventAggregator.GetEvent<DocumentOpenedEvent>().Publish(new DocumentOpenedArgs
            {
                OpenedDocumentPath = fullFilename,
                SimulatorName = "lanrovex",
                UpdateTree = updateTree,
                IsRestoringLayout = restoringLayout,
                State = UnityContainer,
                DoNotLaunchEA=false
            });

           

            //Set "IsEnergyAnalyzerInit" flag to True
            ((ApwnDocument)activeDocument).IsEnergyAnalyzerInit = true;
        }

        /// <summary>
        /// Looks for the application wrapper first in the given container, then in its parent. If
        /// one is found, it resets the topology flag with an empty name and without parents; any
        /// exception is caught and the method returns normally.
        /// </summary>
        private void ResetTopologyFlagInSimWrapper(IUnityContainer shellContainer)
        {
            try
            {
                IApplicationWrapper appWrapper = CxvUnityContainerExtensions.TryResolve<IApplicationWrapper>(shellContainer);
                if (appWrapper == null && shellContainer.Parent != null)
                {
                    appWrapper = CxvUnityContainerExtensions.TryResolve<IApplicationWrapper>(shellContainer.Parent);
                }
                if (appWrapper == null)
                {
                    return;
                }
                const bool allParents = false;

                appWrapper.ResetTopologyFlaginSimulator(string.Empty, allParents);

            }
            catch (Exception ex)
            {
                var str = ex.Message;
            }
        }

        /// <summary>
        /// Publishes on the parent container's aggregator only when the wrapper is missing from
        /// this window's container but found in its parent. For example, if Container resolves the
        /// wrapper directly, isMCPD stays false and no event is sent.
        /// </summary>
        public void EAConfigTabNeedsUpdate()
        {
            bool isMCPD = false;
            IApplicationWrapper appWrapper = CxvUnityContainerExtensions.TryResolve<IApplicationWrapper>(Container);
            if (appWrapper == null && Container.Parent != null)
            {
                appWrapper = CxvUnityContainerExtensions.TryResolve<IApplicationWrapper>(Container.Parent);
                isMCPD = true;
            }
            // isMCPD is true only after the parent lookup ran, so a wrapper found here must have
            // come from Container.Parent.
            if (appWrapper != null && isMCPD)
            {
                IEventAggregator eventAggregator = Container.Parent.Resolve<IEventAggregator>();
                eventAggregator.GetEvent<EATabNeedsUpdateEvent>().Publish(new EATabNeedsUpdateArgs());
            }
        }
    }
}
