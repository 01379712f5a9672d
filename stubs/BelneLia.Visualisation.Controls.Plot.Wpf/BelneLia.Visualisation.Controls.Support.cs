// Stand-in for the maker's plot support controls (BelneLia.Visualisation.Controls.Support).
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BelneLia.Visualisation.Controls.Support
{
    /// <summary>A button that drops down a colour palette and keeps the colour chosen.</summary>
    public partial class ColourPaletteButton : Button
    {
        public Color SelectedColour { get; set; }

        public event EventHandler DropDownClosed;

        protected override void OnClick()
        {
            base.OnClick();
            EventHandler handler = DropDownClosed;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }

    /// <summary>Visual tree helpers.</summary>
    public static partial class Utilities
    {
        /// <summary>The first element below the given one (depth first) of the type, or of a subclass if asked; null if none.</summary>
        public static DependencyObject GetDescendantFromType(DependencyObject parent, Type type, bool allowSubclasses)
        {
            if (parent == null)
                return null;
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child.GetType() == type || (allowSubclasses && type.IsInstanceOfType(child)))
                    return child;
                DependencyObject found = GetDescendantFromType(child, type, allowSubclasses);
                if (found != null)
                    return found;
            }
            return null;
        }

        public static T GetDescendantFromType<T>(this DependencyObject parent, bool allowSubclasses) where T : DependencyObject
        {
            return GetDescendantFromType(parent, typeof(T), allowSubclasses) as T;
        }
    }
}
