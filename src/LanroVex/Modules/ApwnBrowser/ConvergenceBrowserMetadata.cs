
/*
 * Builds the metadata tree for the Convergence branch of the browser and hands each node to the
 * catalog passed in. A single Register method creates every node in parent-before-child order.
 * Each child id is formed from its parent's NodeId plus a dot and a segment. Form ProgIds and path
 * lists are read from parents that already exist, so a node has to be built before anything that
 * refers to it. Under the root sit option, EO option and batch option sections, a Tear form, a
 * Convergence node with seven per-type method nodes that each get Input and Results forms,
 * Conv-Order, Sequence with a per-child leaf, and Attr-Scaling.
 */
using BelneLia.LanroVex.Localization;

namespace LanroVex.Modules.ApwnBrowser
{

    /// <summary>
    /// Static holder for the registration code. It has no fields, so nothing is kept between calls
    /// to Register.
    /// </summary>
    public static class ConvergenceBrowserMetadata
    {

        /// <summary>
        /// Registers the whole branch in one pass. Each call builds fresh objects carrying the same
        /// ids, so calling it twice gives the catalog a second copy of every node. How duplicates
        /// are handled is decided by the catalog, not here.
        /// </summary>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // Root of the branch, with id "RootNode.Convergence"; every other id in this method
            // starts with that text. Unlike the root in the dynamic options registration, it has
            // no MatchingRules. Its DefaultFormRelativePath and DefaultFormProgId are the same
            // literals as the Conv-Options child's RelativeDataPath and ProgId below. Because all
            // of these are separate string literals, renaming one of them does not change the
            // other.
            var convNode = new BrowserNodeMetadata("RootNode.Convergence")
            {
                Ordinal = 11,
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMConv_Options.MMConv_Option",
                DisplayText = ApwnResources.BrowserConvergence,
                DefaultFormRelativePath = "Conv-Options",
                FormFilter = BrowserFormType.Mixed                
            };
            // The root is registered before any node that names it as parent or reads its NodeId.
            catalog.RegisterMetadata(convNode);


            // The id becomes "RootNode.Convergence" + ".Conv-Options", which is
            // "RootNode.Convergence.Conv-Options". Its one matching rule names the root as parent,
            // uses the Always method and has no ChildKey. EO-Conv-Options, Batch-Options,
            // Convergence and Sequence below use the same rule shape.
            var convOptions = new BrowserNodeMetadata(convNode.NodeId + ".Conv-Options")
            {
                IgnoreChildPaths = true,
                DisplayText = ApwnResources.BrowserConvOptions,
                Ordinal = 0,
                DefaultFormProgId = "MMConv_Options.MMConv_Option",
                FormFilter = BrowserFormType.Input,
                RelativeDataPath = "Conv-Options",
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // Reads convNode.NodeId instead of repeating the literal, so a change to
                        // the root id carries over into this rule.
                        ParentNodeId = convNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },             
            };
            // Defaults and Methods below read this node's NodeId and DefaultFormProgId, so it has
            // to be built first.
            catalog.RegisterMetadata(convOptions);

            // Form child of Conv-Options with the segment "Defaults" and ordinal 0. Its ProgId is
            // read from convOptions once, when this initializer runs, so it opens the same form as
            // its parent.
            var defaultsNode = new BrowserFormNodeMetadata(convOptions.NodeId,
                "Defaults",
                ApwnResources.BrowserDefaults)
            {
                Ordinal = 0,
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = convOptions.DefaultFormProgId
            };
            // Registered ahead of its sibling Methods, which has ordinal 1.
            catalog.RegisterMetadata(defaultsNode);

