/*
 * Describes the CRUSHER block for the browser tree: a block node plus Input, Block Options,
 * Results, Stream Results and Model Summary forms, all registered into the given catalog. The form
 * nodes read the block's NodeId, default input and results form ids and CCPaths, so those values
 * are set once on the block. Every node gets a fresh plot wizard rule listing a single ProgId,
 * with hierarchy on and an empty ContextPath.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BelneLia.LanroVex.Localization;

namespace LanroVex.Modules.ApwnBrowser
{
    public static class CrusherBrowserMetadata
    {
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // Seven CCPaths are defined here and handed on to the Input form. ProgId is filled by
            // a collection initializer, which adds to the rule's existing list rather than
            // assigning a new one.
            var block = new BrowserBlockNodeMetadata("CRUSHER")
            {
                DefaultFormProgId = "MMCRUSHER.MMCRUSHER_INPUT",
                FormFilter = BrowserFormType.Mixed,
                DefaultResultsFormProgId = "MMCRUSHER.MMCRUSHER_RESULT",
                CCPaths =
                    new Collection<string>(new[] {"SPEC", "BWI", "SEL", "BFUN", "PSDCOMA", "OVDISTC", "SUBLOCC"}),
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId = {"WpfPLSOLID.RibbonPlotWizardMgr"},
                    ContextPath = ""
                }
            };

            // Registered before its forms, which link to it only through block.NodeId.
            catalog.RegisterMetadata(block);

            // Takes the block's CCPaths and default form id, so its path list matches the block's
            // seven entries.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(block.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = block.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = block.CCPaths,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // Block Options lists only BKOP and EODEF, independent of the block's paths.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(block.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
            {
                Ordinal = 34,
                DefaultFormProgId = "MMMIXER.MMMIXER_BLOCKO",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>(new[] { "BKOP", "EODEF" }),
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // Carries no CCPaths; its form id is the block's DefaultResultsFormProgId.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(block.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 41,
                DefaultFormProgId = block.DefaultResultsFormProgId,
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // The form id here ends in SummMW, unlike the SummM used for this node in the CFUGE
            // and CYCLONE registrations.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(block.NodeId, "Stream Results",
                ApwnResources.BrowserStreamResults)
            {
                Ordinal = 61,
                DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummMW",
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // MMHelpCode is stored as an int in the object-typed dictionary, while the other three
            // parameters are strings.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(block.NodeId, "Model Summary",
                ApwnResources.BrowserModelSummary)
            {
                Ordinal = 63,
                DefaultFormProgId = "MMSummaryGrid.MMSummaryGrid_Main",
                FormFilter = BrowserFormType.Mixed,
                ExtraFormParameters = new Dictionary<string, object>()
                {
                    {"SGType", "Block"},
                    {"XMLObjFilter", "UnitOpt"},
                    {"MMHelpCode", 287},
                    {"MMHelpFile", "userguide3.chm"}
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });
        }
    }
}
