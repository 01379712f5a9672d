// Stand-in for the view data of the simulation case view-model library
// (BelneLia.AspenCxs.CxsViewModel.ViewData): the kinds of data a form's properties hold.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BelneLia.AspenCxs.CxsViewModel.ViewData
{
    /// <summary>A value with units and basis; each keeps what is set.</summary>
    public partial class CxvVariableData
    {
        public object Value { get; set; }

        public string Units { get; set; }

        public IEnumerable<string> UnitsOptions { get; set; } = new List<string>();

        public string Basis { get; set; }

        public IEnumerable<string> BasisOptions { get; set; }

        public bool IsReadOnly { get; set; }

        public bool? IsEnabled { get; set; }
    }

    public partial class CxvBooleanPropertyData
    {
    }

    public partial class CxvMultiMapPropertyData
    {
    }

    public partial class CxvAdvCollectionPropertyData
    {
    }

    public partial class CxvDescriptionPropertyData
    {
    }

    public partial class CxvSpecPropertyDataItem
    {
    }

    public partial class CxvListVariableData
    {
    }

    public partial class CxvComponentSubstrmPropertyData
    {
    }

    /// <summary>The rows of a table property; each row is a view model.</summary>
    public partial class CxvVectorPropertyData : Collection<object>
    {
    }
}
