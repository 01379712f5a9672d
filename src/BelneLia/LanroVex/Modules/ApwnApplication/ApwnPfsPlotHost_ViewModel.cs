/*
 * An empty MMViewModel subclass that adds no state or behaviour of its own.
 */
using BelneLia.LanroVex.MMControls;
using BelneLia.Visualisation.CommonShell;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    public class ApwnPfsPlotHost_ViewModel : MMViewModel
    {
        public ApwnPfsPlotHost_ViewModel()
        {
        }
    }
}
