// Stand-in for Infragistics' shared control types (Infragistics.Windows.Controls).
namespace Infragistics.Windows.Controls
{
    public enum PopupResizeMode
    {
        None,
        VerticalOnly,
        Both
    }
}
