// Stand-in for the maker's exchanger design contracts (Belnelia.ExchangerDesign.Infrastructure).
namespace Belnelia.ExchangerDesign.Infrastructure
{
    /// <summary>Hands out the exchanger design application object.</summary>
    public partial interface IExchangerDesignProvider
    {
    }
    public static partial class ExchangerDesignProviderExtensions
    {
        /// <summary>The design object of the given kind for a block, as a COM interface pointer; without the design program there is none (zero).</summary>
        public static System.IntPtr GetATVInterface(this IExchangerDesignProvider provider, string kind, string dataPath)
        {
            return System.IntPtr.Zero;
        }
    }

    public static partial class EDRScreenFactoryKeys
    {
        public const string EDRBrowserFactoryKey = "EDRBrowserFactoryKey";
    }
}
