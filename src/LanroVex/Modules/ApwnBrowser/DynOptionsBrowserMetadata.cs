
/*
 * Registers a two-node Dynamic Configuration branch: a root node matched under "RootNode" by name,
 * and one Dynamic Options form beneath it that opens the same ProgId.
 */
using BelneLia.LanroVex.Localization;

namespace LanroVex.Modules.ApwnBrowser
{
    public static class DynOptionsBrowserMetadata
    {
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // "RootNode." + "Dynamic Configuration" gives "RootNode.Dynamic Configuration",
            // keeping the space, and the ChildKey below is the same text. DefaultFormRelativePath
            // is the same string as the child's segment and RelativeDataPath.
            var dynOptionsNode = new BrowserNodeMetadata("RootNode." + "Dynamic Configuration")
            {
                Ordinal = 17,
                MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = "RootNode",
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByName,
                        ChildKey = "Dynamic Configuration"
                    }
                },
                FormFilter = BrowserFormType.Input,
                DefaultFormProgId = "MMDynOption.MMDynOption_Dyopti",
                DisplayText = ApwnResources.BrowserDynamicConfiguration,
                DefaultFormRelativePath = "Dynamic Options",
                IgnoreChildPaths = true
            };

            // Registered before the child, which reads dynOptionsNode.NodeId.
            catalog.RegisterMetadata(dynOptionsNode);

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(dynOptionsNode.NodeId, "Dynamic Options",
                ApwnResources.BrowserDynamicOptions)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMDynOption.MMDynOption_Dyopti",
                FormFilter = BrowserFormType.Input,
                RelativeDataPath = "Dynamic Options"
            });
        }
    }
}
