/*
 * Registers two metadata entries for the Pure Databanks branch of the browser: a node under
 * RootNode matched by child name, and one input form attached beneath it through that node's
 * NodeId.
 */
using System.Diagnostics.CodeAnalysis;

using BelneLia.LanroVex.Localization;

namespace LanroVex.Modules.ApwnBrowser
{
    public static class PureDatabankBrowserMetadata
    {
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // This node uses an input-only filter and IgnoreChildPaths, and its single matching
            // rule ties it to the "Pure Databanks" child of RootNode.
            BrowserNodeMetadata pureDatabanksMetadata = new BrowserNodeMetadata("RootNode.Pure Databanks")
            {
                IgnoreChildPaths = true,
                FormFilter = BrowserFormType.Input,
                MatchingRules =
                      {
                          new BrowserChildNodeMatchingRule
                          {
                              ParentNodeId = "RootNode",
                              MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByName,
                              ChildKey = "Pure Databanks"
                          }
                      }
            };
            catalog.RegisterMetadata(pureDatabanksMetadata);

            // The form's key is the literal "Pure Databanks" while its display text is localized;
            // Ordinal 0 gives it the first form number under the node.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(pureDatabanksMetadata.NodeId, "Pure Databanks", ApwnResources.BrowserPureDatabanks)
            {
                DisplayText = ApwnResources.BrowserPureDatabanks,
                FormFilter = BrowserFormType.Input,
                Ordinal = 0,
                DefaultFormProgId = "MMPureDataBank.MMPureDataBank_Input"
            });
        }

    }
}
