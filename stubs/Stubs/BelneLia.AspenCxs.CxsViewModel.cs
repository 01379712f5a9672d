// Stand-in for the maker's form view-model library (BelneLia.AspenCxs.CxsViewModel): the cases,
// parameters and variables that the forms show. Only the members the program calls.
using System.Collections.ObjectModel;

namespace BelneLia.AspenCxs.CxsViewModel
{
    /// <summary>One named parameter of a form.</summary>
    public partial class CxvParameter
    {
    }

    public partial class CxvParameterCollection : Collection<CxvParameter>
    {
    }
}
