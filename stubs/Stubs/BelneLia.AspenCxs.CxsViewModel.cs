// Stand-in for the simulation case view-model library (BelneLia.AspenCxs.CxsViewModel).
using Microsoft.Practices.Composite.Modularity;

namespace BelneLia.AspenCxs.CxsViewModel
{
    /// <summary>A stand-in module: the program's module catalog names it; it has nothing to start.</summary>
    public partial class CxsViewModelModule : IModule
    {
        public void Initialize()
        {
        }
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
