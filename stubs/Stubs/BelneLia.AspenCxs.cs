// Stand-in for the maker's case data access library (BelneLia.AspenCxs): the shared data
// provider, batch requests and value conversions the program uses.
using System;
using System.Collections.Generic;
using System.Globalization;
// Stand-in for the maker's model-access library (BelneLia.AspenCxs): the case object through which
// the program reads and writes the simulation model. No model is loaded here, so reads give
// nothing and writes are dropped.
// Stand-in for the maker's case data access library (BelneLia.AspenCxs): the case, the shared
// data provider, batch requests and value conversions the program uses. No simulation engine is
// behind it: reads give no value and writes are not kept.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BelneLia.AspenCxs.CxsViewModel;
using Microsoft.Practices.Unity;

namespace BelneLia.AspenCxs
{
    /// <summary>One read or write of a case variable.</summary>
    public partial class CxsBatchRequest
    {
        public CxsBatchRequest(string path, string type, string units)
            : this(path, type, units, null)
        {
        }

        public CxsBatchRequest(string path, string type, string units, object value)
        {
            Path = path;
            Type = type;
            Units = units;
            Value = value;
        }

        public string Path { get; private set; }

        public string Type { get; private set; }

        public string Units { get; private set; }

        public object Value { get; private set; }
    }

    /// <summary>A list of requests sent to the case in one batch.</summary>
    public partial class CxsBatchRequestData
    {
        private readonly List<CxsBatchRequest> _requests = new List<CxsBatchRequest>();

        public CxsBatchRequestData()
        {
        }

        public CxsBatchRequestData(IEnumerable<CxsBatchRequest> requests)
        {
            _requests.AddRange(requests);
        }

        public IList<CxsBatchRequest> Requests
        {
            get { return _requests; }
        }

        public void AddRequest(CxsBatchRequest request)
        {
            _requests.Add(request);
        }

        public void AddRequest(string path, string type, string units = null, object value = null)
        {
            _requests.Add(new CxsBatchRequest(path, type, units, value));
        }
    }

    /// <summary>Gives the data provider of the active case.</summary>
    public static partial class CxsCaseHelper
    {
        private static CxsDataProvider _myDataProvider = new CxsDataProvider();

        public static CxsDataProvider MyDataProvider
        {
            get { return _myDataProvider; }
            set { _myDataProvider = value; }
        }
    }

    /// <summary>Converts values read from the case into plain types; null where there is no value.</summary>
    public static partial class CxsConverter
    {
        public static string ValueToString(object value)
        {
            return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public static int? ValueToInt32(object value)
        {
            if (value == null)
                return null;
            if (value is string s)
                return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : (int?)null;
            try
            {
                return Convert.ToInt32(value, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}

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
    }
}
