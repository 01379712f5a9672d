// Stand-in for the equipment analysis (PSV) user interface library (BelneLia.EquipmentAnalysis.UserInterface).
using Microsoft.Practices.Composite.Modularity;

namespace BelneLia.EquipmentAnalysis.UserInterface
{
    /// <summary>A stand-in module: the program's module catalog names it; it has nothing to start.</summary>
    public partial class PSVPlusModule : IModule
    {
        public void Initialize()
        {
        }
    }

    /// <summary>The relief-sizing tool's application object, resolved from the container.</summary>
    public partial class PSVApplication
    {
    }
}

namespace BelneLia.EquipmentAnalysis.UserInterface.PSVBrowser.New
{
    /// <summary>The navigator view of the pressure relief browser.</summary>
    public partial class PSVTreeNavigatorView { }
}
