/*
 * Registers a HYBSENSOR node, with IgnoreChildPaths set, and its single Setup form.
 */
using BelneLia.LanroVex.Localization;

namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// Static class to register metadata for sensor browser nodes.
    /// </summary>
    public static class SensorBrowserMetadata
    {
        /// <summary>
        /// Registers the specified catalog.
        /// </summary>
        /// <param name="catalog">The catalog.</param>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // The node has a Mixed filter and one plot-wizard rule with IsHierarchy false, which
            // the Setup form reuses.
            var sensorNodeMetadata = new BrowserSensorNodeMetadata("HYBSENSOR") 
                                        {
                                            DefaultFormProgId = "MMSensor.MMSensor_Setup",
                                            FormFilter = BrowserFormType.Mixed,
                                            IgnoreChildPaths = true, 
                                            PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = false, ProgId = { "WpfHYBSENSOR.RibbonPlotWizardMgr" }, ContextPath = "" }
                                        };
            catalog.RegisterMetadata(sensorNodeMetadata);

            // Setup is at Ordinal 1 and keeps its node's Mixed filter rather than Input. It reuses
            // the node's DefaultFormProgId and PlotwizardRules object.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(sensorNodeMetadata.NodeId, "Setup", HybridModelsResources.BrowserSensorSetup)
                                        { Ordinal = 1, DefaultFormProgId = sensorNodeMetadata.DefaultFormProgId, FormFilter = BrowserFormType.Mixed, PlotwizardRules = sensorNodeMetadata.PlotwizardRules });
        }
    }
}
