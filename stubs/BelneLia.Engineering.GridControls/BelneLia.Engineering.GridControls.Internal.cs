// Stand-in for the helpers of the maker's grid controls (BelneLia.Engineering.GridControls.Internal).
using System.Windows;
using System.Windows.Media;

namespace BelneLia.Engineering.GridControls.Internal
{
    /// <summary>The grid's own images; the stand-in has no art for them.</summary>
    public static partial class ImageSourceHelper
    {
        public static ImageSource SortClear16
        {
            get { return null; }
        }

        public static ImageSource Copy16
        {
            get { return null; }
        }
    }

    public static partial class GridControlHelper
    {
        /// <summary>The nearest element of type T above the element, looking no higher than stopAt; null when there is none.</summary>
        public static T GetAncestor<T>(DependencyObject element, DependencyObject stopAt) where T : DependencyObject
        {
            while (element != null && element != stopAt)
            {
                T found = element as T;
                if (found != null)
                {
                    return found;
                }
                element = element is Visual ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
            }
            return null;
        }
    }
}
