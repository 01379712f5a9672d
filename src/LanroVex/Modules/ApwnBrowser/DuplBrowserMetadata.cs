/*
 * Registers the Duplicator block's browser tree with the catalog. The tree has a block node with
 * Input and Results forms, an EO Modeling node holding EO Variables, EO Input, Spec Groups and a
 * Ports container, and a Stream Results form. Forms link to their parent through the id given to
 * their constructor, and container nodes link through matching rules. Container ids are the
 * parent's NodeId plus a dotted suffix. No registration here depends on a condition.
 */
using System.Collections.ObjectModel;
using System.IO;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.Localization;


namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// Contains browser nodes and metadata for the Duplicator block.
    /// </summary>
    public static class DuplBrowserMetadata
    {
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // Duplicator
            var dublBlockNode = new BrowserBlockNodeMetadata("DUPL")
            {
                DefaultFormProgId = "MMDupl.MMDupl_Input",
                FormFilter = BrowserFormType.Mixed,
            };
            catalog.RegisterMetadata(dublBlockNode);

            // The Input form copies dublBlockNode.DefaultFormProgId at the moment this initializer
            // runs, so it opens the same form as the block node. A later change to the block's
            // property would not reach it.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(dublBlockNode.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = dublBlockNode.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(dublBlockNode.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 3,
                DefaultFormProgId = "MMDupl.MMDupl_Result",
                FormFilter = BrowserFormType.Results
            });

            // Ordinal 2 falls between Input at 0 and Results at 3. The CCPaths are exactly the
            // union of the EO Input form's IVSPEC and the Spec Groups form's SGSPEC, SGVAR1 and
            // SGVAR2. The node reuses the block's StatusPanes.
            var eoModelingNode = new BrowserNodeMetadata(dublBlockNode.NodeId + ".EO Modeling")
            {
                DisplayText = ApwnResources.BrowserEOModeling,
                Ordinal = 2,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = dublBlockNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always,
                    },
                },
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string> { "IVSPEC", "SGSPEC", "SGVAR1", "SGVAR2" },
                StatusPanes = dublBlockNode.StatusPanes,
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
            // block id D, the port child id below becomes D.EO Modeling.Ports.Child.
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

            // IgnoreChildPaths is set, and the child is matched with PerCxsChild against the Ports
            // container.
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
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(dublBlockNode.NodeId, "Stream Results", ApwnResources.BrowserStreamResults)
            {
                Ordinal = 61,
                DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummMHW",
                FormFilter = BrowserFormType.Results
            });

        }
    }
}
