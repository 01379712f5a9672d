namespace BelneLia.LanroVex.Happ
{
    /// <summary>
    /// Attribute numbers of a node of the engine's data tree, as read through
    /// IHNode.get_AttributeValue.
    /// </summary>
    public enum IEAttrType
    {
        /// <summary>The node's short name.</summary>
        NATTRsname = 6,

        /// <summary>The node's prompt (its caption).</summary>
        NATTRprompt = 65
    }
}
