/*
 * Registers the ESP block node with the given catalog, followed by five form nodes attached to it:
 * Input, Results, Stream Results, Block Options and Model Summary. There is no EO subtree. Input
 * and Results read their form ids, and Input its four CC paths, from the block node, so the block
 * has to be built first. Each node gets its own plot wizard rule listing a single manager.
 */
namespace LanroVex.Modules.ApwnBrowser
{
    using BelneLia.LanroVex.Localization;

    /// <summary>
    /// A static holder for Register with no fields.
    /// </summary>
    public static class EspBrowserMetadata
    {
        /// <summary>
        /// Makes six RegisterMetadata calls; a null catalog throws NullReferenceException at the
        /// first one.
        /// </summary>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // ProgId is filled through a nested collection initializer, which adds to the
            // collection the rule already holds, so that collection must exist once
            // ApwnPlotwizardRule is constructed.
            var esp = new BrowserBlockNodeMetadata("ESP")
            {
                DefaultFormProgId = "MMESP.MMESP_INPUT",
                FormFilter = BrowserFormType.Mixed,
                DefaultResultsFormProgId = "MMESP.MMESP_RESULT",
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "SIMULA",
                    "DIELEC",
                    "OPER",
                    "OUTSPEC"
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
            catalog.RegisterMetadata(esp);

            // Reads DefaultFormProgId and CCPaths from the finished block node, so this node gets
            // the same input form and the four paths SIMULA, DIELEC, OPER and OUTSPEC.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(esp.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = esp.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = esp.CCPaths,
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

            // Results sets no CC paths and uses whichever results form id the block node holds.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(esp.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 41,
                DefaultFormProgId = esp.DefaultResultsFormProgId,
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

            // Stream Results is registered before Block Options even though its Ordinal of 61 is
            // above Block Options' 34. Registration order and Ordinal order are therefore
            // independent here.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(esp.NodeId, "Stream Results", ApwnResources.BrowserStreamResults)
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

            // Block Options writes out its own form id and the two paths BKOP and EODEF rather
            // than reading anything from the block except its id.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(esp.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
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

            // The dictionary initializer calls Add, so a duplicate key would throw
            // ArgumentException. MMHelpCode is an int and the rest are strings.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(esp.NodeId, "Model Summary", ApwnResources.BrowserModelSummary)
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
