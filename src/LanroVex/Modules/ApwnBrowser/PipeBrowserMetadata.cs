/*
 * Describes the browser tree for the PIPE block and registers each node with the catalog it is
 * given. The block node is built first because later nodes read from it. All of them take its
 * NodeId as parent id, Setup and Results take its form ids, Setup takes its CCPaths, and EO
 * Modeling takes its StatusPanes. Form nodes hang directly under the block id. The EO Modeling
 * node's id is the block id with ".EO Modeling" appended, and its Ports folder and per-port child
 * node extend that id further. Every node except the EO Variables form gets its own new
 * ApwnPlotwizardRule listing the same two plot wizard ProgIds.
 */
using BelneLia.LanroVex.Localization;
using System.Collections.ObjectModel;

namespace LanroVex.Modules.ApwnBrowser
{
    public static class PipeBrowserMetadata
    {
        /// <summary>
        /// A null catalog throws NullReferenceException at the first RegisterMetadata call, after
        /// the block node is built but before anything is registered. Calls run in source order, so
        /// an exception partway through leaves the earlier nodes already handed to the catalog.
        /// </summary>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // Root of the block's subtree. Setup reads this node's default form id and CCPaths,
            // Results reads its default results form id, and EO Modeling reads its StatusPanes, so
            // editing these values here changes those nodes too. ProgId uses a collection
            // initializer without new, which adds the two strings to the collection the new
            // ApwnPlotwizardRule already holds.
            BrowserBlockNodeMetadata pipe = new BrowserBlockNodeMetadata("PIPE")
            {
                DefaultFormProgId = "MMPIPE.MMPIPE_BASICI",
                FormFilter = BrowserFormType.Mixed,
                DefaultResultsFormProgId = "MMPIPE.MMPIPE_RESULT",
                CCPaths = new Collection<string>()
                {
                    "FG1", "PIPA", "TRM", "FLS", "FG2", "CONV1", "CONV2"
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLPIPE.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            };

            catalog.RegisterMetadata(pipe);

            // Setup takes the block's DefaultFormProgId and CCPaths instead of literal values, so
            // it follows any edit to the block node. Ordinal 0 is the lowest among the block's
            // direct children; the others use 10, 20, 32, 34, 36, 41, 61 and 63.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pipe.NodeId, "Setup", ApwnResources.BrowserSetup)
            {
                Ordinal = 0,
                DefaultFormProgId = pipe.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = pipe.CCPaths,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLPIPE.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // Advanced, User Subroutine, Dynamic and Block Options each carry their own literal
            // form id and a separate CCPaths list, independent of the block's list.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pipe.NodeId, "Advanced", ApwnResources.BrowserAdvanced)
            {
                Ordinal = 10,
                DefaultFormProgId = "MMPIPE.MMPIPE_ADVANC",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>()
                {
                    "TD1", "MT1", "OPT", "CALC"
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLPIPE.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pipe.NodeId, "User Subroutine", ApwnResources.BrowserUserSubroutine)
            {
                Ordinal = 20,
                DefaultFormProgId = "MMPIPE.MMPIPE_SUBROU",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>()
                {
                    "SUBR1", "SUBR2", "SUBR3"
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLPIPE.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pipe.NodeId, "Dynamic", ApwnResources.BrowserDynamic)
            {
                Ordinal = 32,
                DefaultFormProgId = "MMPIPE.MMPIPE_DYNAM",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>()
                {
                    "DYNCSH0"
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLPIPE.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // Block Options points at a form id from the MMMIXER family rather than MMPIPE, and
            // its CCPaths include GENBLKOP, which the PIPELINE block's Block Options list does
            // not.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pipe.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
            {
                Ordinal = 34,
                DefaultFormProgId = "MMMIXER.MMMIXER_BLOCKO",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>()
                {
                    "BKOP", "GENBLKOP", "SMSPEC", "EODEF"
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLPIPE.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // Grouping node for the EO entries, built with the plain BrowserNodeMetadata type. Its
            // id is the block id followed by ".EO Modeling", and the EO forms and the Ports folder
            // below use this NodeId as their parent, so changing the suffix moves the whole EO
            // branch. StatusPanes is copied from the block, whatever it holds at this point, since
            // the block's initializer sets none.
            BrowserNodeMetadata pipeEODiagramNode = new BrowserNodeMetadata(pipe.NodeId + ".EO Modeling")
            {
                DisplayText = ApwnResources.BrowserEOModeling,
                Ordinal = 36,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // Unlike the form nodes, which receive the block id as a constructor
                        // argument, this node attaches to the block through a matching rule whose
                        // MatchMethod is Always.
                        ParentNodeId = pipe.NodeId,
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
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLPIPE.RibbonPlotWizardMgr" },
                    ContextPath = ""
                },
                StatusPanes = pipe.StatusPanes
            };

            catalog.RegisterMetadata(pipeEODiagramNode);

            // The only node in this method without PlotwizardRules and the only one setting
            // IsEOForm. It uses MMFORMSVCLIB.EOTAB, the same default form id as the EO Modeling
            // node above.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pipeEODiagramNode.NodeId, "EO Variables", ApwnResources.BrowserEOVariables)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                IsEOForm = true
            });

            // EO Input and Spec Groups split the EO Modeling node's CCPaths between them: IVSPEC
            // goes here, and SGSPEC, SGVAR1 and SGVAR2 go to Spec Groups.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pipeEODiagramNode.NodeId, "EO Input", ApwnResources.BrowserEOInput)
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
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLPIPE.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pipeEODiagramNode.NodeId, "Spec Groups", ApwnResources.BrowserSpecGroups)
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
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLPIPE.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // The folder id is the EO Modeling id plus ".Ports", so for a block id X it becomes
            // "X.EO Modeling.Ports". It is the only node in this method with a RelativeDataPath,
            // set to "Subobjects.Ports".
            BrowserNodeMetadata pipeEODiagram_PortsFolderNode = new BrowserNodeMetadata(pipeEODiagramNode.NodeId + ".Ports")
            {
                DisplayText = ApwnResources.BrowserPorts,
                Ordinal = 7,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort_ObjMan",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = pipeEODiagramNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                RelativeDataPath = "Subobjects.Ports",
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLPIPE.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            };

            catalog.RegisterMetadata(pipeEODiagram_PortsFolderNode);

            // Node for the entries under the Ports folder. Its id adds ".Child" to the folder id,
            // for example "X.EO Modeling.Ports.Child". Its matching rule uses PerCxsChild where
            // the folder and EO Modeling nodes use Always, and it sets no DisplayText or Ordinal.
            BrowserNodeMetadata pipeEODiagram_PortsFolderChildNode = new BrowserNodeMetadata(pipeEODiagram_PortsFolderNode.NodeId + ".Child")
            {
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = pipeEODiagram_PortsFolderNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLPIPE.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            };

            catalog.RegisterMetadata(pipeEODiagram_PortsFolderChildNode);

            // Results reads the block's DefaultResultsFormProgId, so that form id is written only
            // once in this method. Results and Stream Results both use FormFilter Results and set
            // no CCPaths.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pipe.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 41,
                DefaultFormProgId = pipe.DefaultResultsFormProgId,
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLPIPE.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pipe.NodeId, "Stream Results", ApwnResources.BrowserStreamResults)
            {
                Ordinal = 61,
                DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummM",
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLPIPE.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // Extra form parameters are passed as a string-to-object dictionary. MMHelpCode is
            // stored as a boxed int while the other three values are strings, so code reading them
            // must cast each to its own type. The same four entries appear in the PIPELINE and
            // PUMP registrations.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pipe.NodeId, "Model Summary", ApwnResources.BrowserModelSummary)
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
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr", "WpfPLPIPE.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });
        }
    }
}
