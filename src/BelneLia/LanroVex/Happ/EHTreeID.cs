namespace BelneLia.LanroVex.Happ
{
    /// <summary>
    /// Attribute numbers of a node of the engine's data tree that the forms and plot wizards read
    /// through IHNode.AttributeValue.
    /// </summary>
    public enum EHTreeID
    {
        /// <summary>The node's internal item name.</summary>
        ITEMINTERNALNAME,
        /// <summary>The node's full path.</summary>
        PATHFULL,
        /// <summary>The regression type of a regression plot, the number the host reads it by.</summary>
        PLOT_REGRESSIONPLOTTYPE = 6
    }
}
