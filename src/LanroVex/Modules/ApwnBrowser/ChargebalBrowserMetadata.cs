/*
 * Registers the browser tree entries for the CHARGEBAL block with the given catalog. It creates
 * one block node with a mixed form filter, then three form nodes (Input, Results, Stream Results).
 * Each form node points back to the block through its NodeId and carries its own ordinal, default
 * form id and filter. Every call to Register builds new metadata objects, so a second call hands
 * the catalog a second full set.
 */
using BelneLia.LanroVex.Localization;

namespace LanroVex.Modules.ApwnBrowser
{
    public static class ChargebalBrowserMetadata
    {
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // Register Chargebal block node
            var ChargebalBlockNode = new BrowserBlockNodeMetadata("CHARGEBAL")
            {
                DefaultFormProgId = "MMChgbal.MMChgbal_Input",
                FormFilter = BrowserFormType.Mixed,
            };
            // The form nodes below take their parent id from this object's NodeId, and Input also
            // takes its DefaultFormProgId from here.
            catalog.RegisterMetadata(ChargebalBlockNode);

            // Register input form node info
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(ChargebalBlockNode.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = ChargebalBlockNode.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
            });

            // Register Results form node info
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(ChargebalBlockNode.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMChgbal.MMChgbal_Result",
                FormFilter = BrowserFormType.Results,
            });

            // Always put this last into the tree
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(ChargebalBlockNode.NodeId, "Stream Results", ApwnResources.BrowserStreamResults)
            {
                Ordinal = 61,
                DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummMHW",
                FormFilter = BrowserFormType.Results,
            });
        }
    }
}
