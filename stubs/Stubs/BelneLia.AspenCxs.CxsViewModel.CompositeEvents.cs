// Stand-in for the view model's shell events (BelneLia.AspenCxs.CxsViewModel.CompositeEvents).

namespace BelneLia.AspenCxs.CxsViewModel.CompositeEvents
{
    using System;
    using Microsoft.Practices.Composite.Presentation.Events;

    public partial class ShowMessageBoxEventArgs : EventArgs { }
    public partial class ShowMessageBoxEvent : CompositePresentationEvent<ShowMessageBoxEventArgs> { }
    public partial class ShowMMMessageBoxEventArgs : EventArgs { }
    public partial class ShowMMMessageBoxEvent : CompositePresentationEvent<ShowMMMessageBoxEventArgs> { }
}
