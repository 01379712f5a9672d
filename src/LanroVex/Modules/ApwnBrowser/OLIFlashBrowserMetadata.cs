using System.Diagnostics.CodeAnalysis;

namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    ///     Provides browser metadata for eFlash modules
    ///     (e.g. EFLASH4) and registers them into the provided catalog instance.
    /// </summary>
    public static class OLIFlashBrowserMetadata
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
            var oLIFlashRoot = new BrowserBlockNodeMetadata("EFLASH4")
            {
                DefaultFormProgId = "Eflash4.EflashTab"
            };
            // The root's form ProgId is assigned here so the child below can reuse it and the two
            // always open the same tab.
            catalog.RegisterMetadata(oLIFlashRoot);

            // Primary
            var oLIFlashEFLASHNode = new BrowserFormNodeMetadata(oLIFlashRoot.NodeId, "Eflash", BelneLia.LanroVex.Localization.ApwnResources.BrowserEflash)
            {
                Ordinal = 0,                
                DefaultFormProgId = oLIFlashRoot.DefaultFormProgId
            };
            // Ordinal 0 places Eflash first. Its form is read from the root, so changing the
            // root's ProgId changes both.
            catalog.RegisterMetadata(oLIFlashEFLASHNode);
        }
    }
}
