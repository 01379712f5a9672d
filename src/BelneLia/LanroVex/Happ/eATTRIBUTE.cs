namespace BelneLia.LanroVex.Happ
{
    /// <summary>
    /// Attribute numbers of the general attributes of a node of the engine's data tree.
    /// </summary>
    public enum eATTRIBUTE : short
    {
        /// <summary>The node's path in the data tree.</summary>
        ATTRIBUTE_PATH
    }
}
