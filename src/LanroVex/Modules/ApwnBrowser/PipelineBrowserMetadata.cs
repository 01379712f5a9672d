/*
 * Registers the browser tree for the PIPELINE block with the catalog passed in, in the same shape
 * as the PIPE registration. The block node is built first, then come form nodes keyed by its
 * NodeId and an EO Modeling node whose id is the block id plus ".EO Modeling". Three EO forms and
 * a Ports folder sit under that node, with a per-port child node under the folder. Setup and
 * Results read their form ids from the block node, Setup also reads its CCPaths, and EO Modeling
 * copies its StatusPanes. Each node gets a separate ApwnPlotwizardRule naming the same WpfPLSOLID
 * and WpfPLPIPELINE ribbon plot wizard managers.
 */
using BelneLia.LanroVex.Localization;
using System.Collections.ObjectModel;

namespace LanroVex.Modules.ApwnBrowser
{
    public static class PipelineBrowserMetadata
    {
        /// <summary>
        /// A null catalog throws NullReferenceException at the first RegisterMetadata call, before
        /// anything is registered. Calls run in source order, so an exception partway through
        /// leaves the earlier nodes already in the catalog.
        /// </summary>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // Its CCPaths list is the longest in this method, with 26 entries, and Setup reuses it
            // directly. Setup, Results and EO Modeling read values from this node. The object
            // initializer finishes before the assignment to pipeline, so those values are set by
            // the time the later nodes read them.
            BrowserBlockNodeMetadata pipeline = new BrowserBlockNodeMetadata("PIPELINE")
            {
                DefaultFormProgId = "MMPIPELINE.MMPIPELINE_SETUP",
                FormFilter = BrowserFormType.Mixed,
                DefaultResultsFormProgId = "MMPIPELINE.MMPIPELINE_RESULT",
                CCPaths = new Collection<string>()
                {
                    "EXCONN", "EXCONSEC", "EXTHERM", "EXEFF", "EXINDIA", "EXINOUT", "EXLTHETA", "EXMINSEG", "EXPGRID", "EXPRES",
                    "EXTAMB", "EXTEMP", "EXUVAL", "EXXYZ", "CONMAXT", "CONMAXP", "CONPMINMAX", "CONTMINMAX", "CONBLOREF", "CONCLFORM",
                    "CONINOUT", "CONINSAME", "CONINTERPOL", "EXOUTLETPT", "CONV1", "CONV2"
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLPIPELINE.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            };

            catalog.RegisterMetadata(pipeline);

            // Setup takes the block's DefaultFormProgId and CCPaths rather than literals, so it
            // follows any edit to the block node.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pipeline.NodeId, "Setup", ApwnResources.BrowserSetup)
            {
                Ordinal = 0,
                DefaultFormProgId = pipeline.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = pipeline.CCPaths,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLPIPELINE.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // Convergence sets no CCPaths, unlike the other input forms in this method. Its
            // Ordinal 5 lies between Setup at 0 and User Subroutines at 10.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pipeline.NodeId, "Convergence", ApwnResources.BrowserConvergence)
            {
                Ordinal = 5,
                DefaultFormProgId = "MMPIPELINE.MMPIPELINE_CONVER",
                FormFilter = BrowserFormType.Input,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLPIPELINE.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // Label and display resource are the plural "User Subroutines", while the PIPE and
            // PUMP registrations use the singular form.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pipeline.NodeId, "User Subroutines", ApwnResources.BrowserUserSubroutines)
            {
                Ordinal = 10,
                DefaultFormProgId = "MMPIPELINE.MMPIPELINE_SUBROU",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>()
                {
                    "EXHOLDUP", "EXPRESD"
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLPIPELINE.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // Results reads the block's DefaultResultsFormProgId, so that form id is defined only
            // on the block node.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pipeline.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 41,
                DefaultFormProgId = pipeline.DefaultResultsFormProgId,
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLPIPELINE.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // Stream Results uses the MMBlkStrSum form ending in SummMH, while PIPE uses SummM and
            // PUMP uses SummMW.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pipeline.NodeId, "Stream Results", ApwnResources.BrowserStreamResults)
            {
                Ordinal = 61,
                DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummMH",
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLPIPELINE.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // Registered after Results and Stream Results although its Ordinal 34 is lower than
            // theirs. Its CCPaths lack the GENBLKOP entry found in the PIPE block's Block Options.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pipeline.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
            {
                Ordinal = 34,
                DefaultFormProgId = "MMMIXER.MMMIXER_BLOCKO",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>()
                {
                    "BKOP", "SMSPEC", "EODEF"
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLPIPELINE.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // Grouping node for the EO entries, with the block id plus ".EO Modeling" as its id.
            // The EO forms and the Ports folder below use this NodeId as parent, so changing the
            // suffix moves the whole branch. StatusPanes is copied from the block as it stands
            // here; the block's initializer sets none.
            BrowserNodeMetadata pipelineEODiagramNode = new BrowserNodeMetadata(pipeline.NodeId + ".EO Modeling")
            {
                DisplayText = ApwnResources.BrowserEOModeling,
                Ordinal = 36,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // The form nodes get the block id as a constructor argument, but this node
                        // attaches through a matching rule whose MatchMethod is Always.
                        ParentNodeId = pipeline.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string>()
                {
                    "IVSPEC", "SGSPEC", "SGVAR1", "SGVAR2"
                },
                StatusPanes = pipeline.StatusPanes,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLPIPELINE.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            };

            catalog.RegisterMetadata(pipelineEODiagramNode);

            // Unlike the PIPE registration, EO Variables here has PlotwizardRules. It still sets
            // IsEOForm and uses MMFORMSVCLIB.EOTAB, the EO Modeling node's default form id.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pipelineEODiagramNode.NodeId, "EO Variables", ApwnResources.BrowserEOVariables)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                IsEOForm = true,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLPIPELINE.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // EO Input takes IVSPEC and Spec Groups takes SGSPEC, SGVAR1 and SGVAR2, which
            // together make up the EO Modeling node's CCPaths.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pipelineEODiagramNode.NodeId, "EO Input", ApwnResources.BrowserEOInput)
            {
                Ordinal = 3,
                DefaultFormProgId = "MMEOINPUT.MMEOINPUT_CONFIG",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>()
                {
                    "IVSPEC"
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLPIPELINE.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pipelineEODiagramNode.NodeId, "Spec Groups", ApwnResources.BrowserSpecGroups)
            {
                Ordinal = 5,
                DefaultFormProgId = "MMEOSPEC.MMEOSPEC_SPECGR",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>()
                {
                    "SGSPEC", "SGVAR1", "SGVAR2"
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLPIPELINE.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // The folder id is the EO Modeling id plus ".Ports", so for a block id X it is "X.EO
            // Modeling.Ports". It is the only node in this method with a RelativeDataPath,
            // "Subobjects.Ports".
            BrowserNodeMetadata pipelineEODiagram_PortsFolderNode = new BrowserNodeMetadata(pipelineEODiagramNode.NodeId + ".Ports")
            {
                DisplayText = ApwnResources.BrowserPorts,
                Ordinal = 7,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort_ObjMan",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = pipelineEODiagramNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                RelativeDataPath = "Subobjects.Ports",
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLPIPELINE.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            };

            catalog.RegisterMetadata(pipelineEODiagram_PortsFolderNode);

            // Its id appends ".Child" to the folder id. Its matching rule uses PerCxsChild where
            // the folder and EO Modeling use Always, and it sets no DisplayText or Ordinal.
            BrowserNodeMetadata pipelineEODiagram_PortsChildFolderNode = new BrowserNodeMetadata(pipelineEODiagram_PortsFolderNode.NodeId + ".Child")
            {
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = pipelineEODiagram_PortsFolderNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLPIPELINE.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            };

            catalog.RegisterMetadata(pipelineEODiagram_PortsChildFolderNode);

            // Registered last, with Ordinal 63, the highest in this method. Its extra parameters
            // match the PIPE and PUMP entries key for key, with MMHelpCode held as a boxed int and
            // the other values as strings.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pipeline.NodeId, "Model Summary", ApwnResources.BrowserModelSummary)
            {
                Ordinal = 63,
                DefaultFormProgId = "MMSummaryGrid.MMSummaryGrid_Main",
                FormFilter = BrowserFormType.Mixed,
                ExtraFormParameters = new System.Collections.Generic.Dictionary<string, object>()
                {
                    { "SGType", "Block" },
                    { "XMLObjFilter", "UnitOpt" },
                    { "MMHelpCode", 287 },
                    { "MMHelpFile", "userguide3.chm" }
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLPIPELINE.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });
        }
    }
}
