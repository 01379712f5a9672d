/*
 * Registers the RSTOIC block type's browser tree with a metadata catalog in one Register call. The
 * tree has a block node, Setup, Convergence, Dynamic and Block Options input forms, an EO Modeling
 * branch with a Ports folder and a per-child port node, and Results, Stream Results and Model
 * Summary forms. Each node is built with an object initializer and registered at once. Each parent
 * is registered before any node that names its NodeId. Every node except the port child gets its
 * own rule object with the single WpfPLSOLID plot wizard ProgId.
 */
using System.Collections.Generic;
using BelneLia.LanroVex.Localization;

namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// Holds no state; each call to Register produces a fresh set of metadata objects.
    /// </summary>
    public static class RStoicBrowserMetadata
    {
        /// <summary>
        /// If catalog is null, the call fails at the first RegisterMetadata, once the block node
        /// object is built.
        /// </summary>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // The block lists 14 CCPaths and, unlike RGIBBS and RPLUG, does not include MAIN.
            // Setup takes this list, and Results takes DefaultResultsFormProgId from this object.
            // The property is set after CCPaths, but all initializer assignments finish before
            // blockNode is read.
            var blockNode = new BrowserBlockNodeMetadata("RSTOIC")
            {
                DefaultFormProgId = "MMRSTOIC.MMRSTOIC_SETUP",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "SPECIF",  // Specifications
                    "REAC",  // Reaction Extents
                    "HRXSTO",  // Heat Of Reaction
                    "PSD",  // PSD Decompositn
                    "CATTR",  // Catalyst Attribute
                    "COMCMB",  // COMBINATION
                    "HRXN",  // Heats of Reaction
                    "SELECT",  // INTELLI Decomp
                    "UTLRED",  // Utility
                    "PSDCOMA",  // PSD Comminution
                    "OVDISTC",  // Overall Size Distribution
                    "SUBLOCC",  // Substream Composition
                    "STRM1",  // Heat
                    "STRM2",  // Heat/Load
                },
                DefaultResultsFormProgId = "MMRSTOIC.MMRSTOIC_RESULT",
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            };

            // Registered first because every form node below passes blockNode.NodeId as its parent
            // id.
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

            // Convergence has no CCPaths of its own.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, "Convergence", ApwnResources.BrowserConvergence)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMRSTOIC.MMRSTOIC_CONVER",
                FormFilter = BrowserFormType.Input,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // Dynamic is Ordinal 32 here, where RGIBBS and RPLUG use 30. It lists four CCPaths.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, "Dynamic", ApwnResources.BrowserDynamic)
            {
                Ordinal = 32,
                DefaultFormProgId = "MMRSTOIC.MMRSTOIC_DYNAM",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "DYNSH2",  // Surface Model
                    "DYNCSH0",  // Control Panel
                    "DYNCSH1",  // Vessel Wall
                    "DYNCSH2"  // Internal Gas Phase
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

            // Block Options has five paths, including L2CP2, which the RGIBBS Block Options list
            // does not contain.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
            {
                Ordinal = 34,
                DefaultFormProgId = "MMRSTOIC.MMRSTOIC_BLOCKO",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "BKOP",
                    "GENBLKOP",
                    "SMSPEC",
                    "EODEF",
                    "L2CP2"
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
                        // The EO Modeling id is the block's NodeId followed by ".EO Modeling", so
                        // block "B" gives "B.EO Modeling". MatchMethod Always links the node to
                        // the block.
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

            // Its CCPaths are exactly the union of the lists for EO Input (IVSPEC) and Spec Groups
            // (SGSPEC, SGVAR1, SGVAR2). StatusPanes comes from the block node.
            catalog.RegisterMetadata(eoModelingNode);

            // EO Variables is the only form here with IsEOForm set. It has no CCPaths and uses the
            // EO Modeling node's own ProgId.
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

            // Within EO Modeling, the Ordinals run 1, 3, 5, 7 for EO Variables, EO Input, Spec
            // Groups and Ports.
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
                        // The Ports id is "B.EO Modeling.Ports" for block "B". This is the only
                        // node that sets RelativeDataPath.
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

            // The child id adds ".Child" to the Ports id. The node has no DisplayText, Ordinal or
            // PlotwizardRules.
            var portsChildNode = new BrowserNodeMetadata(portsNode.NodeId + ".Child")
            {
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // This is the only rule in this method that uses PerCxsChild rather than
                        // Always.
                        ParentNodeId = portsNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                }
            };

            // Registered after portsNode, whose NodeId its rule names.
            catalog.RegisterMetadata(portsChildNode);

            // Results reads its ProgId from the block node. Unlike the RGIBBS Results node, it
            // also carries PlotwizardRules.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNode.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 41,
                DefaultFormProgId = blockNode.DefaultResultsFormProgId,
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });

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

            // The dictionary uses object values because MMHelpCode is an int and the other entries
            // are strings. The same four entries appear in the RGIBBS and RPLUG Model Summary
            // nodes.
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
