// Stand-in for the simulation engine wrapper (BelneLia.LanroVex.UnmanagedWrapper): the calls into
// the native engine. No engine here: each call returns the default.
using BelneLia.Adb.Interfaces;

namespace BelneLia.LanroVex.UnmanagedWrapper
{
    public static partial class MmgSor
    {
        public static IAdbTop GetActiveDocAdbTop() { return null; }
    }

    /// <summary>The engine's cost evaluation of a case.</summary>
    public partial class EconomicAnalysisHelp
    {
        /// <summary>Writes the results of one block to a file and gives its path; null without an engine.</summary>
        public string GenerateBlockResults(string blockId) { return null; }
    }
}
