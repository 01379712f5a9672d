// Stand-in for the maker's exchanger design events (Belnelia.ExchangerDesign.Infrastructure.Events).
namespace Belnelia.ExchangerDesign.Infrastructure.Events
{
    using System;
    using Microsoft.Practices.Composite.Presentation.Events;

    /// <summary>A block with an exchanger design was renamed; open design screens take the new key.</summary>
    public partial class RenameEventArgs : EventArgs
    {
        public string OldName { get; set; }

        public string OldKey { get; set; }

        public string NewName { get; set; }

        public string NewKey { get; set; }
    }

    public partial class RenameEvent : CompositePresentationEvent<RenameEventArgs>
    {
    }

    public partial class ConsoleEventArgs : EventArgs
    {
        public string Event { get; set; }

        public bool InConsoleMode { get; set; }

        public string ObjectKey { get; set; }
    }
    public partial class ConsoleEvent : CompositePresentationEvent<ConsoleEventArgs> { }
}
