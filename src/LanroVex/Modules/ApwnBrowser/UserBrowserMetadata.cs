/*
 * Builds the browser tree for USER blocks. It creates a root, Input, Results and Block Options
 * nodes, an EO Modeling branch with EO Variables, EO Input, Spec Groups and a Ports group with a
 * port child, and a final Stream Results node. Input and Results take their forms from values set
 * on the root, and Input also takes the root's CC paths. Nodes are registered in a different
 * sequence from their Ordinal values, so the Ordinals, not the call order, carry the intended
 * numbering.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// Provides browser metadata for USER modules (e.g. USER) and
    /// registers them into the provided catalog instance.
    /// </summary>
    public static class UserBrowserMetadata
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
            var userRoot = new BrowserBlockNodeMetadata("USER")
            {
                DefaultFormProgId = "MMUser.MMUser_Input",
                FormFilter = BrowserFormType.Mixed,
                DefaultResultsFormProgId = "MMUser.MMUser_Result",                
                CCPaths = new Collection<string> { "SUB", "FLSP" },                
            };
            // The root sets both an input form and a results form, and its two CC paths are reused
            // by Input.
            catalog.RegisterMetadata(userRoot);

            // Input sets DisplayText to the same resource passed to the constructor, takes the
            // root's form and CC paths, and narrows the filter from Mixed to Input.
            var userInput = new BrowserFormNodeMetadata(userRoot.NodeId, "Input", BelneLia.LanroVex.Localization.ApwnResources.BrowserInput)
            {
                DisplayText = BelneLia.LanroVex.Localization.ApwnResources.BrowserInput,
                Ordinal = 0,                              
                DefaultFormProgId = userRoot.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = userRoot.CCPaths,
            };
            catalog.RegisterMetadata(userInput);
            
            // Results nodes
            var user2Results = new BrowserFormNodeMetadata(userRoot.NodeId, "Results", BelneLia.LanroVex.Localization.ApwnResources.BrowserResults)
            {
                DisplayText = BelneLia.LanroVex.Localization.ApwnResources.BrowserResults,
                Ordinal = 41,                
                DefaultFormProgId = userRoot.DefaultResultsFormProgId,
                FormFilter = BrowserFormType.Results,                              
            };
            catalog.RegisterMetadata(user2Results);

            // The variable name user2OptionsNode is only local; the node still hangs under
            // userRoot.NodeId.
            var user2OptionsNode = new BrowserFormNodeMetadata(userRoot.NodeId, "Block Options", BelneLia.LanroVex.Localization.ApwnResources.BrowserBlockOptions)
            {
                Ordinal = 34,
                DefaultFormProgId = "MMUser.MMUser_Blocko",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> { "BKOP", "SMSPEC", "EODEF" },
            };
            catalog.RegisterMetadata(user2OptionsNode);

            
            // EO Modeling is a plain node whose id is the root id plus ".EO Modeling". The
            // matching rule below names the root again as parent.
            var userEoModelingNode = new BrowserNodeMetadata(userRoot.NodeId + ".EO Modeling")
            {
                DisplayText = BelneLia.LanroVex.Localization.ApwnResources.BrowserEOModeling,
                Ordinal = 36,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule> { 
                    new BrowserChildNodeMatchingRule {
                        // Keep this parent id and the prefix of the node's own id the same when
                        // changing either.
                        ParentNodeId= userRoot.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,                
                CCPaths = new Collection<string> {"IVSPEC", "SGSPEC", "SGVAR1", "SGVAR2"},                
                StatusPanes = userRoot.StatusPanes
            };
            // StatusPanes comes from the root, which sets none in its initializer, so the root's
            // value after construction is what passes on.
            catalog.RegisterMetadata(userEoModelingNode);

            // EO Variables is the only node in this method that sets IsEOForm, and it opens the
            // same EOTAB form as EO Modeling.
            var userEoModelingEoVariablesNode = new BrowserFormNodeMetadata(userEoModelingNode.NodeId, "EO Variables", BelneLia.LanroVex.Localization.ApwnResources.BrowserEOVariables)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                IsEOForm = true
            };
            catalog.RegisterMetadata(userEoModelingEoVariablesNode);

            // Together, EO Input's IVSPEC and Spec Groups' SGSPEC, SGVAR1 and SGVAR2 give the four
            // CC paths listed on EO Modeling.
            var userEoModelingEoInputNode = new BrowserFormNodeMetadata(userEoModelingNode.NodeId, "EO Input", BelneLia.LanroVex.Localization.ApwnResources.BrowserEOInput)
            {
                Ordinal = 3,
                DefaultFormProgId = "MMEOINPUT.MMEOINPUT_CONFIG",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> { "IVSPEC" }
            };
            catalog.RegisterMetadata(userEoModelingEoInputNode);

            var userEoModelingSpecGroupsNode = new BrowserFormNodeMetadata(userEoModelingNode.NodeId, "Spec Groups", BelneLia.LanroVex.Localization.ApwnResources.BrowserSpecGroups)
            {
                Ordinal = 5,
                DefaultFormProgId = "MMEOSPEC.MMEOSPEC_SPECGR",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> { "SGSPEC", "SGVAR1", "SGVAR2" }
            };
            catalog.RegisterMetadata(userEoModelingSpecGroupsNode);

            // The Ports group id is the EO Modeling id plus ".Ports". It is the only node here
            // with a RelativeDataPath, set to "Subobjects.Ports".
            var userEoModelingPortParent = new BrowserNodeMetadata(userEoModelingNode.NodeId + ".Ports")
            {
                DisplayText = BelneLia.LanroVex.Localization.ApwnResources.BrowserPorts,
                Ordinal=7,                
                DefaultFormProgId = "MMMixer.MMMixer_EOPort_ObjMan",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule> {
                    new BrowserChildNodeMatchingRule {
                        ParentNodeId= userEoModelingNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    } 
                },
                RelativeDataPath = "Subobjects.Ports"
            };
            catalog.RegisterMetadata(userEoModelingPortParent);

            // The port child id is the Ports id plus ".Child". It sets no DisplayText or Ordinal
            // and opens MMMixer_EOPort rather than the group's MMMixer_EOPort_ObjMan.
            var user2EoModelingPort = new BrowserNodeMetadata(userEoModelingPortParent.NodeId + ".Child")
            {
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule> {
                    new BrowserChildNodeMatchingRule {
                        // Only this rule uses PerCxsChild; the EO Modeling and Ports rules use
                        // Always.
                        ParentNodeId= userEoModelingPortParent.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    } 
                }
            };
            catalog.RegisterMetadata(user2EoModelingPort);                     

            // Stream Results is registered last with Ordinal 61, the highest among the root's
            // children, and uses the shared MMBlkStrSum_SummMHW form.
            var user2StreamResults = new BrowserFormNodeMetadata(userRoot.NodeId, "Stream Results", BelneLia.LanroVex.Localization.ApwnResources.BrowserStreamResults)
            {
                Ordinal = 61,
                DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummMHW",
                FormFilter = BrowserFormType.Results,                
            };
            catalog.RegisterMetadata(user2StreamResults);
        }
    }
}
