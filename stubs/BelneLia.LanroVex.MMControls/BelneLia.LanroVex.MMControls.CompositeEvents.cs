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
