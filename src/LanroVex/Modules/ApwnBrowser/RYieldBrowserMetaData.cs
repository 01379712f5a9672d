/*
 * Registers the browser tree for the RYIELD block: a block node with its input, results and
 * summary forms, plus an EO Modeling subtree that holds its own forms, a Ports node and a
 * per-child port node. Each child node's NodeId is built by appending a suffix to its parent's
 * NodeId, and the same parent id is written into the child's matching rule, so the two must stay
 * in step. Every node except the per-child port node gets its own new ApwnPlotwizardRule with
 * identical settings. The Setup form reuses the block's default ProgId and CCPaths.
 */
using System.Collections.Generic;
using BelneLia.LanroVex.Localization;

namespace LanroVex.Modules.ApwnBrowser
{
    public static class RYieldBrowserMetaData
    {
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // Setup reads this node's DefaultFormProgId and CCPaths. The Results form further down
            // writes the same ProgId string literally instead of reading DefaultResultsFormProgId,
            // so changing the results ProgId means editing both places.
            var ryieldBlockNode = new BrowserBlockNodeMetadata("RYIELD")
            {
                DefaultFormProgId = @"MMRYIELD.MMRYIELD_SETUP",
                FormFilter = BrowserFormType.Mixed,
                DefaultResultsFormProgId = @"MMRYIELD.MMRYIELD_RESULT",
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                    {
                        "MAIN",
                        "YIELD",
                        "PSD",
                        "CATTR",
                        "LUMP1",
                        "UTLRED",
                        "PSDCOMA",
                        "OVDISTC",
                        "SUBLOCC",
                        "STRM1",
                        "STRM2"
                    },
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId = {"WpfPLSOLID.RibbonPlotWizardMgr"},
                    ContextPath = ""
                }
            };

            // ryieldBlockNode.NodeId is the parent id for every block-level form and for the EO
            // Modeling node's matching rule below.
            catalog.RegisterMetadata(ryieldBlockNode);

