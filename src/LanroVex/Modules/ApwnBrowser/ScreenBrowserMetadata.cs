/*
 * Registers browser metadata for SCREEN blocks: a block entry holding default input and results
 * prog ids plus five CC paths, then five form nodes attached to it through its NodeId. The Input
 * and Results forms read their prog ids, and for Input the CC paths, back from the block entry, so
 * edits there carry over to them.
 */
using System.Diagnostics.CodeAnalysis;

using BelneLia.LanroVex.Localization;

namespace LanroVex.Modules.ApwnBrowser
{
    public static class ScreenBrowserMetadata
    {
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // A Mixed filter is used because the block has both an input form and a results form.
            BrowserBlockNodeMetadata screenMetadata = new BrowserBlockNodeMetadata("SCREEN")
            {
                DefaultFormProgId = "MMSCREEN.MMSCREEN_INPUT",
                FormFilter = BrowserFormType.Mixed,

                DefaultResultsFormProgId = "MMSCREEN.MMSCREEN_RESULT",
                CCPaths =
                      {
                          "SPEC",
                          "FUN1",
                          "FUN2",
                          "STRENG",
                          "DECKD"
                      }
            };
            catalog.RegisterMetadata(screenMetadata);

            // Ordinal 0 puts Input first, and its prog id and CCPaths are taken from
            // screenMetadata rather than repeated.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(screenMetadata.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = screenMetadata.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = screenMetadata.CCPaths
            });

            // This form uses its own prog id and only the BKOP and EODEF CC paths, not the block's
            // five.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(screenMetadata.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
            {
                Ordinal = 34,
                DefaultFormProgId = "MMMIXER.MMMIXER_BLOCKO",
                FormFilter = BrowserFormType.Input,
                CCPaths =
                {
                    "BKOP",
                    "EODEF",
                }
            });

            // Uses DefaultResultsFormProgId, so this form opens the block's results form rather
            // than its input form.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(screenMetadata.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 41,
                DefaultFormProgId = screenMetadata.DefaultResultsFormProgId,
                FormFilter = BrowserFormType.Results
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(screenMetadata.NodeId, "Stream Results", ApwnResources.BrowserStreamResults)
            {
                Ordinal = 61,
                DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummM",
                FormFilter = BrowserFormType.Results
            });

            // Same summary-grid parameters as the root Model Summary entry, listed in a different
            // order; the block's form ordinals 0, 34, 41, 61 and 63 leave gaps between them.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(screenMetadata.NodeId, "Model Summary", ApwnResources.BrowserModelSummary)
            {
                Ordinal = 63,
                DefaultFormProgId = "MMSummaryGrid.MMSummaryGrid_Main",
                FormFilter = BrowserFormType.Mixed,
                ExtraFormParameters =
                {
                    { "SGType", "Block" },
                    { "XMLObjFilter", "UnitOpt" },
                    { "MMHelpCode", 287 },
                    { "MMHelpFile", "userguide3.chm" }
                }
            });
        }
    }
}
