// Stand-in for the localization library's module (BelneLia.LanroVex.Localization).
using Microsoft.Practices.Composite.Modularity;

namespace BelneLia.LanroVex.Localization
{
    /// <summary>A stand-in module: the program's module catalog names it; it has nothing to start.</summary>
    public partial class LocalizationModule : IModule
    {
        public void Initialize()
        {
        }
    }
    public partial class SORRes
    {
        public string GetString(uint id)
        {
            return SorResources.ResourceManager.GetString("_" + id, SorResources.Culture);
        }
    }
}
