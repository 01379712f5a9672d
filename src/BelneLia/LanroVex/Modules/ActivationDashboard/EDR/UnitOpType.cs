namespace BelneLia.LanroVex.Modules.ActivationDashboard.EDR
{
    /// <summary>
    /// Has no access modifier, so it is internal; its values are 0 to 2.
    /// </summary>
    enum UnitOpType : int
    {
        Heatx = 0,
        Hierarchy,
        Simple
    }
}
