/*
 * Holds the view model for a navigation tree whose root node a derived class assigns to RootNode;
 * every lookup, navigation and filter change here goes through that root. Dotted navigator paths
 * are resolved with the root's FindChildByPath, and full data paths by a prefix-guided recursive
 * search over DataPathResolved. NavigateTo selects a node and shows its screen, and for paths
 * ending in "Results" it first switches away from the inputs-only filter and then picks a results
 * child. OnNext finds the current selection, walks forward through siblings and parents, and uses
 * CheckChildren to find the next incomplete form before handing its path to NavigateTo. The unity
 * container captured in the constructor supplies the event aggregator and the view model that
 * expands data paths.
 */
namespace LanroVex.Modules.ApwnBrowser
{
    using System;
    using Microsoft.Practices.Unity;
    using BelneLia.LanroVex.Infrastructure;
    using BelneLia.Visualisation.CommonShell;
    using Microsoft.Practices.Composite.Events;
    using BelneLia.AspenCxs.CxsViewModel;
    using System.Diagnostics.CodeAnalysis;
    using BelneLia.LanroVex.Infrastructure.Events;
    using BelneLia.LanroVex.Localization;
    using BelneLia.LanroVex.Modules.ApwnApplication;
    using BelneLia.ColumnAnalysis.UserInterfaces.Screens;
    using BelneLia.AspenCxs;
    using System.Linq;

    /// <summary>
    /// Base class to create an APWN input browser for application embedding.
    /// </summary>
    public abstract class ApwnNavigatorViewModel : SimpleTreeNavigatorViewModel
    {
        #region ctor

        /// <summary>
        /// Base constructor for use by derived classes.
        /// </summary>
        /// <param name="container">The unity container.</param>
        /// <param name="application">The active application.</param>
        /// <param name="browserMetaData">Browser metadata catalog.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="container"/> is <c>null</c>.<br/>
        /// -or-<br/>
        /// <paramref name="application"/> is <c>null</c>.<br/>
        /// -or-<br/>
        /// <paramref name="browserMetaData"/> is <c>null</c>.</exception>
        protected ApwnNavigatorViewModel(IUnityContainer container, IApwnApplication application, IApwnBrowserMetadataCatalog browserMetaData)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }
            if (application == null)
            {
                throw new ArgumentNullException("application");
            }
            if (browserMetaData == null)
            {
                throw new ArgumentNullException("browserMetaData");
            }

            // Stored so that filter events and the OnNext walk can resolve services later; this
            // container is only ever set here.
            Container = container;

