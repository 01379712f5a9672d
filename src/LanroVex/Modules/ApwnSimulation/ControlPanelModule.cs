/*
 * Sets up the simulation control panel inside a composite application. The module receives the
 * Unity container and the screen factory catalog through its constructor. Initialize maps the view
 * model, command and ribbon plot resolver interfaces to their classes, then adds a screen factory
 * that uses ControlPanelView.CreateScreen under the control panel key.
 */
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Unity;
using BelneLia.LanroVex;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.Visualisation.CommonShell;
using ValvoTec.Infrastructure;

namespace LanroVex.Modules.ApwnSimulation
{
    [Module(ModuleName = "LanroVex.Modules.ApwnSimulation")]
    public class ControlPanelModule : IModule
    {
        private IUnityContainer _container = null;
        private IScreenFactoryCatalog _screenFactoryCatalog = null;

        public ControlPanelModule(
            IUnityContainer container,
            IScreenFactoryCatalog screenFactoryCatalog)
        {
            _container = container;
            this._screenFactoryCatalog = screenFactoryCatalog;

        }
        #region IModule Members

        public void Initialize()
        {
            // ContainerControlledLifetimeManager makes every resolve from this container return
            // one shared instance, so all consumers see the same view model, commands and
            // resolver.
            _container.RegisterType<IApwnSimulationViewModel, ApwnControlViewModel>(
                new ContainerControlledLifetimeManager());
            _container.RegisterType<IApwnSimulationCommands, ApwnSimulationCommands>(
                new ContainerControlledLifetimeManager());
            _container.RegisterType<IRibbonPlotResolver, RibbonPlotResolver>(
                new ContainerControlledLifetimeManager());

            _screenFactoryCatalog.RegisterScreenFactory(
                new DelegateScreenFactory(
                    ScreenFactoryKeys.ControlPanelScreenFactory,
                    ControlPanelView.CreateScreen)); }

        #endregion
    }
}
