namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    /// <summary>
    /// The format tab states of the plot format ribbons, numbered as the time plot ribbon shows
    /// them for the plot's selected object: nothing selected, title, axis label, scales, legend,
    /// variable line and annotation text.
    /// </summary>
    public enum FormatTabs
    {
        Unselected = 0,
        Title = 1,
        XYAxisLabel = 2,
        Sclaes = 3,
        Legend = 4,
        VariableStyles = 5,
        AnnoText = 6
    }
}
