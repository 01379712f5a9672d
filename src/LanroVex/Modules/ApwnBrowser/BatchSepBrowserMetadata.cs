/*
 * Describes the Batch Separator block's browser tree as metadata objects handed to a catalog.
 * Register builds a root block node, then form nodes and container nodes beneath it. Each child
 * names its parent either through the parent id given to a form-node constructor or through a
 * matching rule, and each container id is its parent's NodeId plus a dotted suffix. Containers
 * such as Controllers, Operating Steps and Plots each pair with a ".Child" metadata whose
 * PerCxsChild rule points back at the container. The Column Internals subtree is added only when
 * the Unity container can resolve an IColumnAnalysisPresenter. Private subclasses override
 * NodeType so nodes for this block are created as BrowserBatchSepRootNode, BrowserBatchSepNode or
 * BrowserOldBatchSepNode.
 */
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Microsoft.Practices.Unity;
using BelneLia.Visualisation.CommonShell;

namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// Contains browser nodes and metadata for the Batch Separator block.
    /// </summary>
    public static class BatchSepBrowserMetadata
    {
        /// <summary>
        /// Keeps no state and returns nothing, so everything it contributes ends up in the catalog.
        /// Each parent variable must be built before its children, because their ids, constructor
        /// arguments and matching rules read its NodeId. Ordinal values run 1 to 11 for the input
        /// forms, 60 to 62 for block options and the EO tabs, and 70 to 75 for results and plots,
        /// with Main set to int.MaxValue.
        /// </summary>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // Batch Separator
            var blkBatchSepRootNode = new BrowserBatchSepRootNodeMetadata("BATCHSEP")
            {
                DefaultFormProgId = "MMBatchSep.MMBatchSep_Setup",
                DefaultResultsFormProgId = "MMBatchSep.MMBatchSep_Results",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> { "CONFG" }
            };

            catalog.RegisterMetadata(blkBatchSepRootNode);
            // Setup repeats the root's default input prog id and reuses the root's StatusPanes, so
            // both show the same status panes.
            catalog.RegisterMetadata(new BrowserBatchSepFormNodeMetadata(blkBatchSepRootNode.NodeId, "Setup", ApwnResources.BrowserSetup)
            {
                DisplayText = ApwnResources.BrowserSetup,
                Ordinal = 1,
                DefaultFormProgId = "MMBatchSep.MMBatchSep_Setup",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> { "CONFG", "STRM", "PRES", "RSPEC", "RFSPEC", "PHASE1", "CONDCMPLT" },
                StatusPanes = blkBatchSepRootNode.StatusPanes
            });

            catalog.RegisterMetadata(new BrowserBatchSepFormNodeMetadata(blkBatchSepRootNode.NodeId, "Heat Transfer", "Heat Transfer")
            {
                DisplayText = ApwnResources.Navigation_BrowserHeatTransfer,
                Ordinal = 2,
                DefaultFormProgId = "MMBatchSep.MMBatchSep_HeatXfer",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> { "HTCONFIG", "HCAPSTGCHK", "HLOSSTGCHK", "HEATXFERCHK" }
            });

            catalog.RegisterMetadata(new BrowserBatchSepFormNodeMetadata(blkBatchSepRootNode.NodeId, "Initial Conditions", ApwnResources.BrowserInitConditions)
            {
                DisplayText = ApwnResources.BrowserInitConditions,
                Ordinal = 3,
                DefaultFormProgId = "MMBatchSep.MMBatchSep_InitCon",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> { "INIMAIN" }
            });

            // TryResolve gives null instead of throwing when nothing is registered for the
            // interface. In that case this whole branch is skipped: Column Internals, its per-type
            // nodes, Sections, the section nodes and the Geometry form are never registered, and
            // Ordinal 4 stays empty under the root.
            var columnAnalysisPresenter = catalog.Container.TryResolve<IColumnAnalysisPresenter>();
            if (columnAnalysisPresenter != null)
            {
                // Write the root id as R. The ids built in this branch are then R.Column
                // Internals, R.Column Internals.Child for the per-type node, R.Column
                // Internals.Child.Sections, and R.Column Internals.Child.Sections.Child for the
                // section nodes. That last id is also the parent id passed to the Geometry form.
                // Each StatusPanes entry is a resource label and a data path joined by a newline.
                var columnInternalsNodeMetadata = new BrowserBatchSepNodeMetadata(blkBatchSepRootNode.NodeId + ".Column Internals")
                {
                    DisplayText = ApwnResources.BrowserColumnInternals,
                    Ordinal = 4,
                    DefaultFormProgId = "BatchSep.ColumnInternals_OptionsManager",
                    RelativeDataPath = "Subobjects.Column Internals",
                    ExtraFormParameters = new Dictionary<string, object> { 
                        { "MMHelpCode", 17 },
                        {"MMHelpFile", "Radfrac.hlp"},
                    },
                    FormFilter = BrowserFormType.Input,
                    AddChildSilently = true,
                    MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                    {
                        new BrowserChildNodeMatchingRule()
                        {
                            // For columns, add it to the root node
                            ParentNodeId = blkBatchSepRootNode.NodeId,
                            MatchMethod = BrowserChildNodeMatchMethod.Always,
                        },
                    },
                    StatusPanes = new Collection<string> { MetadataStringResources.Radfrac_Stages + "\n@parent.@parent.Input.NSTAGE",
                        MetadataStringResources.Radfrac_Pumparounds + "\n@parent.@parent.Input.NIC_STREAM"},
                };
                catalog.RegisterMetadata(columnInternalsNodeMetadata);

                // Sections per-type node
                var columnInternalsPerTypeMetadata = new BrowserNodeMetadata(columnInternalsNodeMetadata.NodeId + ".Child")
                {
                    DefaultFormProgId = "BatchSep.ColumnInternals_SectionsManager",
                    DefaultFormRelativePath = "Subobjects.Sections",
                    IgnoreChildPaths = true,
                    FormFilter = BrowserFormType.Input,
                    MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                    {
                        new BrowserChildNodeMatchingRule()
                        {
                            // Sections below builds both its own id and its matching rule from
                            // this node's id. That makes the whole chain beneath Column Internals
                            // depend on the NodeId read here.
                            ParentNodeId = columnInternalsNodeMetadata.NodeId,
                            MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild,
                        },
                    }
                };
                catalog.RegisterMetadata(columnInternalsPerTypeMetadata);

                var columnInternalsSectionsMetadata = new BrowserNodeMetadata(columnInternalsPerTypeMetadata.NodeId + ".Sections")
                {
                    // For Performance, this form is the same as the columnInternalsPerTypeMetadata.DefaultFormProgId.
                    // It is listed here to prevent a slow call to GetDefaultFormProgId when the node is expanded.
                    DefaultFormProgId = "BatchSep.ColumnInternals_SectionsManager",
                    FormFilter = BrowserFormType.Input,
                    AddChildSilently = true,
                    DisplayText = ApwnResources.BrowserSections,
                    MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                    {
                        new BrowserChildNodeMatchingRule()
                        {
                            // Sections attaches with an Always rule to the per-type node. Its
                            // RelativeDataPath is the same Subobjects.Sections path the per-type
                            // node sets as DefaultFormRelativePath.
                            ParentNodeId = columnInternalsPerTypeMetadata.NodeId,
                            MatchMethod = BrowserChildNodeMatchMethod.Always,
                        },
                    },
                    RelativeDataPath = "Subobjects.Sections",
                };
                catalog.RegisterMetadata(columnInternalsSectionsMetadata);

                // Matched with PerCxsChild against Sections. This node and the Geometry form
                // registered under it use the same DefaultFormProgId.
                var columnInternalsStageList = new BrowserNodeMetadata(columnInternalsSectionsMetadata.NodeId + ".Child")
                {
                    DefaultFormProgId = "BatchSep_ColumnInternals_SecTab",
                    FormFilter = BrowserFormType.Input,
                    IgnoreChildPaths = true,
                    MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                    {
                        new BrowserChildNodeMatchingRule()
                        {
                            ParentNodeId = columnInternalsSectionsMetadata.NodeId,
                            MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild,
                        },
                    }
                };
                catalog.RegisterMetadata(columnInternalsStageList);

                // Geometry is registered as a form of each section node, because
                // columnInternalsStageList.NodeId is its parent id. It passes help code 21 with
                // the same help file that Column Internals passes with code 17.
                catalog.RegisterMetadata(new BrowserFormNodeMetadata(columnInternalsStageList.NodeId, "Geometry", ApwnResources.MMRadfrac_ColumnInternals_Geometry)
                {
                    DefaultFormProgId = "BatchSep_ColumnInternals_SecTab",
                    ExtraFormParameters = new Dictionary<string, object> { 
                        { "MMHelpCode", 21 },
                        {"MMHelpFile", "Radfrac.hlp"},
                    },
                    CCPaths = new Collection<string> { "CASPEC", "CASPEC1", "CASPEC4", "CAGEOM1", "CAGEOM2", "CAPKCON" },
                    Ordinal = 2,
                    FormFilter = BrowserFormType.Input,
                });
            }

            // Ordinal 5 comes after the Column Internals value of 4, whether or not that node was
            // registered.
            catalog.RegisterMetadata(new BrowserBatchSepFormNodeMetadata(blkBatchSepRootNode.NodeId, "Efficiencies", ApwnResources.BrowserEfficiencies)
            {
                DisplayText = ApwnResources.BrowserEfficiencies,
                Ordinal = 5,
                DefaultFormProgId = "MMBatchSep.MMBatchSep_Effici",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> { "STGEF" }
            });

            // The Controllers container attaches to the root with an Always rule, reads its data
            // from Subobjects.Controllers and opens an object-manager form. Its CCPaths hold the
            // three paths listed on each controller child plus OUTPCHK2 through OUTPCHK5.
            var batchSepControllersRootMetadata = new BrowserBatchSepNodeMetadata(blkBatchSepRootNode.NodeId + ".Controllers")
            {
                DisplayText = ApwnResources.BrowserControllers,
                Ordinal = 8,
                DefaultFormProgId = "MMBatchSep.MMBatchSep_Controllers_ObjectManager",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string> { "CONTR", "CONTR2", "OUTPCHK", "OUTPCHK2", "OUTPCHK3", "OUTPCHK4", "OUTPCHK5" },
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = blkBatchSepRootNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always,
                    },
                },
                RelativeDataPath = "Subobjects.Controllers",
            };

            catalog.RegisterMetadata(batchSepControllersRootMetadata);

            // Each controller child is a leaf matched to the Controllers container with
            // PerCxsChild, so its id is the container id plus .Child. It opens
            // MMBatchSep_Controllers rather than the object manager.
            var batchSepControllersNodeMetadata = new BrowserNodeMetadata(batchSepControllersRootMetadata.NodeId + ".Child")
            {
                IsLeaf = true,
                DefaultFormProgId = "MMBatchSep.MMBatchSep_Controllers",
                DefaultResultsFormProgId = "",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string> { "CONTR", "CONTR2", "OUTPCHK" },
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = batchSepControllersRootMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    },
                },
            };

            catalog.RegisterMetadata(batchSepControllersNodeMetadata);

            // Same container pattern as Controllers. Its CCPaths cover OSSPEC through OSSPEC6 plus
            // OPSTEPCHK, OSLOC and OP1ACTIVE, while the step child below lists only OSSPEC1 to
            // OSSPEC5.
            var operatingStepsNode = new BrowserBatchSepNodeMetadata(blkBatchSepRootNode.NodeId + ".Operating Steps")
            {
                DisplayText = ApwnResources.BrowserOperatingSteps,
                Ordinal = 9,
                DefaultFormProgId = "MMBatchSep.MMBatchSep_OperatingSteps_ObjectManager",
                FormFilter = BrowserFormType.Mixed,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = blkBatchSepRootNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always,
                    },
                },
                CCPaths = new Collection<string> { "OSSPEC", "OSSPEC1", "OSSPEC2", "OSSPEC3", "OSSPEC4", 
                                                    "OSSPEC5", "OSSPEC6", "OPSTEPCHK", "OSLOC", "OP1ACTIVE"},
                RelativeDataPath = "Subobjects.Operating Steps"
            };
            catalog.RegisterMetadata(operatingStepsNode);

            // Leaf for each operating step, matched with PerCxsChild against the Operating Steps
            // container, whose id it extends with .Child.
            var operatingStepsNodeMetadata = new BrowserNodeMetadata(operatingStepsNode.NodeId + ".Child")
            {
                IsLeaf = true,
                DefaultFormProgId = "MMBatchSep.MMBatchSep_OperatingSteps",
                DefaultResultsFormProgId = "",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string> { "OSSPEC1", "OSSPEC2", "OSSPEC3", "OSSPEC4", "OSSPEC5" },
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = operatingStepsNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild,
                    },
                }
            };
            catalog.RegisterMetadata(operatingStepsNodeMetadata);

            catalog.RegisterMetadata(new BrowserBatchSepFormNodeMetadata(blkBatchSepRootNode.NodeId, "Final Conditions", ApwnResources.BrowserFinalConditions)
            {
                DisplayText = ApwnResources.BrowserFinalConditions,
                Ordinal = 10,
                DefaultFormProgId = "MMBatchSep.MMBatchSep_FinalCon",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> { "FINSPEC" }
            });

            catalog.RegisterMetadata(new BrowserBatchSepFormNodeMetadata(blkBatchSepRootNode.NodeId, "Convergence", ApwnResources.BrowserConvergence)
            {
                DisplayText = ApwnResources.BrowserConvergence,
                Ordinal = 11,
                DefaultFormProgId = "MMBatchSep.MMBatchSep_Convergence",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> { "VARSIZE" }
            });

            // Block Options, Variables, Parameters and Stream Results use plain
            // BrowserFormNodeMetadata. Their NodeType is therefore whatever that base class gives,
            // not BrowserBatchSepNode.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blkBatchSepRootNode.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
            {
                Ordinal = 60,
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = "MMBATCHSEP.MMBATCHSEP_BLOCKO",
                CCPaths = new Collection<string> { "CCINITOK", "COMPLIST" },
            });

            // Variables and Parameters differ only in EOType and MMHelpCode. Each passes CCSQUARE
            // twice: as the _CCNodes array in ExtraFormParameters and in CCPaths.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blkBatchSepRootNode.NodeId, "Variables", ApwnResources.BrowserVariables)
            {
                Ordinal = 61,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                ExtraFormParameters = new Dictionary<string, object>
                {
                    { "EOType", 8 },
                    { "BrowseType", 0 }, //0 = BROWSE_EOMODEL
                    {"MMHelpCode", 15},
                    {"MMHelpFile", "acmuser3.hlp"},
                    {"_CCNodes", new[] { "CCSQUARE" }}
                },
                CCPaths = new Collection<string> { "CCSQUARE" },
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blkBatchSepRootNode.NodeId, "Parameters", ApwnResources.BrowserParameters)
            {
                Ordinal = 62,
                DefaultFormProgId = "MMFORMSVCLib.EOTab",
                FormFilter = BrowserFormType.Mixed,
                ExtraFormParameters = new Dictionary<string, object>
                {
                    { "EOType", 10 },
                    { "BrowseType", 0 }, //0 = BROWSE_EOMODEL
                    {"MMHelpCode", 16},
                    {"MMHelpFile", "acmuser3.hlp"},
                    {"_CCNodes", new[] { "CCSQUARE" }}
                },
                CCPaths = new Collection<string> { "CCSQUARE" },
            });

            catalog.RegisterMetadata(new BrowserBatchSepFormNodeMetadata(blkBatchSepRootNode.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 70,
                DefaultFormProgId = "MMBatchSep.MMBatchSep_HeatXfer",
                FormFilter = BrowserFormType.Results
            });

            catalog.RegisterMetadata(new BrowserBatchSepFormNodeMetadata(blkBatchSepRootNode.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 70,
                DefaultFormProgId = "MMBatchSep.MMBatchSep_AdsResults",
                FormFilter = BrowserFormType.Results
            });

            catalog.RegisterMetadata(new BrowserBatchSepFormNodeMetadata(blkBatchSepRootNode.NodeId, "Profile Results", ApwnResources.BrowserProfileResults)
            {
                Ordinal = 72,
                DefaultFormProgId = "MMBatchSep.MMBatchSep_AdsProfileResults",
                FormFilter = BrowserFormType.Results
            });

            catalog.RegisterMetadata(new BrowserBatchSepFormNodeMetadata(blkBatchSepRootNode.NodeId, "Time Profiles", ApwnResources.BrowserTimeProfiles)
            {
                Ordinal = 72,
                DefaultFormProgId = "MMBatchSep.MMBatchSep_AdsTimeProfiles",
                FormFilter = BrowserFormType.Results
            });
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blkBatchSepRootNode.NodeId, "Stream Results", ApwnResources.BrowserStreamResults)
            {
                DisplayText = ApwnResources.BrowserStreamResults,
                Ordinal = 74,
                DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummMH",
                FormFilter = BrowserFormType.Results
            });

            // Main is the only registration here built with BrowserOldBatchSepFormNodeMetadata, so
            // it is the only node made as a BrowserOldBatchSepNode. It sets both an input prog id
            // and a results prog id.
            catalog.RegisterMetadata(new BrowserOldBatchSepFormNodeMetadata(blkBatchSepRootNode.NodeId, "Main", ApwnResources.BrowserMain)
            {
                Ordinal = int.MaxValue, // Last
                DefaultFormProgId = "MMBATCHSEP.MMBATCHSEP_MAIN",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string> { "CCMAIN" },
                DefaultResultsFormProgId = "MMQTVEC.MMQTVEC_RESULT",
            });

            // Plots attaches to the root with an Always rule and reads Subobjects.Plots. Its
            // Ordinal of 75 is the highest after Main's int.MaxValue.
            var plotsNode = new BrowserBatchSepNodeMetadata(blkBatchSepRootNode.NodeId + ".Plots")
            {
                DisplayText = ApwnResources.BrowserBatchSepPlots,
                Ordinal = 75,
                DefaultFormProgId = "MMBatchSep.MMBatchSep_Plots_ObjMan",
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = blkBatchSepRootNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always,
                    },
                },
                FormFilter = BrowserFormType.Mixed,
                RelativeDataPath = "Subobjects.Plots"
            };
            catalog.RegisterMetadata(plotsNode);

            // Note this is also needed for individual plot children
            catalog.RegisterMetadata(new BatchSepPlotMetadata(plotsNode.NodeId + ".Child")
            {
                IsLeaf = true,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // Each plot is a leaf of type BatchSepPlotMetadata, matched with
                        // PerCxsChild against the Plots container whose id it extends.
                        ParentNodeId = plotsNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild,
                    },
                },
            });


        }
        private class HydraulicsPlotsMetadata : BrowserFormNodeMetadata
        {
            public override bool HasSpecialScreenToShow
            {
                get { return true; }
            }

            public HydraulicsPlotsMetadata(string parentNodeId, string formLocalId, string displayName = null)
                : base(parentNodeId, formLocalId, displayName)
            {
            }

            public override void ExecuteShowScreenOverride(ApwnBrowserNode ownerNode, ShowScreenOptions options)
            {
                if(options == null)
                {
                    options = new ShowScreenOptions { ReuseExisting = ShowScreenReuseOptions.AlwaysReuse };
                }

                ownerNode.UnityContainer.Resolve<IColumnAnalysisPresenter>().ShowHydraulicPlotsScreen(ownerNode.UnityContainer, ownerNode.DataPathResolved, ownerNode.GenerateFormHeader(), options);
            }
        }

        /// <summary>
        /// Keeps everything from BrowserBlockNodeMetadata except NodeType, so the Batch Separator
        /// root is built as a BrowserBatchSepRootNode.
        /// </summary>
        private class BrowserBatchSepRootNodeMetadata : BrowserBlockNodeMetadata
        {
            public BrowserBatchSepRootNodeMetadata(string nodeid) : base(nodeid) { }
            public override Type NodeType
            {
                get { return typeof(BrowserBatchSepRootNode); }
            }
        }
        /// <summary>
        /// Used for the Column Internals, Controllers, Operating Steps and Plots containers, so
        /// those nodes are built as BrowserBatchSepNode.
        /// </summary>
        private class BrowserBatchSepNodeMetadata : BrowserNodeMetadata
        {
            public BrowserBatchSepNodeMetadata(string nodeId) : base(nodeId) { }
            public override Type NodeType
            {
                get { return typeof(BrowserBatchSepNode); }
            }
        }
        /// <summary>
        /// Form counterpart of BrowserBatchSepNodeMetadata. Setup, Heat Transfer, Initial
        /// Conditions, Efficiencies, Final Conditions, Convergence and the results forms use it, so
        /// their nodes are BrowserBatchSepNode as well.
        /// </summary>
        private class BrowserBatchSepFormNodeMetadata : BrowserFormNodeMetadata
        {
            public BrowserBatchSepFormNodeMetadata(string parentNodeId, string formLocalId, string displayName = null) : base(parentNodeId, formLocalId, displayName)
            {
            }
            public override Type NodeType
            {
                get { return typeof(BrowserBatchSepNode); }
            }
        }
        private class BrowserOldBatchSepNodeMetadata : BrowserNodeMetadata
        {
            public BrowserOldBatchSepNodeMetadata(string nodeId) : base(nodeId) { }
            public override Type NodeType
            {
                get { return typeof(BrowserOldBatchSepNode); }
            }
        }
        /// <summary>
        /// Used only by Main, so that form's node is built as a BrowserOldBatchSepNode.
        /// </summary>
        private class BrowserOldBatchSepFormNodeMetadata : BrowserFormNodeMetadata
        {
            public BrowserOldBatchSepFormNodeMetadata(string parentNodeId, string formLocalId, string displayName = null) : base(parentNodeId, formLocalId, displayName)
            {
            }
            public override Type NodeType
            {
                get { return typeof(BrowserOldBatchSepNode); }
            }
        }
    }
}
