/*
 * Registers browser metadata for SEP2 as a stream node. It adds input, block-options and results
 * forms, an EO Modeling subtree with three forms, a Ports node and a per-child port node, then
 * stream-results and model-summary forms. Child ids are built by appending .EO Modeling, .Ports
 * and .Child to the parent's NodeId, and each child's matching rule names that same parent id. No
 * node here sets PlotwizardRules.
 */
using System.Collections.Generic;
using BelneLia.LanroVex.Localization;

namespace LanroVex.Modules.ApwnBrowser
{
    public static class Sep2BrowserMetadata
    {
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // Neither StatusPanes nor ExtraResultFormParameters is set here. The EO Modeling node
            // and the Results form read whatever those properties hold after construction.
            var sep2StreamNode = new BrowserStreamNodeMetadata("SEP2")
            {
                DefaultFormProgId = @"MMSep2.MMSep2_Input",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                    {
                        "MAINS",
                        "FLMAIN",
                        "UTLRED",
                    },
                DefaultResultsFormProgId = @"MMSep2.MMSep2_Result"
            };
            catalog.RegisterMetadata(sep2StreamNode);

            // Reuses the stream node's default ProgId and its three CC paths.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(sep2StreamNode.NodeId, "Input", BelneLia.LanroVex.Localization.ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = sep2StreamNode.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = sep2StreamNode.CCPaths,
            });

            // Passes the stream node's ExtraResultFormParameters through unchanged as this form's
            // extra parameters. Its ordinal 34 is the highest among the forms and nodes before the
            // stream-results and summary forms.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(sep2StreamNode.NodeId, "Results", BelneLia.LanroVex.Localization.ApwnResources.BrowserResults)
            {
                Ordinal = 34,
                DefaultFormProgId = sep2StreamNode.DefaultResultsFormProgId,
                ExtraFormParameters = sep2StreamNode.ExtraResultFormParameters,
                FormFilter = BrowserFormType.Results
            });
            // Ordinal 2 follows Input's 0. It uses an MMSEP ProgId instead of an MMSep2 one and
            // lists its own four CC paths rather than the stream node's.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(sep2StreamNode.NodeId, "Block Options", BelneLia.LanroVex.Localization.ApwnResources.BrowserBlockOptions)
            {
                Ordinal = 2,
                DefaultFormProgId = @"MMSEP.MMSEP_BLOCKO",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "BKOP",
                    "SMSPEC",
                    "EODEF",
                    "LC2P2",
                }
            });

            // The id is the stream id plus ".EO Modeling". Ordinal 32 places it between Block
            // Options at 2 and Results at 34. Its CCPaths are exactly EO Input's paths plus Spec
            // Groups' paths.
            var childNodeMetadata = new BrowserNodeMetadata(sep2StreamNode.NodeId + ".EO Modeling")
            {
                DisplayText = BelneLia.LanroVex.Localization.ApwnResources.BrowserEOModeling,
                Ordinal = 32,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // Must equal the id used to build this node's NodeId, or the rule and the
                        // id no longer agree.
                        ParentNodeId = sep2StreamNode.NodeId,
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
                StatusPanes = sep2StreamNode.StatusPanes,
            };
            // childNodeMetadata.NodeId parents the three EO forms and the Ports node below.
            catalog.RegisterMetadata(childNodeMetadata);
            // Shares its ProgId with the EO Modeling node's default. It is the only form here with
            // IsEOForm set, and it has no CCPaths.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(childNodeMetadata.NodeId, "EO Variables", BelneLia.LanroVex.Localization.ApwnResources.BrowserEOVariables)
            {
                Ordinal = 1,
                DefaultFormProgId = @"MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                IsEOForm = true,
            });
            // Ordinals 1, 3, 5 for the EO forms and 7 for the Ports node set their relative
            // positions under EO Modeling.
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
            // These three paths plus EO Input's IVSPEC make up the EO Modeling node's list, so
            // keep the lists aligned when editing.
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

            // Stream Results and Model Summary reuse the ProgIds and ordinals, 61 and 63, seen in
            // the other block registrations.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(sep2StreamNode.NodeId, "Stream Results", BelneLia.LanroVex.Localization.ApwnResources.BrowserStreamResults)
            {
                Ordinal = 61,
                DefaultFormProgId = @"MMBlkStrSum.MMBlkStrSum_SummMH",
                FormFilter = BrowserFormType.Results
            });

            // The dictionary initializer calls Add for each pair, so a repeated key throws when
            // Register runs.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(sep2StreamNode.NodeId, "Model Summary", BelneLia.LanroVex.Localization.ApwnResources.BrowserModelSummary)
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
