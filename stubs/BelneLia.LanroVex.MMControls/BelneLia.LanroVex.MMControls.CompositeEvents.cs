// Stand-in for the maker's shell events of the model-manager controls
// (BelneLia.LanroVex.MMControls.CompositeEvents): event types and their payloads.
using System;
using Microsoft.Practices.Composite.Presentation.Events;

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

namespace BelneLia.LanroVex.MMControls.CompositeEvents
{
    /// <summary>Asks for a plot to be shown.</summary>
    public partial class DisplayPlotEventArgs : EventArgs
    {
    }
}

namespace BelneLia.LanroVex.MMControls.CompositeEvents
{
    using Microsoft.Practices.Composite.Presentation.Events;

    public partial class SimulationRunStartedEvent : CompositePresentationEvent<SimulationRunStartedEventArgs> { }
    public partial class SimulationRunStartedEventArgs : EventArgs { }

    public partial class SimulationReinitializedEvent : CompositePresentationEvent<SimulationReinitializedEventArgs> { }
    public partial class SimulationReinitializedEventArgs : EventArgs { }

    public partial class SimulationIntegrationStepEvent : CompositePresentationEvent<SimulationIntegrationStepEventArgs> { }
    public partial class SimulationIntegrationStepEventArgs : EventArgs { }

    public partial class SimulationRunCompletedEvent : CompositePresentationEvent<SimulationRunCompletedEventArgs> { }
    public partial class SimulationRunCompletedEventArgs : EventArgs { }

    public partial class SimulationRunFailedEvent : CompositePresentationEvent<SimulationRunFailedEventArgs> { }
    public partial class SimulationRunFailedEventArgs : EventArgs { }

    /// <summary>The displays are to be refreshed from the case.</summary>
    public partial class UpdateDisplayEvent : CompositePresentationEvent<UpdateDisplayEventArgs> { }
    public partial class UpdateDisplayEventArgs : EventArgs { }

    /// <summary>The global unit set of the case changed.</summary>
    public partial class AplusGlobalUnitSetChangedEvent : CompositePresentationEvent<AplusGlobalUnitSetChangedEventArgs> { }

    public partial class AplusGlobalUnitSetChangedEventArgs : EventArgs
    {
        public AplusGlobalUnitSetChangedEventArgs(string oldUnitSet, string newUnitSet)
        {
            OldUnitSet = oldUnitSet;
            NewUnitSet = newUnitSet;
        }

        public string OldUnitSet { get; private set; }

        public string NewUnitSet { get; private set; }
    }
}

namespace BelneLia.LanroVex.MMControls.CompositeEvents
{
    using System.Windows;
    using Microsoft.Practices.Composite.Presentation.Events;

    /// <summary>A prompt to show in the prompt view; owner is the element that asks for it.</summary>
    public partial class DisplayPromptEvent : CompositePresentationEvent<DisplayPromptEventArgs> { }

    public partial class DisplayPromptEventArgs : EventArgs
    {
        public string Prompt { get; set; }

        public FrameworkElement owner { get; set; }
    }

    /// <summary>Clears the prompt that owner (or an element inside it) showed.</summary>
    public partial class ClearPromptEvent : CompositePresentationEvent<ClearPromptEventArgs> { }

    public partial class ClearPromptEventArgs : EventArgs
    {
        public FrameworkElement owner { get; set; }
    }
}

namespace BelneLia.LanroVex.MMControls.CompositeEvents
{
    /// <summary>Asks the model library palette to read its models again.</summary>
    public partial class RefreshModelLibraryEvent : Microsoft.Practices.Composite.Presentation.Events.CompositePresentationEvent<RefreshModelLibraryEventArgs>
    {
    }

    public partial class RefreshModelLibraryEventArgs : System.EventArgs
    {
    }
}
