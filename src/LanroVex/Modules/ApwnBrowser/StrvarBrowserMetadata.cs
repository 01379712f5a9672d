/*
 * Registers browser tree entries for the block whose node is created with the id string ANALYZER,
 * while the block's own input and result form ids use the MMStrvar prefix. The block node gets
 * Input, Prop-Set, Results, Block Options and Stream Results forms. An EO Modeling node hangs
 * under the block with its own EO forms, a Ports node beneath it and a per-child port node beneath
 * Ports. Form nodes find their parent through the NodeId passed to their constructor, and the
 * plain nodes through a matching rule naming the parent's NodeId.
 */
using BelneLia.LanroVex.Localization;
using System.Collections.ObjectModel;

namespace LanroVex.Modules.ApwnBrowser
{
    public static class StrvarBrowserMetadata
    {
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // Register Analyzer block node
            var blockNodeMetaData = new BrowserBlockNodeMetadata("ANALYZER")
            {
                DefaultFormProgId = "MMStrvar.MMStrvar_Input",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string> { "SPEC" },
            };
            // Input reads both DefaultFormProgId and CCPaths (SPEC) from this node, so edits here
            // carry into that form.
            catalog.RegisterMetadata(blockNodeMetaData);

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNodeMetaData.NodeId , "Input", ApwnResources.BrowserInput)
            {
                // Register input form node info
                Ordinal = 0,
                DefaultFormProgId = blockNodeMetaData.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = blockNodeMetaData.CCPaths,
            });

            // Prop-Set sits at ordinal 1 under the block with CCPaths PROP and PROPCOMP1. EO
            // Variables also uses ordinal 1, but its parent is the EO Modeling node, not the
            // block.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNodeMetaData.NodeId, "Prop-Set", ApwnResources.BrowserPropSets)
            {
                // Register input form node info
                Ordinal = 1,
                DefaultFormProgId = "MMStrvar.MMStrvar_Propse",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> { "PROP", "PROPCOMP1" },
                
            });

            // Results takes ordinal 3, one above the EO Modeling node's 2.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNodeMetaData.NodeId, "Results", ApwnResources.BrowserResults)
            {
                // Register Results form node info
                Ordinal = 3,
                DefaultFormProgId = "MMStrvar.MMStrvar_Result",
                FormFilter = BrowserFormType.Results,
            });

            // Block Options uses ordinal 34 and a wider CCPaths list than the QTVEC block's
            // options form, adding SMSPEC and EODEF to BKOP and GENBLKOP.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNodeMetaData.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
            {
                // Register block options form node info
                Ordinal = 34,
                DefaultFormProgId = "MMMIXER.MMMIXER_BLOCKO",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> { "BKOP", "GENBLKOP", "SMSPEC", "EODEF" },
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
                                // For a block id B this node's id is "B.EO Modeling", and the
                                // Always rule attaches it to the block with no further condition.
                                ParentNodeId = blockNodeMetaData.NodeId,
                                MatchMethod = BrowserChildNodeMatchMethod.Always
                            }
                        },
                    IgnoreChildPaths = true,
                    DefaultFormProgId ="MMFORMSVCLIB.EOTAB",
                    FormFilter = BrowserFormType.Mixed, 
                    CCPaths = new Collection<string> { "IVSPEC", "SGSPEC", "SGVAR1", "SGVAR2" },
                    StatusPanes = blockNodeMetaData.StatusPanes
                };
            // CCPaths here are the union of EO Input's IVSPEC and Spec Groups' SGSPEC, SGVAR1 and
            // SGVAR2, and StatusPanes is taken from the block node.
            catalog.RegisterMetadata(eoNodeMetaData);

            // EO Variables, EO Input and Spec Groups are parented to the EO Modeling id at
            // ordinals 1, 3 and 5; only EO Variables sets IsEOForm.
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
                FormFilter =BrowserFormType.Input,
                DefaultFormProgId = "MMEOINPUT.MMEOINPUT_CONFIG",
                CCPaths = new Collection<string> { "IVSPEC" },
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoNodeMetaData.NodeId, "Spec Groups", ApwnResources.BrowserSpecGroups)
            {
                Ordinal = 5,
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = "MMEOSPEC.MMEOSPEC_SPECGR",
                CCPaths = new Collection<string> { "SGSPEC", "SGVAR1", "SGVAR2" },
            });


            // Ports extends the EO Modeling id to "B.EO Modeling.Ports", sits at ordinal 7 and
            // carries the relative data path Subobjects.Ports.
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

            // The child id extends the Ports id, giving "B.EO Modeling.Ports.Child". The rule
            // below names Ports as parent with the PerCxsChild method rather than Always, and no
            // DisplayText or Ordinal is set.
            var portChildNodeMetaData = new BrowserNodeMetadata($"{portsNodeMetaData.NodeId}.Child")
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


            // Ordinal 61 is well above the next highest here, 34 on Block Options.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(blockNodeMetaData.NodeId, "Stream Results", ApwnResources.BrowserStreamResults)
            {
                // Always put this last into the tree
                Ordinal = 61,
                DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummM",
                FormFilter = BrowserFormType.Results,
            });
        }
    }
}
