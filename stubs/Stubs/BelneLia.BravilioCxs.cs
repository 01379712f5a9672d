// Stand-in for BelneLia.BravilioCxs, the maker's case data access as the batch process checks use
// it: the open case and value conversion. Without an engine a case holds no data.
namespace BelneLia.BravilioCxs
{
    using System;
    using System.Globalization;

    public partial class CxsCase
    {
        public virtual object BatchGet(string path, string attribute, string units)
        {
            return null;
        }
    }

    public static partial class CxsConverter
    {
        public static string ValueToString(object value)
        {
            return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}

namespace BelneLia.BravilioCxs
{
    /// <summary>A failure reported by the case.</summary>
    public partial class CxsException : System.Exception
    {
    }
}
