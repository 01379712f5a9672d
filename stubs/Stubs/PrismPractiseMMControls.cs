// Stand-in for the maker's MM controls view-model container (namespace PrismPractiseMMControls).
namespace PrismPractiseMMControls
{
    /// <summary>Holds the view models of the MM controls; bIsBackground tells them work runs in the background.</summary>
    public static partial class MMViewModelContainer
    {
        public static bool bIsBackground;
    }
}
