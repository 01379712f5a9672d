// Stand-in for the maker's energy analysis class library (Belnelia.EnergyAnalysis.ClassLibrary):
// the host services it uses.
namespace Belnelia.EnergyAnalysis.ClassLibrary
{
    /// <summary>What energy analysis asks the host simulation for.</summary>
    public partial interface ISimulationServices
    {
    }
    /// <summary>The flowsheet and utility names the energy analysis reads from the simulation; kept as set.</summary>
    public partial class HYSYSParameters
    {
        public string SimulatorName { get; set; }
        public object SimCase { get; set; }
        public string HYSYSFile { get; set; }
        public bool topologyChanged { get; set; }
        public object FlowsheetsName { get; set; }
        public object UtilityNames { get; set; }
        public object UtilityFactors { get; set; }
        public object UtilityDeltaMinTemprature { get; set; }
        public double CarbonFee { get; set; }
        public double OperatingLifeOfPlant { get; set; }
        public double OperationHoursPerYear { get; set; }
        public string CasePath { get; set; }
        public System.Collections.Generic.List<HYSYSEnergyStream> EnergyStreams { get; set; }
    }

    /// <summary>An energy stream of the simulation.</summary>
    public partial class HYSYSEnergyStream
    {
    }
}
