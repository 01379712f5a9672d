/*
 * Extends the main shell window with dashboard, navigator context-menu, ribbon-command,
 * find-object, reorder-dialog and multicase-project behaviour. The dashboard panel is resolved
 * from the Unity container once and cached in _cachedDashboardPanel. It is bound to this window's
 * IsDashboardTurnedOff and IsDashboardApplicable properties and shown or hidden through
 * ContentHost.ActivationContent. Ribbon commands are created lazily and read the active
 * ApwnDocument or the flowsheet selection each time they run. The stream summary menu rebuilds its
 * items on every opening from the presenter's groups, filtered by GetStreamReportContext. A new
 * multicase project first settles unsaved changes, then runs on a separate thread while a timer
 * cycles the multicase image.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Commands;
using Microsoft.Practices.Composite.Presentation.Events;
using Microsoft.Practices.Unity;

using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.Modules.ApwnBrowser;
using BelneLia.LanroVex.Modules.ApwnFlowsheet;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.LanroVex.WpfFindComponent;
using BelneLia.LanroVex.WpfSimdll;
using BelneLia.Visualisation.CommonShell;
using BelneLia.Visualisation.CommonShell.Infrastructure;

namespace ValvoTec
{
    /// <summary>
    /// Interaction logic for ValvoTecWindow.xaml
    /// </summary>
    public partial class ValvoTecWindow : CommonShellWindow, IDialogManager
    {
        #region IsTurnedOffProperty

        /// <summary>
        /// Read/write wrapper over IsDashboardTurnedOffProperty. The dashboard panel's IsTurnedOff
        /// is bound to it two-way, so a change made on either side reaches the other.
        /// </summary>
        public bool IsDashboardTurnedOff
        {
            get { return (bool)this.GetValue(IsDashboardTurnedOffProperty); }
            set { this.SetValue(IsDashboardTurnedOffProperty, value); }
        }

        #endregion

        #region IsApplicableProperty

        /// <summary>
        /// Read-only to outside code: the setter writes through IsDashboardApplicablePropertyKey,
        /// and UpdateDashboardApplicable is the only writer here. The panel reads it through a
        /// one-way binding.
        /// </summary>
        public bool IsDashboardApplicable
        {
            get { return (bool)this.GetValue(IsDashboardApplicableProperty); }
            private set { this.SetValue(IsDashboardApplicablePropertyKey, value); }
        }

        #endregion

        /// <summary>
        /// Adds collapse commands to a navigator node's context menu. A separator is added first
        /// only when the menu already has items, so an empty menu never starts with a separator.
        /// </summary>
        private void AppendGenericNavigationContextMenuItems(BelneLia.Visualisation.CommonShell.SimpleNavigatorTreeNode node, ContextMenu menu)
        {
            if (menu.Items.Count > 0)
            {
                menu.Items.Add(new Separator());
            }
            // "Collapse" is offered only for nodes with children. It is enabled only while the
            // node is expanded, so it never collapses a node that is already closed.
            if (node.Children.Count > 0)
            {
                menu.Items.Add(CreateNavigationMenuItem(BelneLia.LanroVex.Localization.ApwnResources.NavigatorPane_ContextMeu_Collapse, node.IsExpanded, node, (x) =>
                {
                    x.IsExpanded = false;
                }));
            }

            // "Collapse All" is always enabled. It clears IsExpanded only on the direct children
            // of the root owner; deeper levels keep their own flag.
            menu.Items.Add(CreateNavigationMenuItem(BelneLia.LanroVex.Localization.ApwnResources.NavigatorPane_ContextMeu_CollapseAll, true, node, (x) =>
            {
                var owner = x.RootOwner;
                // With no RootOwner, an ApwnBrowserNode is walked upward to its topmost ancestor,
                // the parent whose own Parent is null. A browser node that has no parent at all
                // leaves owner null, and the click does nothing.
                if (owner == null)
                {
                    var browserNode = x as LanroVex.Modules.ApwnBrowser.ApwnBrowserNode;
                    if (browserNode != null)
                    {
                        LanroVex.Modules.ApwnBrowser.ApwnBrowserNode parent = browserNode.Parent;
                        while (parent != null && parent.Parent != null)
                        {
                            parent = parent.Parent;
                        }
                        owner = parent;
                    }
                }
                if (owner != null)
                {
                    foreach (var child in owner.Children)
                    {
                        child.IsExpanded = false;
                    }
                }
            }));
        }

        /// <summary>
        /// Builds a menu item that carries its target node in CommandParameter and its action in
        /// Tag. The shared click delegate reads both back from the sender, so the action always
        /// receives the node it was built for.
        /// </summary>
        private MenuItem CreateNavigationMenuItem(string header, bool enabled, BelneLia.Visualisation.CommonShell.SimpleNavigatorTreeNode node, Action<BelneLia.Visualisation.CommonShell.SimpleNavigatorTreeNode> menuItemHandler)
        {
            var menuItem = new MenuItem()
            {
                Header = header,
                IsEnabled = enabled,
                CommandParameter = node,
                Tag = menuItemHandler
            };

            menuItem.Click += delegate(object sender, RoutedEventArgs parameter)
            {
                MenuItem item = sender as MenuItem;
                Action<BelneLia.Visualisation.CommonShell.SimpleNavigatorTreeNode> handler = item.Tag as Action<BelneLia.Visualisation.CommonShell.SimpleNavigatorTreeNode>;
                // If Tag holds no action of the expected type, the click is ignored.
                if (handler != null)
                {
                    handler(item.CommandParameter as BelneLia.Visualisation.CommonShell.SimpleNavigatorTreeNode);
                }
            };

            return menuItem;
        }

        /// <summary>
        /// Runs the find-object dialog for the requested navigator path. A null or empty path does
        /// nothing.
        /// </summary>
        private void OnContextMenuFindObjectEvent(ContextMenuFindObjectEventArgs args)
        {
            if (string.IsNullOrEmpty(args.TargetNodePath))
            {
                return;
            }
            ApwnApplication app = this.Application as ApwnApplication;
            ApwnDocument document = app.ActiveDocument as ApwnDocument;
            // Find-object is allowed only in simulation or property mode; any other active mode
            // returns silently.
            if (document.ActiveMode != ProblemModes.SimulationMode && document.ActiveMode != ProblemModes.PropertyMode)
            {
                return;
            }
            try
            {
                RunFindObjectDialog(args.TargetNodePath);
            }
            catch (Exception ex)
            {
                // Any exception from the dialog is shown to the user as a message box instead of
                // propagating out of the event handler.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Sets CanExecute to false outside simulation and property mode. In those two modes the
        /// value is left as the publisher set it.
        /// </summary>
        private void OnContextMenuFindObjectCanExecuteEvent(ContextMenuFindObjectCanExecuteEventArgs args)
        {
            ApwnApplication app = this.Application as ApwnApplication;
            ApwnDocument document = app.ActiveDocument as ApwnDocument;
            if (document.ActiveMode != ProblemModes.SimulationMode && document.ActiveMode != ProblemModes.PropertyMode)
            {
                args.CanExecute = false;
                return;
            }
        }

        #region DashboardPanel

        /// <summary>
        /// Fires when IsDashboardTurnedOff changes. Only a change to false acts: the cached panel
        /// is put back if the content host is empty. Turning it on here does not clear the host.
        /// </summary>
        private static void OnIsDashboardTurnedOffPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(bool)e.NewValue)
            {
                ValvoTecWindow app = d as ValvoTecWindow;
                if (app.ContentHost.ActivationContent == null)
                {
                    // ReShow the DashboardPanel
                    app.ContentHost.ActivationContent = app._cachedDashboardPanel;
                }
            }
        }

        /// <summary>
        /// Creates and caches the dashboard panel. This is skipped entirely in the Aspen Properties
        /// environment.
        /// </summary>
        private void InitializeDashboard()
        {
            if (SystemEnvironment.IsAspenProperties)
            {
                return;
            }
            // This is set before the panel is cached. If it changes to false now, the changed
            // callback may run while _cachedDashboardPanel is still unset; the assignment at the
            // end of this method then places the panel anyway.
            this.IsDashboardTurnedOff = (SystemEnvironment.ApplicationSettings.InitialDashboardState == FileOptionDashboardState.TurnedOff);

            var dashboardPanel = UnityContainer.Resolve<BelneLia.ActivationDashboard.Infrastructure.DashboardPanel>();
            dashboardPanel.SetBinding(
                BelneLia.ActivationDashboard.Infrastructure.DashboardPanel.IsTurnedOffProperty,
                new Binding(IsDashboardTurnedOffProperty.Name) { Source = this, Mode = BindingMode.TwoWay }
            );
            // Binds by the literal property name, so renaming IsDashboardApplicable would silently
            // break this binding.
            dashboardPanel.SetBinding(
                BelneLia.ActivationDashboard.Infrastructure.DashboardPanel.IsApplicableProperty,
                new Binding("IsDashboardApplicable") { Source = this, Mode = BindingMode.OneWay }
            );
            // Only the Collapsed setting starts the panel folded. TurnedOff and Expanded both
            // start it expanded.
            dashboardPanel.IsExpanded = (SystemEnvironment.ApplicationSettings.InitialDashboardState != FileOptionDashboardState.Collapsed);
            // Caches the panel and shows it in one step, whatever the turned-off state is.
            this.ContentHost.ActivationContent = this._cachedDashboardPanel = dashboardPanel;
        }

        /// <summary>
        /// Check whether the DashboardPanel should setup/visible.
        /// </summary>
        private bool CheckDashboardApplicable()
        {
            // Applicable only with a resolved document, outside Aspen Properties, and when the
            // navigator's selected group key equals SimulationGroup exactly (invariant culture,
            // case-sensitive). Otherwise it returns false.
            if (this.ResolvedApwnDocument != null && !SystemEnvironment.IsAspenProperties)
            {
                var ribbonMenu = this.NavigatorBar.SelectedGroup;
                if (ribbonMenu != null)
                {
                    return string.Equals(ribbonMenu.Key, NavigationGroupKeys.SimulationGroup, StringComparison.InvariantCulture);
                }
            }

            return false;
        }

        /// <summary>
        /// Check whether the DashboardPanel should setup/visible for a specified document.
        /// </summary>
        private void UpdateDashboardApplicable()
        {
            // Callers must invoke this whenever the document or the selected navigator group
            // changes; nothing here recomputes it automatically.
            this.IsDashboardApplicable = CheckDashboardApplicable();
        }

        /// <summary>
        /// Applies the current dashboard setting to the panel. The panel is created first if it has
        /// not been initialized yet.
        /// </summary>
        public void OnFileOptionForDashboardStateUpdated()
        {
            if (SystemEnvironment.IsAspenProperties)
            {
                return;
            }

            if (this._cachedDashboardPanel == null)
            {
                InitializeDashboard();
            }

            switch (SystemEnvironment.ApplicationSettings.InitialDashboardState)
            {
                // A setting outside the three known states changes nothing.
                default:
                    return;
                case FileOptionDashboardState.Collapsed:
                    this._cachedDashboardPanel.IsExpanded = false;
                    this._cachedDashboardPanel.IsTurnedOff = false;
                    this.ContentHost.ActivationContent = this._cachedDashboardPanel;
                    break;
                case FileOptionDashboardState.Expanded:
                    this._cachedDashboardPanel.IsExpanded = true;
                    this._cachedDashboardPanel.IsTurnedOff = false;
                    this.ContentHost.ActivationContent = this._cachedDashboardPanel;
                    break;
                // Turning off sets the panel's IsTurnedOff, which flows back through the two-way
                // binding to IsDashboardTurnedOff, and removes the panel from the host.
                case FileOptionDashboardState.TurnedOff:
                    this._cachedDashboardPanel.IsTurnedOff = true;
                    this.ContentHost.ActivationContent = null;
                    break;
            }
        }

        #endregion

        #region Ribbon Menu Events

        internal Infragistics.Windows.Ribbon.ButtonTool BtnAnalysisHeatX
        {
            get
            {
                return this._btnAnalysisHeatX;
            }
        }

        #region CommandStreamSummaryMenu

        /// <summary>
        /// Created on first access and reused afterwards, so every menu item built in
        /// menuStreamSummary_Opening shares one command instance.
        /// </summary>
        public ICommand StreamSummaryMenuCommand
        {
            get
            {
                if (this._streamSummaryMenuCommand == null)
                {
                    this._streamSummaryMenuCommand = new ApwnCommand<object>(this.StreamSummaryMenuCommand_Executed, this.StreamSummaryMenuCommand_CanExecute);
                }
                return this._streamSummaryMenuCommand;
            }
        }

        /// <summary>
        /// The parameter is the stream-group value that menuStreamSummary_Opening stored as a
        /// button's CommandParameter. If no presenter is registered, nothing happens.
        /// </summary>
        private void StreamSummaryMenuCommand_Executed(object parameter)
        {
            var presenter = this.Container.TryResolve<IStreamReportPresenter>();
            if (presenter != null)
            {
                string mainNodePath = null;
                // The context and main node path are recomputed at execution time, so they follow
                // the selection as it is when the click happens.
                FlowsheetContextType rptContext = GetStreamReportContext(out mainNodePath);
                presenter.OpenStreamSummaryReport(rptContext, mainNodePath, parameter);
            }
        }

        private bool StreamSummaryMenuCommand_CanExecute(object parameter)
        {
            return true;
        }

        private void BuildStreamSummaryMenuTool(Infragistics.Windows.Ribbon.MenuTool menuStreamSummary)
        {
            menuStreamSummary.Command = this.StreamSummaryMenuCommand;
            menuStreamSummary.Opening += this.menuStreamSummary_Opening;
        }

        /// <summary>
        /// Rebuilds the menu from scratch on each opening. Groups come from the presenter as pairs:
        /// Item1 is the caption, Item2 the parameter checked by CanOpenReport and passed to the
        /// command.
        /// </summary>
        private void menuStreamSummary_Opening(object sender, Infragistics.Windows.Ribbon.Events.ToolOpeningEventArgs e)
        {
            var presenter = this.Container.TryResolve<IStreamReportPresenter>();
            if (presenter == null)
            {
                return;
            }
            string mainNodePath = null;
            FlowsheetContextType context = GetStreamReportContext(out mainNodePath);


            var streamSummaryMenuTool = sender as Infragistics.Windows.Ribbon.MenuTool;
            streamSummaryMenuTool.Items.Clear();

            foreach (var streamGroup in presenter.GetStreamGroups())
            {
                if (presenter.CanOpenReport(context, streamGroup.Item2))
                {
                    Infragistics.Windows.Ribbon.ButtonTool toolItem = new Infragistics.Windows.Ribbon.ButtonTool()
                    {
                        Caption = streamGroup.Item1,
                        Command = StreamSummaryMenuCommand,
                        CommandParameter = streamGroup.Item2,
                    };
                    streamSummaryMenuTool.Items.Add(toolItem);
                }
            }
        }

        /// <summary>
        /// Convenience overload for callers that need only the context and not the path.
        /// </summary>
        private FlowsheetContextType GetStreamReportContext()
        {
            string mainNodePath = null;
            return GetStreamReportContext(out mainNodePath);
        }

        /// <summary>
        /// Classifies what the stream report should cover, in priority order. No active flowsheet
        /// gives None with a null path. A multiple selection gives Flowsheet. A selected object
        /// with a navigator path gives Block, Hierarchy or Stream. Anything else falls back to
        /// Flowsheet.
        /// </summary>
        private FlowsheetContextType GetStreamReportContext(out string mainNodePath)
        {
            mainNodePath = null;
            ApwnFlowsheetControl activeFlowsheet = this.ActiveDocumentScreen as ApwnFlowsheetControl;
            if (activeFlowsheet != null)
            {
                if (activeFlowsheet.pfs != null && activeFlowsheet.pfs.GetMultipleObjectSelected())
                {
                    mainNodePath = GetNavigatorPathForHierarchyModelPath(activeFlowsheet.HierarchyModelPath);
                    return FlowsheetContextType.Flowsheet;
                }

                if (this.CurrentSelection != null && !string.IsNullOrEmpty(this.CurrentSelection.ObjectNavigatorPath))
                {
                    mainNodePath = this.CurrentSelection.ObjectNavigatorPath;
                    // ObjectType 1 is queried further for its block type; a "HIERARCHY" block (any
                    // case) reports Hierarchy, any other block reports Block.
                    if (this.CurrentSelection.ObjectType == 1)
                    {
                        var result = RequeryPFSContextMenuItemBlockTypeRetrieveEventArgs();
                        if (string.Equals(result.BlockType, "HIERARCHY", StringComparison.OrdinalIgnoreCase))
                        {
                            return FlowsheetContextType.Hierarchy;
                        }
                        return FlowsheetContextType.Block;
                    }
                    else if (this.CurrentSelection.ObjectType == 2)
                    {
                        return FlowsheetContextType.Stream;
                    }
                }

                // Reached for a selection of another ObjectType as well. mainNodePath is then
                // overwritten with the flowsheet's navigator path, replacing the object path set
                // above.
                mainNodePath = GetNavigatorPathForHierarchyModelPath(activeFlowsheet.HierarchyModelPath);
                return FlowsheetContextType.Flowsheet;
            }

            return FlowsheetContextType.None;
        }

        /// <summary>
        /// Publishes a fresh args object and reads BlockType right after Publish returns. A
        /// subscriber must therefore fill it during Publish; with no subscriber, BlockType stays as
        /// the args object initialized it.
        /// </summary>
        private PFSContextMenuItemBlockTypeRetrieveEventArgs RequeryPFSContextMenuItemBlockTypeRetrieveEventArgs()
        {
            PFSContextMenuItemBlockTypeRetrieveEventArgs args = new PFSContextMenuItemBlockTypeRetrieveEventArgs();
            var eventAggregator = this.Container.Resolve<IEventAggregator>();
            eventAggregator.GetEvent<PFSContextMenuItemBlockTypeRetrieveEvent>().Publish(args);
            return args;
        }

        /// <summary>
        /// hierarchyModelPath: "B1.H1"
        /// result: "Blocks.B1.Blocks.H1"
        /// </summary>
        /// <param name="hierarchyModelPath"></param>
        /// <returns></returns>
        private static string GetNavigatorPathForHierarchyModelPath(string hierarchyModelPath)
        {
            if (string.IsNullOrWhiteSpace(hierarchyModelPath))
            {
                return null;
            }

            StringBuilder sb = new StringBuilder();
            // Trims only the ends of the whole input, then drops blank segments. For example, "
            // B1..H1 " becomes ["B1","H1"] and then "Blocks.B1.Blocks.H1". Spaces inside a
            // segment, as in "B1. H1", are kept.
            List<string> modelPathParts = hierarchyModelPath.Trim().Split('.').Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
            for (int i = 0; i < modelPathParts.Count; i++)
            {
                sb.Append("Blocks.").Append(modelPathParts[i]);
                // The dot is added between segments only, so the result never ends with one.
                if (i != modelPathParts.Count - 1)
                {
                    sb.Append('.');
                }
            }

            return sb.ToString();
        }

        #endregion

        #region UnitProcedures Ribbon Menu Group

        public ICommand UnitProceduresConfigureCommand
        {
            get
            {
                if (this._unitProceduresConfigureCommand == null)
                {
                    this._unitProceduresConfigureCommand = new ApwnCommand<object>(this.UnitProceduresConfigureCommand_Executed, this.UnitProceduresConfigureCommand_CanExecute);
                }
                return this._unitProceduresConfigureCommand;
            }
        }

        private void UnitProceduresConfigureCommand_Executed(object parameter)
        {
        }

        /// <summary>
        /// Enabled only while the active document's current flowsheet is a batch flowsheet.
        /// </summary>
        private bool UnitProceduresConfigureCommand_CanExecute(object parameter)
        {
            return GetCurrentBatchFlowsheetPath() != null;
        }

        public ICommand UnitProceduresResultsCommand
        {
            get
            {
                if (this._unitProceduresResultsCommand == null)
                {
                    this._unitProceduresResultsCommand = new ApwnCommand<object>(this.UnitProceduresResultsCommand_Executed, this.UnitProceduresResultsCommand_CanExecute);
                }
                return this._unitProceduresResultsCommand;
            }
        }

        /// <summary>
        /// Opens the result summary for the current batch flowsheet. It does nothing if there is no
        /// container, no batch flowsheet or no registered presenter.
        /// </summary>
        private void UnitProceduresResultsCommand_Executed(object parameter)
        {
            if (this.UnityContainer != null)
            {
                string currentBatchFlowsheetPath = GetCurrentBatchFlowsheetPath();
                if (currentBatchFlowsheetPath != null)
                {
                    var presenter = this.UnityContainer.TryResolve<IUnitProcedureResultSummaryPresenter>();
                    if (presenter != null)
                    {
                        presenter.ShowResultSummaryScreen(currentBatchFlowsheetPath);
                    }
                }
            }
        }

        private bool UnitProceduresResultsCommand_CanExecute(object parameter)
        {
            return GetCurrentBatchFlowsheetPath() != null;
        }

        /// <summary>
        /// Returns the current flowsheet path only when the resolved shell application is an
        /// IApwnApplication whose active ApwnDocument reports a batch flowsheet. Every other case
        /// returns null, which is what both CanExecute methods test.
        /// </summary>
        private string GetCurrentBatchFlowsheetPath()
        {
            if (this.UnityContainer != null)
            {
                var application = this.UnityContainer.TryResolve<BelneLia.Visualisation.CommonShell.IShellApplication>() as IApwnApplication;
                if (application != null)
                {
                    var document = application.ActiveDocument as ApwnDocument;
                    if (document != null && document.IsCurrentFlowsheetBatch)
                    {
                        return document.CurrentFlowsheetPath;
                    }
                }
            }

            return null;
        }

        #endregion

        #region Reorder Sub Model Item Events

        /// <summary>
        /// Shows the component reorder dialog modally, preselecting the component given in the
        /// event. It is owned by the active screen's window when there is one.
        /// </summary>
        private void OnOpenReorderComponentsDialogEvent(OpenReorderComponentsDialogEventArgs args)
        {
            ReorderComp reorderCompDialog = new ReorderComp();
            if (this.ActiveScreen != null)
            {
                reorderCompDialog.Owner = Window.GetWindow(this.ActiveScreen);
            }
            reorderCompDialog.InitialSelectedComponent(args.InitialSelectedComponent);
            reorderCompDialog.ShowDialog();
        }

        #endregion

        #region MultiCaseProject

        public bool NotCreatingMulticaseProject
        {
            get { return (bool)this.GetValue(NotCreatingMulticaseProjectProperty); }
            set { this.SetValue(NotCreatingMulticaseProjectProperty, value); }
        }

        /// <summary>
        /// Passes the new value on as SetImageStatus's notCreatingMulticaseProject argument. A null
        /// or non-bool value counts as false, which starts the animation.
        /// </summary>
        private static void OnCreatingMulticaseChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var valvoTecWindow = d as ValvoTecWindow;
            var isCreating = (e.NewValue as bool?).HasValue && (e.NewValue as bool?).Value;
            valvoTecWindow.SetImageStatus(isCreating);
        }

        /// <summary>
        /// False starts the timer at 25 ms per tick. True stops it and restores the static
        /// multicase image.
        /// </summary>
        private void SetImageStatus(bool notCreatingMulticaseProject)
        {
            if (!notCreatingMulticaseProject)
            {
                MultiCaseCheckUpdatetimer.Tick += new EventHandler(TimeCycle);
                MultiCaseCheckUpdatetimer.Interval = new TimeSpan(0, 0, 0, 0, 25);
                MultiCaseCheckUpdatetimer.Start();
            }
            else
            {
                MultiCaseCheckUpdatetimer.Stop();
                // Removing a new delegate works because delegates compare equal by target and
                // method, so this removes one earlier TimeCycle subscription.
                MultiCaseCheckUpdatetimer.Tick -= new EventHandler(TimeCycle);
                MultiCaseImage = ValvoTec.Images.ImageResources.MultiCase;
            }
        }

        public System.Windows.Media.ImageSource MultiCaseImage
        {
            get { return (System.Windows.Media.ImageSource)GetValue(MultiCaseImageProperty); }
            set { SetValue(MultiCaseImageProperty, value); }
        }

        /// <summary>
        /// Cycles four frames. Starting from index 0, ticks give 1→DynamicPic1, 2→DynamicPic2,
        /// 3→DynamicPic3, then 4, which mod 4 is 0→DynamicPic4 and resets index to 0. At 25 ms a
        /// full cycle takes 100 ms.
        /// </summary>
        public void TimeCycle(object sender, EventArgs e)
        {
            index++;
            int mod = index % 4;

            switch (mod)
            {
                case 1:
                    MultiCaseImage = ValvoTec.Images.ImageResources.DynamicPic1;
                    break;

                case 2:
                    MultiCaseImage = ValvoTec.Images.ImageResources.DynamicPic2;
                    break;

                case 3:
                    MultiCaseImage = ValvoTec.Images.ImageResources.DynamicPic3;
                    break;

                case 0:
                    MultiCaseImage = ValvoTec.Images.ImageResources.DynamicPic4;
                    index = 0;
                    break;
            }
        }

        /// <summary>
        /// Starts a multicase project from the saved case file. It returns at once while a creation
        /// is already running, that is, while NotCreatingMulticaseProject is false.
        /// </summary>
        private void MultiCaseNewProjectCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (NotCreatingMulticaseProject == false)
            {
                return;
            }

            ApwnApplication apwnApplication = Application as ApwnApplication;
            ApwnDocument apwnDocument = apwnApplication.ActiveDocument as ApwnDocument;
            if (apwnApplication == null)
            {
                return;
            }

            if (apwnApplication != null && apwnApplication.Case != null)
            {
                // The save prompt appears when the app is dirty, the case was never saved, the
                // unmanaged MMGRinqmod query returns 1, or, outside Aspen Properties, the document
                // reports PSV changes. It is suppressed during an automation close.
                bool appIsDirty = this.IsAppDirty();

                //Check if the case has been save.
                if (appIsDirty || this.m_bHasBeenSaved == false || BelneLia.LanroVex.UnmanagedWrapper.HelperFuncs.MMGRinqmod() == 1 ||
                    (!SystemEnvironment.IsAspenProperties && apwnDocument.PsvDocumentIsDirty()))
                {
                    if (this._automationClose == false)
                    {
                        MMMessageBoxResult messageReturn = MMMessageBox.Show(this, ApwnResources.ApwnApplicationSaveChagnesTo + Path.GetFileName(apwnApplication.ActiveDocument.Case.CaseFilePath)
                            + "?", MMVersionHelper.MVGetI18nProductNameM(), MMMessageBoxButton.YesNoCancel, MMMessageBoxImage.Question);
                        if (messageReturn == MMMessageBoxResult.Yes)
                        {
                            bool writeDenied = false;
                            String pathName = apwnApplication.ActiveDocument.Case.CaseFilePath;
                            // Saving needs write access to both the file and its folder. If either
                            // is denied, a warning is shown and the whole command ends, so no
                            // project is created.
                            writeDenied = this.CanWriteToFile(pathName) ? false : true;

                            writeDenied = writeDenied || !(this.CanWriteToFolder(Path.GetDirectoryName(pathName)));

                            //Check if the document is Read-only
                            if (writeDenied == true)
                            {
                                String warning = String.Format(ApwnResources.WriteProtected, pathName);
                                messageReturn = MMMessageBox.Show(this, warning, MMVersionHelper.MVGetI18nProductNameM(), MMMessageBoxButton.OK, MMMessageBoxImage.Warning);
                                return;
                            }

                            if (messageReturn == MMMessageBoxResult.Yes)
                            {
                                ((apwnApplication.ActiveDocument as ApwnDocument)).SaveCommand.Execute(null);
                            }
                        }
                        else if (messageReturn == MMMessageBoxResult.No || messageReturn == MMMessageBoxResult.Yes)//User choose not save
                        { }
                        else
                        {
                            return;//User choose Cancel
                        }
                    }
                }
            }

            // A case and an active document are required from here on, whatever happened in the
            // save prompt.
            if (apwnApplication.Case == null || apwnApplication.ActiveDocument == null)
            { return; }
            var pathNameC = apwnApplication.ActiveDocument.Case.CaseFilePath;
            // Creation reads the case file from disk, so a blank path or a missing file stops here
            // with a warning.
            if (string.IsNullOrWhiteSpace(pathNameC) || apwnApplication.ActiveDocument.Case.CaseFileExists == false)
            {
                MMMessageBox.Show(this, string.Format(ApwnResources.MultiCaseFileMissing,
                    Path.GetFileName(apwnApplication.ActiveDocument.Case.CaseFilePath)), MMVersionHelper.MVGetI18nProductNameM(), MMMessageBoxButton.OK, MMMessageBoxImage.Warning);
                return;
            }

            // Set on the UI thread before the worker starts, so a second invocation returns early
            // at the top of this method.
            NotCreatingMulticaseProject = false;
            Thread t = new Thread(new ParameterizedThreadStart(CreateMulticaseProject));
            // CreateMulticaseProject runs on a new thread with the case file path as its argument,
            // keeping the window responsive during creation.
            t.Start(pathNameC);
            e.Handled = true;
        }

        #endregion

        #endregion
    }
}
