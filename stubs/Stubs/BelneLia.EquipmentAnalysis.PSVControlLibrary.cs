// Stand-in for the maker's relief-sizing controls (BelneLia.EquipmentAnalysis.PSVControlLibrary).
using System.Windows.Controls;

namespace BelneLia.EquipmentAnalysis.PSVControlLibrary
{
    /// <summary>The base of the relief-sizing tool's views.</summary>
    public partial class BaseUserControl : UserControl
    {
    }
}
