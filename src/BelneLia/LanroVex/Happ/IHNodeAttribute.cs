namespace BelneLia.LanroVex.Happ
{
    /// <summary>The named attributes of a node of the engine's data tree.</summary>
    public enum IHNodeAttribute
    {
        /// <summary>The units the node's value is in.</summary>
        Units,
        /// <summary>The kind of quantity the units measure.</summary>
        UnitsType
    }
}
