/*
 * Builds a four-level chain of browser nodes for operating steps, each NodeId formed by appending
 * a segment to its parent's NodeId, so the deepest id is "RootNode.Unit
 * Procedures.Child.Operations.Child". Every level has a matching rule naming its parent's id. The
 * top level matches the root's child named "Unit Procedures", the two ".Child" levels match one
 * node per child, and ".Operations" is matched Always under each unit procedure. Each node is
 * registered once built, and the nodes below read its NodeId, so the steps run top-down.
 */
using System.Collections.ObjectModel;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.Infrastructure;

namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// This class will contain the Operating Steps add in metadata. 
    /// </summary>
    public static class OperatingStepsBrowserMetadata
    {
        /// <summary>
        /// Registers the specified catalog.
        /// </summary>
        /// <param name="catalog">The catalog.</param>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // The top node is BatchProcessMetadata at Ordinal 8 with the Input filter. It is
            // registered inline because no later node reads its id; the literal "RootNode.Unit
            // Procedures" is repeated in the next rule's ParentNodeId instead.
            catalog.RegisterMetadata(new BatchProcessMetadata("RootNode.Unit Procedures") { Ordinal = 8, DefaultFormProgId = "OperatingSteps.MMOperatingSteps_ObjMan", DisplayText = ApwnResources.BrowserUnitProcedures, FormFilter = BrowserFormType.Input, AddChildSilently = true, MatchingRules = new Collection<BrowserChildNodeMatchingRule> { new BrowserChildNodeMatchingRule { ParentNodeId = "RootNode", MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByName, ChildKey = "Unit Procedures" } } });
            var stepsManagerNodeMetadata = new BrowserNodeMetadata("RootNode.Unit Procedures.Child") { Ordinal = 1, DefaultFormProgId = "OperatingSteps.MMOperatingSteps_StepsManager", DefaultFormRelativePath = "Subobjects.Operations", IgnoreChildPaths = true, AddChildSilently = true, MatchingRules = new Collection<BrowserChildNodeMatchingRule> { new BrowserChildNodeMatchingRule { ParentNodeId = "RootNode.Unit Procedures", MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild } } };
            catalog.RegisterMetadata(stepsManagerNodeMetadata);
            // ".Operations" sets RelativeDataPath to "Subobjects.Operations", the same path its
            // parent names in DefaultFormRelativePath. It lists the six STEPSPC CCPaths that the
            // leaf below also uses.
            var stepsManagerSubNodeMetadata = new BrowserNodeMetadata(stepsManagerNodeMetadata.NodeId + ".Operations") { DisplayText = ApwnResources.BrowserSteps, DefaultFormProgId = "OperatingSteps.MMOperatingSteps_StepsManager", RelativeDataPath = "Subobjects.Operations", AddChildSilently = true, CCPaths = new Collection<string> { "STEPSPC1", "STEPSPC2", "STEPSPC3", "STEPSPC4", "STEPSPC5", "STEPSPC6" }, MatchingRules = new Collection<BrowserChildNodeMatchingRule> { new BrowserChildNodeMatchingRule { ParentNodeId = stepsManagerNodeMetadata.NodeId, MatchMethod = BrowserChildNodeMatchMethod.Always } } };
            catalog.RegisterMetadata(stepsManagerSubNodeMetadata);
            // IsLeaf true makes the per-step children the end of the chain.
            var stepsManagerSubNodeChildMetadata = new BrowserNodeMetadata(stepsManagerSubNodeMetadata.NodeId + ".Child") { Ordinal = 1, DefaultFormProgId = "OperatingSteps.MMOperatingSteps_Steps", IgnoreChildPaths = true, AddChildSilently = true, IsLeaf = true, CCPaths = new Collection<string> { "STEPSPC1", "STEPSPC2", "STEPSPC3", "STEPSPC4", "STEPSPC5", "STEPSPC6" }, MatchingRules = new Collection<BrowserChildNodeMatchingRule> { new BrowserChildNodeMatchingRule { ParentNodeId = stepsManagerSubNodeMetadata.NodeId, MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild } } };
            catalog.RegisterMetadata(stepsManagerSubNodeChildMetadata);
        }
    }
}
