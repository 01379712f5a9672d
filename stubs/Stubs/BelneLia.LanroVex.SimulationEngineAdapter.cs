// Stand-in for the simulation engine adapter (BelneLia.LanroVex.SimulationEngineAdapter): where the
// application registers for the engine's simulation events.
using Microsoft.Practices.Unity;

namespace BelneLia.LanroVex.SimulationEngineAdapter
{
    /// <summary>Passes the engine's simulation events to the registered application; no engine here,
    /// so none arrive. Keeps what was registered.</summary>
    public static partial class SimulationEventNotification
    {
        public static object Application { get; private set; }

        public static IUnityContainer Container { get; private set; }

        public static void RegisterApplication(object application, IUnityContainer container)
        {
            Application = application;
            Container = container;
        }
    }
}
