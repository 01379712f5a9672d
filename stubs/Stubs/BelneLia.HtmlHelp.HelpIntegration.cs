// Stand-in for the HTML help integration library (BelneLia.HtmlHelp.HelpIntegration).
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Unity;

namespace BelneLia.HtmlHelp.HelpIntegration
{
    /// <summary>A stand-in module: the program's module catalog names it; it registers the help helper the shell resolves.</summary>
    public partial class HtmlHelpIntegrationModule : IModule
    {
        private readonly IUnityContainer _container;

        public HtmlHelpIntegrationModule(IUnityContainer container)
        {
            _container = container;
        }

        public void Initialize()
        {
            _container.RegisterType<IHtmlHelpHelper, HtmlHelpHelper>(new ContainerControlledLifetimeManager());
        }
    }

    /// <summary>The help helper; no help files or viewer here, so it extracts and shows nothing.</summary>
    public partial class HtmlHelpHelper : IHtmlHelpHelper
    {
        public void InitHtmlHelpSystem(string applicationName, string externalVersion, string internalVersion, string helpDirectory, string helpFile, string extractorPath, bool silent) { }

        public bool IsHelpExtractDone(ref bool extracted) { return false; }

        public void HtmlHelpDisplayF1Link(string url) { }

        public void CloseOpenedHelpWindow() { }

        public void HtmlHelpDispose() { }

        public void SetVisible(bool visible) { }
    }

    /// <summary>Opens the help topics.</summary>
    public partial interface IHtmlHelpHelper
    {
        void InitHtmlHelpSystem(string applicationName, string externalVersion, string internalVersion, string helpDirectory, string helpFile, string extractorPath, bool silent);

        bool IsHelpExtractDone(ref bool extracted);

        void HtmlHelpDisplayF1Link(string url);

        void CloseOpenedHelpWindow();

        void HtmlHelpDispose();

        void SetVisible(bool visible);
    }
}
