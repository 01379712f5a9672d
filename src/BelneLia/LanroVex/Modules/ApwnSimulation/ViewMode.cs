namespace BelneLia.LanroVex.Modules.ApwnSimulation
{
    /// <summary>What the dynamic plot control shows: the plot or the table of its points.</summary>
    public enum ViewMode
    {
        Plot,
        Table
    }
}
