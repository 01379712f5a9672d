/*
 * Registers browser metadata for SEP using the same node layout as the SEP2 registration: a stream
 * node, input and block-options forms, and an EO Modeling subtree with three forms, a Ports node
 * and a per-child port node. Results, stream-results and model-summary forms follow. Child ids
 * append .EO Modeling, .Ports and .Child to the parent's NodeId, and each matching rule repeats
 * that parent id. It differs from SEP2 in ProgIds and ordinals, and its Block Options form reuses
 * the stream node's CCPaths and StatusPanes instead of its own list.
 */
using System.Collections.Generic;
using BelneLia.LanroVex.Localization;

namespace LanroVex.Modules.ApwnBrowser
{
    public static class SepBrowserMetadata
    {
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // The Input and Block Options forms both read this node's CCPaths, and the Results
            // form reads its DefaultResultsFormProgId and ExtraResultFormParameters.
            var sepStreamNode = new BrowserStreamNodeMetadata("SEP")
            {
                DefaultFormProgId = @"MMSEP.MMSEP_INPUT",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                    {
                        "MAINS",
                        "FLMAIN",
                        "UTLRED",
                    },
                DefaultResultsFormProgId = @"MMSEP.MMSEP_RESULT"
            };
            catalog.RegisterMetadata(sepStreamNode);

            // Ordinal 0 puts Input first. It takes the stream node's default ProgId and its three
            // CC paths.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(sepStreamNode.NodeId, "Input", BelneLia.LanroVex.Localization.ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = sepStreamNode.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = sepStreamNode.CCPaths,
            });

            // Ordinal 1 follows Input. It uses the same three CC paths as the stream node, and its
            // StatusPanes carry whatever the stream node holds, since none are set in this method.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(sepStreamNode.NodeId, "Block Options", BelneLia.LanroVex.Localization.ApwnResources.BrowserBlockOptions)
            {
                Ordinal = 1,
                DefaultFormProgId = @"MMSEP.MMSEP_BLOCKO",
                FormFilter = BrowserFormType.Input,
                CCPaths = sepStreamNode.CCPaths,
                StatusPanes = sepStreamNode.StatusPanes,
            });

            // The id is the stream id plus ".EO Modeling". Ordinal 10 places it between Block
            // Options at 1 and Results at 20. Its four CC paths are exactly EO Input's path plus
            // Spec Groups' three.
            var childNodeMetadata = new BrowserNodeMetadata(sepStreamNode.NodeId + ".EO Modeling")
            {
                DisplayText = BelneLia.LanroVex.Localization.ApwnResources.BrowserEOModeling,
                Ordinal = 10,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // Must match the id that NodeId was built from, or the rule and the id
                        // disagree.
                        ParentNodeId = sepStreamNode.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always,
                    }
                },
                IgnoreChildPaths = true,
                DefaultFormProgId = @"MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "IVSPEC",
                    "SGSPEC",
                    "SGVAR1",
                    "SGVAR2",
                },
                StatusPanes = sepStreamNode.StatusPanes,
            };
            // childNodeMetadata.NodeId parents the EO forms and the Ports node that follow.
            catalog.RegisterMetadata(childNodeMetadata);
            // Shares the EO Modeling node's default ProgId, sets no CCPaths, and is the only form
            // here with IsEOForm set.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(childNodeMetadata.NodeId, "EO Variables", BelneLia.LanroVex.Localization.ApwnResources.BrowserEOVariables)
            {
                Ordinal = 1,
                DefaultFormProgId = @"MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                IsEOForm = true,
            });
            // Ordinals 1, 3 and 5 for the EO forms and 7 for Ports set their relative positions
            // under EO Modeling.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(childNodeMetadata.NodeId, "EO Input", BelneLia.LanroVex.Localization.ApwnResources.BrowserEOInput)
            {
                Ordinal = 3,
                DefaultFormProgId = @"MMEOINPUT.MMEOINPUT_CONFIG",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "IVSPEC"
                },
            });
            // Together with EO Input's IVSPEC, these paths make up the EO Modeling list, so edit
            // both lists together.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(childNodeMetadata.NodeId, "Spec Groups", BelneLia.LanroVex.Localization.ApwnResources.BrowserSpecGroups)
            {
                Ordinal = 5,
                DefaultFormProgId = @"MMEOSPEC.MMEOSPEC_SPECGR",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "SGSPEC",
                    "SGVAR1",
                    "SGVAR2",
                },
            });

            // Built from the EO Modeling id plus ".Ports". It is a node rather than a form and
            // reads its data from Subobjects.Ports.
            var childPortsMetadata = new BrowserNodeMetadata(childNodeMetadata.NodeId + ".Ports")
            {
                DisplayText = BelneLia.LanroVex.Localization.ApwnResources.BrowserPorts,
                Ordinal = 7,
                DefaultFormProgId = @"MMMixer.MMMixer_EOPort_ObjMan",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = childNodeMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always,
                    }
                },
                RelativeDataPath = @"Subobjects.Ports",
            };
            catalog.RegisterMetadata(childPortsMetadata);

            // Matched with PerCxsChild under the Ports node. It sets IgnoreChildPaths but no
            // DisplayText or Ordinal.
            var childServicePortMetadata = new BrowserNodeMetadata(childPortsMetadata.NodeId + ".Child")
            {
                IgnoreChildPaths = true,
                DefaultFormProgId = @"MMMixer.MMMixer_EOPort",
                FormFilter = BrowserFormType.Input,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = childPortsMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild,
                    }
                }
            };
            catalog.RegisterMetadata(childServicePortMetadata);

            // Ordinal 20 here, against 34 for the SEP2 Results form. It forwards the stream node's
            // ExtraResultFormParameters unchanged.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(sepStreamNode.NodeId, "Results", BelneLia.LanroVex.Localization.ApwnResources.BrowserResults)
            {
                Ordinal = 20,
                DefaultFormProgId = sepStreamNode.DefaultResultsFormProgId,
                ExtraFormParameters = sepStreamNode.ExtraResultFormParameters,
                FormFilter = BrowserFormType.Results
            });
            // Uses the same stream-results ProgId and ordinal 61 as the other block registrations.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(sepStreamNode.NodeId, "Stream Results", BelneLia.LanroVex.Localization.ApwnResources.BrowserStreamResults)
            {
                Ordinal = 61,
                DefaultFormProgId = @"MMBlkStrSum.MMBlkStrSum_SummMH",
                FormFilter = BrowserFormType.Results
            });

            // The dictionary initializer calls Add for each pair, so a duplicated key throws when
            // Register runs.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(sepStreamNode.NodeId, "Model Summary", BelneLia.LanroVex.Localization.ApwnResources.BrowserModelSummary)
            {
                Ordinal = 63,
                DefaultFormProgId = @"MMSummaryGrid.MMSummaryGrid_Main",
                FormFilter = BrowserFormType.Mixed,
                ExtraFormParameters = new Dictionary<string, object>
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
