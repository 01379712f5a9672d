// Stand-in for the maker's model-access library as the program names it in BelneLia.CydaRa:
// turns values read from the model into plain types.
using System;
using System.Globalization;

namespace BelneLia.CydaRa
{
    public static partial class CxsConverter
    {
        public static int? ValueToInt32(object value)
        {
            if (value is int)
            {
                return (int)value;
            }
            int result;
            return value != null && int.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Integer, CultureInfo.InvariantCulture, out result)
                ? result
                : (int?)null;
        }

        public static string ValueToString(object value)
        {
            return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
