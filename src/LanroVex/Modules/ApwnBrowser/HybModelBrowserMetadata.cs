/*
 * Registers a HYBMODEL block node and four form children ordered 1 to 4: equipment input, block
 * options, equipment results and stream results. Unlike the batch-op rules, the plot-wizard rule
 * here has IsHierarchy false. It is created once on the block and handed to the equipment input
 * and results forms, while block options and stream results get none.
 */
using System.Collections.ObjectModel;
using BelneLia.LanroVex.Localization;

namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// Static class to register metadata for hyb model browser nodes.
    /// </summary>
    public static class HybModelBrowserMetadata
    {
        /// <summary>
        /// Registers the specified catalog.
        /// </summary>
        /// <param name="catalog">The catalog.</param>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // The filter is Mixed because the children include both Input and Results forms. The
            // CCPaths "SPEC" and "FLSP" are reused by Equipment-Input.
            var blockNodeMetadata = new BrowserBlockNodeMetadata("HYBMODEL") 
                                        { DefaultFormProgId = "MMEquipment.MMEquipment_Input", 
                                          DefaultResultsFormProgId = "MMEquipment.MMEquipment_Results",
                                          FormFilter = BrowserFormType.Mixed,
                                          CCPaths = new Collection<string> { "SPEC", "FLSP" },
                                          PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = false, ProgId = { "WpfHYBMODEL.RibbonPlotWizardMgr" }, ContextPath = "" }
                                        };
            catalog.RegisterMetadata(blockNodeMetadata);

            // Equipment-Input repeats the block's default ProgId as a literal, so the two must be
            // edited together to stay equal. Its display text comes from HybridModelsResources
            // rather than ApwnResources.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNodeMetadata.NodeId, "Equipment-Input", HybridModelsResources.BrowserEquipmentInput)
                                        { Ordinal = 1,  DefaultFormProgId = "MMEquipment.MMEquipment_Input", FormFilter = BrowserFormType.Input, CCPaths = blockNodeMetadata.CCPaths, PlotwizardRules = blockNodeMetadata.PlotwizardRules });

            // Block Options sets neither CCPaths nor PlotwizardRules, so it carries none of the
            // block's paths or plot settings.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNodeMetadata.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
                                        { Ordinal = 2, DefaultFormProgId = "MMEquipment.MMEquipment_Blocko", FormFilter = BrowserFormType.Input});

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNodeMetadata.NodeId, "Equipment-Results", HybridModelsResources.BrowserEquipmentResults)
                                        { Ordinal = 3, DefaultFormProgId = "MMEquipment.MMEquipment_Results", FormFilter = BrowserFormType.Results, PlotwizardRules = blockNodeMetadata.PlotwizardRules });

            // Stream Results uses "MMBlkStrSum_SummMHW", not the "_SummMH" ProgId used by the
            // batch-op block.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNodeMetadata.NodeId, "Stream Results", ApwnResources.BrowserStreamResults)
                                        { Ordinal = 4, DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummMHW", FormFilter = BrowserFormType.Results });
        }
    }
}
