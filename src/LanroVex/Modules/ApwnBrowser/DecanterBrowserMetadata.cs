/*
 * Builds the browser tree for DECANTER blocks with the same sequence used for COMPR: the block
 * node first, then form nodes keyed off its NodeId, each passed to RegisterMetadata. Two branches
 * hang off the block through Always matching rules. HCURVES has a leaf child matched per child. EO
 * Modeling holds three form nodes and a Ports node, which has its own per-child node. Unlike the
 * COMPR file, the Ports nodes here carry no PlotwizardRules.
 */
namespace LanroVex.Modules.ApwnBrowser
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using BelneLia.LanroVex.Localization;

    /// <summary>
    /// Implements metadata for DECANTER nodes and its associated sub-nodes.
    /// </summary>
    public static class DecanterBrowserMetadata
    {
        /// <summary>
        /// Register the DECANTER metadata.
        /// </summary>
        /// <param name="catalog">Browser Metadata Catalog object.</param>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // Input reads back DefaultFormProgId and CCPaths, Results reads
            // DefaultResultsFormProgId, and EO Modeling reads StatusPanes. All of them therefore
            // depend on this object being built first.
            BrowserBlockNodeMetadata decanterMetadata = new BrowserBlockNodeMetadata("DECANTER")
            {
                DefaultFormProgId = "MMDECANTER.MMDECANTER_INPUT",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string> { "SPECIN", "FLSOPT", "SEFF", "UTLRED" },
                DefaultResultsFormProgId = "MMDECANTER.MMDECANTER_RESULT"
            };

            catalog.RegisterMetadata(decanterMetadata);

            // Input is the block's default form: it takes the block's ProgId and four CCPaths, and
            // has Ordinal 0, the lowest of the block's children.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(decanterMetadata.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = decanterMetadata.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = decanterMetadata.CCPaths
            });

            // Properties lists its own CCPaths and shares no entry with the block's list.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(decanterMetadata.NodeId, "Properties", ApwnResources.BrowserProperties)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMDecanter.MMDecanter_PhaseS",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> { "PROP", "POLYNOM", "POLY", "SUBR" }
            });

            // HCURVES is a plain node, so it attaches through an Always rule naming the block as
            // parent; for a block NodeId N its id is "N.HCURVES". It is given RelativeDataPath
            // "Subobjects.Hcurves" and one CCPaths entry.
            BrowserNodeMetadata hCurvesNode = new BrowserNodeMetadata(decanterMetadata.NodeId + ".HCURVES")
            {
                DisplayText = ApwnResources.BrowserHCurves,
                Ordinal = 10,
                DefaultFormProgId = "MMGeneric.MMGeneric_List2D",
                FormFilter = BrowserFormType.Mixed,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                        {
                            new BrowserChildNodeMatchingRule
                            {
                                ParentNodeId = decanterMetadata.NodeId,
                                MatchMethod = BrowserChildNodeMatchMethod.Always
                            }
                        },
                CCPaths = new Collection<string> { "COMPOBJ" },
                RelativeDataPath = @"Subobjects.Hcurves"
            };
            catalog.RegisterMetadata(hCurvesNode);

            // The HCURVES child is marked IsLeaf and matches with PerCxsChild. It sets no Ordinal
            // or DisplayText. Its id is built from hCurvesNode.NodeId, so that node must be
            // constructed before this one.
            catalog.RegisterMetadata(new BrowserNodeMetadata(hCurvesNode.NodeId + ".Child")
            {
                IsLeaf = true,
                DefaultFormProgId = "MMDECANTER.MMDECANTER_HCURVE",
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = hCurvesNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                FormFilter = BrowserFormType.Mixed,
            });

            // Dynamic lists three DYNCSH paths, while COMPR's Dynamic lists only DYNCSH0.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(decanterMetadata.NodeId, "Dynamic", ApwnResources.BrowserDynamic)
            {
                Ordinal = 32,
                DefaultFormProgId = "MMDECANTER.MMDECANTER_DYNAM",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>
                    {
                        "DYNCSH0",
                        "DYNCSH1",
                        "DYNCSH3"
                    }
            });

            // Block Options uses the same ProgId and four CCPaths as the COMPR Block Options.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(decanterMetadata.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
            {
                Ordinal = 34,
                DefaultFormProgId = "MMEXTRACT.MMEXTRACT_BLOCKO",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> { "BKOP", "GENBLKOP", "SMSPEC", "EODEF" }
            });

            // EO Modeling has IgnoreChildPaths set and copies the block's StatusPanes. Its four
            // CCPaths are exactly the union of those listed by EO Input and Spec Groups below.
            BrowserNodeMetadata eoModelingNode = new BrowserNodeMetadata(decanterMetadata.NodeId + ".EO Modeling")
            {
                DisplayText = ApwnResources.BrowserEOModeling,
                Ordinal = 36,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                    {
                        new BrowserChildNodeMatchingRule
                        {
                            ParentNodeId = decanterMetadata.NodeId,
                            MatchMethod = BrowserChildNodeMatchMethod.Always
                        }
                    },
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string> { "IVSPEC", "SGSPEC", "SGVAR1", "SGVAR2" },
                StatusPanes = decanterMetadata.StatusPanes
            };
            catalog.RegisterMetadata(eoModelingNode);

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoModelingNode.NodeId, "EO Variables", ApwnResources.BrowserEOVariables)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                IsEOForm = true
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
                CCPaths = new Collection<string> { "SGSPEC", "SGVAR1", "SGVAR2" }
            });

            // Ports attaches to EO Modeling through an Always rule, giving the id "N.EO
            // Modeling.Ports", and it is the only node in this branch with a RelativeDataPath.
            BrowserNodeMetadata portsNode = new BrowserNodeMetadata(eoModelingNode.NodeId + ".Ports")
            {
                DisplayText = ApwnResources.BrowserPorts,
                Ordinal = 7,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort_ObjMan",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                    {
                        new BrowserChildNodeMatchingRule
                        {
                            ParentNodeId = eoModelingNode.NodeId,
                            MatchMethod = BrowserChildNodeMatchMethod.Always
                        }
                    },
                RelativeDataPath = @"Subobjects.Ports"
            };
            catalog.RegisterMetadata(portsNode);

            // The port child matches with PerCxsChild under Ports and sets IgnoreChildPaths; its
            // id is "N.EO Modeling.Ports.Child".
            BrowserNodeMetadata portChildNode = new BrowserNodeMetadata(portsNode.NodeId + ".Child")
            {
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = portsNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                }
            };

            catalog.RegisterMetadata(portChildNode);

            // Results takes its ProgId from the block node and, unlike COMPR's Results, sets no
            // CCPaths.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(decanterMetadata.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 41,
                DefaultFormProgId = decanterMetadata.DefaultResultsFormProgId,
                FormFilter = BrowserFormType.Results
            });

            // Stream Results uses the SummMH ProgId here, where COMPR uses SummMW.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(decanterMetadata.NodeId, "Stream Results", ApwnResources.BrowserStreamResults)
            {
                Ordinal = 61,
                DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummMH",
                FormFilter = BrowserFormType.Results
            });

            // Values are stored as object, so MMHelpCode is kept as an int alongside string
            // entries.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(decanterMetadata.NodeId, "Model Summary", ApwnResources.BrowserModelSummary)
            {
                Ordinal = 63,
                DefaultFormProgId = "MMSummaryGrid.MMSummaryGrid_Main",
                FormFilter = BrowserFormType.Mixed,
                ExtraFormParameters = new Dictionary<string, object>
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
