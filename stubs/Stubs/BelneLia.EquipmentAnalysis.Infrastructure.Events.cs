// Stand-in for the relief-sizing tool's events (BelneLia.EquipmentAnalysis.Infrastructure.Events).
namespace BelneLia.EquipmentAnalysis.Infrastructure.Events
{
    using System;
    using Microsoft.Practices.Composite.Presentation.Events;

    public partial class PSVUnitSetChangedEvent : CompositePresentationEvent<EventArgs> { }
    public partial class PSVDesignCodeChangedEvent : CompositePresentationEvent<EventArgs> { }

    public partial class PSVHelpEventArgs : EventArgs
    {
        public int TopicID { get; set; }
    }
}
