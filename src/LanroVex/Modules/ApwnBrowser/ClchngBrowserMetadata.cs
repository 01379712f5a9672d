/*
 * Registers the CLCHNG block's browser tree entries with the catalog: the block node, then Input,
 * EO Variables, Results and Stream Results form nodes, all linked to it by the block's NodeId. The
 * Input form reuses the block's default form id, so the block and its Input entry name the same
 * form. EO Variables is the only form here flagged IsEOForm, and it uses the mixed filter like the
 * block. Ordinals run 0, 1, 3 and 61, leaving 2 unused.
 */
using BelneLia.LanroVex.Localization;

namespace LanroVex.Modules.ApwnBrowser
{
    public static class ClchngBrowserMetadata
    {
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // Register Clchng block node
            var ClchngBlockNode = new BrowserBlockNodeMetadata("CLCHNG")
            {
                DefaultFormProgId = "MMClchng.MMClchng_Input",
                FormFilter = BrowserFormType.Mixed,
            };
            // Registered before its forms, which read NodeId and DefaultFormProgId from this
            // object.
            catalog.RegisterMetadata(ClchngBlockNode);

            // Register input form node info
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(ClchngBlockNode.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = ClchngBlockNode.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
            });

            // Register EO Variables form node info
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(ClchngBlockNode.NodeId, "EO Variables", ApwnResources.BrowserEOVariables)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                IsEOForm = true
            });

            // Register Results form node info
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(ClchngBlockNode.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 3,
                DefaultFormProgId = "MMQTVec.MMQTVec_Result",
                FormFilter = BrowserFormType.Results,
            });

            // Always put this last into the tree
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(ClchngBlockNode.NodeId, "Stream Results", ApwnResources.BrowserStreamResults)
            {
                Ordinal = 61,
                DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummM",
                FormFilter = BrowserFormType.Results,
            });
        }
    }
}
