/*
 * Registers the browser tree for the PUMP block with the catalog passed in. The block node comes
 * first, then form nodes under its NodeId and an EO Modeling node whose id is the block id plus
 * ".EO Modeling". Three EO forms and a Ports folder sit under that node, with a per-port child
 * node beneath the folder. Setup reads its form id and CCPaths from the block node, and EO
 * Modeling copies the block's StatusPanes. No node in this method sets PlotwizardRules.
 */
using BelneLia.LanroVex.Localization;
using System.Collections.ObjectModel;

namespace LanroVex.Modules.ApwnBrowser
{
    public static class PumpBrowserMetadata
    {
        /// <summary>
        /// A null catalog throws NullReferenceException at the first RegisterMetadata call, before
        /// any node is registered.
        /// </summary>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // DefaultResultsFormProgId is not read by the Results form below, which repeats the
            // same literal, so the two values must be edited together.
            BrowserBlockNodeMetadata pump = new BrowserBlockNodeMetadata("PUMP")
            {
                DefaultFormProgId = "MMPUMP.MMPUMP_SETUP",
                FormFilter = BrowserFormType.Mixed,
                DefaultResultsFormProgId = "MMPUMP.MMPUMP_RESULT",
                CCPaths = new Collection<string>()
                {
                    "SPEC", "EFFN"
                }
            };

            catalog.RegisterMetadata(pump);

            // Setup, Performance Curves, User Subroutine, Dynamic and Results each set DisplayText
            // to the same resource passed as the constructor's third argument.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pump.NodeId, "Setup", ApwnResources.BrowserSetup)
            {
                DisplayText = ApwnResources.BrowserSetup,
                Ordinal = 0,
                DefaultFormProgId = pump.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = pump.CCPaths
            });

