// Stand-in for the relief-sizing tool's navigator tree nodes (BelneLia.EquipmentAnalysis.UserInterface.PSVBrowser.New);
// here because they derive from the shell's navigator node.
using BelneLia.EquipmentAnalysis.Infrastructure;
using BelneLia.Visualisation.CommonShell;

namespace BelneLia.EquipmentAnalysis.UserInterface.PSVBrowser.New
{
    /// <summary>The kinds of node of the relief-sizing navigator.</summary>
    public enum TreeNodeType
    {
        VesselNode,
        StreamNode,
        UnattachedStreamsNode
    }

    /// <summary>A node of the relief-sizing navigator: a unit operation, a hierarchy or a folder.</summary>
    public partial class CommonTreeNode : NavigatorTreeNode
    {
        /// <summary>The dotted path of the node ("H1.B2").</summary>
        public string FullPath { get; set; }

        public TreeNodeType NodeType { get; set; }

        public bool IsHierarchyRoot { get; set; }

        public bool HasChildren
        {
            get { return Children.Count > 0; }
        }

        /// <summary>The last part of a dotted name: "H1.S1" gives "S1".</summary>
        public static string GetShortName(string fullName)
        {
            return string.IsNullOrEmpty(fullName) ? fullName : fullName.Substring(fullName.LastIndexOf('.') + 1);
        }
    }

    /// <summary>A stream node of the relief-sizing navigator.</summary>
    public partial class StreamTreeNode : CommonTreeNode
    {
        public StreamTreeNode()
        {
            NodeType = TreeNodeType.StreamNode;
        }

        public StreamInformation StreamInfo { get; set; }
    }
    /// <summary>The safety navigator view, the group "PSVPlus" of the shell's navigator bar.</summary>
    public partial class PSVTreeNavigatorView : NavigatorView
    {
        public PSVTreeNavigatorView(PSVTreeNavigatorViewModel viewModel)
        {
            Header = "Safety Analysis";
            Key = "PSVPlus";
            ViewModel = viewModel;
        }

        /// <summary>The view's model; kept as set.</summary>
        public object ViewModel { get; set; }
    }
}
