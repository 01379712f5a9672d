/*
 * Registers a CLASSIFIER block node and five form nodes under it, making one RegisterMetadata call
 * for each. The form nodes find their parent through blockNode.NodeId, and the Input and Results
 * nodes reuse the block's two ProgId properties. Unlike the other block registrations here, the
 * block's five CCPaths entries are written out a second time for the Input node instead of being
 * read from the block.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BelneLia.LanroVex.Localization;

namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>Registers the Apwn Browser tree metadata for CLASSIFIER: each standard result sheet on its own sub-node.</summary>
    public static class ClassifierBrowserMetadata
    {
        /// <summary>
        /// A null catalog fails with NullReferenceException at the first RegisterMetadata call. A
        /// throw partway through leaves the earlier nodes registered.
        /// </summary>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // Sets the input and results ProgIds that the Input and Results nodes read back, plus
            // the five CCPaths entries that the Input node repeats. Each node here builds its own
            // ApwnPlotwizardRule with new, so editing one node's rule leaves the others unchanged.
            BrowserBlockNodeMetadata blockNode = new BrowserBlockNodeMetadata("CLASSIFIER")
            {
                DefaultFormProgId = "MMClassifier.MMClassifier_Input",
                FormFilter = BrowserFormType.Mixed,
                DefaultResultsFormProgId = @"MMClassifier.MMClassifier_Result",
                CCPaths = new Collection<string>
                {
                    @"SPEC",
                    @"OUTSPEC",
                    @"CPSIZCU",
                    @"CPVELCU",
                    @"CPDENCU"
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
            // Must come before the child registrations only in the sense that they reuse this
            // object's NodeId and ProgIds, which are already set by this point.
            catalog.RegisterMetadata(blockNode);

            // The same five paths as the block, in a separate collection rather than
            // blockNode.CCPaths. An edit to the block's list has to be repeated here for the two
            // lists to stay equal.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, @"Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = blockNode.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>
                {
                    @"SPEC",
                    @"OUTSPEC",
                    @"CPSIZCU",
                    @"CPVELCU",
                    @"CPDENCU"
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
            // Block Options ignores the CLASSIFIER forms: it uses the shared MMMIXER block-options
            // form, with BKOP and EODEF as its only paths.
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
            // Ordinal 41 falls between Block Options (34) and Stream Results (61). The form comes
            // from blockNode.DefaultResultsFormProgId.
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
            // Uses the same block-stream summary form and Results filter as the Stream Results
            // nodes for the other blocks.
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
            // The four extra parameters are keyed by string. MMHelpCode goes in as an int, not a
            // string, so any code that reads it back gets a boxed int.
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