            //Setup Browser 
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(ryieldBlockNode.NodeId, "Setup", BelneLia.LanroVex.Localization.ApwnResources.BrowserSetup)
            {
                DisplayText = BelneLia.LanroVex.Localization.ApwnResources.BrowserSetup,
                Ordinal = 0,
                DefaultFormProgId = ryieldBlockNode.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = ryieldBlockNode.CCPaths,
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId = {"WpfPLSOLID.RibbonPlotWizardMgr"},
                    ContextPath = ""
                }
            });
            // Assay Analysis has its own list of eleven CC paths, none of them shared with the
            // block's list, and ordinal 1 follows Setup's 0.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(ryieldBlockNode.NodeId, "Assay Analysis", BelneLia.LanroVex.Localization.ApwnResources.BrowserAssayAnalysis)
            {
                DisplayText = BelneLia.LanroVex.Localization.ApwnResources.BrowserAssayAnalysis,
                Ordinal = 1,
                DefaultFormProgId = @"MMRYIELD.MMRYIELD_ASSAYA",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                            {
                                "CPOCPCHAR",
                                "CPOCPCH2",
                                "CPOCPCH3",
                                "CPOCPCH4",
                                "CPOCTBPCUR",
                                "CPOCGRAVCUR",
                                "CPOCAPICUR",
                                "CPOCMWCUR",
                                "CPOCPPCUR",
                                "CPOCVCCUR",
                                "CPOCSUB"
                            },
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId = {"WpfPLSOLID.RibbonPlotWizardMgr"},
                    ContextPath = ""
                }
            });

            // Lists a single CC path, USER. The trailing comma is allowed by C# and adds no entry.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(ryieldBlockNode.NodeId, "User Subroutine", BelneLia.LanroVex.Localization.ApwnResources.BrowserUserSubroutine)
            {
                DisplayText = BelneLia.LanroVex.Localization.ApwnResources.BrowserUserSubroutine,
                Ordinal = 2,
                DefaultFormProgId = @"MMRYIELD.MMRYIELD_USER",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                            {
                                "USER",
                            },
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId = {"WpfPLSOLID.RibbonPlotWizardMgr"},
                    ContextPath = ""
                }
            });
            // Among the block's Input forms, Dynamic is the only one that does not set DisplayText
            // explicitly. Its ordinal 30 leaves a gap after User Subroutine's 2.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(ryieldBlockNode.NodeId, "Dynamic", BelneLia.LanroVex.Localization.ApwnResources.BrowserDynamic)
            {
                Ordinal = 30,
                DefaultFormProgId = @"MMRYIELD.MMRYIELD_DYNAM",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                            {
                                "DYNSH0",
                                "DYNSH1",
                                "DYNSH2",
                                "DYNCSH0",
                                "DYNCSH01",
                                "DYNCSH2"
                            },
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId = {"WpfPLSOLID.RibbonPlotWizardMgr"},
                    ContextPath = ""
                }
            });
            // Ordinal 34 places Block Options just below the EO Modeling node's 36, and both sit
            // below Results at 41.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(ryieldBlockNode.NodeId, "Block Options", BelneLia.LanroVex.Localization.ApwnResources.BrowserBlockOptions)
            {
                DisplayText = BelneLia.LanroVex.Localization.ApwnResources.BrowserBlockOptions,
                Ordinal = 34,
                DefaultFormProgId = @"MMRYIELD.MMRYIELD_BLOCKO",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                            {
                                "BKOP",
                                "SMSPEC",
                                "EODEF",
                                "L2CP2"
                            },
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId = {"WpfPLSOLID.RibbonPlotWizardMgr"},
                    ContextPath = ""
                }
            });

            // The id is the block id plus ".EO Modeling". If the block id were X, the Ports node
            // below becomes X.EO Modeling.Ports and the port child becomes X.EO
            // Modeling.Ports.Child. StatusPanes is copied from the block node, which sets none in
            // this method, so it carries whatever the block node holds after construction.
            var childNodeMetadata = new BrowserNodeMetadata(ryieldBlockNode.NodeId + ".EO Modeling")
            {
                DisplayText = BelneLia.LanroVex.Localization.ApwnResources.BrowserEOModeling,
                Ordinal = 36,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // Must name the same id the NodeId above was built from. This rule uses
                        // Always, while the port child node uses PerCxsChild.
                        ParentNodeId = ryieldBlockNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always,
                    }
                },
                IgnoreChildPaths = true,
                DefaultFormProgId = @"MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                    {
                        "IVSPEC",
                        "SGSPEC",
                        "SGVAR1",
                        "SGVAR2"
                    },
                StatusPanes = ryieldBlockNode.StatusPanes, //status pane is same as the grouping node.
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId = {"WpfPLSOLID.RibbonPlotWizardMgr"},
                    ContextPath = ""
                }
            };
            // childNodeMetadata.NodeId parents the three EO forms and the Ports node that follow.
            catalog.RegisterMetadata(childNodeMetadata);
            // Uses the same ProgId as the EO Modeling node's default, sets no CCPaths, and is the
            // only form in this method with IsEOForm set.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(childNodeMetadata.NodeId, "EO Variables", BelneLia.LanroVex.Localization.ApwnResources.BrowserEOVariables)
            {
                Ordinal = 1,
                DefaultFormProgId = @"MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                IsEOForm = true,
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId = {"WpfPLSOLID.RibbonPlotWizardMgr"},
                    ContextPath = ""
                }
            });
            // IVSPEC is the first entry of the EO Modeling node's list. Ordinals 1, 3, 5 and 7
            // interleave the three EO forms with the Ports node.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(childNodeMetadata.NodeId, "EO Input", BelneLia.LanroVex.Localization.ApwnResources.BrowserEOInput)
            {
                Ordinal = 3,
                DefaultFormProgId = @"MMEOINPUT.MMEOINPUT_CONFIG",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "IVSPEC"
                },
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId = {"WpfPLSOLID.RibbonPlotWizardMgr"},
                    ContextPath = ""
                }
            });
            // Takes the other three paths of the EO Modeling list, so that list is exactly EO
            // Input's paths plus these. Keep them aligned if either changes.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(childNodeMetadata.NodeId, "Spec Groups", BelneLia.LanroVex.Localization.ApwnResources.BrowserSpecGroups)
            {
                Ordinal = 5,
                DefaultFormProgId = @"MMEOSPEC.MMEOSPEC_SPECGR",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                    {
                        "SGSPEC",
                        "SGVAR1",
                        "SGVAR2"
                    },
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId = {"WpfPLSOLID.RibbonPlotWizardMgr"},
                    ContextPath = ""
                }
            });

            // A plain BrowserNodeMetadata rather than a form. It points at the Subobjects.Ports
            // data path and has no IgnoreChildPaths, unlike its parent and its child.
            var childPortsMetadata = new BrowserNodeMetadata(childNodeMetadata.NodeId + ".Ports")
            {
                DisplayText = BelneLia.LanroVex.Localization.ApwnResources.BrowserPorts,
                Ordinal = 7,
                DefaultFormProgId = @"MMMixer.MMMixer_EOPort_ObjMan",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // Ties the Ports node to the EO Modeling id that its own NodeId was built
                        // from.
                        ParentNodeId = childNodeMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always,
                    }
                },
                RelativeDataPath = @"Subobjects.Ports",
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId = {"WpfPLSOLID.RibbonPlotWizardMgr"},
                    ContextPath = ""
                }
            };
            catalog.RegisterMetadata(childPortsMetadata);

            // Matched with PerCxsChild under the Ports node. It is the only node in this method
            // with no DisplayText, Ordinal or PlotwizardRules set.
            var childServicePortMetadata = new BrowserNodeMetadata(childPortsMetadata.NodeId + ".Child")
            {
                IgnoreChildPaths = true,
                DefaultFormProgId = @"MMMixer.MMMixer_EOPort",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = childPortsMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild,
                    }
                }
            };
            catalog.RegisterMetadata(childServicePortMetadata);

            // Attaches to the block id again, not to the EO Modeling id. Ordinal 41 keeps it after
            // every input form and the EO node.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(ryieldBlockNode.NodeId, "Results", BelneLia.LanroVex.Localization.ApwnResources.BrowserResults)
            {
                DisplayText = BelneLia.LanroVex.Localization.ApwnResources.BrowserResults,
                Ordinal = 41,
                DefaultFormProgId = @"MMRYIELD.MMRYIELD_RESULT",
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId = {"WpfPLSOLID.RibbonPlotWizardMgr"},
                    ContextPath = ""
                }
            });
            // Stream Results and Model Summary use the same ProgIds and ordinals, 61 and 63, as
            // the matching forms of the other blocks registered in this module.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(ryieldBlockNode.NodeId, "Stream Results", BelneLia.LanroVex.Localization.ApwnResources.BrowserStreamResults)
            {
                Ordinal = 61,
                DefaultFormProgId = @"MMBlkStrSum.MMBlkStrSum_SummMH",
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId = {"WpfPLSOLID.RibbonPlotWizardMgr"},
                    ContextPath = ""
                }
            });

            // As in the other summary forms, the dictionary initializer calls Add for each pair,
            // so a duplicated key throws at registration.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(ryieldBlockNode.NodeId, "Model Summary", BelneLia.LanroVex.Localization.ApwnResources.BrowserModelSummary)
            {
                Ordinal = 63,
                DefaultFormProgId = @"MMSummaryGrid.MMSummaryGrid_Main",
                FormFilter = BrowserFormType.Mixed,
                ExtraFormParameters = new Dictionary<string, object>
                {
                    {"SGType", "Block"},
                    {"XMLObjFilter", "UnitOpt"},
                    {"MMHelpCode", 287},
                    {"MMHelpFile", "userguide3.chm"}
                },
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId = {"WpfPLSOLID.RibbonPlotWizardMgr"},
                    ContextPath = ""
                }
            });
        }
    }
}
