/*
 * Describes the browser tree for a BATCHOP block: one block node plus ten form child nodes, all
 * handed to the catalog as metadata. Each child is keyed to the block's NodeId and gets an
 * Ordinal, a form ProgId, a filter marking it as an input or results form, and sometimes a list of
 * CCPaths. The block node is built and registered first because every child needs its NodeId, and
 * the Setup child reuses the block's default form and CCPaths. One child uses a private subclass
 * so that it produces a different node type.
 */
using System.Collections.ObjectModel;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.Infrastructure;

namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// Static class to register metadata for batch op browser nodes.
    /// </summary>
    public static class BatchOpBrowserMetadata
    {
        /// <summary>
        /// Registers the specified catalog.
        /// </summary>
        /// <param name="catalog">The catalog.</param>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // The block's filter is Mixed because its children include both Input and Results
            // forms. Its DefaultFormProgId is the value the Setup child picks up below.
            // DefaultResultsFormProgId differs from the ProgId of the "Results" child further
            // down.
            var blockNodeMetadata = new BrowserBlockNodeMetadata("BATCHOP") 
                                        {
                                            DefaultFormProgId = "MMBATCHOP.MMBATCHOP_SETUP",
                                            FormFilter = BrowserFormType.Mixed,
                                            DefaultResultsFormProgId = "MMBATCHOP.MMBATCHOP_RESULT",
                                            CCPaths = new Collection<string>{"MAIN1", "RSPEC", "CONT", "CCOPER", "CCOPER1", "FUNCSP", "WASHSP"}, 
                                            PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = true, ProgId = { "WpfPLBatchOp.RibbonPlotWizardMgr", "WpfPLSOLID.RibbonPlotWizardMgr" }, ContextPath = "" }
                                        };
            catalog.RegisterMetadata(blockNodeMetadata);

            // Setup takes Ordinal 0 so it comes first. It reads DefaultFormProgId and CCPaths from
            // the block metadata instead of repeating the literals, and those values are read when
            // this line runs, so they must already be set on the block.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNodeMetadata.NodeId, "Setup", ApwnResources.BrowserSetup)
                                                                    {
                                                                        DisplayText = ApwnResources.BrowserSetup,
                                                                        FormFilter = BrowserFormType.Input,
                                                                        Ordinal = 0,
                                                                        DefaultFormProgId = blockNodeMetadata.DefaultFormProgId,
                                                                        CCPaths = blockNodeMetadata.CCPaths,
                                                                        PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = true, ProgId = { "WpfPLBatchOp.RibbonPlotWizardMgr", "WpfPLSOLID.RibbonPlotWizardMgr" }, ContextPath = "" }
                                                                    });

            // Heat Transfer is built with BrowserBatchOpFormNodeMetadata rather than
            // BrowserFormNodeMetadata, so its NodeType is BrowserBatchOpNode. The constructor's
            // display name is the raw "Heat Transfer", while DisplayText comes from the localized
            // resources.
            catalog.RegisterMetadata(new BrowserBatchOpFormNodeMetadata(blockNodeMetadata.NodeId, "Heat Transfer", "Heat Transfer")
                { 
                    DisplayText = ApwnResources.Navigation_BrowserHeatTransfer,
                    Ordinal = 2,
                    DefaultFormProgId = "MMBatchOp.MMBatchOp_HeatXfer",
                    FormFilter = BrowserFormType.Input,
                    CCPaths = new Collection<string> { "HTCONFIG", "HCAPSTGCHK", "HLOSSTGCHK", "HEATXFERCHK", "PSHTCHECK" },
                    PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = true, ProgId = { "WpfPLBatchOp.RibbonPlotWizardMgr", "WpfPLSOLID.RibbonPlotWizardMgr" }, ContextPath = "" }    
                });

            // Input children use ordinals 0 to 34 and results children 41 to 61, so by Ordinal
            // every input form sits below every result form. The gaps leave room to insert forms
            // without renumbering. Kinetics lists only "REAC".
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNodeMetadata.NodeId, "Kinetics", ApwnResources.BrowserKinetics)
                                        { 
                                            DisplayText = ApwnResources.BrowserKinetics,
                                            FormFilter = BrowserFormType.Input,
                                            Ordinal = 5,
                                            DefaultFormProgId = "MMBATCHOP.MMBatchOp_Kinetics",
                                            CCPaths = new Collection<string> { "REAC" },
                                            PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = true, ProgId = { "WpfPLBatchOp.RibbonPlotWizardMgr", "WpfPLSOLID.RibbonPlotWizardMgr" }, ContextPath = "" }    
                                        });

            // Convergence sets no CCPaths, and neither does Report below, so these two forms carry
            // none of their own.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNodeMetadata.NodeId, "Convergence", ApwnResources.BrowserConvergence)
                                        { 
                                            DisplayText = ApwnResources.BrowserConvergence,
                                            FormFilter = BrowserFormType.Input,
                                            Ordinal = 10,
                                            DefaultFormProgId = "MMBATCHOP.MMBATCHOP_Conver",
                                            PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = true, ProgId = { "WpfPLBatchOp.RibbonPlotWizardMgr", "WpfPLSOLID.RibbonPlotWizardMgr" }, ContextPath = "" }    
                                        });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNodeMetadata.NodeId, "Report", ApwnResources.BrowserReport)
                                        { 
                                            DisplayText = ApwnResources.BrowserReport,
                                            FormFilter = BrowserFormType.Input,
                                            Ordinal = 15,
                                            DefaultFormProgId = "MMBATCHOP.MMBATCHOP_REPORT",
                                            PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = true, ProgId = { "WpfPLBatchOp.RibbonPlotWizardMgr", "WpfPLSOLID.RibbonPlotWizardMgr" }, ContextPath = "" }    
                                        });

            // User Subroutine carries its own two CCPaths, "UPROF" and "HTSUB", which are separate
            // from the block's seven.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNodeMetadata.NodeId, "User Subroutine", ApwnResources.BrowserUserSubroutine)
                                        { 
                                            DisplayText = ApwnResources.BrowserUserSubroutine,
                                            Ordinal = 20,
                                            DefaultFormProgId = "MMBATCHOP.MMBATCHOP_USER",
                                            FormFilter = BrowserFormType.Input,
                                            CCPaths = new Collection<string> { "UPROF", "HTSUB" },
                                            PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = true, ProgId = { "WpfPLBatchOp.RibbonPlotWizardMgr", "WpfPLSOLID.RibbonPlotWizardMgr" }, ContextPath = "" }    
                                        });

            // Block Options sets no DisplayText, unlike most of its siblings, so only the display
            // name passed to the constructor labels it. It lists five CCPaths of its own and is
            // the last input form, at Ordinal 34.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNodeMetadata.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
                                        { 
                                            Ordinal = 34,
                                            DefaultFormProgId = "MMBATCHOP.MMBATCHOP_BLOCKO",
                                            FormFilter = BrowserFormType.Input,
                                            CCPaths = new Collection<string> { "BKOP", "GENBLKOP", "SMSPEC", "EODEF", "CHEMIDREQUIRED" },
                                            PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = true, ProgId = { "WpfPLBatchOp.RibbonPlotWizardMgr", "WpfPLSOLID.RibbonPlotWizardMgr" }, ContextPath = "" }    
                                        });

            // Results and Profiles use the Results filter with their own ProgIds; this one is not
            // the block's DefaultResultsFormProgId.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNodeMetadata.NodeId, "Results", ApwnResources.BrowserResults)
                                        { 
                                            DisplayText = ApwnResources.BrowserResults,
                                            Ordinal = 41,
                                            DefaultFormProgId = "MMBATCHOP.MMBatchOp_AdsResults",
                                            FormFilter = BrowserFormType.Results, 
                                            PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = true, ProgId = { "WpfPLBatchOp.RibbonPlotWizardMgr", "WpfPLSOLID.RibbonPlotWizardMgr" }, ContextPath = "" }    
                                        });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNodeMetadata.NodeId, "Profiles", ApwnResources.BrowserProfiles)
                                        { 
                                            DisplayText = ApwnResources.BrowserProfiles,
                                            Ordinal = 46,
                                            DefaultFormProgId = "MMBATCHOP.MMBATCHOP_AdsProfil",
                                            FormFilter = BrowserFormType.Results,
                                            PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = true, ProgId = { "WpfPLBatchOp.RibbonPlotWizardMgr", "WpfPLSOLID.RibbonPlotWizardMgr" }, ContextPath = "" }    
                                        });

            // Stream Results is a results form whose ProgId comes from a different component
            // prefix (MMBlkStrSum), and like Block Options it has no DisplayText. Every child here
            // gets its own new ApwnPlotwizardRule with the same two ProgIds and IsHierarchy true,
            // rather than sharing one instance.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNodeMetadata.NodeId, "Stream Results", ApwnResources.BrowserStreamResults)
                                        { 
                                            Ordinal = 61,
                                            DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummMH",
                                            FormFilter = BrowserFormType.Results,
                                            PlotwizardRules = new ApwnPlotwizardRule { IsHierarchy = true, ProgId = { "WpfPLBatchOp.RibbonPlotWizardMgr", "WpfPLSOLID.RibbonPlotWizardMgr" }, ContextPath = "" }    
                                        });
        }

        /// <summary>
        /// Private form-node metadata used only by the Heat Transfer child. It passes its arguments
        /// unchanged to BrowserFormNodeMetadata, and displayName defaults to null when omitted.
        /// </summary>
        private class BrowserBatchOpFormNodeMetadata : BrowserFormNodeMetadata
        {
            public BrowserBatchOpFormNodeMetadata(string parentNodeId, string formLocalId, string displayName = null) : base(parentNodeId, formLocalId, displayName)
            {          
            }

            /// <summary>
            /// Overriding NodeType is the only change from the base class, and it makes this form's
            /// node type BrowserBatchOpNode.
            /// </summary>
            public override System.Type NodeType => typeof(BrowserBatchOpNode);
        }
    }
}
