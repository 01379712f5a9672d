// Stand-in for the maker's base utilities (Aspenbase.Utilities): the process manual dialog.
namespace Aspenbase.Utilities
{
    /// <summary>Shows the process manual of a block type; no manual is installed here, so nothing is shown.</summary>
    public static partial class DialogAspenProcessManual
    {
        public static void Show(string blockType)
        {
        }
    }
}
