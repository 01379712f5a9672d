/*
 * Registers the SELECTOR block's browser tree with the catalog. The block gets Input, Results and
 * Stream Results forms, plus an EO Modeling node attached by an Always matching rule. EO
 * Variables, EO Input and Spec Groups forms sit under that node, with a Ports node beneath it and
 * a port child node linked to Ports by a PerCxsChild rule. Form nodes name their parent through
 * the constructor's first argument, while plain nodes name it in MatchingRules.
 */
using BelneLia.LanroVex.Localization;
using System.Collections.ObjectModel;

namespace LanroVex.Modules.ApwnBrowser
{
    public static class SelectorBrwoserMetadata
    {
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // Register Selector block node
            var blockNodeMetaData = new BrowserBlockNodeMetadata("SELECTOR")
            {
                DefaultFormProgId = "MMSelector.MMSelector_Input",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string> { "SPEC" },
            };
            // Input below is given this node's DefaultFormProgId and CCPaths (SPEC), so both
            // entries carry the same values.
            catalog.RegisterMetadata(blockNodeMetaData);

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNodeMetaData.NodeId, "Input", ApwnResources.BrowserInput)
            {
                // Register input form node info
                Ordinal = 0,
                DefaultFormProgId = blockNodeMetaData.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = blockNodeMetaData.CCPaths,
            });

            // Results takes ordinal 3, one above the EO Modeling node's 2, while Input keeps 0.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNodeMetaData.NodeId, "Results", ApwnResources.BrowserResults)
            {
                // Register Results form node info
                Ordinal = 3,
                DefaultFormProgId = "MMSelector.MMSelector_Result",
                FormFilter = BrowserFormType.Results,
            });

            #region EO Specific Forms
            // Register EO Modeling
            var eoNodeMetaData = new BrowserNodeMetadata($"{blockNodeMetaData.NodeId}.EO Modeling")
            {
                DisplayText = ApwnResources.BrowserEOModeling,
                Ordinal = 2,
                // this is how a node knows what is parent and what is child
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // With a block id B the EO Modeling id is "B.EO Modeling", and the Always
                        // rule places it under the block without any further condition.
                        ParentNodeId = blockNodeMetaData.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string> { "IVSPEC", "SGSPEC", "SGVAR1", "SGVAR2" },
                StatusPanes = blockNodeMetaData.StatusPanes
            };
            // Its CCPaths combine the IVSPEC used by EO Input with the SGSPEC, SGVAR1 and SGVAR2
            // used by Spec Groups, and StatusPanes is taken from the block node.
            catalog.RegisterMetadata(eoNodeMetaData);

            // These forms take the EO Modeling id as their parent, at ordinals 1, 3 and 5; only EO
            // Variables is flagged IsEOForm.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoNodeMetaData.NodeId, "EO Variables", ApwnResources.BrowserEOVariables)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                IsEOForm = true
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoNodeMetaData.NodeId, "EO Input", ApwnResources.BrowserEOInput)
            {
                Ordinal = 3,
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = "MMEOINPUT.MMEOINPUT_CONFIG",
                CCPaths = new Collection<string> { "IVSPEC" },
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoNodeMetaData.NodeId, "Spec Groups", ApwnResources.BrowserSpecGroups)
            {
                Ordinal = 5,
                DefaultFormProgId = "MMEOSPEC.MMEOSPEC_SPECGR",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> { "SGSPEC", "SGVAR1", "SGVAR2" },
            });

            // Ports gets the id "B.EO Modeling.Ports", sits at ordinal 7 and carries the relative
            // data path Subobjects.Ports.
            var portsNodeMetaData = new BrowserNodeMetadata($"{eoNodeMetaData.NodeId}.Ports")
            {
                DisplayText = ApwnResources.BrowserPorts,
                Ordinal = 7,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort_ObjMan",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = eoNodeMetaData.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                RelativeDataPath = "Subobjects.Ports"
            };
            catalog.RegisterMetadata(portsNodeMetaData);

            // This child id is built from the block id, giving "B.Child", so it does not extend
            // the Ports id. The node is linked to Ports only through the PerCxsChild rule below,
            // and it sets no DisplayText or Ordinal.
            var portChildNodeMetaData = new BrowserNodeMetadata($"{blockNodeMetaData.NodeId}.Child")
            {
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = portsNodeMetaData.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                }
            };
            catalog.RegisterMetadata(portChildNodeMetaData);
            #endregion EO Specific Forms


            // Ordinal 61 exceeds all others registered here, the largest of which is 7 on Ports.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNodeMetaData.NodeId, "Stream Results", ApwnResources.BrowserStreamResults)
            {
                // Always put this last into the tree
                Ordinal = 61,
                DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummMHW",
                FormFilter = BrowserFormType.Results,
            });
        }
    }
}
