/*
 * Builds the simulation navigator pane: the constructor sets the pane's header, group key, icons
 * and view model, registers the shared navigator-pane commands, and prepares a context menu whose
 * one item finds an object. When a right-click lands outside any tree item, OnContextMenuOpening
 * opens that menu itself, and the tree keeps its own node menu. Choosing the item resolves the
 * application from the stored container and asks its active shell window to run the find-object
 * dialog.
 */
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.Visualisation.CommonShell;
using Microsoft.Practices.Unity;
using ValvoTec;
using ValvoTec.Images;
using System.Windows;
using System.Windows.Controls;


namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// APW flowsheet navigator.
    /// </summary>
    public class ApwnFlowsheetNavigatorView : TreeNavigatorView
    {
        /// <summary>
        /// Kept from the constructor so the click handler can resolve the application later; if the
        /// injected container was null, the handler returns early.
        /// </summary>
        private IUnityContainer m_unityContainer = null;
        /// <summary>
        /// Built once per view and opened by setting IsOpen rather than through the control's
        /// ContextMenu property; it holds only the find-object item added in the constructor.
        /// </summary>
        private ContextMenu m_contextMenu = new ContextMenu();

        /// <summary>
        /// Initializes a new instance of the FlowsheetNavigatorView class.
        /// </summary>
        /// <param name="viewModel">The view model of flowsheet navigator.</param>
        [InjectionConstructor]
        public ApwnFlowsheetNavigatorView(ApwnFlowsheetNavigatorViewModel viewModel, IUnityContainer unityContainer)
        {
            Header = ApwnResources.Simulation;
            Key = NavigationGroupKeys.SimulationGroup;
            IsFavoritesAllowed = false;
            ViewModel = viewModel;
            SmallImage = ImageResources.FlowsheetNavigator;
            LargeImage = ImageResources.FlowsheetNavigator;
            LanroVex.Modules.ApwnBrowser.ApwnBrowserNodeContextMenu.RegisterNavPaneCommands(this, unityContainer);

            m_unityContainer = unityContainer;

            MenuItem miFindObject = new MenuItem()
            {
                Header = ApwnResources.NavigatorPane_ContextMenu_FindObject,
                Icon = ApwnBrowserNodeContextMenu.GetContextItemIcon("Find16.ico")
            };
            miFindObject.Click += new RoutedEventHandler(miFindObject_Click);
            m_contextMenu.Items.Add(miFindObject);
        }

        protected override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            // Prevent conflict with context menu in browser tree.
            TreeNavigatorViewTreeViewItem tvi = Infragistics.Windows.Utilities.GetAncestorFromType(e.OriginalSource as DependencyObject, typeof(TreeNavigatorViewTreeViewItem), true) as TreeNavigatorViewTreeViewItem;
            // The search starts at the clicked element itself and walks up to the nearest tree
            // item. A hit means the tree's own node menu applies, so only the base handler runs in
            // that case.
            if (tvi != null)
            {
                // Tree context menu is usable, the 'find object' context menu shouldn't be shown again.
            }
            else
            {
                m_contextMenu.IsOpen = true;
            }
            base.OnContextMenuOpening(e);
        }

        private void miFindObject_Click(object sender, RoutedEventArgs e)
        {
            if (m_unityContainer == null)
            {
                return;
            }
            // Each step that fails to resolve or cast (application, then active shell window) ends
            // the handler silently. The dialog opens with an empty search string.
            ApwnApplication application = m_unityContainer.Resolve<IApwnApplication>() as ApwnApplication;
            if (application == null)
            {
                return;
            }
            ValvoTecWindow shell = application.ActiveWindow as ValvoTecWindow;
            if (shell == null)
            {
                return;
            }
            shell.RunFindObjectDialog(string.Empty);
        }

    }
}
