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

        /// <summary>The nearest ancestor of the element (or the element itself) with the given Name, in the visual tree.</summary>
        public static DependencyObject GetAncestorFromName(DependencyObject descendant, string name)
        {
            for (var current = descendant; current != null; current = current is Visual ? VisualTreeHelper.GetParent(current) : LogicalTreeHelper.GetParent(current))
            {
                FrameworkElement element = current as FrameworkElement;
                if (element != null && element.Name == name)
                {
                    return current;
                }
            }
            return null;
        }

        /// <summary>The first element below the given one (depth first) of the type (or a subclass, if asked) that the filter accepts.</summary>
        public static T GetDescendantFromType<T>(DependencyObject parent, bool allowSubclasses, Predicate<T> filter) where T : DependencyObject
        {
            if (parent == null)
                return null;
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                T candidate = child as T;
                if (candidate != null && (allowSubclasses || child.GetType() == typeof(T)) && (filter == null || filter(candidate)))
                    return candidate;
                T found = GetDescendantFromType(child, allowSubclasses, filter);
                if (found != null)
                    return found;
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
