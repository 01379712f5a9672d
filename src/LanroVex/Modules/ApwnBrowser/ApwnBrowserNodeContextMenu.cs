/*
 * Builds the right-click menu for nodes in a tree navigator view and carries out each menu command
 * against the node that was clicked. RegisterNavPaneCommands must run for a view first: it stores
 * a Unity container and adds one CommandBinding per RoutedUICommand, each wrapping an Execute
 * action and a CanExecute predicate that receive the ApwnBrowserNode passed as the command
 * parameter. AppendContextMenuItemsToNode then adds MenuItems that carry the command, the node as
 * parameter and the view as target, and it records the menu in m_staticContextMenu, which the
 * CanExecute wrapper and the Activate action read later. Most handlers resolve the document from
 * the node's own container, fetch the native IHNode through the "HappNode" custom action on the
 * node's resolved data path, and test its attributes through NodeCanDoOperation. Static fields
 * hold state between calls: the last menu built, the delete-in-progress flag, and the pending
 * deferred-add state that Case_Message completes.
 */
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.ColumnAnalysisIntegration.Contracts;
using BelneLia.LanroVex.Happ;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.Modules.ApwnDialogs;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.Visualisation.CommonShell;
using BelneLia.WpfControls.Engineering;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;


namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// This class is used to define the commands for the context menu of the navigator.
    /// When creating the ribbon and creating navigator view, the commands defined in this class
    /// will be initialized and registered accordingly.
    /// Whenever a node is right-clicked, the context menu will be appened by the commands registered in
    /// this class. The node on which the context memu is shown will be the target of all operations defined.
    /// When adding more commands to this file, please make sure to add them in
    /// RegisterNavPaneCommands, AppendContextNavPaneCommands and corresponding Execute and CanExecute methods.
    /// </summary>
    public static class ApwnBrowserNodeContextMenu
    {
        /// <summary>
        /// Holds the menu most recently filled by AppendContextMenuItemsToNode, which assigns it
        /// under oLock. Its IsOpen value decides whether the CanExecute wrapper runs the
        /// per-command predicate at all. NavPaneCommand_Activate_Executed reads its item headers to
        /// decide whether to write the enabled or the disabled value. Because it is static, one
        /// value is shared by every navigator view and every node, so it always refers to the last
        /// menu built.
        /// </summary>
        public static ContextMenu m_staticContextMenu = null;
        /// <summary>
        /// Set by RegisterNavPaneCommands, and a later registration replaces it. FindObject,
        /// SetDirtyFlag and Activate resolve the event aggregator from it; FindObject and
        /// SetDirtyFlag do nothing while it is still null.
        /// </summary>
        private static IUnityContainer m_UnityContainer = null;
        private const int COMMANDCOUNT = 15;

        /// <summary>
        /// The numeric operation codes passed as int to NodeHelper.GetCode, which turns each into
        /// the attribute index that is read from or written to an IHNode. The integer values are
        /// what GetCode receives, so renumbering or reordering the members changes which attribute
        /// each check reads.
        /// </summary>
        private enum NodeOpCode : int
        {
            NODE_OP_ADD = 0,
            NODE_OP_DELETE = 1,
            NODE_OP_CLEAR = 2,
            NODE_OP_RENAME = 3,
            NODE_OP_HIDE = 4,
            NODE_OP_REVEAL = 5,
            NODE_OP_COPY = 6,
            NODE_OP_PASTE = 7,
            NODE_OP_RECONCILE = 8,
            NODE_OP_REORDER = 9,
            NODE_OP_EXPORT = 10,
            NODE_OP_APPEND = 11,
            /// <summary>
            /// This code is used both to read the enabled attribute in the predicates and to write
            /// it in NavPaneCommand_Activate_Executed.
            /// </summary>
            NODE_OP_ENABLE = 12,
            NODE_OP_ACTIVESTATE = 13,
            NODE_OP_IMPORT = 14,
            NODE_OP_EOERROR = 15,
            NODE_OP_EOIMPORT = 16,
            NODE_OP_EOEXPORT = 17,
        }

        #region Node Fields

        //New
        public static readonly RoutedUICommand NavPaneCommand_New =
           new RoutedUICommand(ApwnResources.NavigatorPane_ContextMeu_New, "New", typeof(ApwnBrowserNodeContextMenu));
        //Delete
        public static readonly RoutedUICommand NavPaneCommand_Delete =
           new RoutedUICommand(ApwnResources.NavigatorPane_ContextMeu_Delete, "Delete", typeof(ApwnBrowserNodeContextMenu));
        //Rename
        public static readonly RoutedUICommand NavPaneCommand_Rename =
           new RoutedUICommand(ApwnResources.NavigatorPane_ContextMeu_Rename, "Rename", typeof(ApwnBrowserNodeContextMenu));
        //Hide
        public static readonly RoutedUICommand NavPaneCommand_Hide =
           new RoutedUICommand(ApwnResources.NavigatorPane_ContextMeu_Hide, "Hide", typeof(ApwnBrowserNodeContextMenu));
        //Reveal
        public static readonly RoutedUICommand NavPaneCommand_Reveal =
           new RoutedUICommand(ApwnResources.NavigatorPane_ContextMeu_Reveal, "Reveal", typeof(ApwnBrowserNodeContextMenu));
        //Clear
        public static readonly RoutedUICommand NavPaneCommand_Clear =
           new RoutedUICommand(ApwnResources.NavigatorPane_ContextMeu_Clear, "Clear", typeof(ApwnBrowserNodeContextMenu));
        //Import
        public static readonly RoutedUICommand NavPaneCommand_Import =
           new RoutedUICommand(ApwnResources.NavigatorPane_ContextMeu_Import, "Import", typeof(ApwnBrowserNodeContextMenu));
        //Export
        public static readonly RoutedUICommand NavPaneCommand_Export =
           new RoutedUICommand(ApwnResources.NavigatorPane_ContextMeu_Export, "Export", typeof(ApwnBrowserNodeContextMenu));
        //Import EOVariables
        public static readonly RoutedUICommand NavPaneCommand_ImportEOVar =
           new RoutedUICommand(ApwnResources.NavigatorPane_ContextMeu_ImportEOVar, "Import EO Variables", typeof(ApwnBrowserNodeContextMenu));
        //Export EOVariables
        public static readonly RoutedUICommand NavPaneCommand_ExportEOVar =
           new RoutedUICommand(ApwnResources.NavigatorPane_ContextMeu_ExportEOVar, "Export EO Variables", typeof(ApwnBrowserNodeContextMenu));
        //Append To Template
        public static readonly RoutedUICommand NavPaneCommand_ApendToTemplate =
           new RoutedUICommand(ApwnResources.NavigatorPane_ContextMeu_ApendToTemplate, "Append to Template", typeof(ApwnBrowserNodeContextMenu));
        //Reorder
        public static readonly RoutedUICommand NavPaneCommand_Reorder =
           new RoutedUICommand(ApwnResources.NavigatorPane_ContextMeu_Reorder, "Reorder", typeof(ApwnBrowserNodeContextMenu));
        //Reconcile
        public static readonly RoutedUICommand NavPaneCommand_Reconcile =
           new RoutedUICommand(ApwnResources.NavigatorPane_ContextMeu_Reconcile, "Reconcile", typeof(ApwnBrowserNodeContextMenu));
        //Activate
        public static readonly RoutedUICommand NavPaneCommand_Activate =
           new RoutedUICommand(ApwnResources.NavigatorPane_ContextMeu_Activate, "Activate", typeof(ApwnBrowserNodeContextMenu));
        //Find Object
        public static readonly RoutedUICommand NavPaneCommand_FindObject =
           new RoutedUICommand(ApwnResources.NavigatorPane_ContextMenu_FindObject, "Find Object", typeof(ApwnBrowserNodeContextMenu));
        //Copy
        public static readonly RoutedUICommand NavPaneCommand_Copy =
           new RoutedUICommand(ApwnResources.NavigatorPane_ContextMeu_Copy, "Copy", typeof(ApwnBrowserNodeContextMenu));
        #endregion

        /// <summary>
        /// This object is used to lock the context menu. Please always lock before changing
        /// any properties in the context menu, and unlock after this operation is done,
        /// so the multi-thread synchronization is guaranteed.
        /// </summary>
        public static object oLock = new object();

        /// <summary>
        /// Command registration is required whenever a RoutedUICommand is intended to be used.
        /// The approach that these commands are registered is to append the commands
        /// to the tree navigator view definition.
        /// The parameter specifies which tree navigator view is being appended the command.
        /// </summary>
        /// <param name="navigatorView">which tree navigator view to register commands</param>
        public static void RegisterNavPaneCommands(TreeNavigatorView navigatorView, IUnityContainer unityContainer)
        {
            // The check comes before the container is stored, so a call with a null view leaves
            // m_UnityContainer as it was.
            if (navigatorView == null)
            {
                throw new ArgumentNullException("navigatorView");
            }
            // This container serves only the static helpers that publish events; the command
            // handlers resolve services from each node's own UnityContainer instead.
            m_UnityContainer = unityContainer;

            // New, FindObject and Copy are registered without the simulator flag, so the wrapper
            // does not apply the SimulatorStatusHelperForControls check to them. New and Copy
            // still refuse on their own through their IsSimNotRunning test.
            AppendNavPaneCommandBinding(navigatorView, NavPaneCommand_New, NavPaneCommand_New_Executed, NavPaneCommand_New_CanExecute);

            // Every binding from here through Activate passes true. While the simulator reports
            // that it is running, CanExecute is then false before the menu state or the predicate
            // is looked at.
            AppendNavPaneCommandBinding(navigatorView, NavPaneCommand_Delete, NavPaneCommand_Delete_Executed, NavPaneCommand_Delete_CanExecute, true);

            AppendNavPaneCommandBinding(navigatorView, NavPaneCommand_Rename, NavPaneCommand_Rename_Executed, NavPaneCommand_Rename_CanExecute, true);

            AppendNavPaneCommandBinding(navigatorView, NavPaneCommand_Hide, NavPaneCommand_Hide_Executed, NavPaneCommand_Hide_CanExecute, true);

            AppendNavPaneCommandBinding(navigatorView, NavPaneCommand_Reveal, NavPaneCommand_Reveal_Executed, NavPaneCommand_Reveal_CanExecute, true);

            AppendNavPaneCommandBinding(navigatorView, NavPaneCommand_Clear, NavPaneCommand_Clear_Executed, NavPaneCommand_Clear_CanExecute, true);

            AppendNavPaneCommandBinding(navigatorView, NavPaneCommand_Import, NavPaneCommand_Import_Executed, NavPaneCommand_Import_CanExecute, true);

            AppendNavPaneCommandBinding(navigatorView, NavPaneCommand_Export, NavPaneCommand_Export_Executed, NavPaneCommand_Export_CanExecute, true);
            
            AppendNavPaneCommandBinding(navigatorView, NavPaneCommand_ImportEOVar, NavPaneCommand_ImportEOVar_Executed, NavPaneCommand_ImportEOVar_CanExecute, true);

            AppendNavPaneCommandBinding(navigatorView, NavPaneCommand_ExportEOVar, NavPaneCommand_ExportEOVar_Executed, NavPaneCommand_ExportEOVar_CanExecute, true);
            
            AppendNavPaneCommandBinding(navigatorView, NavPaneCommand_ApendToTemplate, NavPaneCommand_ApendToTemplate_Executed, NavPaneCommand_ApendToTemplate_CanExecute, true);
            
            AppendNavPaneCommandBinding(navigatorView, NavPaneCommand_Reorder, NavPaneCommand_Reorder_Executed, NavPaneCommand_Reorder_CanExecute, true);
            
            AppendNavPaneCommandBinding(navigatorView, NavPaneCommand_Reconcile, NavPaneCommand_Reconcile_Executed, NavPaneCommand_Reconcile_CanExecute, true);
            
            AppendNavPaneCommandBinding(navigatorView, NavPaneCommand_Activate, NavPaneCommand_Activate_Executed, NavPaneCommand_Activate_CanExecute, true);

            // FindObject's predicate always returns true, so while the menu is open this item is
            // enabled whenever the parameter is a node and no delete is in progress.
            AppendNavPaneCommandBinding(navigatorView, ApwnBrowserNodeContextMenu.NavPaneCommand_FindObject, NavPaneCommand_FindObject_Executed, NavPaneCommand_FindObject_CanExecute);

            AppendNavPaneCommandBinding(navigatorView, ApwnBrowserNodeContextMenu.NavPaneCommand_Copy, NavPaneCommand_Copy_Executed, NavPaneCommand_Copy_CanExecute);

        }


        /// <summary>
        /// Appends all menu items such as New, Delete and Rename to the context menu for specified navigator tree node.
        /// </summary>
        /// <param name="targetNavigatorView">The navigator view tree that the target node belong to. This is required to properly bind the command action.</param>
        /// <param name="targetNode">The target node will be used for the actual action.</param>
        /// <param name="menu">the menu to append the desired menu items</param>
        public static void AppendContextMenuItemsToNode(TreeNavigatorView targetNavigatorView, ApwnBrowserNode targetNode, ContextMenu menu)
        {
            // All three arguments are checked before any item is added, so a bad argument leaves
            // the menu unchanged.
            if (targetNavigatorView == null)
            {
                throw new ArgumentNullException("targetNavigatorView");
            }

            if (targetNode == null)
            {
                throw new ArgumentNullException("targetNode");
            }

            if (menu == null)
            {
                throw new ArgumentNullException("menu");
            }

            // New comes first with insertSeparatorFirst set. The separator is added only when the
            // menu already holds items, for example entries the caller placed there, so an empty
            // menu never starts with a separator.
            AppendContextMenuItem(targetNavigatorView, targetNode, menu, NavPaneCommand_New, @"New16.ico", true);

            AppendContextMenuItem(targetNavigatorView, targetNode, menu, NavPaneCommand_Delete, @"Delete16.ico");

            AppendContextMenuItem(targetNavigatorView, targetNode, menu, NavPaneCommand_Rename);

            // Nodes whose DataPath contains "Subobjects" get only New, Delete and Rename. Every
            // other command is appended only inside this branch. For instance, a path such as
            // "...B1.Subobjects.X" shows three items from this class next to whatever the menu
            // held before.
            if (!(targetNode.DataPath.Contains("Subobjects")))
            {
                AppendContextMenuItem(targetNavigatorView, targetNode, menu, NavPaneCommand_Hide);

                AppendContextMenuItem(targetNavigatorView, targetNode, menu, NavPaneCommand_Reveal);

                AppendContextMenuItem(targetNavigatorView, targetNode, menu, NavPaneCommand_Clear, @"Clear16.ico");

                // Separators placed before Import, Reorder and Copy split the items into groups;
                // each one appears only because the menu is non-empty by then.
                AppendContextMenuItem(targetNavigatorView, targetNode, menu, NavPaneCommand_Import, string.Empty, true);

                AppendContextMenuItem(targetNavigatorView, targetNode, menu, NavPaneCommand_Export);

                AppendContextMenuItem(targetNavigatorView, targetNode, menu, NavPaneCommand_ImportEOVar);

                AppendContextMenuItem(targetNavigatorView, targetNode, menu, NavPaneCommand_ExportEOVar);
                
                AppendContextMenuItem(targetNavigatorView, targetNode, menu, NavPaneCommand_ApendToTemplate);

                AppendContextMenuItem(targetNavigatorView, targetNode, menu, NavPaneCommand_Reorder, string.Empty, true);
                
                AppendContextMenuItem(targetNavigatorView, targetNode, menu, NavPaneCommand_Reconcile, @"HomeRunReconcile16.ico");

                // For Activate, AppendContextMenuItem may skip the item entirely and may swap both
                // its text and its icon depending on the node's enabled state.
                AppendContextMenuItem(targetNavigatorView, targetNode, menu, NavPaneCommand_Activate, @"Disable16.ico");

                AppendContextMenuItem(targetNavigatorView, targetNode, menu, NavPaneCommand_FindObject, @"Find16.ico");

                AppendContextMenuItem(targetNavigatorView, targetNode, menu, NavPaneCommand_Copy, @"Copy16.ico", true);
            }
            
            // The menu is stored under oLock only after all items are added, so the stored
            // reference is the finished menu. This happens for Subobjects nodes as well, so their
            // menu also becomes the one the CanExecute wrapper inspects.
            lock (oLock)
            {
                m_staticContextMenu = menu;
            }
        }

        /// <summary>
        /// A helper method to define and append a command binding to a specified RoutedUICommand in the context menu, and associate
        /// the action to the CommandBinding, so when the user selects this option on the context menu, this will be triggered.
        /// </summary>
        /// <param name="navigatorView">the tree view which this command should be binded to</param>
        /// <param name="command">the RoutedUICommand the user will execute</param>
        /// <param name="executeAction">the action to be executed when user executes the command</param>
        private static void AppendNavPaneCommandBinding(TreeNavigatorView navigatorView, RoutedUICommand command, Action<ApwnBrowserNode> executeAction, Func<ApwnBrowserNode, bool> canExecuteFunction, bool checkSimulatorRunning = false)
        {
            // The parameter is cast with as, so a parameter that is not an ApwnBrowserNode reaches
            // the action as null. Most Execute methods return early on a null node.
            ExecutedRoutedEventHandler executedHandler = delegate (object sender, ExecutedRoutedEventArgs args)
            {

                var contextNode = args.Parameter as ApwnBrowserNode;

                executeAction(contextNode);
            };

            // The order of tests matters: the simulator check wins first, then the menu state, and
            // only then the node-specific predicate.
            CanExecuteRoutedEventHandler canExecuteHandler = delegate (object sender, CanExecuteRoutedEventArgs args)
            {
                if (checkSimulatorRunning && SimulatorStatusHelperForControls.Default.IsRunning)
                {
                    args.CanExecute = false;
                    return;
                }
                // m_staticContextMenu is assigned only by AppendContextMenuItemsToNode. A
                // CanExecute query that arrives before any menu has been built is treated as a
                // closed menu.
                if (m_staticContextMenu != null && m_staticContextMenu.IsOpen)
                {
                    var targetNode = args.Parameter as ApwnBrowserNode;
                    // The expression short-circuits, so the predicate is never called for a
                    // non-node parameter or while _bIndelete is set. A null predicate counts as
                    // allowed. For example, a valid node with _bIndelete false and a predicate
                    // returning false gives CanExecute false.
                    args.CanExecute = (targetNode != null) && (false == _bIndelete) && ((canExecuteFunction == null) || canExecuteFunction(targetNode));
                }
                else
                {
                    // When the menu is closed, the wrapper reports true without running the
                    // predicate, so the costly per-node queries against the document and native
                    // node run only while a menu is showing. A command invoked any other way
                    // relies on the checks inside its Execute method.
                    args.CanExecute = true;
                }
            };

            // The binding goes on the view itself; because each MenuItem names this view as its
            // CommandTarget, routed execution reaches these handlers. Registering the same view
            // twice adds a second set of bindings.
            navigatorView.CommandBindings.Add(new CommandBinding(command, executedHandler, canExecuteHandler));
        }

        // Returns an Image as context menu item icon
        public static Image GetContextItemIcon(string strImage)
        {
            string uri = @"pack://application:,,,/" + typeof(ApwnBrowserNodeContextMenu).Assembly.FullName + @";component/Images/";
            // A new Image is created on every call because a WPF element can have only one parent,
            // so each MenuItem needs its own instance.
            Image icon = new Image();
            icon.Source = new BitmapImage(new Uri(uri + strImage));
            return icon;
        }

        /// <summary>
        /// A helper method to define and append a command binding to context menu, and associate
        /// the action to the CommandBinding, so when the user selects this commond on the context menu, this will be trigged.
        /// This will also create a menu item and add this menu item to the context menu, so this command can appear in the context menu.
        /// </summary>
        /// <param name="targetNavigatorView">the tree view which this command should be binded to</param>
        /// <param name="targetNode">target the target node of such context menu.</param>
        /// <param name="menu">the menu to append the desired menu items</param>
        /// <param name="command">the RoutedUICommand the user will execute and this commong will be invoked in the menu item.</param>
        /// <param name="strImage">the file name of the icon shown for this menu item</param>
        /// <param name="insertSeparatorFirst">whether a separator is added before this menu item</param>
        private static void AppendContextMenuItem(TreeNavigatorView targetNavigatorView, ApwnBrowserNode targetNode, ContextMenu menu, RoutedUICommand command, string strImage = "", bool insertSeparatorFirst = false)
        {
            // When the menu already starts with entries headed "Open" and "Open in new tab", their
            // headers gain access-key underscores and Open gets an icon. This runs on every
            // append, but once a header is renamed it no longer equals "Open", so the change
            // happens only once per menu. At least two items must exist.
            if (menu.Items.Count >= 2)
            {
                if ((menu.Items[0] is MenuItem)
                    && (((MenuItem)(menu.Items[0])).Header as string == @"Open"))
                {
                    ((MenuItem)(menu.Items[0])).Header = @"_Open";
                    ((MenuItem)(menu.Items[0])).Icon = GetContextItemIcon(@"Open16.ico");
                }
                // The second entry is checked on its own, so it is renamed even if the first entry
                // did not match.
                if ((menu.Items[1] is MenuItem)
                    && (((MenuItem)(menu.Items[1])).Header as string == @"Open in new tab"))
                {
                    ((MenuItem)(menu.Items[1])).Header = @"O_pen in new tab";
                }
            }

            // No separator is added to an empty menu, even when one is requested.
            if (insertSeparatorFirst && menu.HasItems)
            {
                menu.Items.Add(new Separator());
            }

            // A null icon leaves the menu item without an icon, which is the case for calls that
            // pass an empty image name.
            Image imageSource = null;
            if (!string.IsNullOrEmpty(strImage))
            {
                imageSource = GetContextItemIcon(strImage);
            }

            // The header defaults to the command's localized text; only Activate replaces it
            // below.
            string commandText = command.Text;
            // Activate is special-cased: its text and icon reflect the node's current enabled
            // state, read at the moment the menu is built.
            if (command.Name == @"Activate")
            {
                NodeHelper nodeHelper = new NodeHelper();
                ApwnDocument doc = targetNode.UnityContainer.Resolve<IApwnDocument>() as ApwnDocument;
                // When there is no case, or IsSimNotRunning is false, the method returns before
                // adding anything, so the menu has no Activate entry at all rather than a disabled
                // one.
                if (doc?.Case == null || !doc.IsSimNotRunning)
                {
                    // Activate option will not be appended if Simulation not running
                    return;
                }
                else
                {
                    string sPath = targetNode.DataPathResolved;
                    // The native node is looked up through the "HappNode" custom action on the
                    // resolved path; the as cast yields null if the action returns any other type.
                    IHNode curNode = doc.Case.InvokeAction(@"Top.appModelV8.Custom Actions", @"HappNode", sPath) as IHNode;
                    // A return value of 1 shows the Deactivate text and keeps the icon the caller
                    // passed (Disable16.ico); any other value shows Activate with
                    // SMActivate16.ico. NavPaneCommand_Activate_Executed later compares these
                    // exact header strings to decide what to write.
                    if (1 == nodeHelper.NodeIsEnabled(curNode))
                    {
                        commandText = ApwnResources.NavigatorPane_ContextMeu_Deactivate;
                    }
                    else
                    {
                        imageSource = GetContextItemIcon(@"SMActivate16.ico");
                        commandText = ApwnResources.NavigatorPane_ContextMeu_Activate;
                    }
                }
                nodeHelper.Dispose();
            }

            // The node becomes the CommandParameter, which is the args.Parameter the binding
            // handlers cast back. The view becomes the CommandTarget, which holds the bindings
            // that RegisterNavPaneCommands added.
            menu.Items.Add(new MenuItem()
            {
                Icon = imageSource,
                Command = command,
                CommandParameter = targetNode,
                CommandTarget = targetNavigatorView,
                Header = commandText,
            });
        }

        #region Command Execution

        /// <summary>
        /// Add new item.
        /// </summary>
        /// <param name="targetNode">the node to execute this action on</param>
        private static void NavPaneCommand_New_Executed(ApwnBrowserNode targetNode)
        {
            // A null node ends the command silently.
            if (targetNode == null)
            {
                return;
            }
            MMViewModel mmViewModel = targetNode.UnityContainer.Resolve<MMViewModel>();

            // UTILITY nodes use NewUtilityDialog and an explicit InsertChild call; every other
            // type goes through the view model's add-child dialog.
            if (targetNode.NodeType == @"UTILITY")
            {
                string path = targetNode.DataPathResolved;

                CxsDataProvider cxsDataProvider = targetNode.UnityContainer.Resolve<CxsDataProvider>();
                // The default name and the existing child ids are both read from the node's path
                // and passed to the dialog.
                var defaultName = cxsDataProvider.BatchGet(path, @"default_name") as string;
                var dialog = new NewUtilityDialog(CxsConverter.ValueToStringArray(cxsDataProvider.BatchGet(path, @"child_ids")), defaultName);

                // Owning the dialog by the main window keeps it modal over that window.
                dialog.Owner = Application.Current.MainWindow;
                var result = dialog.ShowDialog();
                // Comparing with true handles the nullable result, so both false and null skip the
                // insert.
                if (true == result)
                {
                    string newchildid = dialog.NewItemName;
                    // InsertChild runs on the utility path with the chosen id. On failure a
                    // message is shown only when the error text is non-empty, and the display is
                    // not refreshed.
                    var cr = cxsDataProvider.InvokeAction(path, @"InsertChild", true, newchildid);
                    if (false == cr.Succeeded)
                    {
                        if (!string.IsNullOrEmpty(cr.Error))
                            MMMessageBox.Show(cr.Error, MMVersionHelper.MVGetI18nProductNameM(), MMMessageBoxButton.OK, MMMessageBoxImage.Information);
                    }
                    else
                    {
                        CxsDataProvider provider = targetNode.UnityContainer.Resolve<CxsDataProvider>();

                        // Template values from the dialog are written only after the insert has
                        // succeeded, in one batch request.
                        if(provider != null && null != dialog.TemplatedValues)
                        {
                            provider.BatchSet(new CxsBatchRequestData(dialog.TemplatedValues.ToArray()));
                        }

                        // The display is refreshed before the leaf lookup so the new child can
                        // appear among targetNode.Children.
                        mmViewModel.UpdateDisplay();
                        mmViewModel.UpdateAll(); // Must do this to make the nav tree shows new, which denotes user unsaved changes to application. Command Mode.

                        // Highlight
                        NavigatorTreeNode leaf = targetNode.Children.FirstOrDefault(x => x.TextReadOnly == newchildid);
                        // The new child is found by matching TextReadOnly to the id. If the tree
                        // has not produced it yet, nothing is selected and no error is raised.
                        if (null != leaf)
                        {
                            leaf.IsSelected = true;
                        }
                    }
                }
            }
            else // other node not utility
            {
                string strPath = targetNode.DataPathResolved;

                string newChildId = null;          

                // Under "Subobjects.Column Internals", adding a child may first need hydraulic
                // data, which can be produced by a run that finishes asynchronously.
                if (strPath.IndexOf(@"Subobjects.Column Internals") != -1 )
                {
                    // Only nodes with a non-empty NodeId that does not contain "batchsep"
                    // (compared in lower case) go through the hydraulic step. The others have
                    // AddChildSilently forced to false so the dialog is shown.
                    if ( !string.IsNullOrEmpty(targetNode.NodeMetadata.NodeId) && (targetNode.NodeMetadata.NodeId.ToLower().Contains("batchsep") == false))
                    {
                        // The step proceeds when input is complete (IsInputNotComplete() is 0), or
                        // when input is incomplete, GetRunAnyWayValue() is 1 and no deferred add
                        // is pending. Example: when Case_Message re-enters with the flag still
                        // true and input incomplete, both parts are false, so the code goes
                        // straight to the dialog.
                        if (((bInTheMiddleOfcreatingchild == false) && (HelperFuncs.GetRunAnyWayValue() == 1) && (HelperFuncs.IsInputNotComplete() == 1)) || (HelperFuncs.IsInputNotComplete() == 0))
                        {
                            // When hydraulic data is missing, the node and dispatcher are saved,
                            // Case_Message is subscribed and a run is started. If the run starts,
                            // the method returns and the dialog is shown later by Case_Message; if
                            // it does not, the subscription is removed and the dialog follows now.
                            if (SimulatorCADataProvider.isHydraulicDataAvailableFn(strPath, mmViewModel.ResolvedCxsProvider) == false)
                            {
                                savetargetNode = targetNode;
                                // The dispatcher of the thread running this command is kept so the
                                // deferred add can be queued back onto it.
                                savecurrentDispatcher = Dispatcher.CurrentDispatcher;
                                mmViewModel.ResolvedCxsProvider.Case.Message += new EventHandler<CxsMessageEventArgs>(Case_Message);
                                if (SimulatorCADataProvider.RunWithHydraulicFlagOnFN(strPath, mmViewModel.ResolvedCxsProvider))
                                {
                                    // The flag is set only after the run has started. It gates the
                                    // deferred call in Case_Message and blocks starting a second
                                    // run while input is incomplete.
                                    bInTheMiddleOfcreatingchild = true;
                                    return;
                                }
                                else 
                                {
                                    // Removing a newly created delegate works because delegate
                                    // equality compares the target and the method, so this removes
                                    // the earlier subscription to the same static method.
                                    mmViewModel.ResolvedCxsProvider.Case.Message -= new EventHandler<CxsMessageEventArgs>(Case_Message);                                   
                                }
                            }
                        }
                    }
                    else
                    {
                        targetNode.NodeMetadata.AddChildSilently = false;
                    }
                }

                // The dialog returns a nullable result and sends the new id back through the out
                // parameter; AddChildSilently is passed through unchanged.
                var dialogResult = mmViewModel.ShowAddChildDialog(strPath, out newChildId, targetNode.NodeMetadata.AddChildSilently);
                // A null or false result skips the selection, the event publishing and the
                // priority step.
                if ((null != dialogResult) && dialogResult.Value)
                {
                    // Highlight
                    NavigatorTreeNode leaf = targetNode.Children.FirstOrDefault(x => x.TextReadOnly == newChildId);
                    if (null != leaf)
                    {
                        leaf.IsSelected = true;
                    }
                   
                    // For Stream, section need follow the sequence that streams was added.  
                    // Therefore, publish the flowsheet section path of the new child.
                    string FlowsheetSectionPath = strPath + @"." + newChildId;
                    // The check tests the combined path, so a parent ending in "Flowsheet.Section"
                    // matches: "X.Flowsheet.Section" plus "S2" gives "X.Flowsheet.Section.S2",
                    // which contains the marker.
                    if (FlowsheetSectionPath.Contains(@"Flowsheet.Section."))
                    {
                        IEventAggregator eventaggregator = targetNode.UnityContainer.Resolve<IEventAggregator>();
                        eventaggregator.GetEvent<AddFlowsheetSectionEvent>().Publish(new AddFlowsheetSectionEventArgs { FlowsheetSectionPath = FlowsheetSectionPath });
                    }

                    // A new stream group gets a PRIORITY equal to the group count read now, after
                    // the add. Delete later lowers the priorities above a removed group by one,
                    // which keeps the numbers consecutive.
                    if (strPath == @"Top.appModelV8.Setup.Stream-Groups")
                    {
                        CxsDataProvider provider = targetNode.UnityContainer.Resolve<CxsDataProvider>();
                        int? iChildCount = CxsConverter.ValueToInt32(provider.BatchGet(@"Top.appModelV8.Setup.Stream-Groups", @"child_count"));                       
                        string sPriorityPath = string.Format(@"Top.appModelV8.Setup.Stream-Groups.{0}.Input.PRIORITY", newChildId);
                        // The count is written as a nullable int, so an unreadable child_count
                        // writes null as the priority.
                        provider.BatchSet(sPriorityPath, @"value", null, iChildCount);
                    }
                }
            }
        }

        /// <summary>
        /// True from the moment a hydraulic run is started for a pending add until the deferred
        /// callback finishes. Both NavPaneCommand_New_Executed and Case_Message read it.
        /// </summary>
        public static bool bInTheMiddleOfcreatingchild = false;
        /// <summary>
        /// The node whose add is waiting for the run; Case_Message passes it back into
        /// NavPaneCommand_New_Executed and then clears it.
        /// </summary>
        public static ApwnBrowserNode savetargetNode = null;
        /// <summary>
        /// The dispatcher of the thread that began the pending add; the deferred call is queued on
        /// it.
        /// </summary>
        public static Dispatcher savecurrentDispatcher = null;
        /// <summary>
        /// Subscribed to the case's Message event only while an add is waiting for the hydraulic
        /// run. It reacts to specific error messages by queuing the add again.
        /// </summary>
        public static void Case_Message(object sender, CxsMessageEventArgs e)
        {
            // Every message in each event is scanned, and only messages of type Error are
            // considered.
            foreach (CxsMessage message in e.Messages)
            {
                if (message.MessageType == CxsMessageType.Error)
                {
                    // The subtype is taken from the first MessageData entry parsed as an int. It
                    // stays 0 when the data is missing, null or not numeric: "111" gives 111,
                    // while "abc" gives 0.
                    int iType = 0;
                    if( (null != message.MessageData ) && ( message.MessageData.Count > 0 ) && ( null != message.MessageData[0] ) )
                    {
                        int tempType = 0;
                        if ( int.TryParse ( message.MessageData [ 0 ].ToString ( ), out tempType ) )
                        {
                            iType = tempType ;
                        }
                    }
                 
                   // Only message number 1005 with subtype 109, 111 or 102 triggers the deferred
                   // add; every other combination is ignored.
                   if (message.Number == 1005)
                    {
                        if ((iType == 109) || (iType == 111) || (iType == 102))
                        {
                            // A null saved node means there is no add pending, so nothing is
                            // queued.
                            if (null != savetargetNode)
                            {
                                var mmViewModel = savetargetNode.UnityContainer.Resolve<MMViewModel>();
                                // BeginInvoke queues the work asynchronously, so this handler
                                // returns before the add runs. If several qualifying messages
                                // queue several callbacks, only the first finds the flag still
                                // true, because it clears the flag after running.
                                savecurrentDispatcher.BeginInvoke((Action)(() =>
                                {
                                    // Delayed execution
                                    if (bInTheMiddleOfcreatingchild)                          
                                    {
                                        // The method is re-entered while the flag is still true,
                                        // which makes it skip the hydraulic step when input is
                                        // incomplete and show the add dialog.
                                        NavPaneCommand_New_Executed(savetargetNode);
                                        bInTheMiddleOfcreatingchild = false;
                                        savetargetNode = null;                                        
                                        // The handler removes itself once the deferred add has
                                        // been made, so later messages no longer trigger it.
                                        mmViewModel.ResolvedCxsProvider.Case.Message -= new EventHandler<CxsMessageEventArgs>(Case_Message);
                                    }
                                }));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether the item can be added.
        /// </summary>
        /// <param name="targetNode">the node to execute this action on</param>
        /// <returns>Whether the target node can be added new item. If target node is null or forbid to be added return false.</returns>
        private static bool NavPaneCommand_New_CanExecute(ApwnBrowserNode targetNode)
        {
            bool bReturnResult = false;
            // Nodes that have DisableNewInContextMenu set never allow New, whatever the case
            // reports.
            if ((null != targetNode) && !(targetNode.NodeMetadata.DisableNewInContextMenu))
            {
                ApwnDocument doc = targetNode.UnityContainer.Resolve<IApwnDocument>() as ApwnDocument;
                // With no case, or with the simulation running, New is unavailable.
                if (doc?.Case == null || !doc.IsSimNotRunning)
                {
                    return false;
                }

                string path = targetNode.DataPathResolved;

                // The answer comes from the InsertChild entry of the node's action_status
                // property, taken through its CanInvoke flag.
                bReturnResult = CxsConverter.ValueToActionStatusDetails(targetNode.UnityContainer.Resolve<CxsDataProvider>().BatchGet(path, @"action_status", @"InsertChild")).CanInvoke;
                
            }
            return bReturnResult;
        }

        /// <summary>
        /// Delete item on tree view by given node.
        /// </summary>
        /// <param name="targetNode">the node to execute this action on</param>
        private static void NavPaneCommand_Delete_Executed(ApwnBrowserNode targetNode)
        {
            if (targetNode != null)
            {
                ApwnDocument doc = targetNode.UnityContainer.Resolve<IApwnDocument>() as ApwnDocument;
                // Delete does nothing without a case or while the simulation is running, even when
                // invoked outside the menu.
                if (doc?.Case == null || !doc.IsSimNotRunning)
                {
                    return;
                }
                string sPath = targetNode.DataPathResolved;
                MMViewModel mmViewModel = targetNode.UnityContainer.Resolve<MMViewModel>();

                string sParentPath = CxsPath.ParentPath(sPath);
                // The native parent node is fetched before deletion because RMBDelete works on the
                // parent and the child id.
                IHNode parentNode = doc.Case.InvokeAction(@"Top.appModelV8.Custom Actions", @"HappNode", sParentPath) as IHNode;
                string id = CxsPath.LeafId(sPath);
                NodeHelper nodeHelper = new NodeHelper();
                string strMessage = ApwnResources.Delete + " " + id + @"?";
                // The flag is set before the modal confirmation. While it is true, every binding's
                // CanExecute reports false whenever the menu is open, and it is cleared on both
                // exit paths below.
                _bIndelete = true;
                // Only OK goes on to delete; any other answer skips straight to the cleanup and
                // refresh steps.
                if (MMMessageBox.Show(strMessage, ApwnResources.LanroVex, MMMessageBoxButton.OKCancel, MMMessageBoxImage.Question, false) == MMMessageBoxResult.OK)
                {
                    string pstrErrMessg = string.Empty;
                    // Stream groups are deleted directly and their priorities renumbered. Example:
                    // groups with priorities 1, 2, 3 and 4, deleting the one with 2, turns 3 into
                    // 2 and 4 into 3, leaving 1, 2 and 3.
                    if (sPath.Contains(@"Stream-Groups"))
                    {
                        string streamgrouppath = @"Top.appModelV8.Setup.Stream-Groups";
                        // The deleted group's priority must be read before DeleteChild, because
                        // its input is gone afterwards.
                        int? iThisPriority = CxsConverter.ValueToInt32(doc.Case.BatchGet(string.Format(@"{0}.{1}.Input.PRIORITY", streamgrouppath,id), @"value"));
                        // This path calls DeleteChild on the parent path, so pstrErrMessg, which
                        // only RMBDelete fills, stays empty here.
                        doc.Case.InvokeAction(sParentPath, @"DeleteChild", id);
                        var streamgroups = CxsConverter.ValueToStringCollection(doc.Case.BatchGet(streamgrouppath, @"child_ids"));
                        if (null != streamgroups)
                        {
                            foreach (var streamgroup in streamgroups)
                            {
                                int? iOtherPriority = CxsConverter.ValueToInt32(doc.Case.BatchGet(string.Format(@"{0}.{1}.Input.PRIORITY", streamgrouppath,streamgroup), @"value"));
                                // Groups whose priority cannot be read are left as they are, and
                                // so is every group when the deleted group's priority was
                                // unreadable.
                                if ( iOtherPriority != null && iOtherPriority.HasValue && iThisPriority != null )
                                {
                                    if (iOtherPriority.GetValueOrDefault() > iThisPriority.GetValueOrDefault() && iOtherPriority.HasValue && iThisPriority.HasValue)
                                    {
                                        doc.Case.BatchSet(string.Format(@"{0}.{1}.Input.PRIORITY", streamgrouppath,streamgroup), @"value", 
                                            iOtherPriority != null ? 
                                            (int?)( iOtherPriority.GetValueOrDefault() - 1):null);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Every other node is deleted through RMBDelete on the parent with the
                        // child id; any error text comes back by ref.
                        nodeHelper.RMBDelete(parentNode, id, ref pstrErrMessg);
                    }

                    // After deleting anything under "Column Internals", the CAClearCache custom
                    // action is invoked.
                    if (sPath.Contains(@"Column Internals"))
                    {
                        doc.Case.InvokeAction(@"Top.appModelV8.Custom Actions", @"CAClearCache", false, null);
                    }

                    // On an error the message is shown, the helper is disposed and the flag is
                    // cleared, and the method returns before the EOObjective notice and the
                    // refresh.
                    if (!string.IsNullOrEmpty(pstrErrMessg))
                    {
                        MMMessageBox.Show(pstrErrMessg, ApwnResources.LanroVex, MMMessageBoxButton.OK, MMMessageBoxImage.Error);
                        nodeHelper.Dispose();
                        _bIndelete = false;
                        return;
                    }
                }
                // The flag is cleared before the refresh so that the CanExecute queries the
                // refresh may trigger report normally again.
                _bIndelete = false;
                nodeHelper.Dispose();
                // EOObjective is told about the deletion by id; for Renamed, the Rename command
                // sends the new and old ids the same way.
                mmViewModel.EOObjective(EOEventOperation.Deleted, id, null, null, null);
                mmViewModel.UpdateDisplay();
                mmViewModel.UpdateAll(); // Must do this to make the nav tree shows deletion, which denotes user unsaved changes to application. Command Mode.
            }
        }

        /// <summary>
        /// Determines whether the item can be deleted.
        /// </summary>
        /// <param name="targetNode">the node to execute this action on</param>
        /// <returns>Whether the target node can be deleted. If target node is null or parent node or forbid to be deleted return false.</returns>
        private static bool NavPaneCommand_Delete_CanExecute(ApwnBrowserNode targetNode)
        {
            // Root nodes (no parent) and nodes flagged DisableNewInContextMenu cannot be deleted.
            if ((null == targetNode) || (null == targetNode.Parent) || targetNode.NodeMetadata.DisableNewInContextMenu)
            {
                return false;
            }
            else
            {
                // A node whose resolved path equals its parent's cannot be deleted; the same test
                // appears in every predicate below that requires a parent.
                if (targetNode.DataPathResolved == targetNode.Parent.DataPathResolved)
                {
                    return false;
                }
                else
                {
                    ApwnDocument doc = targetNode.UnityContainer.Resolve<IApwnDocument>() as ApwnDocument;
                    if (doc?.Case == null || !doc.IsSimNotRunning)
                    {
                        return false;
                    }
                    string sPath = targetNode.DataPathResolved;
                    // Units sets whose last path segment is exactly ENG, MET or SI are protected:
                    // "...SI" is refused, while "...SI2" goes on to the later checks.
                    if(targetNode.NodeType == @"UNITS-SET")
                    {
                        string sLibPath =string.Empty;
                        sLibPath = sPath.Substring(sPath.LastIndexOf(@".") + 1);
                        if ((sLibPath == @"ENG") || (sLibPath == @"MET") || (sLibPath == @"SI"))
                        {
                            return false;
                        }                   
                    }
                    // Built-in stream group names are protected, compared case-insensitively by
                    // IsBuiltinStreamGroup.
                    if(targetNode!=null && targetNode.NodeType == @"STREAM-GROUP")
                    {
                        string groupName = string.Empty;
                        groupName = sPath.Substring(sPath.LastIndexOf(@".") + 1);
                        if (IsBuiltinStreamGroup(groupName)) return false;
                    }

					// PC-CALC nodes that pass the earlier checks are always deletable, without an
					// attribute query.
					if ( ( targetNode != null ) && ( targetNode.NodeType == @"PC-CALC" ) )
					{
						return true ;
					}

                    // Every other node is deletable when its delete attribute, read through
                    // NodeCanDoOperation, is non-null and non-zero; a missing native node gives
                    // false.
                    return NodeCanDoOperation(doc.Case.InvokeAction(@"Top.appModelV8.Custom Actions", @"HappNode", sPath) as IHNode, NodeOpCode.NODE_OP_DELETE);
                }
            }
        }

        /// <summary>
        /// Matches the fixed group names ignoring case with the invariant culture, so "feeds" and
        /// "Tears" return true while "Feed" returns false.
        /// </summary>
        private static bool IsBuiltinStreamGroup(string name)
        {
            if (name.Equals("ALL", StringComparison.InvariantCultureIgnoreCase)
                || name.Equals("FEEDS", StringComparison.InvariantCultureIgnoreCase)
                || name.Equals("INITIAL", StringComparison.InvariantCultureIgnoreCase)
                || name.Equals("PRODUCTS", StringComparison.InvariantCultureIgnoreCase)
                || name.Equals("TEARS", StringComparison.InvariantCultureIgnoreCase)
                || name.Equals("BOUNDARY", StringComparison.InvariantCultureIgnoreCase)
                || name.Equals("CHARGE", StringComparison.InvariantCultureIgnoreCase))
                return true;
            return false;
        }
        /// <summary>
        /// Rename the selected item on tree view by given node.
        /// </summary>
        /// <param name="targetNode">the node to execute this action on</param>
        private static void NavPaneCommand_Rename_Executed(ApwnBrowserNode targetNode)
        {
            if (targetNode != null)
            {
                string path = targetNode.DataPathResolved;
                MMViewModel mmViewModel = targetNode.UnityContainer.Resolve<MMViewModel>();

                // The parent path and leaf id are taken from the old path before the dialog runs,
                // so the parent path stays valid after the rename.
                var parentPath = CxsPath.ParentPath(path);
                var id = CxsPath.LeafId(path);
                List<string> oldIds = new List<string>();
                oldIds.Add(id);

                // newId starts as the old id and the dialog updates it by ref; if it comes back
                // unchanged, the steps below run with the old id.
                var newId = id; 
                mmViewModel.ShowRenameChildDialog(parentPath, ref newId);

                // Get Unity container from System Run Time
                var shellApp = targetNode.UnityContainer.Resolve<IShellApplication>();

                if (null != shellApp)
                {
                    // Only screens in the active shell window are updated; forms open in other
                    // windows keep their previous "main" parameter.
                    var window = shellApp.ActiveWindow;    
                    if (null != window)
                    {
                        // Select screens that the obejct id been renamed. 
                        // Note the obeject been renamed MUST be the main. 

                        IEnumerable<ScreenContentControl> screenControls =
                            window.SelectScreens(sc =>
                            {
                                // A screen is selected when its subject is an
                                // ApwnFormScreenSubject whose "main" parameter equals the old path
                                // captured before the dialog.
                                ApwnFormScreenSubject subject = sc.ScreenSubject as ApwnFormScreenSubject;
                                if ((null != subject) && (null != subject.ShowFormArgs) && (null != subject.ShowFormArgs.Parameters) &&
                                    subject.ShowFormArgs.Parameters.ContainsKey(@"main") && (subject.ShowFormArgs.Parameters[@"main"].ToString() == path))
                                {
                                    return true;
                                }
                                return false;
                            });

                        if (null != screenControls)
                        {
                            foreach (ScreenContentControl screenControl in screenControls)
                            {
                                ApwnFormScreenSubject subject = screenControl.ScreenSubject as ApwnFormScreenSubject;
                                if ((null != subject) && (null != subject.ShowFormArgs) && (null != subject.ShowFormArgs.Parameters) &&
                                    subject.ShowFormArgs.Parameters.ContainsKey(@"main"))
                                {
                                    // The "main" parameter is rewritten to the parent path
                                    // combined with the new id, so the open forms follow the
                                    // renamed object.
                                    subject.ShowFormArgs.Parameters[@"main"] = CxsPath.CombinePathAndId(parentPath, newId);
                                }
                            }
                        }
                    }
                }
                // Children of a path ending in "Objective" also notify EOObjective with both the
                // new id and the old id.
                if (parentPath.EndsWith(@"Objective"))
                {                    
                    mmViewModel.EOObjective(EOEventOperation.Renamed, newId, null, null, id);
                }
            }
        }

        /// <summary>
        /// Determines whether the item can be renamed.
        /// </summary>
        /// <param name="targetNode">the node to execute this action on</param>
        /// <returns>Whether the target node can be renamed. If target node is null or parent node or forbid to be renamed return false.</returns>
        private static bool NavPaneCommand_Rename_CanExecute(ApwnBrowserNode targetNode)
        {
            // These are the same front checks as Delete: a null node, a root node or a node
            // flagged DisableNewInContextMenu cannot be renamed.
            if ((null == targetNode) || (null == targetNode.Parent) || targetNode.NodeMetadata.DisableNewInContextMenu)
            {
                return false;
            }
            else
            {
                if (targetNode.DataPathResolved == targetNode.Parent.DataPathResolved)
                {
                    return false;
                }
                var temppath = targetNode.DataPathResolved;

                // Because && binds tighter than ||, this reads as a UNITS-SET whose path contains
                // ENG, MET or SI, or any "T - DEPENDENT" node, or a path ending
                // ".Components.Comp-Lists.GLOBAL". Contains searches the whole path, so a units
                // set named "SIMPLE" is refused as well.
                if (targetNode.NodeType == @"UNITS-SET" && (temppath.Contains(@"ENG") || temppath.Contains(@"MET") || temppath.Contains(@"SI")) ||
                    targetNode.NodeType == @"T - DEPENDENT" || temppath.EndsWith(@".Components.Comp-Lists.GLOBAL"))
                {
                    return false;
                }
               
                if (targetNode != null && targetNode.NodeType == @"STREAM-GROUP")
                {
                    string groupName = string.Empty;
                    groupName = temppath.Substring(temppath.LastIndexOf(@".") + 1);
                    if (IsBuiltinStreamGroup(groupName)) return false;
                }
               
                ApwnDocument doc = targetNode.UnityContainer.Resolve<IApwnDocument>() as ApwnDocument;
                // Renaming is unavailable with no case or while the simulation is running.
                if (doc?.Case == null || !doc.IsSimNotRunning)
                {
                    return false;
                }
                bool bReturnResult = false;
                CxsDataProvider mProvider= targetNode.UnityContainer.Resolve<CxsDataProvider>();
                string parentPath = CxsPath.ParentPath(temppath);

                // The RenameChild action status on the parent is asked first; when it cannot be
                // invoked, the node's own can_enter_id property decides, and a null reply means
                // false.
                bReturnResult = CxsConverter.ValueToActionStatusDetails(mProvider.BatchGet(parentPath, @"action_status", @"RenameChild")).CanInvoke;

                if(!bReturnResult)
                {
                   
                    bReturnResult = CxsConverter.ValueToBoolean(mProvider.BatchGet(temppath, @"can_enter_id", null)) ?? false;
                   
                }
                // Nodes flagged IsDesignSpecInRadfrac or IsVaryInRadfrac are always refused,
                // whatever the checks above found.
                if (targetNode.IsDesignSpecInRadfrac || targetNode.IsVaryInRadfrac)
                {
                    bReturnResult = false;
                }
				
                return bReturnResult;
            }
        }

        /// <summary>
        /// Hide the item on tree view by given node.
        /// </summary>
        /// <param name="targetNode">the node to execute this action on</param>
        private static void NavPaneCommand_Hide_Executed(ApwnBrowserNode targetNode)
        {
            // Hide acts only on a non-null node with a case and a stopped simulation.
            if (targetNode != null)
            {
                ApwnDocument doc = targetNode.UnityContainer.Resolve<IApwnDocument>() as ApwnDocument;
                if (doc?.Case == null || !doc.IsSimNotRunning)
                {
                    return;
                }
                string path = targetNode.DataPathResolved;
                // The native node is fetched only to confirm that it exists before hiding.
                IHNode thisNode = doc.Case.InvokeAction(@"Top.appModelV8.Custom Actions", @"HappNode", path) as IHNode;
                MMViewModel mmViewModel = targetNode.UnityContainer.Resolve<MMViewModel>();

                string parentPath = CxsPath.ParentPath(path);
                string id = CxsPath.LeafId(path);
                var ids = new List<string>{ id };
                if (null != thisNode)
                {
                    // Hiding is done on the parent path with a one-element id list.
                    mmViewModel.HideNodeChildren(parentPath, ids);
                }
            }
        }

        /// <summary>
        /// Determines whether the item can be hidden.
        /// </summary>
        /// <param name="targetNode">the node to execute this action on</param>
        /// <returns>Whether the target node can be hidden. If target node is null or parent node or forbid to be hidden return false.</returns>
        private static bool NavPaneCommand_Hide_CanExecute(ApwnBrowserNode targetNode)
        {
            // Unlike Delete and Rename, Hide does not look at DisableNewInContextMenu.
            if ((null == targetNode) || (null == targetNode.Parent))
            {
                return false;
            }
            else
            {
                if (targetNode.DataPathResolved == targetNode.Parent.DataPathResolved)
                {
                    return false;
                }
                else
                {
                    ApwnDocument doc = targetNode.UnityContainer.Resolve<IApwnDocument>() as ApwnDocument;
                    if (doc?.Case == null || !doc.IsSimNotRunning)
                    {
                        return false;
                    }
                    string path = targetNode.DataPathResolved;
                    IHNode thisNode = doc.Case.InvokeAction(@"Top.appModelV8.Custom Actions", @"HappNode", path) as IHNode;
                    bool bReturnResult = false;
                    // The hide attribute decides first; the two Radfrac flags below can still turn
                    // a true result into false.
                    bReturnResult = NodeCanDoOperation(thisNode, NodeOpCode.NODE_OP_HIDE);
                    if (targetNode.IsDesignSpecInRadfrac || targetNode.IsVaryInRadfrac)
                    {
                        bReturnResult = false;
                    }
                    return bReturnResult;
                }
            }
        }

        /// <summary>
        /// Reveal the item on tree view by given node.
        /// </summary>
        /// <param name="targetNode">the node to execute this action on</param>
        private static void NavPaneCommand_Reveal_Executed(ApwnBrowserNode targetNode)
        {
            if (targetNode != null)
            {
                ApwnDocument doc = targetNode.UnityContainer.Resolve<IApwnDocument>() as ApwnDocument;
                if (doc?.Case == null || !doc.IsSimNotRunning)
                {
                    return;
                }
                string path = targetNode.DataPathResolved;
                MMViewModel mmViewModel = targetNode.UnityContainer.Resolve<MMViewModel>();

                // The reveal dialog is opened on the node's own path, while Hide works on the
                // parent path.
                mmViewModel.ShowRevealNodeDialog(path);
                mmViewModel.UpdateDisplay();
                // The display is refreshed after the dialog closes, whatever the user chose in it.
                mmViewModel.UpdateAll(); // Must do this to make the nav tree shows reveal, which denotes user unsaved changes to application. Command Mode.
            }
        }

        /// <summary>
        /// Determines whether the item can be revealed.
        /// </summary>
        /// <param name="targetNode">the node to execute this action on</param>
        /// <returns>Whether the target node can be revealed. If target node is null or parent node or forbid to be revealed return false.</returns>
        private static bool NavPaneCommand_Reveal_CanExecute(ApwnBrowserNode targetNode)
        {
            if ((null == targetNode) || (null == targetNode.Parent))
            {
                return false;
            }
            else
            {
                if (targetNode.DataPathResolved == targetNode.Parent.DataPathResolved)
                {
                    return false;
                }
                else
                {
                    ApwnDocument doc = targetNode.UnityContainer.Resolve<IApwnDocument>() as ApwnDocument;
                    if (doc?.Case == null || !doc.IsSimNotRunning)
                    {
                        return false;
                    }
                    string path = targetNode.DataPathResolved;
                    IHNode thisNode = doc.Case.InvokeAction(@"Top.appModelV8.Custom Actions", @"HappNode", path) as IHNode;
                    bool bReturnResult = false;
                    // The reveal attribute decides, and the two Radfrac flags override it to
                    // false.
                    bReturnResult = NodeCanDoOperation(thisNode, NodeOpCode.NODE_OP_REVEAL);
                    if (targetNode.IsDesignSpecInRadfrac || targetNode.IsVaryInRadfrac)
                    {
                        bReturnResult = false;
                    }

                    return bReturnResult;
                }
            }
        }

        /// <summary>
        /// Clear the item on tree view by given node.
        /// </summary>
        /// <param name="targetNode">the node to execute this action on</param>
        private static void NavPaneCommand_Clear_Executed(ApwnBrowserNode targetNode)
        {
            if (targetNode != null)
            {
                ApwnDocument doc = targetNode.UnityContainer.Resolve<IApwnDocument>() as ApwnDocument;
                if (doc?.Case == null || !doc.IsSimNotRunning)
                {
                    return;
                }
                string path = targetNode.DataPathResolved;

                // For "Hierarchy" nodes the ".Data" child is cleared instead;
                // "Top.appModelV8.Blocks.H1" becomes "Top.appModelV8.Blocks.H1.Data".
                if (targetNode.NodeType == @"Hierarchy")
                {
                   path += @".Data";
                }

                IHNode thisNode = doc.Case.InvokeAction(@"Top.appModelV8.Custom Actions", @"HappNode", path) as IHNode;

                string sLibPath = @"";
                // The last path segment picks the behaviour; only a segment of exactly "Streams"
                // gets the option dialog.
                sLibPath = path.Substring(path.LastIndexOf(@".") + 1);
                if (sLibPath == @"Streams")
                {
                    StreamClearOption clearOption = new StreamClearOption();
                    clearOption.Owner = System.Windows.Application.Current.MainWindow;
                    clearOption.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    // Cancelling the stream dialog returns without clearing or refreshing.
                    bool? result = clearOption.ShowDialog();
                    if ((result != null) && (true == result))
                    {
                        NodeHelper nodeHelper = new NodeHelper();
                        // RMBClear2 receives the option chosen in the dialog; the dirty event is
                        // raised only when it returns 1.
                        int returnCode = nodeHelper.RMBClear2(thisNode, clearOption.OptionCode);
                        nodeHelper.Dispose();
                        if(1 == returnCode)
                        {
                            SetDirtyFlag();
                        }
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    // Every other node is cleared directly and the dirty event is always raised
                    // afterwards.
                    thisNode.Clear();
                    SetDirtyFlag();
                }
                // Both successful branches end with the same display refresh.
                MMViewModel mmViewModel = targetNode.UnityContainer.Resolve<MMViewModel>();
                mmViewModel.UpdateDisplay();
                mmViewModel.UpdateAll(); // Must do this to make the nav tree shows clear, which denotes user unsaved changes to application. Command Mode.
            }
        }

        /// <summary>
        /// Determines whether the item can be cleared.
        /// </summary>
        /// <param name="targetNode">the node to execute this action on</param>
        /// <returns>Whether the target node can be cleared. If target node is null or parent node or forbid to be cleared return false.</returns>
        private static bool NavPaneCommand_Clear_CanExecute(ApwnBrowserNode targetNode)
        {
            if ((null == targetNode) || (null == targetNode.Parent))
            {
                return false;
            }
            else
            {
                if (targetNode.DataPathResolved == targetNode.Parent.DataPathResolved)
                {
                    return false;
                }
                else
                {
                    ApwnDocument doc = targetNode.UnityContainer.Resolve<IApwnDocument>() as ApwnDocument;
                    if (doc?.Case == null || !doc.IsSimNotRunning)
                    {
                        return false;
                    }
                    string path = targetNode.DataPathResolved;
                    // The predicate applies the same ".Data" mapping as the Execute method, so
                    // both look at the same native node.
                    if (targetNode.NodeType == @"Hierarchy")
                    {
                        path += @".Data";
                    }
                    bool bReturnResult = false;
                    IHNode thisNode = doc.Case.InvokeAction(@"Top.appModelV8.Custom Actions", @"HappNode", path) as IHNode;
                    // A missing native node means nothing can be cleared.
                    if (null == thisNode)
                    {
                        return false;
                    }
                    bReturnResult = NodeCanDoOperation(thisNode, NodeOpCode.NODE_OP_CLEAR);
                    string sLibPath = @"";
                    sLibPath = path.Substring(path.LastIndexOf(@".") + 1);
                    // A "Streams" collection with at least one element can always be cleared, even
                    // when its clear attribute is zero; for example, 3 streams with attribute 0
                    // give true.
                    if (sLibPath == @"Streams")
                    {
                        if (thisNode.Elements.Count > 0)
                        {
                            return true;
                        }
                    }
                    return bReturnResult;
                }
            }
        }

        /// <summary>
        /// Import the item on tree view by given node.
        /// </summary>
        /// <param name="targetNode">the node to execute this action on</param>
        private static void NavPaneCommand_Import_Executed(ApwnBrowserNode targetNode)
        {
            if (targetNode != null)
            {
                ApwnDocument doc = targetNode.UnityContainer.Resolve<IApwnDocument>() as ApwnDocument;
                if (doc?.Case == null || !doc.IsSimNotRunning)
                {
                    return;
                }
                string path = targetNode.DataPathResolved;

                IHNode thisNode = doc.Case.InvokeAction(@"Top.appModelV8.Custom Actions", @"HappNode", path) as IHNode;

                // Nothing is imported when the native node cannot be found; RMBImport runs the
                // import for that node.
                if (thisNode != null)
                {
                    NodeHelper nodeHelper = new NodeHelper();
                    nodeHelper.RMBImport(thisNode);
                    nodeHelper.Dispose();
                }
            }
        }

        /// <summary>
        /// Determines whether the item can be imported.
        /// </summary>
        /// <param name="targetNode">the node to execute this action on</param>
        /// <returns>Whether the target node can be imported. If target node is null or parent node or forbid to be imported return false.</returns>
        private static bool NavPaneCommand_Import_CanExecute(ApwnBrowserNode targetNode)
        {
            if ((null == targetNode) || (null == targetNode.Parent))
            {
                return false;
            }
            else
            {
                if (targetNode.DataPathResolved == targetNode.Parent.DataPathResolved)
                {
                    return false;
                }
                else
                {
                    ApwnDocument doc = targetNode.UnityContainer.Resolve<IApwnDocument>() as ApwnDocument;
                    if (doc?.Case == null || !doc.IsSimNotRunning)
                    {
                        return false;
                    }
                    string path = targetNode.DataPathResolved;
                    IHNode thisNode = doc.Case.InvokeAction(@"Top.appModelV8.Custom Actions", @"HappNode", path) as IHNode;
                    bool bReturnResult = false;
                    bReturnResult = NodeCanDoOperation(thisNode, NodeOpCode.NODE_OP_IMPORT);
                    return bReturnResult;
                }
            }
        }

        /// <summary>
        /// Export the item on tree view by given node.
        /// </summary>
        /// <param name="targetNode">the node to execute this action on</param>
        private static void NavPaneCommand_Export_Executed(ApwnBrowserNode targetNode)
        {
            if (targetNode != null)
            {
                ApwnDocument doc = targetNode.UnityContainer.Resolve<IApwnDocument>() as ApwnDocument;
                // Export checks only for a case here; the predicate additionally checks whether
                // the simulation is running.
                if (doc?.Case == null)
                {
                    return;
                }
                string path = targetNode.DataPathResolved;

                IHNode thisNode = doc.Case.InvokeAction(@"Top.appModelV8.Custom Actions", @"HappNode", path) as IHNode;

                if (thisNode != null)
                {
                    // Export is called with an empty string argument on the native node.
                    thisNode.Export(string.Empty);
                }
            }
        }

        /// <summary>
        /// Determines whether the item can be exported.
        /// </summary>
        /// <param name="targetNode">the node to execute this action on</param>
        /// <returns>Whether the target node can be exported. If target node is null or parent node or forbid to be exported return false.</returns>
        private static bool NavPaneCommand_Export_CanExecute(ApwnBrowserNode targetNode)
        {
            // Children of paths ending ".Batch Process Plots" or ".Controllers" are never
            // exportable.
            if ((null == targetNode) || (null == targetNode.Parent) || (targetNode.Parent.DataPathResolved.EndsWith(@".Batch Process Plots")||
                targetNode.Parent.DataPathResolved.EndsWith(@".Controllers")))
            {
                return false;
            }
            else
            {
                if (targetNode.DataPathResolved == targetNode.Parent.DataPathResolved)
                {
                    return false;
                }
                else
                {
                    ApwnDocument doc = targetNode.UnityContainer.Resolve<IApwnDocument>() as ApwnDocument;
                    if (doc?.Case == null || !doc.IsSimNotRunning)
                    {
                        return false;
                    }
                    string path = targetNode.DataPathResolved;
                    IHNode thisNode = doc.Case.InvokeAction(@"Top.appModelV8.Custom Actions", @"HappNode", path) as IHNode;
                    bool bReturnResult = false;
                    // Otherwise export depends on the node's export attribute being non-null and
                    // non-zero.
                    bReturnResult = NodeCanDoOperation(thisNode, NodeOpCode.NODE_OP_EXPORT);
                    return bReturnResult;
                }
            }
        }

        /// <summary>
        /// Import the EO variables on for the item on tree view by given node.
        /// </summary>
        /// <param name="targetNode">the node to execute this action on</param>
        private static void NavPaneCommand_ImportEOVar_Executed(ApwnBrowserNode targetNode)
        {
            if (targetNode != null)
            {
                ApwnDocument doc = targetNode.UnityContainer.Resolve<IApwnDocument>() as ApwnDocument;
                if (doc?.Case == null || !doc.IsSimNotRunning)
                {
                    return;
                }
                string path = targetNode.DataPathResolved;

                IHNode thisNode = doc.Case.InvokeAction(@"Top.appModelV8.Custom Actions", @"HappNode", path) as IHNode;
                NodeHelper nodeHelper = new NodeHelper();
                if (thisNode != null)
                {
                    // RMBEOImport runs only for an existing native node.
                    nodeHelper.RMBEOImport(thisNode);
                }
                // All forms are updated after the import attempt, even when no native node was
                // found.
                doc.UpdateAllForms(new UpdateAllEventArgs(), null);
            }
        }

        /// <summary>
        /// Determines whether the EO variables can be imported for the item.
        /// </summary>
        /// <param name="targetNode">the node to execute this action on</param>
        /// <returns>Whether the target node can have variables to be imported. If target node is null or parent node or forbid to be imported return false.</returns>
        private static bool NavPaneCommand_ImportEOVar_CanExecute(ApwnBrowserNode targetNode)
        {
            if ((null == targetNode) || (null == targetNode.Parent))
            {
                return false;
            }
            else
            {
                if (targetNode.DataPathResolved == targetNode.Parent.DataPathResolved)
                {
                    return false;
                }
                else
                {
                    ApwnDocument doc = targetNode.UnityContainer.Resolve<IApwnDocument>() as ApwnDocument;
                    if (doc?.Case == null || !doc.IsSimNotRunning)
                    {
                        return false;
                    }
                    string path = targetNode.DataPathResolved;
                    IHNode thisNode = doc.Case.InvokeAction(@"Top.appModelV8.Custom Actions", @"HappNode", path) as IHNode;
                    bool bReturnResult = false;
                    // The EO import check reads a type attribute and then an enabled attribute, as
                    // NodeCanDoOperation's EOIMPORT case shows.
                    bReturnResult = NodeCanDoOperation(thisNode, NodeOpCode.NODE_OP_EOIMPORT);
                    return bReturnResult;
                }
            }
        }

        /// <summary>
        /// Export the EO variables for the item on tree view by given node.
        /// </summary>
        /// <param name="targetNode">the node to execute this action on</param>
        private static void NavPaneCommand_ExportEOVar_Executed(ApwnBrowserNode targetNode)
        {
            if (targetNode != null)
            {
                ApwnDocument doc = targetNode.UnityContainer.Resolve<IApwnDocument>() as ApwnDocument;
                if (doc?.Case == null)
                {
                    return;
                }
                string path = targetNode.DataPathResolved;

                IHNode thisNode = doc.Case.InvokeAction(@"Top.appModelV8.Custom Actions", @"HappNode", path) as IHNode;
                NodeHelper nodeHelper = new NodeHelper();
                if (thisNode != null)
                {
                    // EO export runs only for an existing native node; unlike import, no form
                    // update follows.
                    nodeHelper.RMBEOExport(thisNode);
                }
            }
        }

        /// <summary>
        /// Determines whether the EO variables can be exported for the item.
        /// </summary>
        /// <param name="targetNode">the node to execute this action on</param>
        /// <returns>Whether the target node can have EO variables to be exported. If target node is null or parent node or forbid to be exported return false.</returns>
        private static bool NavPaneCommand_ExportEOVar_CanExecute(ApwnBrowserNode targetNode)
        {
            if ((null == targetNode) || (null == targetNode.Parent))
            {
                return false;
            }
            else
            {
                if (targetNode.DataPathResolved == targetNode.Parent.DataPathResolved)
                {
                    return false;
                }
                else
                {
                    ApwnDocument doc = targetNode.UnityContainer.Resolve<IApwnDocument>() as ApwnDocument;
                    if (doc?.Case == null || !doc.IsSimNotRunning)
                    {
                        return false;
                    }
                    string path = targetNode.DataPathResolved;
                    IHNode thisNode = doc.Case.InvokeAction(@"Top.appModelV8.Custom Actions", @"HappNode", path) as IHNode;
                    bool bReturnResult = false;
                    // The same two-attribute test decides EO export as EO import.
                    bReturnResult = NodeCanDoOperation(thisNode, NodeOpCode.NODE_OP_EOEXPORT);
                    return bReturnResult;
                }
            }
        }

        /// <summary>
        /// Check if a node can do certain operation based on the attributes associated with the node.
        /// </summary>
        /// <param name="curNode">the IHNode instance on which check needs to be performed</param>
        /// <param name="eOpCode">The type of operation specified for the IHNode instance</param>
        /// <returns>Whether the operation can be performed on the node</returns>
        private static bool NodeCanDoOperation2(IHNode2 curNode, NodeOpCode eOpCode)
        {
            if (null == curNode)
            {
                return false;
            }

            bool bCanDoOp = false;
            int eCode = -1;
            NodeHelper helper = new NodeHelper();

            if (eOpCode != NodeOpCode.NODE_OP_CLEAR)
            {
                return false;
            }

            eCode = helper.GetCode((int)NodeOpCode.NODE_OP_CLEAR);
            var sMode = curNode[(short)eCode];
            if ((sMode == null) || (sMode == 0))
            {
                bCanDoOp = false;
            }
            else
            {
                bCanDoOp = true;
            }

            return bCanDoOp;
        }

        /// <summary>
        /// Maps an operation to an attribute index through NodeHelper.GetCode and reads that
        /// attribute from the native node. Most operations fall through to the shared test at the
        /// end; ENABLE and the two EO operations decide inside their cases.
        /// </summary>
        private static bool NodeCanDoOperation(IHNode curNode, NodeOpCode eOpCode)
        {
            // A missing native node allows no operation, which is why the predicates can pass the
            // lookup result straight in.
            if (null == curNode)
            {
                return false;
            }
            bool bCanDoOp = false;
            int eCode = -1;
            NodeHelper helper = new NodeHelper();

            switch (eOpCode)
            {
                case NodeOpCode.NODE_OP_ADD:
                    eCode = helper.GetCode((int)NodeOpCode.NODE_OP_ADD);
                    break;
                case NodeOpCode.NODE_OP_DELETE:
                    eCode = helper.GetCode((int)NodeOpCode.NODE_OP_DELETE);
                    break;
                case NodeOpCode.NODE_OP_RENAME:
                    eCode = helper.GetCode((int)NodeOpCode.NODE_OP_RENAME);
                    break;
                case NodeOpCode.NODE_OP_HIDE:
                    eCode = helper.GetCode((int)NodeOpCode.NODE_OP_HIDE);
                    break;
                case NodeOpCode.NODE_OP_REVEAL:
                    eCode = helper.GetCode((int)NodeOpCode.NODE_OP_REVEAL);
                    break;
                case NodeOpCode.NODE_OP_PASTE:
                    eCode = helper.GetCode((int)NodeOpCode.NODE_OP_PASTE);
                    break;
                case NodeOpCode.NODE_OP_COPY:
                    eCode = helper.GetCode((int)NodeOpCode.NODE_OP_COPY);
                    break;
                case NodeOpCode.NODE_OP_CLEAR:
                    eCode = helper.GetCode((int)NodeOpCode.NODE_OP_CLEAR);
                    break;
                case NodeOpCode.NODE_OP_REORDER:
                    eCode = helper.GetCode((int)NodeOpCode.NODE_OP_REORDER);
                    break;
                case NodeOpCode.NODE_OP_IMPORT:
                    eCode = helper.GetCode((int)NodeOpCode.NODE_OP_IMPORT);
                    break;
                case NodeOpCode.NODE_OP_EXPORT:
                    eCode = helper.GetCode((int)NodeOpCode.NODE_OP_EXPORT);
                    break;
                case NodeOpCode.NODE_OP_APPEND:
                    eCode = helper.GetCode((int)NodeOpCode.NODE_OP_APPEND);
                    break;
                // ENABLE returns from inside its case: null gives false, while any value other
                // than 2 or 67 gives true. A value of 1 gives true, and 2 gives false.
                case NodeOpCode.NODE_OP_ENABLE:
                    {
                        eCode = helper.GetCode((int)NodeOpCode.NODE_OP_ENABLE);
                        var sMode = curNode.AttributeValue[(short)eCode];
                        if (sMode == null)
                        {
                            return false;
                        }
                        if ((sMode != 2) && (sMode != 67))
                        {
                            return true;
                        }
                        return false;
                    }
                case NodeOpCode.NODE_OP_ACTIVESTATE:
                    eCode = helper.GetCode((int)NodeOpCode.NODE_OP_ACTIVESTATE);
                    break;
                // The EO operations skip GetCode: the atrErichtype attribute type must check out
                // first, then the atrEnabled value through the helper decides.
                case NodeOpCode.NODE_OP_EOIMPORT:
                case NodeOpCode.NODE_OP_EOEXPORT:
                    short shCoderichtype = 0;
                    shCoderichtype = (short)BelneLia.LanroVex.Happ.AtRender.atrErichtype;
                    if (helper.NodeGetAttributeTypeForEOExportImport(curNode, shCoderichtype))
                    {
                        shCoderichtype = (short)BelneLia.LanroVex.Happ.AtRender.atrEnabled;
                        return helper.NodeGetAttributeValueForEOExportImport(curNode, shCoderichtype);
                    }
                    return false;
                case NodeOpCode.NODE_OP_RECONCILE:
                case NodeOpCode.NODE_OP_EOERROR:
                    break;
                // Reached only by values outside the named members, since every named member has
                // its own case.
                default:
                    return false;
            }

            // Shared test: a null or zero attribute value forbids the operation and any other
            // value allows it, so 1 gives true and 0 gives false.
            var theObj = curNode.AttributeValue[(short)eCode];
            if ((theObj == null) || (theObj == 0))
            {
                bCanDoOp = false;
            }
            else
            {
                bCanDoOp = true;
            }
            return bCanDoOp;
        }

        /// <summary>
        /// append the item on tree view by given node.
        /// </summary>
        /// <param name="targetNode">the node to execute this action on</param>
        private static void NavPaneCommand_ApendToTemplate_Executed(ApwnBrowserNode targetNode)
        {
            if (targetNode != null)
            {
                // The document comes from the node's DocumentResolved rather than from the
                // container, unlike the other commands.
                ApwnDocument doc = targetNode.DocumentResolved as ApwnDocument;
                if (doc?.Case == null || !doc.IsSimNotRunning)
                {
                    return;
                }
                string path = targetNode.DataPathResolved;

                IHNode thisNode = doc.Case.InvokeAction(@"Top.appModelV8.Custom Actions", @"HappNode", path) as IHNode;

                // Appending needs both a root model and a native node; the model library presenter
                // does the work.
                if (doc.RootModel != null && thisNode != null)
                {
                    IModelLibraryPresenter modelPresenter = targetNode.UnityContainer.Resolve<IModelLibraryPresenter>();
                    modelPresenter.AppendToTemplate(doc.RootModel, thisNode);
                }
            }
        }

        /// <summary>
        /// Determines whether the item can be appended.
        /// </summary>
        /// <param name="targetNode">the node to execute this action on</param>
        /// <returns>Whether the target node can be appended to the template. If target node is null or parent node or cannot be appended return false.</returns>
        private static bool NavPaneCommand_ApendToTemplate_CanExecute(ApwnBrowserNode targetNode)
        {
            if ((null == targetNode) || (null == targetNode.Parent))
            {
                return false;
            }
            else
            {
                if (targetNode.DataPathResolved == targetNode.Parent.DataPathResolved)
                {
                    return false;
                }
                else
                {
                    ApwnDocument doc = targetNode.DocumentResolved as ApwnDocument;
                    if (doc?.Case == null || !doc.IsSimNotRunning)
                    {
                        return false;
                    }
                    string path = targetNode.DataPathResolved;
                    IHNode thisNode = doc.Case.InvokeAction(@"Top.appModelV8.Custom Actions", @"HappNode", path) as IHNode;
                    // The && chain short-circuits, so the presenter is resolved only when both the
                    // root model and the native node exist.
                    return doc.RootModel != null && thisNode != null && targetNode.UnityContainer.Resolve<IModelLibraryPresenter>().CanAppendToTemplate(doc.RootModel, thisNode);
                }
            }
        }

        /// <summary>
        /// Reorder the item on tree view by given node.
        /// </summary>
        /// <param name="targetNode">the node to execute this action on</param>
        private static void NavPaneCommand_Reorder_Executed(ApwnBrowserNode targetNode)
        {
            if (targetNode != null)
            {
                ApwnDocument doc = targetNode.UnityContainer.Resolve<IApwnDocument>() as ApwnDocument;
                if (doc?.Case == null || !doc.IsSimNotRunning)
                {
                    return;
                }
                string path = targetNode.DataPathResolved;

                IHNode thisNode = doc.Case.InvokeAction(@"Top.appModelV8.Custom Actions", @"HappNode", path) as IHNode;
                if (thisNode != null)
                {
                    // Reorder is called on the node's element collection with the argument 0.
                    thisNode.Elements.Reorder(0);
                }
            }
        }

        /// <summary>
        /// Determines whether the item can be reordered.
        /// </summary>
        /// <param name="targetNode">the node to execute this action on</param>
        /// <returns>Whether the target node can be reordered. If target node is null or parent node or forbid to be reorder return false.</returns>
        private static bool NavPaneCommand_Reorder_CanExecute(ApwnBrowserNode targetNode)
        {
            if ((null == targetNode) || (null == targetNode.Parent))
            {
                return false;
            }
            else
            {
                if (targetNode.DataPathResolved == targetNode.Parent.DataPathResolved)
                {
                    return false;
                }
                else
                {
                    ApwnDocument doc = targetNode.UnityContainer.Resolve<IApwnDocument>() as ApwnDocument;
                    if (doc?.Case == null || !doc.IsSimNotRunning)
                    {
                        return false;
                    }
                    string path = targetNode.DataPathResolved;
                    IHNode thisNode = doc.Case.InvokeAction(@"Top.appModelV8.Custom Actions", @"HappNode", path) as IHNode;
                    bool bReturnResult = false;
                    // The reorder attribute decides, through the shared non-null and non-zero
                    // test.
                    bReturnResult = NodeCanDoOperation(thisNode, NodeOpCode.NODE_OP_REORDER);
                    return bReturnResult;
                }
            }
        }

        /// <summary>
        /// Reconcile the item on tree view by given node.
        /// </summary>
        /// <param name="targetNode">the node to execute this action on</param>
        private static void NavPaneCommand_Reconcile_Executed(ApwnBrowserNode targetNode)
        {
            if (targetNode != null)
            {
                ApwnDocument doc = targetNode.UnityContainer.Resolve<IApwnDocument>() as ApwnDocument;
                if (doc?.Case == null || !doc.IsSimNotRunning)
                {
                    return;
                }
                string path = targetNode.DataPathResolved;

                string sParentPath = string.Empty;
                // The parent path is kept so that a single block under a ".Blocks" collection can
                // be recognised later.
                if (null != targetNode.Parent)
                {
                    sParentPath = targetNode.Parent.DataPathResolved;
                }

                IHNode thisNode = doc.Case.InvokeAction(@"Top.appModelV8.Custom Actions", @"HappNode", path) as IHNode;
                NodeHelper nodeHelper = new NodeHelper();

                uint code = 0;
                bool bIsHomotopy = false;
                bool bIsTypeH = false;
                bool bInvalidType = false;
                // NodeGetReconcileCode fills the code and three flags by ref. A false result
                // without an invalid type reconciles directly and returns. An invalid type opens
                // the dialog. A true result without an invalid type does neither, but still
                // reaches the dirty event and refresh at the end.
                if ((!nodeHelper.NodeGetReconcileCode(thisNode, ref code, ref bIsHomotopy, ref bIsTypeH, ref bInvalidType)) && !bInvalidType)
                {
                    thisNode.Reconcile((int)code);
                    SetDirtyFlag();
                    MMViewModel viewModel = targetNode.UnityContainer.Resolve<MMViewModel>();
                    viewModel.UpdateDisplay();
                    viewModel.UpdateAll();
                    return;
                }
                else if (bInvalidType)
                {
                    // The dialog receives the homotopy and type-H flags with two further false
                    // flags, and it is modal.
                    StreamReconcileDialog reconcileDialog = new StreamReconcileDialog(targetNode.UnityContainer, bIsHomotopy, bIsTypeH, false, false);
                    reconcileDialog.ShowDialog();
                    // Only an explicit true result continues; any other result falls through to
                    // the dirty event and refresh.
                    if (reconcileDialog.DialogResult != null && (bool)reconcileDialog.DialogResult)
                    {
                        int state_variables_for_before = -1;
                        int state_variables_for_after = -1;
                        // The tp radio is kept as the "before" value and the input radio as the
                        // "after" value. An "after" value of 1 turns on the snapshots, and the
                        // "before" value picks TP, TV or PV.
                        state_variables_for_before = reconcileDialog.m_tp_radio;
                        state_variables_for_after = reconcileDialog.m_input_radio;
                        // Every checkbox and radio choice is folded into one long code; 0 means
                        // there is nothing to reconcile.
                        code = (uint)nodeHelper.NodeGetReconcileLongCode(bIsHomotopy, bIsTypeH, false, reconcileDialog.m_feed_check,
                            reconcileDialog.m_tear_check, reconcileDialog.m_input_check, reconcileDialog.m_other_check, reconcileDialog.m_input_radio,
                            reconcileDialog.m_tp_radio, reconcileDialog.m_cf_radio, reconcileDialog.m_mimole_radio, reconcileDialog.m_cimole_radio);
                        if (code != 0)
                        {
                            Dictionary<string, string> dic_BeforeReconcile = new Dictionary<string, string>();
                            Dictionary<string, string> dic_AfterReconcile = new Dictionary<string, string>();
                            Dictionary<string, string> dic_AllCurrentNodes = new Dictionary<string, string>();
                            bool bIsLogicalObjectBlocks = false;
                            // The branch depends on the path: a last segment ".Blocks" goes to the
                            // block-collection traversal, ".Streams" to the stream collection, a
                            // parent ending ".Blocks" to the single-block traversal, and anything
                            // else to the plain reconcile. "Top.appModelV8.Blocks.B1" takes the
                            // third route.
                            if (path.Contains(".Blocks") && path.Substring(path.LastIndexOf(@".")) == @".Blocks")
                            {
                                // When "after" is 1, the nodes are captured before and after the
                                // reconcile, and SetReconcileNodesMixSpec then writes the mixed
                                // spec only on those whose captured value changed.
                                if (1 == state_variables_for_after)
                                {
                                    dic_AllCurrentNodes = MMPFSHelper.TraversalBlocksReconcileNodes(thisNode);
                                    foreach (string var in dic_AllCurrentNodes.Keys)
                                    {
                                        dic_BeforeReconcile.Add(var, dic_AllCurrentNodes[var]);
                                    }
                                    dic_AllCurrentNodes.Clear();
                                }
                                thisNode.Reconcile((int)code);
                                if (1 == state_variables_for_after)
                                {
                                    dic_AllCurrentNodes = MMPFSHelper.TraversalBlocksReconcileNodes(thisNode);
                                    foreach (string var in dic_AllCurrentNodes.Keys)
                                    {
                                        dic_AfterReconcile.Add(var, dic_AllCurrentNodes[var]);
                                    }
                                    dic_AllCurrentNodes.Clear();
                                    SetReconcileNodesMixSpec(targetNode, dic_BeforeReconcile, dic_AfterReconcile, state_variables_for_before);
                                }
                                // The flag marks the path as handled so that later branches skip
                                // it; the streams and single-block branches set it too.
                                bIsLogicalObjectBlocks = true;
                            }
                            if (!bIsLogicalObjectBlocks && path.Contains(".Streams") && path.Substring(path.LastIndexOf(@".")) == @".Streams")
                            {
                                CxsDataProvider provider = targetNode.UnityContainer.Resolve<CxsDataProvider>();
                                var tearsummaryresult = provider.BatchGet(@"Top.appModelV8.Results Summary.Conv-Sum.TEAR-SUMMARY.Output.BLKSTAT", @"value");
                                if (1 == state_variables_for_after)
                                {
                                    dic_AllCurrentNodes = MMPFSHelper.FindNodeStreamsReconcile(thisNode);
                                    foreach (string var in dic_AllCurrentNodes.Keys)
                                    {
                                        dic_BeforeReconcile.Add(var, dic_AllCurrentNodes[var]);
                                    }
                                    dic_AllCurrentNodes.Clear();
                                }
                                thisNode.Reconcile((int)code);

                                if (1 == state_variables_for_after)
                                {
                                    dic_AllCurrentNodes = MMPFSHelper.FindNodeStreamsReconcile(thisNode);
                                    foreach (string var in dic_AllCurrentNodes.Keys)
                                    {
                                        dic_AfterReconcile.Add(var, dic_AllCurrentNodes[var]);
                                    }
                                    dic_AllCurrentNodes.Clear();

                                    SetReconcileNodesMixSpec(targetNode, dic_BeforeReconcile, dic_AfterReconcile, state_variables_for_before);
                                }
                                bIsLogicalObjectBlocks = true;
                            }
                            // This branch tests the parent path; it is empty when the node has no
                            // parent, so this branch is then skipped.
                            if (!bIsLogicalObjectBlocks && sParentPath.Contains(".Blocks") && sParentPath.Substring(sParentPath.LastIndexOf(@".")) == @".Blocks")
                            {
                                if (1 == state_variables_for_after)
                                {
                                    dic_AllCurrentNodes = MMPFSHelper.TraversalBlockReconcileNodes(thisNode);
                                    foreach (string var in dic_AllCurrentNodes.Keys)
                                    {
                                        dic_BeforeReconcile.Add(var, dic_AllCurrentNodes[var]);
                                    }
                                    dic_AllCurrentNodes.Clear();
                                }
                                thisNode.Reconcile((int)code);
                                if (1 == state_variables_for_after)
                                {
                                    dic_AllCurrentNodes = MMPFSHelper.TraversalBlockReconcileNodes(thisNode);
                                    foreach (string var in dic_AllCurrentNodes.Keys)
                                    {
                                        dic_AfterReconcile.Add(var, dic_AllCurrentNodes[var]);
                                    }
                                    dic_AllCurrentNodes.Clear();
                                    SetReconcileNodesMixSpec(targetNode, dic_BeforeReconcile, dic_AfterReconcile, state_variables_for_before);
                                }
                                bIsLogicalObjectBlocks = true;
                            }
                            // The plain route reconciles and, when "after" is 1, writes the node's
                            // own MIXED_SPEC.MIXED input. For example, a "before" value of 1
                            // writes "TV", and any value outside 0 to 2 keeps the default "TP".
                            if (!bIsLogicalObjectBlocks)
                            {
                                thisNode.Reconcile((int)code);

                                if (1 == state_variables_for_after)
                                {
                                    CxsDataProvider provider = targetNode.UnityContainer.Resolve<CxsDataProvider>();
                                    string sTpAspenBug = string.Empty;
                                    // The input path is the node path with
                                    // ".Input.MIXED_SPEC.MIXED" appended.
                                    sTpAspenBug= string.Concat(path, @".Input.MIXED_SPEC.MIXED");
                                    string sMixed = string.Empty;
                                    sMixed = "TP";
                                    switch (state_variables_for_before)
                                    {
                                        case 0:
                                            sMixed = "TP";
                                            break;
                                        case 1:
                                            sMixed = "TV";
                                            break;
                                        case 2:
                                            sMixed = "PV";
                                            break;
                                    }
                                    provider.BatchSet(sTpAspenBug, @"value", CxsTypes.String, sMixed);
                                }                              
                            }
                            dic_BeforeReconcile.Clear();
                            dic_AfterReconcile.Clear();
                            dic_AllCurrentNodes.Clear();
                        }
                    }
                }
                // The dirty event and refresh run after the dialog path whatever its outcome,
                // including a cancelled dialog or a zero code.
                SetDirtyFlag();
                MMViewModel mMViewModel = targetNode.UnityContainer.Resolve<MMViewModel>();
                mMViewModel.UpdateDisplay();
                mMViewModel.UpdateAll();
            }
        }

        /// <summary>
        /// Determines whether the item can be reconciled.
        /// </summary>
        /// <param name="targetNode">the node to execute this action on</param>
        /// <returns>Whether the target node can be reconciled. If target node is null or parent node or forbid to be reconciled return false.</returns>
        private static bool NavPaneCommand_Reconcile_CanExecute(ApwnBrowserNode targetNode)
        {
            if ((null == targetNode) || (null == targetNode.Parent))
            {
                return false;
            }
            else
            {
                if (targetNode.DataPathResolved == targetNode.Parent.DataPathResolved)
                {
                    return false;
                }
                else
                {
                    ApwnDocument doc = targetNode.UnityContainer.Resolve<IApwnDocument>() as ApwnDocument;
                    if (doc?.Case == null || !doc.IsSimNotRunning)
                    {
                        return false;
                    }
                    string path = targetNode.DataPathResolved;
                    string sParentPath = string.Empty;
                    if (null != targetNode.Parent)
                    {
                        sParentPath = targetNode.Parent.DataPathResolved;
                    }

                    IHNode thisNode = doc.Case.InvokeAction(@"Top.appModelV8.Custom Actions", @"HappNode", path) as IHNode;
                    bool bReturnResult = false;
                    if (null == thisNode)
                    {
                        return false;
                    }
                    NodeHelper nodeHelper = new NodeHelper();
                    // The node's own reconcile ability is asked first; the ".Blocks" checks are
                    // used only when it says no.
                    bReturnResult = nodeHelper.NodeCanDoReconcile(thisNode);
                    if (!bReturnResult) //If the node itself cannot be reconciled just have another attempt with its parents.
                    {
                        // A ".Blocks" collection itself asks CanBlocksReconcile with true, a
                        // direct child of one asks with false, and any other path keeps the false
                        // result.
                        if (path.Contains(".Blocks") && path.Substring(path.LastIndexOf(@".")) == @".Blocks")
                        {
                            bReturnResult = nodeHelper.CanBlocksReconcile(thisNode, true);
                        }
                        else if (!string.IsNullOrEmpty(sParentPath) && sParentPath.Contains(".Blocks") && sParentPath.Substring(sParentPath.LastIndexOf(@".")) == @".Blocks")
                        {
                            bReturnResult = nodeHelper.CanBlocksReconcile(thisNode, false);
                        }
                    }
                    return bReturnResult;
                }
            }
        }

        /// <summary>
        /// Activate or Deactivate the item on tree view by given node.
        /// </summary>
        /// <param name="targetNode">the node to execute this action on</param>
        private static void NavPaneCommand_Activate_Executed(ApwnBrowserNode targetNode)
        {
            if (targetNode != null)
            {
                ApwnDocument doc = targetNode.UnityContainer.Resolve<IApwnDocument>() as ApwnDocument;
                if (doc?.Case == null || !doc.IsSimNotRunning)
                {
                    return;
                }
                string path = targetNode.DataPathResolved;

                IHNode thisNode = doc.Case.InvokeAction(@"Top.appModelV8.Custom Actions", @"HappNode", path) as IHNode;
                NodeHelper nodeHelper = new NodeHelper();

                if (thisNode != null)
                {
                    // The value to write is chosen from the last-built menu's headers: the first
                    // MenuItem whose header is the Activate text writes 1, the Deactivate text
                    // writes 0. The header was set from the same node's state when the menu was
                    // built, and if neither text is found the attribute is left unchanged.
                    foreach (var item in m_staticContextMenu.Items)
                    {
                        var menuitem = item as MenuItem;
                        if (null == menuitem)
                        {
                            continue;
                        }
                        if (menuitem.Header.ToString() == ApwnResources.NavigatorPane_ContextMeu_Activate)
                        {
                            thisNode.AttributeValue[(short)nodeHelper.GetCode((int)NodeOpCode.NODE_OP_ENABLE)] = 1;
                            break;
                        }
                        else if (menuitem.Header.ToString() == ApwnResources.NavigatorPane_ContextMeu_Deactivate)
                        {
                            thisNode.AttributeValue[(short)nodeHelper.GetCode((int)NodeOpCode.NODE_OP_ENABLE)] = 0;
                            break;
                        }
                    }

                    string strNodePath = string.Empty;
                    bool bNodeIsValidHierarchy = false;
                    // Whether the node is a valid hierarchy model decides how much of the path
                    // RetrieveFlowsheetSubjectFromNodePath keeps.
                    bNodeIsValidHierarchy = MMPFSHelper.IsValidHierarchyModel2(thisNode);
                    strNodePath = RetrieveFlowsheetSubjectFromNodePath(path, bNodeIsValidHierarchy);
                    // Use event aggregator to trigger displaying flowsheet of current node
                    IEventAggregator eventaggregator = m_UnityContainer.Resolve<IEventAggregator>();
                    // The event carries the flowsheet key computed from the path, so subscribers
                    // can show the flowsheet that contains the node.
                    eventaggregator.GetEvent<NavigateTreeNodeActivateOrDeactivateEvent>().Publish
                        (new NavigateTreeNodeActivateOrDeactivateEventArgs(strNodePath));

                    MMViewModel mMViewModel = targetNode.UnityContainer.Resolve<MMViewModel>();
                    mMViewModel.UpdateDisplay();
                    mMViewModel.UpdateAll();   // Must do this to make the nav tree shows activate/deactivate, which denotes user unsaved changes to application. Command Mode.
                }
            }
        }

        /// <summary>
        /// Determines whether the item can be activated or deactivated.
        /// </summary>
        /// <param name="targetNode">the node to execute this action on</param>
        /// <returns>Whether the target node can be actived. If target node is null or parent node or forbid to be activated or deactivated return false.</returns>
        private static bool NavPaneCommand_Activate_CanExecute(ApwnBrowserNode targetNode)
        {
            // A root node, or one sharing its parent's path, cannot be activated.
            if ((null == targetNode) || (null == targetNode.Parent))
            {
                return false;
            }
            else if (targetNode.DataPathResolved == targetNode.Parent.DataPathResolved)
            {
                return false;
            }
            // Activate is not supported for unit procedures and batch process plots
            if (targetNode.DataPathResolved.EndsWith(@".Unit Procedures") || targetNode.Parent.DataPathResolved.EndsWith(@".Unit Procedures")
                || targetNode.DataPathResolved.EndsWith(@".Batch Process Plots") || targetNode.Parent.DataPathResolved.EndsWith(@".Batch Process Plots"))
            {
                return false;
            }

            // Activation also requires a case and a stopped simulation.
            ApwnDocument doc = targetNode.UnityContainer.Resolve<IApwnDocument>() as ApwnDocument;
            if (doc?.Case == null || !doc.IsSimNotRunning)
            {
                return false;
            }
            string path = targetNode.DataPathResolved;
            IHNode thisNode = doc.Case.InvokeAction(@"Top.appModelV8.Custom Actions", @"HappNode", path) as IHNode;
            int? eCodeValue = null;
            if (null == thisNode)
            {
                return false;
            }
            NodeHelper nodeHelper = new NodeHelper();
            // The enabled attribute is read through the NODE_OP_ENABLE code. Only 2 is refused
            // here, while NodeCanDoOperation's ENABLE case also refuses 67; a null value gives
            // false.
            eCodeValue = (int?)thisNode.AttributeValue[(short)nodeHelper.GetCode((int)NodeOpCode.NODE_OP_ENABLE)];
            nodeHelper.Dispose();
            if (eCodeValue != null)
            {
                return eCodeValue != 2;
            }
            return false;
        }

        /// <summary>
        /// Copy the item on tree view by given node.
        /// </summary>
        /// <param name="targetNode">the node to execute this action on</param>
        private static void NavPaneCommand_Copy_Executed(ApwnBrowserNode targetNode)
        {
            if (targetNode != null)
            {
                ApwnDocument doc = targetNode.UnityContainer.Resolve<IApwnDocument>() as ApwnDocument;
                if (doc?.Case == null || !doc.IsSimNotRunning)
                {
                    return;
                }
                string path = targetNode.DataPathResolved;

                IHNode thisNode = doc.Case.InvokeAction(@"Top.appModelV8.Custom Actions", @"HappNode", path) as IHNode;
                MMViewModel mmViewModel = targetNode.UnityContainer.Resolve<MMViewModel>();

                var parentPath = CxsPath.ParentPath(path);
                var id = CxsPath.LeafId(path);
                var ids = new List<string> { id };
                if (null != thisNode)
                {
                    // Copying is done on the parent path with a one-element id list, matching the
                    // way Hide works.
                    mmViewModel.CopyChildren(parentPath, ids);
                }
            }
        }

        /// <summary>
        /// Determines whether the item can be copied.
        /// </summary>
        /// <param name="targetNode">the node to execute this action on</param>
        /// <returns>Whether the target node can be copied. If target node is null or parent node or forbid to be copied return false.</returns>
        private static bool NavPaneCommand_Copy_CanExecute(ApwnBrowserNode targetNode)
        {
            // Children of paths ending ".Molecular Structure", ".CO-Package" or
            // ".Stream-Class.Subs-Attr" are never copyable.
            if ((null == targetNode) || (null == targetNode.Parent) || targetNode.Parent.DataPathResolved.EndsWith(@".Molecular Structure") ||
                targetNode.Parent.DataPathResolved.EndsWith(@".CO-Package") || targetNode.Parent.DataPathResolved.EndsWith(@".Stream-Class.Subs-Attr"))
            {
                return false;
            }
            else
            {
                if (targetNode.DataPathResolved == targetNode.Parent.DataPathResolved)
                {
                    return false;
                }
                else
                {
                    ApwnDocument doc = targetNode.UnityContainer.Resolve<IApwnDocument>() as ApwnDocument;
                    if (doc?.Case == null || !doc.IsSimNotRunning)
                    {
                        return false;
                    }
                    string path = targetNode.DataPathResolved;
                    IHNode thisNode = doc.Case.InvokeAction(@"Top.appModelV8.Custom Actions", @"HappNode", path) as IHNode;
                    bool bReturnResult = false;
                    // Otherwise the copy attribute decides, through the shared non-null and
                    // non-zero test.
                    bReturnResult = NodeCanDoOperation(thisNode, NodeOpCode.NODE_OP_COPY);
                    return bReturnResult;
                }
            }
        }

        /// <summary>
        /// Find target containers on tree view by given node.
        /// </summary>
        /// <param name="targetNode">the node to execute this action on</param>
        private static void NavPaneCommand_FindObject_Executed(ApwnBrowserNode targetNode)
        {
            // Nothing is published until RegisterNavPaneCommands has stored a container.
            if (m_UnityContainer != null)
            {
                var args = new ContextMenuFindObjectEventArgs { TargetNodePath = targetNode.DataPathResolved};
                // Use event aggregator to publish the find object event
                IEventAggregator eventaggregator = m_UnityContainer.Resolve<IEventAggregator>();
                // The event carries only the node's resolved path; subscribers do the actual
                // search.
                eventaggregator.GetEvent<ContextMenuFindObjectEvent>().Publish(args);
            }
        }

        /// <summary>
        /// Determines whether the item can be found for its model object.
        /// </summary>
        /// <param name="targetNode">the node to execute this action on</param>
        /// <returns>Always true.</returns>
        private static bool NavPaneCommand_FindObject_CanExecute(ApwnBrowserNode targetNode)
        {
            // The predicate always returns true, so FindObject is limited only by the wrapper's
            // checks on the node and the delete flag.
            return true;
        }

        #endregion
        /// <summary>
        /// Publishes SetDocumentDirtyEvent with DirtyFlag false and Source
        /// "NavigatorViewContextMenu". It does nothing when no container has been registered.
        /// </summary>
        private static void SetDirtyFlag()
        {
            if (m_UnityContainer != null)
            {
                IEventAggregator eventaggregator = m_UnityContainer.Resolve<IEventAggregator>();
                eventaggregator.GetEvent<SetDocumentDirtyEvent>().Publish(new SetDocumentDirtyEventArg { DirtyFlag = false, Source = @"NavigatorViewContextMenu" });
            }
        }

        private static string GetNodePath(string strKeyReadOnly, string strNodePath)
        {
            string sFlowsheetPath = string.Empty;
            return strNodePath;
        }

        /// <summary>
        /// True only while Delete is asking for confirmation and deleting; the CanExecute wrapper
        /// reads it to turn off every command of an open menu during that time.
        /// </summary>
        public static bool _bIndelete = false;
        /// <summary>
        /// Collects the keys present in both snapshots whose values differ, then writes the mixed
        /// spec for them. Example: before {A:"1", B:"2"} and after {A:"1", B:"3", C:"4"} give [B];
        /// keys found in only one snapshot are ignored.
        /// </summary>
        private static void SetReconcileNodesMixSpec(ApwnBrowserNode targetNode, Dictionary<string, string> dicBeforeReconcile, Dictionary<string, string> dicAfterReconcile, int nStateVariables)
        {
            List<string> lstNodeNeedSet = new List<string>();
            foreach (string sNodeBefore in dicBeforeReconcile.Keys)
            {
                foreach (string sNodeAfter in dicAfterReconcile.Keys)
                {
                    if (sNodeBefore == sNodeAfter)
                    {
                        if (dicBeforeReconcile[sNodeBefore] != dicAfterReconcile[sNodeAfter])
                        {
                            lstNodeNeedSet.Add(sNodeBefore);
                        }
                        // The inner loop stops at the first match, since the keys of a dictionary
                        // are unique.
                        break;
                    }
                }
            }
            SetReconcileMixSpec(targetNode, lstNodeNeedSet, nStateVariables);
        }

        private static void SetReconcileMixSpec(ApwnBrowserNode targetNode, List<string> lstNodePath, int nStateVariables)
        {
            // A value of -1 means no state was chosen; a null or empty list leaves nothing to
            // write.
            if (nStateVariables == -1 || lstNodePath == null)
            {
                return;
            }
            if (lstNodePath.Count == 0)
            {
                return;
            }

            string sState = string.Empty;
            // 0, 1 and 2 map to TP, TV and PV; any other value leaves sState empty, and that empty
            // string is what gets written.
            switch (nStateVariables)
            {
                case 0:
                    sState = "TP";
                    break;
                case 1:
                    sState = "TV";
                    break;
                case 2:
                    sState = "PV";
                    break;
            }
            CxsDataProvider provider = targetNode.UnityContainer.Resolve<CxsDataProvider>();
            // Without a data provider nothing is written.
            if (provider == null)
            {
                return;
            }
            string sInputPath = string.Empty;
            // Any exception ends the loop silently, so the paths after a failing one are not set.
            try
            {
                // Each key is turned into an input path: a leading "Data!" is removed, "!" becomes
                // "." and the standard prefix and suffix are added. "Data!Blocks!B1" becomes
                // "Top.appModelV8.Blocks.B1.Input.MIXED_SPEC.MIXED".
                foreach (string var in lstNodePath)
                {
                    sInputPath = var;
                    // Only a "Data!" found at index 0 is removed; the same text later in the key
                    // stays and is converted like the rest.
                    if (sInputPath.IndexOf("Data!") == 0)
                    {
                        sInputPath = var.Substring("Data!".Length);
                    }
                    sInputPath = sInputPath.Replace("!", ".");
                    sInputPath = @"Top.appModelV8." + sInputPath + @".Input.MIXED_SPEC.MIXED";
                    provider.BatchSet(sInputPath, @"value", CxsTypes.String, sState);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Turns a model data path into the key that identifies the flowsheet to display; Activate
        /// publishes the result in its event.
        /// </summary>
        public static string RetrieveFlowsheetSubjectFromNodePath(string strNodePath, bool bNodeIsValidHierarchy)
        {
            string strReturnFlowsheetSubjectKey = string.Empty;
            // A null or empty path gives an empty key.
            if (string.IsNullOrEmpty(strNodePath))
            {
                return strReturnFlowsheetSubjectKey;
            }
            bool bNodeisAStreamNode = false;
            string strNodeLastPath = strNodePath;
            // A path whose last segment is exactly ".Streams" marks a stream collection; a path
            // with no dot is never marked.
            if (strNodeLastPath.Contains(@"."))
            {
                strNodeLastPath = strNodeLastPath.Substring(strNodeLastPath.LastIndexOf(@"."));
                if (strNodeLastPath.CompareTo(@".Streams") == 0)
                {
                    bNodeisAStreamNode = true;
                }
            }
            // The order matters: the prefixes ending in a dot go first, then the bare root, then
            // ".Data", ".Blocks" and ".Streams" anywhere in the path.
            // "Top.appModelV8.Blocks.H1.Data.Blocks.B2" becomes "H1.Data.Blocks.B2", then
            // "H1.Blocks.B2", then "H1.B2".
            strNodePath = strNodePath.Replace(@"Top.appModelV8.Blocks.", @"");
            strNodePath = strNodePath.Replace(@"Top.appModelV8.Streams.", @"");
            strNodePath = strNodePath.Replace(@"Top.appModelV8", @"");
            strNodePath = strNodePath.Replace(@".Data", @"");
            strNodePath = strNodePath.Replace(@".Blocks", @"");
            strNodePath = strNodePath.Replace(@".Streams", @"");
            strReturnFlowsheetSubjectKey = strNodePath;
            // Valid hierarchy models and stream collections keep the full key; any other node
            // drops its last segment. "H1.B2" becomes "H1", and "B1" with no dot becomes empty.
            if (!bNodeIsValidHierarchy && !bNodeisAStreamNode)
            {
                strReturnFlowsheetSubjectKey = strReturnFlowsheetSubjectKey.Contains(@".") ? strReturnFlowsheetSubjectKey.Substring(0, strReturnFlowsheetSubjectKey.LastIndexOf(@".")): string.Empty;
            }
            // "Top.appModelV8.Blocks.H1.Data.Streams" is a stream collection and ends as "H1",
            // since ".Data" and ".Streams" are both removed.
            return strReturnFlowsheetSubjectKey;
        }
    }

}
