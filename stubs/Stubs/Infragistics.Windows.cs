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

        /// <summary>The first element below the element (breadth first) of the given type, in the visual tree.</summary>
        public static DependencyObject GetDescendantFromType(DependencyObject descendant, Type type, bool allowSubclasses)
        {
            var level = new System.Collections.Generic.Queue<DependencyObject>();
            level.Enqueue(descendant);
            while (level.Count > 0)
            {
                var parent = level.Dequeue();
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
                {
                    var child = VisualTreeHelper.GetChild(parent, i);
                    Type childType = child.GetType();
                    if (childType == type || (allowSubclasses && type.IsAssignableFrom(childType)))
                    {
                        return child;
                    }
                    level.Enqueue(child);
                }
            }
            return null;
        }
    }
}
