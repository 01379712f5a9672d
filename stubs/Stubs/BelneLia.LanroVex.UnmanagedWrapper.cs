// Stand-in for the simulation engine wrapper (BelneLia.LanroVex.UnmanagedWrapper): the calls into
// the native engine. No engine here: each call returns the default.
using System.Collections.Generic;
using BelneLia.Adb.Interfaces;

namespace BelneLia.LanroVex.UnmanagedWrapper
{
    public static partial class HelperFuncs
    {
        /// <summary>The units row of a unit type name; 0 when the engine knows none.</summary>
        public static int Fnduntrow(string unitType) { return 0; }

        public static string MMGRInqSIUnit(int unitsRow) { return null; }

        public static string GetUserUnit(int unitsRow) { return null; }

        public static string GetUnitList(int unitsRow) { return null; }

        public static string GetUnitRowName(int unitsRow) { return null; }

        public static int ConvertValue(int unitsRow, double valueFrom, string unitsFrom, string unitsTo, out double valueTo)
        {
            valueTo = 0;
            return 0;
        }

        public static double ConvertValueSIToName(int unitsRow, string unitsTo, double siValue) { return 0; }

        /// <summary>The web-help address of a help id of a help file; null without the engine's help map.</summary>
        public static void GetHtml5HelpMapUrlMM(string helpFileName, string helpId, out string fullUrl)
        {
            fullUrl = null;
        }
    }

    /// <summary>The component list of the case's component specification.</summary>
    public static partial class ComponentSpecificationWrapper
    {
        public static bool IsReady { get { return false; } }

        public static string GetComponentID(int row) { return null; }
        public static string GetComponentType(int row) { return null; }
        public static string GetComponentName(int row) { return null; }
        public static string GetComponentAlias(int row) { return null; }
        public static string GetComponentCASN(int row) { return null; }

        public static bool IsDefaultedComponentID(int row) { return false; }
        public static bool IsDefaultedComponentType(int row) { return false; }
        public static bool IsDefaultedComponentName(int row) { return false; }
        public static bool IsDefaultedComponentAlias(int row) { return false; }
        public static bool IsDefaultedComponentCASN(int row) { return false; }

        public static bool UpdateComponentID(int row, string value, ref string errorMessage) { return false; }
        public static bool UpdateComponentID(int row, string value, bool fromGrid, ref string errorMessage) { return false; }
        public static bool UpdateComponentType(int row, string value, ref string errorMessage) { return false; }
        public static bool UpdateComponentName(int row, string value, ref string errorMessage) { return false; }
        public static bool UpdateComponentAlias(int row, string value, ref string errorMessage) { return false; }
        public static bool UpdateComponentCASN(int row, string value, ref string errorMessage) { return false; }

        public static bool DeleteComponents(IEnumerable<int> rows, ref string errorMessage) { return false; }
    }
}

namespace BelneLia.LanroVex.UnmanagedWrapper
{
    /// <summary>The engine's flowsheet helpers.</summary>
    public static partial class MMPFSHelper
    {
        /// <summary>The user's favourites folder of the file dialogs; null without the engine.</summary>
        public static string GetFavoritesPath() { return null; }
    }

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
