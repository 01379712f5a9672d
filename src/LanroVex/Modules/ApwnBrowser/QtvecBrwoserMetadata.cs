/*
 * Registers the QTVEC block's browser tree entries: the block node, then Input, Results, Block
 * Options and Stream Results forms, each attached through the block's NodeId. The block node is
 * given CCPaths holding MN1, and the Input form is handed the block's CCPaths. Block Options gets
 * its own list of BKOP and GENBLKOP. Registration order and ordinal order differ here: Results is
 * registered before Block Options but has ordinal 20 against its 10.
 */
using BelneLia.LanroVex.Localization;
using System.Collections.ObjectModel;

namespace LanroVex.Modules.ApwnBrowser
{
    public static class QtvecBrwoserMetadata
    {
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // Register QTVec block node
            var QTVecBlockNode = new  BrowserBlockNodeMetadata("QTVEC")
            {
                DefaultFormProgId = "MMQTVec.MMQTVec_Input",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string> { "MN1" },
            };
            // Input reads DefaultFormProgId and CCPaths from this object, so changing them here
            // also changes what the Input form is given.
            catalog.RegisterMetadata(QTVecBlockNode);

            // Register input form node info
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(QTVecBlockNode.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = QTVecBlockNode.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = QTVecBlockNode.CCPaths,
            });

            // Register Results form node info
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(QTVecBlockNode.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 20,
                DefaultFormProgId = "MMQTVec.MMQTVec_Result",
                FormFilter = BrowserFormType.Results,
            });

            // Register block options form node info
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(QTVecBlockNode.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
            {
                Ordinal = 10,
                DefaultFormProgId = "MMMixer.MMMixer_Blocko",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string> { "BKOP", "GENBLKOP" },
            });

            // Always put this last into the tree
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(QTVecBlockNode.NodeId, "Stream Results", ApwnResources.BrowserStreamResults)
            {
                Ordinal = 61,
                DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummMH",
                FormFilter = BrowserFormType.Results,
            });
        }
    }
}
