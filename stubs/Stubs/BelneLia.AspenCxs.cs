// Stand-in for the maker's model-access library (BelneLia.AspenCxs): the case object through which
// the program reads and writes the simulation model. No model is loaded here, so reads give
// nothing and writes are dropped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Practices.Unity;

namespace BelneLia.AspenCxs
{
    public partial class CxsCase
    {
        public virtual object BatchGet(string path, string attribute)
        {
            return null;
        }

        public virtual void BatchSet(string path, string attribute, object value)
        {
        }

        public virtual object InvokeAction(string path, string action, params object[] args)
        {
            return null;
        }
    }

    /// <summary>Turns values read from the model into plain types.</summary>
    public static partial class CxsConverter
    {
        public static string ValueToString(object value)
        {
            return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public static int? ValueToInt32(object value)
        {
            if (value is int)
            {
                return (int)value;
            }
            int result;
            return int.TryParse(ValueToString(value), NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : (int?)null;
        }

        public static IList<string> ValueToStringCollection(object value)
        {
            var values = value as System.Collections.IEnumerable;
            if (values == null || value is string)
            {
                return value == null ? new List<string>() : new List<string> { ValueToString(value) };
            }
            return values.Cast<object>().Select(ValueToString).ToList();
        }
    }

    /// <summary>The AVCA add-on's entry point; the stand-in has no AVCA installed.</summary>
    public static partial class AVCAEntryPoint
    {
        public static bool IsAvcaAvailable
        {
            get { return false; }
        }

        public static void DoInitialization(IUnityContainer container)
        {
        }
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
