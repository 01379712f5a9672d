/*
 * Registers the FILTER block node with the given catalog, followed by five form nodes attached to
 * it: Input, Results, Stream Results, Block Options and Model Summary. Input and Results read
 * their form ids, and Input its six CC paths, from the block node, so the block is built first.
 * Each node gets its own plot wizard rule listing a single manager.
 */
namespace LanroVex.Modules.ApwnBrowser
{
    using BelneLia.LanroVex.Localization;

    /// <summary>
    /// A static holder for Register with no fields.
    /// </summary>
    public static class FilterBrowserMetadata
    {
        /// <summary>
        /// Makes six RegisterMetadata calls; a null catalog throws NullReferenceException at the
        /// first one, after the block node is built.
        /// </summary>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // The block holds six CC paths, from SPEC through STRMSP, which the Input node reads.
            // ProgId is filled through a nested collection initializer that adds to the rule's
            // existing collection, so that collection must be non-null once ApwnPlotwizardRule is
            // constructed.
            var filter = new BrowserBlockNodeMetadata("FILTER")
            {
                DefaultFormProgId = "MMFILTER.MMFILTER_INPUT",
                FormFilter = BrowserFormType.Mixed,
                DefaultResultsFormProgId = "MMFILTER.MMFILTER_RESULT",
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "SPEC",
                    "CAKESP",
                    "WASHSP",
                    "DELIQSP",
                    "OUTSPEC",
                    "STRMSP"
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
            };
            catalog.RegisterMetadata(filter);

            // Takes DefaultFormProgId and CCPaths from the finished block, so this node opens the
            // block's input form with the same six paths.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(filter.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = filter.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = filter.CCPaths,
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

            // Results sets no CC paths and uses the block's results form id.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(filter.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 41,
                DefaultFormProgId = filter.DefaultResultsFormProgId,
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


            // Stream Results and Results are registered before Block Options, although Block
            // Options has the lower Ordinal of 34; registration order does not follow Ordinal
            // here.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(filter.NodeId, "Stream Results", ApwnResources.BrowserStreamResults)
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

            // Block Options sets its own form id and the paths BKOP and EODEF; only its parent id
            // comes from the block.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(filter.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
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

            // A repeated key in this dictionary initializer would throw ArgumentException at run
            // time. MMHelpCode is an int, so values cannot all be read as strings.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(filter.NodeId, "Model Summary", ApwnResources.BrowserModelSummary)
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
