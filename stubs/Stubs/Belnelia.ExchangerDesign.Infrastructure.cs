// Stand-in for the maker's exchanger design contracts (Belnelia.ExchangerDesign.Infrastructure).
namespace Belnelia.ExchangerDesign.Infrastructure
{
    /// <summary>Hands out the exchanger design application object.</summary>
    public partial interface IExchangerDesignProvider
    {
    }
}
