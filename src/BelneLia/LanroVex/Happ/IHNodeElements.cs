namespace BelneLia.LanroVex.Happ
{
    /// <summary>
    /// The elements of a node of the engine's data tree, one a row of a list attribute.
    /// </summary>
    public interface IHNodeElements : System.Collections.Generic.IList<IHNode>
    {
        /// <summary>Has the engine reorder the elements, starting at the given position.</summary>
        void Reorder(int position);
    }
}
