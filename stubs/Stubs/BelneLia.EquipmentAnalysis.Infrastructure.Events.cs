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

    /// <summary>A relief valve was added on a stream in the tool's tree; the flowsheet takes it over.</summary>
    public partial class SynchronizePSVConnectivityEventArgs : EventArgs
    {
        public SynchronizePSVConnectivityEventArgs(string streamPath, string psvName)
        {
            StreamPath = streamPath;
            PsvName = psvName;
        }

        public string StreamPath { get; private set; }

        public string PsvName { get; private set; }
    }
    public partial class SynchronizePSVConnectivityEvent : CompositePresentationEvent<SynchronizePSVConnectivityEventArgs> { }

    public partial class PSVRenameFromTreeViewEventArgs : EventArgs
    {
        public PSVRenameFromTreeViewEventArgs(string streamPath, string oldPsvName, string newPsvName)
        {
            StreamPath = streamPath;
            OldPsvName = oldPsvName;
            NewPsvName = newPsvName;
        }

        public string StreamPath { get; private set; }

        public string OldPsvName { get; private set; }

        public string NewPsvName { get; private set; }
    }
    public partial class PSVRenameFromTreeViewEvent : CompositePresentationEvent<PSVRenameFromTreeViewEventArgs> { }
}
