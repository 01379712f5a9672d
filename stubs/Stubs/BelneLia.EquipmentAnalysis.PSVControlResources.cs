// Stand-in for the maker's library (namespace BelneLia.EquipmentAnalysis.PSVControlResources): the types the shell window names.

namespace BelneLia.EquipmentAnalysis.PSVControlResources
{

    /// <summary>Tells whether the 64-bit database access driver is installed; the stand-in finds none.</summary>
    public static partial class CheckAccessDriverBitness
    {
        public static bool is64bitAccessDriverPresent()
        {
            return false;
        }
    }
}