            // Carries the largest CCPaths list in this method, with 24 entries.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pump.NodeId, "Performance Curves", ApwnResources.BrowserPerformanceCurves)
            {
                DisplayText = ApwnResources.BrowserPerformanceCurves,
                Ordinal = 10,
                DefaultFormProgId = "MMPUMP.MMPUMP_PERFOR",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>()
                {
                    "NOCURV", "CURV", "ORDERSS1", "ORDERSS2", "SSC2", "SSC3", "HEDN", "HTCM", "HCTM", "PWTM", "PCTM", "DPCM",
                    "PRCM", "CDCM", "CDCM1", "CDCM2", "ORDEREF1", "ORDEREF2", "EFCM", "ORDERHR1", "ORDERHR2", "HRCM", "SYS4", "SPEED"
                }
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pump.NodeId, "User Subroutine", ApwnResources.BrowserUserSubroutine)
            {
                DisplayText = ApwnResources.BrowserUserSubroutine,
                Ordinal = 20,
                DefaultFormProgId = "MMPUMP.MMPUMP_USERSU",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>()
                {
                    "CC", "SUCM", "SUBCM"
                }
            });

            // Dynamic uses a form id from the MMCompr family, not MMPUMP.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pump.NodeId, "Dynamic", ApwnResources.BrowserDynamic)
            {
                DisplayText = ApwnResources.BrowserDynamic,
                Ordinal = 25,
                DefaultFormProgId = "MMCompr.MMCompr_Dynam",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>()
                {
                    "DYNCSH0"
                }
            });

            // Block Options uses an MMEXTRACT form, and its CCPaths add L2CP2, an entry neither
            // the PIPE nor the PIPELINE Block Options lists.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pump.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
            {
                Ordinal = 30,
                DefaultFormProgId = "MMEXTRACT.MMEXTRACT_BLOCKO",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>()
                {
                    "BKOP" , "SMSPEC", "EODEF", "L2CP2"
                }
            });

            // EO grouping node with id block id plus ".EO Modeling", at Ordinal 32 between Block
            // Options at 30 and Results at 34. It attaches to the block through an Always matching
            // rule rather than a constructor argument. It copies the block's StatusPanes, which
            // the block's initializer leaves unset.
            BrowserNodeMetadata pumpEODiagramNode = new BrowserNodeMetadata(pump.NodeId + ".EO Modeling")
            {
                DisplayText = ApwnResources.BrowserEOModeling,
                Ordinal = 32,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = pump.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string>()
                {
                    "IVSPEC", "SGSPEC", "SGVAR1", "SGVAR2"
                },
                StatusPanes = pump.StatusPanes
            };

            catalog.RegisterMetadata(pumpEODiagramNode);

            // The only node here setting IsEOForm. It uses the EO Modeling node's default form id
            // and sets no CCPaths.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pumpEODiagramNode.NodeId, "EO Variables", ApwnResources.BrowserEOVariables)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                IsEOForm = true
            });

            // EO Input takes IVSPEC and Spec Groups takes SGSPEC, SGVAR1 and SGVAR2, which
            // together make up the EO Modeling node's CCPaths.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pumpEODiagramNode.NodeId, "EO Input", ApwnResources.BrowserEOInput)
            {
                Ordinal = 3,
                DefaultFormProgId = "MMEOINPUT.MMEOINPUT_CONFIG",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>()
                {
                    "IVSPEC"
                }
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pumpEODiagramNode.NodeId, "Spec Groups", ApwnResources.BrowserSpecGroups)
            {
                Ordinal = 5,
                DefaultFormProgId = "MMEOSPEC.MMEOSPEC_SPECGR",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>()
                {
                    "SGSPEC", "SGVAR1", "SGVAR2"
                }
            });

            // The folder id is the EO Modeling id plus ".Ports", so for a block id X it is "X.EO
            // Modeling.Ports". RelativeDataPath is "Subobjects.Ports".
            BrowserNodeMetadata pumpEODiagram_PortsFolderNode = new BrowserNodeMetadata(pumpEODiagramNode.NodeId + ".Ports")
            {
                DisplayText = ApwnResources.BrowserPorts,
                Ordinal = 7,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort_ObjMan",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = pumpEODiagramNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                RelativeDataPath = "Subobjects.Ports"
            };

            catalog.RegisterMetadata(pumpEODiagram_PortsFolderNode);

            // Its id appends ".Child" to the folder id. Its matching rule uses PerCxsChild, unlike
            // the Always rules above, and it sets no DisplayText or Ordinal.
            BrowserNodeMetadata pumpEODiagram_PortsFolderChildNode = new BrowserNodeMetadata(pumpEODiagram_PortsFolderNode.NodeId + ".Child")
            {
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = pumpEODiagram_PortsFolderNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                }
            };

            catalog.RegisterMetadata(pumpEODiagram_PortsFolderChildNode);

            // Results sits at Ordinal 34 here, not 41 as in PIPE and PIPELINE. It is the only
            // results form across these registrations with CCPaths, a single "ResultsOnly" entry.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pump.NodeId, "Results", ApwnResources.BrowserResults)
            {
                DisplayText = ApwnResources.BrowserResults,
                Ordinal = 34,
                DefaultFormProgId = "MMPUMP.MMPUMP_RESULT",
                CCPaths = new Collection<string>()
                {
                    "ResultsOnly"
                },
                FormFilter = BrowserFormType.Results
            });

            // Stream Results uses the MMBlkStrSum form ending in SummMW.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pump.NodeId, "Stream Results", ApwnResources.BrowserStreamResults)
            {
                Ordinal = 61,
                DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummMW",
                FormFilter = BrowserFormType.Results
            });

            // Same four extra parameters as PIPE and PIPELINE. MMHelpCode is a boxed int and the
            // others are strings, so readers must cast each value to its own type.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pump.NodeId, "Model Summary", ApwnResources.BrowserModelSummary)
            {
                Ordinal = 63,
                DefaultFormProgId = "MMSummaryGrid.MMSummaryGrid_Main",
                FormFilter = BrowserFormType.Mixed,
                ExtraFormParameters = new System.Collections.Generic.Dictionary<string, object>()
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
