// Stand-in for BelneLia.Visualisation.CommonImages, the maker's shared image library.
namespace BelneLia.Visualisation.CommonImages
{
    /// <summary>The shared images; the program takes its images from its own catalogue instead.</summary>
    public partial class CommonImages
    {
    }
}
