// Stand-in for the maker's data-base contracts (BelneLia.Adb.Interfaces).
namespace BelneLia.Adb.Interfaces
{
    /// <summary>The root of a document's data base.</summary>
    public partial interface IAdbTop
    {
        /// <summary>The data base's top record.</summary>
        object TopRecord();

        /// <summary>Drops the records read into memory.</summary>
        void PurgeCache();
    }
}
