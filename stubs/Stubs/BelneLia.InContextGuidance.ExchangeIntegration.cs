// Stand-in for the maker's in-context guidance library, exchange part
// (BelneLia.InContextGuidance.ExchangeIntegration): the connection to the online guidance service.
using System;

namespace BelneLia.InContextGuidance.ExchangeIntegration
{
    public enum ProductName
    {
        LanroVex
    }

    public enum ProductVersion
    {
        LanroVex120
    }

    /// <summary>An error the guidance service reported.</summary>
    public partial class ExchangeErrorInfo
    {
        public string ExceptionMessage { get; set; }

        public string StackTrace { get; set; }

        public bool IsInitializationError { get; set; }

        public string TranslatedDescription { get; set; }
    }

    /// <summary>The connection to the guidance service; the stand-in connects to nothing.</summary>
    public partial class ExchangeAdapter
    {
        private static readonly ExchangeAdapter _default = new ExchangeAdapter();

        public static ExchangeAdapter Default
        {
            get { return _default; }
        }

        public void Initialize(ProductName productName, ProductVersion productVersion, Action<ExchangeErrorInfo> errorHandler, int timeoutSeconds)
        {
        }

        /// <summary>Opens a page of the exchange in the browser.</summary>
        public void OpenBrowser(string url)
        {
            System.Diagnostics.Process.Start(url);
        }

        public void Shutdown()
        {
        }
    }
}
