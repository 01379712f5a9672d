// Stand-in for the maker's flowsheet overlay library (BelneLia.Engineering.FlowsheetOverlay): the
// flyover contract and the event by which one overlay kind tells the others it was switched on.
using System;
using Microsoft.Practices.Composite.Presentation.Events;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace BelneLia.Engineering.FlowsheetOverlay
{
    /// <summary>Gives the text shown over a flowsheet item while an overlay is on.</summary>
    public partial interface IFlyover { }

    /// <summary>The kinds of flowsheet overlay.</summary>
    public enum ActivateOverlaysType
    {
        ConditionalFormatting,
        Economics
    }

    public partial class OverlayActivationDeactivationEventArgs : EventArgs
    {
        public bool _isActivating;

        public ActivateOverlaysType _activeOverlayType;

        public OverlayActivationDeactivationEventArgs(bool isActivating, ActivateOverlaysType activeOverlayType)
        {
            _isActivating = isActivating;
            _activeOverlayType = activeOverlayType;
        }
    }

    public partial class OverlayActivationDeactivationEvent : CompositePresentationEvent<OverlayActivationDeactivationEventArgs> { }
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
