// Stand-in for the simulation engine's WPF modules (BelneLia.LanroVex.WpfSimdll.Modules).
using Microsoft.Practices.Composite.Modularity;

namespace BelneLia.LanroVex.WpfSimdll.Modules
{
    /// <summary>A stand-in module: the program's module catalog names it; it has nothing to start.</summary>
    public partial class WpfSimdllModule : IModule
    {
        public void Initialize()
        {
        }
    }
}
