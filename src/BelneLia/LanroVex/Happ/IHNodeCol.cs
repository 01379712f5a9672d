namespace BelneLia.LanroVex.Happ
{
    /// <summary>
    /// The elements of a node of the engine's data tree; an element is found by up to five
    /// location indexes (Type.Missing where unused).
    /// </summary>
    public interface IHNodeCol
    {
        int Count { get; }

        dynamic this[object location1, object location2 = null, object location3 = null, object location4 = null, object location5 = null] { get; }

        /// <summary>Moves the elements into the engine's order, from the given position on.</summary>
        void Reorder(int start);
    }
}
