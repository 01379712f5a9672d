// Stand-in for the maker's BelneLia.LanroVex.MMControls library: the form controls (value edits, pickers, scroll areas).
using System.Windows.Controls;

namespace BelneLia.LanroVex.MMControls
{
    public partial class NumericSpinBox : Control
    {
    }

    public partial class MMValueEdit : Control
    {
    }

    public partial class MMScrollArea : Control
    {
    }

    public partial class LineWeightPicker : Control
    {
    }

    public partial class LineStylePicker : Control
    {
    }

    public partial class ColorPicker : Control
    {
    }
}
