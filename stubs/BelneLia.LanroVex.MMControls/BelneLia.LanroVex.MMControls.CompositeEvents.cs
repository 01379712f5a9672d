// Stand-in for the events of the maker's LanroVex controls library
// (BelneLia.LanroVex.MMControls.CompositeEvents), published through the event aggregator.
using System;
using Microsoft.Practices.Composite.Presentation.Events;

namespace BelneLia.LanroVex.MMControls.CompositeEvents
{
    /// <summary>Asks every view to show the case's current values again.</summary>
    public partial class UpdateDisplayEvent : CompositePresentationEvent<UpdateDisplayEventArgs>
    {
    }

    public partial class UpdateDisplayEventArgs : EventArgs
    {
        public static new readonly UpdateDisplayEventArgs Empty = new UpdateDisplayEventArgs();

        public object Sender { get; set; }
    }
}
