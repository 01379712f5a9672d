// Stand-in for the maker's ribbon helpers (BelneLia.LanroVex.RibbonExtensions): finding ribbon
// tools by name and the event payload that wraps a routed event's arguments.
namespace BelneLia.LanroVex.RibbonExtensions
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    /// <summary>Carries the arguments of the event that was handed on.</summary>
    public partial class DelegateEventArgs<T> : EventArgs
    {
        public DelegateEventArgs(T originalEventArgs)
        {
            OriginalEventArgs = originalEventArgs;
        }

        public T OriginalEventArgs { get; private set; }
    }

    /// <summary>Finds the tools of a ribbon part by their names, through its logical tree.</summary>
    public static partial class RibbonHelper
    {
        /// <summary>Whether a tab's groups have been built.</summary>
        public static readonly DependencyProperty IsContentLoadedProperty = DependencyProperty.RegisterAttached("IsContentLoaded", typeof(bool), typeof(RibbonHelper), new PropertyMetadata(false));

        public static bool GetIsContentLoaded(DependencyObject element)
        {
            return (bool)element.GetValue(IsContentLoadedProperty);
        }

        public static T FindElementByName<T>(this DependencyObject root, string name) where T : FrameworkElement
        {
            Dictionary<string, T> found = FindElementsByNames<T>(root, name);
            T element;
            return found.TryGetValue(name, out element) ? element : null;
        }

        public static T FindElementByName<T>(this IEnumerable roots, string name) where T : FrameworkElement
        {
            Dictionary<string, T> found = FindElementsByNames<T>(roots, name);
            T element;
            return found.TryGetValue(name, out element) ? element : null;
        }

        public static Dictionary<string, T> FindElementsByNames<T>(this DependencyObject root, params string[] names) where T : FrameworkElement
        {
            var found = new Dictionary<string, T>();
            Collect(root, names, found);
            return found;
        }

        public static Dictionary<string, T> FindElementsByNames<T>(this IEnumerable roots, params string[] names) where T : FrameworkElement
        {
            var found = new Dictionary<string, T>();
            if (roots != null)
            {
                foreach (DependencyObject root in roots.OfType<DependencyObject>())
                {
                    Collect(root, names, found);
                }
            }
            return found;
        }

        /// <summary>Adds the groups (or tools) to a ribbon collection, in their order.</summary>
        public static void AddRange<T>(this ICollection<T> target, IEnumerable<T> items)
        {
            foreach (T item in items.ToList())
            {
                target.Add(item);
            }
        }

        public static void AddRange<T>(this ICollection<T> target, params T[] items)
        {
            AddRange(target, (IEnumerable<T>)items);
        }

        private static void Collect<T>(DependencyObject node, string[] names, Dictionary<string, T> found) where T : FrameworkElement
        {
            if (node == null)
            {
                return;
            }
            T element = node as T;
            if (element != null && names.Contains(element.Name) && !found.ContainsKey(element.Name))
            {
                found.Add(element.Name, element);
            }
            foreach (object child in LogicalTreeHelper.GetChildren(node))
            {
                Collect(child as DependencyObject, names, found);
            }
        }
    }
}
