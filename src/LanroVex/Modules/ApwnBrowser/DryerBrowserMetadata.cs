/*
 * Builds the browser tree for the DRYER block and hands each node to the catalog passed in,
 * keeping no state between calls. A block node is created first. Five form nodes and an EO
 * Modeling node attach to it by reading its NodeId. Three forms and a Ports node attach to the EO
 * node, and a per-child node attaches to Ports. Ids, form ids and CC path lists are read back from
 * nodes built earlier, so the statements only work in the order written. Each node gets its own
 * new plot wizard rule listing the same three managers.
 */
namespace LanroVex.Modules.ApwnBrowser
{
    using BelneLia.LanroVex.Localization;

    /// <summary>
    /// Holds only the static Register entry point and no fields, so each call builds a fresh set of
    /// node objects; how the catalog treats a second set is decided by the catalog, not here.
    /// </summary>
    public static class DryerBrowserMetadata
    {
        /// <summary>
        /// Makes twelve RegisterMetadata calls and returns nothing. A null catalog builds the block
        /// node and then throws NullReferenceException at the first registration, before any node
        /// is stored.
        /// </summary>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // The block node holds both the input and the results form ids so that the Input and
            // Results nodes below can read them instead of repeating the strings; its ten CC paths
            // are read by the Input node too. ProgId is filled by a nested collection initializer,
            // which calls Add on the collection the rule already holds rather than assigning a new
            // one, so ApwnPlotwizardRule must create ProgId itself or this statement throws
            // NullReferenceException.
            var dryer = new BrowserBlockNodeMetadata("DRYER")
            {
                DefaultFormProgId = "MMDRYER.MMDRYER_INPUT",
                FormFilter = BrowserFormType.Mixed,
                DefaultResultsFormProgId = "MMDRYER.MMDRYER_RESULT",
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                     "PSD",
                     "ENTRN",
                     "SPEC",
                     "AUTOMIZ",
                     "DRYCURVE",
                     "MASSTRAN",
                     "PSDSPRAY",
                     "JETZONEC",
                     "CONHLENV",
                     "CONTACTV"
                 },
                 PlotwizardRules = new ApwnPlotwizardRule
                 {
                     IsHierarchy = true,
                     ProgId =
                     {
                         "WpfPLDryerBatch.RibbonPlotWizardMgr",
                         "WpfPLSOLID.RibbonPlotWizardMgr",
                         "WpfPLDRYER.RibbonPlotWizardMgr"
                     },
                     ContextPath = "",
                 }
            };
            // Later nodes name the block only through dryer.NodeId, so they depend on this
            // variable having been built, not on the order of registration calls.
            catalog.RegisterMetadata(dryer);

