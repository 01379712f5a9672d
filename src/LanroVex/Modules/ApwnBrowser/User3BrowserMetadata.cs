/*
 * Builds the browser tree for USER3 blocks: a root, Setup, Parameters, Attributes and Block
 * Options input nodes, an EO Modeling branch, and Results and Stream Results nodes. The EO
 * Modeling branch has the same layout as in the USER2 tree: EO Variables, EO Input, Spec Groups,
 * and a Ports group with a port child. That branch is tied to its parent through both the id
 * suffix and a matching rule. Unlike USER2, no node here sets plot wizard rules. Setup, EO
 * Modeling and Results read values from the root, so the root is built before them.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// Provides browser metadata for USER3 modules (e.g. USER3) and
    /// registers them into the provided catalog instance.
    /// </summary>
    public static class User3BrowserMetadata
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
            var user3Root = new BrowserBlockNodeMetadata("USER3")
            {
                DefaultFormProgId = "MMUser3.MMUser3_Setup",
                FormFilter = BrowserFormType.Mixed,
                DefaultResultsFormProgId = "MMUser3.MMUser3_Result",
                CCPaths = new Collection<string> { "SUB" },
            };
            // The root's CCPaths hold only SUB, and Setup reuses them below.
            catalog.RegisterMetadata(user3Root);

            // Primary
            var user3SetupNode = new BrowserFormNodeMetadata(user3Root.NodeId, "Setup", BelneLia.LanroVex.Localization.ApwnResources.BrowserSetup)
            {
                Ordinal = 0,                
                DefaultFormProgId = user3Root.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = user3Root.CCPaths
            };
            // Setup copies the root's form ProgId and CC paths but uses the Input filter where the
            // root uses Mixed.
            catalog.RegisterMetadata(user3SetupNode);

            // Parameters has its own form and two CC paths, at Ordinal 1 directly after Setup.
            var user3ParametersNode = new BrowserFormNodeMetadata(user3Root.NodeId, "Parameters", BelneLia.LanroVex.Localization.ApwnResources.BrowserParameters)
            {
                Ordinal = 1,                
                DefaultFormProgId = "MMUser3.MMUser3_Parame",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> { "CONV", "CFG1" }
            };
            catalog.RegisterMetadata(user3ParametersNode);

            // Attributes sets no CCPaths, so it carries whatever default the type gives.
            var user3AttributesNode = new BrowserFormNodeMetadata(user3Root.NodeId, "Attributes", BelneLia.LanroVex.Localization.ApwnResources.BrowserAttributes)
            {
                Ordinal = 2,                
                DefaultFormProgId = "MMUser3.MMUser3_Attrib",
                FormFilter = BrowserFormType.Input,
            };
            catalog.RegisterMetadata(user3AttributesNode);

            // Block Options here uses the MMUser3_Blocko form, while the CAPE-OPEN tree uses
            // MMUser3_BlockoCo for its Block Options.
            var user3OptionsNode = new BrowserFormNodeMetadata(user3Root.NodeId, "Block Options", BelneLia.LanroVex.Localization.ApwnResources.BrowserBlockOptions)
            {
                Ordinal = 34,
                DefaultFormProgId = "MMUser3.MMUser3_Blocko",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> { "BKOP", "SMSPEC", "EODEF" }
            };
            catalog.RegisterMetadata(user3OptionsNode);

            // EO Modeling Nodes
            // ******************************           
            var user3EoModelingNode = new BrowserNodeMetadata(user3Root.NodeId + ".EO Modeling")
            {
                DisplayText = BelneLia.LanroVex.Localization.ApwnResources.BrowserEOModeling,
                Ordinal = 36,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule> { 
                    new BrowserChildNodeMatchingRule {
                        // The parent id in this rule must match the prefix used for this node's
                        // own id, the root id with ".EO Modeling" appended.
                        ParentNodeId= user3Root.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,                
                CCPaths = new Collection<string> {"IVSPEC", "SGSPEC", "SGVAR1", "SGVAR2"},                
                StatusPanes = user3Root.StatusPanes
            };
            // StatusPanes is taken from the root, which sets none in its initializer, so the
            // root's value after construction is passed on.
            catalog.RegisterMetadata(user3EoModelingNode);

            // EO Variables is the only node in this method with IsEOForm set, and it shares the
            // EOTAB form with EO Modeling.
            var user3EoModelingEoVariablesNode = new BrowserFormNodeMetadata(user3EoModelingNode.NodeId, "EO Variables", BelneLia.LanroVex.Localization.ApwnResources.BrowserEOVariables)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                IsEOForm = true
            };
            catalog.RegisterMetadata(user3EoModelingEoVariablesNode);

            // EO Input's single CC path and Spec Groups' three together equal the four CC paths on
            // the EO Modeling node.
            var user3EoModelingEoInputNode = new BrowserFormNodeMetadata(user3EoModelingNode.NodeId, "EO Input", BelneLia.LanroVex.Localization.ApwnResources.BrowserEOInput)
            {
                Ordinal = 3,
                DefaultFormProgId = "MMEOINPUT.MMEOINPUT_CONFIG",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> { "IVSPEC" }
            };
            catalog.RegisterMetadata(user3EoModelingEoInputNode);

            var user3EoModelingSpecGroupsNode = new BrowserFormNodeMetadata(user3EoModelingNode.NodeId, "Spec Groups", BelneLia.LanroVex.Localization.ApwnResources.BrowserSpecGroups)
            {
                Ordinal = 5,
                DefaultFormProgId = "MMEOSPEC.MMEOSPEC_SPECGR",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> { "SGSPEC", "SGVAR1", "SGVAR2" }
            };
            catalog.RegisterMetadata(user3EoModelingSpecGroupsNode);

            // The variable is named user2EoModelingPortParent, but it is built from
            // user3EoModelingNode, and the port child below reads its NodeId. The id is the EO
            // Modeling id plus ".Ports".
            var user2EoModelingPortParent = new BrowserNodeMetadata(user3EoModelingNode.NodeId + ".Ports")
            {
                DisplayText = BelneLia.LanroVex.Localization.ApwnResources.BrowserPorts,
                Ordinal=7,                
                DefaultFormProgId = "MMMixer.MMMixer_EOPort_ObjMan",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule> {
                    new BrowserChildNodeMatchingRule {
                        // The rule repeats the parent id that also prefixes this node's id, so
                        // both need to change together.
                        ParentNodeId= user3EoModelingNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    } 
                },
                RelativeDataPath = "Subobjects.Ports"
            };
            catalog.RegisterMetadata(user2EoModelingPortParent);

            // The port child id is the Ports id plus ".Child". It has no DisplayText or Ordinal
            // and opens the MMMixer_EOPort form.
            var user3EoModelingPort = new BrowserNodeMetadata(user2EoModelingPortParent.NodeId + ".Child")
            {
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule> {
                    new BrowserChildNodeMatchingRule {
                        // PerCxsChild appears only here; the other two matching rules in this
                        // method use Always.
                        ParentNodeId= user2EoModelingPortParent.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    } 
                }
            };
            catalog.RegisterMetadata(user3EoModelingPort);

            // Results nodes
            var user3ResultsNode = new BrowserFormNodeMetadata(user3Root.NodeId, "Results", BelneLia.LanroVex.Localization.ApwnResources.BrowserResults)
            {
                Ordinal = 41,                
                DefaultFormProgId = user3Root.DefaultResultsFormProgId,
                FormFilter = BrowserFormType.Results
            };
            catalog.RegisterMetadata(user3ResultsNode);

            // Stream Results uses the shared MMBlkStrSum_SummMHW form and the highest Ordinal, 61,
            // among the root's children.
            var user3StreamResultsNode = new BrowserFormNodeMetadata(user3Root.NodeId, "Stream Results", BelneLia.LanroVex.Localization.ApwnResources.BrowserStreamResults)
            {
                Ordinal = 61,
                DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummMHW",
                FormFilter = BrowserFormType.Results
            };
            catalog.RegisterMetadata(user3StreamResultsNode);
        }
    }
}
