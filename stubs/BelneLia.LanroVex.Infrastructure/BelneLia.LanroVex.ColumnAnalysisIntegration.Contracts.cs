// Stand-in for the column-analysis integration contracts (BelneLia.LanroVex.ColumnAnalysisIntegration.Contracts):
// the simulator's column-analysis data provider. No analysis engine here.
using System.Collections.Generic;
using Microsoft.Practices.Unity;

namespace BelneLia.LanroVex.ColumnAnalysisIntegration.Contracts
{
    /// <summary>The simulator's column-analysis data: the stages by column and the run-dialog count.</summary>
    public static partial class SimulatorCADataProvider
    {
        public static Dictionary<string, object> _dictCAStages = new Dictionary<string, object>();
        public static int _runDialog_Numberoftimes_shown;

        /// <summary>Writes the column analysis's results, messages and column-level results into the case; no case data base is behind the stand-in.</summary>
        public static void UpdateInputResultVars(BelneLia.AspenCxs.CxsViewModel.CxsDataProvider dataProvider, object resultData, string optionKey, string sectionKey) { }
        public static void SaveMessagesToADS(BelneLia.AspenCxs.CxsViewModel.CxsDataProvider dataProvider, object messages, string optionKey, string sectionKey) { }
        public static void SaveColumnLevelToADS(BelneLia.AspenCxs.CxsViewModel.CxsDataProvider dataProvider, object columnResults, string optionKey) { }

        public static void CARegisterSection(IUnityContainer container, string fullBlockPath, string option, string section) { }
        public static void CAUnregisterSection(IUnityContainer container, string fullBlockPath, string option, string section) { }

        /// <summary>Whether the column's hydraulic data is there; no analysis here, so not.</summary>
        public static bool isHydraulicDataAvailableFn(string path, BelneLia.AspenCxs.CxsViewModel.CxsDataProvider provider) { return false; }

        /// <summary>Runs with the hydraulic flag on; no analysis here, so false.</summary>
        public static bool RunWithHydraulicFlagOnFN(string path, BelneLia.AspenCxs.CxsViewModel.CxsDataProvider provider) { return false; }

        public static void RemoveALLCAResults(List<string> columnBlocks) { }
    }
}
