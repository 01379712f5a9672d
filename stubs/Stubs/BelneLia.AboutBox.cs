// Stand-in for the maker's about box (BelneLia.AboutBox).

namespace BelneLia.AboutBox
{

    /// <summary>The program's about box.</summary>
    public partial class AspenAboutBox : System.Windows.Window { }
}
