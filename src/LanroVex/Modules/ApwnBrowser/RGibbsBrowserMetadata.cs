/*
 * Registers the browser tree for the RGIBBS block type with a metadata catalog. The tree has one
 * block node, its input, result and summary form nodes, and an EO Modeling branch that holds a
 * Ports folder and a per-child port node. All the work happens in one Register call, which builds
 * each metadata object with an object initializer and passes it straight to
 * catalog.RegisterMetadata. Child nodes name their parent by its NodeId, either as the first
 * constructor argument of a form node or through a matching rule's ParentNodeId. Each parent is
 * therefore built, and here also registered, before any node that names it.
 */
using System.Collections.Generic;
using BelneLia.LanroVex.Localization;

namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// Holds no state, so each call to Register builds and registers a new, separate set of
    /// metadata objects with the same NodeIds.
    /// </summary>
    public static class RGibbsBrowserMetadata
    {
        /// <summary>
        /// A null catalog fails at the first RegisterMetadata call, after the block node object is
        /// built but before anything is registered.
        /// </summary>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // Other nodes read several values from this object: Setup reads DefaultFormProgId and
            // CCPaths, Results reads DefaultResultsFormProgId, and EO Modeling reads StatusPanes.
            // Editing these values here therefore changes those nodes as well. The block itself
            // uses the Mixed filter, while its Setup form narrows this to Input.
            var blockNode = new BrowserBlockNodeMetadata("RGIBBS")
            {
                DefaultFormProgId = "MMRGIBBS.MMRGIBBS_SETUP",
                FormFilter = BrowserFormType.Mixed,
                DefaultResultsFormProgId = "MMRGIBBS.MMRGIBBS_RESULT",
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "MAIN",  // Setup
                    "PHASES",  // Phases
                    "KEY",  // Key Components
                    "PROD",  // Products
                    "REAC",  // Reactions

                    "UTLRED",  // Utility
                    "PSDCOMA",  // PSD Comminution
                    "OVDISTC",  // Overall Size Distribution
                    "SUBLOCC"  // Substream Composition
                },
                
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            };

            // Every form node below takes blockNode.NodeId as its parent id, so the block is
            // registered first.
            catalog.RegisterMetadata(blockNode);

            // Browser Form Nodes

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, "Setup", ApwnResources.BrowserSetup)
            {
                Ordinal = 0,
                DefaultFormProgId = blockNode.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = blockNode.CCPaths,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // The Ordinal values do not follow the order of these calls. Advanced is 20 and Block
            // Options is 34, but Dynamic, registered after them, is 30. Any ordering by Ordinal
            // therefore differs from the order of registration. Advanced has its own two CCPaths,
            // which are not in the block's list.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, "Advanced", ApwnResources.BrowserAdvanced)
            {
                Ordinal = 20,
                DefaultFormProgId = "MMRGIBBS.MMRGIBBS_ADVANC",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "ATOM",  // Element Balance
                    "ESTMT"  // Estimate
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // The four Block Options paths have no inline labels, unlike the other lists in this
            // method.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
            {
                Ordinal = 34,
                DefaultFormProgId = "MMRGIBBS.MMRGIBBS_BLOCKO",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "BKOP",
                    "GENBLKOP",
                    "SMSPEC",
                    "EODEF"
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // Dynamic has a single CCPath and Ordinal 30, which places it below Block Options (34)
            // even though it is registered later.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, "Dynamic", ApwnResources.BrowserDynamic)
            {
                Ordinal = 30,
                DefaultFormProgId = "MMRGIBBS.MMRGIBBS_DYNAM",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "DYNCSH0"  // Control Panel
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // EO Modeling

            var eoModelingNode = new BrowserNodeMetadata(blockNode.NodeId + ".EO Modeling")
            {
                DisplayText = ApwnResources.BrowserEOModeling,
                Ordinal = 36,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // The node id is the block's NodeId followed by ".EO Modeling", so a block
                        // id "B" gives "B.EO Modeling". This rule ties the node to the block with
                        // MatchMethod Always.
                        ParentNodeId = blockNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "IVSPEC",  // EO Input
                    "SGSPEC",  // Spec Groups
                    "SGVAR1",  // Spec Group 1
                    "SGVAR2",  // Spec Group 2
                },
                StatusPanes = blockNode.StatusPanes,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            };

            // The three EO form nodes and the Ports node read this NodeId, so the node is built
            // before them. Its CCPaths are exactly the union of the EO Input list (IVSPEC) and the
            // Spec Groups list (SGSPEC, SGVAR1, SGVAR2).
            catalog.RegisterMetadata(eoModelingNode);

            // EO Variables is the only form here that sets IsEOForm. It has no CCPaths and uses
            // the same ProgId as the EO Modeling node above it. Under EO Modeling the Ordinals run
            // 1, 3, 5, 7 for EO Variables, EO Input, Spec Groups and Ports.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoModelingNode.NodeId, "EO Variables", ApwnResources.BrowserEOVariables)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                IsEOForm = true,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoModelingNode.NodeId, "EO Input", ApwnResources.BrowserEOInput)
            {
                Ordinal = 3,
                DefaultFormProgId = "MMEOINPUT.MMEOINPUT_CONFIG",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "IVSPEC",  // Input
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoModelingNode.NodeId, "Spec Groups", ApwnResources.BrowserSpecGroups)
            {
                Ordinal = 5,
                DefaultFormProgId = "MMEOSPEC.MMEOSPEC_SPECGR",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "SGSPEC",
                    "SGVAR1",
                    "SGVAR2"
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // Ports

            var portsNode = new BrowserNodeMetadata(eoModelingNode.NodeId + ".Ports")
            {
                DisplayText = ApwnResources.BrowserPorts,
                Ordinal = 7,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort_ObjMan",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // The Ports id adds ".Ports" to the EO Modeling id, for example "B.EO
                        // Modeling.Ports". It is the only node in this method that sets
                        // RelativeDataPath.
                        ParentNodeId = eoModelingNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                RelativeDataPath = "Subobjects.Ports",
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            };

            catalog.RegisterMetadata(portsNode);

            // The child id adds ".Child" to the Ports id, giving "B.EO Modeling.Ports.Child". The
            // node sets no DisplayText, Ordinal or PlotwizardRules.
            var portsChildNode = new BrowserNodeMetadata(portsNode.NodeId + ".Child")
            {
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // This is the only matching rule in the method that uses PerCxsChild
                        // instead of Always.
                        ParentNodeId = portsNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                }
            };

            // Registered after portsNode, whose NodeId its matching rule names.
            catalog.RegisterMetadata(portsChildNode);

            // Results takes its ProgId from the block's DefaultResultsFormProgId and uses the
            // Results filter. Apart from the port child node, it is the only node in this method
            // built without PlotwizardRules.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 41,
                DefaultFormProgId = blockNode.DefaultResultsFormProgId,
                FormFilter = BrowserFormType.Results,
            });

            // The same Stream Results ProgId and Ordinal 61 appear in the RPLUG and RSTOIC
            // registrations.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, "Stream Results", ApwnResources.BrowserStreamResults)
            {
                Ordinal = 61,
                DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummMH",
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // The dictionary maps strings to object because MMHelpCode holds an int while the
            // other three values are strings. The RPLUG and RSTOIC Model Summary nodes carry the
            // same four entries.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, "Model Summary", ApwnResources.BrowserModelSummary)
            {
                Ordinal = 63,
                DefaultFormProgId = "MMSummaryGrid.MMSummaryGrid_Main",
                FormFilter = BrowserFormType.Mixed,
                ExtraFormParameters = new Dictionary<string, object>
                {
                    ["SGType"] = "Block",
                    ["XMLObjFilter"] = "UnitOpt",
                    ["MMHelpCode"] = 287,
                    ["MMHelpFile"] = "userguide3.chm"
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
