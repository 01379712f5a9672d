// Stand-in for the maker's BelneLia.WpfControls.Engineering library: engineering value edits, spin boxes and list pickers.
using System.Windows.Controls;

namespace BelneLia.WpfControls.Engineering
{
    public partial class AesListPicker : Control
    {
    }

    public partial class AesXamValueEdit : Control
    {
        public object Value { get; set; }
    }

    public partial class AesSpinBox : Control
    {
    }
}

namespace BelneLia.WpfControls.Engineering
{
    public partial class AesXamComboEdit : System.Windows.Controls.ComboBox
    {
    }
}
