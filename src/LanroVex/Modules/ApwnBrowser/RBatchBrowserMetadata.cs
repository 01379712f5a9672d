/*
 * Builds the browser-tree metadata for the RBATCH block and passes each node to the catalog given
 * to Register. One block node is created first. Its NodeId is the parent key for nine form nodes
 * (setup, convergence, report, user subroutine, block options, results, profiles, stream results,
 * model summary) and for an EO Modeling node. EO Modeling parents three form nodes and a Ports
 * node, and Ports parents one child definition matched per Cxs child. Every node reads its
 * parent's NodeId from an object that already exists, so a parent's local variable has to be
 * created before its children.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BelneLia.LanroVex.Localization;

namespace LanroVex.Modules.ApwnBrowser {
    /// <summary>
    /// Holds no fields or state. Every metadata object is created inside Register, so two calls
    /// never share instances.
    /// </summary>
    public static class RBatchBrowserMetadata {
        /// <summary>
        /// The catalog must not be null. The first RegisterMetadata call dereferences it, so a null
        /// argument throws NullReferenceException once the block object is built but before
        /// anything is registered. A second call builds a fresh set of objects with the same node
        /// IDs and submits them again; the catalog decides how repeated IDs are treated.
        /// </summary>
        public static void Register(IApwnBrowserMetadataCatalog catalog) {

            // Root node of the tree. Setup copies its DefaultFormProgId and CCPaths below, so
            // edits here also change Setup. Every ProgId = { ... } in this file is a nested
            // collection initializer: it calls Add on the collection the ProgId getter already
            // returns instead of assigning a new one. The getter must therefore return a non-null
            // collection, and the two ProgIds are appended after anything it already holds. Each
            // node gets its own ApwnPlotwizardRule instance, so changing one node's rule leaves
            // the others untouched.
            var blockMetadata = new BrowserBlockNodeMetadata("RBATCH") {
                DefaultFormProgId = "MMRBATCH.MMRBATCH_SETUP",
                FormFilter = BrowserFormType.Mixed,
                DefaultResultsFormProgId = "MMRBATCH.MMRBATCH_RESULT",
                CCPaths = new Collection<string>() { "MAIN1", "CCSTOP", "REAC", "FPROF", "CONT", "PSDCOMA", "OVDISTC", "SUBLOCC" },
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId = {
                    "WpfPLSOLID.RibbonPlotWizardMgr",
                    "WpfPLRBATCH.RibbonPlotWizardMgr"
                    },
                    ContextPath = ""
                }
            };

            // Registered first, so every later node that names blockMetadata.NodeId as parent is
            // submitted after that parent.
            catalog.RegisterMetadata(blockMetadata);

            // Form node constructors take the parent NodeId, a fixed English name and a localized
            // resource string, and DisplayText is set to the same resource. CCPaths =
            // blockMetadata.CCPaths copies the reference, not the items. The block and Setup
            // therefore share one Collection<string>, so adding or removing a path through either
            // node changes both. Ordinal 0 is the lowest value in this file.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockMetadata.NodeId, "Setup",
                                                                 ApwnResources.BrowserSetup) {
                                                                     DisplayText = ApwnResources.BrowserSetup,
                                                                     FormFilter = BrowserFormType.Input,
                                                                     Ordinal = 0,
                                                                     DefaultFormProgId = blockMetadata.DefaultFormProgId,
                                                                     CCPaths = blockMetadata.CCPaths,
                                                                     PlotwizardRules = new ApwnPlotwizardRule
                                                                     {
                                                                         IsHierarchy = true,
                                                                         ProgId = {
                    "WpfPLSOLID.RibbonPlotWizardMgr",
                    "WpfPLRBATCH.RibbonPlotWizardMgr"
                    },
                                                                         ContextPath = ""
                                                                     }
                                                                 });

            // Convergence sets no CCPaths, so that property keeps whatever default
            // BrowserFormNodeMetadata gives it. Report, Results, Profiles, Stream Results and
            // Model Summary below do the same. Ordinal 1 follows Setup's 0.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockMetadata.NodeId, "Convergence",
                                                                 ApwnResources.BrowserConvergence) {
                                                                     DisplayText = ApwnResources.BrowserConvergence,
                                                                     FormFilter = BrowserFormType.Input,
                                                                     Ordinal = 1,
                                                                     DefaultFormProgId = "MMRBatch.MMRBatch_Conver",
                                                                     PlotwizardRules = new ApwnPlotwizardRule
                                                                     {
                                                                         IsHierarchy = true,
                                                                         ProgId = {
                    "WpfPLSOLID.RibbonPlotWizardMgr",
                    "WpfPLRBATCH.RibbonPlotWizardMgr"
                    },
                                                                         ContextPath = ""
                                                                     }
                                                                 });

            // Report matches Convergence except for its name, resource, form ProgId and Ordinal 2.
            // It is still filtered as Input.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockMetadata.NodeId, "Report",
                                                                 ApwnResources.BrowserReport) {
                                                                     DisplayText = ApwnResources.BrowserReport,
                                                                     FormFilter = BrowserFormType.Input,
                                                                     Ordinal = 2,
                                                                     DefaultFormProgId = "MMRBATCH.MMRBATCH_REPORT",
                                                                     PlotwizardRules = new ApwnPlotwizardRule
                                                                     {
                                                                         IsHierarchy = true,
                                                                         ProgId = {
                    "WpfPLSOLID.RibbonPlotWizardMgr",
                    "WpfPLRBATCH.RibbonPlotWizardMgr"
                    },
                                                                         ContextPath = ""
                                                                     }
                                                                 });

            // User Subroutine builds its own two-item CCPaths collection, unrelated to the block's
            // list, so edits to either list do not reach the other. Ordinal 3 ends the consecutive
            // run 0 to 3.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockMetadata.NodeId, "User Subroutine",
                                                                 ApwnResources.BrowserUserSubroutine) {
                                                                     DisplayText = ApwnResources.BrowserUserSubroutine,
                                                                     Ordinal = 3,
                                                                     DefaultFormProgId = "MMRBATCH.MMRBATCH_USER",
                                                                     FormFilter = BrowserFormType.Input,
                                                                     CCPaths = new Collection<string> { "HEAT", "UPROF" },
                                                                     PlotwizardRules = new ApwnPlotwizardRule
                                                                     {
                                                                         IsHierarchy = true,
                                                                         ProgId = {
                    "WpfPLSOLID.RibbonPlotWizardMgr",
                    "WpfPLRBATCH.RibbonPlotWizardMgr"
                    },
                                                                         ContextPath = ""
                                                                     }
                                                                 });

            // Block Options sets no DisplayText, unlike the four forms above. Its Ordinal jumps
            // from 3 to 34, and no other block-level node here uses 4 to 33. Its DefaultFormProgId
            // names an MMEXTRACT form rather than one of the MMRBATCH forms used elsewhere in this
            // file. Its three CCPaths are again a separate collection.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockMetadata.NodeId, "Block Options",
                                                                 ApwnResources.BrowserBlockOptions) {
                                                                     Ordinal = 34,
                                                                     DefaultFormProgId = "MMEXTRACT.MMEXTRACT_BLOCKO",
                                                                     FormFilter = BrowserFormType.Input,
                                                                     CCPaths = new Collection<string> { "BKOP", "SMSPEC", "EODEF" },
                                                                     PlotwizardRules = new ApwnPlotwizardRule
                                                                     {
                                                                         IsHierarchy = true,
                                                                         ProgId = {
                    "WpfPLSOLID.RibbonPlotWizardMgr",
                    "WpfPLRBATCH.RibbonPlotWizardMgr"
                    },
                                                                         ContextPath = ""
                                                                     }
                                                                 });

            // EO Modeling is a plain BrowserNodeMetadata rather than a form node. Its ID is the
            // block's NodeId with ".EO Modeling" appended, and it is tied to the block by the
            // MatchingRules entry instead of a constructor argument. StatusPanes is read from
            // blockMetadata, whose initializer sets none, so it carries the block node's default.
            // Its four CCPaths are the union of those given to EO Input and Spec Groups below,
            // held in a separate collection.
            var eoModelingNodeMetadata = new BrowserNodeMetadata(blockMetadata.NodeId + ".EO Modeling") {
                DisplayText = ApwnResources.BrowserEOModeling,
                Ordinal = 36,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule> {
                    new BrowserChildNodeMatchingRule {
                        // The parent link is by ID string only, so this must stay equal to
                        // blockMetadata.NodeId. Matching uses Always here, whereas the Ports child
                        // further down uses PerCxsChild.
                        ParentNodeId = blockMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string> { "IVSPEC", "SGSPEC", "SGVAR1", "SGVAR2" },
                StatusPanes = blockMetadata.StatusPanes,
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId = {
                    "WpfPLSOLID.RibbonPlotWizardMgr",
                    "WpfPLRBATCH.RibbonPlotWizardMgr"
                    },
                    ContextPath = ""
                }
            };

            // Registered before the three forms and the Ports node that take
            // eoModelingNodeMetadata.NodeId as their parent.
            catalog.RegisterMetadata(eoModelingNodeMetadata);

            // EO Variables reuses the parent's DefaultFormProgId and Mixed filter, and it is the
            // only node in this file with IsEOForm set. The EO children use Ordinals 1, 3, 5 and
            // 7, the same low values as the block-level forms but under a different parent.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoModelingNodeMetadata.NodeId, "EO Variables",
                                                                 ApwnResources.BrowserEOVariables) {
                                                                     Ordinal = 1,
                                                                     DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                                                                     FormFilter = BrowserFormType.Mixed,
                                                                     IsEOForm = true,
                                                                     PlotwizardRules = new ApwnPlotwizardRule
                                                                     {
                                                                         IsHierarchy = true,
                                                                         ProgId = {
                    "WpfPLSOLID.RibbonPlotWizardMgr",
                    "WpfPLRBATCH.RibbonPlotWizardMgr"
                    },
                                                                         ContextPath = ""
                                                                     }
                                                                 });

            // EO Input's single path, IVSPEC, is also the first entry of the parent's list. It
            // sits in a separate collection object, so editing one list leaves the other
            // unchanged.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoModelingNodeMetadata.NodeId, "EO Input",
                                                                 ApwnResources.BrowserEOInput) {
                                                                     Ordinal = 3,
                                                                     DefaultFormProgId = "MMEOINPUT.MMEOINPUT_CONFIG",
                                                                     FormFilter = BrowserFormType.Input,
                                                                     CCPaths = new Collection<string> { "IVSPEC" },
                                                                     PlotwizardRules = new ApwnPlotwizardRule
                                                                     {
                                                                         IsHierarchy = true,
                                                                         ProgId = {
                    "WpfPLSOLID.RibbonPlotWizardMgr",
                    "WpfPLRBATCH.RibbonPlotWizardMgr"
                    },
                                                                         ContextPath = ""
                                                                     }
                                                                 });

            // Spec Groups holds the other three parent paths, so EO Input and Spec Groups together
            // cover all four entries of EO Modeling's CCPaths.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoModelingNodeMetadata.NodeId, "Spec Groups",
                                                                 ApwnResources.BrowserSpecGroups) {
                                                                     Ordinal = 5,
                                                                     DefaultFormProgId = "MMEOSPEC.MMEOSPEC_SPECGR",
                                                                     FormFilter = BrowserFormType.Input,
                                                                     CCPaths = new Collection<string> { "SGSPEC", "SGVAR1", "SGVAR2" },
                                                                     PlotwizardRules = new ApwnPlotwizardRule
                                                                     {
                                                                         IsHierarchy = true,
                                                                         ProgId = {
                    "WpfPLSOLID.RibbonPlotWizardMgr",
                    "WpfPLRBATCH.RibbonPlotWizardMgr"
                    },
                                                                         ContextPath = ""
                                                                     }
                                                                 });

            // The Ports ID is the EO Modeling ID with ".Ports" appended, giving two appended
            // segments after the block ID. It is the only node here with RelativeDataPath, and
            // unlike EO Modeling it leaves IgnoreChildPaths at its default.
            var portsNodeMetadata = new BrowserNodeMetadata(eoModelingNodeMetadata.NodeId + ".Ports") {
                DisplayText = ApwnResources.BrowserPorts,
                Ordinal = 7,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort_ObjMan",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule> {
                    new BrowserChildNodeMatchingRule {
                        // Parent is EO Modeling, not the block, which nests Ports one level
                        // deeper. Ordinal 7 follows Spec Groups' 5.
                        ParentNodeId = eoModelingNodeMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                }, RelativeDataPath = "Subobjects.Ports",
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId = {
                    "WpfPLSOLID.RibbonPlotWizardMgr",
                    "WpfPLRBATCH.RibbonPlotWizardMgr"
                    },
                    ContextPath = ""
                }
            };

            // Must precede the child definition, whose ID and ParentNodeId are both derived from
            // portsNodeMetadata.NodeId.
            catalog.RegisterMetadata(portsNodeMetadata);

            // One definition covers all entries under Ports. Its ID ends in ".Child", it sets no
            // DisplayText, Ordinal or PlotwizardRules, and it opens MMMixer_EOPort instead of the
            // Ports node's _ObjMan form. IgnoreChildPaths is true, as on EO Modeling.
            var portsCxsChildNodeMetadata = new BrowserNodeMetadata(portsNodeMetadata.NodeId + ".Child") {
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule> {
                    new BrowserChildNodeMatchingRule {
                        // PerCxsChild is the only match method other than Always used in this
                        // file.
                        ParentNodeId = portsNodeMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                }
            };

            // Ends the EO branch; the remaining registrations name the block as parent again.
            catalog.RegisterMetadata(portsCxsChildNodeMetadata);

            // Results uses the Results filter with Ordinal 41. Its DefaultFormProgId is a literal
            // here, not read from blockMetadata.DefaultResultsFormProgId, so editing either string
            // leaves the other as it is.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockMetadata.NodeId, "Results",
                                                                 ApwnResources.BrowserResults) {
                                                                     DisplayText = ApwnResources.BrowserResults,
                                                                     Ordinal = 41,
                                                                     DefaultFormProgId = "MMRBatch.MMRBatch_Result",
                                                                     FormFilter = BrowserFormType.Results,
                                                                     PlotwizardRules = new ApwnPlotwizardRule
                                                                     {
                                                                         IsHierarchy = true,
                                                                         ProgId = {
                    "WpfPLSOLID.RibbonPlotWizardMgr",
                    "WpfPLRBATCH.RibbonPlotWizardMgr"
                    },
                                                                         ContextPath = ""
                                                                     }
                                                                 });

            // Profiles follows Results at Ordinal 42 with the same filter and no CCPaths.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockMetadata.NodeId, "Profiles",
                                                                 ApwnResources.BrowserProfiles) {
                                                                     DisplayText = ApwnResources.BrowserProfiles,
                                                                     Ordinal = 42,
                                                                     DefaultFormProgId = "MMRBatch.MMRBatch_Profil",
                                                                     FormFilter = BrowserFormType.Results,
                                                                     PlotwizardRules = new ApwnPlotwizardRule
                                                                     {
                                                                         IsHierarchy = true,
                                                                         ProgId = {
                    "WpfPLSOLID.RibbonPlotWizardMgr",
                    "WpfPLRBATCH.RibbonPlotWizardMgr"
                    },
                                                                         ContextPath = ""
                                                                     }
                                                                 });

            // Stream Results sets no DisplayText and opens a form from the MMBlkStrSum library.
            // Ordinal 61 is the second highest in this file.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockMetadata.NodeId, "Stream Results",
                                                                 ApwnResources.BrowserStreamResults) {
                                                                     Ordinal = 61,
                                                                     DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummMH",
                                                                     FormFilter = BrowserFormType.Results,
                                                                     PlotwizardRules = new ApwnPlotwizardRule
                                                                     {
                                                                         IsHierarchy = true,
                                                                         ProgId = {
                    "WpfPLSOLID.RibbonPlotWizardMgr",
                    "WpfPLRBATCH.RibbonPlotWizardMgr"
                    },
                                                                         ContextPath = ""
                                                                     }
                                                                 });

            // Model Summary is the only node here with ExtraFormParameters. The dictionary
            // initializer calls Add for each pair, so a repeated key would throw ArgumentException
            // while Register runs. Values are typed object: three are strings and MMHelpCode is a
            // boxed int, so a reader has to unbox it as int rather than cast it to string. Its
            // Mixed filter matches the block node's, and Ordinal 63 is the highest in the file.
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
                                                                     PlotwizardRules = new ApwnPlotwizardRule
                                                                     {
                                                                         IsHierarchy = true,
                                                                         ProgId = {
                    "WpfPLSOLID.RibbonPlotWizardMgr",
                    "WpfPLRBATCH.RibbonPlotWizardMgr"
                    },
                                                                         ContextPath = ""
                                                                     }
                                                                 });
        }
    }
}
