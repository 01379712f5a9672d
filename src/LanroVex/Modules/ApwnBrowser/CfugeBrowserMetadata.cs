/*
 * Describes the CFUGE block for the browser tree: one block node and five form nodes under it,
 * each handed to the catalog passed in. The block is built first so its NodeId, default input form
 * id, results form id and CCPaths can be read back and reused by the form nodes, which keeps those
 * values written in one place. Every node carries its own new plot wizard rule with the same two
 * ProgId entries, hierarchy switched on and an empty ContextPath.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BelneLia.LanroVex.Localization;

namespace LanroVex.Modules.ApwnBrowser
{
    public static class CfugeBrowserMetadata
    {
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // The eight CCPaths here are reused unchanged by the Input form. The ProgId braces
            // have no new, so by C# collection-initializer rules they call Add on the list the
            // ApwnPlotwizardRule already holds, which therefore must not be null.
            var block = new BrowserBlockNodeMetadata("CFUGE")
            {
                DefaultFormProgId = "MMCFUGE.MMCFUGE_INPUT",
                FormFilter = BrowserFormType.Mixed,
                CCPaths =
                    new Collection<string>(new[]
                    {
                        "SPEC", "CAKE", "CLASSPEC", "DELOQSPEC", "DECSPEC", "DISCSPEC", "PUSHSPEC", "OUTSPEC"
                    }),
                DefaultResultsFormProgId = "MMCFUGE.MMCFUGE_RESULT",
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLCFUGE.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            };

            // The form nodes below take their parent id from block.NodeId rather than repeating
            // the literal, so changing the constructor argument moves them all.
            catalog.RegisterMetadata(block);

            // Ordinal 0 is the lowest value among these forms; the later ones use 34, 41, 61 and
            // 63. Unlike the block's Mixed filter, this node is filtered as Input.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(block.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = block.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = block.CCPaths,
                PlotwizardRules = new ApwnPlotwizardRule()
                    {
                        IsHierarchy = true,
                        ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLCFUGE.RibbonPlotWizardMgr" },
                        ContextPath = ""
                    }
            });
                
            // Uses its own two-path list and a form id from the mixer module instead of values
            // taken from the block.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(block.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
            {
                Ordinal = 34,
                DefaultFormProgId = "MMMIXER.MMMIXER_BLOCKO",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>(new[] { "BKOP", "EODEF" }),
                PlotwizardRules = new ApwnPlotwizardRule()
                    {
                        IsHierarchy = true,
                        ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLCFUGE.RibbonPlotWizardMgr" },
                        ContextPath = ""
                    }
            });

            // Has no CCPaths, unlike the two Input-filtered forms above; its form id comes from
            // the DefaultResultsFormProgId set on the block.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(block.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 41,
                DefaultFormProgId = block.DefaultResultsFormProgId,
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule()
                    {
                        IsHierarchy = true,
                        ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLCFUGE.RibbonPlotWizardMgr" },
                        ContextPath = ""
                    }
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(block.NodeId, "Stream Results",
                ApwnResources.BrowserStreamResults)
            {
                Ordinal = 61,
                DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummM",
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule()
                    {
                        IsHierarchy = true,
                        ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLCFUGE.RibbonPlotWizardMgr" },
                        ContextPath = ""
                    }
            });

            // ExtraFormParameters is typed object, so MMHelpCode is stored as a boxed int while
            // the other three values are strings; anything reading it must cast accordingly.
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
                        ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLCFUGE.RibbonPlotWizardMgr" },
                        ContextPath = ""
                    }
            });
        }

    }
}
