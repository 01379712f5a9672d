namespace BelneLia.LanroVex.Happ
{
    /// <summary>
    /// The attributes of a node of the engine's data tree by attribute number (a number or one of
    /// the attribute enums); a value is whatever the engine holds, null where the node has none.
    /// </summary>
    public interface IHNodeAttributeValues
    {
        dynamic this[object attrNumber] { get; set; }
    }
}
