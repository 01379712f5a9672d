/*
 * Another empty MMViewModel subclass, whose parameterless constructor does nothing beyond the base
 * initialisation.
 */
using BelneLia.LanroVex.MMControls;
using BelneLia.Visualisation.CommonShell;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    public class ApwnPfsPlotWizardHost_ViewModel : MMViewModel
    {
        public ApwnPfsPlotWizardHost_ViewModel()
        {
        }
    }
}
