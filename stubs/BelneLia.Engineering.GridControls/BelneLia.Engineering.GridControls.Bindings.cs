// Stand-in for the data bindings of the maker's grid controls (BelneLia.Engineering.GridControls.Bindings).
namespace BelneLia.Engineering.GridControls.Bindings
{
    /// <summary>A grid's data source over a list of items.</summary>
    public partial class BindingDataTable : DataTable
    {
        public object ItemsSource { get; set; }
    }
}
