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
            get { return IsUnderRadfracFolder("Design Specifications"); }
        }

        public bool IsVaryInRadfrac
        {
            get { return IsUnderRadfracFolder("Vary"); }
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
        /// A node counts as complete unless its status says its required input is incomplete.
        /// </summary>
        public bool IsComplete
        {
            get
            {
                UpdateStatus();
                return CxsConverter.ValueToInt32(StatusCode) != (int)NodeStatus.InputIncomplete;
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
            UpdateImage();
            InitializeVisibility();
        }

        /// <summary>
        /// Data paths of the records under this node, from the record's child ids.
        /// </summary>
        protected virtual string[] GetChildPaths()
        {
            if (Provider == null || DataPathResolved == null)
            {
                return new string[0];
            }
            var ids = CxsConverter.ValueToStringArray(Provider.BatchGet(DataPathResolved, "child_ids"));
            if (ids == null)
            {
                return new string[0];
            }
            return ids.Select(id => CxsPath.CombinePaths(DataPathResolved, id)).ToArray();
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
            if (NodeMetadata == null || Provider == null)
            {
                return;
            }

            var catalog = UnityContainer.Resolve<IApwnBrowserMetadataCatalog>();
            string parentId = NodeMetadata.NodeId;
            string[] childPaths = NodeMetadata.IgnoreChildPaths ? new string[0] : GetChildPaths();
            var created = new List<ApwnBrowserNode>();

            foreach (var metadata in catalog.EnumerateNodeMetadata())
            {
                if (metadata.IsHidden || !metadata.IsOkayToAddIntoNode(this))
                {
                    continue;
                }
                if (metadata.MatchingRules == null || metadata.MatchingRules.Count == 0)
                {
                    // Sections of a root without rules are found by their relative data path.
                    if (metadata.RelativeDataPath != null && metadata.NodeId == parentId + "." + CxsPath.LeafId(metadata.RelativeDataPath))
                    {
                        string path = ResolveRelativePath(metadata.RelativeDataPath);
                        if (childPaths.Contains(path))
                        {
                            created.Add(CreateChild(metadata, path));
                        }
                    }
                    continue;
                }
                foreach (var rule in metadata.MatchingRules.Where(r => r.ParentNodeId == parentId))
                {
                    if (rule.MatchMethod == BrowserChildNodeMatchMethod.Always)
                    {
                        string path = metadata.RelativeDataPath != null ? ResolveRelativePath(metadata.RelativeDataPath) : DataPathResolved;
                        created.Add(CreateChild(metadata, path));
                        continue;
                    }
                    foreach (string path in childPaths)
                    {
                        if (IsMatch(rule, path))
                        {
                            created.Add(CreateChild(metadata, path));
                        }
                    }
                }
            }

            // Fixed sections by their ordinal, records by their names in natural order.
            foreach (var node in created.OrderBy(n => n.NodeMetadata.Ordinal)
                .ThenBy(n => n.KeyReadOnly, Comparer<string>.Create(NaturalOrder.Compare)))
            {
                children.Add(node);
            }
        }

        /// <summary>
        /// A path relative to this node's record; each leading "@parent." steps up one record, so
        /// "@parent.Properties.X" under "Top.appModelV8.Components" is "Top.appModelV8.Properties.X".
        /// </summary>
        private string ResolveRelativePath(string relativePath)
        {
            string basePath = DataPathResolved;
            while (relativePath.StartsWith("@parent."))
            {
                relativePath = relativePath.Substring("@parent.".Length);
                basePath = CxsPath.ParentPath(basePath);
            }
            return CxsPath.CombinePaths(basePath, relativePath);
        }

        private bool IsMatch(BrowserChildNodeMatchingRule rule, string childPath)
        {
            switch (rule.MatchMethod)
            {
                case BrowserChildNodeMatchMethod.PerCxsChild:
                    return true;
                case BrowserChildNodeMatchMethod.PerCxsChildByName:
                    return CxsPath.LeafId(childPath) == rule.ChildKey;
                case BrowserChildNodeMatchMethod.PerCxsChildByType:
                case BrowserChildNodeMatchMethod.ActiveColumnRating:
                    return CxsConverter.ValueToString(Provider.BatchGet(childPath, "type")) == rule.ChildKey;
                default:
                    return false;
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

        private enum NodeStatus
        {
            Neutral = 0,
            InputIncomplete = 1,
            InputComplete = 2,
            ResultsOk = 3,
            ResultsWarning = 4,
            ResultsError = 5,
            InputChanged = 6,
            NoResults = 7,
            Deactivated = 8
        }

        private void UpdateStatus()
        {
            if (Provider == null || DataPathResolved == null)
            {
                return;
            }
            string statusPath = DataPathResolved;
            if (NodeMetadata != null && NodeMetadata.StatusRelativePath != null && NodeMetadata.StatusRelativePath.Count > 0)
            {
                statusPath = CxsPath.CombinePaths(DataPathResolved, NodeMetadata.StatusRelativePath[0]);
            }
            StatusCode = Provider.BatchGet(statusPath, "status_code");
        }

        /// <summary>
        /// Picks the image from the node's image set and its status.
        /// </summary>
        protected virtual void UpdateImage()
        {
            bool folder = NodeMetadata == null || NodeMetadata.ImageSet == BrowserNodeImageSet.Folder
                || (NodeMetadata.ImageSet == BrowserNodeImageSet.Default && !NodeMetadata.IsLeafResolved);
            switch ((NodeStatus)CxsConverter.ValueToInt32(StatusCode).GetValueOrDefault())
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
        /// On a display update the node reads its status again and passes the event to the
        /// children built so far.
        /// </summary>
        protected internal virtual void OnUpdateDisplayEvent(UpdateDisplayEventArgs args)
        {
            UpdateStatus();
            UpdateImage();
            InitializeVisibility();
            if (ChildrenCreated)
            {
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
}
