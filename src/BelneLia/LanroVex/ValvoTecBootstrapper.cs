/*
 * Sets up application startup on top of CommonShellBootstrapper: it returns the logger passed to
 * its constructor, registers default screen factory and screen converter catalogs before the base
 * container setup, and supplies the module catalog.
 */
using CommonShellExt = BelneLia.Engineering.CommonShellExtensions.Compability;
using AP_Compability = BelneLia.Engineering.CommonShellExtensions.Compability;
using Microsoft.Practices.Composite.Logging;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Composite.Presentation.Events;
using Microsoft.Practices.Unity;
using BelneLia.Visualisation.CommonShell;

namespace BelneLia.LanroVex
{
    public class ValvoTecBootstrapper : CommonShellBootstrapper
    {
        private ILoggerFacade _logger;

        /// <summary>
        /// Constructor
        /// </summary>
        public ValvoTecBootstrapper(ILoggerFacade logger)
            : base()
        {
            _logger = logger;
        }

        protected override ILoggerFacade LoggerFacade
        {
            get { return _logger; }
        }

        protected override void ConfigureContainer()
        {
            // RegisterTypeIfMissing leaves any mapping already in the container; the true argument
            // registers the type as a singleton, and both run before base.ConfigureContainer so
            // they are already in place when it runs.
            RegisterTypeIfMissing(typeof(IScreenFactoryCatalog), typeof(ApwnScreenFactoryCatalog), true);
            RegisterTypeIfMissing(typeof(CommonShellExt.IScreenConverterCatalog), typeof(CommonShellExt.ScreenConverterCatalog), true);

            base.ConfigureContainer();
        }

        protected override IModuleCatalog GetModuleCatalog()
        {
            // A new catalog is built on each call, given the bootstrapper's Unity container.
            return new ValvoTecModuleCatalog(Container);
        }
    }
}
