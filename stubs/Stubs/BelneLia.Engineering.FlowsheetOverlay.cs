// Stand-in for the maker's flowsheet overlay library (BelneLia.Engineering.FlowsheetOverlay): the
// flyover contract and the event by which one overlay kind tells the others it was switched on.
using System;
using Microsoft.Practices.Composite.Presentation.Events;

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
}
