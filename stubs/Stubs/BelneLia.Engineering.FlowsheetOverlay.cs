// Stand-in for the maker's flowsheet overlay library (BelneLia.Engineering.FlowsheetOverlay): the
// contracts between a flowsheet and the overlays drawn over it, and the transparent window that
// carries them.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace BelneLia.Engineering.FlowsheetOverlay
{
    /// <summary>Where one block stands on the flowsheet.</summary>
    public partial interface IOverlayLocationInfo
    {
        Rect Rect { get; }
    }

    /// <summary>One flowsheet as the overlays see it.</summary>
    public partial interface IFlowsheetOverlay
    {
        IDictionary<string, IOverlayLocationInfo> GetLocationInfo();
        Canvas GetOverlay();
        IDictionary<string, IOverlayLocationInfo> GetBlocksLocationInfo(List<string> blockNames);
        IDictionary<string, string> MapBlockNamesToHandles(List<string> blockNames);
        Size GetFlowsheetDesiredSize();
        Rect GetActivePaneBounds();
    }

    /// <summary>The open flowsheets, by name.</summary>
    public partial interface IFlowsheetOverlayManager
    {
        IFlowsheetOverlay GetOverlay(string name);
        IList<string> Names { get; }
    }

    /// <summary>A transparent window over a flowsheet that carries the overlays' canvas.</summary>
    public partial class FlowSheetTransparentOverlay : Window, IDisposable
    {
        private readonly Canvas _child = new Canvas();
        private Window _parentWindow;

        /// <summary>The element the overlay lies over.</summary>
        public FrameworkElement Flowsheet { get; set; }

        public Canvas Child
        {
            get { return _child; }
        }

        public void UpdateParentWindow(Window parentWindow)
        {
            _parentWindow = parentWindow;
        }

        public void Dispose()
        {
            Flowsheet = null;
            _parentWindow = null;
        }
    }
}
