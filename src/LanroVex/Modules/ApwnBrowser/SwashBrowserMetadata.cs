/*
 * Registers the SWASH block node and then six forms under it. Each form names the block's NodeId
 * as its parent, the Input and Results forms reuse values read from the block node, and the
 * remaining forms set their own form ids and filters.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BelneLia.LanroVex.Localization;

namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// Sets up the metadata for all of the file browser nodes that make
    /// up the folder that appears beneath the root node of the file browser
    /// for a SWASH block.
    /// </summary>
    public static class SwashBrowserMetadata
    {
        /// <summary>
        /// Registers the SWASH file browser node metadata.
        /// </summary>
        /// <param name="catalog">
        /// The file browser metadata catalog that should be updated with the
        /// SWASH block file browser node metadata.
        /// </param>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // The node is built as BrowserBlockNodeMetadata but held in a BrowserNodeMetadata
            // variable. Its DefaultFormProgId, DefaultResultsFormProgId and CCPaths are read by
            // the Input and Results forms below.
            BrowserNodeMetadata swashMetadata = new BrowserBlockNodeMetadata("SWASH")
            {
                DefaultFormProgId = "MMSWASH.MMSWASH_INPUT",
                FormFilter = BrowserFormType.Mixed,
                DefaultResultsFormProgId = "MMSWASH.MMSWASH_RESULT",
                CCPaths = new Collection<string>() { "SPEC", "FLASHCM" },
            };

            catalog.RegisterMetadata(swashMetadata);

            // Input takes Ordinal 0 and copies the block's input form id and its SPEC and FLASHCM
            // CC paths. Edits made to those values on the block node therefore carry over to
            // Input.
            catalog.RegisterMetadata(
                new BrowserFormNodeMetadata(
                    swashMetadata.NodeId,
                    "Input",
                    ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = swashMetadata.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = swashMetadata.CCPaths,
            });

            // Results is registered second but carries Ordinal 41, which falls between Block
            // Options at 34 and EO Variables at 50. It opens the block's results form id.
            catalog.RegisterMetadata(
                new BrowserFormNodeMetadata(
                    swashMetadata.NodeId,
                    "Results",
                    ApwnResources.BrowserResults)
            {
                Ordinal = 41,
                DefaultFormProgId = swashMetadata.DefaultResultsFormProgId,
                FormFilter = BrowserFormType.Results,
            });

            // Block Options uses a form id from the MMMIXER library, with BKOP and EODEF as its CC
            // paths.
            catalog.RegisterMetadata(
                new BrowserFormNodeMetadata(
                    swashMetadata.NodeId,
                    "Block Options",
                    ApwnResources.BrowserBlockOptions)
                {
                    Ordinal = 34,
                    DefaultFormProgId = "MMMIXER.MMMIXER_BLOCKO",
                    FormFilter = BrowserFormType.Input,
                    CCPaths = new Collection<string>() { "BKOP", "EODEF" }
                });

            catalog.RegisterMetadata(
                new BrowserFormNodeMetadata(
                    swashMetadata.NodeId,
                    "EO Variables",
                    ApwnResources.BrowserEOVariables)
                {
                    Ordinal = 50,
                    DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                    FormFilter = BrowserFormType.Mixed,
                    IsEOForm = true,
                });

            // Stream Results uses Ordinal 61 and the Results filter, so it is a results-only form.
            catalog.RegisterMetadata(
                new BrowserFormNodeMetadata(
                    swashMetadata.NodeId,
                    "Stream Results",
                    ApwnResources.BrowserStreamResults)
                {
                    Ordinal = 61,
                    DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummMH",
                    FormFilter = BrowserFormType.Results,
                });

            // Model Summary passes four extra form parameters, one of them numeric, together with
            // a plot wizard rule. ProgId = { ... } is a collection initializer without new, so it
            // calls Add on the collection that ProgId already holds. ApwnPlotwizardRule must
            // therefore have created that collection, or the Add call fails.
            catalog.RegisterMetadata(
                new BrowserFormNodeMetadata(
                    swashMetadata.NodeId,
                    "Model Summary",
                    ApwnResources.BrowserModelSummary)
                {
                    Ordinal = 63,
                    DefaultFormProgId = "MMSummaryGrid.MMSummaryGrid_Main",
                    FormFilter = BrowserFormType.Mixed,
                    ExtraFormParameters = new Dictionary<string, object>()
                    {
                        { "SGType", "Block" },
                        { "XMLObjFilter", "UnitOpt" },
                        { "MMHelpCode", 287 },
                        { "MMHelpFile", "userguide3.chm" }
                    },
                    PlotwizardRules = new ApwnPlotwizardRule
                    {
                        IsHierarchy = true,
                        ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                        ContextPath = "",
                    }
                });
        }
    }
}
