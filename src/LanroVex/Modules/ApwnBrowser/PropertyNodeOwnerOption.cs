namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// Optional switch applied when adding a metadata-driven property tree node.
    /// </summary>
    public enum PropertyNodeOwnerOption
    {
        /// <summary>
        /// Both means the node is added in every property mode.
        /// </summary>
        Both,
        AspenPropertiesOnly,
        LanroVexPropertyModeOnly
    }
}
