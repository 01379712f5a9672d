// Stand-in for the flowsheeting part of the maker's LanroVex infrastructure library
// (BelneLia.LanroVex.Infrastructure.Flowsheeting).
namespace BelneLia.LanroVex.Infrastructure.Flowsheeting
{
    /// <summary>The mode a document works in.</summary>
    public enum ProblemModes
    {
        Simulation,
        APE
    }
}
