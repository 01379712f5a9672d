/*
 * Backs a dialog that edits stream groups stored as children of the Setup.Stream-Groups node in
 * the data tree. Each group has an explicit ordered STREAM_LIST, a LINESTYLE string, a template
 * name, and optional conditional settings that pick streams by name text or by a property
 * comparison. Construction loads the object catalog, the group and template names, and the current
 * group's state; after that, the GroupName setter saves the settings of the group being left and
 * reloads everything for the new one. A stream tree built from the catalog, filtered by hierarchy
 * and section, feeds the available list, and the add, remove and move commands edit STREAM_LIST
 * directly and then reload the selected list from the model. Nearly every model path is built from
 * GroupName, so the group must be set before any read or save that depends on it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using Microsoft.Practices.Composite.Presentation.Commands;
using Microsoft.Practices.Unity;
using System.Diagnostics;

using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.AspenCxs;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// View model for the stream groups dialog. It reads and writes the model through the inherited
    /// ExpandDataPathAndGet, ExpandDataPathAndSet, AddChild and DeleteChild helpers, and feeds
    /// bound collections and commands to the view.
    /// </summary>
    public class StreamGroupsDialogViewModel : MMViewModel
    {
        //Property VariableProperty definition
        public static readonly CxvPropertyDeclaration txtDescription_var1_Property = CxvPropertyDeclaration.Register("txtDescription_var1", typeof(StreamGroupsDialogViewModel), new CxvVariableProperty
        {
            DataPath = "Top.appModelV8.Setup.Stream-Groups.@y.Input.DESCRIPTION"
        });

        /// <summary>
        /// The child_ids of this node are the group names. The add-new dialog in the GroupName
        /// setter also creates new groups under this same path.
        /// </summary>
        private const string MAINPATH = "Top.appModelV8.Setup.Stream-Groups";

        /// <summary>
        /// Name of the group being edited. It is null until the constructor assigns it, and the
        /// Save methods return early on a null or empty name, so the first assignment writes
        /// nothing back.
        /// </summary>
        private string _groupName;
        /// <summary>
        /// Items for the group combo: every existing group id, followed by the add-new sentinel as
        /// the last entry.
        /// </summary>
        private ObservableCollection<string> _allGroupNames = new ObservableCollection<string>();

        /// <summary>
        /// The GroupName assignment runs the full setter, which already loads the stream list,
        /// tree, format, template and conditional settings. The calls after it repeat some of that
        /// work once the template names and the stream catalog are loaded. For example, the
        /// setter's UpdateTemplate matches against a still-empty template list, so the later
        /// UpdateTemplate call is the one that can find a real template.
        /// </summary>
        public StreamGroupsDialogViewModel(IUnityContainer container, string groupName, object view)
            : base()
        {
            UnityContainer = container;
            GroupName = groupName;
            View = view;

            // Fills m_dicAllStreams. This must run before LoadStreamGroupData, because
            // SearchStreamsByStreamGroup evaluates name and property conditions against that
            // dictionary only.
            QueryAllMaterialStreams();

            UpdateAllGroupNames();
            UpdateAllTemplateNames();

            UpdateSelectedStreamsList();
            UpdateStreamsTree();
            UpdateFormat();
            UpdateTemplate();
            // With the default empty argument, the group-to-streams map is cleared and rebuilt for
            // every group in the model.
            LoadStreamGroupData();
        }

        /// <summary>
        /// Switching groups is a save-then-load sequence. The old group's format, template and
        /// conditional settings are written under the previous _groupName before the field changes,
        /// and everything is then reloaded under the new name.
        /// </summary>
        public string GroupName
        {
            get { return _groupName; }
            set
            {
                // The add-new sentinel string is never stored as a group name. Choosing it opens
                // the add-child dialog instead of switching groups.
                if (value != _addNewItemContent)
                {
                    // These calls still receive the previous name, so the current UI values land
                    // on the group being left. Moving them after the assignment would save them
                    // onto the new group instead.
                    SaveFormat(_groupName);
                    SaveTemplate(_groupName);
                    SaveConditionalStreams(_groupName);

                    _groupName = value;
                    OnPropertyChanged("GroupName");
                    // Rebinds the "@y" parameter of the description property to the new group
                    // before the lists below are reloaded.
                    ResolveUpdateParameter("y", value);
                    UpdateSelectedStreamsList();
                    UpdateStreamsTree();
                    UpdateFormat();
                    UpdateTemplate();
                    InitConditionalStreams();
                }
                else
                {
                    string childId;
                    // If the dialog is not confirmed, nothing is saved or switched and _groupName
                    // keeps the previous group.
                    var result = ShowAddChildDialog(MAINPATH, out childId, false);
                    if (result == true)
                    {
                        // Refreshing the cache first lets the MAINPATH child_ids read in
                        // UpdateAllGroupNames include the child that was just created.
                        ResolvedCxsProvider.UpdateDataCache();
                        UpdateAllGroupNames();

                        SaveFormat(_groupName);
                        SaveTemplate(_groupName);
                        SaveConditionalStreams(_groupName);

                        // The newly created child becomes the current group. It then gets the same
                        // save-and-reload sequence as an ordinary switch.
                        _groupName = childId;
                        OnPropertyChanged("GroupName");
                        ResolveUpdateParameter("y", childId);
                        UpdateSelectedStreamsList();
                        UpdateStreamsTree();
                        UpdateFormat();
                        UpdateTemplate();
                        InitConditionalStreams();
                    }
                }
            }
        }

        public ObservableCollection<string> AllGroupNames
        {
           get
           {
              return _allGroupNames;
           }
        }

        /// <summary>
        /// Rebuilds the combo items in place instead of replacing the collection, so existing
        /// bindings stay attached. The sentinel is appended after the real names, so it always
        /// stays last.
        /// </summary>
        private void UpdateAllGroupNames()
        {
            var groupNames = CxsConverter.ValueToStringCollection(ExpandDataPathAndGet(MAINPATH, "child_ids"));
            _allGroupNames.Clear();
            foreach (string groupName in groupNames)
            {
                _allGroupNames.Add(groupName);
            }

            _allGroupNames.Add(_addNewItemContent);
        }

        /// <summary>
        /// Read-only view of the registered variable property, resolved against the current "y"
        /// parameter.
        /// </summary>
        public Object txtDescription_var1
        {
            get { return GetValue(txtDescription_var1_Property); }
        }

        #region Streams Tree

        /// <summary>
        /// Backing field for the include-hierarchy check box. Every assignment to
        /// IsIncludeHierarchy rebuilds the tree.
        /// </summary>
        private bool _isIncludeHierarchy;

        #region Init Streams Tree

        /// <summary>
        /// Localized sentinel entries. They are compared by value against SelectedHierarchy ("whole
        /// plant") and SelectedSection ("all sections") to decide whether any filtering applies.
        /// </summary>
        private static string _plantItemContent = ApwDlgRes.StreamGroupDlg_Plant;
        private static string _allSectionItemContent = ApwDlgRes.StreamGroupDlg_AllSection;

        /// <summary>
        /// Each assignment rebuilds the whole stream tree, even when the value is unchanged.
        /// </summary>
        public bool IsIncludeHierarchy
        {
            get { return _isIncludeHierarchy; }
            set
            {
                _isIncludeHierarchy = value;
                OnPropertyChanged("IsIncludeHirarchy");
                UpdateStreamsTree();
            }
        }

        /// <summary>
        /// After UpdateStreamsTree this holds exactly one synthetic main node.
        /// FilterAvailableStreams and FilterConditionalStreams rely on RootNodes[0] being that
        /// node.
        /// </summary>
        private ObservableCollection<StreamGroupTreeNode> _rootNodes;

        /// <summary>
        /// Created lazily so the constructor path can call Clear and Add on it before anything else
        /// has touched it.
        /// </summary>
        public ObservableCollection<StreamGroupTreeNode> RootNodes
        {
            get
            {
                if (_rootNodes == null)
                {
                    _rootNodes = new ObservableCollection<StreamGroupTreeNode>();
                }
                return _rootNodes;
            }
        }

        /// <summary>
        /// Builds a multi-line tooltip: "name genericType", then the DESCRIPTION input if it is
        /// non-empty, then "source -&gt; dest" from the first child id of each port. The main node
        /// gets null, and hierarchy nodes get a single "Hierarchy name" line.
        /// </summary>
        private string GenerateToolTip(StreamGroupTreeNode node)
        {
            if (node.Name == ApwDlgRes.StreamGroupsDlg_Main)
            {
                return null;
            }
            if (node.IsHierarchy)
            {
                return "Hierarchy " + node.Name;
            }

            StringBuilder sb = new StringBuilder(node.Name + " " + node.GenericType);
            sb.AppendLine();

            // Node paths are catalog keys with "!" replaced by ".". Dropping the first five
            // characters and prefixing "Top.appModelV8." maps a path such as "Data.Streams.S1" to
            // "Top.appModelV8.Streams.S1"; the same "Data." prefix is handled in
            // SearchStreamsByStreamGroup.
            string nodePath = node.Path.Substring(5);
            nodePath = "Top.appModelV8." + nodePath;
            string description = CxsConverter.ValueToString(ExpandDataPathAndGet(nodePath + ".Input.DESCRIPTION", "value"));
            if (!string.IsNullOrEmpty(description))
            {
                sb.AppendLine(description);
            }

            string[] sources = CxsConverter.ValueToStringArray(ExpandDataPathAndGet(nodePath + ".Ports.SOURCE", "child_ids"));
            string[] dests = CxsConverter.ValueToStringArray(ExpandDataPathAndGet(nodePath + ".Ports.DEST", "child_ids"));

            // A first port child id that starts with "#" is treated as no connection, so that side
            // prints empty, for example "S1 -> ".
            string source = sources != null && !sources[0].StartsWith("#") ? sources[0] : null;
            string dest = dests != null && !dests[0].StartsWith("#") ? dests[0] : null;
            sb.AppendFormat("{0} -> {1}", source, dest);

            return sb.ToString();
        }

        /// <summary>
        /// Choices for the hierarchy filter: the plant sentinel first, then the full names of
        /// hierarchy blocks in catalog key order.
        /// </summary>
        private readonly ObservableCollection<string> _hierarchyBlocks = new ObservableCollection<string>();

        public ObservableCollection<string> HierarchyBlocks
        {
            get { return _hierarchyBlocks; }
        }

        /// <summary>
        /// Full name of the hierarchy being filtered on, or the plant sentinel.
        /// </summary>
        private string _selectedHierarchy;

        /// <summary>
        /// Any non-empty value rebuilds the section list. That may in turn reset SelectedSection,
        /// whose setter refilters the available streams.
        /// </summary>
        public string SelectedHierarchy
        {
            get { return _selectedHierarchy; }
            set
            {
                _selectedHierarchy = value;
                OnPropertyChanged("SelectedHierarchy");

                if (!string.IsNullOrEmpty(_selectedHierarchy))
                {
                    UpdateSectionList();
                }
            }
        }

        /// <summary>
        /// Full names of every flowsheet section in the catalog. It is filled by UpdateStreamsTree
        /// and then reversed.
        /// </summary>
        private List<string> _allSectionNames = new List<string>();
        /// <summary>
        /// Bound section choices: the all-sections sentinel followed by the sections that belong to
        /// the selected hierarchy.
        /// </summary>
        private readonly ObservableCollection<string> _sectionNames = new ObservableCollection<string>();

        public ObservableCollection<string> SectionNames
        {
            get { return _sectionNames; }
        }

        private string _selectedSection;

        /// <summary>
        /// Any non-empty value recomputes the available stream list.
        /// </summary>
        public string SelectedSection
        {
            get { return _selectedSection; }
            set
            {
                _selectedSection = value;
                OnPropertyChanged("SelectedSection");

                if (!string.IsNullOrEmpty(_selectedSection))
                {
                    FilterAvailableStreams();
                }
            }
        }

        /// <summary>
        /// Available streams are the material streams under the selected hierarchy node (or under
        /// the main node for the plant). When a specific section is chosen, they are further
        /// limited to streams that appear as that section's inlets or outlets. Streams already in
        /// the selected list are left out.
        /// </summary>
        private void FilterAvailableStreams()
        {
            _availableStreamList.Clear();

            IList<string> children = new List<string>();
            StreamGroupTreeNode node = RootNodes[0];
            if (SelectedHierarchy != _plantItemContent)
            {
                // FindNodeByName returns null for an unknown name. FindMaeterialStreamsChildren
                // then adds nothing, so the list ends up empty.
                node = FindNodeByName(SelectedHierarchy, RootNodes[0]);
            }
            FindMaeterialStreamsChildren(node, ref children);
            IEnumerable<string> filteredChildren = children;

            if (SelectedSection != _allSectionItemContent)
            {
                // Get all streams in specified section
                StringBuilder bloacPath = new StringBuilder("Top.appModelV8.");
                // Each dotted prefix becomes a nested block path. "S1" gives
                // "Top.appModelV8.Flowsheet.Section.S1", and "H1.H2.S1" gives
                // "Top.appModelV8.Blocks.H1.Data.Blocks.H2.Data.Flowsheet.Section.S1".
                string[] blockNames = SelectedSection.Split('.');
                if (blockNames.Length == 1)
                {
                    bloacPath.AppendFormat("Flowsheet.Section.{0}", blockNames[0]);
                }
                else
                {
                    int index = 0;
                    for (index = 0; index < blockNames.Length - 1; index++)
                    {
                        bloacPath.AppendFormat("Blocks.{0}.Data.", blockNames[index]);
                    }
                    bloacPath.AppendFormat("Flowsheet.Section.{0}", blockNames[index]);
                }

                var sectionStreams = new List<string>();
                string inStrmPath = bloacPath.ToString() + ".Input.INSTRM";
                // INSTRM has two levels. Its child ids each have their own child ids, and the
                // value of each second-level node is a stream name.
                var subStreamIds = CxsConverter.ValueToStringCollection(ExpandDataPathAndGet(inStrmPath,
                                                                   "child_ids"));
                if (subStreamIds != null)
                {
                    foreach (var id in subStreamIds)
                    {
                        // A first-level id with no children is skipped, as is a missing INSTRM
                        // node at the top.
                        var streamIdArray = CxsConverter.ValueToStringCollection(ExpandDataPathAndGet(inStrmPath + "." + id,
                                                                   "child_ids"));
                        if (streamIdArray != null)
                        {
                            foreach (var streamId in streamIdArray)
                            {
                                var stream = CxsConverter.ValueToString(ExpandDataPathAndGet(inStrmPath + "." + id + "." + streamId, "value"));
                                sectionStreams.Add(stream);
                            }
                        }
                    }
                }

                var sectionOutputStreams = new List<string>();
                // OUTSTRM has the same two-level shape as INSTRM and is read the same way.
                var outStrmPath = bloacPath.ToString() + ".Input.OUTSTRM";
                subStreamIds = CxsConverter.ValueToStringCollection(ExpandDataPathAndGet(outStrmPath,
                                                                   "child_ids"));
                if (subStreamIds != null)
                {
                    foreach (var id in subStreamIds)
                    {
                        var streamIdArray = CxsConverter.ValueToStringCollection(ExpandDataPathAndGet(outStrmPath + "." + id,
                                                                   "child_ids"));
                        if (streamIdArray != null)
                        {
                            foreach (var streamId in streamIdArray)
                            {
                                var stream = CxsConverter.ValueToString(ExpandDataPathAndGet(outStrmPath + "." + id + "." + streamId, "value"));
                                sectionOutputStreams.Add(stream);
                            }
                        }
                    }
                }

                // Union removes duplicates between inlets and outlets. Intersect then keeps only
                // names that are also material streams under the chosen hierarchy, so a section
                // stream outside that hierarchy is dropped.
                var sectionFiltered = sectionStreams.Union(sectionOutputStreams).Intersect(children);

                filteredChildren = sectionFiltered;
            }

            // Snapshot of the filter result before already-selected streams are excluded. The
            // remove commands check it to decide whether a removed stream belongs back in the
            // available list; ToList also materializes the deferred Union and Intersect.
            _originalAvailableStreamList = new Collection<string>(filteredChildren.ToList());

            // The Where is deferred, so it is evaluated during the foreach against the selected
            // list as it stands at that moment.
            filteredChildren = filteredChildren.Where(p => !SelectedStreamsList.Contains(p));
            foreach (var child in filteredChildren)
            {
                _availableStreamList.Add(child);
            }

            // The add-all command's enabled state depends only on the available count, so it is
            // refreshed after every refill.
            AddAllCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Rebuilds the section choices for the current hierarchy. For the plant every section is
        /// listed; otherwise only sections whose full name starts with the hierarchy's full name
        /// are listed.
        /// </summary>
        private void UpdateSectionList()
        {
            _sectionNames.Clear();
            _sectionNames.Add(_allSectionItemContent);
            if (SelectedHierarchy == _plantItemContent)
            {
                foreach (String sectionName in _allSectionNames)
                    _sectionNames.Add(sectionName);
            }
            else
            {
                var filtedSectionNames = _allSectionNames.Where(p => p.StartsWith(SelectedHierarchy));
                foreach (var sectionName in filtedSectionNames)
                {
                    _sectionNames.Add(sectionName);
                }
            }

            // When the previous section is missing from the new list (or none was set), the
            // selection falls back to all sections, and that setter triggers
            // FilterAvailableStreams.
            if (string.IsNullOrEmpty(SelectedSection) || !SectionNames.Contains(SelectedSection))
            {
                SelectedSection = _allSectionItemContent;
            }
        }

        /// <summary>
        /// Object catalog from HelperFuncs, loaded once and shared by UpdateStreamsTree and
        /// QueryAllMaterialStreams. Keys are "!"-separated paths. Values are ';'-separated fields,
        /// read here as [0] name, [1] full name, [3] kind and [4] generic type.
        /// </summary>
        private Dictionary<string, string> m_dicAllObjects;

        /// <summary>
        /// Rebuilds the tree, the hierarchy choices and the section names from the catalog, then
        /// selects the plant, which cascades into the section list and the available streams.
        /// Parents are looked up only among nodes already added, so key order decides where each
        /// node attaches.
        /// </summary>
        private void UpdateStreamsTree()
        {
            StreamGroupTreeNode rootNode = new StreamGroupTreeNode
            {
                Name = ApwDlgRes.StreamGroupsDlg_Main,
                IsSelected = false,
                IsHierarchy = true,
            };
            RootNodes.Clear();
            RootNodes.Add(rootNode);

            _hierarchyBlocks.Clear();
            _hierarchyBlocks.Add(_plantItemContent);

            _allSectionNames.Clear();

            // Query all streams
            if (m_dicAllObjects == null)
            {
                m_dicAllObjects = HelperFuncs.MMGetListAllObjectsOfaGivenType(0);
            }

            // Only stream, block and flowsheet-section keys are considered. Sorting by key fixes
            // the order in which nodes are attached and in which hierarchies and sections are
            // listed.
            var filteredObjs = m_dicAllObjects
                .OrderBy(obj => obj.Key)
                .Where(obj => obj.Key.Contains("!Streams!") || obj.Key.Contains("!Blocks!") || obj.Key.Contains("!Flowsheet!Section!"))
                ;

            foreach (var obj in filteredObjs)
            {
                var strValueArray = obj.Value.Split(';');
                // Three kinds of object are kept: material streams, hierarchy blocks and flowsheet
                // sections. Any other stream or block type is skipped entirely.
                bool isMaterialStream = strValueArray[3] == "STREAM" && strValueArray[4] == "MATERIAL";
                bool isAugmentedHierarchy = strValueArray[3] == "BLOCK" && strValueArray[4] == "HIERARCHY";
                bool isSection = strValueArray[3] == "FLOWSHEET";
                if (isMaterialStream || isAugmentedHierarchy || isSection)
                {
                    string path = obj.Key.Replace("!", ".");

                    string name = strValueArray[0];
                    string fullName = strValueArray[1];
                    // A hierarchy block is listed as a filter choice and also becomes a tree node,
                    // because execution falls through. A section is only recorded by name and
                    // never becomes a node.
                    if (isAugmentedHierarchy)
                    {
                        _hierarchyBlocks.Add(fullName);
                    }
                    else if (isSection)
                    {
                        _allSectionNames.Add(fullName);
                        continue;
                    }

                    string genericType = strValueArray[4];

                    StreamGroupTreeNode node = new StreamGroupTreeNode
                                               {
                                                   Path = path,
                                                   Name = name,
                                                   FullName = fullName,
                                                   IsHierarchy = isAugmentedHierarchy,
                                                   GenericType = genericType,
                                               };

                    // The parent is the full name minus its last dotted part, so "H1.H2.S3" looks
                    // for a node named "H1.H2" anywhere in the tree built so far.
                    if (fullName.Contains("."))
                    {
                        int index = fullName.LastIndexOf(".");
                        string parentName = fullName.Substring(0, index);
                        StreamGroupTreeNode parentNode = FindNodeByName(parentName, rootNode);
                        if (parentNode != null)
                        {
                            node.Parent = parentNode;
                            parentNode.Children.Add(node);
                        }
                        else
                        {
                            node.Parent = rootNode;
                            rootNode.Children.Add(node);
                        }
                    }
                    else
                    {
                        node.Parent = rootNode;
                        rootNode.Children.Add(node);
                    }
                }
            }
            // Reverses the key order in which sections were collected. UpdateSectionList then
            // lists them in this reversed order.
            _allSectionNames.Reverse();
        
            // Resets the filter to the whole plant on every rebuild. This refreshes the section
            // list and the available streams.
            SelectedHierarchy = _plantItemContent;
        }

        /// <summary>
        /// Handles IsSelected changes on tree nodes. Checking a stream node appends it to the
        /// group's STREAM_LIST and unchecking removes it, while hierarchy nodes are ignored so
        /// checking a block adds nothing itself.
        /// </summary>
        private void node_SubPropertyChanged(object sender, SubPropertyChangedEventArgs e)
        {
            if (e.SubPropertyName == "IsSelected")
            {
                var node = sender as StreamGroupTreeNode;
                if (node.IsHierarchy)
                {
                    return;
                }

                if (CxsConverter.ValueToBoolean(e.NewValue) == true)
                {
                    AddSelectedStream(e.FullName);
                }
                else
                {
                    RemoveSelectedStream(e.FullName);
                }
            }
        }

        /// <summary>
        /// Finds the stream's position by reading the "#0", "#1", … children of STREAM_LIST in
        /// order. The loop stops at the first child whose value equals the full name, and that
        /// position is deleted before the visible list is reloaded.
        /// </summary>
        private void RemoveSelectedStream(string fullName)
        {
            var streamListPath = "Top.appModelV8.Setup.Stream-Groups." + GroupName + ".Input.STREAM_LIST";
            var childCount = CxsConverter.ValueToInt32(ExpandDataPathAndGet(streamListPath, "child_count"))
                             ?? 0;
            int index = 0;
            for (index = 0; index < childCount; index++)
            {
                var streamValue = CxsConverter.ValueToString(ExpandDataPathAndGet(
                    string.Format("{0}.#{1}", streamListPath, index),
                    "value"));
                if (streamValue == fullName)
                {
                    break;
                }
            }

            DeleteChild(streamListPath, index);
            UpdateSelectedStreamsList();

        }

        /// <summary>
        /// Same lookup as RemoveSelectedStream, repeated per name. Each deletion shifts the
        /// positions of later children, so the cache is refreshed and child_count and the "#n"
        /// values are reread before every search.
        /// </summary>
        private void RemoveSelectedStreams(IEnumerable<string> fullNames)
        {
            var streamListPath = "Top.appModelV8.Setup.Stream-Groups." + GroupName + ".Input.STREAM_LIST";
            foreach (string fullName in fullNames)
            {
                ResolvedCxsProvider.UpdateDataCache(streamListPath);
                var childCount = CxsConverter.ValueToInt32(ExpandDataPathAndGet(streamListPath, "child_count"))
                                 ?? 0;
                int index = 0;
                for (index = 0; index < childCount; index++)
                {
                    var streamValue = CxsConverter.ValueToString(ExpandDataPathAndGet(
                        string.Format("{0}.#{1}", streamListPath, index),
                        "value"));
                    if (streamValue == fullName)
                    {
                        break;
                    }
                }

                DeleteChild(streamListPath, index);
            }
            // The visible list is reloaded once after all deletions rather than once per stream.
            UpdateSelectedStreamsList();
        }

        /// <summary>
        /// Appends by creating a child at index child_count and setting its value. For example,
        /// with three entries the new child is "#3". A missing count is treated as 0.
        /// </summary>
        private void AddSelectedStream(string fullName)
        {
            var streamListPath = "Top.appModelV8.Setup.Stream-Groups." + GroupName + ".Input.STREAM_LIST";
            var childCount = CxsConverter.ValueToInt32(ExpandDataPathAndGet(streamListPath, "child_count")).GetValueOrDefault(0);
            AddChild(streamListPath, childCount);
            ExpandDataPathAndSet(streamListPath + ".#" + childCount, "value", fullName);

            UpdateSelectedStreamsList();
        }

        /// <summary>
        /// The count is read once and then advanced locally, so adding A and B to a list of two
        /// entries creates "#2" = A and "#3" = B. The cache refresh after each add keeps the next
        /// AddChild working against current data.
        /// </summary>
        private void AddSelectedStreams(IEnumerable<String> fullNames)
        {
            var streamListPath = "Top.appModelV8.Setup.Stream-Groups." + GroupName + ".Input.STREAM_LIST";
            var childCount = CxsConverter.ValueToInt32(ExpandDataPathAndGet(streamListPath, "child_count")).GetValueOrDefault(0);
            foreach (string fullname in fullNames)
            {
                AddChild(streamListPath, childCount);
                ExpandDataPathAndSet(streamListPath + ".#" + childCount, "value", fullname);

                childCount++;
                ResolvedCxsProvider.UpdateDataCache(streamListPath);
            }
            UpdateSelectedStreamsList();
        }

        /// <summary>
        /// Depth-first, pre-order search by FullName that returns the first match. The node passed
        /// in is never compared itself, and an empty name returns null without searching.
        /// </summary>
        private StreamGroupTreeNode FindNodeByName(string nodeName, StreamGroupTreeNode rootNode)
        {
            if (!string.IsNullOrEmpty(nodeName) && rootNode.Children != null)
            {
                foreach (StreamGroupTreeNode childNode in rootNode.Children)
                {
                    if (childNode.FullName == nodeName)
                    {
                        return childNode;
                    }

                    StreamGroupTreeNode foundNode = FindNodeByName(nodeName, childNode);
                    if (foundNode != null)
                    {
                        return foundNode;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Depth-first walk that appends the FullName of every descendant whose GenericType is
        /// "MATERIAL". It also descends through hierarchy nodes, so streams nested inside blocks
        /// are included; a null node adds nothing.
        /// </summary>
        private void FindMaeterialStreamsChildren(StreamGroupTreeNode node, ref IList<string> children)
        {
            if (node != null && node.Children != null)
            {
                foreach (StreamGroupTreeNode childNode in node.Children)
                {
                    if (childNode.GenericType == "MATERIAL")
                    {
                        children.Add(childNode.FullName);
                    }

                    FindMaeterialStreamsChildren(childNode, ref children);
                }
            }
        }

        #endregion

        #region List of Streams

        /// <summary>
        /// Streams that pass the hierarchy and section filters and are not already in the group.
        /// The add commands and FilterAvailableStreams edit it directly.
        /// </summary>
        private readonly ObservableCollection<string> _availableStreamList = new ObservableCollection<string>();

        public ObservableCollection<string> AvailableStreamList
        {
            get { return _availableStreamList; }
        }

        /// <summary>
        /// Mirrors the values of the group's STREAM_LIST in child order. It is only rebuilt from
        /// the model by UpdateSelectedStreamsList and never edited to reflect a change.
        /// </summary>
        private readonly ObservableCollection<string> _selectedStreamsList = new ObservableCollection<string>();

        public ObservableCollection<string> SelectedStreamsList
        {
            get { return _selectedStreamsList; }
        }

        /// <summary>
        /// Records which model nodes were read while building the selected list, so that any later
        /// change to them reloads the list.
        /// </summary>
        CxvPropertyWatch _selectedStreamsWatch = null;

        /// <summary>
        /// Reloads the selected list from STREAM_LIST and keeps the current selection. The watch is
        /// unhooked and cleared before reading so the handler is never attached twice and old
        /// dependencies are dropped, and it is re-attached only if the reads registered something.
        /// </summary>
        private void UpdateSelectedStreamsList()
        {
            var oldStream = SelectedStream;

            if (_selectedStreamsWatch == null)
            {
                _selectedStreamsWatch = new CxvPropertyWatch();
            }
            else
            {   //unsubscribe any events
                _selectedStreamsWatch.PropertyDependencyChanged -= _selectedStreamsWatch_PropertyDependencyChanged;
                _selectedStreamsWatch.Clear();
            }
            // Refreshes the cache so that child_ids and values reflect the AddChild, DeleteChild
            // and set calls made just before this method was called.
            ResolvedCxsProvider.UpdateDataCache();

            var streamIds = CxsConverter.ValueToStringCollection(ExpandDataPathAndGet("Top.appModelV8.Setup.Stream-Groups." + GroupName + ".Input.STREAM_LIST", "child_ids", null, _selectedStreamsWatch));
            _selectedStreamsList.Clear();
            if (streamIds != null)
            {
                foreach(string streamId in streamIds)
                {
                    var streamName = CxsConverter.ValueToString(ExpandDataPathAndGet("Top.appModelV8.Setup.Stream-Groups." + GroupName + ".Input.STREAM_LIST." + streamId, "value", null, _selectedStreamsWatch));
                    _selectedStreamsList.Add(streamName);
                }
            }
            if (!_selectedStreamsWatch.IsEmpty)
            {
                _selectedStreamsWatch.PropertyDependencyChanged += _selectedStreamsWatch_PropertyDependencyChanged;
            }
            RemoveAllCommand.RaiseCanExecuteChanged();

            // Reassigning the previous selection raises can-execute for move up, move down and
            // remove, whose answers depend on the stream's new position.
            SelectedStream = oldStream;
        }

        /// <summary>
        /// Fires when a watched STREAM_LIST node changes, and rebuilds the list through the same
        /// unhook-read-rehook cycle.
        /// </summary>
        void _selectedStreamsWatch_PropertyDependencyChanged(object sender, EventArgs e)
        {
            UpdateSelectedStreamsList();
        }

        private string _selectedStream;

        /// <summary>
        /// The setter refreshes the three commands that depend on which selected stream is
        /// highlighted and where it sits.
        /// </summary>
        public string SelectedStream
        {
            get
            {
                return _selectedStream;
            }

            set
            {
                _selectedStream = value;
                OnPropertyChanged("SelectedStream");
                MoveUpCommand.RaiseCanExecuteChanged();
                MoveDownCommand.RaiseCanExecuteChanged();
                RemoveCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Multi-selection of the selected-streams list box, read straight from the view. It is
        /// null when View is not a StreamGroupsDialog.
        /// </summary>
        private IList SelectedStreams
        {
            get
            {
                var view = View as StreamGroupsDialog;
                if (view != null)
                {
                    return view.lstSelectedStreams.SelectedItems;
                }
                return null;
            }
        }

        private string _selectedAvailableStream;

        /// <summary>
        /// The add command's enabled state depends on this single highlighted available stream.
        /// </summary>
        public string SelectedAvailableStream
        {
            get
            {
                return _selectedAvailableStream;
            }

            set
            {
                _selectedAvailableStream = value;
                OnPropertyChanged("SelectedAvailableStream");
                AddCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Multi-selection of the available list box. AddCommand_Executed reads all of these, not
        /// just SelectedAvailableStream.
        /// </summary>
        public IList SelectedAvailableStreams
        {
            get
            {
                var view = View as StreamGroupsDialog;
                if (view != null)
                {
                    return view.lstAvailableStreams.SelectedItems;
                }
                return null;
            }
        }

        /// <summary>
        /// Persists the current group's format, template and conditional settings. Together with
        /// the GroupName setter, this is the only place those settings are written.
        /// </summary>
        public void OnClosed(object sender, EventArgs e)
        {
            SaveFormat(GroupName);
            SaveTemplate(GroupName);
            SaveConditionalStreams(GroupName);
        }

        /// <summary>
        /// Built without a can-execute delegate, so OK is always enabled.
        /// </summary>
        private CxvDelegateCommand<object> _okCommand;

        /// <summary>
        ///     Closes the dialog.
        /// </summary>
        public ICommand OKCommand
        {
            get
            {
                if (_okCommand == null)
                    _okCommand = new CxvDelegateCommand<object>(OKCommand_Executed);
                return _okCommand;
            }
        }

        /// <summary>
        /// Only closes the window when View is a Window. Saving happens in OnClosed, not here.
        /// </summary>
        private void OKCommand_Executed(Object args)
        {
            var window = View as Window;
            if (window != null)
            {
                window.Close();
            }
        }

        private DelegateCommand<object> _moveUpCommand;

        /// <summary>
        ///     Move Up in the selected streams list.
        /// </summary>
        public DelegateCommand<object> MoveUpCommand
        {
            get
            {
                if (_moveUpCommand == null)
                    _moveUpCommand = new DelegateCommand<object>(MoveUpCommand_Executed, MoveUpCommand_CanExecute);
                return _moveUpCommand;
            }
        }

        /// <summary>
        /// Exchanges two STREAM_LIST entries using a delete and a re-insert. AddChild(path, n) is
        /// used here, as in AddSelectedStream, to create a child at position n. Moving down with
        /// pos1=0 (A) and pos2=1 (B) on [A,B,C]: delete #1 → [A,C], set #0=B → [B,C], add #1 →
        /// [B,_,C], set #1=A → [B,A,C].
        /// </summary>
        private void Swap(int pos1, string value1, int pos2, string value2)
        {
            var streamListPath = "Top.appModelV8.Setup.Stream-Groups." + GroupName + ".Input.STREAM_LIST";
            string nodePath1 = string.Format("{0}.#{1}", streamListPath, pos1);
            string nodePath2 = string.Format("{0}.#{1}", streamListPath, pos2);

            if (pos1 < pos2)
            {
                // Delete the second item, and then move 
                DeleteChild(streamListPath, pos2);
                ExpandDataPathAndSet(nodePath1, "value", value2);
                AddChild(streamListPath, pos2);
                ExpandDataPathAndSet(nodePath2, "value", value1);
            }
            else if (pos1 > pos2)
            {
                // Delete the first item, and then move 
                DeleteChild(streamListPath, pos1);
                ExpandDataPathAndSet(nodePath2, "value", value1);
                AddChild(streamListPath, pos1);
                ExpandDataPathAndSet(nodePath1, "value", value2);                
            }
        }

        /// <summary>
        /// Swaps the highlighted stream with the entry just before it, then reloads. The reload
        /// restores SelectedStream, so the moved stream stays highlighted at its new position.
        /// </summary>
        private void MoveUpCommand_Executed(Object args)
        {
            var position = SelectedStreamsList.IndexOf(SelectedStream);
            Swap(position, SelectedStream, position - 1, SelectedStreamsList[position - 1]);
            
            UpdateSelectedStreamsList();
        }

        /// <summary>
        /// Disabled when nothing is highlighted or the highlighted stream is already first.
        /// </summary>
        private bool MoveUpCommand_CanExecute(Object args)
        {
            return !string.IsNullOrEmpty(SelectedStream) && SelectedStreamsList.IndexOf(SelectedStream) != 0;
        }

        private DelegateCommand<object> _moveDownCommand;

        /// <summary>
        ///     Move down in the selected streams list
        /// </summary>
        public DelegateCommand<object> MoveDownCommand
        {
            get
            {
                if (_moveDownCommand == null)
                    _moveDownCommand = new DelegateCommand<object>(MoveDownCommand_Executed, MoveDownCommand_CanExecute);
                return _moveDownCommand;
            }
        }

        /// <summary>
        /// Swaps the highlighted stream with the entry just after it, then reloads so the list and
        /// the command states match the model.
        /// </summary>
        private void MoveDownCommand_Executed(Object args)
        {
            var position = SelectedStreamsList.IndexOf(SelectedStream);
            Swap(position, SelectedStream, position + 1, SelectedStreamsList[position + 1]);
            
            UpdateSelectedStreamsList();

        }

        /// <summary>
        /// Disabled when nothing is highlighted or the highlighted stream is already last.
        /// </summary>
        private bool MoveDownCommand_CanExecute(Object args)
        {
            return !string.IsNullOrEmpty(SelectedStream) && SelectedStreamsList.IndexOf(SelectedStream) != SelectedStreamsList.Count - 1;
        }

        private DelegateCommand<object> _addCommand;

        /// <summary>
        ///     Add the highlighted stream to Stream-Group-List
        /// </summary>
        public DelegateCommand<object> AddCommand
        {
            get
            {
                if (_addCommand == null)
                    _addCommand = new DelegateCommand<object>(AddCommand_Executed, AddCommand_CanExecute);
                return _addCommand;
            }
        }

        /// <summary>
        /// The selection is copied to strings first because the removals below change the list
        /// box's SelectedItems. Afterwards the highlight moves to the item now at the first removed
        /// item's old index. For example, with [A,B,C,D] and B,C removed, index 1 now holds D;
        /// removing C,D gives index 2, which is clamped to 1 (B); an emptied list clears the
        /// selection.
        /// </summary>
        private void AddCommand_Executed(Object args)
        {
            var selectedStreams = new List<String>();
            foreach (var stream in SelectedAvailableStreams)
            {
                selectedStreams.Add(stream.ToString());
            }                                   

            AddSelectedStreams(selectedStreams);
            var oldIndxe = AvailableStreamList.IndexOf(selectedStreams[0]);
            foreach (var stream in selectedStreams)
            {
                AvailableStreamList.Remove(stream);
            }

            if (oldIndxe >= AvailableStreamList.Count)
            {
                oldIndxe = AvailableStreamList.Count - 1;
            }
            if (oldIndxe >= 0 && oldIndxe < AvailableStreamList.Count)
            {
                SelectedAvailableStream = AvailableStreamList[oldIndxe];
            }
            else
            {
                SelectedAvailableStream = null;
            }
        }

        /// <summary>
        /// Enabled only when a single available stream is highlighted.
        /// </summary>
        private bool AddCommand_CanExecute(Object args)
        {
            return !string.IsNullOrEmpty(SelectedAvailableStream);
        }

        private DelegateCommand<object> _addAllCommand;

        /// <summary>
        ///     Add all streams in the list.
        /// </summary>
        public DelegateCommand<object> AddAllCommand
        {
            get
            {
                if (_addAllCommand == null)
                    _addAllCommand = new DelegateCommand<object>(AddAllCommand_Executed, AddAllCommand_CanExecute);
                return _addAllCommand;
            }
        }

        /// <summary>
        /// Adds every available stream in display order and then empties the list. The list is
        /// cleared only after AddSelectedStreams has finished iterating it.
        /// </summary>
        private void AddAllCommand_Executed(Object args)
        {
            AddSelectedStreams(AvailableStreamList);
            AvailableStreamList.Clear();
        }

        /// <summary>
        /// Enabled whenever the available list has at least one entry.
        /// </summary>
        private bool AddAllCommand_CanExecute(Object args)
        {
            return AvailableStreamList.Count > 0;
        }

        private DelegateCommand<object> _removeCommand;

        /// <summary>
        ///     Delete all selected streams.
        /// </summary>
        public DelegateCommand<object> RemoveCommand
        {
            get
            {
                if (_removeCommand == null)
                    _removeCommand = new DelegateCommand<object>(RemoveCommand_Executed, RemoveCommand_CanExecute);
                return _removeCommand;
            }
        }

        /// <summary>
        /// Removes the highlighted streams from STREAM_LIST. Only those in the current filter
        /// snapshot return to the available list, where they are appended at the end. The highlight
        /// moves to the entry now at the first removed stream's old index, clamped to the last
        /// entry, and is cleared when the list empties.
        /// </summary>
        private void RemoveCommand_Executed(Object args)
        {
            var selectedStreams = new List<String>();

            foreach (var stream in SelectedStreams)
            {
                selectedStreams.Add(stream.ToString());
            }
            // The index is taken before removal, because RemoveSelectedStreams reloads
            // SelectedStreamsList.
            var oldIndex = SelectedStreamsList.IndexOf(selectedStreams[0]);

            RemoveSelectedStreams(selectedStreams);

            foreach (var stream in selectedStreams)
            {
                if (_originalAvailableStreamList.Contains(stream))
                {
                    AvailableStreamList.Add(stream);
                }
            }

            if (oldIndex >= SelectedStreamsList.Count)
            {
                oldIndex = SelectedStreamsList.Count - 1;
            }
            if (oldIndex >= 0 && oldIndex < SelectedStreamsList.Count)
            {
                SelectedStream = SelectedStreamsList[oldIndex];
            }
            else
            {
                SelectedStream = null;
            }

        }

        /// <summary>
        /// Enabled only when a stream in the selected list is highlighted.
        /// </summary>
        private bool RemoveCommand_CanExecute(Object args)
        {
            return !string.IsNullOrEmpty(SelectedStream);
        }

        private DelegateCommand<object> _removeAllCommand;
        /// <summary>
        /// Filter result from the last FilterAvailableStreams, taken before selected streams were
        /// excluded. A removed stream that is not in it stays hidden, because the current hierarchy
        /// and section filter would not show it.
        /// </summary>
        private Collection<string> _originalAvailableStreamList = new Collection<string>();

        /// <summary>
        ///     Remove all streams in selected stream list.
        /// </summary>
        public DelegateCommand<object> RemoveAllCommand
        {
            get
            {
                if (_removeAllCommand == null)
                    _removeAllCommand = new DelegateCommand<object>(RemoveAllCommand_Executed, RemoveAllCommand_CanExecute);
                return _removeAllCommand;
            }
        }

        /// <summary>
        /// Works on a copy because every RemoveSelectedStream call reloads SelectedStreamsList.
        /// Each stream costs one delete and one full reload.
        /// </summary>
        private void RemoveAllCommand_Executed(Object args)
        {
            var selectedStreams = new List<String>(SelectedStreamsList);
            
            foreach (var stream in selectedStreams)
            {
                RemoveSelectedStream(stream);
                if (_originalAvailableStreamList.Contains(stream))
                {
                    AvailableStreamList.Add(stream);
                }
            }
        }

        /// <summary>
        /// Enabled while the group has at least one selected stream.
        /// </summary>
        private bool RemoveAllCommand_CanExecute(Object args)
        {
            return SelectedStreamsList.Count > 0;
        }
        #endregion

        #endregion

        #region Streams Style

        /// <summary>
        /// Defaults are color 0, weight 1 and style 1, the same values UpdateFormat resets to
        /// before parsing.
        /// </summary>
        private int _colorIndex;
        private double _lineWeight = 1;
        private int _lineStyle = 1;

        public int ColorIndex
        {
            get { return _colorIndex; }
            set 
            { 
                _colorIndex = value;
                OnPropertyChanged("ColorIndex");
            }
        }

        public double LineWeight
        {
            get { return _lineWeight; }
            set 
            { 
                _lineWeight = value;
                OnPropertyChanged("LineWeight");
            }
        }

        public int LineStyle
        {
            get { return _lineStyle; }
            set 
            { 
                _lineStyle = value;
                OnPropertyChanged("LineStyle");
            }
        }

        /// <summary>
        /// Resets to the defaults, then parses LINESTYLE as "color;weight;style". Only a value with
        /// exactly three fields is used, and each field is applied on its own if it parses as an
        /// integer. For example, "5;2;3" sets all three, "5;x;3" keeps weight 1, and "5;2" keeps
        /// all the defaults.
        /// </summary>
        private void UpdateFormat()
        {
            ColorIndex = 0;
            LineWeight = 1;
            LineStyle = 1;

            string lineStyle = CxsConverter.ValueToString(
                ExpandDataPathAndGet("Top.appModelV8.Setup.Stream-Groups." + GroupName + ".Input.LINESTYLE", "value"));
            if (!string.IsNullOrEmpty(lineStyle))
            {
                string[] attrs = lineStyle.Split(';');
                if (attrs.Length == 3)
                {
                    int? colorIndex = CxsConverter.ValueToInt32(attrs[0]);
                    if (colorIndex != null)
                    {
                        ColorIndex = colorIndex.Value;
                    }

                    int? lineWeight = CxsConverter.ValueToInt32(attrs[1]);
                    if (lineWeight != null)
                    {
                        LineWeight = lineWeight.Value;
                    }

                    int? lineStyle1 = CxsConverter.ValueToInt32(attrs[2]);
                    if (lineStyle1 != null)
                    {
                        LineStyle = lineStyle1.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Writes "color;weight;style" only when it differs from the stored value. The weight is
        /// cast to int, so 2.7 is saved as "2", matching the integer parse in UpdateFormat.
        /// </summary>
        public void SaveFormat(string groupName)
        {
            if (string.IsNullOrEmpty(groupName))
            {
                return;
            }

            string lineStyle = string.Format("{0};{1};{2}", ColorIndex, (int)LineWeight, LineStyle);
            string nodePath = "Top.appModelV8.Setup.Stream-Groups." + groupName + ".Input.LINESTYLE";
            string oldLineStyle = CxsConverter.ValueToString(ExpandDataPathAndGet(nodePath, "value"));
            if (oldLineStyle != lineStyle)
            {
                ExpandDataPathAndSet(nodePath, "value", lineStyle);
            }
        }
        #endregion

        #region Template Settings

        #region Template List

        /// <summary>
        /// Template choices: file names (without extension) from the install folder, then new names
        /// from the user folder, then the default sentinel.
        /// </summary>
        private readonly ObservableCollection<string> _allTemplateNames = new ObservableCollection<string>();

        public ObservableCollection<string> AllTemplateNames
        {
            get { return _allTemplateNames; }
        }

        /// <summary>
        /// Scans two folders for .apsst files. Each scan sits in its own try block, so a missing or
        /// unreadable folder leaves that part out without blocking the other. Names from the user
        /// folder are added only if the install folder did not already supply them.
        /// </summary>
        private void UpdateAllTemplateNames()
        {
            _allTemplateNames.Clear();
            try
            {
                var filePaths = Directory.GetFiles(SystemEnvironment.MMTOPDir + "\\Stream Summary Templates", "*.apsst",
                                               SearchOption.TopDirectoryOnly);
                foreach (var filePath in filePaths)
                {
                    _allTemplateNames.Add(Path.GetFileNameWithoutExtension(filePath));
                }
            }
            catch (Exception)
            {
            }

            try
            {
                var filePaths = Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\" + SystemEnvironment.ApplicationNameWithVersion + "\\Templates", "*.apsst",
                                               SearchOption.TopDirectoryOnly);
                foreach (var filePath in filePaths)
                {
                    if (! _allTemplateNames.Contains(Path.GetFileNameWithoutExtension(filePath)))
                    {
                        _allTemplateNames.Add(Path.GetFileNameWithoutExtension(filePath));
                    }
                }
            }
            catch (Exception)
            {
            }

            _allTemplateNames.Add(_defaultItemContent);
        }

        /// <summary>
        /// Sentinel strings from resources: one for the add-new group entry and one for the default
        /// template entry. They are compared by value, so a real group or template with the same
        /// text would be taken for the sentinel.
        /// </summary>
        private static string _addNewItemContent = ApwDlgRes.StreamGroupsDlg_AddNew;
        private static string _defaultItemContent = ApwDlgRes.StreamGroupsDlg_Default;

        /// <summary>
        /// Starts on the default sentinel until a group's stored template is loaded.
        /// </summary>
        private string _templateName = _defaultItemContent;

        public string TemplateName
        {
            get { return _templateName; }
            set 
            { 
                _templateName = value;
                OnPropertyChanged("TemplateName");
            }
        }

        /// <summary>
        /// A stored template that is still in the list is selected; a stored name that is no longer
        /// listed falls back to the default. When nothing is stored, TemplateName is left as it
        /// was.
        /// </summary>
        private void UpdateTemplate()
        {
            string template = CxsConverter.ValueToString(
                ExpandDataPathAndGet("Top.appModelV8.Setup.Stream-Groups." + GroupName + ".Input.SGTEMPLATE", "value"));
            if (!string.IsNullOrEmpty(template))
            {
                if (_allTemplateNames.Contains(template))
                {
                    TemplateName = template;
                    return;
                }

                TemplateName = _defaultItemContent;
            }
        }

        /// <summary>
        /// Writes TemplateName, including the default sentinel text, only when it differs from the
        /// stored value.
        /// </summary>
        private void SaveTemplate(string groupName)
        {
            if (string.IsNullOrEmpty(groupName))
            {
                return;
            }

            string nodePath = "Top.appModelV8.Setup.Stream-Groups." + groupName + ".Input.SGTEMPLATE";
            var oldTemplate = CxsConverter.ValueToString(ExpandDataPathAndGet(nodePath, "value"));
            if (TemplateName != oldTemplate)
            {
                ExpandDataPathAndSet(nodePath, "value", TemplateName);
            }
        }
        #endregion

        #endregion

        #region Conditional Streams

        /// <summary>
        /// In conditional mode, writes SELECTION=CONDITIONAL, then CONDITION (NAME for index 0,
        /// PROPERTY otherwise), PROP_SET when one is chosen, and either CONTAIN_TEXT or OPERATOR
        /// with VALUE1, plus VALUE2 only for Between. Otherwise only SELECTION=SELECTED is written,
        /// and the other conditional inputs keep their stored values.
        /// </summary>
        private void SaveConditionalStreams(string groupName)
        {
            if (string.IsNullOrEmpty(groupName))
            {
                return;
            }

            if (IsConditionalStreamsChecked)
            {
                // "Selection", "Condtion", "PropSet", "ContainText", "Operator", "Value1", "Value2" 
                var nodePath = "Top.appModelV8.Setup.Stream-Groups." + groupName + ".Input.";
                ExpandDataPathAndSet(nodePath + "SELECTION", "value", "CONDITIONAL");
                var condition = ConditionIndex == 0 ? "NAME" : "PROPERTY";
                ExpandDataPathAndSet(nodePath + "CONDITION", "value", condition);
                if (!string.IsNullOrEmpty(SelectedPropSet))
                {
                    ExpandDataPathAndSet(nodePath + "PROP_SET", "value", SelectedPropSet);
                }

                if (ConditionIndex == 0)
                {
                    ExpandDataPathAndSet(nodePath + "CONTAIN_TEXT", "value", NameContainText);
                }
                else if (ConditionIndex == 1)
                {
                    // The view shows localized labels, so the label is looked up by value to store
                    // the map's fixed key. When no label matches, FirstOrDefault gives the default
                    // pair and its Key is null.
                    var pair = _propertyOperatorMap.FirstOrDefault(p => p.Value.Equals(SelectedOperator));
                    ExpandDataPathAndSet(nodePath + "OPERATOR", "value", pair.Key);
                    ExpandDataPathAndSet(nodePath + "VALUE1", "value", Value1);
                    if (pair.Key == "Between")
                    {
                        ExpandDataPathAndSet(nodePath + "VALUE2", "value", Value2);
                    }
                }
            }
            else
            {
                // "Selection", "Condtion", "PropSet", "ContainText", "Operator", "Value1", "Value2" 
                var nodePath = "Top.appModelV8.Setup.Stream-Groups." + groupName + ".Input.";
                ExpandDataPathAndSet(nodePath + "SELECTION", "value", "SELECTED");
            }
        }

        /// <summary>
        /// Loads the group's conditional settings into the bound properties. The ConditionIndex,
        /// SelectedPropSet, NameContainText, SelectedOperator, Value1 and Value2 setters each run
        /// FilterConditionalStreams, so the preview is recomputed several times with partly loaded
        /// values. Only the final Value2 assignment filters with the complete set.
        /// </summary>
        private void InitConditionalStreams()
        {
            if (string.IsNullOrEmpty(GroupName))
            {
                return;
            }

            var nodePath = "Top.appModelV8.Setup.Stream-Groups." + GroupName + ".Input.";
            var selection = CxsConverter.ValueToString(ExpandDataPathAndGet(nodePath + "SELECTION", "value"));
            // Any SELECTION value other than CONDITIONAL, including a missing one, selects the
            // explicit-list mode.
            if (selection == "CONDITIONAL")
            {
                IsConditionalStreamsChecked = true;
            }
            else
            {
                IsSelectedStreamsChecked = true;
            }
            var condition = CxsConverter.ValueToString(ExpandDataPathAndGet(nodePath + "CONDITION", "value"));
            // Only "NAME" selects the name condition. Any other value, including a missing one,
            // selects the property condition.
            if (condition == "NAME")
            {
                ConditionIndex = 0;
            }
            else
            {
                ConditionIndex = 1;
            }
            // The choices come from the PROP_SET node's option_list and are rebuilt for each
            // group.
            var propSetOption = CxsConverter.ValueToStringCollection(ExpandDataPathAndGet(nodePath + "PROP_SET", "option_list"));
            PropSetsList.Clear();
            if (propSetOption != null)
            {
                foreach (string option in propSetOption)
                {
                    PropSetsList.Add(option);
                }
            }
            // Keeps the stored prop set if it is one of the options, otherwise falls back to the
            // first option, and clears the choice when there are no options.
            string propSet = CxsConverter.ValueToString(ExpandDataPathAndGet(nodePath + "PROP_SET", "value"));
            if (!string.IsNullOrEmpty(propSet) && PropSetsList.Contains(propSet))
            {
                SelectedPropSet = propSet;
            }
            else if (PropSetsList.Count > 0)
            {
                SelectedPropSet = PropSetsList[0];
            }
            else
            {
                SelectedPropSet = null;
            }
            NameContainText = CxsConverter.ValueToString(ExpandDataPathAndGet(nodePath + "CONTAIN_TEXT", "value"));
            var oper = CxsConverter.ValueToString(ExpandDataPathAndGet(nodePath + "OPERATOR", "value"));
            string operLabel;
            // Maps the stored operator key back to its display label. An unknown or missing key
            // leaves no operator selected.
            SelectedOperator = oper != null && _propertyOperatorMap.TryGetValue(oper, out operLabel) ? operLabel : null;
            Value1 = CxsConverter.ValueToString(ExpandDataPathAndGet(nodePath + "VALUE1", "value"));
            Value2 = CxsConverter.ValueToString(ExpandDataPathAndGet(nodePath + "VALUE2", "value"));
        }

        /// <summary>
        /// Recomputes the preview list only in conditional mode. Name mode keeps material streams
        /// from the tree whose full name contains the text in upper case. Property mode reads the
        /// first property of the selected prop set for each stream and keeps the stream if that
        /// value satisfies the operator.
        /// </summary>
        private void FilterConditionalStreams()
        {
            if (IsConditionalStreamsChecked)
            {
                if (ConditionIndex == 0)
                {
                    IList<string> children = new List<string>();
                    FindMaeterialStreamsChildren(RootNodes[0], ref children);
                    ConditionalStreamsList.Clear();
                    // An empty text matches every material stream in the tree.
                    if (string.IsNullOrEmpty(NameContainText))
                    {
                        foreach (var child in children)
                        {
                            ConditionalStreamsList.Add(child);
                        }
                    }
                    else
                    {
                        foreach (var child in children)
                        {
                            // Only the search text is upper-cased, not the stream name. For
                            // example, typing "s1" matches "S1" and "H1.S12".
                            if (child.Contains(NameContainText.ToUpper()))
                            {
                                ConditionalStreamsList.Add(child);
                            }
                        }
                    }
                }
                else if (ConditionIndex == 1)
                {
                    ConditionalStreamsList.Clear();
                    IList<string> children = new List<string>();
                    FindMaeterialStreamsChildren(RootNodes[0], ref children);
                    var propSet = GetFirstPropertyInPropSet(SelectedPropSet);
                    foreach (var child in children)
                    {
                        StringBuilder streamPath = new StringBuilder("Top.appModelV8.");
                        // Turns a dotted full name into a model path. "S1" becomes
                        // "Top.appModelV8.Streams.S1", and "H1.S2" becomes
                        // "Top.appModelV8.Blocks.H1.Data.Streams.S2".
                        string[] streamNames = child.Split('.');
                        if (streamNames.Length == 1)
                        {
                            streamPath.AppendFormat("Streams.{0}", streamNames[0]);
                        }
                        else
                        {
                            int index = 0;
                            for (index = 0; index < streamNames.Length - 1; index++)
                            {
                                streamPath.AppendFormat("Blocks.{0}.Data.", streamNames[index]);
                            }
                            streamPath.AppendFormat("Streams.{0}", streamNames[index]);
                        }

                        var outputPath = streamPath.ToString() + ".Output." + propSet;
                        var streamIds = CxsConverter.ValueToStringCollection(ExpandDataPathAndGet(outputPath, "child_ids"));
                        if (streamIds != null)
                        {
                            // Only the first child with a numeric value decides: the stream is
                            // added if that value matches, and skipped otherwise. Children without
                            // a numeric value are passed over.
                            foreach (var id in streamIds)
                            {
                                var value = CxsConverter.ValueToDouble(ExpandDataPathAndGet(outputPath + "." + id, "value"));
                                if (value != null)
                                {
                                    // The label is mapped back to the operator key because
                                    // MatchCondition compares against the keys, not the localized
                                    // labels.
                                    string operatorValue = _propertyOperatorMap.FirstOrDefault(p => p.Value.Equals(SelectedOperator)).Key;
                                    if (!MatchCondition(value.Value, operatorValue, Value1, Value2))
                                    {
                                        break;
                                    }

                                    ConditionalStreamsList.Add(child);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            outputPath = streamPath.ToString() + ".Output." + propSet + "_OUT";
                            streamIds = CxsConverter.ValueToStringCollection(ExpandDataPathAndGet(outputPath, "child_ids"));
                            if (streamIds != null)
                            {
                                foreach (var id in streamIds)
                                {
                                    var value = CxsConverter.ValueToDouble(ExpandDataPathAndGet(outputPath + "." + id, "value"));
                                    if (value != null)
                                    {
                                        string operatorValue = _propertyOperatorMap.FirstOrDefault(p => p.Value.Equals(SelectedOperator)).Key;
                                        if (!MatchCondition(value.Value, operatorValue, Value1, Value2))
                                        {
                                            break;
                                        }

                                        ConditionalStreamsList.Add(child);
                                        break;
                                    }
                                }
                            }
                        }                
                    }
                }
            }
        }

        /// <summary>
        /// Compares a property value against the parsed limits using the operator keys from
        /// _propertyOperatorMap. Between is inclusive at both ends and needs a parseable Value2.
        /// For example, 5 Between "1" and "5" is true. An empty or unparseable Value1, or an
        /// unknown operator, gives false.
        /// </summary>
        private bool MatchCondition(double propValue, string oper, string value1, string value2)
        {
            double val1, val2;
            if (!string.IsNullOrEmpty(value1) && double.TryParse(value1, out val1))
            {
                if (oper == "Greater than")
                {
                    return propValue > val1;
                }
                if (oper == ">=")
                {
                    return propValue >= val1;
                }
                if (oper == "Less than")
                {
                    return propValue < val1;
                }
                if (oper == "<=")
                {
                    return propValue <= val1;
                }
                if (oper == "Between" && !string.IsNullOrEmpty(value2) && double.TryParse(value2, out val2))
                {
                    return propValue >= val1 && propValue <= val2;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the first child id under the prop set's UNITS input, which the filters treat as
        /// the property to test. It returns null when there are none.
        /// </summary>
        private string GetFirstPropertyInPropSet(string propSet)
        {
            var unitsNodePath = string.Format(
                "Top.appModelV8.Properties.Prop-Sets.{0}.Input.UNITS", propSet);
            var unitStrArray = CxsConverter.ValueToStringArray(ExpandDataPathAndGet(unitsNodePath,
                                                                    "child_ids"));
            if (unitStrArray != null && unitStrArray.Length > 0)
            {
                return unitStrArray[0];
            }

            return null;
        }

        /// <summary>
        /// Backing fields for the two mode radio buttons. Explicit selection starts checked.
        /// </summary>
        private bool _isConditionalStreamsChecked;
        private bool _isSelectedStreamsChecked = true;

        /// <summary>
        /// Preview of the streams that the current condition selects. FilterConditionalStreams
        /// clears and refills it.
        /// </summary>
        public ObservableCollection<string> ConditionalStreamsList
        {
            get { return _conditionalStreamsList; }
        }

        private readonly ObservableCollection<string> _conditionalStreamsList = new ObservableCollection<string>();
        /// <summary>
        /// 0 means the name condition and 1 means the property condition.
        /// </summary>
        private int _conditionIndex;
        /// <summary>
        /// The default Visibility value is Visible, so the name panel starts shown and the property
        /// panel hidden, matching a starting index of 0.
        /// </summary>
        private Visibility _nameConditionVisibility;
        private Visibility _propertyConditionVisibility = Visibility.Collapsed;
        private readonly ObservableCollection<string> _propSetsList = new ObservableCollection<string>();
        private string _selectedPropSet;
        private string _nameContainText;

        /// <summary>
        /// Keys are the fixed operator strings stored in the model and tested in MatchCondition;
        /// values are the labels shown to the user. Several places look up a key from a label,
        /// which relies on every label being distinct.
        /// </summary>
        private Dictionary<string, string> _propertyOperatorMap = new Dictionary<string, string>
                                                                  {
                                                                      {"Greater than", ApwDlgRes.StreamGroupsDlg_ConditionOperator_GreaterThan},
                                                                      {">=", ">=" },
                                                                      {"Less than", ApwDlgRes.StreamGroupsDlg_ConditionOperator_LessThan},
                                                                      {"<=", "<=" },
                                                                      {"Between", ApwDlgRes.StreamGroupsDlg_ConditionOperator_Between},
                                                                  };

        private string _selectedOperator;
        private string _value1;
        private string _value2;

        /// <summary>
        /// Set by InitConditionalStreams when the stored mode is explicit selection. Only raises
        /// change notification.
        /// </summary>
        public bool IsSelectedStreamsChecked
        {
            get { return _isSelectedStreamsChecked; }
            set
            {
                _isSelectedStreamsChecked = value;
                OnPropertyChanged("IsSelectedStreamsChecked");
            }
        }

        /// <summary>
        /// Checked by SaveConditionalStreams and FilterConditionalStreams to choose between
        /// conditional and explicit mode.
        /// </summary>
        public bool IsConditionalStreamsChecked
        {
            get { return _isConditionalStreamsChecked; }
            set
            {
                _isConditionalStreamsChecked = value;
                OnPropertyChanged("IsConditionalStreamsChecked");
            }
        }

        /// <summary>
        /// Shows exactly one of the name and property panels, then recomputes the preview for the
        /// new condition type.
        /// </summary>
        public int ConditionIndex
        {
            get { return _conditionIndex; }
            set
            {
                _conditionIndex = value;
                OnPropertyChanged("ConditionIndex");
                if (_conditionIndex == 0)
                {
                    NameConditionVisibility = Visibility.Visible;
                    PropertyConditionVisibility = Visibility.Collapsed;
                }
                else
                {
                    NameConditionVisibility = Visibility.Collapsed;
                    PropertyConditionVisibility = Visibility.Visible;
                }
                FilterConditionalStreams();
            }
        }

        public Visibility NameConditionVisibility
        {
            get { return _nameConditionVisibility; }
            set
            {
                _nameConditionVisibility = value;
                OnPropertyChanged("NameConditionVisibility");
            }
        }

        /// <summary>
        /// Also raises Value2Visibility, which depends on this panel being visible.
        /// </summary>
        public Visibility PropertyConditionVisibility
        {
            get { return _propertyConditionVisibility; }
            set
            {
                _propertyConditionVisibility = value;
                OnPropertyChanged("PropertyConditionVisibility");
                OnPropertyChanged("Value2Visibility");
            }
        }

        /// <summary>
        /// Prop set choices loaded from the current group's PROP_SET option list.
        /// </summary>
        public ObservableCollection<string> PropSetsList
        {
            get { return _propSetsList; }
        }

        /// <summary>
        /// Changing the prop set changes which property the filter reads, so the preview is
        /// recomputed.
        /// </summary>
        public string SelectedPropSet
        {
            get { return _selectedPropSet; }
            set
            {
                _selectedPropSet = value;
                OnPropertyChanged("SelectedPropSet");

                FilterConditionalStreams();
            }
        }

        /// <summary>
        /// Every change, even one keystroke when bound that way, reruns the name filter over all
        /// tree streams.
        /// </summary>
        public string NameContainText
        {
            get
            {
                return _nameContainText;
            }
            set
            {
                _nameContainText = value;
                OnPropertyChanged("NameContainText");

                FilterConditionalStreams();
            }
        }

        /// <summary>
        /// Display labels for the operator combo, in the dictionary's enumeration order.
        /// </summary>
        public IEnumerable<string> PropertyOperatorList
        {
            get
            {
                return _propertyOperatorMap.Values;
            }
        }

        /// <summary>
        /// Also raises Value2Visibility, because the second value box appears only for Between.
        /// </summary>
        public string SelectedOperator
        {
            get
            {
                return _selectedOperator;
            }
            set
            {
                _selectedOperator = value;
                OnPropertyChanged("SelectedOperator");
                OnPropertyChanged("Value2Visibility");
                FilterConditionalStreams();
            }
        }

        /// <summary>
        /// The lower or single limit, kept as text and parsed in MatchCondition.
        /// </summary>
        public string Value1
        {
            get { return _value1; }
            set
            {
                _value1 = value;
                OnPropertyChanged("Value1");

                FilterConditionalStreams();
            }
        }

        /// <summary>
        /// The upper limit, used only by Between.
        /// </summary>
        public string Value2
        {
            get { return _value2; }
            set
            {
                _value2 = value;
                OnPropertyChanged("Value2");

                FilterConditionalStreams();
            }
        }

        /// <summary>
        /// Visible only while the property panel is shown and the selected label maps to the
        /// "Between" key.
        /// </summary>
        public Visibility Value2Visibility
        {
            get
            {
                var pair = _propertyOperatorMap.FirstOrDefault(p => p.Value.Equals(SelectedOperator));
                if (PropertyConditionVisibility == Visibility.Visible && pair.Key == "Between")
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        #endregion

        /// <summary>
        /// Builds m_dicStreamGroup2Streams, a map from group name to member streams. Conditional
        /// groups are evaluated with SearchStreamsByStreamGroup; the others read their STREAM_LIST
        /// values. With no argument the map is rebuilt from scratch. With a group name, that
        /// group's existing entry is kept (and computed only if absent) while every other group is
        /// recomputed.
        /// </summary>
        private void LoadStreamGroupData(string strExcludeRefreshGroup = "")
        {
            if (string.IsNullOrEmpty(strExcludeRefreshGroup))
            {
                m_dicStreamGroup2Streams.Clear();
            }
            else if (!m_dicStreamGroup2Streams.Keys.Contains(strExcludeRefreshGroup))
            {
                m_dicStreamGroup2Streams.Add(strExcludeRefreshGroup, new List<string>());

                var strSelectionType = CxsConverter.ValueToString(ExpandDataPathAndGet(String.Format("Top.appModelV8.Setup.Stream-Groups.{0}.Input.{1}", strExcludeRefreshGroup, "SELECTION"), "value"));
                if (string.Equals(strSelectionType, "CONDITIONAL", StringComparison.OrdinalIgnoreCase))
                {// GetConditionalStreams
                    var lstCond = SearchStreamsByStreamGroup(strExcludeRefreshGroup);
                    if (lstCond != null && lstCond.Count > 0)
                    {
                        foreach (var strCond in lstCond)
                        {
                            m_dicStreamGroup2Streams[strExcludeRefreshGroup].Add(strCond);
                        }
                    }
                }
                else
                {// GetSelectedStreams
                    var nodeIDArray = CxsConverter.ValueToStringCollection(ExpandDataPathAndGet(string.Format("Top.appModelV8.Setup.Stream-Groups.{0}.Input.STREAM_LIST", strExcludeRefreshGroup), "child_ids", null));
                    if (nodeIDArray != null)
                    {
                        foreach (var strID in nodeIDArray)
                        {
                            var strStrValue = CxsConverter.ValueToString(ExpandDataPathAndGet(
                                String.Format("Top.appModelV8.Setup.Stream-Groups.{0}.Input.STREAM_LIST.{1}",
                                                strExcludeRefreshGroup, strID), "value", null));
                            m_dicStreamGroup2Streams[strExcludeRefreshGroup].Add(strStrValue);
                        }
                    }
                }
            }

            // Every existing group other than the excluded one is recomputed; a remove and re-add
            // replaces any older entry.
            var groupNameArray = CxsConverter.ValueToStringCollection(ExpandDataPathAndGet(
                @"Top.appModelV8.Setup.Stream-Groups", "child_ids", null));
            foreach (var strGroupName in groupNameArray)
            {
                if (!string.Equals(strGroupName, strExcludeRefreshGroup))
                {
                    if (m_dicStreamGroup2Streams.Keys.Contains(strGroupName))
                    {
                        m_dicStreamGroup2Streams.Remove(strGroupName);
                    }
                    m_dicStreamGroup2Streams.Add(strGroupName, new List<string>());

                    var isConditional = CxsConverter.ValueToString(ExpandDataPathAndGet(String.Format("Top.appModelV8.Setup.Stream-Groups.{0}.Input.{1}", strGroupName, "SELECTION"), "value"));
                    if (string.Equals(isConditional, "CONDITIONAL", StringComparison.OrdinalIgnoreCase))
                    {// GetConditionalStreams
                        var lstCond = SearchStreamsByStreamGroup(strGroupName);
                        if (lstCond != null && lstCond.Count > 0)
                        {
                            foreach (var strCond in lstCond)
                            {
                                m_dicStreamGroup2Streams[strGroupName].Add(strCond);
                            }
                        }
                    }
                    else
                    {// GetSelectedStreams
                        var nodeIDArray = CxsConverter.ValueToStringCollection(ExpandDataPathAndGet(string.Format("Top.appModelV8.Setup.Stream-Groups.{0}.Input.STREAM_LIST", strGroupName), "child_ids", null));
                        if (nodeIDArray != null)
                        {
                            foreach (var strID in nodeIDArray)
                            {
                                var strStrValue = CxsConverter.ValueToString(ExpandDataPathAndGet(
                                    String.Format("Top.appModelV8.Setup.Stream-Groups.{0}.Input.STREAM_LIST.{1}",
                                                    strGroupName, strID), "value", null));
                                m_dicStreamGroup2Streams[strGroupName].Add(strStrValue);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Evaluates a group's stored condition against the material stream catalog rather than the
        /// tree. It returns null when the group is not conditional, or when property mode has no
        /// prop set. Name mode is a case-insensitive substring match on the full name (field [1]),
        /// and an empty text gives an empty list.
        /// </summary>
        private List<string> SearchStreamsByStreamGroup(string strGroupName)
        {
            var lstResult = new List<string>();

            var strSelectionType = CxsConverter.ValueToString(ExpandDataPathAndGet(String.Format("Top.appModelV8.Setup.Stream-Groups.{0}.Input.{1}", strGroupName, "SELECTION"), "value"));
            if (!string.Equals(strSelectionType, "CONDITIONAL", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            var strConditionType = CxsConverter.ValueToString(ExpandDataPathAndGet(string.Format("Top.appModelV8.Setup.Stream-Groups.{0}.Input.{1}", strGroupName, "CONDITION"), "value"));
            var strStringValue = CxsConverter.ValueToString(ExpandDataPathAndGet(string.Format("Top.appModelV8.Setup.Stream-Groups.{0}.Input.{1}", strGroupName, "CONTAIN_TEXT"), "value"));
            if (string.Equals(strConditionType, "NAME", StringComparison.OrdinalIgnoreCase))
            {
                if (!String.IsNullOrEmpty(strStringValue))
                {
                    foreach (var item in m_dicAllStreams)
                    {
                        var strStreamName = item.Value.Split(';')[1];
                        if (strStreamName.ToUpper().Contains(strStringValue.ToUpper()))
                        {
                            lstResult.Add(strStreamName);
                        }
                    }
                }
            }
            else if (string.Equals(strConditionType, "PROPERTY", StringComparison.OrdinalIgnoreCase))
            {
                var strPropSet = CxsConverter.ValueToString(ExpandDataPathAndGet(string.Format("Top.appModelV8.Setup.Stream-Groups.{0}.Input.{1}", strGroupName, "PROP_SET"), "value"));
                if (string.IsNullOrEmpty(strPropSet))
                {
                    return null;
                }
                string strPropOper = CxsConverter.ValueToString(ExpandDataPathAndGet(string.Format("Top.appModelV8.Setup.Stream-Groups.{0}.Input.{1}", strGroupName, "OPERATOR"), "value"));
                string strValue1 = CxsConverter.ValueToString(ExpandDataPathAndGet(string.Format("Top.appModelV8.Setup.Stream-Groups.{0}.Input.{1}", strGroupName, "VALUE1"), "value"));
                string strValue2 = CxsConverter.ValueToString(ExpandDataPathAndGet(string.Format("Top.appModelV8.Setup.Stream-Groups.{0}.Input.{1}", strGroupName, "VALUE2"), "value"));

                // The operator here is the stored key itself, so it is passed straight to
                // MatchCondition without any label lookup.
                var strFirstPropName = GetFirstPropertyInPropSet(strPropSet);

                foreach (var item in m_dicAllStreams)
                {
                    // Catalog key to model path: with a key "Data!Streams!S1" and first property
                    // P, this becomes "Data.Streams.S1.Output.P", then "Streams.S1.Output.P", then
                    // "Top.appModelV8.Streams.S1.Output.P".
                    var strStreamMetaDataPath = item.Key + ".Output." + strFirstPropName;
                    strStreamMetaDataPath = strStreamMetaDataPath.Replace("!", ".");
                    if (strStreamMetaDataPath.StartsWith("Data."))
                    {
                        strStreamMetaDataPath = strStreamMetaDataPath.Substring(5);
                    }
                    strStreamMetaDataPath = "Top.appModelV8." + strStreamMetaDataPath;
                    var strSubStreamIDArray = CxsConverter.ValueToStringCollection(ExpandDataPathAndGet(strStreamMetaDataPath, "child_ids", null));
                    if (strSubStreamIDArray != null)
                    {
                        // As in FilterConditionalStreams, the first child with a numeric value
                        // decides whether the stream is added.
                        foreach (var strSubStreamID in strSubStreamIDArray)
                        {
                            var doubleValue = CxsConverter.ValueToDouble(ExpandDataPathAndGet(
                                strStreamMetaDataPath + "." + strSubStreamID, "value", null));
                            if (doubleValue != null)
                            {
                                if (!MatchCondition(doubleValue.Value, strPropOper, strValue1, strValue2))
                                {
                                    break;
                                }

                                var arrStreamValue = item.Value.Split(';');
                                lstResult.Add(arrStreamValue[1]);

                                break;
                            }
                        }

                        // Whenever the plain output node has children, the "_OUT" fallback is
                        // skipped, even if none of those children held a number.
                        continue;
                    }

                    strStreamMetaDataPath += "_OUT";
                    strSubStreamIDArray = CxsConverter.ValueToStringCollection(ExpandDataPathAndGet(strStreamMetaDataPath,
                        "child_ids", null));
                    if (strSubStreamIDArray == null)
                    {
                        continue;
                    }
                    foreach (var strSubStreamID in strSubStreamIDArray)
                    {
                        var doubleValue = CxsConverter.ValueToDouble(ExpandDataPathAndGet(
                            strStreamMetaDataPath + "." + strSubStreamID, "value", null));
                        if (doubleValue != null)
                        {
                            if (!MatchCondition(doubleValue.Value, strPropOper, strValue1, strValue2))
                            {
                                break;
                            }

                            var arrStreamValue = item.Value.Split(';');
                            lstResult.Add(arrStreamValue[1]);
                            break;
                        }
                    }
                }
            }

            return lstResult;
        }

        /// <summary>
        /// Material streams from the catalog, keyed by catalog key and keeping the raw
        /// ';'-separated value. It is filled once by QueryAllMaterialStreams.
        /// </summary>
        private Dictionary<string, string> m_dicAllStreams = new Dictionary<string, string>();
        /// <summary>
        /// Runs only while the dictionary is still empty, loading the shared catalog if needed. The
        /// generic type is field [3] for five-field values and field [4] for six-field values.
        /// Values of any other length keep the "Material" default and are included; the type match
        /// ignores case.
        /// </summary>
        private void QueryAllMaterialStreams()
        {
            if (m_dicAllStreams.Count > 0)
            {
                return;
            }

            if (m_dicAllObjects == null)
            {
                m_dicAllObjects = HelperFuncs.MMGetListAllObjectsOfaGivenType(0);
            }

            var lstFilterStreams = m_dicAllObjects
                .Where(obj => obj.Key.Contains("!Streams!"))
                .OrderBy(obj => obj.Key)
                ;

            foreach (var stream in lstFilterStreams)
            {
                var strArrayValue = stream.Value.Split(';');

                var strGenibName = "Material";
                if (strArrayValue.Length == 5)
                {
                    strGenibName = strArrayValue[3];
                }
                else if (strArrayValue.Length == 6)
                {
                    strGenibName = strArrayValue[4];
                }

                if (string.Equals(strGenibName, "Material", StringComparison.OrdinalIgnoreCase))
                {
                    m_dicAllStreams.Add(stream.Key, stream.Value);
                }
            }
        }

        /// <summary>
        /// Group name → member stream names, filled by LoadStreamGroupData.
        /// </summary>
        private Dictionary<string, List<String>> m_dicStreamGroup2Streams = new Dictionary<string, List<string>>();
    }
}
