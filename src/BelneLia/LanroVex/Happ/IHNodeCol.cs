using System.Collections;

namespace BelneLia.LanroVex.Happ
{
    /// <summary>
    /// The elements of a node of the engine's data tree, one a row of a list attribute; rows are
    /// added, removed and reordered along a dimension of the list.
    /// </summary>
    public interface IHNodeCol : IEnumerable
    {
        int Count { get; }

        /// <summary>The element at the location, an index or a row name.</summary>
        IHNode this[object location] { get; }

        void InsertRow(int dimension, int location);

        void RemoveRow(int dimension, int location);

        void Reorder(int dimension);
    }
}
