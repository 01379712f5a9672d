/*
 * Registers the GENERAL reaction node and two forms attached to it by NodeId. An Input form at
 * ordinal 0 reuses the node's default ProgId and CCPaths, and a Results form at ordinal 41 reuses
 * its default results ProgId. Unlike the other registrations, the node is a
 * BrowserReactionNodeMetadata built with a second, dotted path argument.
 */
namespace LanroVex.Modules.ApwnBrowser
{
    public static class RxnGeneralBrowserMetadata
    {
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // These eleven CC paths reach the catalog both on this node and, through the Input
            // form, on that form.
            var groupingNodeMetadata = new BrowserReactionNodeMetadata("GENERAL", "RootNode.Reactions.Reactions")
            {
                DefaultFormProgId = "MMGENERAL.MMGENERAL_Input",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "STOI",
                    "RC",
                    "CUSTM",
                    "ADS",
                    "DF",
                    "ACT",
                    "GADS",
                    "EXP1",
                    "NAME",
                    "REAC",
                    "EQUIL"
                },
                DefaultResultsFormProgId = "MMGENERAL.MMGENERAL_Result"
            };
            catalog.RegisterMetadata(groupingNodeMetadata);

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(groupingNodeMetadata.NodeId, "Input", BelneLia.LanroVex.Localization.ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = groupingNodeMetadata.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = groupingNodeMetadata.CCPaths
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(groupingNodeMetadata.NodeId, "Results", BelneLia.LanroVex.Localization.ApwnResources.BrowserResults)
            {
                Ordinal = 41,
                DefaultFormProgId = groupingNodeMetadata.DefaultResultsFormProgId,
                FormFilter = BrowserFormType.Results
            });
        }
    }
}
