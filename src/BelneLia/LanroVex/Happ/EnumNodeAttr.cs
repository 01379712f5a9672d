namespace BelneLia.LanroVex.Happ
{
    /// <summary>
    /// Attribute numbers of a node of the engine's data tree read through IHNode.AttributeValue.
    /// </summary>
    public enum EnumNodeAttr
    {
        /// <summary>The node's flags.</summary>
        ATTR_FLAG
    }
}
