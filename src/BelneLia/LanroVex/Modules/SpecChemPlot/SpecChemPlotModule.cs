/*
 * Registers the plot's screen factory with the injected catalog and maps IShellRibbonAddIn to the
 * plot ribbon group in the Unity container when Initialize is called.
 */
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Unity;
using BelneLia.Visualisation.CommonShell;

namespace BelneLia.LanroVex.Modules.SpecChemPlot {
    class SpecChemPlotModule : IModule {
        #region [Fields]
        private IUnityContainer _container;
        private IScreenFactoryCatalog _screenFactoryCatalog;
        #endregion [Fields]

        #region [Constructors]
        public SpecChemPlotModule(IUnityContainer container, IScreenFactoryCatalog screenFactoryCatalog) {
            _container = container;
            _screenFactoryCatalog = screenFactoryCatalog;
        }
        #endregion [Constructors]

        #region [IModule Methods]

        public void Initialize() {
            _screenFactoryCatalog.RegisterScreenFactory(new SpecChemPlotScreenFactory());
            // A named registration, so it is added alongside other IShellRibbonAddIn mappings
            // instead of replacing the default one.
            _container.RegisterType<IShellRibbonAddIn, SpecChemPlotRibbonGroupAddIn>("SpecChemPlotRibbonGroupAddIn");
        }
        #endregion [IModule Methods]
    }
}
