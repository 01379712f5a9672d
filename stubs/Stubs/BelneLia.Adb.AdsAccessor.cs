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
    }
}
