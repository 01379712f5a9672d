/*
 * Builds one CFFILTER block node and five form nodes under it, handing each to the catalog as soon
 * as it is built. The form nodes reach their parent only through blockNode.NodeId. The Input and
 * Results nodes read their form ProgIds back from the block, so the block object must exist before
 * they are built. Every plot wizard rule in this registration names the single ProgId
 * WpfPLSOLID.RibbonPlotWizardMgr.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BelneLia.LanroVex.Localization;

namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>Registers the Apwn Browser tree metadata for CFFILTER: each standard result sheet on its own sub-node.</summary>
    public static class CfFilterBrowserMetadata
    {
        /// <summary>
        /// A null catalog throws NullReferenceException at the first RegisterMetadata call. If any
        /// later call throws, the nodes already registered stay registered, because nothing here
        /// undoes them.
        /// </summary>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // Holds both the input and the results form ProgIds, which the Input and Results nodes
            // read back instead of repeating the strings. ProgId = { ... } has no new, so it calls
            // Add on the collection the rule already exposes, and the rule must create that
            // collection itself.
            BrowserBlockNodeMetadata blockNode = new BrowserBlockNodeMetadata("CFFILTER")
            {
                DefaultFormProgId = "MMCFFILTER.MMCFFILTER_INPUT",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string>
                {
                    @"SPEC"
                },
                DefaultResultsFormProgId = "MMCFFILTER.MMCFFILTER_RESULT",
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
            // Registered before any child node, each of which names it only by NodeId.
            catalog.RegisterMetadata(blockNode);

            // Ordinal 0 is the lowest of the values used here (0, 34, 41, 61, 63). CCPaths is
            // taken from the block's property instead of a fresh list, so this node's paths are
            // whatever the block was given, here only SPEC.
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
            // Nothing here comes from blockNode: the MMMIXER block-options form and the BKOP and
            // EODEF paths are the same values the Classifier, Fluidbed and Granulator
            // registrations use.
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
            // Takes DefaultResultsFormProgId from the block and sets no CCPaths, unlike the two
            // Input-filtered nodes above.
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
            // Also Results-filtered, but it opens a fixed block-stream summary form instead of a
            // CFFILTER form.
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
            // ExtraFormParameters maps strings to objects, so 287 is stored as a boxed int while
            // the other three values are strings. The dictionary initializer calls Add, so a
            // repeated key would throw ArgumentException when Register runs.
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