            // Passes the block's NodeId as the first argument, as every block-level form below
            // does, so a different id given to the block constructor carries over to all of them.
            // DefaultFormProgId and CCPaths are read from the block after its initializer has
            // finished, so this node opens the block's input form and gets the same ten paths;
            // only FormFilter differs, Input here against Mixed on the block.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(dryer.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = dryer.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = dryer.CCPaths,
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId =
                    {
                        "WpfPLDryerBatch.RibbonPlotWizardMgr",
                        "WpfPLSOLID.RibbonPlotWizardMgr",
                        "WpfPLDRYER.RibbonPlotWizardMgr"
                    },
                    ContextPath = "",
                }
            });

            // Block Options does not derive anything from the block except its id: its form id and
            // its two-path list (BKOP, EODEF) are written out here. Its Ordinal of 34 falls
            // between Input at 0 and Results at 41.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(dryer.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
            {
                Ordinal = 34,
                DefaultFormProgId = "MMMIXER.MMMIXER_BLOCKO",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "BKOP",
                    "EODEF"
                },
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId =
                    {
                        "WpfPLDryerBatch.RibbonPlotWizardMgr",
                        "WpfPLSOLID.RibbonPlotWizardMgr",
                        "WpfPLDRYER.RibbonPlotWizardMgr"
                    },
                    ContextPath = "",
                }
            });

            // Results sets no CCPaths and takes its form id from DefaultResultsFormProgId, so it
            // shows whatever results form the block node was given.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(dryer.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 41,
                DefaultFormProgId = dryer.DefaultResultsFormProgId,
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId =
                    {
                        "WpfPLDryerBatch.RibbonPlotWizardMgr",
                        "WpfPLSOLID.RibbonPlotWizardMgr",
                        "WpfPLDRYER.RibbonPlotWizardMgr"
                    },
                    ContextPath = "",
                }
            });

            // The id is the block's NodeId with ".EO Modeling" appended; if the block id were "X",
            // this id would be "X.EO Modeling", and the Ports and child ids below extend it
            // further. The one matching rule names the block as parent with the Always method. Its
            // four CC paths are EO Input's IVSPEC plus the three Spec Groups paths, so changing
            // either child list leaves this list out of step unless it is edited as well.
            // StatusPanes is read from the block node, which sets none in its initializer, so it
            // takes whatever the block node holds after construction.
            var eo = new BrowserNodeMetadata(dryer.NodeId + ".EO Modeling")
            {
                DisplayText = ApwnResources.BrowserEOModeling,
                Ordinal = 36,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = dryer.NodeId,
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
                StatusPanes = dryer.StatusPanes,
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId =
                    {
                        "WpfPLDryerBatch.RibbonPlotWizardMgr",
                        "WpfPLSOLID.RibbonPlotWizardMgr",
                        "WpfPLDRYER.RibbonPlotWizardMgr"
                    },
                    ContextPath = "",
                }
            };
            catalog.RegisterMetadata(eo);

            // EO Variables is the only node in this method with IsEOForm set, and it opens the
            // same EOTAB form as its EO parent. The four nodes under the EO node use Ordinal 1, 3,
            // 5 and 7.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eo.NodeId, "EO Variables", ApwnResources.BrowserEOVariables)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                IsEOForm = true,
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId =
                    {
                        "WpfPLDryerBatch.RibbonPlotWizardMgr",
                        "WpfPLSOLID.RibbonPlotWizardMgr",
                        "WpfPLDRYER.RibbonPlotWizardMgr"
                    },
                    ContextPath = "",
                }
            });

            // EO Input's single CC path, IVSPEC, is also one of the four listed on the EO node.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eo.NodeId, "EO Input", ApwnResources.BrowserEOInput)
            {
                Ordinal = 3,
                DefaultFormProgId = "MMEOINPUT.MMEOINPUT_CONFIG",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "IVSPEC"
                },
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId =
                    {
                        "WpfPLDryerBatch.RibbonPlotWizardMgr",
                        "WpfPLSOLID.RibbonPlotWizardMgr",
                        "WpfPLDRYER.RibbonPlotWizardMgr"
                    },
                    ContextPath = "",
                }
            });

            // These three paths also appear on the EO node after IVSPEC, in the same order.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eo.NodeId, "Spec Groups", ApwnResources.BrowserSpecGroups)
            {
                Ordinal = 5,
                DefaultFormProgId = "MMEOSPEC.MMEOSPEC_SPECGR",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "SGSPEC",
                    "SGVAR1",
                    "SGVAR2"
                },
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId =
                    {
                        "WpfPLDryerBatch.RibbonPlotWizardMgr",
                        "WpfPLSOLID.RibbonPlotWizardMgr",
                        "WpfPLDRYER.RibbonPlotWizardMgr"
                    },
                    ContextPath = "",
                }
            });

            // The id appends ".Ports" to the EO id, giving "X.EO Modeling.Ports" in the example
            // above. Ports sets RelativeDataPath to "Subobjects.Ports" and its own form id, but no
            // FormFilter or CCPaths.
            var ports = new BrowserNodeMetadata(eo.NodeId + ".Ports")
            {
                DisplayText = ApwnResources.BrowserPorts,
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
                RelativeDataPath = "Subobjects.Ports",
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId =
                    {
                        "WpfPLDryerBatch.RibbonPlotWizardMgr",
                        "WpfPLSOLID.RibbonPlotWizardMgr",
                        "WpfPLDRYER.RibbonPlotWizardMgr"
                    },
                    ContextPath = "",
                }
            };
            catalog.RegisterMetadata(ports);

            // The id appends ".Child" to the Ports id. Like the EO node, this node sets
            // IgnoreChildPaths, and it opens MMMixer_EOPort, while Ports opens the _ObjMan
            // variant.
            var portsChild = new BrowserNodeMetadata(ports.NodeId + ".Child")
            {
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // This is the only matching rule in the method that uses PerCxsChild; the
                        // rules at the EO and Ports levels use Always.
                        ParentNodeId = ports.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId =
                    {
                        "WpfPLDryerBatch.RibbonPlotWizardMgr",
                        "WpfPLSOLID.RibbonPlotWizardMgr",
                        "WpfPLDRYER.RibbonPlotWizardMgr"
                    },
                    ContextPath = "",
                }
            };
            catalog.RegisterMetadata(portsChild);

            // Stream Results and Model Summary are registered after the EO subtree but still name
            // the block as parent, with Ordinal 61 and 63, so the order of registration calls here
            // does not follow Ordinal order.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(dryer.NodeId, "Stream Results", ApwnResources.BrowserStreamResults)
            {
                Ordinal = 61,
                DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummMH",
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId =
                    {
                        "WpfPLDryerBatch.RibbonPlotWizardMgr",
                        "WpfPLSOLID.RibbonPlotWizardMgr",
                        "WpfPLDRYER.RibbonPlotWizardMgr"
                    },
                    ContextPath = "",
                }
            });

            // The extra parameters come from a Dictionary collection initializer, which calls Add,
            // so a repeated key would throw ArgumentException every time Register runs. MMHelpCode
            // holds an int while the other three values are strings, so code reading this
            // dictionary cannot treat every value as a string.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(dryer.NodeId, "Model Summary", ApwnResources.BrowserModelSummary)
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
                },
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId =
                    {
                        "WpfPLDryerBatch.RibbonPlotWizardMgr",
                        "WpfPLSOLID.RibbonPlotWizardMgr",
                        "WpfPLDRYER.RibbonPlotWizardMgr"
                    },
                    ContextPath = "",
                }
            });
        }
    }
}
