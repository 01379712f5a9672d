/*
 * Module whose Initialize registers ComponentsGridDataRetriever in the Unity container as the
 * IMMScrollAreaMSDataRetriever named by the screen key.
 */
using System;
using BelneLia.LanroVex.MMControls;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Unity;
using ComponentsGridDataRetriever = BelneLia.LanroVex.Modules.ScrollAreaDataRetrievers.ComponentsGridDataRetriever;

namespace BelneLia.LanroVex.Modules.ScrollAreaDataRetrievers
{
    internal class ScrollAreaMSDataRetrieversModule : IModule
    {
        private const string ComponentsGridDataRetrieverKey = "MMComp_Spec_Input_Selection";

        private readonly IUnityContainer _container;

        public ScrollAreaMSDataRetrieversModule(IUnityContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }
            _container = container;
        }

        public void Initialize()
        {
            // The container-controlled lifetime returns one instance for this name, so its owner
            // and cached type converter are shared by every resolve.
            _container.RegisterType<IMMScrollAreaMSDataRetriever, ComponentsGridDataRetriever>(ComponentsGridDataRetrieverKey, new ContainerControlledLifetimeManager());
        }
    }
}
