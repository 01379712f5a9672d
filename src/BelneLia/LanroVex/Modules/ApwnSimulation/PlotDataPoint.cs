/*
 * A mutable X/Y pair that DynamicPlotCtrl stores per variable for its table view; rows and cells
 * are matched on X.
 */
namespace BelneLia.LanroVex.Modules.ApwnSimulation
{
    internal class PlotDataPoint
    {
        public PlotDataPoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }

        public double Y { get; set; }
    }
}
