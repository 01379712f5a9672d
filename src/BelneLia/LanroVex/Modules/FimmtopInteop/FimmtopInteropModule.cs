/*
 * A Prism module whose Initialize registers ComplexCxsPathPreprocessor as the singleton
 * implementation of the managed path-preprocessor interface. One instance, together with its
 * cached stream-report preprocessor, is then shared by every consumer that resolves it.
 */
using System;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Unity;

namespace BelneLia.LanroVex.Modules.FimmtopInteop
{
    [Module(ModuleName = FimmtopInteropModule.ModuleName)]
    internal class FimmtopInteropModule : IModule
    {
        public const string ModuleName = "BelneLia.LanroVex.Modules.FimmtopInteop.FimmtopInteropModule";

        private readonly IUnityContainer _unityContainer;

        public FimmtopInteropModule(IUnityContainer unityContainer)
        {
            _unityContainer = unityContainer ?? throw new ArgumentNullException("unityContainer");
        }

        public void Initialize()
        {
            _unityContainer.RegisterType<FimmtopForManaged.IComplexCxsPathPreprocessor, ComplexCxsPathPreprocessor>(
                new ContainerControlledLifetimeManager()
            );
        }
    }
}
