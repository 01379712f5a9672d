// Stand-in for the maker's exchanger design contracts (Belnelia.ExchangerDesign.Infrastructure):
// the part that names shell screens.
namespace Belnelia.ExchangerDesign.Infrastructure
{
    using BelneLia.Visualisation.CommonShell;

    /// <summary>Makes the screen subjects of the exchanger design screens.</summary>
    public partial interface IExchangerDesignFactory
    {
        ScreenSubject CreateScreenSubject(string header, string screenKind, string deviceType, string objectName, string dataPath, bool isNew, string programMode);
    }
}
