/*
 * Contract for a plot curve: callers set visibility, name and the unit-ignoring axis-group flag,
 * while resolved names, axis group, format, Y-axis attributes and physical type are read-only.
 */
using BelneLia.LanroVex.MMControls.Plotting;

namespace BelneLia.LanroVex.Modules.SpecChemPlot
{
    public interface ISpecChemPlotCurve
    {
        bool IsVisible { get; set; }

        bool IgnoreUnitsForAxisGroup { get; set; }

        string Name { get; set; }

        string ResolvedDisplayName { get; }

        string ResolvedNameWithoutUnit { get; }

        string ResolvedAxisGroup { get; }
        
        string ResolvedAxisGroupWithoutUnit { get; }

        SpecPlotCurveFormat CurveFormat { get; }

        SpecChemPlotYAxisAttributes YAxisAttribute { get; }

        int PhysicalType { get; }
    }
}
