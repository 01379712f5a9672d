/*
 * Registers the FABFL block node with the given catalog, followed by five form nodes attached to
 * it through its NodeId. They are registered in the same order as their Ordinal values: Input 0,
 * Block Options 34, Results 41, Stream Results 61, Model Summary 63. Input and Results read their
 * form ids, and Input its CC paths, from the block node. Each node gets its own plot wizard rule
 * listing a single manager.
 */
namespace LanroVex.Modules.ApwnBrowser
{
    using BelneLia.LanroVex.Localization;

    /// <summary>
    /// A static holder for Register with no fields.
    /// </summary>
    public static class FabflBrowserMetadata
    {
        /// <summary>
        /// Makes six RegisterMetadata calls; a null catalog throws NullReferenceException at the
        /// first one.
        /// </summary>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // The four CC paths are SPEC, CMSPEC, EFF and OUTSPEC. ProgId uses a nested collection
            // initializer, which calls Add on the existing collection, so the rule must create
            // that collection itself.
            var fabfl = new BrowserBlockNodeMetadata("FABFL")
            {
                DefaultFormProgId = "MMFABFL.MMFABFL_INPUT",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "SPEC",
                    "CMSPEC",
                    "EFF",
                    "OUTSPEC"
                },
                DefaultResultsFormProgId = "MMFABFL.MMFABFL_RESULT",
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId =
                     {
                         "WpfPLSOLID.RibbonPlotWizardMgr"
                     },
                     ContextPath = "",
                }
            };
            catalog.RegisterMetadata(fabfl);

            // Copies the block's input form id and CC paths after the block is fully initialized,
            // so this node opens the same form with the same four paths.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(fabfl.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = fabfl.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = fabfl.CCPaths,
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId =
                     {
                         "WpfPLSOLID.RibbonPlotWizardMgr"
                     },
                     ContextPath = "",
                }
            });

            // Block Options sets its own form id and the two paths BKOP and EODEF rather than
            // reading them from the block.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(fabfl.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
            {
                Ordinal = 34,
                DefaultFormProgId = "MMMIXER.MMMIXER_BLOCKO",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "BKOP",
                    "EODEF"
                },
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId =
                     {
                         "WpfPLSOLID.RibbonPlotWizardMgr"
                     },
                     ContextPath = "",
                }
            });

            // Results takes the block's DefaultResultsFormProgId and sets no CC paths.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(fabfl.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 41,
                DefaultFormProgId = fabfl.DefaultResultsFormProgId,
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId =
                     {
                         "WpfPLSOLID.RibbonPlotWizardMgr"
                     },
                     ContextPath = "",
                }
            });

            // Stream Results uses a fixed form id that does not come from the block.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(fabfl.NodeId, "Stream Results", ApwnResources.BrowserStreamResults)
            {
                Ordinal = 61,
                DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummM",
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId =
                     {
                         "WpfPLSOLID.RibbonPlotWizardMgr"
                     },
                     ContextPath = "",
                }
            });

            // The dictionary initializer calls Add, so a repeated key would throw
            // ArgumentException when Register runs. MMHelpCode holds an int while the other three
            // values are strings.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(fabfl.NodeId, "Model Summary", ApwnResources.BrowserModelSummary)
            {
                Ordinal = 63,
                DefaultFormProgId = "MMSummaryGrid.MMSummaryGrid_Main",
                FormFilter = BrowserFormType.Mixed,
                ExtraFormParameters = new System.Collections.Generic.Dictionary<string, object>
                {
                    { "SGType", "Block" },
                    { "XMLObjFilter", "UnitOpt" },
                    { "MMHelpCode", 287 },
                    { "MMHelpFile", "userguide3.chm" }
                },
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId =
                     {
                         "WpfPLSOLID.RibbonPlotWizardMgr"
                     },
                     ContextPath = "",
                }
            });
        }
    }
}
