/*
 * Registers the VSCRUB block and five form nodes beneath it with the catalog; it builds no EO
 * Modeling or Ports subtree. Every node, the block included, gets its own new plot wizard rule
 * listing the same two ProgIds in the same order. The Input and Results forms read their ProgIds,
 * and Input also its CCPaths, from the block node, so those values must be set in its initializer.
 */
using BelneLia.LanroVex.Localization;
using System.Collections.Generic;

namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// Contains the registration for an VScrub
    /// Browser node
    /// </summary>
    public static class VscrubBrowserMetadata
    {
        /// <summary>
        /// Registers the VScrub nodes
        /// with the catalog
        /// </summary>
        /// <param name="catalog">The catalog the nodes are registered with.</param>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // The ProgId initializer adds two entries by calling Add on the rule's existing
            // collection, so that collection must be non-null once the rule is constructed.
            var result = new BrowserBlockNodeMetadata("VSCRUB")
            {
                DefaultFormProgId = "MMVSCRUB.MMVSCRUB_INPUT",
                DefaultResultsFormProgId = "MMVSCRUB.MMVSCRUB_RESULT",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new System.Collections.ObjectModel.Collection<string>() { "SPEC", "OPERATE", "OUTSPEC" },
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLVSCRUB.RibbonPlotWizardMgr" },
                    ContextPath = PLSOLIDPlotWizardContextPath.Stream,
                }
            };
            catalog.RegisterMetadata(result);
            // Input at Ordinal 0 takes SPEC, OPERATE and OUTSPEC from the block node.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(result.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = result.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = result.CCPaths,
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLVSCRUB.RibbonPlotWizardMgr" },
                    ContextPath = PLSOLIDPlotWizardContextPath.Stream,
                }
            });
            // This Block Options lists only BKOP and EODEF, with no SMSPEC. It sits at Ordinal 34,
            // below Results at 41.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(result.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
            {
                Ordinal = 34,
                DefaultFormProgId = "MMMIXER.MMMIXER_BLOCKO",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>() { "BKOP", "EODEF" },
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLVSCRUB.RibbonPlotWizardMgr" },
                    ContextPath = PLSOLIDPlotWizardContextPath.Stream,
                }
            });

            // Results uses the block's DefaultResultsFormProgId and sets no ExtraFormParameters or
            // CCPaths.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(result.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 41,
                DefaultFormProgId = result.DefaultResultsFormProgId,
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLVSCRUB.RibbonPlotWizardMgr" },
                    ContextPath = PLSOLIDPlotWizardContextPath.Stream,
                }
            });
            // Stream Results and Model Summary use the same ProgIds and Ordinals (61, 63) as the
            // SSPLIT and VALVE registrations.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(result.NodeId, "Stream Results", ApwnResources.BrowserStreamResults)
            {
                Ordinal = 61,
                DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummM",
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLVSCRUB.RibbonPlotWizardMgr" },
                    ContextPath = PLSOLIDPlotWizardContextPath.Stream,
                }
            });
            // A new dictionary is built on each call. MMHelpCode is an int and the other three
            // values are strings.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(result.NodeId, "Model Summary", ApwnResources.BrowserModelSummary)
            {
                Ordinal = 63,
                DefaultFormProgId = "MMSummaryGrid.MMSummaryGrid_Main",
                FormFilter = BrowserFormType.Mixed,
                ExtraFormParameters = new Dictionary<string, object>
                {
                    { "SGType", "Block" },
                    { "XMLObjFilter", "UnitOpt" },
                    { "MMHelpCode", 287 },
                    { "MMHelpFile", "userguide3.chm" },
                },
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLVSCRUB.RibbonPlotWizardMgr" },
                    ContextPath = PLSOLIDPlotWizardContextPath.Stream,
                }
            });
        }
    }
}
