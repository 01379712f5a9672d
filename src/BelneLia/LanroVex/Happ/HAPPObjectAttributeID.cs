namespace BelneLia.LanroVex.Happ
{
    /// <summary>
    /// Attribute numbers of a block's node of the engine's data tree, as read through
    /// IHNode.get_AttributeValue.
    /// </summary>
    public enum HAPPObjectAttributeID
    {
        /// <summary>The block's input method.</summary>
        eaAO_INPUT_METHOD,
        /// <summary>The block's alias.</summary>
        eaALIAS
    }
}
