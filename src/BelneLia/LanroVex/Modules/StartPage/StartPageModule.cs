/*
 * Constructor injection supplies the container, view registry and screen factory catalog, which
 * are kept in fields; when the module is loaded, Initialize uses the stored catalog to register a
 * browser screen factory.
 */
namespace BelneLia.LanroVex.Modules.StartPage
{
    using BelneLia.Visualisation.CommonShell;
    using Microsoft.Practices.Composite.Modularity;
    using Microsoft.Practices.Unity;
    using ValvoTec.Infrastructure;

    #region StartPageModule
    /// <summary>
    /// Represents a module that starts page.
    /// </summary>
    [Module(ModuleName = "BelneLia.LanroVex.Modules.StartPage")]
    public class StartPageModule : IModule
    {
        public StartPageModule(IUnityContainer container, ICommonShellViewRegistry viewRegistry, IScreenFactoryCatalog screenFactory)
        {
            _container = container;
            _viewRegistry = viewRegistry;
            _screenFactoryCatalog = screenFactory;
        }
        public void Initialize()
        {
            // The factory pairs the browser screen key with BrowserScreen.CreateScreen as its
            // creation delegate.
            _screenFactoryCatalog.RegisterScreenFactory(new DelegateScreenFactory(ScreenFactoryKeys.BrowserScreenFactory, BrowserScreen.CreateScreen));
        }


        private IUnityContainer _container;
        private ICommonShellViewRegistry _viewRegistry;
        private IScreenFactoryCatalog _screenFactoryCatalog;
    }
    #endregion
}
