/*
 * Describes the CYCLONE block for the browser tree: a block node and six forms beneath it, each
 * passed to the catalog in turn. Next to the Input, Results, Block Options, Stream Results and
 * Model Summary forms, it adds a User Subroutine form. The block's NodeId, default form ids and
 * CCPaths are read back by the forms, so they are stated once. Each node gets its own plot wizard
 * rule with two ProgId entries, hierarchy on and an empty ContextPath.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BelneLia.LanroVex.Localization;

namespace LanroVex.Modules.ApwnBrowser
{
    public static class CycloneBrowserMetadata
    {
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // Ten CCPaths are defined here. The last one, SUBR1, is also the sole path of the User
            // Subroutine form, so it appears in both lists.
            var block = new BrowserBlockNodeMetadata("CYCLONE")
            {
                DefaultFormProgId = "MMCYCLONE.MMCYCLON_INPUT",
                FormFilter = BrowserFormType.Mixed,
                DefaultResultsFormProgId = "MMCYCLONE.MMCYCLON_RESULT",
                CCPaths =
                    new Collection<string>(new[]
                    {
                        "MAIN", "SIMULA", "DESIGN", "EFF", "DIME", "RATIO",
                        "CORR", "SOLIDSEP", "OUTSPEC", "SUBR1"
                    }),
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = {"WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLCYCLONE.RibbonPlotWizardMgr"},
                    ContextPath = ""
                }
            };

            // The forms below attach through block.NodeId, not through a repeated literal.
            catalog.RegisterMetadata(block);

            // Takes the block's full ten-path list and its input form id.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(block.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = block.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = block.CCPaths,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLCYCLONE.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // Ordinal 20 sits between Input's 0 and Block Options' 34, and its CCPaths hold only
            // SUBR1.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(block.NodeId, "User Subroutine",
                ApwnResources.BrowserUserSubroutine)
            {
                Ordinal = 20,
                DefaultFormProgId = "MMCyclone.MMCyclon_Subrou",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>(new[] { "SUBR1" }),
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLCYCLONE.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // Registered before Block Options even though its Ordinal of 41 is higher than Block
            // Options' 34, so code order and Ordinal order differ here.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(block.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 41,
                DefaultFormProgId = block.DefaultResultsFormProgId,
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLCYCLONE.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // Uses BKOP and EODEF like the CFUGE and CRUSHER Block Options forms, but not the
            // SMSPEC path that DISTL and SCFRAC add.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(block.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
            {
                Ordinal = 34,
                DefaultFormProgId = "MMMIXER.MMMIXER_BLOCKO",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>(new[] { "BKOP", "EODEF" }),
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLCYCLONE.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // Uses the same SummM summary form id as CFUGE.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(block.NodeId, "Stream Results",
                ApwnResources.BrowserStreamResults)
            {
                Ordinal = 61,
                DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummM",
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLCYCLONE.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // Help code 287 is an int value in an object-typed dictionary; the other entries are
            // strings.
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
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLCYCLONE.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });
        }

    }
}
