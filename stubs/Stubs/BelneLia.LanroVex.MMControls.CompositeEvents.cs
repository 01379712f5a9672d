// Stand-in for the maker's shell events of the model-manager controls
// (BelneLia.LanroVex.MMControls.CompositeEvents): the payloads that the dashboard contracts take.
using System;

namespace BelneLia.LanroVex.MMControls.CompositeEvents
{
    public partial class SynchronizeApplicationAndDashboardEventArgs : EventArgs
    {
        public bool IsActivateEconomicsChecked { get; set; }

        public bool IsAutoEvaluateEconomicsChecked { get; set; }
    }

    public partial class UpdateDashboardStatusArgs : EventArgs
    {
        public string Hint { get; set; }

        public BelneLia.ActivationDashboard.Infrastructure.Controls.StatusControlDisplayMode Mode { get; set; }
    }
}
