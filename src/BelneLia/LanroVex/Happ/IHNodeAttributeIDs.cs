namespace BelneLia.LanroVex.Happ
{
    /// <summary>Ids of the attributes of a node of the engine's data tree.</summary>
    public enum IHNodeAttributeIDs : short
    {
        /// <summary>The type name of the node's model ("HIERARCHY" for a hierarchy block).</summary>
        TypeName_Get
    }
}
