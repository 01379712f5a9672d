// Stand-in for the parts of the equipment analysis (PSV) user interface library
// (BelneLia.EquipmentAnalysis.UserInterface) that use the shell: its module, which registers the
// safety navigator view, and the subjects of its screens.
using BelneLia.Visualisation.CommonShell;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Unity;
using PSVSizingEngine;

namespace BelneLia.EquipmentAnalysis.UserInterface
{
    /// <summary>
    /// A stand-in module: the program's module catalog names it; it registers the one safety
    /// application the program resolves and the safety navigator view ("PSVPlus").
    /// </summary>
    public partial class PSVPlusModule : IModule
    {
        private readonly IUnityContainer _container;

        public PSVPlusModule(IUnityContainer container)
        {
            _container = container;
        }

        public void Initialize()
        {
            _container.RegisterType<PSVApplication>(new ContainerControlledLifetimeManager());
            _container.Resolve<ICommonShellViewRegistry>().RegisterViewWithRegion(CommonShellRegions.NavigatorRegion, typeof(PSVBrowser.New.PSVTreeNavigatorView));
        }
    }

    /// <summary>The ids of the relief library's views.</summary>
    public static partial class PSVctrlIDs
    {
        public const string View_RV_Psvs_Summary = "View_RV_Psvs_Summary";
    }

    /// <summary>The subject of the summary screen of one relief valve.</summary>
    public partial class PSVSummaryScreenSubject : ScreenSubject
    {
        public string Id { get; set; }

        public string TabLabel { get; set; }

        public PsvModelKey ModelKey { get; set; }

        public string PSVName { get; set; }

        public string NodeKey { get; set; }

        /// <summary>The same view of the same valve node is the same screen.</summary>
        public override bool SatisfiesScreenRequirements(ScreenSubject screenSubject)
        {
            var other = screenSubject as PSVSummaryScreenSubject;
            return other != null && other.Id == Id && other.NodeKey == NodeKey;
        }
    }
}
