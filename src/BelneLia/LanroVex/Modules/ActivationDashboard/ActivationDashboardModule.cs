/*
 * Registers the activation dashboard's agents, messengers and economics overlay with the Unity
 * container when the module system initializes the module. Every mapping uses
 * ContainerControlledLifetimeManager, so each later Resolve of one of these interfaces from this
 * container returns one shared instance, created on first request.
 */
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Composite.Events;
using BelneLia.ActivationDashboard.Infrastructure.Contracts;

namespace BelneLia.LanroVex.Modules.ActivationDashboard
{
    public class ActivationDashboardModule : IModule
    {
        #region Ctor

        /// <summary>
        /// The container is injected here and kept so Initialize can add registrations later. A
        /// null container fails at construction, not at Initialize.
        /// </summary>
        public ActivationDashboardModule(IUnityContainer container)
        {
            if (container == null) throw new System.ArgumentNullException("container");

            _container = container;
        }

        #endregion

        #region IModule Members

        /// <summary>
        /// RegisterType creates no instances; each type is built on its first Resolve. Because
        /// every line maps a different interface, their order does not matter.
        /// </summary>
        public void Initialize()
        {
            _container.RegisterType<IDashboardPanelAgent, DashboardPanelAgent>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IEconomicAnalysisAgent, EconomicAnalysisAgent>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IEdrActivationAgent, EdrActivationAgent>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IEnergyAnalysisAgent, EnergyAnalysisAgent>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IEconomicsOverlay, EconomicsOverlay>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IHostApplicationInfoMessenger, ApplicationInfoMessenger>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IEnergyAnalysisMessenger, EnergyAnalysisMessenger>(new ContainerControlledLifetimeManager());
        }

        #endregion

        #region Privates

        private readonly IUnityContainer _container;

        #endregion
    }
}
