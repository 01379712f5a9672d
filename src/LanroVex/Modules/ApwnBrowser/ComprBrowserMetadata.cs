/*
 * Builds the browser tree for COMPR blocks by creating metadata objects and passing each one to
 * the catalog through RegisterMetadata, in one straight pass with no branches. The block node is
 * built first because every child is keyed off its NodeId, and some children also reuse its
 * ProgIds, CCPaths or StatusPanes. Form nodes sit directly under the block. EO Modeling is a
 * separate node whose NodeId extends the block's, and it parents three form nodes plus a Ports
 * node with a per-child node below it.
 */
namespace LanroVex.Modules.ApwnBrowser
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using BelneLia.LanroVex.Localization;

    /// <summary>
    /// Implements metadata for COMPR nodes and its associated sub-nodes.
    /// </summary>
    public static class ComprBrowserMetadata
    {
        /// <summary>
        /// Register the COMPR metadata.
        /// </summary>
        /// <param name="catalog">Browser Metadata Catalog object.</param>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // The children below read defaults back from this object. Setup takes
            // DefaultFormProgId and CCPaths, Results takes DefaultResultsFormProgId, and EO
            // Modeling takes StatusPanes, which is not set here. Editing these values therefore
            // changes those children as well.
            BrowserBlockNodeMetadata comprNodeMetadata = new BrowserBlockNodeMetadata("COMPR")
            {
                DefaultFormProgId = "MMCOMPR.MMCOMPR_SETUP",
                FormFilter = BrowserFormType.Mixed,
                DefaultResultsFormProgId = "MMCOMPR.MMCOMPR_RESULT",
                CCPaths = new Collection<string> { "SPEC", "TEMP", "FLASH", "CONV", "INTPAR" }
            };
            catalog.RegisterMetadata(comprNodeMetadata);

            // Setup is the block's default input form, built from the block's own ProgId and
            // CCPaths, and it has the lowest Ordinal of the block's direct children (0, against 10
            // to 63 for the others).
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(comprNodeMetadata.NodeId, "Setup", ApwnResources.BrowserSetup)
            {
                DisplayText = ApwnResources.BrowserSetup,
                Ordinal = 0,
                DefaultFormProgId = comprNodeMetadata.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = comprNodeMetadata.CCPaths
            });

            // These sixteen CCPaths are the form's own list and share no entry with the block's
            // five.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(comprNodeMetadata.NodeId, "Performance Curves", ApwnResources.BrowserPerformanceCurves)
            {
                DisplayText = ApwnResources.BrowserPerformanceCurves,
                Ordinal = 10,
                DefaultFormProgId = "MMCOMPR.MMCOMPR_PERFCU",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>
                    {
                        "CURV",
                        "CDCM1",
                        "HTCM",
                        "HCTM",
                        "PWTM",
                        "PCTM",
                        "DPCM",
                        "PRCM",
                        "CDCM",
                        "CDCM2",
                        "CDCM3",
                        "DESCM",
                        "HCORM",
                        "EFCM",
                        "SYS4",
                        "DESCM1"
                    }
            });

            // User Subroutine (Ordinal 20) and Dynamic (Ordinal 25, next) follow the Setup
            // pattern, each with its own short CCPaths list.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(comprNodeMetadata.NodeId, "User Subroutine", ApwnResources.BrowserUserSubroutine)
            {
                DisplayText = ApwnResources.BrowserUserSubroutine,
                Ordinal = 20,
                DefaultFormProgId = "MMCOMPR.MMCOMPR_SUBROU",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> { "CC", "SUCM" }
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(comprNodeMetadata.NodeId, "Dynamic", ApwnResources.BrowserDynamic)
            {
                DisplayText = ApwnResources.BrowserDynamic,
                Ordinal = 25,
                DefaultFormProgId = "MMCompr.MMCompr_Dynam",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> { "DYNCSH0" }
            });

            // Unlike the form nodes above, this one sets no DisplayText and passes its resource
            // only through the constructor. The same four CCPaths appear in the DECANTER Block
            // Options.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(comprNodeMetadata.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
            {
                Ordinal = 30,
                DefaultFormProgId = "MMEXTRACT.MMEXTRACT_BLOCKO",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> { "BKOP", "GENBLKOP", "SMSPEC", "EODEF" }
            });

            // EO Modeling is a plain node, not a form node, so it names its parent through a
            // matching rule rather than a constructor argument. For a block NodeId N its id is
            // "N.EO Modeling". IgnoreChildPaths is true. Its CCPaths are exactly the union of EO
            // Input's (IVSPEC) and Spec Groups' (SGSPEC, SGVAR1, SGVAR2).
            BrowserNodeMetadata eoModelingNode = new BrowserNodeMetadata(comprNodeMetadata.NodeId + ".EO Modeling")
            {
                DisplayText = ApwnResources.BrowserEOModeling,
                Ordinal = 32,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                    {
                        new BrowserChildNodeMatchingRule
                        {
                            ParentNodeId = comprNodeMetadata.NodeId,
                            MatchMethod = BrowserChildNodeMatchMethod.Always
                        }
                    },
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string> { "IVSPEC", "SGSPEC", "SGVAR1", "SGVAR2" },
                StatusPanes = comprNodeMetadata.StatusPanes
            };
            catalog.RegisterMetadata(eoModelingNode);

            // EO Variables reuses EO Modeling's ProgId, lists no CCPaths, and is the only form
            // here with IsEOForm set.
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

            // Ports sits one level deeper, at "N.EO Modeling.Ports", and its Always rule points at
            // EO Modeling rather than the block. ProgId is filled by a collection initializer
            // without new, which calls Add on the collection the ApwnPlotwizardRule already holds,
            // so that collection must exist after construction.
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
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = false,
                    ProgId = { "WpfPLCOMPR.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent"
                },
                RelativeDataPath = @"Subobjects.Ports"
            };
            catalog.RegisterMetadata(portsNode);

            // The port child sits at "N.EO Modeling.Ports.Child" and matches with PerCxsChild
            // instead of Always. Its ContextPath has one more @parent than the Ports node's,
            // matching its one extra level of nesting.
            BrowserNodeMetadata portChildNode = new BrowserNodeMetadata(portsNode.NodeId + ".Child")
            {
                IgnoreChildPaths = true,
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort",
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = portsNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = false,
                    ProgId = { "WpfPLCOMPR.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent.@parent"
                }
            };

            catalog.RegisterMetadata(portChildNode);

            // Results takes its ProgId from the block node. Its Ordinal of 34 falls between EO
            // Modeling (32) and Stream Results (61).
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(comprNodeMetadata.NodeId, "Results", ApwnResources.BrowserResults)
            {
                DisplayText = ApwnResources.BrowserResults,
                Ordinal = 34,
                DefaultFormProgId = comprNodeMetadata.DefaultResultsFormProgId,
                CCPaths = new Collection<string> { "ResultsOnly" },
                FormFilter = BrowserFormType.Results
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(comprNodeMetadata.NodeId, "Stream Results", ApwnResources.BrowserStreamResults)
            {
                Ordinal = 61,
                DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummMW",
                FormFilter = BrowserFormType.Results
            });

            // The extra parameters are stored in a Dictionary<string, object>, so MMHelpCode stays
            // an int while the other three values are strings. The same four entries appear in the
            // DECANTER, FLASH3 and Design-Spec registrations.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(comprNodeMetadata.NodeId, "Model Summary", ApwnResources.BrowserModelSummary)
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
