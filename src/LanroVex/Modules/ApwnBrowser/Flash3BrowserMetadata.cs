/*
 * Builds the browser tree for FLASH3 blocks: the block node first, then form and plain nodes keyed
 * off its NodeId, each passed to RegisterMetadata in turn. Two branches attach through Always
 * matching rules. HCURVES holds a leaf per child. EO Modeling holds three forms and a Ports node,
 * with a per-child node beneath Ports. The block's ProgIds, CCPaths and StatusPanes are read back
 * by Input, Results and EO Modeling, so the block object has to be built before them.
 */
namespace LanroVex.Modules.ApwnBrowser
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using BelneLia.LanroVex.Localization;

    /// <summary>
    /// Implements metadata for FLASH3 nodes and its associated sub-nodes.
    /// </summary>
    public static class Flash3BrowserMetadata
    {
        /// <summary>
        /// Register the FLASH3 metadata.
        /// </summary>
        /// <param name="catalog">Browser Metadata Catalog object.</param>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // The block declares three CCPaths, and the Input form reuses them unchanged.
            BrowserBlockNodeMetadata flash3Metadata = new BrowserBlockNodeMetadata("FLASH3")
            {
                DefaultFormProgId = "MMFLASH3.MMFLASH3_INPUT",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string> { "MAINS", "SLID1", "UTLRED" },
                DefaultResultsFormProgId = "MMFLASH3.MMFLASH3_RESULT"
            };

            catalog.RegisterMetadata(flash3Metadata);

            // Input takes its ProgId and CCPaths from the block node and has Ordinal 0.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(flash3Metadata.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = flash3Metadata.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = flash3Metadata.CCPaths
            });

            // HCURVES has Ordinal 1, directly after Input, whereas the DECANTER places HCURVES at
            // 10. For a block NodeId N its id is "N.HCURVES".
            BrowserNodeMetadata hCurvesNode = new BrowserNodeMetadata(flash3Metadata.NodeId + ".HCURVES")
            {
                DisplayText = ApwnResources.BrowserHCurves,
                Ordinal = 1,
                DefaultFormProgId = "MMGeneric.MMGeneric_List2D",
                FormFilter = BrowserFormType.Mixed,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                        {
                            new BrowserChildNodeMatchingRule
                            {
                                ParentNodeId = flash3Metadata.NodeId,
                                MatchMethod = BrowserChildNodeMatchMethod.Always
                            }
                        },
                CCPaths = new Collection<string> { "COMPOBJ" },
                RelativeDataPath = @"Subobjects.Hcurves"             
            };
            catalog.RegisterMetadata(hCurvesNode);

            // The child is a leaf matched with PerCxsChild under HCURVES. It uses a
            // FLASH3-specific curve form instead of the generic List2D form used by the parent.
            catalog.RegisterMetadata(new BrowserNodeMetadata(hCurvesNode.NodeId + ".Child")
            {
                IsLeaf = true,
                DefaultFormProgId = "MMFLASH3.MMFLASH3_HCURVE",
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

            // Dynamic lists the same three DYNCSH paths as the DECANTER Dynamic form.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(flash3Metadata.NodeId, "Dynamic", ApwnResources.BrowserDynamic)
            {
                Ordinal = 32,
                DefaultFormProgId = "MMFLASH3.MMFLASH3_DYNAM",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>
                    {
                        "DYNCSH0",
                        "DYNCSH1",
                        "DYNCSH3"
                    }
            });

            // This Block Options uses a MMMIXER ProgId instead of the MMEXTRACT one used by COMPR
            // and DECANTER, and adds L2CP2 to the shared four CCPaths. The @ prefix changes
            // nothing, because the literal contains no escapes.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(flash3Metadata.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
            {
                Ordinal = 34,
                DefaultFormProgId = "MMMIXER.MMMIXER_BLOCKO",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> { "BKOP", "GENBLKOP", "SMSPEC", "EODEF", @"L2CP2" }
            });

            // EO Modeling sets IgnoreChildPaths, copies the block's StatusPanes, and lists the
            // union of the CCPaths used by EO Input and Spec Groups.
            BrowserNodeMetadata eoModelingNode = new BrowserNodeMetadata(flash3Metadata.NodeId + ".EO Modeling")
            {
                DisplayText = ApwnResources.BrowserEOModeling,
                Ordinal = 36,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                    {
                        new BrowserChildNodeMatchingRule
                        {
                            ParentNodeId = flash3Metadata.NodeId,
                            MatchMethod = BrowserChildNodeMatchMethod.Always
                        }
                    },
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string> { "IVSPEC", "SGSPEC", "SGVAR1", "SGVAR2" },
                StatusPanes = flash3Metadata.StatusPanes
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

            // Ports attaches under EO Modeling through an Always rule, with id "N.EO
            // Modeling.Ports" and RelativeDataPath "Subobjects.Ports".
            BrowserNodeMetadata portsNode = new BrowserNodeMetadata(eoModelingNode.NodeId + ".Ports")
            {
                DisplayText = ApwnResources.BrowserPorts,
                Ordinal = 5,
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

            // The port child matches with PerCxsChild, carries no PlotwizardRules, and is keyed
            // off portsNode.NodeId, so Ports must be built first.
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

            // Results takes its ProgId from the block node and sets no CCPaths.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(flash3Metadata.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 41,
                DefaultFormProgId = flash3Metadata.DefaultResultsFormProgId,
                FormFilter = BrowserFormType.Results
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(flash3Metadata.NodeId, "Stream Results", ApwnResources.BrowserStreamResults)
            {
                Ordinal = 61,
                DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummMH",
                FormFilter = BrowserFormType.Results
            });

            // The help code is stored as an int, because the dictionary's values are object.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(flash3Metadata.NodeId, "Model Summary", ApwnResources.BrowserModelSummary)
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
