/*
 * Registers a WORK stream node and three forms beneath it: Input, Results and EO Variables. The
 * stream node sets no CCPaths, so Input declares its own list. Results forwards the node's
 * ExtraResultFormParameters, which this method never assigns.
 */
using BelneLia.LanroVex.Localization;

namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// Browser node metadata used for "Work"
    /// </summary>
    public static class WorkBrowserMetadata
    {
        /// <summary>
        /// Registers the Work nodes
        /// with the catalog
        /// </summary>
        /// <param name="catalog">The catalog the nodes are registered with.</param>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // Unlike the other registrations shown, this root is a BrowserStreamNodeMetadata
            // rather than a block node.
            var result = new BrowserStreamNodeMetadata("WORK")
            {
                DefaultFormProgId = "MMWORK.MMWORK_INPUT",
                FormFilter = BrowserFormType.Mixed,
                DefaultResultsFormProgId = "MMWORK.MMWORK_RESULT"
            };
            catalog.RegisterMetadata(result);
            // Input is the only form here with UseStatusForCompletion set true, and its CCPaths
            // holds only MN1.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(result.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = result.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>(){ "MN1" },
                UseStatusForCompletion = true
            });
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(result.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 1,
                DefaultFormProgId = result.DefaultResultsFormProgId,
                ExtraFormParameters = result.ExtraResultFormParameters,
                FormFilter = BrowserFormType.Results
            });
            // EO Variables at Ordinal 50 is flagged IsEOForm and declares no CCPaths.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(result.NodeId, "EO Variables", ApwnResources.BrowserEOVariables)
            {
                Ordinal = 50,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                IsEOForm = true
            });
        }
    }
}
