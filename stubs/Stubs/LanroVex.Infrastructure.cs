// Stand-in for LanroVex.Infrastructure, the maker's helpers of the equation-oriented (EO) mode.
namespace LanroVex.Infrastructure
{
    using System.Collections.ObjectModel;

    /// <summary>The global scripts of the EO configuration, for the ribbon's list; the stand-in engine has none.</summary>
    public partial class EoGlobalScriptsPopListHelp
    {
        public bool IsEnabled()
        {
            return false;
        }

        public ObservableCollection<string> BuildList()
        {
            return new ObservableCollection<string>();
        }
    }
}

namespace LanroVex.Infrastructure.Events
{
    using System;
    using System.Collections.Generic;
    using Microsoft.Practices.Composite.Presentation.Events;

    /// <summary>The simulation was reinitialized; RadfracBlkList names the column blocks it touched.</summary>
    public partial class ReInitEventArgs : EventArgs
    {
        public List<string> RadfracBlkList { get; set; }
    }

    public partial class ReInitEvent : CompositePresentationEvent<ReInitEventArgs>
    {
    }
}
