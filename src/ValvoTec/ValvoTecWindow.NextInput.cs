/*
 * Moves the user to the next place that still needs input. It first publishes a store-value event
 * and lets a loaded form content host try to advance within itself. Only if that fails does it ask
 * the case's "Next Incomplete" custom action for a target. It starts from the flowsheet, or from
 * the enclosing container of the selected navigator node, and climbs parent paths on COM errors.
 * Special answers run the flowsheet command, switch problem mode, start a run or cancel; any other
 * answer is resolved to a browser node and navigated to. When NextStatus allows it, the navigator
 * fallback then resets its filter, calls OnNext if no target was found, and queues
 * OnNavNextSucceeded.
 */
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Reflection;
using LanroVex.Modules.ApwnSimulation;
using Microsoft.Practices.Unity;
using UnmanagedWrapper = BelneLia.LanroVex.UnmanagedWrapper;

namespace ValvoTec
{
    public partial class ValvoTecWindow : BelneLia.Visualisation.CommonShell.CommonShellWindow, BelneLia.LanroVex.Infrastructure.IDialogManager
    {
        #region NextInputFn
        public void NextInputFn()
        {
            // Read once up front; when it is set, both flowsheet-command branches below skip
            // executing the command and its dialogs and simply return.
            bool calcOnlyMode = UnmanagedWrapper.MmgSor.MMGetSuppressM() == 1;
            int execStatus;
            // -1 means no target has been found yet; it later holds the host's NextHit result or 1
            // after a successful navigation, and any value other than -1 stops the navigator's own
            // OnNext at the end.
            var cpNext = -1;
            // The whole search is skipped only when the control panel view is active and the run
            // status equals this specific code; control then falls straight through to NextStatus
            // with cpNext still -1.
            if (ActiveDocumentScreen as LanroVex.Modules.ApwnSimulation.ControlPanelView == null || UnmanagedWrapper.MmgSor.HAQueryRunStatusM() != 16842768)
            {
                BelneLia.LanroVex.MMControls.CompositeEvents.StoreValueEventArgs args = new BelneLia.LanroVex.MMControls.CompositeEvents.StoreValueEventArgs();
                // A fresh StoreValueEventArgs is published so that subscribers can commit pending
                // edits before the search reads document state.
                UnityContainer.Resolve<Microsoft.Practices.Composite.Events.IEventAggregator>().GetEvent<BelneLia.LanroVex.MMControls.CompositeEvents.StoreValueEvent>().Publish(args);

                var fch = ActiveDocumentScreen as BelneLia.LanroVex.Modules.ApwnApplication.ApwnFormContentHost;
                if (fch != null && fch.IsLoaded)
                {
                    // A result other than -1 means the form moved to its own next field, so the
                    // method returns at once without calling NextStatus or touching the navigator.
                    cpNext = fch.NextHit(true);
                }
                if (cpNext != -1)
                {
                    return;
                }

                var doc = (Application as BelneLia.LanroVex.Modules.ApwnApplication.ApwnApplication).ActiveDocument as BelneLia.LanroVex.Modules.ApwnApplication.ApwnDocument;
               
                // When there is no ApwnDocument the whole search is skipped, leaving cpNext at -1
                // for the navigator fallback below.
                if (doc != null)
                {
                    var navigatorBar = NavigatorBar.SelectedGroup;
                    
                    // This flowsheet shortcut applies only when the flowsheet navigator group is
                    // selected, no form host is active and the active screen is the flowsheet
                    // control.
                    if (navigatorBar.GetType().Equals(typeof(LanroVex.Modules.ApwnBrowser.ApwnFlowsheetNavigatorView))
                        && fch == null && ActiveDocumentScreen as BelneLia.LanroVex.Modules.ApwnFlowsheet.ApwnFlowsheetControl != null)
                    {
                        object result = doc.Case.InvokeAction(
                            "Top.appModelV8.Custom Actions",
                            "Next Incomplete",
                            new object[] { "Top.appModelV8.Flowsheet" });
                        // Only an answer under the flowsheet root is handled here; any other
                        // answer falls through to the node-based search that follows.
                        if (result != null && (result as string).StartsWith("\\Flowsheet\\"))
                        {
                            if (!calcOnlyMode)
                            {
                                ExecuteFlowsheetCommand3(null);
                                execStatus = UnmanagedWrapper.MmgSor.HAQueryRunStatusM();
                                // The definition message box appears for either of these two
                                // status codes after the flowsheet command; any other status opens
                                // the incomplete-flowsheet dialog instead.
                                if (execStatus == 10240 || execStatus == 74752)
                                {
                                    var caption = BelneLia.LanroVex.Localization.ApwnResources.FlDefn;
                                    var message = BelneLia.LanroVex.Localization.ApwnResources.IDS_NEXT_FLOWSHEET_DEFINITION;
                                    var idx = BelneLia.LanroVex.Infrastructure.MMMessageBox.Show(this, message, caption, BelneLia.LanroVex.Infrastructure.MMMessageBoxButton.OK, BelneLia.LanroVex.Infrastructure.MMMessageBoxImage.None);
                                }
                                else
                                {
									UnmanagedWrapper.MmgSor.MMHappDialog("Flowsheet Incomplete");
                                }
                            }
                            return;
                        }
                    }
                    var viewModel = GetNavigatorViewModel();
                    if (viewModel != null)
                    {
                        BelneLia.Visualisation.CommonShell.TreeNavigatorView peTreeNodeGroup = null;
                        var dataProvider = UnityContainer.Resolve<BelneLia.AspenCxs.CxsViewModel.CxsDataProvider>();
                        var node = viewModel.FindSelectedNode(null);
                        // If the selected node's metadata names a default form, the search starts
                        // from the node at that combined path whenever the view model can find it.
                        if (node != null && node.NodeMetadata != null && !string.IsNullOrEmpty(node.NodeMetadata.DefaultFormRelativePath))
                        {
                            var formPath = BelneLia.AspenCxs.CxsPath.CombinePaths(node.DataPathResolved, node.NodeMetadata.DefaultFormRelativePath);
                            var formNode = viewModel.FindNodeByResolvedDataPath(formPath);
                            if (formNode != null)
                            {
                                node = formNode;
                            }
                        }
                        var selectedNode = node;
                        // Climbs parents until a node whose "is_container" value converts to true;
                        // if there is none, the loop ends on a null node or on a node without a
                        // data path.
                        for (; node != null && node.DataPath != null; node = node.Parent)
                        {
                            if (BelneLia.AspenCxs.CxsConverter.ValueToBoolean((object)dataProvider.BatchGet(node.DataPath, "is_container", (string)null)) == true)
                            {
                                break;
                            }
                        }
                        // With no container found, the search falls back to the selected node, or
                        // to its default-form node when one was substituted.
                        if (node == null || node.DataPath == null)
                        {
                            node = selectedNode;
                        }
                        // With nothing selected at all, the first child of the properties or
                        // flowsheet navigator root is used, depending on which group is showing;
                        // for any other group, node stays null and this search is skipped.
                        if (node == null)
                        {
                            var selectedGroup = NavigatorBar.SelectedGroup;
                            if (selectedGroup != null)
                            {
                                if (NavigatorBar.SelectedGroup.GetType().Equals(typeof(LanroVex.Modules.ApwnBrowser.ApwnPropertiesNavigatorView)))
                                {
                                    node = (selectedGroup as LanroVex.Modules.ApwnBrowser.ApwnPropertiesNavigatorView).ViewModel.Children[0] as LanroVex.Modules.ApwnBrowser.ApwnBrowserNode;
                                }
                                else if (NavigatorBar.SelectedGroup.GetType().Equals(typeof(LanroVex.Modules.ApwnBrowser.ApwnFlowsheetNavigatorView)))
                                {
                                    node = (selectedGroup as LanroVex.Modules.ApwnBrowser.ApwnFlowsheetNavigatorView).ViewModel.Children[0] as LanroVex.Modules.ApwnBrowser.ApwnBrowserNode;
                                }
                            }
                        }
                        var desktopIndex = -1;
                        var isTopLevel = false;
                        if (node != null && node.DataPath != null)
                        {
                            string targetValue = null;
                            var dataPath = node.DataPath;
                            // Each COMException replaces dataPath with its parent path and
                            // retries. A null answer breaks out at once, and the loop also stops
                            // when the path becomes empty.
                            while (targetValue == null && !string.IsNullOrEmpty(dataPath))
                            {
                                try
                                {
                                    targetValue = doc.Case.InvokeAction(
                                                "Top.appModelV8.Custom Actions",
                                                "Next Incomplete",
                                                new object[] {dataPath }) as
                                            string;
                                    if (targetValue == null)
                                    {
                                        break;
                                    }
                                }
                                catch (System.Runtime.InteropServices.COMException)
                                {
                                    dataPath = BelneLia.AspenCxs.CxsPath.ParentPath(dataPath);
                                }
                            }
                            // An empty result falls back to one query at the model root; a
                            // COMException from this call is not caught here.
                            if (string.IsNullOrEmpty(targetValue))
                            {
                                targetValue = doc.Case.InvokeAction(
                                                "Top.appModelV8.Custom Actions",
                                                "Next Incomplete",
                                                new object[] { "Top.appModelV8" }) as
                                            string;
                            }

                            if (!string.IsNullOrEmpty(targetValue))
                            {
                                // Handled like the flowsheet shortcut above, except that only
                                // status 10240 shows the definition message box, and the fallback
                                // dialog uses the localized incomplete title.
                                if (targetValue.Equals("\\Flowsheet\\Section\\GLOBAL"))
                                {
                                    if (!calcOnlyMode)
                                    {
                                        ExecuteFlowsheetCommand3(null);
                                        if (UnmanagedWrapper.MmgSor.HAQueryRunStatusM() == 10240)
                                        {
                                            var caption = BelneLia.LanroVex.Localization.ApwnResources.FlDefn;
                                            var message = BelneLia.LanroVex.Localization.ApwnResources.IDS_NEXT_FLOWSHEET_DEFINITION;
                                            BelneLia.LanroVex.Infrastructure.MMMessageBox.Show(this, message, caption, BelneLia.LanroVex.Infrastructure.MMMessageBoxButton.OK, BelneLia.LanroVex.Infrastructure.MMMessageBoxImage.None);
                                        }
                                        else
                                        {
                                            UnmanagedWrapper.MmgSor.MMHappDialog(BelneLia.LanroVex.Localization.WpfMMDialogResources.ShowFileDlgTitleIncomplete);
                                        }
                                    }
                                    return;
                                }
                                else if (targetValue.Equals("CANCEL"))
                                {
                                    // Returns without calling NextStatus, so the navigator is left
                                    // as it is.
                                    return;
                                }
                                else if (targetValue.Equals("GOTOSIM"))
                                {
                                    if (doc != null && doc.ActiveMode == BelneLia.LanroVex.Infrastructure.ProblemModes.Default)
                                    {
                                        // In Default mode with estimation or regression active,
                                        // the method only turns on analysis mode and returns;
                                        // otherwise it selects the flowsheet navigator view, if
                                        // one is found, and switches to Run mode.
                                        if (doc.IsEstimationMode || doc.IsRegressionMode)
                                        {
                                            doc.ActiveMode = BelneLia.LanroVex.Infrastructure.ProblemModes.Default;
                                            doc.IsAnalysisMode = true;
                                            return;
                                        }
                                    }
                                    desktopIndex = GetFlowsheetView();
                                    if (desktopIndex != -1)
                                    {
                                         NavigatorBar.NavigatorViews[desktopIndex].IsSelected = true;
                                    }
                                    if (doc != null)
                                        doc.ActiveMode = BelneLia.LanroVex.Infrastructure.ProblemModes.Run;
                                    return;
                                }
                                else if (targetValue.Equals("RUN"))
                                {
                                    // The flag is saved and forced true only when CanRun succeeds,
                                    // then restored after the run, so the change affects only this
                                    // command and run.
                                    var restoreDisableItOnly = disableITOnly;

                                    if (CanRun())
                                    {
                                        disableITOnly = true;
                                    }

                                    ExecuteShowControlPanelCommand(null);
                                    OnRunRun();
                                    disableITOnly = restoreDisableItOnly;

                                    return;
                                }
                                peTreeNodeGroup = null;
                                // Any other answer is treated as a path and resolved to a browser
                                // node, its navigator group, a desktop index and a top-level flag.
                                node = GetBrowserNodeFromPath(targetValue, out peTreeNodeGroup, out desktopIndex, out isTopLevel);
                                if (node != null)
                                {
                                    // This runs only when the target lives in a navigator group
                                    // other than the selected one: top-level property-set or
                                    // analysis paths get index 1, and a non-top-level target needs
                                    // the user's OK, with Cancel ending the method.
                                    if (!NavigatorBar.SelectedGroup.Equals(peTreeNodeGroup))
                                    {
                                        if (isTopLevel)
                                        {
                                            // For example, a top-level target whose path starts
                                            // with "Top.appModelV8.Properties.Analysis" gets
                                            // desktopIndex 1, so the simulation group below is
                                            // chosen.
                                            if (node.DataPath.StartsWith(PropertySetPath)
                                                || node.DataPath.StartsWith("Top.appModelV8.Properties.Analysis"))
                                            {
                                                desktopIndex = 1;
                                            }
                                        }
                                        else if (BelneLia.LanroVex.Infrastructure.MMMessageBox.Show(this,
                                            BelneLia.LanroVex.Localization.ApwnResources.SimIncomplete,
                                            BelneLia.LanroVex.Localization.ApwnResources.LanroVex,
                                            BelneLia.LanroVex.Infrastructure.MMMessageBoxButton.OKCancel) != BelneLia.LanroVex.Infrastructure.MMMessageBoxResult.OK)
                                        {
                                            return;
                                        }
                                    }
                                    // Index 0 opens the node in the Properties group; every other
                                    // index, including 1 and -1, opens it in the Simulation group.
                                    if (desktopIndex == 0)
                                    {
                                        NavigateTo(BelneLia.LanroVex.Infrastructure.NavigationGroupKeys.PropertiesGroup, node.KeyReadOnly);
                                    }
                                    else
                                    {
                                        NavigateTo(BelneLia.LanroVex.Infrastructure.NavigationGroupKeys.SimulationGroup, node.KeyReadOnly);
                                    }
                                    // Records that a target was opened, so the navigator's own
                                    // OnNext is skipped below.
                                    cpNext = 1; // foundone
                                }
                            }
                        }
                    }
                }
            }
            // A false result ends the method before the navigator fallback and the deferred UI
            // fixup.
            if (!NextStatus(cpNext))
            {
                return;
            }
            var vm = GetNavigatorViewModel();
            if (vm != null)
            {
                // A "Results Only" filter is switched to "All Items" before any navigator step or
                // fixup runs.
                if (vm.SelectedFilter.Equals("Results Only"))
                {
                    vm.SelectedFilter = "All Items";
                }

                if (cpNext == -1)
                {
                    // OnNext runs only when neither the form host nor the "Next Incomplete" search
                    // produced a target.
                    vm.OnNext();
                }

                // Deferred: do the post-Next UI fixup after the navigator has finished selecting the new node
                Dispatcher.BeginInvoke((Action)(OnNavNextSucceeded), System.Windows.Threading.DispatcherPriority.Loaded);
            }
        }
        #endregion
    }
}
