// Stand-in for the maker's model view-model library (BelneLia.CydaRa.CxsViewModel): the properties
// and option lists that the forms and grids show. Only the members the program calls.
// Stand-in for the maker's model view-model (BelneLia.CydaRa.CxsViewModel): the program's
// access to the open model's data. No model is loaded here, so reads give nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneLia.CydaRa.CxsViewModel
{
    /// <summary>A property of a form, known by its name.</summary>
    public partial class CxvPropertyBase
    {
        public string Name { get; set; }
    }

    /// <summary>The data of a property whose value is picked from a list of options.</summary>
    public partial class CxvMultiMapPropertyData
    {
        public CxvPropertyBase Property { get; set; }
    }

    /// <summary>A property whose value is picked from a list of options.</summary>
    public partial class CxvMultiMapProperty : CxvPropertyBase
    {
        private readonly List<CxvMultiMapOption> _options = new List<CxvMultiMapOption>();

        public IList<CxvMultiMapOption> Options
        {
            get { return _options; }
        }

        /// <summary>The option shown under the given name, or null.</summary>
        public CxvMultiMapOption FindOptionByDisplayName(string displayName)
        {
            return _options.FirstOrDefault(o => string.Equals(o.Display, displayName, StringComparison.Ordinal));
        }
    }

    /// <summary>One option: the name shown, its localized text and the values it stands for.</summary>
    public partial class CxvMultiMapOption
    {
        private readonly List<CxvMultiMapOptionValue> _values = new List<CxvMultiMapOptionValue>();

        public string Display { get; set; }

        public string DisplayLocalized { get; set; }

        public IList<CxvMultiMapOptionValue> Values
        {
            get { return _values; }
        }
    }

    public partial class CxvMultiMapOptionValue
    {
        public object Value { get; set; }
    }
}
