namespace BelneLia.LanroVex.Happ
{
    /// <summary>
    /// The elements of a node of the engine's data tree, found by position or by name.
    /// </summary>
    public interface IHNodeCol : System.Collections.Generic.IEnumerable<IHNode>
    {
        int Count { get; }

        IHNode this[object index] { get; }

        /// <summary>Puts the elements in the engine's order, starting from the given position.</summary>
        void Reorder(int start);
    }
}
