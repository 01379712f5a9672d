// Stand-in for the maker's component finder (BelneLia.LanroVex.WpfFindComponent).
namespace BelneLia.LanroVex.WpfFindComponent
{
    /// <summary>Opens the component finder's wizards; there is no finder here, so nothing opens.</summary>
    public partial class FindComponentDriver
    {
        public void ShowUserDefinedWizard(int component)
        {
        }
    }
}
