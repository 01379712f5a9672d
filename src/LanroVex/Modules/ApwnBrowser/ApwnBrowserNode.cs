using System;
using System.Collections.Generic;
using System.Linq;
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.Visualisation.CommonShell;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using ValvoTec.Images;
using NaturalOrder = BelneLia.LanroVex.Modules.ApwnBrowser.StringNaturalComparison;
using SplitPath = BelneLia.LanroVex.Modules.ApwnBrowser.FindSplitNodePath;

namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// A node of the data browser. Its metadata (from the browser metadata catalog) says which
    /// form it opens and which nodes are its children; its data path names the record it shows.
    /// </summary>
    public class ApwnBrowserNode : SimpleNavigatorTreeNode, IDisposable
    {
        private ApwnBrowserNode _parent;
        private CxsDataProvider _provider;
        private object _document;
        private bool _isEO;
        private ViewsFilterOption _filterOption = ViewsFilterOption.None;
        private ShowFormEventArgs _showFormEventArgs;
        private string _nodeType;
        private string[] _childPaths;

        /// <summary>
        /// The last block or stream selected in the tree (its name, flowsheet and object type), which
        /// a flowsheet opened later selects in its drawing.
        /// </summary>
        public static string m_staticTreeNodeName;
        public static string m_staticTreeNodeSubject;
        public static int m_staticTreeNodeType;

        public ApwnBrowserNode(IUnityContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }
            UnityContainer = container;
        }

        #region Properties

        public IUnityContainer UnityContainer { get; private set; }

        public IEventAggregator EventAggregator
        {
            get { return UnityContainer.Resolve<IEventAggregator>(); }
        }

        public new ApwnBrowserNode Parent
        {
            get { return _parent; }
            protected set { _parent = value; base.Parent = value; }
        }

        public BrowserNodeMetadata NodeMetadata { get; set; }

        /// <summary>
        /// Data path of the record this node shows, as it was given to the node.
        /// </summary>
        public string DataPath { get; set; }

        /// <summary>
        /// The data path with the record's default form path applied, or the data path itself.
        /// </summary>
        public string DataPathResolved
        {
            get { return DataPath; }
        }

        /// <summary>
        /// The document of this tree: the root keeps it, the other nodes ask their parent.
        /// </summary>
        public object Document
        {
            get { return _document ?? (Parent != null ? Parent.Document : null); }
            set { _document = value; }
        }

        public object DocumentResolved
        {
            get { return Document; }
        }

        /// <summary>
        /// The data provider of this tree; like the document it is kept by the root.
        /// </summary>
        public CxsDataProvider Provider
        {
            get { return _provider ?? (Parent != null ? Parent.Provider : null); }
            set
            {
                var old = _provider;
                _provider = value;
                if (old != value)
                {
                    OnProviderChanged(old, value);
                }
            }
        }

        /// <summary>
        /// Called when the tree gets another data provider (another document was opened or closed).
        /// </summary>
        protected virtual void OnProviderChanged(CxsDataProvider oldValue, CxsDataProvider newValue)
        {
            _nodeType = null;
        }

        public bool IsEO
        {
            get { return _isEO || (Parent != null && Parent.IsEO); }
            set
            {
                if (_isEO != value)
                {
                    _isEO = value;
                    OnPropertyChanged("IsEO");
                }
            }
        }

        /// <summary>
        /// The record's type ("RADFRAC", "UTILITY", ...), read once from the data.
        /// </summary>
        public string NodeType
        {
            get
            {
                if (_nodeType == null && Provider != null && DataPathResolved != null)
                {
                    _nodeType = CxsConverter.ValueToString(Provider.BatchGet(DataPathResolved, "type")) ?? string.Empty;
                }
                return _nodeType;
            }
        }

        public bool IsDesignSpecInRadfrac
        {
            get { return IsUnderRadfracFolder("Specifications.Design Specs"); }
        }

        public bool IsVaryInRadfrac
        {
            get { return IsUnderRadfracFolder("Specifications.Vary"); }
        }

        private bool IsUnderRadfracFolder(string folder)
        {
            return Parent != null && Parent.NodeMetadata != null && Parent.NodeMetadata.NodeId == "RADFRAC." + folder;
        }

        /// <summary>
        /// Status code of the record, as the engine hands it; it picks the node's image and its
        /// completeness.
        /// </summary>
        public object StatusCode { get; set; }

        /// <summary>
        /// A node is complete when its completion checks (CCPaths) are met, and its status too where
        /// the metadata says so; a node without completion checks, when its status is.
        /// </summary>
        public bool IsComplete
        {
            get
            {
                UpdateStatus();
                return ApwnBrowserNodeData.IsComplete(Provider, DataPathResolved, NodeMetadata, StatusCode);
            }
        }

        /// <summary>
        /// A block or stream selected in the tree is selected in the open flowsheets, and in those
        /// opened later; one of its forms is not.
        /// </summary>
        public override bool IsSelected
        {
            get { return base.IsSelected; }
            set
            {
                var selection = value && (Parent == null || Parent.DataPathResolved != DataPathResolved)
                    ? ApwnBrowserNodeData.TreeSelection(DataPathResolved) : null;
                if (selection != null)
                {
                    m_staticTreeNodeName = selection.TreeNodeName;
                    m_staticTreeNodeSubject = selection.TreeNodeSubject;
                    m_staticTreeNodeType = selection.TreeNodeType;
                    EventAggregator.GetEvent<NavigatorPanelTreeSelectedChangedEvent>().Publish(selection);
                }
                base.IsSelected = value;
            }
        }

        public string ScreenFactoryKey { get; set; }

        public ShowFormEventArgs ShowFormEventArgs
        {
            get
            {
                if (_showFormEventArgs == null)
                {
                    UpdateShowFormEventArgs();
                }
                return _showFormEventArgs;
            }
        }

        public override string TextReadOnly
        {
            get
            {
                string key = KeyReadOnly;
                return string.IsNullOrEmpty(key) ? Text : key;
            }
        }

        /// <summary>
        /// The metadata's display text, where "{id}" stands for the record's own id; without a
        /// display text, the record's id.
        /// </summary>
        public override string KeyReadOnly
        {
            get
            {
                string id = DataPathResolved != null ? CxsPath.LeafId(DataPathResolved) : Text;
                if (NodeMetadata != null && !string.IsNullOrEmpty(NodeMetadata.DisplayText))
                {
                    return NodeMetadata.DisplayText.Replace("{id}", id);
                }
                return id;
            }
        }

        /// <summary>
        /// Form type from the metadata, else looked up in the forms catalog by the metadata's prog id.
        /// </summary>
        protected virtual Type DefaultFormType
        {
            get
            {
                if (NodeMetadata == null)
                {
                    return null;
                }
                if (NodeMetadata.DefaultFormType != null)
                {
                    return NodeMetadata.DefaultFormType;
                }
                if (!string.IsNullOrEmpty(NodeMetadata.DefaultFormProgId))
                {
                    return UnityContainer.Resolve<MMFormsCatalog>().LookupControlType(NodeMetadata.DefaultFormProgId);
                }
                return null;
            }
        }

        #endregion

        #region Initialization and children

        /// <summary>
        /// Sets the node up under its parent: metadata, data path, text and image.
        /// </summary>
        public virtual void Initialize(ApwnBrowserNode parent, BrowserNodeMetadata metadata, string dataPath, CxsBatchRequestData prefetchData)
        {
            Parent = parent;
            NodeMetadata = metadata;
            DataPath = dataPath;
            if (parent != null)
            {
                NavigationGroupKey = parent.NavigationGroupKey;
                _filterOption = parent._filterOption;
            }
            Text = KeyReadOnly;
            UpdateShowFormEventArgs();
            UpdateStatus();
            UpdateImage();
            InitializeVisibility();
        }

        /// <summary>
        /// Data paths of the records under this node, from the record's child ids.
        /// </summary>
        protected virtual string[] GetChildPaths()
        {
            return ApwnBrowserNodeData.ChildIdPaths(Provider, DataPathResolved);
        }

        /// <summary>
        /// The child paths the children are matched against: none where the metadata ignores them.
        /// </summary>
        private string[] MatchedChildPaths()
        {
            return NodeMetadata.IgnoreChildPaths ? new string[0] : GetChildPaths();
        }

        /// <summary>
        /// Builds the children from the metadata catalog: every node whose matching rule names this
        /// node's id as parent, once, or once per record under this node that the rule accepts.
        /// </summary>
        protected override void RefreshChildren(NavigatorTreeNodeCollection children)
        {
            foreach (var old in children.OfType<IDisposable>().ToList())
            {
                old.Dispose();
            }
            children.Clear();
            _childPaths = null;
            if (NodeMetadata == null || Provider == null)
            {
                return;
            }

            _childPaths = MatchedChildPaths();
            var created = ApwnBrowserNodeData.MatchChildren(UnityContainer.Resolve<IApwnBrowserMetadataCatalog>(), NodeMetadata.NodeId,
                DataPathResolved, _childPaths, Provider, metadata => metadata.IsOkayToAddIntoNode(this))
                .Select(child => CreateChild(child.Key, child.Value)).ToList();

            // Fixed sections by their ordinal, records by their names in natural order.
            foreach (var node in created.OrderBy(n => n.NodeMetadata.Ordinal)
                .ThenBy(n => n.KeyReadOnly, Comparer<string>.Create(NaturalOrder.Compare)))
            {
                children.Add(node);
            }
        }

        private ApwnBrowserNode CreateChild(BrowserNodeMetadata metadata, string dataPath)
        {
            var node = (ApwnBrowserNode)UnityContainer.Resolve(metadata.NodeType);
            node.Initialize(this, metadata, dataPath, null);
            return node;
        }

        /// <summary>
        /// Finds a direct child by its key or its text.
        /// </summary>
        public ApwnBrowserNode FindChild(string key)
        {
            return Children.OfType<ApwnBrowserNode>().FirstOrDefault(n => n.KeyReadOnly == key || n.TextReadOnly == key);
        }

        /// <summary>
        /// Finds a node by its navigator path (keys joined by dots). A key may itself hold dots,
        /// so every way of splitting the path into keys is tried.
        /// </summary>
        public ApwnBrowserNode FindChildByPath(string navigatorPath, bool autoExpand = true)
        {
            if (string.IsNullOrEmpty(navigatorPath))
            {
                return null;
            }
            foreach (var keys in SplitPath.SplitPath(navigatorPath))
            {
                ApwnBrowserNode node = this;
                foreach (string key in keys)
                {
                    if (!autoExpand && !node.IsExpanded && node != this)
                    {
                        node = null;
                        break;
                    }
                    node = node.FindChild(key);
                    if (node == null)
                    {
                        break;
                    }
                }
                if (node != null)
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// The navigator path of this node: the keys from below the root down to it.
        /// </summary>
        public string ConstructFullPath()
        {
            if (Parent == null)
            {
                return string.Empty;
            }
            string parentPath = Parent.ConstructFullPath();
            return parentPath.Length == 0 ? KeyReadOnly : parentPath + "." + KeyReadOnly;
        }

        #endregion

        #region Visibility

        /// <summary>
        /// Applies a filter to this node and to the children built so far.
        /// </summary>
        public void ApplyViewsFilterOption(ViewsFilterOption option)
        {
            _filterOption = option;
            SetVisible(option);
            if (ChildrenCreated)
            {
                foreach (var child in Children.OfType<ApwnBrowserNode>())
                {
                    child.ApplyViewsFilterOption(option);
                }
            }
        }

        public void InitializeVisibility()
        {
            SetVisible(_filterOption);
        }

        /// <summary>
        /// Hidden metadata hides the node; the inputs filter hides results forms and the results
        /// filter hides input forms.
        /// </summary>
        protected virtual void SetVisible(ViewsFilterOption option)
        {
            if (NodeMetadata == null)
            {
                IsVisible = true;
                return;
            }
            if (NodeMetadata.IsHidden)
            {
                IsVisible = false;
                return;
            }
            switch (option)
            {
                case ViewsFilterOption.Inputs:
                    IsVisible = NodeMetadata.FormFilter != BrowserFormType.Results;
                    break;
                case ViewsFilterOption.Results:
                    IsVisible = NodeMetadata.FormFilter != BrowserFormType.Input;
                    break;
                default:
                    IsVisible = true;
                    break;
            }
        }

        #endregion

        #region Status and image

        private void UpdateStatus()
        {
            if (Provider != null && DataPathResolved != null)
            {
                StatusCode = ApwnBrowserNodeData.ReadStatus(Provider, DataPathResolved, NodeMetadata);
            }
        }

        /// <summary>
        /// Picks the image from the node's image set and its status.
        /// </summary>
        protected virtual void UpdateImage()
        {
            bool folder = NodeMetadata == null || NodeMetadata.ImageSet == BrowserNodeImageSet.Folder
                || (NodeMetadata.ImageSet == BrowserNodeImageSet.Default && !NodeMetadata.IsLeafResolved);
            switch (ApwnBrowserNodeData.ImageState(StatusCode, NodeMetadata != null ? NodeMetadata.FormFilter : BrowserFormType.Mixed))
            {
                case NodeStatus.InputIncomplete:
                    Image = folder ? ImageResources.FolderClosedIncomplete : ImageResources.FormInputIncomplete;
                    break;
                case NodeStatus.InputComplete:
                    Image = folder ? ImageResources.FolderClosedComplete : ImageResources.FormInputComplete;
                    break;
                case NodeStatus.ResultsOk:
                    Image = folder ? ImageResources.FolderClosedOK : ImageResources.FormResults;
                    break;
                case NodeStatus.ResultsWarning:
                    Image = folder ? ImageResources.FolderClosedWarning : ImageResources.FormResultsWarning;
                    break;
                case NodeStatus.ResultsError:
                    Image = folder ? ImageResources.FolderClosedError : ImageResources.FormResultsError;
                    break;
                case NodeStatus.InputChanged:
                    Image = folder ? ImageResources.FolderClosedInputChanged : ImageResources.FormInputChanged;
                    break;
                case NodeStatus.NoResults:
                    Image = folder ? ImageResources.FolderClosedNoResults : ImageResources.FormNoResults;
                    break;
                case NodeStatus.Deactivated:
                    Image = folder ? ImageResources.FolderDeactivated : ImageResources.FormDeactivated;
                    break;
                default:
                    Image = folder ? ImageResources.FolderClosed : ImageResources.FormNode;
                    break;
            }
        }

        /// <summary>
        /// On a display update the node reads its status again, builds its children again when
        /// records were added, deleted or renamed under it, and passes the event to its children.
        /// </summary>
        protected internal virtual void OnUpdateDisplayEvent(UpdateDisplayEventArgs args)
        {
            UpdateStatus();
            UpdateImage();
            InitializeVisibility();
            if (ChildrenCreated)
            {
                if (_childPaths != null && !MatchedChildPaths().SequenceEqual(_childPaths))
                {
                    ResetChildren();
                }
                foreach (var child in Children.OfType<ApwnBrowserNode>())
                {
                    child.OnUpdateDisplayEvent(args);
                }
            }
        }

        #endregion

        #region Screens

        public string GenerateFormHeader()
        {
            if (Parent == null || Parent.Parent == null || NodeMetadata == null || NodeMetadata.IsLeaf != true)
            {
                return TextReadOnly;
            }
            return Parent.TextReadOnly + " (" + Parent.NodeType + ") - " + TextReadOnly;
        }

        /// <summary>
        /// Builds the form request of this node from its metadata and data path.
        /// </summary>
        public void UpdateShowFormEventArgs()
        {
            var args = new ShowFormEventArgs
            {
                FormType = DefaultFormType,
                FormProgId = NodeMetadata != null ? NodeMetadata.DefaultFormProgId : null,
                FormKey = ConstructFullPath(),
                Header = GenerateFormHeader(),
                PathKey = DataPathResolved,
                ResultsOnly = NodeMetadata != null && NodeMetadata.FormFilter == BrowserFormType.Results,
                CloseContentOnUnload = NodeMetadata != null && NodeMetadata.CloseContentOnUnload.GetValueOrDefault()
            };
            string main = DataPathResolved;
            if (NodeMetadata != null && !string.IsNullOrEmpty(NodeMetadata.DefaultFormRelativePath) && main != null)
            {
                main = CxsPath.CombinePaths(main, NodeMetadata.DefaultFormRelativePath);
            }
            args.Parameters["main"] = main;
            if (NodeMetadata != null && NodeMetadata.ExtraFormParameters != null)
            {
                foreach (var pair in NodeMetadata.ExtraFormParameters)
                {
                    args.Parameters[pair.Key] = pair.Value;
                }
            }
            _showFormEventArgs = args;
        }

        public override bool HasScreenToShow()
        {
            return (NodeMetadata != null && NodeMetadata.HasSpecialScreenToShow) || DefaultFormType != null
                || (NodeMetadata != null && !string.IsNullOrEmpty(NodeMetadata.DefaultFormProgId));
        }

        public override ScreenSubject CreateScreenSubject()
        {
            return new ApwnFormScreenSubject
            {
                NavigationGroupKey = NavigationGroupKey,
                ShowFormArgs = ShowFormEventArgs,
                Key = ConstructFullPath(),
                PlotwizardRule = NodeMetadata != null ? ResolvePlotwizardRule(NodeMetadata.PlotwizardRules) : null
            };
        }

        /// <summary>
        /// A copy of the rule whose context path is a data path: "" is this node's record, each
        /// leading "@parent" steps up one record, and a rest starting with "." is appended.
        /// </summary>
        private ApwnPlotwizardRule ResolvePlotwizardRule(ApwnPlotwizardRule rule)
        {
            if (rule == null || rule.ContextPath == null || DataPathResolved == null)
            {
                return rule;
            }
            string basePath = DataPathResolved;
            string rest = rule.ContextPath;
            while (rest.StartsWith("@parent"))
            {
                rest = rest.Substring("@parent".Length).TrimStart('.');
                basePath = CxsPath.ParentPath(basePath);
            }
            return new ApwnPlotwizardRule(rule.ProgId)
            {
                IsHierarchy = rule.IsHierarchy,
                ContextPath = rest.Length == 0 ? basePath : basePath + (rest.StartsWith(".") ? rest : "." + rest)
            };
        }

        /// <summary>
        /// The node's plot wizard rule with its context path resolved, as its form screen gets it;
        /// null when the node has no metadata.
        /// </summary>
        public ApwnPlotwizardRule GetPlotwizardRule()
        {
            return NodeMetadata != null ? ResolvePlotwizardRule(NodeMetadata.PlotwizardRules) : null;
        }

        /// <summary>
        /// Opens the node's form through the screen factory of the forms.
        /// </summary>
        protected override void InternalExecuteShowScreen(ShowScreenOptions options)
        {
            if (NodeMetadata != null && NodeMetadata.HasSpecialScreenToShow)
            {
                NodeMetadata.ExecuteShowScreenOverride(this, options);
                return;
            }
            if (!HasScreenToShow())
            {
                return;
            }
            UpdateShowFormEventArgs();
            ScreenSubject = CreateScreenSubject();
            var args = new ShowScreenEventArgs
            {
                ScreenFactoryKey = ScreenFactoryKey ?? ValvoTec.Infrastructure.ScreenFactoryKeys.ApwnFormContentFactory,
                ScreenSubject = ScreenSubject,
                InitialLocation = ScreenLocation.Default
            };
            args.ApplyShowScreenOptions(options);
            EventAggregator.GetEvent<ShowScreenEvent>().Publish(args);
        }

        /// <summary>
        /// Takes the record's new data path and rebuilds what depends on it.
        /// </summary>
        public virtual void Renamed(string dataPath)
        {
            string oldPath = DataPath;
            DataPath = dataPath;
            _nodeType = null;
            Text = KeyReadOnly;
            UpdateShowFormEventArgs();
            if (ChildrenCreated && oldPath != null)
            {
                foreach (var child in Children.OfType<ApwnBrowserNode>())
                {
                    // Children under the record keep the rest of their path below it.
                    if (child.DataPath != null && child.DataPath.StartsWith(oldPath))
                    {
                        child.Renamed(dataPath + child.DataPath.Substring(oldPath.Length));
                    }
                }
            }
        }

        #endregion

        #region Dispose

        public virtual void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && ChildrenCreated)
            {
                foreach (var child in Children.OfType<IDisposable>().ToList())
                {
                    child.Dispose();
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// What a node's image shows of its status.
    /// </summary>
    internal enum NodeStatus
    {
        Neutral,
        InputIncomplete,
        InputComplete,
        ResultsOk,
        ResultsWarning,
        ResultsError,
        InputChanged,
        NoResults,
        Deactivated
    }

    /// <summary>
    /// What a browser node reads from the metadata catalog and the case: the nodes under it, its
    /// status and completeness, and the block or stream it stands for. Kept apart from the node,
    /// whose tree types are WPF's.
    /// </summary>
    internal static class ApwnBrowserNodeData
    {
        /// <summary>
        /// The bits of a record's status code, as the flowsheet's object menu reads them
        /// (ApwnDocument.PartialFlowsheetCost.cs); 2 and 8 both mean no results.
        /// </summary>
        [Flags]
        private enum StatusBits
        {
            NoResults = 2 | 8,
            ResultsWarning = 4,
            InputChanged = 16,
            ResultsError = 32,
            InputIncomplete = 64,
            Deactivated = 4096
        }

        /// <summary>
        /// Data paths of the records under a record, from its child ids.
        /// </summary>
        public static string[] ChildIdPaths(CxsDataProvider provider, string dataPath)
        {
            var ids = provider == null || dataPath == null ? null : CxsConverter.ValueToStringArray(provider.BatchGet(dataPath, "child_ids"));
            return ids == null ? new string[0] : ids.Select(id => CxsPath.CombinePaths(dataPath, id)).ToArray();
        }

        /// <summary>
        /// The nodes under a node, with their data paths: every metadata whose matching rule names
        /// the node's id as parent, once, or once per child path the rule accepts; a section
        /// without rules, once, at the child path ending in its relative data path, or else in the
        /// last part of its id ("RootNode.Setup" at "Top.appModelV8.Setup").
        /// </summary>
        public static List<KeyValuePair<BrowserNodeMetadata, string>> MatchChildren(IApwnBrowserMetadataCatalog catalog, string parentId,
            string parentPath, string[] childPaths, CxsDataProvider provider, Func<BrowserNodeMetadata, bool> accept)
        {
            var found = new List<KeyValuePair<BrowserNodeMetadata, string>>();
            foreach (var metadata in catalog.EnumerateNodeMetadata().Where(m => !m.IsHidden && accept(m)))
            {
                if (metadata.MatchingRules == null || metadata.MatchingRules.Count == 0)
                {
                    string tail = "." + (metadata.RelativeDataPath ?? CxsPath.LeafId(metadata.NodeId));
                    string path = CxsPath.ParentPath(metadata.NodeId) == parentId
                        ? childPaths.FirstOrDefault(p => p.EndsWith(tail, StringComparison.Ordinal)) : null;
                    if (path != null)
                    {
                        found.Add(new KeyValuePair<BrowserNodeMetadata, string>(metadata, path));
                    }
                    continue;
                }
                foreach (var rule in metadata.MatchingRules.Where(r => r.ParentNodeId == parentId))
                {
                    if (rule.MatchMethod == BrowserChildNodeMatchMethod.Always)
                    {
                        string path = metadata.RelativeDataPath != null ? ResolveRelativePath(parentPath, metadata.RelativeDataPath) : parentPath;
                        found.Add(new KeyValuePair<BrowserNodeMetadata, string>(metadata, path));
                        continue;
                    }
                    found.AddRange(childPaths.Where(path => IsMatch(provider, rule, path))
                        .Select(path => new KeyValuePair<BrowserNodeMetadata, string>(metadata, path)));
                }
            }
            return found;
        }

        /// <summary>
        /// A path relative to a record; each leading "@parent." steps up one record, so
        /// "@parent.Properties.X" under "Top.appModelV8.Components" is "Top.appModelV8.Properties.X".
        /// </summary>
        public static string ResolveRelativePath(string basePath, string relativePath)
        {
            while (relativePath.StartsWith("@parent."))
            {
                relativePath = relativePath.Substring("@parent.".Length);
                basePath = CxsPath.ParentPath(basePath);
            }
            return CxsPath.CombinePaths(basePath, relativePath);
        }

        /// <summary>
        /// Types are compared as the engine writes them ("RadFrac" for the "RADFRAC" node), ignoring case.
        /// </summary>
        private static bool IsMatch(CxsDataProvider provider, BrowserChildNodeMatchingRule rule, string childPath)
        {
            switch (rule.MatchMethod)
            {
                case BrowserChildNodeMatchMethod.PerCxsChild:
                    return true;
                case BrowserChildNodeMatchMethod.PerCxsChildByName:
                    return CxsPath.LeafId(childPath) == rule.ChildKey;
                case BrowserChildNodeMatchMethod.PerCxsChildByType:
                case BrowserChildNodeMatchMethod.ActiveColumnRating:
                    return string.Equals(CxsConverter.ValueToString(provider.BatchGet(childPath, "type")), rule.ChildKey, StringComparison.InvariantCultureIgnoreCase);
                default:
                    return false;
            }
        }

        /// <summary>
        /// The status code of a node's record, or of the records its metadata's status paths name,
        /// all of their bits together; null when none has one.
        /// </summary>
        public static object ReadStatus(CxsDataProvider provider, string dataPath, BrowserNodeMetadata metadata)
        {
            var paths = metadata != null && metadata.StatusRelativePath != null && metadata.StatusRelativePath.Count > 0
                ? metadata.StatusRelativePath.Select(p => ResolveRelativePath(dataPath, p)) : new[] { dataPath };
            var codes = paths.Select(p => CxsConverter.ValueToInt32(provider.BatchGet(p, "status_code"))).Where(c => c.HasValue).ToList();
            return codes.Count == 0 ? null : (object)codes.Aggregate(0, (all, c) => all | c.Value);
        }

        /// <summary>
        /// Complete when no completion check reads 0 (a check named without "CC Nodes" lies in the
        /// record's "CC Nodes", as the navigator's search for incomplete input reads them) and,
        /// where the metadata uses the status for completion, the status is; without checks, when
        /// the status is.
        /// </summary>
        public static bool IsComplete(CxsDataProvider provider, string dataPath, BrowserNodeMetadata metadata, object statusCode)
        {
            bool statusComplete = !Has(statusCode, StatusBits.InputIncomplete);
            if (provider == null || dataPath == null || metadata == null || metadata.CCPaths == null || metadata.CCPaths.Count == 0)
            {
                return statusComplete;
            }
            return (statusComplete || metadata.UseStatusForCompletion != true) && metadata.CCPaths.All(cc =>
            {
                int at = cc.LastIndexOf("@parent.", StringComparison.Ordinal);
                string path = cc.Contains(".CC Nodes.") || cc.Contains(".CC_Nodes.") ? cc : cc.Insert(at < 0 ? 0 : at + "@parent.".Length, "CC Nodes.");
                return CxsConverter.ValueToInt32(provider.BatchGet(ResolveRelativePath(dataPath, path), "value")) != 0;
            });
        }

        /// <summary>
        /// What the image shows: deactivated, then incomplete input; an input node, complete input;
        /// a results node without results, none, another node, complete input; then changed input,
        /// an error, a warning or results. Neutral without a status.
        /// </summary>
        public static NodeStatus ImageState(object statusCode, BrowserFormType filter)
        {
            if (CxsConverter.ValueToInt32(statusCode) == null)
            {
                return NodeStatus.Neutral;
            }
            if (Has(statusCode, StatusBits.Deactivated))
            {
                return NodeStatus.Deactivated;
            }
            if (filter != BrowserFormType.Results && Has(statusCode, StatusBits.InputIncomplete))
            {
                return NodeStatus.InputIncomplete;
            }
            if (filter == BrowserFormType.Input || Has(statusCode, StatusBits.NoResults))
            {
                return filter == BrowserFormType.Results ? NodeStatus.NoResults : NodeStatus.InputComplete;
            }
            return Has(statusCode, StatusBits.InputChanged) ? NodeStatus.InputChanged
                : Has(statusCode, StatusBits.ResultsError) ? NodeStatus.ResultsError
                : Has(statusCode, StatusBits.ResultsWarning) ? NodeStatus.ResultsWarning : NodeStatus.ResultsOk;
        }

        private static bool Has(object statusCode, StatusBits bits)
        {
            return (CxsConverter.ValueToInt32(statusCode).GetValueOrDefault() & (int)bits) != 0;
        }

        /// <summary>
        /// The flowsheet selection of a block (type 1) or stream (type 2) record: its id and the
        /// flowsheet it is drawn in; null for any other record.
        /// </summary>
        public static NavigatorPanelTreeSelectedChangedEventArgs TreeSelection(string dataPath)
        {
            int type = BelneLia.LanroVex.UtilitiesHelper.ObjectIsBlock(dataPath) ? 1 : BelneLia.LanroVex.UtilitiesHelper.ObjectIsStream(dataPath) ? 2 : 0;
            return type == 0 ? null : new NavigatorPanelTreeSelectedChangedEventArgs
            {
                TreeNodeName = CxsPath.LeafId(dataPath),
                TreeNodeSubject = BelneLia.LanroVex.UtilitiesHelper.RetrieveFlowshetSubjectFromPath(dataPath),
                TreeNodeType = type
            };
        }
    }
}
