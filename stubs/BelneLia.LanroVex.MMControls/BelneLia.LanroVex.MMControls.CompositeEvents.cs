// Stand-in for the maker's shell events of the model-manager controls
// (BelneLia.LanroVex.MMControls.CompositeEvents): event types and their payloads.
using System;

namespace BelneLia.LanroVex.MMControls.CompositeEvents
{
    /// <summary>Asks for a plot to be shown.</summary>
    public partial class DisplayPlotEventArgs : EventArgs
    {
    }
}