            // The three options are indexed by casting ViewsFilterOption values to int throughout
            // this class, so the order of these Add calls must match the enum's numeric values.
            IsFilterVisible = true;
            FilterOptions.Add(ApwnResources.FilterAll);
            FilterOptions.Add(ApwnResources.FilterInputsOnly);
            FilterOptions.Add(ApwnResources.FilterResultsOnly);
            SelectedFilter = FilterOptions[(int)ViewsFilterOption.None];
        }

        /************************************************************************/

        /// <summary>
        /// Notifies that the children changed when the active document changes.
        /// </summary>
        private void application_ActiveDocumentChanged(object sender, EventArgs e)
        {
            // Raising this for Children makes bindings re-read the getter, which forwards to
            // whatever collection RootNode holds now.
            OnPropertyChanged("Children");
        }

        /// <summary>
        /// Raises the <see cref="TreeNavigatorViewModel.SelectedFilterChanged"/> event.
        /// </summary>
        protected override void OnSelectedFilterChanged(string oldValue, string newValue)
        {
            // Both strings are mapped back to enum values, so any unrecognised text, including the
            // text of the all option, becomes ViewsFilterOption.None.
            ViewsFilterOption oldSelection = ConvertToViewsFilterOption(oldValue);
            ViewsFilterOption newSelection = ConvertToViewsFilterOption(newValue);
            // Only the root's direct children are visited here; no filter is applied when RootNode
            // or its children are not built yet, but the event and property notification below are
            // still raised.
            if (RootNode != null && RootNode.Children != null)
            {
                foreach (NavigatorTreeNode node in RootNode.Children)
                {
                    ApwnBrowserNode apwnNode = node as ApwnBrowserNode;
                    if (apwnNode != null)
                    {
                        // Browser nodes take the enum value itself.
                        apwnNode.ApplyViewsFilterOption(newSelection);
                    }
                    else
                    {
                        try
                        {
                            SimpleNavigatorTreeNode simpleNode = node as SimpleNavigatorTreeNode;
                            if (simpleNode != null)
                            {
                                // Other simple nodes get the enum member's name as a string, for
                                // example "Inputs" for ViewsFilterOption.Inputs.
                                simpleNode.ApplyViewFilter(Enum.GetName(typeof(ViewsFilterOption), newSelection));
                            }
                        }
                        catch (Exception)
                        {
                            // Ignore exceptions.
                        }
                    }
                }
            }

            // Subscribers hear of the change only after every child has had the new filter
            // applied.
            PublishFilterChangedEvent(oldSelection, newSelection);
            OnPropertyChanged("SelectedFilter");
        }

        #endregion // ctor

        /************************************************************************/

        /// <summary>
        /// Creates the event arguments published when the view filter changes.
        /// </summary>
        /// <param name="oldOption">Previous filter option.</param>
        /// <param name="newOption">New filter option.</param>
        /// <returns>The event arguments.</returns>
        protected abstract ViewFilterChangedEventArgs CreateViewFilterChangedEventArgs(ViewsFilterOption oldOption, ViewsFilterOption newOption);

        /// <summary>
        /// The derived class supplies the event arguments, and they are published through the
        /// container's event aggregator.
        /// </summary>
        private void PublishFilterChangedEvent(ViewsFilterOption oldOption, ViewsFilterOption newOption)
        {
            if (Container != null)
            {
                var args = CreateViewFilterChangedEventArgs(oldOption, newOption);
                Container.Resolve<IEventAggregator>().GetEvent<ViewFilterChangedEvent>().Publish(args);
            }
        }

        /// <summary>
        /// Compares with the current culture and ignores case, so "inputs only" matches an "Inputs
        /// Only" resource; null or any other text gives None.
        /// </summary>
        internal static ViewsFilterOption ConvertToViewsFilterOption(string filterText)
        {
            if (string.Equals(filterText, ApwnResources.FilterInputsOnly, StringComparison.CurrentCultureIgnoreCase))
            {
                return ViewsFilterOption.Inputs;
            }
            if (string.Equals(filterText, ApwnResources.FilterResultsOnly, StringComparison.CurrentCultureIgnoreCase))
            {
                return ViewsFilterOption.Results;
            }
            return ViewsFilterOption.None;
        }

        #region Children

        /// <summary>
        /// Protected unity container.
        /// </summary>
        protected IUnityContainer Container { get; private set; }

        /// <summary>
        /// Root browser tree node (for use with derived classes).
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Node", Justification = "TreeView/Navigator documentation refers to Root Node.")]
        protected ApwnNavigatorRoot RootNode { get; set; }

        /// <summary>
        /// Gets the child tree nodes of the navigator.
        /// </summary>
        /// <note>Inherited.</note>
        public override NavigatorTreeNodeCollection Children
        {
            // Returns null until a derived class has assigned RootNode.
            get
            {
                if (RootNode != null)
                {
                    return RootNode.Children;
                }
                return null;
            }
        }

        #region Public API

        /// <summary>
        /// Sync the input browser to the active screen.
        /// </summary>
        /// <param name="screen">Screen to sync with.</param>
        /// <returns>True, if successful.</returns>
        /// <note>Inherited.</note>
        public override bool SynchronizeWithScreen(ScreenContentControl screen)
        {
            bool retVal = false;

            // Screens in the same navigation group as the root are matched by their subject's
            // navigator path; if no node is found on that path the method returns false at once
            // without trying the base class.
            if (screen.NavigationGroupKey == RootNode.NavigationGroupKey)
            {
                IPathNavigatorScreenSubject subject = screen.ScreenSubject as IPathNavigatorScreenSubject;
                if (subject != null &&
                    !string.IsNullOrWhiteSpace(subject.NavigatorPath))
                {
                    var target = RootNode.FindChildByPath(subject.NavigatorPath);

                    if (target == null)
                    {
                        return false;
                    }

                    if (!target.IsSelected)
                    {
                        target.IsSelected = true;
                    }

                    retVal = true;
                }
            }
            else if (screen is HydraulicPlotsScreen)
            {
                // Hydraulic plots screens carry a column option key rather than a navigator path,
                // so a path is built from it below.
                HydraulicPlotsScreenSubject subject = screen.ScreenSubject as HydraulicPlotsScreenSubject;

                if (subject != null)
                {
                    // The plots node lives under the column option node, so its name is appended
                    // as the last path segment.
                    var columnOptionKey = subject.ColumnOptionKey + ".Hydraulic Plots";
                    // Example: "Top.appModelV8.A.Subobjects.B" plus ".Hydraulic Plots" becomes
                    // "A.B.Hydraulic Plots" and splits into A, B and Hydraulic Plots.
                    var pathElements = columnOptionKey.Replace("Top.appModelV8.", "").Replace(".Subobjects", "").Split('.');
                    ApwnBrowserNode targetNode = RootNode;
                    for (int i = 0; i < pathElements.Length; i++)
                    {
                        // Each segment is looked up under the node found for the previous one,
                        // starting at the root; a missing segment ends the search with false.
                        targetNode = targetNode.FindChild(pathElements[i]);
                        if (targetNode == null)
                        {
                            return false;
                        }

                        // Every node on the way is expanded except the last one, which is only
                        // selected.
                        if (i != pathElements.Length - 1 && !targetNode.IsExpanded)
                        {
                            targetNode.IsExpanded = true;
                        }
                    }

                    if (!targetNode.IsSelected)
                    {
                        targetNode.IsSelected = true;
                    }

                    retVal = true;
                }
            }

            // Only when neither branch succeeded does the base implementation get a try.
            if (retVal)
            {
                return retVal;
            }
            else
            {
                try
                {
                    // An exception from the base lookup is swallowed, so the method then returns
                    // false.
                    return base.SynchronizeWithScreen(screen);
                }
                catch (Exception)
                {
                    // Something got messed up. Proceed as if false.
                }
            }

            return retVal;
        }

        /// <summary>
        /// Finds a node equivalent to the specified subject.
        /// </summary>
        /// <param name="subject">Subject for the node to be found.</param>
        /// <param name="autoExpand"><c>True</c> to automatically expand tree nodes along the search path; 
        /// false to only find nodes whose parents are already expanded.</param>
        /// <returns>The found node, or <c>null</c> if node was not found.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="subject"/> is <c>null</c>.</exception>
        public ApwnBrowserNode FindNode(ApwnFormScreenSubject subject, bool autoExpand = true)
        {
            if (subject == null)
            {
                throw new ArgumentNullException("subject");
            }
            // The subject's Key is used as the navigator path, and nodes are expanded along the
            // way unless autoExpand is false.
            return RootNode.FindChildByPath(subject.Key, autoExpand);
        }

        /// <summary>
        /// Finds a node by a navigator path.
        /// </summary>
        /// <param name="navigatorPath">Navigator path of the node to be found.</param>
        /// <param name="autoExpand"><c>True</c> to automatically expand tree nodes along the search path; 
        /// false to only find nodes whose parents are already expanded.</param>
        /// <returns>The found node, or <c>null</c> if node was not found.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="navigatorPath"/> is <c>null</c>.</exception>
        public ApwnBrowserNode FindNode(string navigatorPath, bool autoExpand = true)
        {
            if (navigatorPath == null)
            {
                throw new ArgumentNullException("navigatorPath");
            }

            // Throws for a null path.
            return RootNode.FindChildByPath(navigatorPath, autoExpand);
        }

        /// <summary>
        /// Navigates to screen referenced by the specified path.
        /// </summary>
        /// <param name="navigationPath">The path of the referenced item.</param>
        /// <param name="options">Navigation options.</param>
        /// <note>Inherited.</note>
        public override void NavigateTo(string navigationPath, ShowScreenOptions options)
        {
            // Example: "X.Y.Results" splits into X, Y and Results; a single-segment path skips the
            // Results handling below.
            string[] splittedPath = navigationPath.Split('.');
            bool openingResultsForm = false;

            if (splittedPath.Count() > 1)
            {
                string path = splittedPath[splittedPath.Count() - 1];
                if (path == "Results")
                {
                    // Results are hidden under the inputs-only filter, so it is switched back to
                    // the unfiltered option before the lookup.
                    if (SelectedFilter == FilterOptions[(int)ViewsFilterOption.Inputs])
                    {
                        SelectedFilter = FilterOptions[(int)ViewsFilterOption.None];
                    }
                    openingResultsForm = true;
                    // The shortened copy is kept in splittedPath and the lookup that follows
                    // uses it, so the parent node is found.
                    string[] tempList = new string[splittedPath.Length - 1];
                    // Copies every segment except the last, so X, Y and Results become X and Y.
                    for (int i = 0; i < tempList.Length; i++) { tempList[i] = splittedPath[i]; }
                    splittedPath = tempList;
                }
                else if (path == "Stream Results" &&
                    SelectedFilter == FilterOptions[(int)ViewsFilterOption.Inputs])
                {
                    // A stream results path keeps all its segments; only the filter is reset, and
                    // only from inputs-only.
                    SelectedFilter = FilterOptions[(int)ViewsFilterOption.None];
                }
            }
            // Segments are joined back with dots, so the lookup for "X.Y.Results" searches "X.Y".
            var targetNode = RootNode.FindChildByPath(string.Join(".", splittedPath));

            if (targetNode == null)
            {
                return;
            }

            // If this node is already selected, deselect it first.
            if (targetNode.IsSelected)
            {
                // Clearing the flag first means the selection set at the end is a change from
                // false to true, even for a node that was already selected.
                targetNode.IsSelected = false;
            }

            // Expand nodes with children.
            if (targetNode.Children.Count > 0)
            {
                targetNode.IsExpanded = true;
            }

            if (targetNode != null)
            {
                if (openingResultsForm)
                {
                    // When the Results segment was stripped, one of three searches picks the child
                    // to show, and the first search that finds one wins.
                    ApwnBrowserNode resultsNode = null;

                    // Try finding node whose program ID matches the metadata of this node.
                    if (targetNode.NodeMetadata != null &&
                        !String.IsNullOrEmpty(targetNode.NodeMetadata.DefaultResultsFormProgId))
                    {
                        // The first search takes the first child whose default form program ID
                        // equals the parent's default results form program ID.
                        foreach (var child in targetNode.Children)
                        {
                            ApwnBrowserNode n = child as ApwnBrowserNode;
                            if (n != null &&
                                n.NodeMetadata != null &&
                                n.NodeMetadata.DefaultFormProgId == targetNode.NodeMetadata.DefaultResultsFormProgId)
                            {
                                resultsNode = n;
                                break;
                            }
                        }
                    }

                    // Try to find the result node through name, in case the metadata hint were wrong.
                    if (resultsNode == null)
                    {
                        // The second search looks for a child named Results.
                        resultsNode = targetNode.FindChild("Results");
                    }

                    // Don't have the results node yet? Try looking for any result nodes under this node.
                    if (resultsNode == null)
                    {
                        // The last search takes the first leaf child whose form filter is Results.
                        foreach (var child in targetNode.Children)
                        {
                            ApwnBrowserNode n = child as ApwnBrowserNode;
                            if (n != null &&
                                n.NodeMetadata != null)
                            {
                                if (n.NodeMetadata.IsLeaf.GetValueOrDefault(false) &&
                                    n.NodeMetadata.FormFilter == BrowserFormType.Results)
                                {
                                    resultsNode = n;
                                    break;
                                }
                            }
                        }
                    }

                    // If none of the three searches finds a child, the parent node itself is
                    // shown.
                    if (resultsNode != null)
                    {
                        targetNode = resultsNode;
                    }
                }
                // The node is selected without side effects and its screen is then shown with the
                // caller's options.
                targetNode.SetSelectedWithoutSideEffects(true);
                targetNode.ExecuteShowScreen(options);
            }
        }

        /// <summary>
        /// Check if path exist.
        /// </summary>
        /// <param name="navigationPath">Value to check for existence.</param>
        /// <returns>True if there is a path.</returns>
        public bool CheckPathExist(string navigationPath)
        {
            // Null or empty paths give false; otherwise the result is true only when
            // FindChildByPath finds a node.
            bool retVal = true;
            if (!string.IsNullOrEmpty(navigationPath))
            {
                var targetNode = RootNode.FindChildByPath(navigationPath);

                if (targetNode == null)
                {
                    retVal = false;
                }
            }
            else
            {
                retVal = false;
            }

            return retVal;
        }
        #endregion // Public API

        #region Next

        #region Handler for NAV-NEXT command

        /// <summary>
        /// Executes OnNext, the command handler for NAV-NEXT.
        /// This is invoked by CommandHandlerDialog.
        /// </summary>
        /// <note>CMDREF:CMD0449</note>
        public void OnNext()
        {
            if (RootNode != null)
            {
                // The search is depth-first in child order, so the first selected node reached is
                // used.
                ApwnBrowserNode selectedNode = FindSelectedNode(RootNode);
                ApwnBrowserNode incompletenode = null;
                if (selectedNode == null)
                {
                    // With nothing selected, the search for an incomplete form starts at the
                    // root's children.
                    incompletenode = CheckChildren(RootNode);
                }
                else
                {
                    ApwnBrowserNode previousNode = null;
                    while (selectedNode != null)
                    {
                        // The children of the current node are searched first; a hit ends the
                        // walk.
                        incompletenode = CheckChildren(selectedNode);
                        if (incompletenode != null)
                        {
                            break;
                        }
                        ApwnBrowserNode parent = selectedNode.Parent;
                        if (parent == null)
                        {
                            // Reaching the root without a hit ends the walk with no node, so
                            // nothing is navigated to.
                            incompletenode = null;
                            break;
                        }
                        bool seenSelected = false;
                        previousNode = null;
                        // Moves to the sibling after the current node; the next pass checks that
                        // sibling's children, not the sibling itself.
                        foreach (var child in parent.Children)
                        {
                            ApwnBrowserNode node = child as ApwnBrowserNode;
                            if (node != null)
                            {
                                if (node == selectedNode)
                                {
                                    seenSelected = true;
                                    previousNode = selectedNode;
                                    selectedNode = null;
                                }
                                else if (seenSelected)
                                {
                                    selectedNode = node;
                                    break;
                                }
                            }
                        }
                        // When the current node was the last child, the walk climbs to its parent,
                        // and the next pass searches that parent's children again before moving on
                        // to the parent's next sibling.
                        if (selectedNode == null && previousNode != null)
                        {
                            selectedNode = previousNode.Parent;
                        }
                    }
                }

                if (incompletenode != null)
                {
                    // The full path of the incomplete node is sent through NavigateTo, so a node
                    // whose path ends in Results is handled as above.
                    NavigateTo(incompletenode.ConstructFullPath(), new ShowScreenOptions());
                }
            }
        }

        /// <summary>
        /// Find node that is selected.
        /// </summary>
        /// <param name="parent">parent node.</param>
        /// <returns>Selected node.</returns>
        public ApwnBrowserNode FindSelectedNode(
            ApwnBrowserNode parent)
        {
            ApwnBrowserNode incompletenode = null;
            // A null start means a search from the root.
            if (parent == null)
            {
                parent = RootNode;
            }
            foreach (var child in parent.Children)
            {
                ApwnBrowserNode node = child as ApwnBrowserNode;
                if (node != null)
                {
                    // A selected node is returned at once, before its own children are searched; a
                    // node with no children is not descended into.
                    if (node.IsSelected)
                    {
                        incompletenode = node;
                        break;
                    }
                    else if (node.Children.Count > 0)
                    {
                        incompletenode = FindSelectedNode(node);
                        if (incompletenode != null)
                        {
                            break;
                        }
                    }
                }
            }
            return incompletenode;
        }

        /// <summary>
        /// Check Form Status for Child Nodes.
        /// </summary>
        /// <param name="parent">parent node.</param>
        /// <returns>incomplete form node.</returns>
        private ApwnBrowserNode CheckChildren(
            ApwnBrowserNode parent)
        {
            ApwnBrowserNode incompletenode = null;

            if (parent != null)
            {
                // Resolved once per call and used only for the operating steps check below.
                CxvViewModel cxvModel = this.Container.Resolve<CxvViewModel>();
                foreach (var child in parent.Children)
                {
                    ApwnBrowserNode node = child as ApwnBrowserNode;
                    // Only the first child that is incomplete, is not a results form and is not
                    // the EO variables entry is examined; the method breaks after it whatever
                    // happens.
                    if (node != null &&
                        !node.IsComplete &&
                        node.NodeMetadata.FormFilter != BrowserFormType.Results &&
                        node.NodeMetadata.DisplayText != ApwnResources.BrowserEOVariables)
                    {
                        // The chosen child is expanded even when it is returned itself.
                        node.IsExpanded = true;
                        bool hideSection = false;

                        // For a Sections node, each conditional path is read from the data
                        // provider, and a zero value stops the search from descending into its
                        // children.
                        if (CxsPath.LeafId(node.NodeMetadata.NodeId) == "Sections" &&
                            node.NodeMetadata.CCPaths != null)
                        {
                            foreach (string CCPath in node.NodeMetadata.CCPaths)
                            {
                                string parentDataPath = node.DataPath;
                                string ccPath = CCPath;
                                int parentCount = 0;
                                while (ccPath.StartsWith("@parent."))
                                {
                                    ccPath = ccPath.Substring("@parent.".Length);
                                    ++parentCount;
                                }

                                if (parentCount != 0)
                                {
                                    int fieldEnd;
                                    // Drops the last parentCount segments: with DataPath
                                    // "A.B.C.Sections" and a count of 2 the base becomes "A.B"; a
                                    // count at or above the segment count leaves it empty.
                                    string[] fields = parentDataPath.Split('.');
                                    parentDataPath = "";
                                    for (fieldEnd = 0; fieldEnd < fields.Count() - parentCount; fieldEnd++)
                                    {
                                        parentDataPath = parentDataPath + fields[fieldEnd];
                                        if (fieldEnd != fields.Count() - parentCount - 1)
                                        {
                                            parentDataPath = parentDataPath + ".";
                                        }
                                    }
                                }
                                string conditonalCheck = null;
                                // A path that does not already name a CC Nodes level, written with
                                // a space or an underscore, gets ".CC Nodes." inserted, so "FLAG"
                                // under "A.B" becomes "A.B.CC Nodes.FLAG".
                                if (!ccPath.Contains(".CC Nodes.") &&
                                    !ccPath.Contains(".CC_Nodes."))
                                {
                                    conditonalCheck = parentDataPath + ".CC Nodes." + ccPath;
                                }
                                else
                                {
                                    conditonalCheck = parentDataPath + "." + ccPath;
                                }
                                // The value is read through the node's provider and converted to
                                // an integer, and zero means the section is inactive.
                                if (CxsConverter.ValueToInt32(node.Provider.BatchGet(conditonalCheck, "value")) == 0)
                                {
                                    hideSection = true;
                                    break;
                                }
                            }
                        }
                        bool hideOpStepValue = false;
                        if (CxsPath.LeafId(node.NodeMetadata.NodeId) == "Operating Steps" &&
                            node.NodeMetadata.CCPaths != null)
                        {
                            foreach (string CCPath in node.NodeMetadata.CCPaths)
                            {
                                // Every entry leads to the same OP1ACTIVE lookup under the
                                // parent's data path, so the outcome depends on that flag and on
                                // CCPaths having at least one entry.
                                string conditonalCheck = cxvModel.ExpandDataPath(
                                    (parent.DataPath + ".CC Nodes.OP1ACTIVE"));
                                if (CxsConverter.ValueToInt32(node.Provider.BatchGet(conditonalCheck, "value")) == 0)
                                {
                                    hideOpStepValue = true;
                                    break;
                                }
                            }
                        }

                        // A hidden section or inactive operating step is returned as the
                        // incomplete node itself rather than searched below.
                        if (node.Children.Count > 0 && !hideSection && !hideOpStepValue)
                        {
                            incompletenode = CheckChildren(node);
                        }

                        // An incomplete descendant is preferred; otherwise the child itself is
                        // returned.
                        if (incompletenode != null)
                        {
                            break;
                        }
                        incompletenode = node;
                        break;
                    }
                }
            }
            return incompletenode;
        }

        /// <summary>
        /// Incomplete node.
        /// </summary>
        /// <param name="dataPath">data path for navigation.</param>
        /// <returns>incomplete node.</returns>
        public ApwnBrowserNode IncompleteNode(
            string dataPath)
        {
            // Resolves a backslash path to a node, expands it and returns its first incomplete
            // descendant, or the node itself when none is found; the result is null when the path
            // matches no node.
            ApwnBrowserNode node = BrowserPath(dataPath);
            ApwnBrowserNode incompletenode = null;
            if (node != null)
            {
                node.IsExpanded = true;
                incompletenode = CheckChildren(node);
            }
            if (incompletenode != null)
            {
                return incompletenode;
            }
            return node;
        }

        /// <summary>
        /// Get tree nodes by unresolved path.
        /// </summary>
        /// <param name="dataPath">data path.</param>
        /// <returns>Tree Node.</returns>
        public ApwnBrowserNode BrowserPath(
            string dataPath)
        {
            // Example: "\A\B" splits into an empty segment, A and B; empty segments are skipped,
            // giving "Top.appModelV8.A.B".
            string[] fields = dataPath.Split('\\');
            string testPath = "Top.appModelV8";
            foreach (string field in fields)
            {
                if (!string.IsNullOrEmpty(field))
                {
                    testPath = testPath + "." + field;
                }
            }
            // The root's resolved path is expected to be a prefix of every full path, so the
            // search starts there.
            return FindNodeByDataPathResolved(RootNode, testPath);
        }

        /// <summary>
        /// Get tree nodes by resolved path.
        /// </summary>
        /// <param name="stringToMatch">data path.</param>
        /// <returns>Tree Node.</returns>
        public ApwnBrowserNode FindNodeByResolvedDataPath(
            string stringToMatch)
        {
            // Takes an already resolved full data path, unlike BrowserPath, which builds one from
            // backslash segments.
            return FindNodeByDataPathResolved(RootNode, stringToMatch);
        }

        /// <summary>
        /// Find Node by Datapath.
        /// </summary>
        /// <param name="start">Start node to search.</param>
        /// <param name="stringToMatch">datapath.</param>
        /// <returns>Tree Node.</returns>
        private ApwnBrowserNode FindNodeByDataPathResolved(
            ApwnBrowserNode start,
            string stringToMatch)
        {
            ApwnBrowserNode returnnode = null;
            bool startsWith = false;
            //get the real data path without Molecular Structure for Hot spot
            if (stringToMatch.Equals(
                "Top.appModelV8.Properties.Molecular Structure") ||
                stringToMatch.StartsWith(
                    "Top.appModelV8.Properties.Molecular Structure" + "."))
            {
                // Molecular structure paths do not begin with the Components path, so this forces
                // the search into that node, where a descendant must still equal the string
                // exactly to match.
                if (start.DataPathResolved.Equals(
                    "Top.appModelV8.Components"))
                {
                    startsWith = true;
                }
            }
            // An exact match returns this node without expanding it.
            if (stringToMatch.Equals(start.DataPathResolved))
            {
                return start;
            }
            else if (stringToMatch.StartsWith(start.DataPathResolved))
            {
                startsWith = true;
            }
            if (startsWith)
            {
                // Nodes are expanded on the way down so their children exist for the search, and
                // the root is left as it is.
                if (!start.IsExpanded && start.Parent != null)
                {
                    start.IsExpanded = true;
                }

                foreach (var child in start.Children)
                {
                    ApwnBrowserNode node = child as ApwnBrowserNode;

                    if (node != null)
                    {
                        returnnode = FindNodeByDataPathResolved(node, stringToMatch);
                        if (returnnode != null)
                        {
                            break;
                        }
                    }
                }
            }
            // Null when no node on a matching prefix chain has exactly this resolved path.
            return returnnode;
        }
        #endregion

        #endregion

        #endregion
    }

}
