// Stand-in for Infragistics' shared control types (Infragistics.Windows.Controls).
using System.Windows.Controls;

namespace Infragistics.Windows.Controls
{
    /// <summary>Infragistics' tab control.</summary>
    public partial class XamTabControl : TabControl
    {
    }

    public enum PopupResizeMode
    {
        None,
        VerticalOnly,
        Both
    }
}
