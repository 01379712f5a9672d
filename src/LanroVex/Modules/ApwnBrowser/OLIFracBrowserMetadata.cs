using System.Diagnostics.CodeAnalysis;

namespace LanroVex.Modules.ApwnBrowser
{
   /// <summary>
    ///     Provides browser metadata for Frachem modules
    ///     (e.g. FRACHEM) and registers them into the provided catalog instance.
    /// </summary>
    public static class OLIFracBrowserMetadata
    {
#pragma warning disable CA1501      // Suppress warning for too many levels of inheritance
        /// <summary>
        ///     Registers the browser metadata into the provided catalog instance.
        /// </summary>
        /// <param name="catalog">
        ///     (Required) Registration target for the browser metadata.
        /// </param>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // Root
            var oLIFracRoot = new BrowserBlockNodeMetadata("FRACHEM")
            {
                DefaultFormProgId = "FraChem.TabFraChem"
            };
            // The root's form ProgId is assigned here so the Input child can reuse it and the two
            // stay in step.
            catalog.RegisterMetadata(oLIFracRoot);

            // Primary
            var oLIFracEFLASHNode = new BrowserFormNodeMetadata(oLIFracRoot.NodeId, "Input", BelneLia.LanroVex.Localization.ApwnResources.BrowserInput)
            {
                Ordinal = 0,                
                DefaultFormProgId = oLIFracRoot.DefaultFormProgId
            };

            // Input is the only child and sits at ordinal 0. It opens the same FraChem form as the
            // root.
            catalog.RegisterMetadata(oLIFracEFLASHNode);
        }
    }
}
