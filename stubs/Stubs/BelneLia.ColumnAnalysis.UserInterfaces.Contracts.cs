// Stand-in for the column-analysis user-interface contracts (BelneLia.ColumnAnalysis.UserInterfaces.Contracts):
// the data kinds of the column analysis.
namespace BelneLia.ColumnAnalysis.UserInterfaces.Contracts
{
    /// <summary>The data kinds of the column analysis.</summary>
    public partial class CADataType
    {
        /// <summary>What a hydraulic plot refresh covers.</summary>
        public enum CARefreshEnum
        {
            Column,
            Section,
            CA_REFRESH_PHD_UNITSET_CHANGE
        }
    }
}
