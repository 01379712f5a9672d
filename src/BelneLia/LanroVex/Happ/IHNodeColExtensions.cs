namespace BelneLia.LanroVex.Happ
{
    /// <summary>
    /// Reads of a node's elements by location, as the engine's element collection offers them.
    /// </summary>
    public static class IHNodeColExtensions
    {
        /// <summary>
        /// The id (name) of the element at the index; the further locations are Type.Missing for a
        /// list of one dimension. Null when there is no element there.
        /// </summary>
        public static string GetItem(this IHNodeCol elements, object index, object location1, object location2, object location3, object location4, object location5)
        {
            IHNode element = elements[index];
            return element == null ? null : element.Name;
        }
    }
}
