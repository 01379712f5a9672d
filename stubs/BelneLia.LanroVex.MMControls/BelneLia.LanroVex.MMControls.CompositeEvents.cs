// Stand-in for the maker's shell events of the model-manager controls
// (BelneLia.LanroVex.MMControls.CompositeEvents): event types and their payloads.
namespace BelneLia.LanroVex.MMControls.CompositeEvents
{
    using System;
    using Microsoft.Practices.Composite.Presentation.Events;

    /// <summary>A form asks its host window to close with this result.</summary>
    public partial class CloseFormEvent : CompositePresentationEvent<CloseFormEventArgs> { }

    public partial class CloseFormEventArgs : EventArgs
    {
        public bool? DialogResult { get; set; }
    }

    /// <summary>All open forms are to be refreshed from the case.</summary>
    public partial class UpdateAllEventArgs : EventArgs { }
}
