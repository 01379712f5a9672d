// Stand-in for Infragistics.Windows, the Infragistics WPF helpers the program calls.
namespace Infragistics.Windows
{
    using System;
    using System.Windows;
    using System.Windows.Media;

    public static partial class Utilities
    {
        /// <summary>The nearest ancestor of the element (or the element itself, if asked) of the given type, in the visual tree.</summary>
        public static DependencyObject GetAncestorFromType(DependencyObject descendant, Type type, bool allowSubclasses)
        {
            for (var current = descendant; current != null; current = current is Visual ? VisualTreeHelper.GetParent(current) : LogicalTreeHelper.GetParent(current))
            {
                Type currentType = current.GetType();
                if (currentType == type || (allowSubclasses && type.IsAssignableFrom(currentType)))
                {
                    return current;
                }
            }
            return null;
        }
    }
}
