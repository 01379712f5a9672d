// Stand-in for the activation dashboard's events (BelneLia.ActivationDashboard.Infrastructure.Events).

namespace BelneLia.ActivationDashboard.Infrastructure.Events
{
    using System;
    using Microsoft.Practices.Composite.Presentation.Events;

    public partial class ShowOrHideDashboardEventArgs : EventArgs
    {
        public ShowOrHideDashboardEventArgs(bool show)
        {
            Show = show;
        }

        public bool Show { get; private set; }
    }
    public partial class ShowOrHideDashboardEvent : CompositePresentationEvent<ShowOrHideDashboardEventArgs> { }
}
