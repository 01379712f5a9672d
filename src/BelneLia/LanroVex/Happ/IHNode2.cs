namespace BelneLia.LanroVex.Happ
{
    /// <summary>
    /// A node of the engine's data tree that also hands out its attributes by number; null where
    /// the node has no such attribute.
    /// </summary>
    public interface IHNode2 : IHNode
    {
        int? this[short attrNumber] { get; }
    }
}
