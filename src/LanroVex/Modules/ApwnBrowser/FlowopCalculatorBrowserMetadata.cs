/*
 * Registers the CALCULATOR entry under Flowsheeting Options along with four form nodes keyed off
 * its NodeId. The parent node is built first because the Input and Results forms read its ProgIds
 * and CCPaths back. Unlike the block files, there is no EO Modeling branch: EO Variables and EO
 * Input hang directly under the calculator node.
 */
namespace LanroVex.Modules.ApwnBrowser
{
    using System.Collections.ObjectModel;
    using BelneLia.LanroVex.Localization;

    /// <summary>
    /// Implements metadata for CALCULATOR nodes and its associated sub-nodes.
    /// </summary>
    public static class FlowopCalculatorBrowserMetadata
    {
        /// <summary>
        /// Register the FLOWOP-TYPE='CALCULATOR' metadata.
        /// </summary>
        /// <param name="catalog">Browser Metadata Catalog object.</param>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // The constructor takes a type name and a dotted path beginning at RootNode, rather
            // than the single name used for block nodes. The CCPaths listed here are passed on
            // unchanged to the Input form.
            BrowserFLowsheetingOptionsNodeMetadata calculatorMetadata = new BrowserFLowsheetingOptionsNodeMetadata(
                "CALCULATOR",
                "RootNode.Flowsheeting Options.calculator")
            {
                DefaultFormProgId = "MMCalcul.MMCalcul_Input",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string> { "DECL", "DEF1", "DEF2", "FORT", "SEQ1", "SEQ2", "SEQ3", "SEQ4", "TVAR", "FLSP" },
                DefaultResultsFormProgId = "MMCalcul.MMCalcul_Result"
            };
            catalog.RegisterMetadata(calculatorMetadata);

            // Input has Ordinal 0 and reuses the parent's ProgId and ten CCPaths.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(calculatorMetadata.NodeId, "Input", ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = calculatorMetadata.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = calculatorMetadata.CCPaths
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(calculatorMetadata.NodeId, "Results", ApwnResources.BrowserResults)
            {
                Ordinal = 41,
                DefaultFormProgId = calculatorMetadata.DefaultResultsFormProgId,
                FormFilter = BrowserFormType.Results
            });

            // EO Variables (Ordinal 5) and EO Input (Ordinal 52) sit directly under the calculator
            // node, because no EO Modeling node is built here.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(calculatorMetadata.NodeId, "EO Variables", ApwnResources.BrowserEOVariables)
            {
                Ordinal = 5,
                DefaultFormProgId = "MMFORMSVCLib.EOTab",
                FormFilter = BrowserFormType.Mixed,
                IsEOForm = true
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(calculatorMetadata.NodeId, "EO Input", ApwnResources.BrowserEOInput)
            {
                Ordinal = 52,
                DefaultFormProgId = "MMEOINPUT.MMEOINPUT_CONFIG",
                FormFilter = BrowserFormType.Results,
                CCPaths = new Collection<string> { "IVSPEC" }
            });
        }
    }
}
