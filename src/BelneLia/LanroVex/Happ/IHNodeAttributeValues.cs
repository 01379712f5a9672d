namespace BelneLia.LanroVex.Happ
{
    /// <summary>The attributes of a node of the engine's data tree, by attribute number or id.</summary>
    public interface IHNodeAttributeValues
    {
        dynamic this[object attribute] { get; set; }
    }
}
