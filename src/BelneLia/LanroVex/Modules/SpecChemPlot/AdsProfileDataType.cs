using BelneLia.LanroVexCLR.MMTypeSystem;
using BelneLia.LanroVex.Plotting;
using BelneLia.LanroVex.Plotting.Data;

namespace BelneLia.LanroVex.Modules.SpecChemPlot
{
    internal enum AdsProfileDataType
    {
        /// <summary>
        /// Implicit ordinals, so ProfileList is the default value rather than None.
        /// </summary>
        ProfileList = 0,
        ArrayProfile,
        None
    }
}
