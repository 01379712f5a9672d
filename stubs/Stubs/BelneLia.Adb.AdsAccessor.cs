// Stand-in for the maker's result-data accessor (BelneLia.Adb.AdsAccessor): looks up nodes of the
// simulation's result tree by path. No results are loaded here, so every look-up finds nothing.
namespace BelneLia.Adb.AdsAccessor
{
    public partial class AccessorElement
    {
        public bool success;

        public string cxsPath;

        /// <summary>The node's attribute text (its id or record number).</summary>
        public string attribute;

        /// <summary>The node's value.</summary>
        public object value;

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
    /// <summary>Walks the result tree: a node by path or by index below another, and a node's child count.</summary>
    public partial interface IAccessor
    {
        AccessorElement ObjectAtPath(AccessorElement parent, string path);

        AccessorElement ObjectAt(AccessorElement parent, int index);

        /// <summary>The node the path steps ("#index" or a name) lead to below the parent.</summary>
        AccessorElement ObjectAt(AccessorElement parent, object[] path);

        int NumberOfChildren(AccessorElement element);

        void Attach(object adbTop);
    }

    /// <summary>The accessor of a document's result tree; with no results loaded it finds no node.</summary>
    public partial class Accessor : IAccessor
    {
        public Accessor(object adbTop)
        {
        }

        public Accessor()
        {
        }

        /// <summary>Reads the result tree of another data base; with no results loaded it still finds no node.</summary>
        public void Attach(object adbTop)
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

        public AccessorElement ObjectAt(AccessorElement parent, object[] path)
        {
            return null;
        }

        public int NumberOfChildren(AccessorElement element)
        {
            return 0;
        }
    }
}
