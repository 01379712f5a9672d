using System.Collections.ObjectModel;
using BelneLia.LanroVex.Localization;

namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// Sets up the metadata for all of the file browser nodes that make
    /// up the folder that appears beneath the root node of the file browser
    /// for a Blend block.
    /// </summary>
    public static class BlendBrowserMetadata
    {
        /// <summary>
        /// Registers the Blend file browser node metadata.
        /// </summary>
        /// <param name="catalog">
        /// The file browser metadata catalog that should be updated with the
        /// Blend block file browser node metadata.
        /// </param>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // The BLEND folder gets one node for each child of type "BLEND". The folder sets no
            // results form, so the results tab below is the only results entry.
            BrowserNodeMetadata blendFolderMetadata = new BrowserNodeMetadata("BLEND")
            {
                DefaultFormProgId = "MMASSAY.MMBLEND_MIXTUR",
                FormFilter = BrowserFormType.Mixed,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // BLEND > BLEND-n Data objects
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "BLEND",
                    },
                },
                IgnoreChildPaths = true,
            };

            // The tabs below parent on "BLEND", so this registration comes first.
            catalog.RegisterMetadata(blendFolderMetadata);

            // Mixture repeats the folder's default input form ID. Keep the two in step.
            catalog.RegisterMetadata(
                new BrowserFormNodeMetadata(
                    blendFolderMetadata.NodeId,
                    "Mixture",
                    ApwnResources.BrowserMixture)
                {
                    Ordinal = 0,                    
                    DisplayText = ApwnResources.BrowserMixture,
                    CCPaths = new Collection<string>() { "BLND" },
                    DefaultFormProgId = "MMASSAY.MMBLEND_MIXTUR",
                    FormFilter = BrowserFormType.Input,
                });

            // The Results tab's form ID is the only place the blend results form is named.
            catalog.RegisterMetadata(
                new BrowserFormNodeMetadata(
                    blendFolderMetadata.NodeId,
                    "Results",
                    ApwnResources.BrowserResults)
                {
                    Ordinal = 1,
                    DisplayText = ApwnResources.BrowserResults,
                    FormFilter = BrowserFormType.Results,
                    DefaultFormProgId = "MMASSAY.MMBLEND_RESULT",
                });
        }
    }
}
