/*
 * Registers the HYCYC block node with the given catalog, followed by five form nodes attached to
 * it through its NodeId. Input and Results read their form ids from the block, and Input also
 * reads its five CC paths. Only the Model Summary node sets a plot wizard rule.
 */
namespace LanroVex.Modules.ApwnBrowser
{
    using BelneLia.LanroVex.Localization;

    /// <summary>
    /// A static holder for Register with no fields.
    /// </summary>
    public static class HycycBrowserMetadata
    {
        /// <summary>
        /// Makes six RegisterMetadata calls; a null catalog throws NullReferenceException at the
        /// first one.
        /// </summary>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // Unlike the nodes below it, the block node sets no PlotwizardRules.
            var hycyc = new BrowserBlockNodeMetadata("HYCYC")
            {
                DefaultFormProgId = "MMHYCYC.MMHYCYC_INPUT",
                DefaultResultsFormProgId = "MMHYCYC.MMHYCYC_RESULT",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "SPEC",
                    "DIMENSPEC",
                    "RATIOSPEC",
                    "EFFSPEC",
                    "OUTSPEC"
                }
            };
            catalog.RegisterMetadata(hycyc);

            // Reads the block's input form id and its five CC paths, SPEC through OUTSPEC, after
            // the block has been initialized.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(hycyc.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = hycyc.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = hycyc.CCPaths
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(hycyc.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 41,
                DefaultFormProgId = hycyc.DefaultResultsFormProgId,
                FormFilter = BrowserFormType.Results
            });

            // Block Options writes out its own form id and the paths BKOP and EODEF.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(hycyc.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
            {
                Ordinal = 34,
                DefaultFormProgId = "MMMIXER.MMMIXER_BLOCKO",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "BKOP",
                    "EODEF"
                }
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(hycyc.NodeId, "Stream Results", ApwnResources.BrowserStreamResults)
            {
                Ordinal = 61,
                DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummM",
                FormFilter = BrowserFormType.Results
            });

            // This is the only node in the file with a plot wizard rule. Its ProgId is filled by a
            // nested initializer that adds to the rule's existing collection. A repeated key in
            // the dictionary would throw ArgumentException, and MMHelpCode is an int among string
            // values.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(hycyc.NodeId, "Model Summary", ApwnResources.BrowserModelSummary)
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
