/*
 * Describes the DISTL block for the browser tree, including a nested EO Modeling branch. The block
 * node is registered with Input, Dynamic, Block Options, Results, Stream Results and Model Summary
 * forms. An EO Modeling node hangs under the block with three forms and a Ports node, and Ports
 * has a per-child node under it. Each nested id is built by appending a suffix to its parent's
 * NodeId, and each nested node names that parent in a matching rule. Only the two Ports nodes
 * carry plot wizard rules; the block and its forms set none.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BelneLia.LanroVex.Localization;

namespace LanroVex.Modules.ApwnBrowser
{
    public static class DistlBrowserMetadata
    {
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // Unlike CFUGE, CRUSHER and CYCLONE, this block sets IgnoreChildPaths and has no plot
            // wizard rule; its two CCPaths are reused by the Input form.
            var block = new BrowserBlockNodeMetadata("DISTL")
            {
                DefaultFormProgId = "MMDISTL.MMDISTL_INPUT",
                IgnoreChildPaths = true,
                DefaultResultsFormProgId = "MMDISTL.MMDISTL_RESULT",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string>(new[] { "SPECIN", "FREE2" })
            };

            catalog.RegisterMetadata(block);

            // DisplayText is set to the same resource that is passed as the constructor's third
            // argument.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(block.NodeId, "Input", ApwnResources.BrowserInput)
            {
                DisplayText = ApwnResources.BrowserInput,
                Ordinal = 0,
                FormFilter = BrowserFormType.Input,
                CCPaths = block.CCPaths,
                DefaultFormProgId = block.DefaultFormProgId
            });

            // Ordinal 32 sits between Input's 0 and Block Options' 34; its only path is DYNCSH0.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(block.NodeId, "Dynamic", ApwnResources.BrowserDynamic)
            {
                DisplayText = ApwnResources.BrowserDynamic,
                FormFilter = BrowserFormType.Input,
                Ordinal = 32,
                DefaultFormProgId = "MMDISTL.MMDISTL_DYNAM",
                CCPaths = new Collection<string>(new[] { "DYNCSH0" })
            });

            // Adds SMSPEC to the BKOP and EODEF pair.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(block.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
            {
                Ordinal = 34,
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = "MMMIXER.MMMIXER_BLOCKO",
                CCPaths = new Collection<string>(new[] { "BKOP", "SMSPEC", "EODEF" })
            });

            // The id is block.NodeId plus .EO Modeling, so for a block id X it is X.EO Modeling.
            // The Always rule ties this node to the block, and its four CCPaths are the union of
            // the EO Input and Spec Groups lists below. It takes block.StatusPanes, which this
            // method never sets on the block.
            BrowserNodeMetadata eoparent = new BrowserNodeMetadata(block.NodeId + ".EO Modeling")
            {
                DisplayText = ApwnResources.BrowserEOModeling,
                Ordinal = 39,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>(new[]
                    {
                        new BrowserChildNodeMatchingRule()
                            {ParentNodeId = block.NodeId, MatchMethod = BrowserChildNodeMatchMethod.Always}
                    }
                ),
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string>(new[] { "IVSPEC", "SGSPEC", "SGVAR1", "SGVAR2" }),
                StatusPanes = block.StatusPanes
            };

            // eoparent has to be a named local because the forms below use eoparent.NodeId as
            // their parent id.
            catalog.RegisterMetadata(eoparent);

            // The only form flagged IsEOForm; it opens the same EOTAB form id as its parent node.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoparent.NodeId, "EO Variables",
                ApwnResources.BrowserEOVariables)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                IsEOForm = true
            });

            // IVSPEC is the one path of the parent's four that this form takes.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoparent.NodeId, "EO Input", ApwnResources.BrowserEOInput)
            {
                Ordinal = 3,
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = "MMEOINPUT.MMEOINPUT_CONFIG",
                CCPaths = new Collection<string>(new[] { "IVSPEC" })
            });

            // Holds the other three of the parent's four paths.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoparent.NodeId, "Spec Groups", ApwnResources.BrowserSpecGroups)
            {
                Ordinal = 5,
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = "MMEOSPEC.MMEOSPEC_SPECGR",
                CCPaths = new Collection<string>(new[] { "SGSPEC", "SGVAR1", "SGVAR2" })
            });

            // For a block id X this id becomes X.EO Modeling.Ports. RelativeDataPath points it at
            // Subobjects.Ports, and its plot rule is non-hierarchical with a two-level @parent
            // context path.
            BrowserNodeMetadata ports = new BrowserNodeMetadata(eoparent.NodeId + ".Ports")
            {
                DisplayText = ApwnResources.BrowserPorts,
                Ordinal = 7,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort_ObjMan",
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>(new[]
                    {
                        new BrowserChildNodeMatchingRule()
                            {ParentNodeId = eoparent.NodeId, MatchMethod = BrowserChildNodeMatchMethod.Always}
                    }
                ),
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = false,
                    ProgId = { "WpfPLDISCURVES.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent"
                },
                RelativeDataPath = "Subobjects.Ports"
            };

            catalog.RegisterMetadata(ports);

            // The id becomes X.EO Modeling.Ports.Child. Its rule uses PerCxsChild rather than
            // Always, and its ContextPath has one more @parent than the Ports node, tracking the
            // one extra level below Ports.
            BrowserNodeMetadata ports_child = new BrowserNodeMetadata(ports.NodeId + ".Child")
            {
                IgnoreChildPaths = true,
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort",
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>(new[]
                    {
                        new BrowserChildNodeMatchingRule()
                            {ParentNodeId = ports.NodeId, MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild}
                    }
                ),
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = false,
                    ProgId = { "WpfPLDISCURVES.RibbonPlotWizardMgr" },
                    ContextPath = "@parent.@parent.@parent"
                }
            };

            catalog.RegisterMetadata(ports_child);

            // Results and the two forms after it attach to the block, not to the EO branch, even
            // though they are registered after it.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(block.NodeId, "Results", ApwnResources.BrowserResults)
            {
                DisplayText = ApwnResources.BrowserResults,
                Ordinal = 41,
                DefaultFormProgId = block.DefaultResultsFormProgId,
                FormFilter = BrowserFormType.Results
            });

            // The form id ends in SummMH, the same as SCFRAC and unlike CFUGE's SummM.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(block.NodeId, "Stream Results",
                ApwnResources.BrowserStreamResults)
            {
                Ordinal = 61,
                DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummMH",
                FormFilter = BrowserFormType.Results
            });

            // MMHelpCode holds an int; the other three values are strings.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(block.NodeId, "Model Summary",
                ApwnResources.BrowserModelSummary)
            {
                Ordinal = 63,
                DefaultFormProgId = "MMSummaryGrid.MMSummaryGrid_Main",
                FormFilter = BrowserFormType.Mixed,
                ExtraFormParameters = new Dictionary<string, object>()
                {
                    {"SGType", "Block"},
                    {"XMLObjFilter", "UnitOpt"},
                    {"MMHelpCode", 287},
                    {"MMHelpFile", "userguide3.chm"}
                }
            });
        }
    }
}
