namespace BelneLia.LanroVex.Happ
{
    /// <summary>
    /// Attribute numbers of the rendering attributes of a node of the engine's data tree.
    /// </summary>
    public enum AtRender : short
    {
        /// <summary>Whether the node has a rich type.</summary>
        atrErichtype,

        /// <summary>Whether the node is enabled.</summary>
        atrEnabled
    }
}