            // Methods has its own ProgId, distinct from Defaults, and lists ten CCPaths. "BOBYCOM"
            // in this list also appears in the BOBYQA Input form's list further down.
            var methodsNode = new BrowserFormNodeMetadata(convOptions.NodeId,
                "Methods",
                ApwnResources.BrowserMethods)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMConv_Options.MMConv_Option_Method",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>()
                {
                        "WEG1",
                        "BRO1",
                        "NEW1",
                        "SQP1",
                        "SQPMIN",
                        "SQQMIN",
                        "BQMIN",
                        "NQMIN",
                        "WQMIN",
                        "BOBYCOM"
                }
            };
            // This is the last node under Conv-Options; the next block starts the EO section under
            // the root.
            catalog.RegisterMetadata(methodsNode);

            // A NonBatchProcessMetadata rather than a plain BrowserNodeMetadata, with id
            // "RootNode.Convergence.EO-Conv-Options" and ordinal 1 under the root. It carries
            // three CCPaths of its own, which the Setup child reuses.
            var eoConvOptions = new NonBatchProcessMetadata(convNode.NodeId + ".EO-Conv-Options")
            {
                IgnoreChildPaths = true,
                DisplayText = ApwnResources.BrowserEOConvOptions,
                Ordinal = 1,
                DefaultFormProgId = "MMEOConv.MMEOConv_SimIni",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>()
                {
                    "SOLVE",
                    "HOMPAR",
                    "HOMOPT"
                },
                RelativeDataPath = "EO-Conv-Options",
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // Same Always rule under the root as Conv-Options, with no ChildKey.
                        ParentNodeId = convNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                }
            };
            
            // Registered before its nine form children, each of which takes eoConvOptions.NodeId
            // as parent.
            catalog.RegisterMetadata(eoConvOptions);

            // Setup passes ApwnResources.BrowserSetup twice, once to the constructor and once
            // through DisplayText. It reads both its ProgId and its CCPaths from eoConvOptions, so
            // it gets SOLVE, HOMPAR and HOMOPT without repeating them.
            var setupNode = new BrowserFormNodeMetadata(eoConvOptions.NodeId,
                "Setup", ApwnResources.BrowserSetup)
            {
                DisplayText = ApwnResources.BrowserSetup,
                Ordinal = 0,
                DefaultFormProgId = eoConvOptions.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = eoConvOptions.CCPaths
            };
            // Setup takes ordinal 0; the eight siblings that follow run from 1 to 8 with no gaps.
            catalog.RegisterMetadata(setupNode);

            // The Basic entry for DMO lists one CCPath, "DMOBAS", while the Adv entry after it
            // lists none. LSSQP and XSLP follow the same Basic-with-path, Adv-without-path split.
            // Neither NSOLVE entry lists any CCPaths.
            var dmoBasicNode = new BrowserFormNodeMetadata(eoConvOptions.NodeId,
                "DMO Basic", ApwnResources.BrowserDMOBasic)
            {
                DisplayText = ApwnResources.BrowserDMOBasic,
                FormFilter = BrowserFormType.Input,                
                Ordinal = 1,
                DefaultFormProgId = "MMEOConv.MMEOConv_DMOBas",
                CCPaths = new System.Collections.ObjectModel.Collection<string>()
                {
                    "DMOBAS",
                }
            };
            // Each EO child is registered right after it is built; none of them is read by later
            // code.
            catalog.RegisterMetadata(dmoBasicNode);

            // DMO Adv sets no CCPaths, unlike DMO Basic.
            var dmoAdvNode = new BrowserFormNodeMetadata(eoConvOptions.NodeId,
                "DMO Adv", ApwnResources.BrowserDMOAdv)
            {
                DisplayText = ApwnResources.BrowserDMOAdv,
                Ordinal = 2,
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = "MMEOConv.MMEOConv_DMOAdv"                
            };
            catalog.RegisterMetadata(dmoAdvNode);

            // LSSQP Basic, ordinal 3, with the single path "LSSBAS".
            var lssqpBasicNode = new BrowserFormNodeMetadata(eoConvOptions.NodeId,
                "LSSQP Basic", ApwnResources.BrowserLSSQPBasic)
            {
                DisplayText = ApwnResources.BrowserLSSQPBasic,
                FormFilter = BrowserFormType.Input,
                Ordinal = 3,
                DefaultFormProgId = "MMEOConv.MMEOConv_LSSBas",
                CCPaths = new System.Collections.ObjectModel.Collection<string>()
                {
                    "LSSBAS"
                }
            };
            catalog.RegisterMetadata(lssqpBasicNode);

            // LSSQP Adv, ordinal 4, with its own ProgId and no CCPaths.
            var lssqpAdvNode = new BrowserFormNodeMetadata(eoConvOptions.NodeId,
                "LSSQP Adv", ApwnResources.BrowserLSSQPAdv)
            {
                DisplayText = ApwnResources.BrowserLSSQPAdv,
                FormFilter = BrowserFormType.Input,
                Ordinal = 4,
                DefaultFormProgId = "MMEOConv.MMEOConv_LSSAdv"
            };
            catalog.RegisterMetadata(lssqpAdvNode);

            // Unlike the other Basic entries, NSOLVE Basic sets no CCPaths.
            var nsolveBasicNode = new BrowserFormNodeMetadata(eoConvOptions.NodeId,
                "NSOLVE Basic", ApwnResources.BrowserNSOLVEBasic)
            {
                DisplayText = ApwnResources.BrowserNSOLVEBasic,
                FormFilter = BrowserFormType.Input,
                Ordinal = 5,
                DefaultFormProgId = "MMEOConv.MMEOConv_NSLBas"
            };
            catalog.RegisterMetadata(nsolveBasicNode);

            // NSOLVE Adv, ordinal 6, also with no CCPaths.
            var nsolveAdvNode = new BrowserFormNodeMetadata(eoConvOptions.NodeId,
                "NSOLVE Adv", ApwnResources.BrowserNSOLVEAdv)
            {
                DisplayText = ApwnResources.BrowserNSOLVEAdv,
                FormFilter = BrowserFormType.Input,
                Ordinal = 6,
                DefaultFormProgId = "MMEOConv.MMEOConv_NSLAdv"
            };
            catalog.RegisterMetadata(nsolveAdvNode);

            // XSLP Basic, ordinal 7, with the single path "XSLPBAS".
            var xslpBasicNode = new BrowserFormNodeMetadata(eoConvOptions.NodeId,
                "XSLP Basic", ApwnResources.BrowserXSLPBasic)
            {
                DisplayText = ApwnResources.BrowserXSLPBasic,
                FormFilter = BrowserFormType.Input,
                Ordinal = 7,
                DefaultFormProgId = "MMEOConv.MMEOConv_XSLBas",
                CCPaths = new System.Collections.ObjectModel.Collection<string>()
                {
                    "XSLPBAS"
                }
            };
            catalog.RegisterMetadata(xslpBasicNode);

            // XSLP Adv has ordinal 8, the highest among the EO children.
            var xslpAdvNode = new BrowserFormNodeMetadata(eoConvOptions.NodeId,
                "XSLP Adv", ApwnResources.BrowserXSLPAdv)
            {
                DisplayText = ApwnResources.BrowserXSLPAdv,
                FormFilter = BrowserFormType.Input,
                Ordinal = 8,
                DefaultFormProgId = "MMEOConv.MMEOConv_XSLAdv"
            };
            // This ends the EO section; batch options come next, at ordinal 10 under the root.
            catalog.RegisterMetadata(xslpAdvNode);

            // The only BatchProcessMetadata in this file, with id
            // "RootNode.Convergence.Batch-Options". It sets both an input ProgId and a
            // DefaultResultsFormProgId. Its Results child reads the results ProgId back from this
            // node, while its Setup child repeats the input ProgId as a literal.
            var batchConvOptions = new BatchProcessMetadata(convNode.NodeId + ".Batch-Options")
            {
                IgnoreChildPaths = true,
                DisplayText = ApwnResources.Browser_BatchOptions,
                Ordinal = 10,
                RelativeDataPath = "Batch-Options",
                DefaultFormProgId = "MMBatchOptions.MMBatchOptions_Setup",
                DefaultResultsFormProgId = "MMBatchOptions.MMBatchOptions_Results",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>()
                {
                    "SPEC"
                },
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // Same Always rule under the root as the other sections.
                        ParentNodeId = convNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                }
            };
            // Registered before its three children, which take batchConvOptions.NodeId as parent.
            catalog.RegisterMetadata(batchConvOptions);

            // Setup writes out "MMBatchOptions.MMBatchOptions_Setup" as a literal instead of
            // reading batchConvOptions.DefaultFormProgId, so renaming one leaves the other
            // unchanged. The three batch children use ordinals 3, 6 and 8.
            BrowserFormNodeMetadata batchConvOptionsSetup = new BrowserFormNodeMetadata(batchConvOptions.NodeId, "Setup",
                ApwnResources.Browser_BatchOptions_Setup)
            {
                Ordinal = 3,
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = "MMBatchOptions.MMBatchOptions_Setup",
            };
            catalog.RegisterMetadata(batchConvOptionsSetup);

            // Sequential Modular, ordinal 6, with its own ProgId; like Setup, it lists no CCPaths.
            var batchConvOptionsSequentialModular = new BrowserFormNodeMetadata(batchConvOptions.NodeId, "Sequential Modular",
                ApwnResources.Browser_BatchOptions_SequentialModular)
            {
                Ordinal = 6,
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = "MMBatchOptions.MMBatchOptions_SequentialModular",
            };
            catalog.RegisterMetadata(batchConvOptionsSequentialModular);

            // Results is the only batch child with the Results filter. Its ProgId is read from
            // batchConvOptions.DefaultResultsFormProgId.
            var batchConvOptionsResults = new BrowserFormNodeMetadata(batchConvOptions.NodeId,
                "Results",
                ApwnResources.BrowserResults)
            {
                Ordinal = 8,
                FormFilter = BrowserFormType.Results,
                DefaultFormProgId = batchConvOptions.DefaultResultsFormProgId,
            };
            catalog.RegisterMetadata(batchConvOptionsResults);

            // Tear is a form node hung directly off the root, with its own RelativeDataPath. Its
            // ordinal 20 falls between batch options (10) and Convergence (40).
            var tearNode = new BrowserFormNodeMetadata(convNode.NodeId, "Tear",
                ApwnResources.BrowserTear)
            {
                Ordinal = 20,
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = "MMTEAR.MMTEAR_INPUT",
                RelativeDataPath = "Tear",
            };
            catalog.RegisterMetadata(tearNode);

            // The id is "RootNode.Convergence" + ".Convergence", which is
            // "RootNode.Convergence.Convergence", because the segment repeats the root's last
            // segment. It also uses the root's DisplayText resource. All seven method nodes below
            // name this node, not the root, as their parent.
            var convergenceNode = new NonBatchProcessMetadata(convNode.NodeId + ".Convergence")
            {
                DefaultFormProgId = "MMGeneric.MMGeneric_List2D",
                FormFilter = BrowserFormType.Mixed,
                DisplayText = ApwnResources.BrowserConvergence,
                Ordinal = 40,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // Attaches this node under the root with the Always rule; its own children
                        // use per-type rules instead.
                        ParentNodeId = convNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                DefaultResultsFormProgId = "",
                RelativeDataPath = "Convergence"
            };
            // Registered before the seven method nodes that read convergenceNode.NodeId.
            catalog.RegisterMetadata(convergenceNode);

            // Each method node is a BrowserGeneratableNodeMetadata matched under the inner
            // Convergence node by PerCxsChildByType. Its ChildKey is the same as its id suffix;
            // here that is "BROYDEN", giving "RootNode.Convergence.Convergence.BROYDEN". The node
            // sets input and results ProgIds, which its Input and Results children read back.
            var broydenConvMethodNode = new BrowserGeneratableNodeMetadata(convergenceNode.NodeId + ".BROYDEN")
            {
                IgnoreChildPaths = true,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // ChildKey "BROYDEN" is the same text as the suffix used to build the id
                        // above.
                        ParentNodeId = convergenceNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "BROYDEN"
                    }
                },
                DefaultFormProgId = "MMBroyden.MMBroyden_Input",
                FormFilter = BrowserFormType.Mixed,
                DefaultResultsFormProgId = "MMBroyden.MMBroyden_Result",
                PlotwizardRules = new ApwnPlotwizardRule() { IsHierarchy = true, ProgId = { "WpfPLCONVERGENCEHISTORY.RibbonPlotWizardMgr" }, ContextPath = "" },
            };
            // Registered before its Input and Results children, which take
            // broydenConvMethodNode.NodeId as parent.
            catalog.RegisterMetadata(broydenConvMethodNode);

            // The Input child is a BrowserFormGeneratableNodeMetadata, while its Results sibling
            // is a plain BrowserFormNodeMetadata; all seven methods are split this way. The Input
            // child holds the method's CCPaths, four entries here.
            catalog.RegisterMetadata(new BrowserFormGeneratableNodeMetadata(broydenConvMethodNode.NodeId, "Input",
                ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = broydenConvMethodNode.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>(){ 
                    "MAIN", "SPEC", "TEAR1", "PAR1" },
                PlotwizardRules = new ApwnPlotwizardRule() { IsHierarchy = true, ProgId = { "WpfPLCONVERGENCEHISTORY.RibbonPlotWizardMgr" }, ContextPath = "" }
            });

            // Results has ordinal 1 after Input's 0, and gets its ProgId from the method node's
            // DefaultResultsFormProgId.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(broydenConvMethodNode.NodeId, "Results",
                ApwnResources.BrowserResults)
            {
                Ordinal = 1,
                DefaultFormProgId = broydenConvMethodNode.DefaultResultsFormProgId,
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule() { IsHierarchy = true, ProgId = { "WpfPLCONVERGENCEHISTORY.RibbonPlotWizardMgr" }, ContextPath = "" }
            });

            // SQP follows the same pattern as BROYDEN, giving id
            // "RootNode.Convergence.Convergence.SQP".
            var sqpConvMethodNode = new BrowserGeneratableNodeMetadata(convergenceNode.NodeId + ".SQP")
            {
                IgnoreChildPaths = true,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // The ChildKey "SQP" is the same as the id suffix.
                        ParentNodeId = convergenceNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "SQP"
                    }
                },
                DefaultFormProgId = "MMSqp.MMSqp_Input",
                FormFilter = BrowserFormType.Mixed,
                DefaultResultsFormProgId = "MMSqp.MMSqp_Result",
                PlotwizardRules = new ApwnPlotwizardRule() { IsHierarchy = true, ProgId = { "WpfPLCONVERGENCEHISTORY.RibbonPlotWizardMgr" }, ContextPath = "" },
            };
            catalog.RegisterMetadata(sqpConvMethodNode);

            // The SQP Input form lists six CCPaths, the most of any method's Input.
            catalog.RegisterMetadata(new BrowserFormGeneratableNodeMetadata(sqpConvMethodNode.NodeId, "Input",
                ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = sqpConvMethodNode.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>() { 
                    "MAIN", "STEP", "STPM", "BIEG", "TEAR", "PARM" },
                PlotwizardRules = new ApwnPlotwizardRule() { IsHierarchy = true, ProgId = { "WpfPLCONVERGENCEHISTORY.RibbonPlotWizardMgr" }, ContextPath = "" }
            });

            // Results reads sqpConvMethodNode.DefaultResultsFormProgId.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(sqpConvMethodNode.NodeId, "Results",
                ApwnResources.BrowserResults)
            {
                Ordinal = 1,
                DefaultFormProgId = sqpConvMethodNode.DefaultResultsFormProgId,
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule() { IsHierarchy = true, ProgId = { "WpfPLCONVERGENCEHISTORY.RibbonPlotWizardMgr" }, ContextPath = "" }
            });


            // COMPLEX follows the same structure, but neither it nor its two children set
            // PlotwizardRules; it is the only one of the seven methods without them.
            var complexConvMethodNode = new BrowserGeneratableNodeMetadata(convergenceNode.NodeId + ".COMPLEX")
            {
                IgnoreChildPaths = true,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // The ChildKey "COMPLEX" is the same as the id suffix.
                        ParentNodeId = convergenceNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "COMPLEX"
                    }
                },
                DefaultFormProgId = "MMComplex.MMComplex_Input",
                FormFilter = BrowserFormType.Mixed,
                DefaultResultsFormProgId = "MMComplex.MMComplex_Result",
            };
            catalog.RegisterMetadata(complexConvMethodNode);

            // Input lists only "ROOT".
            catalog.RegisterMetadata(new BrowserFormGeneratableNodeMetadata(complexConvMethodNode.NodeId, "Input",
                ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = complexConvMethodNode.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>() { 
                    "ROOT" }
            });

            // Results has no PlotwizardRules, matching its parent.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(complexConvMethodNode.NodeId, "Results",
                ApwnResources.BrowserResults)
            {
                Ordinal = 1,
                DefaultFormProgId = complexConvMethodNode.DefaultResultsFormProgId,
                FormFilter = BrowserFormType.Results
            });

            // BOBYQA, with id "RootNode.Convergence.Convergence.BOBYQA".
            var bobyqaConvMethodNode = new BrowserGeneratableNodeMetadata(convergenceNode.NodeId + ".BOBYQA")
            {
                IgnoreChildPaths = true,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // The ChildKey "BOBYQA" is the same as the id suffix.
                        ParentNodeId = convergenceNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "BOBYQA"
                    }
                },
                DefaultFormProgId = "MMBobyqa.MMBobyqa_Input",
                FormFilter = BrowserFormType.Mixed,
                DefaultResultsFormProgId = "MMBobyqa.MMBobyqa_Result",
                PlotwizardRules = new ApwnPlotwizardRule() { IsHierarchy = true, ProgId = { "WpfPLCONVERGENCEHISTORY.RibbonPlotWizardMgr" }, ContextPath = "" },
            };
            catalog.RegisterMetadata(bobyqaConvMethodNode);

            // Input lists "ROOT" and "BOBYCOM"; the second is also in the Methods form's list
            // under Conv-Options.
            catalog.RegisterMetadata(new BrowserFormGeneratableNodeMetadata(bobyqaConvMethodNode.NodeId, "Input",
                ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = bobyqaConvMethodNode.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>() { 
                    "ROOT", 
                    "BOBYCOM" },
                PlotwizardRules = new ApwnPlotwizardRule() { IsHierarchy = true, ProgId = { "WpfPLCONVERGENCEHISTORY.RibbonPlotWizardMgr" }, ContextPath = "" }
            });

            // Results reads bobyqaConvMethodNode.DefaultResultsFormProgId.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(bobyqaConvMethodNode.NodeId, "Results",
                ApwnResources.BrowserResults)
            {
                Ordinal = 1,
                DefaultFormProgId = bobyqaConvMethodNode.DefaultResultsFormProgId,
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule() { IsHierarchy = true, ProgId = { "WpfPLCONVERGENCEHISTORY.RibbonPlotWizardMgr" }, ContextPath = "" }
            });

            // DIRECT, with id "RootNode.Convergence.Convergence.DIRECT".
            var directConvMethodNode = new BrowserGeneratableNodeMetadata(convergenceNode.NodeId + ".DIRECT")
            {
                IgnoreChildPaths = true,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // The ChildKey "DIRECT" is the same as the id suffix.
                        ParentNodeId = convergenceNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "DIRECT"
                    }
                },
                DefaultFormProgId = "MMDirect.MMDirect_Input",
                FormFilter = BrowserFormType.Mixed,
                DefaultResultsFormProgId = "MMDirect.MMDirect_Result",
                PlotwizardRules = new ApwnPlotwizardRule() { IsHierarchy = true, ProgId = { "WpfPLCONVERGENCEHISTORY.RibbonPlotWizardMgr" }, ContextPath = "" },
            };
            catalog.RegisterMetadata(directConvMethodNode);

            // Input lists MAIN, TEAR and TVAR, which are also the first three entries of
            // WEGSTEIN's list; WEGSTEIN adds PARA.
            catalog.RegisterMetadata(new BrowserFormGeneratableNodeMetadata(directConvMethodNode.NodeId, "Input",
                ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = directConvMethodNode.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>() { 
                    "MAIN", 
                    "TEAR",
                    "TVAR" },
                PlotwizardRules = new ApwnPlotwizardRule() { IsHierarchy = true, ProgId = { "WpfPLCONVERGENCEHISTORY.RibbonPlotWizardMgr" }, ContextPath = "" }
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(directConvMethodNode.NodeId, "Results",
                ApwnResources.BrowserResults)
            {
                Ordinal = 1,
                DefaultFormProgId = directConvMethodNode.DefaultResultsFormProgId,
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule() { IsHierarchy = true, ProgId = { "WpfPLCONVERGENCEHISTORY.RibbonPlotWizardMgr" }, ContextPath = "" }
            });

            // NEWTON, with id "RootNode.Convergence.Convergence.NEWTON".
            var newtonConvMethodNode = new BrowserGeneratableNodeMetadata(convergenceNode.NodeId + ".NEWTON")
            {
                IgnoreChildPaths = true,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // The ChildKey "NEWTON" is the same as the id suffix.
                        ParentNodeId = convergenceNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "NEWTON"
                    }
                },
                DefaultFormProgId = "MMNewton.MMNewton_Input",
                FormFilter = BrowserFormType.Mixed,
                DefaultResultsFormProgId = "MMNewton.MMNewton_Result",
                PlotwizardRules = new ApwnPlotwizardRule() { IsHierarchy = true, ProgId = { "WpfPLCONVERGENCEHISTORY.RibbonPlotWizardMgr" }, ContextPath = "" },
            };
            catalog.RegisterMetadata(newtonConvMethodNode);

            // Input lists MAIN, SPEC, TEAR2 and PAR1. This differs from BROYDEN's list only in
            // TEAR2 versus TEAR1.
            catalog.RegisterMetadata(new BrowserFormGeneratableNodeMetadata(newtonConvMethodNode.NodeId, "Input",
                ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = newtonConvMethodNode.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>() { 
                    "MAIN", 
                    "SPEC", 
                    "TEAR2", 
                    "PAR1" },
                PlotwizardRules = new ApwnPlotwizardRule() { IsHierarchy = true, ProgId = { "WpfPLCONVERGENCEHISTORY.RibbonPlotWizardMgr" }, ContextPath = "" }
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(newtonConvMethodNode.NodeId, "Results",
                ApwnResources.BrowserResults)
            {
                Ordinal = 1,
                DefaultFormProgId = newtonConvMethodNode.DefaultResultsFormProgId,
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule() { IsHierarchy = true, ProgId = { "WpfPLCONVERGENCEHISTORY.RibbonPlotWizardMgr" }, ContextPath = "" }
            });

            // SECANT, with id "RootNode.Convergence.Convergence.SECANT".
            var secantConvMethodNode = new BrowserGeneratableNodeMetadata(convergenceNode.NodeId + ".SECANT")
            {
                IgnoreChildPaths = true,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // The ChildKey "SECANT" is the same as the id suffix.
                        ParentNodeId = convergenceNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "SECANT"
                    }
                },
                DefaultFormProgId = "MMSecant.MMSecant_Input",
                FormFilter = BrowserFormType.Mixed,
                DefaultResultsFormProgId = "MMSecant.MMSecant_Result",
                PlotwizardRules = new ApwnPlotwizardRule() { IsHierarchy = true, ProgId = { "WpfPLCONVERGENCEHISTORY.RibbonPlotWizardMgr" }, ContextPath = "" },
            };
            catalog.RegisterMetadata(secantConvMethodNode);

            // Input lists only "MAIN".
            catalog.RegisterMetadata(new BrowserFormGeneratableNodeMetadata(secantConvMethodNode.NodeId, "Input",
                ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = secantConvMethodNode.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>() { 
                    "MAIN" },
                PlotwizardRules = new ApwnPlotwizardRule() { IsHierarchy = true, ProgId = { "WpfPLCONVERGENCEHISTORY.RibbonPlotWizardMgr" }, ContextPath = "" }
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(secantConvMethodNode.NodeId, "Results",
                ApwnResources.BrowserResults)
            {
                Ordinal = 1,
                DefaultFormProgId = secantConvMethodNode.DefaultResultsFormProgId,
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule() { IsHierarchy = true, ProgId = { "WpfPLCONVERGENCEHISTORY.RibbonPlotWizardMgr" }, ContextPath = "" }
            });

            // WEGSTEIN is the last of the seven method nodes, with id
            // "RootNode.Convergence.Convergence.WEGSTEIN".
            var wegsteinConvMethodNode = new BrowserGeneratableNodeMetadata(convergenceNode.NodeId + ".WEGSTEIN")
            {
                IgnoreChildPaths = true,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // The ChildKey "WEGSTEIN" is the same as the id suffix.
                        ParentNodeId = convergenceNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "WEGSTEIN"
                    }
                },
                DefaultFormProgId = "MMWegstein.MMWegstein_Input",
                FormFilter = BrowserFormType.Mixed,
                DefaultResultsFormProgId = "MMWegstein.MMWegstein_Result",
                PlotwizardRules = new ApwnPlotwizardRule() { IsHierarchy = true, ProgId = { "WpfPLCONVERGENCEHISTORY.RibbonPlotWizardMgr" }, ContextPath = "" },
            };
            catalog.RegisterMetadata(wegsteinConvMethodNode);

            // Input lists four CCPaths, ending with "PARA".
            catalog.RegisterMetadata(new BrowserFormGeneratableNodeMetadata(wegsteinConvMethodNode.NodeId, "Input",
                ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = wegsteinConvMethodNode.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>() { 
                    "MAIN", "TEAR", "TVAR", "PARA" },
                PlotwizardRules = new ApwnPlotwizardRule() { IsHierarchy = true, ProgId = { "WpfPLCONVERGENCEHISTORY.RibbonPlotWizardMgr" }, ContextPath = "" }
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(wegsteinConvMethodNode.NodeId, "Results",
                ApwnResources.BrowserResults)
            {
                Ordinal = 1,
                DefaultFormProgId = wegsteinConvMethodNode.DefaultResultsFormProgId,
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule() { IsHierarchy = true, ProgId = { "WpfPLCONVERGENCEHISTORY.RibbonPlotWizardMgr" }, ContextPath = "" }
            });

            // Conv-Order is a NonBatchProcessFormNodeMetadata placed directly under the root. It
            // is registered inline without a local because no later code refers to it. Its display
            // text is passed both to the constructor and through DisplayText.
            catalog.RegisterMetadata(
                new NonBatchProcessFormNodeMetadata(convNode.NodeId, "Conv-Order", ApwnResources.BrowserConvOrder)
                {
                    Ordinal = 42,
                    DefaultFormProgId = "MMCONVORDER.MMCONV_ORDER",
                    FormFilter = BrowserFormType.Input,
                    DisplayText = ApwnResources.BrowserConvOrder,
                    RelativeDataPath = "Conv-Order"
                });

            // The id is built with string interpolation, giving "RootNode.Convergence.Sequence",
            // the same form the + concatenation produces elsewhere. It has ordinal 45 and the
            // single CCPath "ROOT".
            var sequenceNode = new NonBatchProcessMetadata($"{convNode.NodeId}.Sequence")
            {
                Ordinal = 45,
                DisplayText = ApwnResources.BrowserSequence,
                DefaultFormProgId = "MMGeneric.MMGeneric_List2D",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // Same Always rule under the root as the other sections.
                        ParentNodeId = convNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                CCPaths = new System.Collections.ObjectModel.Collection<string> { "ROOT" },
                RelativeDataPath = "Sequence",
            };
            // Registered before its child, which reads sequenceNode.NodeId.
            catalog.RegisterMetadata(sequenceNode);

            // The child's id is "RootNode.Convergence.Sequence.Child", and IsLeaf is set. Its rule
            // uses PerCxsChild with no ChildKey, unlike the per-type rules on the method nodes. It
            // sets neither Ordinal nor DisplayText.
            var sequenceChildNode = new BrowserNodeMetadata($"{sequenceNode.NodeId}.Child")
            {
                DefaultFormProgId = "MMSequence.MMSequence_Input",
                FormFilter = BrowserFormType.Input,
                IgnoreChildPaths = true,
                IsLeaf = true,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // Names the Sequence node as parent, so this rule applies beneath it
                        // rather than beneath the root.
                        ParentNodeId = sequenceNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
            };
            catalog.RegisterMetadata(sequenceChildNode);

            // Attr-Scaling is registered last, with ordinal 46, the highest under the root. Its
            // RelativeDataPath "@parent.Components.Attr-Scaling" is the only one in this file that
            // differs from the node's own segment.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(convNode.NodeId, "Attr-Scaling",
                ApwnResources.BrowserAttrScaling)
            {
                Ordinal = 46,
                DefaultFormProgId = "MMATTRSCAL.MMATTRSCAL_INPUT",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>() { "MAIN" },
                RelativeDataPath = "@parent.Components.Attr-Scaling"
            });
        }
    }
}
