// Stand-in for the maker's flowsheet model interfaces (BelneLia.LanroVex.Aosapfs).
namespace BelneLia.LanroVex.Aosapfs
{
    /// <summary>A model (flowsheet) of the document.</summary>
    public partial interface IAModel
    {
    }

    /// <summary>Receives the flowsheet model's change notices.</summary>
    public partial interface IAPFSAdviseSink
    {
    }
}
