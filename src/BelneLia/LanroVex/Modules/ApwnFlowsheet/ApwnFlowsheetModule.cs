/*
 * Wires the flowsheet screens into the shell when the module loads: Initialize registers two
 * screen factories with the catalog under separate keys, then maps the overlay manager interface
 * in the Unity container. Both dependencies arrive through the constructor and are held in fields
 * until Initialize runs.
 */
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Unity;
using BelneLia.Engineering.FlowsheetOverlay;
using ValvoTec.Infrastructure;
using BelneLia.Visualisation.CommonShell;

namespace BelneLia.LanroVex.Modules.ApwnFlowsheet
{
    /// <summary>
    /// Module for ApwnFlowsheetControl
    /// </summary>
    [Module(ModuleName = "BelneLia.LanroVex.Modules.ApwnFlowsheet")]
    public class ApwnFlowsheetModule : IModule
    {
        private IUnityContainer _container;
        private IScreenFactoryCatalog _screenFactoryCatalog;


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="container">Unity Container</param>
        /// <param name="screenFactoryCatalog">Screen Factory Catalog</param>
        public ApwnFlowsheetModule(IUnityContainer container, IScreenFactoryCatalog screenFactoryCatalog)
        {
            _container = container;
            _screenFactoryCatalog = screenFactoryCatalog;
        }

        /// <summary>
        /// Register module
        /// </summary>
        public void Initialize()
        {
            // Each factory pairs a key with a static CreateScreen method that takes the container,
            // subject and state and returns the screen's content control.
            _screenFactoryCatalog.RegisterScreenFactory(
               new DelegateScreenFactory(ScreenFactoryKeys.FlowsheetScreenFactory, new System.Func<IUnityContainer, ScreenSubject, ScreenState, ScreenContentControl>
               (ApwnFlowsheetControl.CreateScreen))
                   );

                _screenFactoryCatalog.RegisterScreenFactory(
                new DelegateScreenFactory(ScreenFactoryKeys.NewFlowsheetScreenFactory, new System.Func<IUnityContainer, ScreenSubject, ScreenState, ScreenContentControl>
                      (ApwnNewFlowsheetControl.CreateScreen))
                );

            // With no lifetime manager given, Unity uses its default transient lifetime, so each
            // resolve of IFlowsheetOverlayManager builds a new OverlayManager.
            _container.RegisterType<IFlowsheetOverlayManager, OverlayManager>();
        }
    }
}
