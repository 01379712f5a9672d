namespace BelneLia.LanroVex.Modules.SpecChemPlot
{
    /// <summary>
    /// Internal enum of profile data kinds, with None last at 2.
    /// </summary>
    internal enum AdsProfileDataType
    {
        ProfileList = 0,
        ArrayProfile,
        None
    }
}
