/*
 * Builds the browser tree for CAPE-OPEN blocks by registering one block root and four form nodes
 * into the given catalog. Each form node gets its parent from capeOpenRoot.NodeId. The Parameters
 * and Ports nodes share a form ProgId and a Mixed filter; their extra form parameters differ only
 * in the EOType and MMHelpCode entries. Block Options lists CC paths instead of extra parameters,
 * and Stream Results uses the Results filter.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// Provides browser metadata for CAPE-OPEN modules (e.g. CapeOpenModule) and
    /// registers them into the provided catalog instance.
    /// </summary>
    public static class CapeOpenBrowserMetadata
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
            var capeOpenRoot = new BrowserBlockNodeMetadata("CAPE-OPEN");
            // The root object has to exist before any child is built, since every child below
            // reads capeOpenRoot.NodeId as its parent id.
            catalog.RegisterMetadata(capeOpenRoot);

            // Primary
            var capeOpenParametersNode = new BrowserFormNodeMetadata(capeOpenRoot.NodeId, "Parameters", BelneLia.LanroVex.Localization.ApwnResources.BrowserParameters)
            {
                Ordinal = 2,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                ExtraFormParameters = new Dictionary<string, object> { { "EOType", 5 }, { "BrowseType", 0 }, { "MMHelpCode", 170 }, { "MMHelpFile", "EOConf.hlp" } }
            };
            // Ordinal 2 here and 3 on Ports keep the two EOTAB nodes next to each other in Ordinal
            // order.
            catalog.RegisterMetadata(capeOpenParametersNode);

            // The extra form parameters repeat the Parameters entries except EOType, 4 instead of
            // 5, and MMHelpCode, 171 instead of 170. When adding another EOTAB node, copy the
            // whole dictionary, because each node builds its own.
            var capeOpenPortsNode = new BrowserFormNodeMetadata(capeOpenRoot.NodeId, "Ports", BelneLia.LanroVex.Localization.ApwnResources.BrowserPorts)
            {
                Ordinal = 3,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                ExtraFormParameters = new Dictionary<string, object> { { "EOType", 4 }, { "BrowseType", 0 }, { "MMHelpCode", 171 }, { "MMHelpFile", "EOConf.hlp" } }
            };
            catalog.RegisterMetadata(capeOpenPortsNode);

            // Block Options sets no FormFilter, so it keeps whatever default the type provides. It
            // names four CC paths rather than extra form parameters.
            var capeOpenOptionsNode = new BrowserFormNodeMetadata(capeOpenRoot.NodeId, "Block Options", BelneLia.LanroVex.Localization.ApwnResources.BrowserBlockOptions)
            {
                Ordinal = 4,                
                DefaultFormProgId = "MMUser3.MMUser3_BlockoCo",
                CCPaths = new Collection<string> { "BKOP", "PROP", "SMSPEC", "EODEF" }
            };
            catalog.RegisterMetadata(capeOpenOptionsNode);

            // Results nodes
            var capeOpenResultsNode = new BrowserFormNodeMetadata(capeOpenRoot.NodeId, "Stream Results", BelneLia.LanroVex.Localization.ApwnResources.BrowserStreamResults)
            {
                Ordinal = 61,
                DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummMH",
                FormFilter = BrowserFormType.Results                
            };
            // Stream Results sits at Ordinal 61, well after the 2 to 4 of the other children. It
            // uses the MMBlkStrSum_SummMH form, not the SummMHW form that the USER, USER2 and
            // USER3 trees use.
            catalog.RegisterMetadata(capeOpenResultsNode);
        }
    }
}
