// Stand-in for the view model's shell events (BelneLia.AspenCxs.CxsViewModel.CompositeEvents).

namespace BelneLia.AspenCxs.CxsViewModel.CompositeEvents
{
    using System;
    using Microsoft.Practices.Composite.Presentation.Events;

    public partial class ShowMessageBoxEventArgs : EventArgs
    {
        public System.Windows.MessageBoxResult DialogResult { get; set; }

        public string Message { get; set; }

        public System.Windows.MessageBoxButton MsgBoxButton { get; set; }

        public System.Windows.MessageBoxImage MsgBoxImage { get; set; }

        public string Title { get; set; }
    }
    public partial class ShowMessageBoxEvent : CompositePresentationEvent<ShowMessageBoxEventArgs> { }
    public partial class ShowMMMessageBoxEventArgs : EventArgs
    {
        public int? DialogResult { get; set; }

        public string Message { get; set; }

        public int? MsgBoxButton { get; set; }

        public int? MsgBoxImage { get; set; }

        public string Title { get; set; }
    }
    public partial class ShowMMMessageBoxEvent : CompositePresentationEvent<ShowMMMessageBoxEventArgs> { }
}
