// Stand-in for the record wrappers of the maker's data base (BelneLia.Adb.Acs).
using BelneLia.Adb.Interfaces;

namespace BelneLia.Adb.Acs
{
    /// <summary>The top record of the data base of a document.</summary>
    public partial class AcsTopRecord
    {
        public AcsTopRecord(IAdbTop top)
        {
            Top = top;
        }

        public IAdbTop Top { get; private set; }

        /// <summary>Whether the safety environment's data was transferred; false without a data base.</summary>
        public bool AbeSeTransfer { get; set; }

        /// <summary>Whether the simulation's data was transferred; false without a data base.</summary>
        public bool AbeSimTransfer { get; set; }
    }
}
