namespace BelneLia.LanroVex.Modules.TormedorSimulation
{
    /// <summary>
    /// Explicit values make Plot the default, since default(ViewMode) is 0.
    /// </summary>
    public enum ViewMode
    {
        Plot = 0,

        Table = 1
    }
}
