/*
 * Declares an empty view model that only inherits MMViewModel's behaviour.
 */
namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    using BelneLia.LanroVex.MMControls;
    public class ApwnPfsTimePlotHost_ViewModel : MMViewModel
    {
       
    }
}
