// Stand-in for the maker's energy analysis user interface (Belnelia.EnergyAnalysis.UserInterface):
// the part that is a navigator view of the shell.
namespace Belnelia.EnergyAnalysis.UserInterface
{
    using BelneLia.Visualisation.CommonShell;

    /// <summary>The navigator view of the energy analysis tree, with its view model.</summary>
    public partial class UINavigtorView : NavigatorView
    {
        public object ViewModel { get; set; }
    }
}
