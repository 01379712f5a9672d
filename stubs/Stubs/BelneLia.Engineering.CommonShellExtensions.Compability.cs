// Stand-in for the CommonShell extensions' compatibility types
// (BelneLia.Engineering.CommonShellExtensions.Compability).
namespace BelneLia.Engineering.CommonShellExtensions.Compability
{
    public partial interface IScreenConverterCatalog
    {
    }

    public partial class ScreenConverterCatalog : IScreenConverterCatalog
    {
    }
}
