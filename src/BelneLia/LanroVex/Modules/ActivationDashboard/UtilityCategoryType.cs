/*
 * Enums for dashboard overlay and request categories, with _none last at 4.
 */
namespace BelneLia.LanroVex.Modules.ActivationDashboard
{
    public enum OverlayDataCategory
    {
        _opcost = 0,
        _capcost,
        _installcost,
        _weight,
        _none
    }

    public enum RequestDataCategory
    {
        _costdata = 0,
        _utilitydata
    }
}
