// Stand-in for the CommonShell extensions library (BelneLia.Engineering.CommonShellExtensions).
using Microsoft.Practices.Composite.Modularity;

namespace BelneLia.Engineering.CommonShellExtensions
{
    /// <summary>A stand-in module: the program's module catalog names it; it has nothing to start.</summary>
    public partial class Module : IModule
    {
        public void Initialize()
        {
        }
    }
}
