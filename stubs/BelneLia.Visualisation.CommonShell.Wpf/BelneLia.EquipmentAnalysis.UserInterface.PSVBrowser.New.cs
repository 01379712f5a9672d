// Stand-in for the pressure relief navigator of the equipment analysis user interface library
// (BelneLia.EquipmentAnalysis.UserInterface.PSVBrowser.New): a navigation group of the shell.
using BelneLia.Visualisation.CommonShell;

namespace BelneLia.EquipmentAnalysis.UserInterface.PSVBrowser.New
{
    public partial class PSVTreeNavigatorView : NavigatorView
    {
        /// <summary>The view's model; kept as set.</summary>
        public object ViewModel { get; set; }
    }
}
