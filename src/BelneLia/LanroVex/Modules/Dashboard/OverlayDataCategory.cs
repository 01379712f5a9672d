namespace BelneLia.LanroVex.Modules.Dashboard
{
    /// <summary>
    /// Same names and values as OverlayDataCategory in the ActivationDashboard namespace.
    /// </summary>
    public enum OverlayDataCategory
    {
        _opcost = 0,
        _capcost,
        _installcost,
        _weight,
        _none
    }
}
