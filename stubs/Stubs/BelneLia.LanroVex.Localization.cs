// Stand-in for the maker's localization library (BelneLia.LanroVex.Localization): the engine's
// status strings looked up by number. The strings themselves are in SorResources.
namespace BelneLia.LanroVex.Localization
{
    public partial class SORRes
    {
        public string GetString(uint id)
        {
            return SorResources.ResourceManager.GetString("_" + id, SorResources.Culture);
        }
    }
}
