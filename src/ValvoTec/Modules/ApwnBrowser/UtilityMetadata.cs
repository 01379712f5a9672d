/*
 * Registers browser metadata for utilities: a Utilities folder under the root, a child node for
 * each utility under that folder, and five form nodes under each child. Nodes link to their
 * parents only through matching rules that name the parent's node id. The child and form
 * registrations therefore build on the ids derived from utilitiesRoot.NodeId.
 */
using System.Collections.Generic;
using LanroVex.Modules.ApwnBrowser;
using BelneLia.LanroVex.Localization;

namespace ValvoTec.Modules.ApwnBrowser
{
    public static class UtilityMetadata
    {
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // Ordinal 9 sets where this folder sits among the root's children, and the Mixed
            // filter shows it in every form-type mode.
            var utilitiesRoot = new BrowserNodeMetadata("RootNode.Utilities")
            {
                Ordinal = 9,
                DefaultFormProgId = "MMGENUTL.MMGENUTL_OBJMAN",
                DisplayText = ApwnResources.BrowserUtilities,
                FormFilter = BrowserFormType.Mixed,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // PerCxsChildByName matches the child key segment "Utilities" against the
                        // CxsId strings looped under the root node.
                        ParentNodeId = "RootNode",
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByName,
                        ChildKey = "Utilities"
                    }
                }
            };
            catalog.RegisterMetadata(utilitiesRoot);

            // The id becomes "RootNode.Utilities.Child". PerCxsChild registers this node under
            // every CxsId of the Utilities folder, one per utility.
            var utilityChild = new BrowserNodeMetadata(utilitiesRoot.NodeId + ".Child")
            {
                DefaultFormProgId = "MMGENUTL.MMGENUTL_INPUT",
                DisplayText = "{id}",
                FormFilter = BrowserFormType.Mixed,
                IgnoreChildPaths = true,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        ParentNodeId = utilitiesRoot.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                }
            };
            catalog.RegisterMetadata(utilityChild);

            // Each form node takes its parent id, a key and display text. Ordinals 1 to 5 set the
            // order of the five forms under a utility.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(utilityChild.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 1,
                DisplayText = ApwnResources.BrowserInput,
                DefaultFormProgId = "MMGENUTL.MMGENUTL_INPUT",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string> { "MAIN2" }
            });
            // The Results filter limits this form to results-type presentation.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(utilityChild.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 2,
                DisplayText = ApwnResources.BrowserResults,
                DefaultFormProgId = "MMGenUtl.MMGenUtl_Result",
                FormFilter = BrowserFormType.Results
            });
            // IsEOForm marks this form as an EO form, and the Mixed filter shows it in every mode.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(utilityChild.NodeId, "EO Variables", ApwnResources.BrowserEOVariables)
            {
                Ordinal = 3,
                DefaultFormProgId = "MMFORMSVCLib.EOTab",
                FormFilter = BrowserFormType.Mixed,
                IsEOForm = true
            });
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(utilityChild.NodeId, "EO Input", ApwnResources.BrowserEOInput)
            {
                Ordinal = 4,
                DefaultFormProgId = "MMEOINPUT.MMEOINPUT_CONFIG",
                FormFilter = BrowserFormType.Results,
                CCPaths = new System.Collections.ObjectModel.Collection<string> { "IVSPEC" }
            });
            // ExtraFormParameters adds four named values for the summary grid form, two of them
            // help settings.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(utilityChild.NodeId, "Model Summary", ApwnResources.BrowserModelSummary)
            {
                Ordinal = 5,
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
