namespace BelneLia.LanroVex.Happ
{
    /// <summary>
    /// The attributes of a node of the engine's data tree by number; location picks an element
    /// where the attribute has several.
    /// </summary>
    public interface IHNodeAttributeValues
    {
        dynamic this[object attrNumber, object location = null] { get; set; }
    }
}
