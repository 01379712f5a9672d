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

    public partial class TabItemEx { }
}

namespace Infragistics.Windows
{
    using System.Windows;
    using System.Windows.Media;

    /// <summary>Infragistics' visual tree helpers.</summary>
    public static partial class Utilities
    {
        /// <summary>The first element below the given one (depth first) whose Name is the name; null if none.</summary>
        public static DependencyObject GetDescendantFromName(DependencyObject parent, string name)
        {
            if (parent == null)
                return null;
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                FrameworkElement element = child as FrameworkElement;
                if (element != null && element.Name == name)
                    return child;
                DependencyObject found = GetDescendantFromName(child, name);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
