using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Unity;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.Visualisation.CommonShell;

namespace LanroVex.Modules.ApwnBrowser
{
	/// <summary>
	/// Module definition class for the Apwn Browser module. 
	/// </summary>
	[Module(ModuleName = "LanroVex.Modules.ApwnBrowser")]
	public class ApwnBrowserModule : IModule
	{
		/// <summary>
		/// References taken from the constructor and used only in Initialize.
		/// </summary>
		private IUnityContainer _container;
		private ICommonShellViewRegistry _viewRegistry;
		private IScreenFactoryCatalog _screenFactoryCatalog;

		/// <summary>
		/// Initializes a new instance of the <see cref="ApwnBrowserModule"/> class
		/// </summary>
		/// <param name="container">
		/// The unity container. All components registered in it are available for resolving with injection.
		/// </param>
		/// <param name="viewRegistry">The view registry.</param>
		/// <param name="screenFactoryCatalog">The screen factory catalog.</param>
		public ApwnBrowserModule(
			IUnityContainer container,
			ICommonShellViewRegistry viewRegistry,
			IScreenFactoryCatalog screenFactoryCatalog)
		{
			_container = container;
			_viewRegistry = viewRegistry;
			_screenFactoryCatalog = screenFactoryCatalog;
		}

		/// <summary>
		/// Method that gets called when the module is loaded.
		/// </summary>
		public void Initialize()
		{
			// Read once, so the flowsheet navigator is registered or not for the whole session.
			bool isPure = SystemEnvironment.IsAspenProperties;

			// One catalog instance is shared by everyone who resolves it, so all metadata
			// registrations land in the same catalog.
			_container.RegisterType<
				IApwnBrowserMetadataCatalog,
				ApwnBrowserMetadataCatalog
			>(new ContainerControlledLifetimeManager());

			// The properties navigator is always registered; the flowsheet navigator below is
			// added only when not running as properties-only.
			_viewRegistry.RegisterViewWithRegion(
				regionName: CommonShellRegions.NavigatorRegion,
				viewType: typeof(ApwnPropertiesNavigatorView));
			if (!isPure)
			{
				_viewRegistry.RegisterViewWithRegion(
							regionName: CommonShellRegions.NavigatorRegion,
							viewType: typeof(ApwnFlowsheetNavigatorView));
			}
		}
	}
}
