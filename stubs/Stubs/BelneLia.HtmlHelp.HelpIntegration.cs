// Stand-in for the HTML help integration library (BelneLia.HtmlHelp.HelpIntegration).
using Microsoft.Practices.Composite.Modularity;

namespace BelneLia.HtmlHelp.HelpIntegration
{
    /// <summary>A stand-in module: the program's module catalog names it; it has nothing to start.</summary>
    public partial class HtmlHelpIntegrationModule : IModule
    {
        public void Initialize()
        {
        }
    }
}

namespace BelneLia.HtmlHelp.HelpIntegration
{

    /// <summary>Opens the help topics.</summary>
    public partial interface IHtmlHelpHelper
    {
        void InitHtmlHelpSystem(string applicationName, string externalVersion, string internalVersion, string helpDirectory, string helpFile, string extractorPath, bool silent);

        bool IsHelpExtractDone(ref bool extracted);

        void HtmlHelpDisplayF1Link(string url);

        void CloseOpenedHelpWindow();

        void HtmlHelpDispose();
    }
}

namespace BelneLia.HtmlHelp.HelpIntegration
{
    public partial interface IHtmlHelpHelper
    {
        void SetVisible(bool visible);
    }
}
