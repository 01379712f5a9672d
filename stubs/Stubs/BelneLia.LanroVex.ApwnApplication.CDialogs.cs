// Stand-in for the maker's native plot format dialog wrapper (BelneLia.LanroVex.ApwnApplication.CDialogs).
namespace BelneLia.LanroVex.ApwnApplication.CDialogs
{
    public partial class CDialogFormatPlot
    {
        /// <summary>The axis scales as the plot control numbers them.</summary>
        public enum XYaxisAutoScale
        {
            Linear = 0,
            Log = 1
        }
    }
}
