// Stand-in for the view data of the maker's form view-model library
// (BelneLia.CydaRa.CxsViewModel.ViewData).
using System.Collections.ObjectModel;

namespace BelneLia.CydaRa.CxsViewModel.ViewData
{
    /// <summary>The rows of a vector property; each row exposes its properties by name.</summary>
    public partial class CxvVectorPropertyData : Collection<object>
    {
    }
}
