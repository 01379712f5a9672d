// Stand-in for the maker's infrastructure events (BelneLia.LanroVex.Infrastructure.Events): event
// types and their payloads.
namespace BelneLia.LanroVex.Infrastructure.Events
{
    using System;
    using Microsoft.Practices.Composite.Presentation.Events;

    /// <summary>The document's dirty flag is to be set or cleared.</summary>
    public partial class SetDocumentDirtyEvent : CompositePresentationEvent<SetDocumentDirtyEventArg> { }

    public partial class SetDocumentDirtyEventArg : EventArgs
    {
        public bool DirtyFlag { get; set; }

        public string Source { get; set; }
    }

    /// <summary>The stream results are to be rebuilt.</summary>
    public partial class StreamResultsEvent : CompositePresentationEvent<StreamResultsEventArgs> { }

    public partial class StreamResultsEventArgs : EventArgs { }

    /// <summary>The start page's news settings changed.</summary>
    public partial class StartupDialogParametersChangedEvent : CompositePresentationEvent<EventArgs> { }

    /// <summary>The automatic economic evaluation was turned on or off.</summary>
    public partial class EconomicAutoEvaluateChangedEvent : CompositePresentationEvent<EventArgs> { }

    /// <summary>The flowsheet grid settings changed.</summary>
    public partial class GridSettingsChangedEvent : CompositePresentationEvent<GridSettingsChangedEventArgs> { }

    public partial class GridSettingsChangedEventArgs : EventArgs { }

    /// <summary>The default line style of material streams changed.</summary>
    public partial class MaterialStreamDefaultLineStyleChangedEvent : CompositePresentationEvent<MaterialStreamDefaultLineStyleChangedEventArgs> { }

    public partial class MaterialStreamDefaultLineStyleChangedEventArgs : EventArgs { }

    /// <summary>The property sets shown on the flowsheet changed.</summary>
    public partial class FlowsheetCustomPropSetChangedEvent : CompositePresentationEvent<FlowsheetCustomPropSetChangedEventArgs> { }

    public partial class FlowsheetCustomPropSetChangedEventArgs : EventArgs { }

    /// <summary>The flowsheet's animation flag changed.</summary>
    public partial class PFSUpdateAnimateFlagEvent : CompositePresentationEvent<EventArgs> { }
}
