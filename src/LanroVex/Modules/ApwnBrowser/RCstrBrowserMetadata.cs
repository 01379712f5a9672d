/*
 * Builds the browser-tree metadata for the RCSTR block and hands each node to the catalog passed
 * to Register. The block node is built first. Its NodeId parents nine form nodes (setup, heat
 * transfer, convergence, user subroutine, dynamic, results, block options, stream results, model
 * summary) and an EO Modeling node. EO Modeling in turn parents three form nodes and a Ports node,
 * which has one per-Cxs-child definition beneath it. Each node reads its parent's NodeId from an
 * already constructed object, so parent variables have to be created before their children.
 * Registration order does not follow Ordinal order: Results (41) is registered before Block
 * Options (35).
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BelneLia.LanroVex.Localization;



namespace LanroVex.Modules.ApwnBrowser {
    /// <summary>
    /// Has no fields. Register creates every metadata object fresh on each call, so no instances
    /// are shared across calls.
    /// </summary>
    public static class RCstrBrowserMetadata {
        /// <summary>
        /// The catalog is first dereferenced at the initial RegisterMetadata call. A null argument
        /// therefore throws NullReferenceException after the block object is built but before
        /// anything is registered. Calling Register again submits a second set of objects with the
        /// same IDs, and the catalog decides what that means.
        /// </summary>
        public static void Register(IApwnBrowserMetadataCatalog catalog) {
            // Root node. Its 15-entry CCPaths collection is handed by reference to Setup below, so
            // both nodes share one list. The @ on DefaultResultsFormProgId marks a verbatim
            // string; since it holds no backslashes or quotes, its value equals the plain literal.
            // Each ProgId = { ... } in this file is a nested collection initializer that calls Add
            // on the collection the ProgId getter already returns. That getter must return a
            // non-null collection, and the two entries are appended to whatever it holds.
            var blockMetadata = new BrowserBlockNodeMetadata("RCSTR") {
                DefaultFormProgId = "MMRCSTR.MMRCSTR_SETUP",
                DefaultResultsFormProgId = @"MMRCSTR.MMRCSTR_RESULT",
                FormFilter = BrowserFormType.Mixed,
                CCPaths =
                    new Collection<string>()
                    {
                        "MAIN", "MNES", "REACT", "PSD", "CATTR", "UTLPRSNT", "CATSPEC", "STRM2", "STRM1", "UTLRED", "PSD1",
                        "PSDCOMA", "OVDISTC", "SUBLOCC", "RSPEC"
                    },
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId = {
                    "WpfPLSOLID.RibbonPlotWizardMgr",
                    "WpfPLRCSTR.RibbonPlotWizardMgr"
                    },
                    ContextPath = ""
                }
            };

            // Registered first, so every node naming blockMetadata.NodeId as parent is submitted
            // after it.
            catalog.RegisterMetadata(blockMetadata);
            // Form node constructors take the parent NodeId, a fixed English name and a resource
            // string, and DisplayText repeats that resource. Assigning blockMetadata.CCPaths
            // copies the reference, so adding or removing a path through Setup or the block
            // changes the list both of them see. DefaultFormProgId is a string, so that copy stays
            // independent.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockMetadata.NodeId, "Setup",
                                                                 ApwnResources.BrowserSetup) {
                                                                     DisplayText = ApwnResources.BrowserSetup,
                                                                     Ordinal = 0,
                                                                     DefaultFormProgId = blockMetadata.DefaultFormProgId,
                                                                     FormFilter = BrowserFormType.Input,
                                                                     CCPaths = blockMetadata.CCPaths,
                                                                     PlotwizardRules = new ApwnPlotwizardRule
                                                                     {
                                                                         IsHierarchy = true,
                                                                         ProgId = {
                    "WpfPLSOLID.RibbonPlotWizardMgr",
                    "WpfPLRCSTR.RibbonPlotWizardMgr"
                    },
                                                                         ContextPath = ""
                                                                     }
                                                                 });

            // Heat Transfer differs from the other forms here. Its third constructor argument is
            // the literal "Heat Transfer" rather than a resource, while DisplayText comes from
            // ApwnResources.Navigation_BrowserHeatTransfer, so the constructor receives fixed text
            // and DisplayText is localized. It is also the only form node in this file without
            // PlotwizardRules, so that property keeps the type's default. Its five CCPaths form a
            // separate collection.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockMetadata.NodeId, "Heat Transfer",
                                                                 "Heat Transfer") {
                                                                     DisplayText = ApwnResources.Navigation_BrowserHeatTransfer,
                                                                     Ordinal = 1,
                                                                     DefaultFormProgId = "MMRCSTR.MMRCSTR_HeatXfer",
                                                                     FormFilter = BrowserFormType.Input,
                                                                     CCPaths = new Collection<string> { "HTCONFIG",
                                                     "HCAPSTGCHK",
                                                     "HLOSSTGCHK",
                                                     "HEATXFERCHK",
                                                     "PSHTCHECK"
                                                     }
                                                                 });

            // Convergence here has its own two-item CCPaths collection, not shared with any other
            // node. Ordinal 2 follows Heat Transfer's 1.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockMetadata.NodeId, "Convergence",
                                                                 ApwnResources.BrowserConvergence) {
                                                                     DisplayText = ApwnResources.BrowserConvergence,
                                                                     Ordinal = 2,
                                                                     DefaultFormProgId = "MMRCSTR.MMRCSTR_Conver",
                                                                     FormFilter = BrowserFormType.Input,
                                                                     CCPaths = new Collection<string> { "FST1", "CONVP" },
                                                                     PlotwizardRules = new ApwnPlotwizardRule
                                                                     {
                                                                         IsHierarchy = true,
                                                                         ProgId = {
                    "WpfPLSOLID.RibbonPlotWizardMgr",
                    "WpfPLRCSTR.RibbonPlotWizardMgr"
                    },
                                                                         ContextPath = ""
                                                                     }
                                                                 });

            // User Subroutine sets no CCPaths, so that property keeps the BrowserFormNodeMetadata
            // default. Ordinal 3 closes the consecutive run 0 to 3.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockMetadata.NodeId, "User Subroutine",
                                                                 ApwnResources.BrowserUserSubroutine) {
                                                                     DisplayText = ApwnResources.BrowserUserSubroutine,
                                                                     Ordinal = 3,
                                                                     DefaultFormProgId = "MMRCSTR.MMRCSTR_USER",
                                                                     FormFilter = BrowserFormType.Input,
                                                                     PlotwizardRules = new ApwnPlotwizardRule
                                                                     {
                                                                         IsHierarchy = true,
                                                                         ProgId = {
                    "WpfPLSOLID.RibbonPlotWizardMgr",
                    "WpfPLRCSTR.RibbonPlotWizardMgr"
                    },
                                                                         ContextPath = ""
                                                                     }
                                                                 });

            // Dynamic sets no DisplayText and jumps to Ordinal 30. Its four CCPaths use
            // Collection<string>() with parentheses, which builds the same collection as the form
            // without them, and the items are added in the order written.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockMetadata.NodeId, "Dynamic",
                                                                 ApwnResources.BrowserDynamic) {
                                                                     Ordinal = 30,
                                                                     DefaultFormProgId = "MMRCSTR.MMRCSTR_DYNAM",
                                                                     FormFilter = BrowserFormType.Input,
                                                                     CCPaths = new Collection<string>() { "DYNCSH0",
                                                    "DYNCSH1",
                                                    "DYNCSH2",
                                                    "DYNCSH3"
                                                    },
                                                                     PlotwizardRules = new ApwnPlotwizardRule
                                                                     {
                                                                         IsHierarchy = true,
                                                                         ProgId = {
                    "WpfPLSOLID.RibbonPlotWizardMgr",
                    "WpfPLRCSTR.RibbonPlotWizardMgr"
                    },
                                                                         ContextPath = ""
                                                                     }
                                                                 });

            // Results is filtered as Results with Ordinal 41. Its DefaultFormProgId has the same
            // text as the block's DefaultResultsFormProgId but is a separate literal, so editing
            // one does not update the other. new ApwnPlotwizardRule() with empty parentheses calls
            // the same parameterless constructor as the form without them.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockMetadata.NodeId, "Results",
                                                                 ApwnResources.BrowserResults) {
                                                                     DisplayText = ApwnResources.BrowserResults,
                                                                     Ordinal = 41,
                                                                     DefaultFormProgId = "MMRCSTR.MMRCSTR_RESULT",
                                                                     FormFilter = BrowserFormType.Results,
                                                                     PlotwizardRules = new ApwnPlotwizardRule()
                                                                     {
                                                                         IsHierarchy = true,
                                                                         ProgId = {
                    "WpfPLSOLID.RibbonPlotWizardMgr",
                    "WpfPLRCSTR.RibbonPlotWizardMgr"
                    },
                                                                         ContextPath = ""
                                                                     }
                                                                 });

            // Registered after Results even though its Ordinal, 35, is lower. Unlike Dynamic it
            // sets DisplayText. Its four CCPaths include GEBBLKOP alongside BKOP, SMSPEC and
            // EODEF, held in a new collection that no other node shares.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockMetadata.NodeId, "Block Options",
                                                                 ApwnResources.BrowserBlockOptions) {
                                                                     DisplayText = ApwnResources.BrowserBlockOptions,
                                                                     Ordinal = 35,
                                                                     DefaultFormProgId = "MMRcstr.MMRCSTR_Blocko",
                                                                     FormFilter = BrowserFormType.Input,
                                                                     CCPaths = new Collection<string> { "BKOP", "GEBBLKOP", "SMSPEC", "EODEF" },
                                                                     PlotwizardRules = new ApwnPlotwizardRule
                                                                     {
                                                                         IsHierarchy = true,
                                                                         ProgId = {
                    "WpfPLSOLID.RibbonPlotWizardMgr",
                    "WpfPLRCSTR.RibbonPlotWizardMgr"
                    },
                                                                         ContextPath = ""
                                                                     }
                                                                 });

            // EO Modeling is a plain BrowserNodeMetadata whose ID is the block's NodeId plus ".EO
            // Modeling". It is attached to the block by the MatchingRules entry, not by a
            // constructor argument. StatusPanes is read from the block node, whose initializer
            // sets none, so the block's default value is passed along. Its four CCPaths are split
            // between EO Input (one) and Spec Groups (three) below, each in its own collection.
            var eoModelingNodeMetadata = new BrowserNodeMetadata(blockMetadata.NodeId +
                                                                 ".EO Modeling") {
                DisplayText = ApwnResources.BrowserEOModeling,
                Ordinal = 36,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule> {
                    new BrowserChildNodeMatchingRule {
                        // The link is by ID string alone, so this must stay equal to
                        // blockMetadata.NodeId. Always is used here, and PerCxsChild only for the
                        // Ports child.
                        ParentNodeId = blockMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string>() { "IVSPEC", "SGSPEC", "SGVAR1", "SGVAR2" },
                StatusPanes = blockMetadata.StatusPanes,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId = {
                    "WpfPLSOLID.RibbonPlotWizardMgr",
                    "WpfPLRCSTR.RibbonPlotWizardMgr"
                },
                    ContextPath = ""
                }
            };

            // Registered before the nodes that take eoModelingNodeMetadata.NodeId as parent.
            catalog.RegisterMetadata(eoModelingNodeMetadata);

            // EO Variables shares its parent's DefaultFormProgId and Mixed filter, and it is the
            // only node here with IsEOForm set. The EO children use Ordinals 1, 3, 5 and 7 under
            // their own parent.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoModelingNodeMetadata.NodeId,
                                                                 "EO Variables",
                                                                 ApwnResources.BrowserEOVariables) {
                                                                     Ordinal = 1,
                                                                     DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                                                                     FormFilter = BrowserFormType.Mixed,
                                                                     IsEOForm = true,
                                                                     PlotwizardRules = new ApwnPlotwizardRule()
                                                                     {
                                                                         IsHierarchy = true,
                                                                         ProgId = {
                    "WpfPLSOLID.RibbonPlotWizardMgr",
                    "WpfPLRCSTR.RibbonPlotWizardMgr"
                    },
                                                                         ContextPath = ""
                                                                     }
                                                                 });

            // EO Input's only path, IVSPEC, also appears first in the parent's list but is held in
            // a separate collection, so edits to one list do not reach the other.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoModelingNodeMetadata.NodeId,
                                                                 "EO Input",
                                                                 ApwnResources.BrowserEOInput) {
                                                                     Ordinal = 3,
                                                                     DefaultFormProgId = "MMEOINPUT.MMEOINPUT_CONFIG",
                                                                     FormFilter = BrowserFormType.Input,
                                                                     CCPaths = new Collection<string>() { "IVSPEC" },
                                                                     PlotwizardRules = new ApwnPlotwizardRule
                                                                     {
                                                                         IsHierarchy = true,
                                                                         ProgId = {
                    "WpfPLSOLID.RibbonPlotWizardMgr",
                    "WpfPLRCSTR.RibbonPlotWizardMgr"
                    },
                                                                         ContextPath = ""
                                                                     }
                                                                 });

            // Spec Groups takes the parent's other three paths, so EO Input and Spec Groups
            // together cover all four.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoModelingNodeMetadata.NodeId,
                                                                 "Spec Groups",
                                                                 ApwnResources.BrowserSpecGroups) {
                                                                     Ordinal = 5,
                                                                     DefaultFormProgId = "MMEOSPEC.MMEOSPEC_SPECGR",
                                                                     FormFilter = BrowserFormType.Input,
                                                                     CCPaths = new Collection<string>() { "SGSPEC", "SGVAR1", "SGVAR2" },
                                                                     PlotwizardRules = new ApwnPlotwizardRule
                                                                     {
                                                                         IsHierarchy = true,
                                                                         ProgId = {
                    "WpfPLSOLID.RibbonPlotWizardMgr",
                    "WpfPLRCSTR.RibbonPlotWizardMgr"
                    },
                                                                         ContextPath = ""
                                                                     }
                                                                 });

            // The Ports ID appends ".Ports" to the EO Modeling ID. It is the only node here with
            // RelativeDataPath, set to "Subobjects.Ports". It also leaves IgnoreChildPaths at its
            // default, unlike EO Modeling and the child definition below.
            var portsNodeMetadata = new BrowserNodeMetadata(eoModelingNodeMetadata.NodeId +
                                                            ".Ports") {
                DisplayText = ApwnResources.BrowserPorts,
                Ordinal = 7,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort_ObjMan",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule> {
                    new BrowserChildNodeMatchingRule {
                        // Parent is EO Modeling, so Ports sits one level below it. Ordinal 7
                        // follows Spec Groups' 5.
                        ParentNodeId = eoModelingNodeMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                RelativeDataPath = "Subobjects.Ports",
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId = {
                    "WpfPLSOLID.RibbonPlotWizardMgr",
                    "WpfPLRCSTR.RibbonPlotWizardMgr"
                    },
                    ContextPath = ""
                }
            };

            // Must come before the child definition, whose ID and ParentNodeId both derive from
            // portsNodeMetadata.NodeId.
            catalog.RegisterMetadata(portsNodeMetadata);
            // One definition serves all entries under Ports. The ID ends in ".Child", no
            // DisplayText, Ordinal or PlotwizardRules are set, and it opens MMMixer_EOPort rather
            // than the Ports node's _ObjMan form.
            var portsCxsChildNodeMetadata = new BrowserNodeMetadata(portsNodeMetadata.NodeId + ".Child") {
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule> {
                    new BrowserChildNodeMatchingRule {
                        // PerCxsChild is the only match method besides Always in this file.
                        ParentNodeId = portsNodeMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                }
            };

            // Closes the EO branch; the later nodes name the block as parent again.
            catalog.RegisterMetadata(portsCxsChildNodeMetadata);


            // Stream Results sets no DisplayText and uses Ordinal 61. The trailing comma after the
            // second ProgId is allowed by C# collection initializers and adds no third entry, so
            // this list still has two items.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockMetadata.NodeId, "Stream Results",
                                                                 ApwnResources.BrowserStreamResults) {
                                                                     Ordinal = 61,
                                                                     DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummMH",
                                                                     FormFilter = BrowserFormType.Results,
                                                                     PlotwizardRules = new ApwnPlotwizardRule()
                                                                     {
                                                                         IsHierarchy = true,
                                                                         ProgId = {
                    "WpfPLSOLID.RibbonPlotWizardMgr",
                    "WpfPLRCSTR.RibbonPlotWizardMgr",
                    },
                                                                         ContextPath = ""
                                                                     }
                                                                 });

            // Model Summary is the only node here with ExtraFormParameters. The dictionary
            // initializer calls Add per pair, so a repeated key would throw ArgumentException
            // during Register. Values are typed object: MMHelpCode is a boxed int and the other
            // three are strings, so readers must unbox it as int. The trailing comma in ProgId
            // again adds nothing, and Ordinal 63 is the highest in this file.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockMetadata.NodeId, "Model Summary",
                                                                 ApwnResources.BrowserModelSummary) {
                                                                     Ordinal = 63,
                                                                     DefaultFormProgId = "MMSummaryGrid.MMSummaryGrid_Main",
                                                                     FormFilter = BrowserFormType.Mixed,
                                                                     ExtraFormParameters = new Dictionary<string, object> {
                    { "SGType", "Block" },
                    { "XMLObjFilter", "UnitOpt" },
                    { "MMHelpCode", 287 },
                    { "MMHelpFile", "userguide3.chm" }
                },
                                                                     PlotwizardRules = new ApwnPlotwizardRule()
                                                                     {
                                                                         IsHierarchy = true,
                                                                         ProgId = {
                    "WpfPLSOLID.RibbonPlotWizardMgr",
                    "WpfPLRCSTR.RibbonPlotWizardMgr",
                    },
                                                                         ContextPath = ""
                                                                     }
                                                                 });
        }
    }
}
