/*
 * Declares a profile data point type that inherits everything from SpecChemPlotVariableBase
 * unchanged.
 */
using BelneLia.LanroVex.MMControls;
using FimmtopForManaged;

namespace BelneLia.LanroVex.Modules.SpecChemPlot
{
	public class SpecChemProfilePlotDataPoint : SpecChemPlotVariableBase
	{
	}
}
