// Stand-in for the azeotrope analysis screens (WpfAzeoAnalysisGUI): the subject their screens are shown for.
// Here, not in Stubs, because it derives from the shell's ScreenSubject.
namespace WpfAzeoAnalysisGUI
{
    /// <summary>The subject of an azeotrope search or ternary map screen.</summary>
    public partial class AzeoAnalysisScreenSubject : BelneLia.Visualisation.CommonShell.ScreenSubject
    {
    }
}
