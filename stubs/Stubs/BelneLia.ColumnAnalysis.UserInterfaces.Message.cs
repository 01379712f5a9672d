// Stand-in for the column analysis messages (BelneLia.ColumnAnalysis.UserInterfaces.Message): events and payloads.

namespace BelneLia.ColumnAnalysis.UserInterfaces.Message
{
    using System;
    using Microsoft.Practices.Composite.Presentation.Events;

    public partial class CAColumnInternalResultsEventArgs : EventArgs { }
    public partial class CAColumnInternalResultsEvent : CompositePresentationEvent<CAColumnInternalResultsEventArgs> { }
    public partial class CAExportEventArgs : EventArgs { }
    public partial class CAExportEvent : CompositePresentationEvent<CAExportEventArgs> { }
    public partial class CAMessageEventArgs : EventArgs { }
    public partial class CAMessageEvent : CompositePresentationEvent<CAMessageEventArgs> { }
    public partial class CAResultUpdateEventArgs : EventArgs { }
    public partial class CAResultUpdateEvent : CompositePresentationEvent<CAResultUpdateEventArgs> { }
}
