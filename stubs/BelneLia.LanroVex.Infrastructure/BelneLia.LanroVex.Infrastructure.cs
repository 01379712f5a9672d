// Stand-in for the maker's LanroVex infrastructure library (BelneLia.LanroVex.Infrastructure):
// the types the program's views and modules use from it.
using BelneLia.Visualisation.CommonShell;

namespace BelneLia.LanroVex.Infrastructure
{
    /// <summary>The base of the program's document screens (XAML of several views uses it).</summary>
    public partial class ApwnDocumentControl : ScreenContentControl
    {
        public string Header { get; set; }
    }
}

namespace BelneLia.LanroVex.Infrastructure
{
    using System;
    using BelneLia.AspenCxs;
    using Microsoft.Practices.Composite.Logging;

    public partial interface IApwnDocument
    {
        CxsCase Case { get; }
    }

    public partial interface IApwnApplication
    {
        IApwnDocument ActiveDocument { get; }
    }

    /// <summary>The exchanger design application, made on first use.</summary>
    public partial interface IAplusBJACWrapper
    {
        object BJACApp { get; }
        Type ComType { get; }
        bool IsInitialized { get; }
        string CompatibleExchangerVersionString { get; }
    }

    public static partial class SystemEnvironment
    {
        public static string CompatibleExchangerVersionString { get; set; }

        public static ILoggerFacade Logger { get; set; }
    }
}

namespace BelneLia.LanroVex.Infrastructure.Events
{
    using System;

    /// <summary>The document's global unit set changed.</summary>
    public partial class GlobalUnitSetChangedEvent : Microsoft.Practices.Composite.Presentation.Events.CompositePresentationEvent<GlobalUnitSetChangedEventArgs>
    {
    }

    public partial class GlobalUnitSetChangedEventArgs : EventArgs
    {
        public GlobalUnitSetChangedEventArgs(string oldUnitSet, string newUnitSet)
        {
            OldUnitSet = oldUnitSet;
            NewUnitSet = newUnitSet;
        }

        public string OldUnitSet { get; private set; }

        public string NewUnitSet { get; private set; }
    }
}
