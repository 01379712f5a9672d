/*
 * Registers the DESIGN-SPEC entry under Flowsheeting Options, followed by five form nodes keyed
 * off its NodeId. The parent is built first because Input and Results read its ProgIds and CCPaths
 * back. The EO forms sit directly under the entry, as in the calculator registration, and a Model
 * Summary form is added with the same extra parameters used by the block files.
 */
namespace LanroVex.Modules.ApwnBrowser
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using BelneLia.LanroVex.Localization;

    /// <summary>
    /// Implements metadata for Design-Spec nodes and its associated sub-nodes.
    /// </summary>
    public static class FlowopDesignSpecBrowserMetadata
    {
        /// <summary>
        /// Register the FLOWOP-TYPE='DESIGN-SPEC' metadata.
        /// </summary>
        /// <param name="catalog">Browser Metadata Catalog object.</param>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // The second constructor argument is a dotted path from RootNode; here its last
            // segment is "Design-Spec", while the calculator's is lowercase "calculator".
            BrowserFLowsheetingOptionsNodeMetadata designSpecMetadata = new BrowserFLowsheetingOptionsNodeMetadata(
                "DESIGN-SPEC",
                "RootNode.Flowsheeting Options.Design-Spec")
            {
                DefaultFormProgId = "MMDesignSpec.MMDesignSpe_Input",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string> { "EXECUTE", "DEF1", "DEF2", "SPEC", "VARY1", "DECL", "LEGAL" },
                DefaultResultsFormProgId = "MMDesignSpec.MMDesignSpe_Result"
            };
            catalog.RegisterMetadata(designSpecMetadata);

            // Input has Ordinal 0 and reuses the parent's ProgId and seven CCPaths, so editing the
            // list above changes this form too.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(designSpecMetadata.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = designSpecMetadata.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = designSpecMetadata.CCPaths            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(designSpecMetadata.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 41,
                DefaultFormProgId = designSpecMetadata.DefaultResultsFormProgId,
                FormFilter = BrowserFormType.Results               
            });
 
            // EO Variables has Ordinal 5 and is the only form here flagged IsEOForm.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(designSpecMetadata.NodeId, "EO Variables", ApwnResources.BrowserEOVariables)
            {
                Ordinal = 5,
                DefaultFormProgId = "MMFORMSVCLib.EOTab",
                FormFilter = BrowserFormType.Mixed,
                IsEOForm = true
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(designSpecMetadata.NodeId, "EO Input", ApwnResources.BrowserEOInput)
            {
                Ordinal = 52,
                DefaultFormProgId = "MMEOINPUT.MMEOINPUT_CONFIG",
                FormFilter = BrowserFormType.Results,
                CCPaths = new Collection<string> { "IVSPEC" }
            });

            // The four extra parameters match those in the block files. Because the dictionary
            // holds object values, MMHelpCode stays an int.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(designSpecMetadata.NodeId, "Model Summary", ApwnResources.BrowserModelSummary)
            {
                Ordinal = 63,
                DefaultFormProgId = "MMSummaryGrid.MMSummaryGrid_Main",
                FormFilter = BrowserFormType.Mixed,
                ExtraFormParameters = new Dictionary<string, object>
                {
                    { "SGType", "Block" },
                    { "XMLObjFilter", "UnitOpt" },
                    { "MMHelpCode", 287 },
                    { "MMHelpFile", "userguide3.chm" }
                }
            });
        }
    }
}
