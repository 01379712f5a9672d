/*
 * Plugs the market place screen into the shell. The module host builds the class with a container,
 * a view registry and a screen factory catalog. Initialize then registers one delegate-based
 * factory under a fixed key.
 */
using ValvoTec.Infrastructure;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Unity;
using BelneLia.Visualisation.CommonShell;


namespace BelneLia.LanroVex.Modules.MarketPlace
{
    [Module(ModuleName = "BelneLia.LanroVex.Modules.MarketPlace")]
    public class MarketPlaceModule : IModule
    {
        private IUnityContainer _container;

        private ICommonShellViewRegistry _viewRegistry;
        private readonly IScreenFactoryCatalog _screenFactoryCatalog;

        public MarketPlaceModule(IUnityContainer container, ICommonShellViewRegistry viewRegistry, IScreenFactoryCatalog screenFactory)
        {
            this._container = container;
            this._viewRegistry = viewRegistry;
            _screenFactoryCatalog = screenFactory;
        }

        public void Initialize()
        {
            // CreateScreen is passed as a method group and is not called here, so no screen is
            // built until the factory invokes the delegate.
            _screenFactoryCatalog.RegisterScreenFactory(
                new DelegateScreenFactory(ScreenFactoryKeys.AspenMarketPlaceScreenFactory, MarketPlaceScreen.CreateScreen));
        }
    }
}
