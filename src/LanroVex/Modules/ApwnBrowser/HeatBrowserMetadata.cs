/*
 * Registers HEAT as a stream node with three form nodes beneath it: Input, Results and EO
 * Variables. It differs from the block files in that the HEAT node declares no CCPaths of its own,
 * so Input lists its own paths.
 */
namespace LanroVex.Modules.ApwnBrowser
{
    using System.Collections.ObjectModel;
    using BelneLia.LanroVex.Localization;

    /// <summary>
    /// Implements metadata for HEAT nodes and its associated sub-nodes.
    /// </summary>
    public static class HeatBrowserMetadata
    {
        /// <summary>
        /// Register the HEAT metadata.
        /// </summary>
        /// <param name="catalog">Browser Metadata Catalog object.</param>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            BrowserStreamNodeMetadata heatMetadata = new BrowserStreamNodeMetadata("HEAT")
            {
                DefaultFormProgId = "MMHEAT.MMHEAT_INPUT",
                FormFilter = BrowserFormType.Mixed,
                DefaultResultsFormProgId = "MMHEAT.MMHEAT_RESULT"
            };
            catalog.RegisterMetadata(heatMetadata);
            // Input has its own two CCPaths and is the only node in these files with
            // UseStatusForCompletion set.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(heatMetadata.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = heatMetadata.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,               
                CCPaths = new Collection<string> { "MN1", "LOAD" },
                UseStatusForCompletion = true
            });

            // Results takes ExtraFormParameters from the stream node's ExtraResultFormParameters,
            // which this method never sets.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(heatMetadata.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 1,
                DefaultFormProgId = heatMetadata.DefaultResultsFormProgId,
                ExtraFormParameters = heatMetadata.ExtraResultFormParameters,
                FormFilter = BrowserFormType.Results               
            });
 
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(heatMetadata.NodeId, "EO Variables", ApwnResources.BrowserEOVariables)
            {
                Ordinal = 50,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                IsEOForm = true
            });
            
        }
    }
}
