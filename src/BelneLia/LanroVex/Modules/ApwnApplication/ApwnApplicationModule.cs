/*
 * Registers the Apwn application's services and screen factories when the module loads, and
 * supplies a help-id binding converter and an app-config type. ApwnApplicationModule gets the
 * Unity container, view registry and screen factory catalog through its constructor and keeps them
 * in fields. Initialize then maps interfaces to implementations in the container and adds keyed
 * screen-creation delegates to the catalog. ApwnAppConfig, mapped to IAppConfig there, passes
 * registry-key checks on to SystemEnvironment.
 */
using System;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Unity;
using BelneLia.Visualisation.CommonShell;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.MMControls;
using BelneLia.CydaRa.CxsViewModel.ViewDataV2;
using System.Windows.Data;
using BelneLia.LanroVex.Modules.UnitsProvider;
using BelneLia.LanroVex.Modules.SimulationUnitsProvider;
using ValvoTec.Infrastructure;
using BelneLia.LanroVex.Modules.ApwnApplication;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    /// <summary>
    /// Provide valid helpid support.
    /// </summary>
    public class ValidHelpIdConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value or any value that is not a boxed int gives an empty helpId, so the
            // method returns null.
            int? helpId = value as int?;
            // A help id of 1 becomes null, and any other int is returned as it is. For example, 1
            // gives null and 42 gives 42.
            if (helpId.HasValue && helpId.Value == 1)
                return null;
            return helpId;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The converter works one way only, so any binding that writes back through it throws.
            throw new NotSupportedException();
        }
    }

    [Module(ModuleName = "BelneLia.LanroVex.Modules.ApwnApplication")]
    public class ApwnApplicationModule : IModule
    {
   
        /// <summary>
        /// Set once in the constructor and read in Initialize.
        /// </summary>
        IUnityContainer _container;
        ICommonShellViewRegistry _viewRegistry;
        IScreenFactoryCatalog _screenFactoryCatalog;
       
        public ApwnApplicationModule(IUnityContainer container, ICommonShellViewRegistry viewRegistry, IScreenFactoryCatalog screenFactoryCatalog)
        {
           _container = container;
            _viewRegistry = viewRegistry;
            _screenFactoryCatalog = screenFactoryCatalog;
        }

        public void Initialize()
        {
            // ContainerControlledLifetimeManager makes the container create one instance and hand
            // it out on every later resolve of this mapping.
            _container.RegisterType<IShellApplication, ApwnApplication>(new ContainerControlledLifetimeManager());

            _container.RegisterType<IApwnApplication, ApwnApplication>(new ContainerControlledLifetimeManager());

            // ApwnBJacWrapper is mapped under this interface and, on the next registration, under
            // IExchangerDesignProvider too.
            _container.RegisterType<IAplusBJACWrapper, ApwnBJacWrapper>(new ContainerControlledLifetimeManager());

            _container.RegisterType<Belnelia.ExchangerDesign.Infrastructure.IExchangerDesignProvider, ApwnBJacWrapper>(new ContainerControlledLifetimeManager());

            _container.RegisterType<IStreamGroupPresenter, StreamGroupPresenter>(new ContainerControlledLifetimeManager());

            _container.RegisterType<IAppConfig, ApwnAppConfig>(new ContainerControlledLifetimeManager());

            _container.RegisterType<IAdbUnitsProvider, APlusUnitsProvider>(new ContainerControlledLifetimeManager());

            _container.RegisterType<IHappDataAccessor, HappDataAccessor>(new ContainerControlledLifetimeManager());

            _container.RegisterType<IAdbTopProvider, AdbTopProvider>(new ContainerControlledLifetimeManager());

            // Each factory pairs a key from ScreenFactoryKeys with a static CreateScreen method.
            // The catalog can later build a screen from its key without referring to the view
            // type.
            _screenFactoryCatalog.RegisterScreenFactory(new DelegateScreenFactory(ValvoTec.Infrastructure.ScreenFactoryKeys.ApwnFormContentFactory, ApwnFormContentHost.CreateScreen));

            _screenFactoryCatalog.RegisterScreenFactory(new DelegateScreenFactory(ValvoTec.Infrastructure.ScreenFactoryKeys.MessageViewFactory, ValvoTec.Modules.ApwnApplication.MessagesView.CreateScreen));

            _screenFactoryCatalog.RegisterScreenFactory(new DelegateScreenFactory(ValvoTec.Infrastructure.ScreenFactoryKeys.ViewModelDumpFactory, ApwnViewModelDump.CreateScreen));

            _screenFactoryCatalog.RegisterScreenFactory(new DelegateScreenFactory(ValvoTec.Infrastructure.ScreenFactoryKeys.PromptViewFactory, ValvoTec.Modules.ApwnApplication.PromptView.CreateScreen));

            _screenFactoryCatalog.RegisterScreenFactory(new DelegateScreenFactory(ValvoTec.Infrastructure.ScreenFactoryKeys.ApwnPlotScreenFactory, ApwnPfsPlotHost.CreateScreen));

            _screenFactoryCatalog.RegisterScreenFactory(new DelegateScreenFactory(ValvoTec.Infrastructure.ScreenFactoryKeys.ApwnPlotWizardScreenFactory, ApwnPfsPlotWizardHost.CreateScreen));

            _screenFactoryCatalog.RegisterScreenFactory(new DelegateScreenFactory(ValvoTec.Infrastructure.ScreenFactoryKeys.TdeEvaluateResultScreenFactory, BelneLia.LanroVex.Modules.ApwnDialogs.TDEResultView.CreateScreen));

            _screenFactoryCatalog.RegisterScreenFactory(new DelegateScreenFactory(ValvoTec.Infrastructure.ScreenFactoryKeys.Apwn3DPlotScreenFactory, Apwn3DPlotHost.CreateScreen));

            _screenFactoryCatalog.RegisterScreenFactory(new DelegateScreenFactory(ValvoTec.Infrastructure.ScreenFactoryKeys.ApwnTimePlotScreenFactory, ApwnPfsTimePlotHost.CreateScreen));

            // The name lets this add-in sit beside other IShellRibbonAddIn registrations. With no
            // lifetime manager given, Unity builds a new instance on each resolve.
            _container.RegisterType<IShellRibbonAddIn, PlotContextualRibbonGroupAddIn>("PlotContextualRibbonGroupAddIn");
        }
    }

    public class ApwnAppConfig: IAppConfig
    {
        public bool IsRegistryOpen(string registryKey)
        {
            // Returns whatever SystemEnvironment.IsMmgIniKeyOpen reports for the key, with no
            // checks of its own.
            return SystemEnvironment.IsMmgIniKeyOpen(registryKey);
        }
    }
}
