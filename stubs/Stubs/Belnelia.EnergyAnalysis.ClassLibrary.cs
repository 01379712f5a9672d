// Stand-in for the maker's energy analysis class library (Belnelia.EnergyAnalysis.ClassLibrary):
// the host services it uses.
namespace Belnelia.EnergyAnalysis.ClassLibrary
{
    /// <summary>What energy analysis asks the host simulation for.</summary>
    public partial interface ISimulationServices
    {
    }
}
