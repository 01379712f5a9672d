// Stand-in for the column analysis messages (BelneLia.ColumnAnalysis.UserInterfaces.Message): events and payloads.

namespace BelneLia.ColumnAnalysis.UserInterfaces.Message
{
    using System;
    using Microsoft.Practices.Composite.Presentation.Events;

    public partial class CAColumnInternalResultsEventArgs : EventArgs
    {
        public object CAColumnInternalResults { get; set; }

        public string ConfigOptionKey { get; set; }
    }
    public partial class CAColumnInternalResultsEvent : CompositePresentationEvent<CAColumnInternalResultsEventArgs> { }
    public partial class CAExportEventArgs : EventArgs
    {
        public string CaseName { get; set; }

        public Action CloseExportDialogue { get; set; }

        public Action<string> OpenFileInWindowsExplorerWithSelectionAfterExportAction { get; set; }
    }
    public partial class CAExportEvent : CompositePresentationEvent<CAExportEventArgs> { }
    public partial class CAMessageEventArgs : EventArgs
    {
        public object AllSectionMessages { get; set; }

        public string OptionKey { get; set; }

        public string SectionKey { get; set; }
    }
    public partial class CAMessageEvent : CompositePresentationEvent<CAMessageEventArgs> { }
    public partial class CAResultUpdateEventArgs : EventArgs
    {
        public object CAResultData { get; set; }

        public string ConfigOptionKey { get; set; }

        public string SectionKey { get; set; }
    }
    public partial class CAResultUpdateEvent : CompositePresentationEvent<CAResultUpdateEventArgs> { }
}
