/*
 * Registers a "Datasheets" node under the root browser node, but only when an external
 * simulation-host assembly can be loaded from the shared plugins folder and one of its types can
 * be constructed. Register uses ReflectionInstance only as a presence probe: it discards the
 * created object, and any failure while loading or constructing leaves the node unregistered with
 * no error raised.
 */
using System;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.Infrastructure;

namespace LanroVex.Modules.ApwnBrowser
{
	/// <summary>
	/// Static class to register metadata for ABE browser nodes.
	/// </summary>
	public static class AbeBrowserMetadata
	{
		/// <summary>
		/// Registers the specified catalog.
		/// </summary>
		/// <param name="catalog">The catalog.</param>
		public static void Register(IApwnBrowserMetadataCatalog catalog)
		{
			var datasheetsMetadata = new AbeMetadata("RootNode", "Datasheets", "Datasheets")
										 {
											 Ordinal = 16,
											 FormFilter = BrowserFormType.Input,
											 DisplayText = ApwnResources.BrowserDatasheets
										 };
			// Any exception from the probe is swallowed, so a missing or broken plugin hides the
			// Datasheets node.
			try
			{
				var instance = ReflectionInstance();
				if (instance != null)
				{
                    catalog.RegisterMetadata(datasheetsMetadata);
				}
			}
			catch
			{
				// ignored
			}
		}

		/// <summary>
		/// Reflections the instance.
		/// </summary>
		/// <returns></returns>
		public static object ReflectionInstance()
		{
			const string SharedAssemblyPath = @"\ABE\BelneLia.ABE.SimulationHost.dll";

			const string SharedType = @"BelneLia.ABE.SimulationHost.SimulationHostControlParams";
			var reportHostAssembly = System.Reflection.Assembly.LoadFrom(
			SystemEnvironment.BelneLiaSharedPluginsFolder
			+ SharedAssemblyPath);
			if (reportHostAssembly == null)
			{
				return null;
			}

			// If the type is not found, GetType returns null and CreateInstance throws, and
			// Register's catch absorbs that.
			var reportHostParamsType = reportHostAssembly.GetType(SharedType);

			object[] parameters = { "Mapper", "/aspenONE.html#ABESimulationMapper?", true, false };
			var reportHost = Activator.CreateInstance(reportHostParamsType, parameters);

			return reportHost;
		}
	}
}
