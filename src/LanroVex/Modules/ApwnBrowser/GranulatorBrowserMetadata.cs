/*
 * Registers GRANULATOR with the catalog as one block node followed by five form nodes that point
 * back to it through blockNode.NodeId. The Input node reuses the block's form ProgId and its
 * CCPaths property, and the Results node reuses the block's results ProgId. The other three nodes
 * use fixed forms. Every plot wizard rule in this registration names
 * WpfPLSOLID.RibbonPlotWizardMgr alone.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BelneLia.LanroVex.Localization;

namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>Registers the Apwn Browser tree metadata for GRANULATOR: each standard result sheet on its own sub-node.</summary>
    public static class GranulatorBrowserMetadata
    {
        /// <summary>
        /// With a null catalog, the first RegisterMetadata call throws NullReferenceException. A
        /// throw later in the sequence leaves the nodes before it registered.
        /// </summary>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // DefaultResultsFormProgId is set ahead of CCPaths. Order inside an object initializer
            // only matters if a setter reads another property, and the nodes below read these
            // values only after the block is fully built.
            BrowserBlockNodeMetadata blockNode = new BrowserBlockNodeMetadata("GRANULATOR")
            {
                DefaultFormProgId = "MMGranulator.MMGranulator_Input",
                FormFilter = BrowserFormType.Mixed,
                DefaultResultsFormProgId = "MMGranulator.MMGranulator_Result",
                CCPaths = new Collection<string>
                {
                    @"SPEC",
                    @"FLASH",
                    @"SPEC1",
                    @"GASLIQ",
                    @"FLASH",
                    @"PSD1",
                    @"PSDCOMA",
                    @"OVDISTC",
                    @"SUBLOCC"
                },
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId =
                    {
                        @"WpfPLSOLID.RibbonPlotWizardMgr"
                    },
                    ContextPath = @""
                }
            };
            // Child nodes below reuse this object's NodeId and ProgId values, so they are set
            // before any child is created.
            catalog.RegisterMetadata(blockNode);

            // Reads CCPaths from the block instead of listing paths itself, so the Input paths
            // follow whatever the block initializer holds.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, @"Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = blockNode.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = blockNode.CCPaths,
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId =
                    {
                        @"WpfPLSOLID.RibbonPlotWizardMgr"
                    },
                    ContextPath = @""
                }
            });
            // The Block Options form and its BKOP and EODEF paths are the same fixed values used
            // for every block in these registrations.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, @"Block Options", ApwnResources.BrowserBlockOptions)
            {
                Ordinal = 34,
                DefaultFormProgId = @"MMMIXER.MMMIXER_BLOCKO",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>
                {
                    @"BKOP",
                    @"EODEF"
                },
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId =
                    {
                        @"WpfPLSOLID.RibbonPlotWizardMgr"
                    },
                    ContextPath = @""
                }
            });
            // Takes the block's results ProgId, with the Results filter and no CCPaths.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, @"Results", ApwnResources.BrowserResults)
            {
                Ordinal = 41,
                DefaultFormProgId = blockNode.DefaultResultsFormProgId,
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId =
                    {
                        @"WpfPLSOLID.RibbonPlotWizardMgr"
                    },
                    ContextPath = @""
                }
            });
            // Opens the shared block-stream summary form instead of a GRANULATOR form.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, @"Stream Results", ApwnResources.BrowserStreamResults)
            {
                Ordinal = 61,
                DefaultFormProgId = @"MMBlkStrSum.MMBlkStrSum_SummM",
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId =
                    {
                        @"WpfPLSOLID.RibbonPlotWizardMgr"
                    },
                    ContextPath = @""
                }
            });
            // Mixed filter, like the block node. Of the four extra parameters, three are strings
            // and MMHelpCode is a boxed int, and a repeated key would make the Add-based
            // initializer throw ArgumentException.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, @"Model Summary", ApwnResources.BrowserModelSummary)
            {
                Ordinal = 63,
                DefaultFormProgId = @"MMSummaryGrid.MMSummaryGrid_Main",
                FormFilter = BrowserFormType.Mixed,
                ExtraFormParameters = new Dictionary<string, object>
                {
                    {
                        @"SGType",
                        @"Block"
                    },
                    {
                        @"XMLObjFilter",
                        @"UnitOpt"
                    },
                    {
                        @"MMHelpCode",
                        287
                    },
                    {
                        @"MMHelpFile",
                        @"userguide3.chm"
                    }
                },
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId =
                    {
                        @"WpfPLSOLID.RibbonPlotWizardMgr"
                    },
                    ContextPath = @""
                }
            });
        }
    }
}
