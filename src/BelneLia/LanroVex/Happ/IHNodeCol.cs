namespace BelneLia.LanroVex.Happ
{
    /// <summary>
    /// The elements of a node of the engine's data tree; an element is found by up to five
    /// location indexes (Type.Missing where unused).
    /// </summary>
    public interface IHNodeCol
    {
        int Count { get; }

        dynamic this[object location1, object location2, object location3, object location4, object location5] { get; }

        /// <summary>Moves the elements into the engine's order, from the given position on.</summary>
        void Reorder(int start);
    }
}
