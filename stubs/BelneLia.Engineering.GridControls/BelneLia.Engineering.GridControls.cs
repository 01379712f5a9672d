// Stand-in for the maker's BelneLia.Engineering.GridControls library: the grid control.
using System.Windows.Controls;

namespace BelneLia.Engineering.GridControls
{
    public partial class GridControl : Control
    {
        public object DataSource { get; set; }
    }
}

namespace BelneLia.Engineering.GridControls
{
    public partial class GridControl : Control
    {
    }
}
