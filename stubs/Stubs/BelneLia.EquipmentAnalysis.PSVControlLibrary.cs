// Stand-in for the maker's relief valve control library (BelneLia.EquipmentAnalysis.PSVControlLibrary).
using System.Windows.Controls;

namespace BelneLia.EquipmentAnalysis.PSVControlLibrary
{
    /// <summary>The relief scenario control's view model: the path helpers the dialogs call.</summary>
    public partial class PSVScenarioControlViewModel
    {
        /// <summary>The reference of a stream as a scenario variable stores it; without the library, none.</summary>
        public static string GetFullPathWithID(string path, string variableName, string id)
        {
            return null;
        }
    }
    /// <summary>The base of the relief-sizing tool's views.</summary>
    public partial class BaseUserControl : UserControl
    {
    }
}
