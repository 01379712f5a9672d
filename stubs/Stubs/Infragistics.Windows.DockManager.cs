// Stand-in for the Infragistics dock manager (Infragistics.Windows.DockManager): where a pane is.
using System.Windows;

namespace Infragistics.Windows.DockManager
{
    /// <summary>Where a pane of the dock manager is.</summary>
    public enum PaneLocation
    {
        Unknown,
        DockedLeft,
        DockedTop,
        DockedRight,
        DockedBottom,
        Document,
        Floating,
        FloatingOnly,
        Unpinned
    }

    public partial class XamDockManager
    {
        public static readonly DependencyProperty PaneLocationProperty =
            DependencyProperty.RegisterAttached("PaneLocation", typeof(PaneLocation), typeof(XamDockManager), new PropertyMetadata(PaneLocation.Unknown));

        public static PaneLocation GetPaneLocation(DependencyObject element)
        {
            return (PaneLocation)element.GetValue(PaneLocationProperty);
        }
    }
}
