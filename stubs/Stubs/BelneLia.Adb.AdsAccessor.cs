// Stand-in for the maker's result-data accessor (BelneLia.Adb.AdsAccessor): looks up nodes of the
// simulation's result tree by path. No results are loaded here, so every look-up finds nothing.
namespace BelneLia.Adb.AdsAccessor
{
    public partial class AccessorElement
    {
        public bool success;

        public bool? GetBooleanAtPath(string path)
        {
            return null;
        }
    }

    public static partial class AccessorElementExtensions
    {
        public static AccessorElement ElementAt(this string path)
        {
            return new AccessorElement();
        }

        public static string GetStringAtPath(this AccessorElement element, string path)
        {
            return null;
        }

        /// <summary>Drops what was read of the previous document; nothing is kept here.</summary>
        public static void Reset()
        {
        }
    }
}

namespace BelneLia.Adb.AdsAccessor
{
    /// <summary>Walks the result tree: a node by path or by index below another, and a node's child count.</summary>
    public partial interface IAccessor
    {
        AccessorElement ObjectAtPath(AccessorElement parent, string path);

        AccessorElement ObjectAt(AccessorElement parent, int index);

        int NumberOfChildren(AccessorElement element);
    }

    /// <summary>The accessor of a document's result tree; with no results loaded it finds no node.</summary>
    public partial class Accessor : IAccessor
    {
        public Accessor(object adbTop)
        {
        }

        public AccessorElement ObjectAtPath(AccessorElement parent, string path)
        {
            return null;
        }

        public AccessorElement ObjectAt(AccessorElement parent, int index)
        {
            return null;
        }

        public int NumberOfChildren(AccessorElement element)
        {
            return 0;
        }
    }
}
