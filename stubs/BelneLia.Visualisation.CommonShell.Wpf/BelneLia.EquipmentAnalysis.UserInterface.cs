// Stand-in for the screens of the equipment analysis (PSV) user interface library
// (BelneLia.EquipmentAnalysis.UserInterface) that are subjects of the shell's screens.
using BelneLia.Visualisation.CommonShell;
using PSVSizingEngine;

namespace BelneLia.EquipmentAnalysis.UserInterface
{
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
