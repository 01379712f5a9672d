// Stand-in for the simulation engine's WPF library (BelneLia.LanroVex.WpfSimdll).
using Microsoft.Practices.Composite.Modularity;

namespace BelneLia.LanroVex.WpfSimdll
{
    /// <summary>A stand-in module: the program's module catalog names it; it has nothing to start.</summary>
    public partial class SimdllModule : IModule
    {
        public void Initialize()
        {
        }
    }
}
