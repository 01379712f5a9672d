/*
 * Builds the MULT block's browser tree: the block node with Input and Results forms, an EO
 * Modeling node under the block carrying its own EO forms, a Ports node under EO Modeling, a
 * per-child port node under Ports, and finally Stream Results on the block. Form nodes attach
 * through the parent NodeId given to their constructor. The plain BrowserNodeMetadata entries
 * attach through a matching rule naming the parent's NodeId, and their ids are formed by appending
 * a suffix to an earlier node's id.
 */
using System.Collections.ObjectModel;
using BelneLia.LanroVex.Localization;
namespace LanroVex.Modules.ApwnBrowser
{
    public static class MultBrowserMetadata
    {
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // Register block node
            var blockNodeMetaData = new BrowserBlockNodeMetadata("MULT")
            {
                DefaultFormProgId = "MMMult.MMMult_Input",
                FormFilter = BrowserFormType.Mixed,
                DefaultResultsFormProgId = "MMMult.MMMult_Result"
            };
            // This node also carries DefaultResultsFormProgId, which the Results form below reads
            // instead of repeating the string.
            catalog.RegisterMetadata(blockNodeMetaData);

            // CCPaths lists SPEC, SMSPEC and GENBLKOP for the Input form only; the block node
            // itself gets no CCPaths here.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNodeMetaData.NodeId, "Input", ApwnResources.BrowserInput)
            {
                // Register input form node info
                Ordinal = 0,
                DefaultFormProgId = blockNodeMetaData.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>() { "SPEC", "SMSPEC", "GENBLKOP" },
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNodeMetaData.NodeId, "Results", ApwnResources.BrowserResults)
            {
                // Register Results form node info
                Ordinal = 2,
                DefaultFormProgId = blockNodeMetaData.DefaultResultsFormProgId,
                FormFilter = BrowserFormType.Results,
            });

            #region EO Specific Forms
            // Register EO Modeling
            var eoNodeMetaData = new BrowserNodeMetadata($"{blockNodeMetaData.NodeId}.EO Modeling")
            {
                DisplayText = ApwnResources.BrowserEOModeling,
                Ordinal = 1,
                // this is how a node knows what is parent and what is child
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // Always ties the EO Modeling node to the block with no further condition.
                        // With a block id B the node id is "B.EO Modeling", and its ordinal 1
                        // falls between Input at 0 and Results at 2.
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
            // Its CCPaths are the union of those given to EO Input (IVSPEC) and Spec Groups
            // (SGSPEC, SGVAR1, SGVAR2) below, and StatusPanes is taken from the block node.
            catalog.RegisterMetadata(eoNodeMetaData);

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoNodeMetaData.NodeId, "EO Variables", ApwnResources.BrowserEOVariables)
            {
                Ordinal = 2,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                IsEOForm = true
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoNodeMetaData.NodeId, "EO Input", ApwnResources.BrowserEOInput)
            {
                Ordinal = 4,
                DefaultFormProgId = "MMEOINPUT.MMEOINPUT_CONFIG",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> { "IVSPEC" },
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoNodeMetaData.NodeId, "Spec Groups", ApwnResources.BrowserSpecGroups)
            {
                Ordinal = 5,
                DefaultFormProgId = "MMEOSPEC.MMEOSPEC_SPECGR",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> { "SGSPEC", "SGVAR1", "SGVAR2" },
            });

            // The Ports id extends the EO Modeling id, giving "B.EO Modeling.Ports" for block id
            // B, and the node sets the relative data path Subobjects.Ports.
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

            // The child id is built from the EO Modeling id, not the Ports id, giving "B.EO
            // Modeling.Child". The parent link comes from the matching rule below, which names
            // Ports and uses PerCxsChild instead of Always.
            var portChildNodeMetaData = new BrowserNodeMetadata($"{eoNodeMetaData.NodeId}.Child")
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

            // Ordinal 61 is above every other ordinal in this method, the highest of which is 7.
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
