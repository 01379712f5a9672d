/*
 * Registers the browser tree for CONSEP blocks: one block node with Mixed filtering, default input
 * and results forms, and CC paths, followed by six form children. Each child names the block's
 * NodeId as its parent, and Ordinal sets its place in the list, with input forms first and results
 * forms from 41 up.
 */
namespace LanroVex.Modules.ApwnBrowser
{
    using BelneLia.LanroVex.Localization;
    using Microsoft.Practices.Unity;
    using System.Collections.ObjectModel;
    using System.Windows;

    /// <summary>
    /// ASCD Browser Metadata
    /// </summary>
    public static class AscdBrowserMetadata
    {
        /// <summary>
        /// Register ASCD metadata to catalog
        /// </summary>
        /// <param name="catalog">Browser catalog</param>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // UnitOp block
            var ascd = new BrowserBlockNodeMetadata("CONSEP")
            {
                DefaultFormProgId = "MMConSep.MMConSep_Input",
                FormFilter = BrowserFormType.Mixed,
                DefaultResultsFormProgId = "MMConSep.MMConSep_Result",
                CCPaths = new Collection<string> { "SETUP", 
                    "SPEC", 
                    "COMPMAP"}
            };
            // The block goes into the catalog before its children, which refer to it through
            // ascd.NodeId.
            catalog.RegisterMetadata(ascd);

            // Input reuses the block's CCPaths collection instance instead of a copy, so both
            // share the same three paths.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(ascd.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = "MMConSep.MMConSep_Input",
                FormFilter = BrowserFormType.Input,
                CCPaths = ascd.CCPaths
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(ascd.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
            {
                Ordinal = 34,
                DefaultFormProgId = "MMConSep.MMConSep_Blocko",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> { "BKOP" }
            });

            // The Results form takes the block's DefaultResultsFormProgId, so changing the block's
            // results form also changes this node.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(ascd.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 41,
                DefaultFormProgId = ascd.DefaultResultsFormProgId,
                FormFilter = BrowserFormType.Results
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(ascd.NodeId, "Profile Plots", ApwnResources.BrowserProfilePlots)
            {
                Ordinal = 51,
                DefaultFormProgId = "MMConSep.MMConSep_ProfilePlot",
                FormFilter = BrowserFormType.Results
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(ascd.NodeId, "Stream Results", ApwnResources.BrowserStreamResults)
            {
                Ordinal = 61,
                DefaultFormProgId = "MMBLKSTRSUM.MMBLKSTRSUM_SUMMM",
                FormFilter = BrowserFormType.Results
            });

            // Model Summary is the only Mixed child and the only one given extra form parameters.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(ascd.NodeId, "Model Summary", ApwnResources.BrowserModelSummary)
            {
                Ordinal = 63,
                DefaultFormProgId = "MMSummaryGrid.MMSummaryGrid_Main",
                FormFilter = BrowserFormType.Mixed,
                ExtraFormParameters = new System.Collections.Generic.Dictionary<string, object>
                {
                    { "SGType", "Block" },
                    { "XMLObjFilter", "UnitOpt" },
                    { "MMHelpCode", 287},
                    { "MMHelpFile", "userguide3.chm" }
                }
            });
        }
    }
}
