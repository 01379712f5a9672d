// Stand-in for the energy analysis integration library (Belnelia.EnergyAnalysis.Integration).
using Microsoft.Practices.Composite.Modularity;

namespace Belnelia.EnergyAnalysis.Integration
{
    /// <summary>The energy analysis module (the catalog's "EACModule"); a stand-in with nothing to start.</summary>
    public partial class StartEnergyAnalysis : IModule
    {
        public void Initialize()
        {
        }
    }
}

namespace Belnelia.EnergyAnalysis.Integration
{

    /// <summary>The energy analysis as the shell drives it.</summary>
    public partial interface IEnergyAnalysis { }

    public partial class StartEnergyAnalysis : IEnergyAnalysis { }
}
