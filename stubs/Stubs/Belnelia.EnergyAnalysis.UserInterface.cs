// Stand-in for the energy analysis user interface (Belnelia.EnergyAnalysis.UserInterface): events, payloads and messages.

namespace Belnelia.EnergyAnalysis.UserInterface
{
    using System;
    using Microsoft.Practices.Composite.Presentation.Events;

    public partial class EAAddNewUtilityArgs : EventArgs { }
    public partial class EAAddNewUtilityEvent : CompositePresentationEvent<EAAddNewUtilityArgs> { }
    public partial class EAGoToNodeEventArgs : EventArgs { }
    public partial class EAGotoNodeEvent : CompositePresentationEvent<EAGoToNodeEventArgs> { }
    public partial class EASetDocumentDirtyEvent : CompositePresentationEvent<EventArgs> { }
    public partial class UITreeNodeSelectionArgs : EventArgs { }
    public partial class UITreeNodeSelectionEvent : CompositePresentationEvent<UITreeNodeSelectionArgs> { }
    public partial class WorkflowControlStateArgs : EventArgs { }
    public partial class WorkflowControlStateEvent : CompositePresentationEvent<WorkflowControlStateArgs> { }

    /// <summary>A message of the energy analysis engine.</summary>
    public partial class BackDoorMessage { }

    /// <summary>Makes the energy analysis forms.</summary>
    public static partial class EACFormFactory { }
}
