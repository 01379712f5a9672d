/*
 * Shows the dictionary keys as a tree of '.'-separated hierarchy names, lists the streams of the
 * selected node, and returns the path of a chosen stream. Keys become the tree when the window
 * loads. They are merged into RootNodes so that shared prefixes share nodes. Selecting a node
 * fills lstBox_Streams from that key's ';'-separated value, showing only the text after each
 * token's last '!'. The set button maps the shown text back to its full token, stores its CXS path
 * in SelectedStreamPath and closes.
 */
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.MMControls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// Interaction logic for PFSFindPSVAvailableObjectsDialog.xaml
    /// </summary>
    public partial class PFSFindPSVAvailableObjectsDialog : Window
    {
        /// <summary>
        /// Keys of the constructor's dictionary, in its enumeration order; each one is a
        /// '.'-separated path.
        /// </summary>
        private List<string> _lstHierarchies = new List<string>();
        private List<string> _lstStreams = new List<string>();
        /// <summary>
        /// One node per distinct first path segment; the tree reaches it through RootNodes once
        /// DataContext is set.
        /// </summary>
        private readonly ObservableCollection<HierarchyTreeViewItemViewModel> m_TreeViewRootNodes = new ObservableCollection<HierarchyTreeViewItemViewModel>();
        /// <summary>
        /// Hierarchy key to a ';'-separated list of stream tokens; a value may be null.
        /// </summary>
        private Dictionary<string, string> _dicHierarchyStreams;

        /// <summary>
        /// Stays null unless the set button finds a selected stream.
        /// </summary>
        private string _selectedStreamPath;

        public ObservableCollection<HierarchyTreeViewItemViewModel> RootNodes
        {
            get
            {
                return m_TreeViewRootNodes;
            }
        }

        public string SelectedStreamPath
        {
            get
            {
                return _selectedStreamPath;
            }
        }

        public PFSFindPSVAvailableObjectsDialog(Dictionary<string, string> dicHierarchyStreams)
        {
            if (dicHierarchyStreams == null)
            {
                throw new ArgumentNullException("dicHierarchyStreams");
            }
            InitializeComponent();

            MMHelp.SetHelpFile(this, "userguide3");
            MMHelp.SetHelpId(this, 9799);

            _dicHierarchyStreams = dicHierarchyStreams;

            if (_dicHierarchyStreams != null)
            {
                foreach (KeyValuePair<string, string> item in _dicHierarchyStreams)
                {
                    _lstHierarchies.Add(item.Key);
                }
            }

            // The tree is built on Loaded, not in the constructor.
            this.Loaded += PFSFindPSVAvailableObjectsDialog_Loaded;
        }

        void PFSFindPSVAvailableObjectsDialog_Loaded(object sender, RoutedEventArgs e)
        {         
            // Set here so that bindings to RootNodes resolve when the tree is filled.
            this.DataContext = this;

            GenerateTreeviewData(_lstHierarchies);
        }

        #region New Property Method

        /// <summary>
        /// For example, "A.B.C" and "A.B.D" give one root A, one child B and the leaves C and D.
        /// After the merge, the first root is selected and expanded.
        /// </summary>
        public void GenerateTreeviewData(List<string> lstHierarchies)
        {
            HierarchyTreeViewItemViewModel node = null;

            foreach (string item in lstHierarchies)
            {
                string[] arrHierarchies = item.Split('.');
                // Split always returns at least one element, so index 0 exists even for an empty
                // key.
                node = GenerateRootNodes(arrHierarchies[0]);
                GenerateIterationNodes(node, arrHierarchies);
            }

            if (RootNodes.Count > 0)
            {
                RootNodes[0].IsSelected = true;
                RootNodes[0].IsExpanded = true;
            }
        }

        /// <summary>
        /// Returns the root whose Name gives CompareTo 0 with strName, or appends a new root and
        /// returns that.
        /// </summary>
        public HierarchyTreeViewItemViewModel GenerateRootNodes(string strName)
        {
            bool bHasThisNode = false;
            HierarchyTreeViewItemViewModel returnNode = null;
            foreach (HierarchyTreeViewItemViewModel node in RootNodes)
            {
                if (node.Name.CompareTo(strName) == 0)
                {
                    bHasThisNode = true;
                    returnNode = node;
                    break;
                }
            }

            if (!bHasThisNode)
            {
                var nodeModel = new HierarchyTreeViewItemViewModel(strName, null);
                m_TreeViewRootNodes.Add(nodeModel);
                returnNode = nodeModel;
            }

            return returnNode;
        }

        /// <summary>
        /// Segment 0 is the root, so the walk starts at index 1. It follows matching children. At
        /// the first missing segment it adds every remaining segment as a chain. Example: with
        /// A→B→C present, "A.B.D" finds B, misses D and adds D under B. A one-segment array adds
        /// nothing.
        /// </summary>
        public void GenerateIterationNodes(HierarchyTreeViewItemViewModel tvmParent, string[] arrStrHierarchies)
        {
            if (tvmParent == null || arrStrHierarchies == null)
            {
                return;
            }

            HierarchyTreeViewItemViewModel currentParentNode = tvmParent;

            int ihierarchiesLength = 0, i = 1;

            ihierarchiesLength = arrStrHierarchies.Count();

            for (; i < ihierarchiesLength; i++)
            {
                var strName = arrStrHierarchies[i];
                var node = FindNodeInChildren(currentParentNode, strName);
                if (node == null)
                {
                    // Consumes the rest of the segments. The break that follows stops the outer
                    // loop, since i has already reached the length.
                    while (i < ihierarchiesLength)
                    {
                        strName = arrStrHierarchies[i];
                        // Each new node becomes the parent of the next segment.
                        var tvmNewItem = new HierarchyTreeViewItemViewModel(strName, null, currentParentNode);
                        currentParentNode.Children.Add(tvmNewItem);
                        currentParentNode = tvmNewItem;
                        i++;
                    }
                    break;
                }
                currentParentNode = node;
            }
        }

        /// <summary>
        /// Searches direct children only, not deeper levels; returns null when none matches.
        /// </summary>
        private HierarchyTreeViewItemViewModel FindNodeInChildren(HierarchyTreeViewItemViewModel tvmParent, string strName)
        {
            HierarchyTreeViewItemViewModel node = null;

            foreach (HierarchyTreeViewItemViewModel item in tvmParent.Children)
            {
                if (item.Name.CompareTo(strName) == 0)
                {
                    node = item;
                    break;
                }
            }

            return node;
        }
        #endregion

        private void treeView_Hierarchies_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            HierarchyTreeViewItemViewModel node = treeView_Hierarchies.SelectedItem as HierarchyTreeViewItemViewModel;
            
            if (node == null)
            {
                return;
            }

            string strGUID = node.HierarchyScope;

            // The selected node's HierarchyScope is looked up as a key. Nodes whose ID is not a key
            // leave the stream list as it was.
            if (_dicHierarchyStreams.Keys.Contains(strGUID))
            {
                lstBox_Streams.Items.Clear();
                // A null value leaves the list cleared and empty.
                if (_dicHierarchyStreams[strGUID] != null)
                {
                    // TrimEnd drops trailing ';' so "P!S1;Q!R!S2;" yields two tokens, not an empty
                    // third; they are shown as "S1" and "S2".
                    foreach (string item in _dicHierarchyStreams[strGUID].TrimEnd(';').Split(';'))
                    {
                        string tmpItem = item;
                        if (tmpItem.Contains('!'))
                        {
                            // At this point tmpItem still equals item, so the index fits the
                            // string it cuts.
                            tmpItem = tmpItem.Substring(item.LastIndexOf('!') + 1);
                        }
                        lstBox_Streams.Items.Add(tmpItem);
                    }
                }
            }
        }

        private void btnSetStream_Click(object sender, RoutedEventArgs e)
        {
            HierarchyTreeViewItemViewModel node = treeView_Hierarchies.SelectedItem as HierarchyTreeViewItemViewModel;
            if (node == null)
            {
                return;
            }

            string strGUID = node.HierarchyScope;
            if (_dicHierarchyStreams.Keys.Contains(strGUID) && _dicHierarchyStreams[strGUID] != null)
            {
                // With no list selection, SelectedStreamPath is left unchanged.
                string sSelectedItem = lstBox_Streams.SelectedItem as string;
                
                string[] arrInputTokens = _dicHierarchyStreams[strGUID].TrimEnd(';').Split(';');
                if (sSelectedItem != null && arrInputTokens != null && arrInputTokens.Length > 0)
                {
                    // Matches the full token by its displayed part, because the list shows only the part after
                    // the last '!'. The first token whose displayed part equals that text wins.
                    string sTargetItem = arrInputTokens.FirstOrDefault(p => p.Substring(p.LastIndexOf('!') + 1) == sSelectedItem);
                    // GetCxsPath receives the full token, '!' prefix included, not the shown text.
                    _selectedStreamPath = DisconnectedPSVSizingObjects.GetCxsPath(sTargetItem);
                }
            }

            // Closes whether or not a path was set, and assigns no DialogResult.
            this.Close();
        }
    }
}
