/*
 * Bridges the PSV module to the host simulation case. It reads blocks and streams through CxsCase
 * batch queries and MMPFSHelper, then builds navigation tree nodes and lookup maps from them. It
 * also exposes these results, host settings and PSV actions through IPSVMessager. Initialize fills
 * every cache in a fixed order, because each step reads fields set by the step before it, and
 * later calls to Initialize do nothing until LeavePSVEnvironment clears the flag. Flowsheet
 * actions go straight to the active ApwnFlowsheetControl. Unit set, design code, message box and
 * tree-view PSV actions are published as events through the container's IEventAggregator.
 */
using ValvoTec;
using BelneLia.AspenCxs;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.Happ;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.Modules.ApwnDialogs;
using BelneLia.LanroVex.Modules.ApwnFlowsheet;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.EquipmentAnalysis.Infrastructure;
using BelneLia.EquipmentAnalysis.Infrastructure.Events;
using BelneLia.EquipmentAnalysis.Properties.LanroVex;
using BelneLia.EquipmentAnalysis.PSVControlResources;
using BelneLia.EquipmentAnalysis.UserInterface;
using BelneLia.EquipmentAnalysis.UserInterface.PSVBrowser.New;
using BelneLia.Visualisation.CommonShell;
using Infragistics.Windows.Ribbon;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

namespace BelneLia.LanroVex.Modules.PSV
{
    public class PSVMessager : IPSVMessager
    {
        #region constructor and fields
        /// <summary>
        /// Resolves the case, tree nodes, event aggregator and other services on demand, each time
        /// a member needs one.
        /// </summary>
        private readonly IUnityContainer _container;
        /// <summary>
        /// Null when the resolved IApwnApplication is not an ApwnApplication, and in that case
        /// _shellWindow is null too.
        /// </summary>
        private readonly ApwnApplication.ApwnApplication _app;
        /// <summary>
        /// Taken from the application once at construction, so a later change of the application's
        /// active window is not seen here.
        /// </summary>
        private readonly ValvoTecWindow _shellWindow;
        /// <summary>
        /// Holds top-level block ids first, then "hierarchyPath.block" entries for blocks inside
        /// hierarchies, in the order GenerateAllBlockNames finds them.
        /// </summary>
        private List<string> _allBlockNames;
        private NavigatorTreeNodeCollection _unitOperationsTreeView;
        private CommonTreeNode _unattachedStreamsRootNode;
        /// <summary>
        /// Holds top-level streams, then hierarchy streams, as returned by GetAllStreams.
        /// </summary>
        private IEnumerable<StreamInformation> _allStreams;
        /// <summary>
        /// Every case query in this class builds its data path on this root, except the PSVUNITS
        /// setting, which uses its own path.
        /// </summary>
        private const string TopPath = "Top.appModelV8";
        /// <summary>
        /// Set at the end of Initialize and cleared only by LeavePSVEnvironment.
        /// </summary>
        private bool _initialized = false;
        private string _psvHostUnitSet;
        private string _PsvDefaultDesignCode;
        /// <summary>
        /// Maps each block full name to the attached Material streams whose SourceBlock equals that
        /// name. Every name in _allBlockNames gets an entry, which may be an empty list.
        /// </summary>
        readonly Dictionary<string, IEnumerable<StreamInformation>> _blockOutMaterialStreamsMap = new Dictionary<string, IEnumerable<StreamInformation>>();
        /// <summary>
        /// Keyed by stream DataPath, with the stream's SourceBlock as value. It holds every stream
        /// of any type, and the value is null or empty for a stream that has no source.
        /// </summary>
        readonly Dictionary<string, string> _outMaterialStreamBlockMap = new Dictionary<string, string>();
        /// <summary>
        /// Maps the dotted prefix keys built by GetKey, such as "H1.H2", to unit operation tree
        /// nodes.
        /// </summary>
        readonly Dictionary<string, CommonTreeNode> _fullPathUOTreeNodeMap = new Dictionary<string, CommonTreeNode>();
        /// <summary>
        /// Keyed by the case DataPath of each unattached Material stream node, not by the node's
        /// FullPath.
        /// </summary>
        readonly Dictionary<string, CommonTreeNode> _fullPathStreamTreeNodeMap = new Dictionary<string, CommonTreeNode>();
        /// <summary>
        /// Maps block full names to their type strings. It is filled from the top-level type batch
        /// query and from the item lists of each hierarchy.
        /// </summary>
        readonly Dictionary<string, string> _blockFullNameTypeMap = new Dictionary<string, string>();

        /// <summary>
        /// Throws when container is null, then resolves the application and its active window once.
        /// </summary>
        public PSVMessager(IUnityContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            _container = container;
            _app = _container.Resolve<IApwnApplication>() as ApwnApplication.ApwnApplication;
            _shellWindow = _app == null ? null : _app.ActiveWindow as ValvoTecWindow;
        }
        #endregion

        #region implement IPSVMessager interface
        public void Initialize()
        {
            // Once initialized, repeated calls return at once and keep the cached trees and maps
            // until LeavePSVEnvironment resets the flag.
            if (_initialized)
            {
                return;
            }

            // To clear the cache manually
            if (_allBlockNames != null)
            {
                _allBlockNames.Clear();
            }
            // The maps are emptied first because the tree builders register nodes with
            // Dictionary.Add, which throws on a key left over from an earlier run.
            _blockOutMaterialStreamsMap.Clear();
            _outMaterialStreamBlockMap.Clear();
            _fullPathStreamTreeNodeMap.Clear();
            _fullPathUOTreeNodeMap.Clear();
            _blockFullNameTypeMap.Clear();

            // The order matters. GetAllStreams loops over _allBlockNames, and the unit operation
            // tree reads _allStreams together with the types that GenerateAllBlockNames records.
            _allBlockNames = GenerateAllBlockNames();
            _allStreams = GetAllStreams();
            _unitOperationsTreeView = GenerateUnitOperationsTreeView();
            _unattachedStreamsRootNode = GenerateUnattachedStreamsTreeView();

            // HostDataChangedEvent is raised before _initialized is set. A handler that calls
            // Initialize during the event therefore rebuilds everything again.
            PSVRefreshUI();
            _initialized = true;
        }
        
        public NavigatorTreeNodeCollection UnitOperationsTreeView
        {
            get
            {
                return _unitOperationsTreeView;
            }
        }
       
