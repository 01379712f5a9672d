// Stand-in for BelneLia.ColumnAnalysis.UserInterfaces.Screens, the column analysis screens.
namespace BelneLia.ColumnAnalysis.UserInterfaces.Screens
{
    using BelneLia.Visualisation.CommonShell;

    /// <summary>The hydraulic plots of one column option.</summary>
    public partial class HydraulicPlotsScreen : ScreenContentControl
    {
    }

    public partial class HydraulicPlotsScreenSubject : ScreenSubject
    {
        /// <summary>Data path of the column option whose plots the screen shows.</summary>
        public string ColumnOptionKey { get; set; }

        /// <summary>Data path of the column block.</summary>
        public string ColumnKey { get; set; }
    }
}
