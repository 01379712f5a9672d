/*
 * Implements IAdbTopProvider by returning whatever MmgSor.GetActiveDocAdbTop yields, with no
 * checks or caching of its own.
 */
namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    using BelneLia.Adb.Interfaces;
    using BelneLia.LanroVex.MMControls;
    using BelneLia.LanroVex.UnmanagedWrapper;

    internal class AdbTopProvider : IAdbTopProvider
    {
        public IAdbTop GetActiveAdbTop()
        {
            return MmgSor.GetActiveDocAdbTop();
        }
    }
}
