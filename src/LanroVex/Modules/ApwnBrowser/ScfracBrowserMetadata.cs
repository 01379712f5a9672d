/*
 * Describes the SCFRAC block for the browser tree: a block node with Input, Results, Block
 * Options, Stream Results and Model Summary forms, plus an EO Modeling branch. That branch holds
 * three forms, a Ports node and a per-child node under Ports. Nested ids are formed by appending a
 * suffix to the parent's NodeId, and each nested node carries a matching rule naming that parent.
 * No node in this method sets a plot wizard rule.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BelneLia.LanroVex.Localization;

namespace LanroVex.Modules.ApwnBrowser
{
    public static class ScfracBrowserMetadata
    {
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // There are no CCPaths on the block itself; the Input form defines its own eight-path
            // list instead of copying the block's.
            var block = new BrowserBlockNodeMetadata("SCFRAC")
            {
                DefaultFormProgId = "MMSCFRAC.MMSCFRAC_INPUT",
                FormFilter = BrowserFormType.Mixed,
                DefaultResultsFormProgId = "MMSCFRAC.MMSCFRAC_RESULT"
            };

            catalog.RegisterMetadata(block);

            // Input reads the block's DefaultFormProgId but not block.CCPaths, since the block
            // sets none here.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(block.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = block.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>(new[] { "CONNECT", "STEAMCPLT", "CPSPEC", "CPSPEC2", "CPSPEC3", "ENUF", "FIND", "COND" })
            });

            // Registered before Block Options, though its Ordinal of 41 is higher than Block
            // Options' 34.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(block.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 41,
                DefaultFormProgId = block.DefaultResultsFormProgId,
                FormFilter = BrowserFormType.Results
            });

            // Uses the same three paths as the DISTL Block Options form, including SMSPEC.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(block.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
            {
                Ordinal = 34,
                DefaultFormProgId = "MMMIXER.MMMIXER_BLOCKO",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>(new[] { "BKOP", "SMSPEC", "EODEF" })
            });

            // Ordinal 36 is used here, where the DISTL EO Modeling node uses 39. Otherwise its
            // rule, paths, form id and shared StatusPanes match that node. For a block id X the id
            // is X.EO Modeling.
            var eoparent = new BrowserNodeMetadata(block.NodeId + ".EO Modeling")
            {
                DisplayText = ApwnResources.BrowserEOModeling,
                Ordinal = 36,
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

            // eoparent is kept as a local because the three forms and the Ports node below use
            // eoparent.NodeId as their parent.
            catalog.RegisterMetadata(eoparent);

            // The only form flagged IsEOForm; it opens the same EOTAB form id as eoparent.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoparent.NodeId, "EO Variables",
                ApwnResources.BrowserEOVariables)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                IsEOForm = true
            });

            // IVSPEC here plus the three Spec Groups paths make up eoparent's four CCPaths.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoparent.NodeId, "EO Input", ApwnResources.BrowserEOInput)
            {
                Ordinal = 3,
                DefaultFormProgId = "MMEOINPUT.MMEOINPUT_CONFIG",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>(new[] { "IVSPEC" })
            });

            // SGSPEC, SGVAR1 and SGVAR2 are the remaining three of eoparent's four paths.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoparent.NodeId, "Spec Groups", ApwnResources.BrowserSpecGroups)
            {
                Ordinal = 5,
                DefaultFormProgId = "MMEOSPEC.MMEOSPEC_SPECGR",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>(new[] { "SGSPEC", "SGVAR1", "SGVAR2" })
            });

            // The id becomes X.EO Modeling.Ports. Unlike the DISTL Ports node, it sets FormFilter
            // to Input and has no plot wizard rule; RelativeDataPath still points at
            // Subobjects.Ports.
            var ports = new BrowserNodeMetadata(eoparent.NodeId + ".Ports")
            {
                DisplayText = ApwnResources.BrowserPorts,
                Ordinal = 7,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort_ObjMan",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>(new[]
                    {
                        new BrowserChildNodeMatchingRule()
                            {ParentNodeId = eoparent.NodeId, MatchMethod = BrowserChildNodeMatchMethod.Always}
                    }
                ),
                RelativeDataPath = "Subobjects.Ports"
            };

            catalog.RegisterMetadata(ports);

            // The id becomes X.EO Modeling.Ports.Child. Its match method is PerCxsChild, not
            // Always, and ports.NodeId is its parent.
            var eoport = new BrowserNodeMetadata(ports.NodeId + ".Child")
            {
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>(new[]
                    {
                        new BrowserChildNodeMatchingRule()
                            {ParentNodeId = ports.NodeId, MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild}
                    }
                )
            };

            // Everything after this attaches to block.NodeId again rather than to the EO branch.
            catalog.RegisterMetadata(eoport);

            //Results
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(block.NodeId, "Stream Results", ApwnResources.BrowserStreamResults)
            {
                Ordinal = 61,
                DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummMH",
                FormFilter = BrowserFormType.Results
            });
            // MMHelpCode is an int among string values in the object-typed dictionary, so any
            // reader must cast it accordingly.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(block.NodeId, "Model Summary", ApwnResources.BrowserModelSummary)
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
