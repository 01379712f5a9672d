/*
 * Registers the Feedbl block's browser tree with the catalog. The block node has Input, Prop-Set,
 * Results and Block Options forms, an EO Modeling node holding EO Variables, EO Input, Spec Groups
 * and a Ports container, and a Stream Results form. Forms name their parent through the
 * constructor's parent id, and container nodes attach through matching rules. Container ids extend
 * the parent's NodeId with a dotted suffix, so each container must be built before anything
 * registered under it.
 */
using System.Collections.ObjectModel;
using System.IO;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.Localization;


namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// Contains browser nodes and metadata for the Feedbl block.
    /// </summary>
    public static class FeedblBrowserMetadata
    {
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // Feedbl
            var fedblBlockNode = new BrowserBlockNodeMetadata("FEEDBL")
            {
                DefaultFormProgId = "MMFEEDBL.MMFEEDBL_INPUT",
                FormFilter = BrowserFormType.Mixed,
            };
            catalog.RegisterMetadata(fedblBlockNode);

            // The Input form copies fedblBlockNode.DefaultFormProgId when this initializer runs,
            // so it opens the block's default form. It does not follow later changes to the
            // block's property.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(fedblBlockNode.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = fedblBlockNode.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
            });

            // Prop-Set sets no CCPaths and only an input-type prog id.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(fedblBlockNode.NodeId, "Prop-Set", ApwnResources.BrowserPropSets)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMSTRVAR.MMSTRVAR_PROPSE",
                FormFilter = BrowserFormType.Input
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(fedblBlockNode.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 3,
                DefaultFormProgId = "MMSTRVAR.MMSTRVAR_RESULT",
                FormFilter = BrowserFormType.Results
            });

            // Block Options is the only form in this file with an Ordinal of 34. Its CCPaths are
            // BKOP, GENBLKOP, SMSPEC and EODEF.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(fedblBlockNode.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
            {
                Ordinal = 34,
                DefaultFormProgId = "MMMIXER.MMMIXER_BLOCKO",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> { "BKOP", "GENBLKOP", "SMSPEC", "EODEF" },
            });

            // The CCPaths are the union of the EO Input form's IVSPEC and the Spec Groups form's
            // SGSPEC, SGVAR1 and SGVAR2. The node reuses the block's StatusPanes and sets
            // IgnoreChildPaths.
            var eoModelingNode = new BrowserNodeMetadata(fedblBlockNode.NodeId + ".EO Modeling")
            {
                DisplayText = ApwnResources.BrowserEOModeling,
                Ordinal = 1,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = fedblBlockNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always,
                    },
                },
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string> { "IVSPEC", "SGSPEC", "SGVAR1", "SGVAR2" },
                StatusPanes = fedblBlockNode.StatusPanes,
            };
            catalog.RegisterMetadata(eoModelingNode);

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoModelingNode.NodeId, "EO Variables", ApwnResources.BrowserEOVariables)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                IsEOForm = true,
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoModelingNode.NodeId, "EO Input", ApwnResources.BrowserEOInput)
            {
                Ordinal = 3,
                DefaultFormProgId = "MMEOINPUT.MMEOINPUT_CONFIG",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> { "IVSPEC" }
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoModelingNode.NodeId, "Spec Groups", ApwnResources.BrowserSpecGroups)
            {
                Ordinal = 5,
                DefaultFormProgId = "MMEOSPEC.MMEOSPEC_SPECGR",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> { "SGSPEC", "SGVAR1", "SGVAR2" },
            });

            // Ports attaches to EO Modeling with an Always rule and reads Subobjects.Ports. With a
            // block id F, the port child below gets the id F.EO Modeling.Ports.Child.
            var portsNodeMetadata = new BrowserNodeMetadata(eoModelingNode.NodeId + ".Ports")
            {
                DisplayText = ApwnResources.BrowserPorts,
                Ordinal = 7,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort_ObjMan",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = eoModelingNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always,
                    },
                },
                RelativeDataPath = "Subobjects.Ports"
            };
            catalog.RegisterMetadata(portsNodeMetadata);

            // The child is matched with PerCxsChild against the Ports container and opens the
            // single-port form instead of the Ports object manager.
            var portsChildMetadata = new BrowserNodeMetadata(portsNodeMetadata.NodeId + ".Child")
            {
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = portsNodeMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild,
                    },
                }
            };
            catalog.RegisterMetadata(portsChildMetadata);

            // --------------------
            // Stream results
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(fedblBlockNode.NodeId, "Stream Results", ApwnResources.BrowserStreamResults)
            {
                Ordinal = 61,
                DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummMH",
                FormFilter = BrowserFormType.Results
            });

        }
    }
}
