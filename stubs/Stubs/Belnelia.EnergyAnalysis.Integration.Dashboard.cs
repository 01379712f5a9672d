// Stand-in for the energy analysis integration's design generation (Belnelia.EnergyAnalysis.Integration.Dashboard).
// No analysis engine here: no designs are generated.
using BelneLia.ActivationDashboard.Infrastructure.Contracts;
using Microsoft.Practices.Unity;

namespace Belnelia.EnergyAnalysis.Integration.Dashboard
{
    /// <summary>Generates exchanger network design changes in steps; the step and the cancel request are shared.</summary>
    public partial class GenerateHelper
    {
        public static int nGenerateStep;

        public static bool bCanceled;

        public GenerateHelper(IEnergyAnalysisAgent agent, StartEnergyAnalysis analysis, IUnityContainer container, IHostApplicationInfoMessenger appInfo)
        {
        }

        public void DoGenerate(int numberAddHXDesigns, int numberRelocateHXDesigns)
        {
        }
    }
}
