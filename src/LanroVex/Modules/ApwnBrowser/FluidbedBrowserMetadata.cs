/*
 * Registers the FLUIDBED block node and five form nodes beneath it. The block and the first four
 * form nodes carry plot wizard rules naming two ProgIds, WpfPLSOLID first and then WpfPLFLUIDBED,
 * while the Model Summary node names only WpfPLSOLID. The Input node reuses the block's form
 * ProgId and its eleven CCPaths entries, and the Results node reuses the block's results ProgId.
 * The form nodes point to the block through blockNode.NodeId.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BelneLia.LanroVex.Localization;

namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>Registers the Apwn Browser tree metadata for FLUIDBED: each standard result sheet on its own sub-node.</summary>
    public static class FluidbedBrowserMetadata
    {
        /// <summary>
        /// Throws NullReferenceException on a null catalog at the first registration. Nodes
        /// registered before a failing call are not removed here.
        /// </summary>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // The only path list Input gets is the one written here, because Input reads
            // blockNode.CCPaths. Each ProgId collection initializer calls Add twice on the
            // collection the rule already holds, once for each plot wizard ProgId.
            BrowserBlockNodeMetadata blockNode = new BrowserBlockNodeMetadata("FLUIDBED")
            {
                DefaultFormProgId = "MMFLUBED.MMFLUBED_INPUT",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string>
                {
                    @"SPEC",
                    @"OPRSPEC",
                    @"GEOSPEC",
                    @"GASSPEC",
                    @"HEATSPEC",
                    @"CONVSPEC",
                    @"REACT",
                    @"PSD1",
                    @"PSDCOMA",
                    @"OVDISTC",
                    @"SUBLOCC"
                },
                DefaultResultsFormProgId = "MMFLUBED.MMFLUBED_RESULT",
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId =
                    {
                        @"WpfPLSOLID.RibbonPlotWizardMgr",
                        @"WpfPLFLUIDBED.RibbonPlotWizardMgr"
                    },
                    ContextPath = @""
                }
            };
            // Registering the block before its children matches how the children refer to it, by
            // the NodeId read from this object.
            catalog.RegisterMetadata(blockNode);

            // Takes both the form ProgId and the CCPaths from the block, so changing the block's
            // initializer changes what Input opens and lists.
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
                        @"WpfPLSOLID.RibbonPlotWizardMgr",
                        @"WpfPLFLUIDBED.RibbonPlotWizardMgr"
                    },
                    ContextPath = @""
                }
            });
            // Uses the same MMMIXER block-options form and the BKOP and EODEF paths as the other
            // blocks, and neither value depends on FLUIDBED.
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
                        @"WpfPLSOLID.RibbonPlotWizardMgr",
                        @"WpfPLFLUIDBED.RibbonPlotWizardMgr"
                    },
                    ContextPath = @""
                }
            });
            // Results-filtered at Ordinal 41, it opens the block's DefaultResultsFormProgId and
            // sets no CCPaths.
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
                        @"WpfPLSOLID.RibbonPlotWizardMgr",
                        @"WpfPLFLUIDBED.RibbonPlotWizardMgr"
                    },
                    ContextPath = @""
                }
            });
            // Opens a fixed block-stream summary form. Its rule still carries both FLUIDBED plot
            // wizard ProgIds.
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
                        @"WpfPLSOLID.RibbonPlotWizardMgr",
                        @"WpfPLFLUIDBED.RibbonPlotWizardMgr"
                    },
                    ContextPath = @""
                }
            });
            // Unlike the other five FLUIDBED rules, this node's plot wizard rule lists only
            // WpfPLSOLID. Its extra parameters are built with Add, so a duplicated key throws
            // ArgumentException while Register runs.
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
