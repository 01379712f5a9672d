using Infragistics.Windows.Ribbon;
using BelneLia.LanroVex.Localization;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    /// <summary>
    /// The plotting ribbon of a form screen. Its one tab holds the group that the host fills with
    /// the plot wizard gallery, and the group with the gallery that adds the form's chosen
    /// variables as a curve to an open plot. The host embeds the tab's groups in the shell's
    /// ribbon.
    /// </summary>
    public class ApwnFormPlottingRibbon : XamRibbon
    {
        public ApwnFormPlottingRibbon()
        {
            AddCurveGalleryTool = new GalleryTool
            {
                Id = "AddCurveGallery",
                Caption = ApwnResources.AddCurve,
                ItemBehavior = GalleryToolItemBehavior.Button
            };

            var addCurveGroup = new RibbonGroup { Id = "AddCurveRibbonGroup", Caption = ApwnResources.AddCurve };
            addCurveGroup.Items.Add(AddCurveGalleryTool);

            var tab = new RibbonTabItem { Header = ApwnResources.Plot };
            tab.RibbonGroups.Add(new RibbonGroup { Id = "PlotRibbonGroup", Caption = ApwnResources.Plot });
            tab.RibbonGroups.Add(addCurveGroup);
            Tabs.Add(tab);
        }

        /// <summary>The gallery of the open plots a curve can be added to.</summary>
        public GalleryTool AddCurveGalleryTool { get; private set; }
    }
}
