// Stand-in for the maker's visualisation data library (BelneLia.Visualisation.Data): the font
// description the 3D plot's settings use.
namespace BelneLia.Visualisation.Data
{
    /// <summary>A font of a plot.</summary>
    public partial class Font
    {
        /// <summary>The style bits of a font.</summary>
        [System.Flags]
        public enum Style
        {
            Regular = 0,
            Bold = 1,
            Italic = 2,
            Underline = 4
        }
    }
}
