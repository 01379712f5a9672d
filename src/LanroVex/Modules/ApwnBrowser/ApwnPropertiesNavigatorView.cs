/*
 * Builds the properties navigator pane: the constructor sets the pane's header, properties group
 * key, icons and view model, registers the shared navigator-pane commands, and prepares a context
 * menu whose one item finds an object. When a right-click lands outside any tree item,
 * OnContextMenuOpening opens that menu itself, and the tree keeps its own node menu. Choosing the
 * item resolves the application from the stored container and asks its active shell window to run
 * the find-object dialog.
 */
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.Visualisation.CommonShell;
using ValvoTec;
using ValvoTec.Images;
using Microsoft.Practices.Unity;
using System.Windows;
using System.Windows.Controls;


namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// Apw properties view.
    /// </summary>
    public class ApwnPropertiesNavigatorView : TreeNavigatorView
    {
        /// <summary>
        /// Stored so the click handler can resolve the application at click time; a null container
        /// makes the handler do nothing.
        /// </summary>
        private IUnityContainer m_unityContainer = null;
        /// <summary>
        /// One menu per view, reused on every opening and shown by setting IsOpen directly. It
        /// contains only the find-object item.
        /// </summary>
        private ContextMenu m_contextMenu = new ContextMenu();

        /// <summary>
        /// Initializes a new instance of the PropertiesNavigatorView class.
        /// </summary>
        /// <param name="viewModel">The view model of properties navigator.</param>
        [InjectionConstructor]
        public ApwnPropertiesNavigatorView(ApwnPropertiesNavigatorViewModel viewModel, IUnityContainer unityContainer)
        {
            Header = ApwnResources.Properties;
            Key = NavigationGroupKeys.PropertiesGroup;
            IsFavoritesAllowed = false;
            ViewModel = viewModel;
            SmallImage = ImageResources.PropertiesNavigator;
            LargeImage = ImageResources.PropertiesNavigator;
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
            // The ancestor search includes the clicked element itself. When it finds a tree item,
            // that item's own menu is left to the tree and the find-object menu stays closed.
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
            // If the application is not the concrete application type, or its active window is not
            // the shell window, the click ends without any dialog. Otherwise the dialog starts
            // with an empty search string.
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
