// Stand-in for the maker's economics overlay library (BelneLia.EconomicsAnalysis.Overlays): the
// conditional formatting that colours the costliest flowsheet blocks and its flyover text. No
// flowsheet renderer here: the formatting keeps its source and state and draws nothing.
using BelneLia.ActivationDashboard.Infrastructure.Contracts;
using BelneLia.Engineering.FlowsheetOverlay;
using Microsoft.Practices.Unity;

namespace BelneLia.EconomicsAnalysis.Overlays
{
    /// <summary>Colours flowsheet blocks by the cost items an economics overlay gives.</summary>
    public partial class ConditionalFormatting
    {
        public IEconomicsOverlay Source { get; private set; }

        public bool IsDisplayed { get; private set; }

        public void Load(IUnityContainer container, IEconomicsOverlay source)
        {
            Source = source;
        }

        public void DisplayFormatting(IFlyover flyoverProvider, bool display)
        {
            IsDisplayed = display;
        }

        public void Unload()
        {
            Source = null;
        }
    }

    /// <summary>The flyover text of the economics overlay.</summary>
    public partial class EEFlyoverProvider : IFlyover
    {
        public EEFlyoverProvider(IUnityContainer container)
        {
        }
    }
}
