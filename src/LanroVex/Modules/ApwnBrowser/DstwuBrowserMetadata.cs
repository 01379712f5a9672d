/*
 * Registers the DSTWU block's browser nodes with the given catalog. Input, Results, Block Options,
 * Stream Results and Model Summary form nodes attach to the block. An EO Modeling node also
 * attaches to it and carries three forms and a Ports node, with a per-child node under Ports.
 * Children reach their parent only through the parent variable's NodeId, so the statements depend
 * on their order. No node in this file sets PlotwizardRules.
 */
namespace LanroVex.Modules.ApwnBrowser
{
    using BelneLia.LanroVex.Localization;

    /// <summary>
    /// Holds only the static Register method and no state.
    /// </summary>
    public static class DstwuBrowserMetadata
    {
        /// <summary>
        /// Makes twelve RegisterMetadata calls; a null catalog throws NullReferenceException at the
        /// first one, after the block node is built.
        /// </summary>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // The block lists two CC paths, ISMAINCNODE and FREE2, and the two form ids that the
            // Input and Results nodes read back.
            var dstwu = new BrowserBlockNodeMetadata("DSTWU")
            {
                DefaultFormProgId = "MMDSTWU.MMDSTWU_INPUT",
                FormFilter = BrowserFormType.Mixed,
                DefaultResultsFormProgId = "MMDSTWU.MMDSTWU_RESULT",
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                 "ISMAINCNODE",
                 "FREE2"
                }
            };
            catalog.RegisterMetadata(dstwu);

            // DisplayText is set in the initializer to the same resource passed to the
            // constructor. Object initializers run after the constructor, so DisplayText ends up
            // as this value whatever the constructor does with its third argument. CCPaths is a
            // new collection with the same two entries as the block's, not the block's own value,
            // so the two lists have to be changed separately.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(dstwu.NodeId, "Input", ApwnResources.BrowserInput)
            {
                DisplayText = ApwnResources.BrowserInput,
                FormFilter = BrowserFormType.Input,
                Ordinal = 0,
                DefaultFormProgId = dstwu.DefaultFormProgId,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                     "ISMAINCNODE",
                     "FREE2"
                }
            });

            // Results sets DisplayText the same way and takes its form id from the block's
            // DefaultResultsFormProgId.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(dstwu.NodeId, "Results", ApwnResources.BrowserResults)
            {
                DisplayText = ApwnResources.BrowserResults,
                Ordinal = 41,
                DefaultFormProgId = dstwu.DefaultResultsFormProgId,
                FormFilter = BrowserFormType.Results
            });

            // This Block Options list has three paths, with SMSPEC between BKOP and EODEF.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(dstwu.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
            {
                Ordinal = 34,
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = "MMMIXER.MMMIXER_BLOCKO",
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "BKOP",
                    "SMSPEC",
                    "EODEF"
                }
            });

            // The id is the block id with ".EO Modeling" appended, and its Ordinal is 39. The four
            // CC paths are EO Input's IVSPEC plus the three Spec Groups paths. StatusPanes is read
            // from the block, which sets none itself, so it carries whatever the block node holds
            // after construction.
            var eo = new BrowserNodeMetadata(dstwu.NodeId + ".EO Modeling")
            {
                DisplayText = ApwnResources.BrowserEOModeling,
                Ordinal = 39,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = dstwu.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "IVSPEC",
                    "SGSPEC",
                    "SGVAR1",
                    "SGVAR2"
                },
                StatusPanes = dstwu.StatusPanes
            };
            catalog.RegisterMetadata(eo);

            // The only node in this file with IsEOForm set; it opens the same EOTAB form as the EO
            // node.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eo.NodeId, "EO Variables", ApwnResources.BrowserEOVariables)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                IsEOForm = true
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eo.NodeId, "EO Input", ApwnResources.BrowserEOInput)
            {
                Ordinal = 3,
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = "MMEOINPUT.MMEOINPUT_CONFIG",
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "IVSPEC"
                }
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eo.NodeId, "Spec Groups", ApwnResources.BrowserSpecGroups)
            {
                Ordinal = 5,
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = "MMEOSPEC.MMEOSPEC_SPECGR",
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                     "SGSPEC",
                     "SGVAR1",
                     "SGVAR2"
                }
            });

            // The id is the EO id with ".Ports" appended. Unlike the EO node, Ports sets
            // FormFilter to Input and a RelativeDataPath of "Subobjects.Ports".
            var ports = new BrowserNodeMetadata(eo.NodeId + ".Ports")
            {
                DisplayText = ApwnResources.BrowserPorts,
                FormFilter = BrowserFormType.Input,
                Ordinal = 7,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort_ObjMan",
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = eo.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                RelativeDataPath = "Subobjects.Ports"
            };
            catalog.RegisterMetadata(ports);

            // The id is the Ports id with ".Child" appended.
            var portsChild = new BrowserNodeMetadata(ports.NodeId + ".Child")
            {
                IgnoreChildPaths = true,
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort",
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // PerCxsChild is the only match method here other than Always.
                        ParentNodeId = ports.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                }
            };
            catalog.RegisterMetadata(portsChild);

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(dstwu.NodeId, "Stream Results", ApwnResources.BrowserStreamResults)
            {
                Ordinal = 61,
                DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummMH",
                FormFilter = BrowserFormType.Results
            });

            // A repeated key in this collection initializer would throw ArgumentException at run
            // time. MMHelpCode is stored as an int, the other values as strings.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(dstwu.NodeId, "Model Summary", ApwnResources.BrowserModelSummary)
            {
                Ordinal = 63,
                DefaultFormProgId = "MMSummaryGrid.MMSummaryGrid_Main",
                FormFilter = BrowserFormType.Mixed,
                ExtraFormParameters = new System.Collections.Generic.Dictionary<string, object>
                {
                    { "SGType", "Block" },
                    { "XMLObjFilter", "UnitOpt" },
                    { "MMHelpCode", 287 },
                    { "MMHelpFile", "userguide3.chm" }
                }
            });
        }
    }
}
