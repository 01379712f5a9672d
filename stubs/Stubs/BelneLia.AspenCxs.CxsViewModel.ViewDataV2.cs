// Stand-in for the view data library of the case view models (BelneLia.AspenCxs.CxsViewModel.ViewDataV2):
// the program's configuration as the view data reads it.
namespace BelneLia.AspenCxs.CxsViewModel.ViewDataV2
{
    /// <summary>The program's configuration switches.</summary>
    public partial interface IAppConfig
    {
        /// <summary>Whether the configuration key is switched on.</summary>
        bool IsRegistryOpen(string registryKey);
    }
}
