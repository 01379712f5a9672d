// Stand-in for the simulation case library (BelneLia.AspenCxs).
using Microsoft.Practices.Unity;

namespace BelneLia.AspenCxs
{
    /// <summary>The AVCA add-on's entry point; the stand-in has no AVCA installed.</summary>
    public static partial class AVCAEntryPoint
    {
        public static bool IsAvcaAvailable
        {
            get { return false; }
        }

        public static void DoInitialization(IUnityContainer container)
        {
        }
    }
}
