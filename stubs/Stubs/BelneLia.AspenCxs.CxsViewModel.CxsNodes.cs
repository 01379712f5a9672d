// Stand-in for the case-node types of the maker's case view model (BelneLia.AspenCxs.CxsViewModel.CxsNodes).
namespace BelneLia.AspenCxs.CxsViewModel.CxsNodes
{
    /// <summary>One node of the case tree; its value is kept as set.</summary>
    public partial class CxsNode
    {
        public object Value { get; set; }
    }
}
