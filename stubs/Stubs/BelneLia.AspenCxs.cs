// Stand-in for the maker's case data access (BelneLia.AspenCxs): the open case and its values.
namespace BelneLia.AspenCxs
{
    /// <summary>The data of an open case, read and written by path.</summary>
    public partial class CxsCase
    {
        /// <summary>The value of the attribute at the path; null without an engine.</summary>
        public object BatchGet(string path, string attribute) { return null; }
    }
}
