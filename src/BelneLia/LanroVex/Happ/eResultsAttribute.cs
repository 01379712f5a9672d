namespace BelneLia.LanroVex.Happ
{
    /// <summary>
    /// Attribute numbers of the results attributes of a node of the engine's data tree, as read
    /// through IHNode.get_AttributeValue.
    /// </summary>
    public enum eResultsAttribute : short
    {
        /// <summary>The node's input and results status.</summary>
        InvStatus
    }
}
