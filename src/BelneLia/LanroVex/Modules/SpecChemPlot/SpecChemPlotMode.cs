/*
 * Two display modes for the spec chem plot: strip chart or profile.
 */
namespace BelneLia.LanroVex.Modules.SpecChemPlot
{
    public enum SpecChemPlotMode
    {
        StripChart,
        ProfilePlot
    }
}
