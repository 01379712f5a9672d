// Stand-in for the infrastructure's screen selectors (BelneLia.LanroVex.Infrastructure.ScreenSelectors):
// finding the screens a screen manager lays out.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BelneLia.Visualisation.CommonShell;

namespace BelneLia.LanroVex.Infrastructure.ScreenSelectors
{
    public static partial class ScreenSelectorExtensions
    {
        /// <summary>The screens in the element's logical tree that match; the stand-in has no floating panes to include.</summary>
        public static IEnumerable<ScreenContentControl> SelectScreens(this FrameworkElement screenManager, Func<ScreenContentControl, bool> predicate, bool includeFloating)
        {
            var found = new List<ScreenContentControl>();
            if (screenManager != null)
            {
                Collect(screenManager, predicate, found);
            }
            return found;
        }

        private static void Collect(DependencyObject parent, Func<ScreenContentControl, bool> predicate, List<ScreenContentControl> found)
        {
            foreach (var child in LogicalTreeHelper.GetChildren(parent).OfType<DependencyObject>())
            {
                var screen = child as ScreenContentControl;
                if (screen != null && predicate(screen))
                {
                    found.Add(screen);
                }
                Collect(child, predicate, found);
            }
        }
    }
}
