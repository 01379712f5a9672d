/*
 * Builds the browser tree for USER2 blocks. It creates a block root, form nodes for Setup, Petro
 * Characterization, Block Options, Results and Stream Results, and an EO Modeling branch holding
 * EO Variables, EO Input, Spec Groups and a Ports group with a port child node. Form nodes take
 * their parent id as the first constructor argument. The EO Modeling, Ports and port child nodes
 * instead build their own id by appending a suffix to the parent id, and name that parent again in
 * a matching rule. Every node, the root included, gets its own new plot wizard rule with identical
 * settings. Setup and Results read values off the root, so the root is built first.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// Provides browser metadata for USER2 modules (e.g. USER2) and
    /// registers them into the provided catalog instance.
    /// </summary>
    public static class User2BrowserMetadata
    {
#pragma warning disable CA1501      // Suppress warning for too many levels of inheritance
        /// <summary>
        ///     Registers the browser metadata into the provided catalog instance.
        /// </summary>
        /// <param name="catalog">
        ///     (Required) Registration target for the browser metadata.
        /// </param>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {            
            // Root
            var user2Root = new BrowserBlockNodeMetadata("USER2")
            {
                DefaultFormProgId = "MMUser2.MMUser2_Setup",
                FormFilter = BrowserFormType.Mixed,
                DefaultResultsFormProgId = "MMUser2.MMUser2_Result",                
                CCPaths = new Collection<string> {"SUB", "FLSP", "REACT" },                
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy =true,
                    ProgId = {"WpfPLSOLID.RibbonPlotWizardMgr"},
                    ContextPath = ""
                }
            };
            // In each plot wizard rule, ProgId = {...} does not assign a new collection. The
            // object initializer calls Add on the collection returned by the ProgId getter, so
            // ProgId must already hold a collection when the rule is created.
            catalog.RegisterMetadata(user2Root);
            
            // Primary
            var user2SetupNode = new BrowserFormNodeMetadata(user2Root.NodeId, "Setup", BelneLia.LanroVex.Localization.ApwnResources.BrowserSetup)
            {
                Ordinal = 0,                
                DefaultFormProgId = user2Root.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = user2Root.CCPaths,
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy =true,
                    ProgId = {"WpfPLSOLID.RibbonPlotWizardMgr"},
                    ContextPath = ""
                }
            };
            // Setup reuses the root's DefaultFormProgId and CCPaths but narrows the root's Mixed
            // filter to Input.
            catalog.RegisterMetadata(user2SetupNode);
            
            // Petro Characterization has its own form and eleven CC paths, and comes right after
            // Setup with Ordinal 1.
            var user2PetroCharacterization = new BrowserFormNodeMetadata(user2Root.NodeId, "Petro Characterization", BelneLia.LanroVex.Localization.ApwnResources.BrowserPetroCharacterization)
            {
                Ordinal = 1,                
                DefaultFormProgId = "MMUser2.MMUser2_PChar",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> { "CPOCPCHAR", "CPOCPCH2", "CPOCPCH3", "CPOCPCH4", "CPOCPCH5", "CPOCTBPCUR", 
                                "CPOCGRAVCUR", "CPOCAPICUR", "CPOCMWCUR", "CPOCPPCUR", "CPOCVCCUR" },
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy =true,
                    ProgId = {"WpfPLSOLID.RibbonPlotWizardMgr"},
                    ContextPath = ""
                }
            };
            // The root's children are numbered 0, 1, 34, 36, 41 and 61, which leaves gaps for
            // nodes between the input, EO Modeling and results groups.
            catalog.RegisterMetadata(user2PetroCharacterization);

            // This Block Options node uses the MMUser.MMUser_Blocko form, the same form and CC
            // paths as the USER tree's Block Options.
            var user2OptionsNode = new BrowserFormNodeMetadata(user2Root.NodeId, "Block Options", BelneLia.LanroVex.Localization.ApwnResources.BrowserBlockOptions)
            {
                Ordinal = 34,
                DefaultFormProgId = "MMUser.MMUser_Blocko",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> { "BKOP", "SMSPEC", "EODEF" },
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy =true,
                    ProgId = {"WpfPLSOLID.RibbonPlotWizardMgr"},
                    ContextPath = ""
                }
            };
            // EO Modeling is a plain BrowserNodeMetadata. Its id is the root id with ".EO
            // Modeling" appended, and its place under the root comes from the matching rule below.
            catalog.RegisterMetadata(user2OptionsNode);

            // EO Modeling Nodes
            // ******************************           
            var user2EoModelingNode = new BrowserNodeMetadata(user2Root.NodeId + ".EO Modeling")
            {
                DisplayText = BelneLia.LanroVex.Localization.ApwnResources.BrowserEOModeling,
                Ordinal = 36,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule> { 
                    new BrowserChildNodeMatchingRule {
                        // ParentNodeId repeats the id that prefixes this node's own id, so keep
                        // both in step when changing either.
                        ParentNodeId= user2Root.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,                
                CCPaths = new Collection<string> {"IVSPEC", "SGSPEC", "SGVAR1", "SGVAR2"},                
                StatusPanes = user2Root.StatusPanes,
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy =true,
                    ProgId = {"WpfPLSOLID.RibbonPlotWizardMgr"},
                    ContextPath = ""
                }
            };
            // StatusPanes is read from the root, whose initializer sets none, so this passes on
            // whatever value the root holds after construction.
            catalog.RegisterMetadata(user2EoModelingNode);

            // EO Variables is the only node in this method that sets IsEOForm, and it uses the
            // same EOTAB form as its EO Modeling parent.
            var user2EoModelingEoVariablesNode = new BrowserFormNodeMetadata(user2EoModelingNode.NodeId, "EO Variables", BelneLia.LanroVex.Localization.ApwnResources.BrowserEOVariables)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                IsEOForm = true,
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy =true,
                    ProgId = {"WpfPLSOLID.RibbonPlotWizardMgr"},
                    ContextPath = ""
                }
            };
            // EO Input's IVSPEC and Spec Groups' SGSPEC, SGVAR1 and SGVAR2 together make up the
            // four CC paths listed on the EO Modeling parent.
            catalog.RegisterMetadata(user2EoModelingEoVariablesNode);

            // Children of EO Modeling use Ordinals 1, 3, 5 and 7, counted separately from the
            // root's children.
            var user2EoModelingEoInputNode = new BrowserFormNodeMetadata(user2EoModelingNode.NodeId, "EO Input", BelneLia.LanroVex.Localization.ApwnResources.BrowserEOInput)
            {
                Ordinal = 3,
                DefaultFormProgId = "MMEOINPUT.MMEOINPUT_CONFIG",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> { "IVSPEC" },
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy =true,
                    ProgId = {"WpfPLSOLID.RibbonPlotWizardMgr"},
                    ContextPath = ""
                }
            };
            catalog.RegisterMetadata(user2EoModelingEoInputNode);

            var user2EoModelingSpecGroupsNode = new BrowserFormNodeMetadata(user2EoModelingNode.NodeId, "Spec Groups", BelneLia.LanroVex.Localization.ApwnResources.BrowserSpecGroups)
            {
                Ordinal = 5,
                DefaultFormProgId = "MMEOSPEC.MMEOSPEC_SPECGR",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> { "SGSPEC", "SGVAR1", "SGVAR2" },
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy =true,
                    ProgId = {"WpfPLSOLID.RibbonPlotWizardMgr"},
                    ContextPath = ""
                }
            };
            catalog.RegisterMetadata(user2EoModelingSpecGroupsNode);

            // The Ports group id is the EO Modeling id plus ".Ports". RelativeDataPath is set on
            // this node and no other in the method.
            var user2EoModelingPortParent = new BrowserNodeMetadata(user2EoModelingNode.NodeId + ".Ports")
            {
                DisplayText = BelneLia.LanroVex.Localization.ApwnResources.BrowserPorts,
                Ordinal=7,                
                DefaultFormProgId = "MMMixer.MMMixer_EOPort_ObjMan",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule> {
                    new BrowserChildNodeMatchingRule {
                        // As with EO Modeling, the rule names the same parent whose id prefixes
                        // this node's id.
                        ParentNodeId= user2EoModelingNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    } 
                },
                RelativeDataPath = "Subobjects.Ports",
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy =true,
                    ProgId = {"WpfPLSOLID.RibbonPlotWizardMgr"},
                    ContextPath = ""
                }
            };
            catalog.RegisterMetadata(user2EoModelingPortParent);
            
            // The port child id is the Ports id plus ".Child". It sets no DisplayText or Ordinal
            // and opens the MMMixer_EOPort form, while its parent opens MMMixer_EOPort_ObjMan.
            var user2EoModelingPort = new BrowserNodeMetadata(user2EoModelingPortParent.NodeId + ".Child")
            {
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule> {
                    new BrowserChildNodeMatchingRule {
                        // This is the only rule here with MatchMethod PerCxsChild; the other two
                        // matching rules use Always.
                        ParentNodeId= user2EoModelingPortParent.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    } 
                },
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy =true,
                    ProgId = {"WpfPLSOLID.RibbonPlotWizardMgr"},
                    ContextPath = ""
                }
            };
            catalog.RegisterMetadata(user2EoModelingPort);

            // Results nodes
            var user2Results = new BrowserFormNodeMetadata(user2Root.NodeId, "Results", BelneLia.LanroVex.Localization.ApwnResources.BrowserResults)
            {
                DisplayText = BelneLia.LanroVex.Localization.ApwnResources.BrowserResults,
                Ordinal = 41,                
                DefaultFormProgId = user2Root.DefaultResultsFormProgId,
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy =true,
                    ProgId = {"WpfPLSOLID.RibbonPlotWizardMgr"},
                    ContextPath = ""
                }
            };
            catalog.RegisterMetadata(user2Results);

            // Stream Results opens the shared MMBlkStrSum_SummMHW form at Ordinal 61, the highest
            // among the root's children.
            var user2StreamResults = new BrowserFormNodeMetadata(user2Root.NodeId, "Stream Results", BelneLia.LanroVex.Localization.ApwnResources.BrowserStreamResults)
            {
                Ordinal = 61,
                DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummMHW",
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy =true,
                    ProgId = {"WpfPLSOLID.RibbonPlotWizardMgr"},
                    ContextPath = ""
                }
            };
            catalog.RegisterMetadata(user2StreamResults);
        }
    }
}
