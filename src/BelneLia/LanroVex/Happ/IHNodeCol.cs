namespace BelneLia.LanroVex.Happ
{
    /// <summary>
    /// The elements of a node of the engine's data tree, one a row of a list attribute; rows are
    /// added, removed and reordered along a dimension of the list.
    /// </summary>
    public interface IHNodeCol : System.Collections.Generic.IEnumerable<IHNode>
    {
        int Count { get; }

        /// <summary>The element at the location, an index or a row name.</summary>
        IHNode this[object location] { get; }

        void InsertRow(int dimension, int location);

        void RemoveRow(int dimension, int location);

        void Reorder(int dimension);

        /// <summary>The element at up to five location indexes (Type.Missing where unused).</summary>
        dynamic this[object location1, object location2, object location3, object location4, object location5] { get; }
    }
}