        public NavigatorTreeNode UnattachedStreamsRootNode
        {
            get
            {
                return _unattachedStreamsRootNode;
            }
        }

        /// <summary>
        /// Returns the top-level block ids, then "hierarchy.block" names for blocks inside each
        /// hierarchy. As a side effect it records block types in _blockFullNameTypeMap. It returns
        /// an empty list when no case resolves or the top level has no child ids.
        /// </summary>
        private List<string> GenerateAllBlockNames()
        {
            var result = new List<string>();

            var myCase = _container.Resolve<CxsCase>();
            if (myCase == null)
            {
                return result;
            }

            var objectIds = CxsConverter.ValueToStringArray(myCase.BatchGet(TopPath + ".Blocks", "child_ids"));
            if (objectIds == null || objectIds.Length == 0)
            {
                return result;
            }
            // This is a deferred query, so Count() and ElementAt() below each filter objectIds
            // again. The order of ids stays stable between passes.
            var allValidBlockIds = objectIds.Where(p => !string.IsNullOrEmpty(p));
            result.AddRange(allValidBlockIds);

            //Add the block types for Top Level blocks
            var batchData = new CxsBatchRequestData();
            // One type request per valid id, added in enumeration order, so the results line up
            // with the ids by index.
            foreach (string item in allValidBlockIds)
            {
                batchData.AddRequest(TopPath + ".Blocks." + item, "type");
            }
            var blockTypes = myCase.BatchGet(batchData);

            // Top-level types are recorded only when the result count matches the id count;
            // otherwise no top-level block gets a type entry.
            if (blockTypes != null && blockTypes.Length == allValidBlockIds.Count())
            {
                for (int i = 0; i < blockTypes.Length; i++)
                {
                    string type = blockTypes[i] as string;
                    if (!string.IsNullOrEmpty(type))
                    {
                        // Blocks whose type comes back null or empty get no entry, so the tree
                        // never marks them as hierarchies.
                        _blockFullNameTypeMap[allValidBlockIds.ElementAt(i)] = type;
                    }
                }
            }

            // The "Top Level" entry is skipped because its blocks already came from child_ids. For
            // a hierarchy "H1" that holds block "A2", the entry "H1.A2" is added.
            var hierIds = MMPFSHelper.GetAllHierarchies();
            if (hierIds != null)
            {
                foreach (string hierFullPath in hierIds)
                {
                    if (!string.Equals(hierFullPath, "Top Level"))
                    {
                        //hierarchy
                        foreach (string hierBlock in GetHierarchyBlockListExceptPSV(hierFullPath))
                        {
                            // Enumerating the iterator here is what fills _blockFullNameTypeMap
                            // for hierarchy blocks, including the excluded types it does not
                            // yield.
                            result.Add(hierFullPath + "." + hierBlock);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Builds one node per distinct dotted prefix. For example, "H1.H2.B3" yields nodes keyed
        /// "H1", "H1.H2" and "H1.H2.B3", where "H1" is a top-level node and each deeper node
        /// becomes a child of the node one level up. It returns null when block names have not been
        /// generated.
        /// </summary>
        private NavigatorTreeNodeCollection GenerateUnitOperationsTreeView()
        {
            if (_allBlockNames == null)
            {
                return null;
            }
            List<CommonTreeNode> uoTopLevelTreeNodes = new List<CommonTreeNode>();
            Dictionary<string, CommonTreeNode> allTreeNodesDic = new Dictionary<string, CommonTreeNode>();
            // Collects every node that gains a child or is typed "hierarchy". Only these nodes can
            // receive an unattached-streams child further down.
            List<CommonTreeNode> rootCommonTreeNodes = new List<CommonTreeNode>();

            foreach (string blockName in _allBlockNames)
            {
                if (string.IsNullOrEmpty(blockName))
                {
                    continue;
                }
                // Empty segments are dropped, so a name with doubled or trailing dots yields the
                // same segments as its clean form.
                string[] blockNames = blockName.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < blockNames.Length; i++)
                {
                    string key = GetKey(blockNames, i);
                    // Each prefix is created once, even when many block names share it. A later
                    // name such as "H1.B4" reuses the existing "H1" node.
                    if (!allTreeNodesDic.ContainsKey(key))
                    {
                        CommonTreeNode node = _container.Resolve<CommonTreeNode>();
                        node.FullPath = key;
                        node.Text = blockNames[i];
                        node.NodeType = TreeNodeType.VesselNode;
                        if (i == 0)
                        {
                            uoTopLevelTreeNodes.Add(node);
                        }

                        allTreeNodesDic.Add(key, node);
                        // Dictionary.Add throws on a repeated key, which is why Initialize clears
                        // this map before the tree is rebuilt.
                        _fullPathUOTreeNodeMap.Add(key, node);

                        if (i > 0)
                        {
                            string parentKey = GetKey(blockNames, i - 1);
                            // The parent key was added when the loop handled index i - 1 for this
                            // same name, so the lookup finds it.
                            if (allTreeNodesDic.ContainsKey(parentKey))
                            {
                                CommonTreeNode parent = allTreeNodesDic[parentKey];
                                parent.IsHierarchyRoot = true;
                                // This keeps a parent from listing two children with the same
                                // FullPath.
                                if (!ContainsChild(parent, node))
                                {
                                    parent.Children.Add(node);
                                    if (!rootCommonTreeNodes.Contains(parent))
                                    {
                                        rootCommonTreeNodes.Add(parent);
                                    }
                                }
                            }
                        }
                    }
                }

                // The current block is hierarchy
                if (_blockFullNameTypeMap.ContainsKey(blockName) && string.Equals(_blockFullNameTypeMap[blockName], "hierarchy", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Marks a block of type "hierarchy" as a root even when none of its inner
                    // blocks were listed, so it can still receive unattached streams.
                    CommonTreeNode parent = allTreeNodesDic[blockName];
                    parent.IsHierarchyRoot = true;
                    if (!rootCommonTreeNodes.Contains(parent))
                    {
                        rootCommonTreeNodes.Add(parent);
                    }
                }
            }

            NavigatorTreeNodeCollection result = new NavigatorTreeNodeCollection();
            // Only first-level nodes go into the result. Deeper nodes are reached through their
            // parents' Children.
            foreach (CommonTreeNode node in uoTopLevelTreeNodes)
            {
                result.Add(node);
            }


            // Only streams inside hierarchies are considered here. Top-level unattached streams go
            // into the separate root built by the parameterless GenerateUnattachedStreamsTreeView.
            IEnumerable<StreamInformation> unattachedStreams = _allStreams.Where(p => p.IsUnAttached && p.IsInHierarchy);
            if (unattachedStreams != null)
            {
                foreach (var rootNode in rootCommonTreeNodes)
                {
                    // ParentUnitOperationName is the hierarchy path stored by GetAllStreams. A
                    // stream in "H1" therefore lands under the node whose FullPath is "H1".
                    var nodeStreams = unattachedStreams.Where(p => string.Equals(p.ParentUnitOperationName, rootNode.FullPath));
                    CommonTreeNode unattachNode = GenerateUnattachedStreamsTreeView(nodeStreams);
                    // The node is attached only when it has stream children, and its FullPath is
                    // set only then, as "<root>.UnattachedStreams".
                    if (unattachNode.HasChildren)
                    {
                        rootNode.Children.Add(unattachNode);
                        unattachNode.FullPath = rootNode.FullPath + ".UnattachedStreams";
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Builds a header node of type UnattachedStreamsNode. It adds one StreamTreeNode per
        /// stream that is unattached and of type "Material", compared case-insensitively. With null
        /// input it returns the header with no children.
        /// </summary>
        private CommonTreeNode GenerateUnattachedStreamsTreeView(IEnumerable<StreamInformation> streams)
        {
            CommonTreeNode result = _container.Resolve<CommonTreeNode>();
            result.Text = FormResource.Header_SStreams;
            result.NodeType = TreeNodeType.UnattachedStreamsNode;
            result.IsHierarchyRoot = true;
            if (streams != null)
            {
                var unattachedStreams = streams.Where(p => p.IsUnAttached && string.Equals(p.Type, "Material", StringComparison.InvariantCultureIgnoreCase));
                foreach (StreamInformation stream in unattachedStreams)
                {
                    StreamTreeNode node = _container.Resolve<StreamTreeNode>();
                    // FullPath is the stream Name, which is hierarchy-qualified for hierarchy
                    // streams, while the lookup map below is keyed by DataPath.
                    node.FullPath = stream.Name;
                    node.Text = CommonTreeNode.GetShortName(stream.Name);
                    node.StreamInfo = stream;
                    result.Children.Add(node);

                    // Add throws if two streams share a DataPath within one Initialize run.
                    _fullPathStreamTreeNodeMap.Add(stream.DataPath, node);
                }
            }

            return result;
        }

        private CommonTreeNode GenerateUnattachedStreamsTreeView()
        {
            // Top-level streams are those not in a hierarchy. The overload then keeps only the
            // unattached Material ones.
            var noneOwnerStreamList = _allStreams.Where(p => !p.IsInHierarchy);
            return GenerateUnattachedStreamsTreeView(noneOwnerStreamList);
        }

        /// <summary>
        /// Compares FullPath strings ordinally and ignores children that are not CommonTreeNode.
        /// </summary>
        private static bool ContainsChild(CommonTreeNode parent, CommonTreeNode child)
        {
            foreach (NavigatorTreeNode node in parent.Children)
            {
                CommonTreeNode treeNode = node as CommonTreeNode;
                if (treeNode != null && string.Equals(treeNode.FullPath, child.FullPath))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Joins strs[0] through strs[index] with dots. For {"H1","H2","B3"} and index 1, the loop
        /// builds "H1.H2." and the trim returns "H1.H2".
        /// </summary>
        private static string GetKey(string[] strs, int index)
        {
            string key = "";
            for (int i = 0; i <= index; i++)
            {
                key = key + strs[i] + ".";
            }
            // With index below zero the loop adds nothing and the result is an empty string.
            if (key.EndsWith("."))
            {
                key = key.Substring(0, key.Length - 1);
            }
            return key;
        }

        /// <summary>
        /// A lazy iterator: nothing runs until a caller enumerates it, so type entries appear in
        /// _blockFullNameTypeMap only as it is consumed. It parses the item list as text, splitting
        /// and using regular expressions, not with an XML parser.
        /// </summary>
        private IEnumerable<string> GetHierarchyBlockListExceptPSV(string hierFullPath)
        {
            string dt = MMPFSHelper.GetHierarchyBlockAndTypeList(hierFullPath);
            if (!String.IsNullOrEmpty(dt))
            {
                // Splitting on the closing tag leaves a trailing chunk after the last item. That
                // chunk fails the name match and is skipped.
                string[] itemArray = dt.Split(new string[] { "</Item>" }, StringSplitOptions.RemoveEmptyEntries);
                if (itemArray != null && itemArray.Length > 0)
                {
                    foreach (string item in itemArray)
                    {
                        string itemReplaced = item.Replace("<Item>", string.Empty);
                        // Found the match without the closing tag    
                        if (string.IsNullOrEmpty(itemReplaced))
                        {
                            continue;
                        }

                        //<Item>
                        //<name>A2</name>
                        //<type>flash2</type>
                        //</Item>
                        // Get the value within the first node (tag)    

                        string blockNodeName = "name";
                        // (.*) does not match line breaks, so the name element must open and close
                        // on one line to be found.
                        Match blockNameMatch = Regex.Match(itemReplaced, "<" + blockNodeName + ">(.*)</" + blockNodeName + ">");
                        if (!blockNameMatch.Success)
                        {
                            continue;
                        }
                        string blockName = blockNameMatch.Groups[1].Value;
                        if (string.IsNullOrEmpty(blockName))
                        {
                            continue;
                        }

                        string blockTypeNodeName = "type";
                        // A block with no type element is skipped entirely: it is neither recorded
                        // in the type map nor yielded.
                        Match blockTypeNameMatch = Regex.Match(itemReplaced, "<" + blockTypeNodeName + ">(.*)</" + blockTypeNodeName + ">");
                        if (!blockTypeNameMatch.Success)
                        {
                            continue;
                        }
                        string blockTypeName = blockTypeNameMatch.Groups[1].Value;
                        // The key is the hierarchy path plus the block name, such as "H1.A2", and
                        // a repeated name overwrites the earlier type.
                        _blockFullNameTypeMap[hierFullPath + "." + blockName] = blockTypeName;

                        // Ignore the PSV, measurement, design-spec, calculator, transfer
                        if (string.Equals(blockTypeName, "psvalve", StringComparison.InvariantCultureIgnoreCase)
                            || string.Equals(blockTypeName, "Measurement", StringComparison.InvariantCultureIgnoreCase)
                            || string.Equals(blockTypeName, "Design-Spec", StringComparison.InvariantCultureIgnoreCase)
                            || string.Equals(blockTypeName, "Calculator", StringComparison.InvariantCultureIgnoreCase)
                            || string.Equals(blockTypeName, "Transfer", StringComparison.InvariantCultureIgnoreCase))
                        {
                            // Excluded types keep their type-map entry but get no entry in
                            // _allBlockNames, and so get no tree node.
                            continue;
                        }

                        yield return blockName;
                    }
                }
            }
        }

        /// <summary>
        /// Collects top-level streams, then streams of each hierarchy, with three case queries per
        /// stream: destination port id, source port id and type. It then fills the two stream maps.
        /// It reads _allBlockNames, so GenerateAllBlockNames must run first, and it returns null
        /// without touching the maps when no case resolves.
        /// </summary>
        private IEnumerable<StreamInformation> GetAllStreams()
        {
            var cxsWrapper = _container.Resolve<CxsCase>();
            if (cxsWrapper == null)
            {
                return null;
            }
            List<StreamInformation> allStreams = new List<StreamInformation>();

            #region top level
            string topLeveloStreamPath = TopPath + ".Streams";
            string[] topLevelStreamIds = CxsConverter.ValueToStringArray(cxsWrapper.BatchGet(topLeveloStreamPath, "child_ids"));
            if (topLevelStreamIds != null)
            {
                foreach (var id in topLevelStreamIds)
                {
                    // Only the first connection ("#0") of each port is read. A stream counts as
                    // unattached only when both ends come back empty.
                    string destBlock = CxsConverter.ValueToString(cxsWrapper.BatchGet(topLeveloStreamPath + "." + id + ".Ports.DEST.#0", "id"));
                    string sourceBlock = CxsConverter.ValueToString(cxsWrapper.BatchGet(topLeveloStreamPath + "." + id + ".Ports.SOURCE.#0", "id"));
                    string type = CxsConverter.ValueToString(cxsWrapper.BatchGet(topLeveloStreamPath + "." + id, "type"));

                    // Top-level source and destination ids stay unqualified, which matches the
                    // top-level entries in _allBlockNames.
                    StreamInformation streamInfo = new StreamInformation()
                    {
                        Name = id,
                        DestBlock = destBlock,
                        SourceBlock = sourceBlock,
                        Type = type,
                        DataPath = TopPath + ".Streams." + id,
                        IsInHierarchy = false,
                        ParentUnitOperationName = "TopLevel"
                    };

                    if (string.IsNullOrEmpty(destBlock) && string.IsNullOrEmpty(sourceBlock))
                    {
                        streamInfo.IsUnAttached = true;
                    }

                    allStreams.Add(streamInfo);
                }
            }
            #endregion

            #region hierarchy
            var hierIds = MMPFSHelper.GetAllHierarchies();
            if (hierIds != null)
            {
                foreach (string hierFullPath in hierIds)
                {
                    if (!string.Equals(hierFullPath, "Top Level"))
                    {
                        //hierarchy

                        string[] nodeSplitHier = hierFullPath.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);

                        //To Call: cxs_.BatchGet("Blocks.A1.Data.Streams.DISTIL2-FEED3.Data.Ports.DEST.#0", "id");
                        StringBuilder blockStreamPath = new StringBuilder();
                        // For the hierarchy "H1.H2" this builds
                        // "Top.appModelV8.Blocks.H1.Data.Blocks.H2.Data.Streams".
                        blockStreamPath.Append(TopPath).Append(".");
                        for (int i = 0; i < nodeSplitHier.Length; i++)
                        {
                            blockStreamPath.Append("Blocks." + nodeSplitHier[i] + ".Data.");
                        }
                        blockStreamPath.Append("Streams");
                        string preHierName = blockStreamPath.ToString();

                        string[] hierStreamIds = CxsConverter.ValueToStringArray(cxsWrapper.BatchGet(preHierName, "child_ids"));
                        if (hierStreamIds != null)
                        {
                            foreach (var id in hierStreamIds)
                            {
                                string destBlock = CxsConverter.ValueToString(cxsWrapper.BatchGet(preHierName + "." + id + ".Ports.DEST.#0", "id"));
                                string sourceBlock = CxsConverter.ValueToString(cxsWrapper.BatchGet(preHierName + "." + id + ".Ports.SOURCE.#0", "id"));
                                string type = CxsConverter.ValueToString(cxsWrapper.BatchGet(preHierName + "." + id, "type"));
                                // Name is qualified with the hierarchy path, such as "H1.S5",
                                // while DataPath is the full case path of the stream.
                                StreamInformation streamInfo = new StreamInformation()
                                {
                                    Name = hierFullPath + "." + id,
                                    DataPath = preHierName + "." + id,
                                    IsInHierarchy = true,
                                    ParentUnitOperationName = hierFullPath,
                                    Type = type
                                };
                                if (string.IsNullOrEmpty(destBlock) && string.IsNullOrEmpty(sourceBlock))
                                {
                                    streamInfo.IsUnAttached = true;
                                }
                                if (!string.IsNullOrEmpty(destBlock))
                                {
                                    // Port ids are qualified with the hierarchy path so they equal
                                    // the "hierarchy.block" names in _allBlockNames when the
                                    // outlet map is built.
                                    streamInfo.DestBlock = hierFullPath + "." + destBlock;
                                }
                                if (!string.IsNullOrEmpty(sourceBlock))
                                {
                                    streamInfo.SourceBlock = hierFullPath + "." + sourceBlock;
                                }

                                allStreams.Add(streamInfo);
                            }
                        }
                    }
                }
            }
            #endregion

            #region Fill _blockOutMaterialStreamsMap
            foreach (var block in _allBlockNames)
            {
                // Keeps attached Material streams whose SourceBlock equals the block name exactly
                // (ordinal comparison). Each block therefore scans the whole stream list once.
                List<StreamInformation> outMaterialStreamListByBlock = allStreams.Where(p => string.Equals(p.SourceBlock, block) && !p.IsUnAttached
                    && string.Equals(p.Type, "Material", StringComparison.InvariantCultureIgnoreCase)).ToList();
                _blockOutMaterialStreamsMap[block] = outMaterialStreamListByBlock;
            }

            foreach (var stream in allStreams)
            {
                // Every stream is mapped, including unattached and non-Material streams, and a
                // later stream with the same DataPath overwrites an earlier one.
                _outMaterialStreamBlockMap[stream.DataPath] = stream.SourceBlock;
            }
            #endregion

            return allStreams;
        }

        /// <summary>
        /// Returns null for an unknown block name. A null name makes ContainsKey throw
        /// ArgumentNullException.
        /// </summary>
        public IEnumerable<StreamInformation> GetOutMaterialStreamByBlockName(string name)
        {
            if (_blockOutMaterialStreamsMap.ContainsKey(name))
            {
                return _blockOutMaterialStreamsMap[name];
            }
            return null;
        }

        /// <summary>
        /// Null or empty paths return null before the dictionary is touched, and unknown paths also
        /// give null.
        /// </summary>
        public string GetBlockByOutMaterialStreamPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            if (_outMaterialStreamBlockMap.ContainsKey(path))
            {
                return _outMaterialStreamBlockMap[path];
            }
            return null;
        }

        /// <summary>
        /// handle PSV button action from the host
        /// </summary>
        public void AddPSVToFlowsheet()
        {
            // Does nothing when there is no window, no active screen, or the active screen is not
            // a flowsheet.
            if (_shellWindow == null)
            {
                return;
            }

            if (_shellWindow.ActiveDocumentScreen == null)
            {
                return;
            }

            if (_shellWindow.ActiveDocumentScreen is ApwnFlowsheetControl)
            {
                (_shellWindow.ActiveDocumentScreen as ApwnFlowsheetControl).AddPSVBlock("PSV");
            }
        }

        /// <summary>
        /// Two-way bound to the ribbon's add-PSV toggle. The getter mirrors the active flowsheet's
        /// toggle state. The setter acts only on a real change: checking starts placement of a
        /// "PSV" block, and unchecking cancels it. The DefaultValue attribute is metadata only.
        /// </summary>
        [DefaultValue(false)]
        public bool IsAddingPSV
        {
            get
            {
                var activeFs = _shellWindow.ActiveDocumentScreen as ApwnFlowsheetControl;
                return activeFs != null && activeFs.PSVToggleButtonChecked;
            }

            set
            {
                var activeFs = _shellWindow.ActiveDocumentScreen as ApwnFlowsheetControl;
                // The inequality check stops a binding write of the same value from starting
                // placement a second time.
                if (activeFs != null && activeFs.PSVToggleButtonChecked != value)
                {
                    activeFs.PSVToggleButtonChecked = value;
                    if (activeFs.PSVToggleButtonChecked)
                    {
                        activeFs.AddPSVBlock("PSV");
                    }
                    else
                    {
                        activeFs.CancelInsertPSVBlock();
                    }
                }
            }
        }

        /// <summary>
        /// Bound one-way to the toggle's IsEnabled, so the tool is enabled only while a flowsheet
        /// is the active screen.
        /// </summary>
        public bool IsAddingPSVEnabled
        {
            get
            {
                if (_shellWindow.ActiveDocumentScreen is ApwnFlowsheetControl)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Works like IsAddingPSV but places a "RuptureDisk" block. Both toggles share
        /// CancelInsertPSVBlock when unchecked.
        /// </summary>
        [DefaultValue(false)]
        public bool IsAddingRuptureDisk
        {
            get
            {
                var activeFs = _shellWindow.ActiveDocumentScreen as ApwnFlowsheetControl;
                return activeFs != null && activeFs.RuptureDiskToggleButtonChecked;
            }

            set
            {
                var activeFs = _shellWindow.ActiveDocumentScreen as ApwnFlowsheetControl;
                if (activeFs != null && activeFs.RuptureDiskToggleButtonChecked != value)
                {
                    activeFs.RuptureDiskToggleButtonChecked = value;
                    if (activeFs.RuptureDiskToggleButtonChecked)
                    {
                        activeFs.AddPSVBlock("RuptureDisk");
                    }
                    else
                    {
                        activeFs.CancelInsertPSVBlock();
                    }
                }
            }
        }

        /// <summary>
        /// Same rule as IsAddingPSVEnabled: true only while the active screen is a flowsheet.
        /// </summary>
        public bool IsAddingRuptureDiskEnabled
        {
            get
            {
                if (_shellWindow.ActiveDocumentScreen is ApwnFlowsheetControl)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Host's unitset. SI or non SI.
        /// </summary>
        public string PSVHostUnitSet
        {
            // With no active document, the cached unit set is cleared and null is returned.
            get
            {
                IApwnDocument doc = _app.ActiveDocument;
                if (doc == null)
                {
                    _psvHostUnitSet = null;
                    return _psvHostUnitSet;
                }

                // Reads PSVUNITS under "Top.appModel", not under TopPath. An empty value makes the
                // getter default to SI and write "SI" back to the case.
                string unitSet = doc.Case.BatchGet("Top.appModel.Setup.Main.Input.PSVUNITS", "value") as string;
                if (string.IsNullOrEmpty(unitSet))
                {
                    Common.PSVUnitSet = Common.eUnitSet.SI;
                    _psvHostUnitSet = "SI";

                    // The three MmgSor values are read before BatchSet and restored after it, so
                    // the write leaves them as they were.
                    int currentCpt = MmgSor.MMinqcpt();
                    int currentPGC = MmgSor.MMinqpgc();
                    int currentNEC = MmgSor.MMinqnec();
                    // Need to save the document if unitset is changed.
                    // set "Top.appModel.Setup.Main.Input.PSVUNITS" to PSVHostUnitSet will result to document dirty flag not updated
                    // So that didn't invoke EC, HS validation....
                    doc.Case.BatchSet("Top.appModel.Setup.Main.Input.PSVUNITS", "value", null, _psvHostUnitSet);
                    MmgSor.MMsetcpt(currentCpt);
                    MmgSor.MMsetpgc(currentPGC);
                    MmgSor.MMsetnec(currentNEC);
                }
                else
                {
                    _psvHostUnitSet = unitSet;
                    // Enum.Parse ignores case here. A stored text that names no eUnitSet member
                    // throws ArgumentException.
                    Common.PSVUnitSet = (Common.eUnitSet)Enum.Parse(typeof(Common.eUnitSet), _psvHostUnitSet, true);
                }

                return _psvHostUnitSet;
            }
            set
            {
                // Setting the current value again does nothing and publishes no event.
                if (_psvHostUnitSet != value)
                {
                    _psvHostUnitSet = value;
                    // The field is assigned before parsing. A value that fails to parse leaves the
                    // new text cached and throws before the case is written.
                    Common.PSVUnitSet = (Common.eUnitSet)Enum.Parse(typeof(Common.eUnitSet), _psvHostUnitSet, true);
                    IApwnDocument doc = _app.ActiveDocument;
                    if (doc != null)
                    {
                        doc.Case.BatchSet("Top.appModel.Setup.Main.Input.PSVUNITS", "value", null, _psvHostUnitSet);
                    }

                    // PSVUnitSetChangedEvent is published after the case write, and also when
                    // there is no active document to write to.
                    _container.Resolve<IEventAggregator>().
                       GetEvent<PSVUnitSetChangedEvent>().Publish(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Held only in memory. The setter publishes PSVDesignCodeChangedEvent on every assignment,
        /// even when the value is unchanged.
        /// </summary>
        public string PSVDefaultDesignCodeString
        {
            get
            {
                return _PsvDefaultDesignCode;
            }

            set
            {
                _PsvDefaultDesignCode = value;

                _container.Resolve<IEventAggregator>().
                  GetEvent<PSVDesignCodeChangedEvent>().Publish(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raised by PSVRefreshUI, which Initialize calls after rebuilding the caches.
        /// </summary>
        public event EventHandler HostDataChangedEvent;

        public void PSVRefreshUI()
        {
            if (HostDataChangedEvent != null)
            {
                HostDataChangedEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Inserts the PSVHome tab immediately before the "View" tab, only once, and only when a
        /// View tab exists. A tab already named "PSVHome" skips the insert.
        /// </summary>
        public void PSVAddRibbonToHost()
        {
            if (_shellWindow != null)
            {
                RibbonTabItem viewTabItem = _shellWindow.xamRibbon.Tabs.FirstOrDefault(p => string.Equals(p.Name, "View"));
                if (viewTabItem != null)
                {
                    // The index is taken before the insert, so inserting at it places the new tab
                    // just left of View.
                    int viewTabIndex = _shellWindow.xamRibbon.Tabs.IndexOf(viewTabItem);

                    //Verify whether the ribbon is exist
                    RibbonTabItem item = _shellWindow.xamRibbon.Tabs.FirstOrDefault(t => String.Equals(t.Name, "PSVHome"));

                    // The tab's visibility follows the navigator bar's selected group key, shown
                    // only for "PSVPlusGroup" and collapsed on fallback. This one Binding instance
                    // is reused for the tab and every quick access toolbar control.
                    Binding showRibbonBinding = new Binding()
                    {
                        Path = new PropertyPath("NavigatorBar.SelectedGroup.Key"),
                        Source = _shellWindow,
                        Converter = new IsStringValueToVisibleConverter(),
                        ConverterParameter = "PSVPlusGroup",
                        Mode = BindingMode.OneWay,
                        FallbackValue = Visibility.Collapsed
                    };

                    if (item == null)
                    {
                        var psvHomeRibbon = _container.Resolve<PSVHomeRibbon>();

                        ToggleButtonTool addPSVTool = psvHomeRibbon.FindName("tbt_AddPSV") as ToggleButtonTool;
                        if (addPSVTool != null)
                        {
                            // These toggle bindings set no Source, so the property names resolve
                            // against the tool's DataContext.
                            addPSVTool.SetBinding(ToggleButton.IsCheckedProperty, new Binding()
                            {
                                Path = new PropertyPath("IsAddingPSV"),
                                Mode = BindingMode.TwoWay,
                                FallbackValue = false
                            });
                            addPSVTool.SetBinding(UIElement.IsEnabledProperty, new Binding()
                            {
                                Path = new PropertyPath("IsAddingPSVEnabled"),
                                Mode = BindingMode.OneWay,
                                FallbackValue = false
                            });
                        }

                        ToggleButtonTool addRuptureDisk = psvHomeRibbon.FindName("tbt_AddRuptureDisk") as ToggleButtonTool;
                        if (addRuptureDisk != null)
                        {
                            addRuptureDisk.SetBinding(ToggleButton.IsCheckedProperty, new Binding()
                            {
                                Path = new PropertyPath("IsAddingRuptureDisk"),
                                Mode = BindingMode.TwoWay,
                                FallbackValue = false
                            });
                            addRuptureDisk.SetBinding(UIElement.IsEnabledProperty, new Binding()
                            {
                                Path = new PropertyPath("IsAddingRuptureDiskEnabled"),
                                Mode = BindingMode.OneWay,
                                FallbackValue = false
                            });
                        }

                        _shellWindow.xamRibbon.Tabs.Insert(viewTabIndex, psvHomeRibbon);
                        psvHomeRibbon.SetBinding(UIElement.VisibilityProperty, showRibbonBinding);

                        //Set the binding for the quick access toolbar
                        var qatControls = psvHomeRibbon.GetQatControls();
                        // Quick access toolbar copies would otherwise stay visible while the tab
                        // itself is hidden.
                        qatControls.ForEach(ctrl =>
                        {
                            ctrl.SetBinding(UIElement.VisibilityProperty, showRibbonBinding);
                        });
                    }
                }
            }
        }

        public void PSVRibbonButtonCallBack(string btnName)
        {
        }

        public string PSVHostType
        {
            get
            {
                // Fixed host identifier string, returned the same way on every call.
                return "LANROVEX";
            }
        }

        public bool KrMethodOrificeSupported
        {
            get
            {
                return true;
            }
        }

        public string CaseFilePath
        {
            get
            {
                // Null when the active document is missing or is not an ApwnDocument.
                ApwnDocument doc = _app.ActiveDocument as ApwnDocument;
                if (doc != null)
                {
                    return doc.Case.CaseFilePath;
                }

                return null;
            }
        }

        public string ApplicationName
        {
            get
            {
                return SystemEnvironment.ApplicationName;
            }
        }

        public string ApplicationNameWithVersion
        {
            get
            {
                return SystemEnvironment.ApplicationNameWithVersion;
            }
        }

        public bool IsUntitled
        {
            get
            {
                ApwnDocument doc = _app.ActiveDocument as ApwnDocument;
                // Reports true when there is no ApwnDocument, so callers treat a missing document
                // as untitled.
                return doc == null || doc.IsUntitled;
            }
        }

        public void UpdateTreeView(UpdateTreeViewEventArgs args)
        {
            // Raises UpdateTreeViewEvent synchronously with the caller's args, and does nothing
            // when there are no subscribers.
            if (UpdateTreeViewEvent != null)
            {
                UpdateTreeViewEvent(this, args);
            }
        }

        public event EventHandler<UpdateTreeViewEventArgs> UpdateTreeViewEvent;

        public NavigatorTreeNode GetUOTreeNodeByFullPath(string path)
        {
            // Keys are dotted prefix paths such as "H1.H2"; an unknown path gives null.
            if (_fullPathUOTreeNodeMap.ContainsKey(path))
            {
                return _fullPathUOTreeNodeMap[path];
            }
            return null;
        }

        public NavigatorTreeNode GetStreamTreeNodeByFullPath(string path)
        {
            // The key is the stream's case DataPath, not the tree node's FullPath.
            if (_fullPathStreamTreeNodeMap.ContainsKey(path))
            {
                return _fullPathStreamTreeNodeMap[path];
            }
            return null;
        }

        public void LeavePSVEnvironment()
        {
            // Clearing the flag lets the next Initialize rebuild all caches. Subscribers are
            // notified afterwards.
            _initialized = false;
            if (LeavePSVEnvironmentEvent != null)
            {
                LeavePSVEnvironmentEvent(this, EventArgs.Empty);
            }
        }

        public event EventHandler LeavePSVEnvironmentEvent;

        public void PSVHelpExecuted(PSVHelpEventArgs args)
        {
            // Any exception from showing help is swallowed, including one raised while reading
            // args.TopicID.
            try
            {
                if (_shellWindow != null)
                {
                    _shellWindow.OnShowHtmlHelp("userguide3", args.TopicID);
                }
            }
            catch (Exception)
            {
            }
        }

        public void AddPSVFromTreeView(string streamPath, string psvName)
        {
            if (_container == null)
            {
                return;
            }

            // Forwards the stream path and PSV name to subscribers of
            // SynchronizePSVConnectivityEvent.
            _container.Resolve<IEventAggregator>()
                .GetEvent<SynchronizePSVConnectivityEvent>()
                .Publish(new SynchronizePSVConnectivityEventArgs(streamPath, psvName));
        }

        public void DeletePSVFromTreeView(string streamPath, string psvName)
        {
            if (_container == null)
            {
                return;
            }
            // Publishes the stream path and PSV name for subscribers that handle deletion.
            _container.Resolve<IEventAggregator>()
                       .GetEvent<PSVDeleteFromTreeViewEvent>()
                       .Publish(new PSVDeleteFromTreeViewEventArgs(streamPath, psvName));
        }

        public void RenamePSVFromTreeView(string streamPath, string oldPsvName, string newPsvName)
        {
            if (_container == null)
            {
                return;
            }
            // Publishes both old and new names so subscribers can locate the PSV and rename it.
            _container.Resolve<IEventAggregator>()
                       .GetEvent<PSVRenameFromTreeViewEvent>()
                       .Publish(new PSVRenameFromTreeViewEventArgs(streamPath, oldPsvName, newPsvName));
        }

        public MessageBoxResult ShowMessageBox(Window owner,
            string messageBoxText,
             string caption,
             MessageBoxButton button,
             MessageBoxImage icon,
             MessageBoxResult defaultResult,
             MessageBoxOptions options)
        {
            if (_container != null)
            {

                // Only the text, caption, button and icon are passed on to the event.
                var messageBoxEventArgs = new AspenCxs.CxsViewModel.CompositeEvents.ShowMessageBoxEventArgs()
                {
                    Message = messageBoxText,//Host ShowMessageBox()
                    Title = caption,
                    MsgBoxButton = button,
                    MsgBoxImage = icon
                };
                _container.Resolve<IEventAggregator>().
                    GetEvent<AspenCxs.CxsViewModel.CompositeEvents.ShowMessageBoxEvent>().
                    Publish(messageBoxEventArgs);//Go to Host
                // DialogResult is read from the same args object right after Publish, so a handler
                // must set it synchronously for a result other than the args' initial value.
                return messageBoxEventArgs.DialogResult;
            }
            return MessageBoxResult.None;
        }

        public string ShowSelectReferenceStreamDialog(string hierName)
        {
            Dictionary<string, string> hierStreams = null;
            var allStreams = MMPFSHelper.GetAllHierarchiesStreamList("Material", false);
            if (allStreams != null)
            {
                // "Plant" keeps every Material stream. Otherwise the method keeps keys starting
                // with hierName and strips everything up to and including its last dot, so for
                // "H1.H2" the key "H1.H2.S3" becomes "H2.S3".
                if (hierName == "Plant")
                {
                    hierStreams = allStreams;
                }
                else
                {
                    var hierNamePrefix = hierName.Substring(0, hierName.LastIndexOf(".") + 1);
                    hierStreams = new Dictionary<string, string>();
                    foreach (var item in allStreams)
                    {
                        if (item.Key.StartsWith(hierName))
                        {
                            hierStreams.Add(item.Key.Replace(hierNamePrefix, ""), item.Value);
                        }
                    }
                }
            }
            // The dialog opens modally even when no stream list was built. It returns the selected
            // path after the dialog closes.
            PFSFindPSVAvailableObjectsDialog dialog = new PFSFindPSVAvailableObjectsDialog(hierStreams);
            if (_shellWindow != null)
            {
                dialog.Owner = _shellWindow;
            }
            dialog.ShowDialog();
            return dialog.SelectedStreamPath;
        }

        public object GetIHNodeValue(string path, string attribute)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            if (_container == null)
            {
                return null;
            }
            var cxs = _container.Resolve<CxsCase>();
            if (cxs != null)
            {
                // Resolves an IHNode for the path through the "HappNode" custom action. It returns
                // null when the path is empty, no case resolves, or no node comes back.
                var happNode = cxs.InvokeAction(TopPath + ".Custom Actions", "HappNode", path) as LanroVex.Happ.IHNode;
                if (happNode == null)
                {
                    return null;
                }
                switch (attribute)
                {
                    // "value" returns the first attribute value, "child_ids" a list of element
                    // items, and "child_count" the element count or 0. Any other attribute, and
                    // child_ids with no elements, fall through to null.
                    case "value":
                        return happNode.AttributeValue[0, Type.Missing];
                    case "child_ids":
                        var childIds = new List<string>();
                        var elements = happNode.Elements;
                        if (elements != null)
                        {
                            for (int i = 0; i < elements.Count; i++)
                            {
                                childIds.Add(elements.GetItem(i, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing));
                            }
                            return childIds;
                        }
                        break;
                    case "child_count":
                        var childrenCount = happNode.Elements;
                        return childrenCount == null ? 0 : childrenCount.Count;
                    default:
                        break;
                }

            }
            return null;
        }

        public void SetIHNodeValue(string path, Object value)
        {
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            if (_container == null)
            {
                return;
            }
            var cxs = _container.Resolve<CxsCase>();
            if (cxs != null)
            {
                // A node that cannot be resolved is ignored silently, and nothing is written.
                var happNode = cxs.InvokeAction(TopPath + ".Custom Actions", "HappNode", path) as LanroVex.Happ.IHNode;
                if (happNode != null)
                {  
                    happNode.AttributeValue[0, Type.Missing] = value;
                }
            }
        }

        public void NewIHNodeChild(string path)
        {
            if (_container == null)
            {
                return;
            }
            var cxs = _container.Resolve<CxsCase>();
            if (cxs != null)
            {
                var happNode = cxs.InvokeAction(TopPath + ".Custom Actions", "HappNode", path) as LanroVex.Happ.IHNode;
                if(happNode!=null && happNode.Elements != null)
                {
                    // Adds a row to the node's elements, and only when both the node and its
                    // element collection exist.
                    happNode.Elements.InsertRow(0, -1);
                }
            }
        }


        public void InitializePSVPlusIfNot()
        {
            // Acts only when called from inside a workspace layout restore. It then prepares PSV
            // on the document, initializes this messager and refreshes the tree with
            // IsFromRestoring set to false.
            if (_app != null && IsSwitchingWorkspace())
            {
                var doc = _app.ActiveDocument as ApwnDocument;
                if (doc != null)
                {
                    doc.InitializePSVPlusIfNot();
                    // This call does nothing if Initialize already ran, but UpdateTreeView below
                    // is raised either way.
                    Initialize();
                    UpdateTreeView(new UpdateTreeViewEventArgs() { IsFromRestoring = false });
                }
            }
        }

        private bool IsSwitchingWorkspace()
        {
            // Captures the current call stack without file info, then searches each frame's text
            // for the restore method's name as a substring.
            var stackTrace = new StackTrace(false);
            bool result = false;
            foreach (var frame in stackTrace.GetFrames())
            {
                result = frame.ToString().IndexOf("RestoreScreenLayoutFromWorkspace") >= 0;
                if (result)
                {
                    break;
                }
            }
            return result;
        }

        public void PSVPreferenceManager()
        {
            if (_container == null)
            {
                return;
            }
            // Opens the PSV "Preferences" form through the container-resolved PSVApplication.
            var app = _container.Resolve<PSVApplication>();
            app.ViewPSVForm("Preferences");
        }

        public void UpdatePrdType(string dataPath, ReliefDeviceType newType)
        {
            // Valve maps to "PSV", and every other device type maps to "RD".
            string isPRD = newType == ReliefDeviceType.Valve ? "PSV" : "RD";
            CxsCaseHelper.MyDataProvider.BatchSet(dataPath, "value", null, isPRD);
        }

        public string GetViewableName(string path)
        {
            var cmdWrapper = new LanroVexPSVSimulationCommands();
            // The display name is read from the navigation ObjectName child of the given path.
            string allPath = path + "." + cmdWrapper.PSVNavigationStrings.ObjectName;
            return CxsConverter.ValueToString(CxsCaseHelper.MyDataProvider.BatchGet(allPath, "value", null));
        }

        public bool SetViewableName(string path, string name)
        {
            // Only the space character blocks a name; tabs and other whitespace pass. The result
            // is whether the "SetPSVName" message succeeded.
            var chArray = name.ToList();
            if (chArray.Contains(' '))
            {
                return false;
            }
            string setName = "SetPSVName " + name;
            return CxsCaseHelper.MyDataProvider.InvokeAction(path, "SendMessage", false, setName).Succeeded;
        }

        public bool SetScenarioName(string path, string name)
        {
            var chArray = name.ToList();
            if (chArray.Contains(' '))
            {
                return false;
            }

            bool needRename = false;
            string currentName = CxsConverter.ValueToString(CxsCaseHelper.MyDataProvider.BatchGet(path, "id", null));
            // Returns true without writing when the id already equals the name. Otherwise it
            // returns the BatchSet result.
            if (currentName.Equals(name))
            {
                needRename = true;
            }
            else
            {
                needRename = CxsCaseHelper.MyDataProvider.BatchSet(path, "id", null, name);
            }
            return needRename;
        }

        public bool SetTankName(string path, string name)
        {
            var chArray = name.ToList();
            if (chArray.Contains(' '))
            {
                return false;
            }

            bool needRename = false;
            string tankName = CxsConverter.ValueToString(CxsCaseHelper.MyDataProvider.BatchGet(path, "id", null));
            // An unchanged name returns true. Otherwise the tank is renamed through the tank
            // directory's RenameChild action, using the old and new ids.
            if (tankName.Equals(name))
            {
                needRename = true;
            }
            else
            {
                var cmdWrapper = new LanroVexPSVSimulationCommands();
                needRename = CxsCaseHelper.MyDataProvider.InvokeAction(cmdWrapper.PSVNavigationStrings.TankDirectory, "RenameChild", false, tankName, name).Succeeded;
            }

            return needRename;
        }

        public PSVSizingEngine.IPPPFluid CreateHostSpecificFluid(string path)
        {
            // Each call returns a new APlusProperties bound to the given path.
            return new APlusProperties(path);
        }

        public bool CanHostExecuteKrMethodSizing
        {
            get
            {
                return true;
            }
        }

        public CultureInfo SystemCulture
        {
            get
            {
                // Reports the current thread's culture at the time of the call, not a cached
                // value.
                return CultureInfo.CurrentCulture;
            }
        }
        #endregion
    }

}
