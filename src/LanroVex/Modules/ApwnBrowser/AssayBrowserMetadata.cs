using System.Collections.ObjectModel;
using BelneLia.LanroVex.Localization;

namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// Sets up the metadata for all of the file browser nodes that make
    /// up the folder that appears beneath the root node of the file browser
    /// for an Assay folder.
    /// </summary>
    public static class AssayBrowserMetadata
    {
        /// <summary>
        /// Registers the Assay file browser node metadata.
        /// </summary>
        /// <param name="catalog">
        /// The file browser metadata catalog that should be updated with the
        /// Assay file browser node metadata.
        /// </param>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // The ASSAY folder has no parent rule. PerCxsChildByType with ChildKey "ASSAY" adds
            // one data object node for each child of that type, and IgnoreChildPaths stops deeper
            // children from showing.
            BrowserNodeMetadata assayFolderMetadata = new BrowserNodeMetadata("ASSAY")
            {
                DefaultFormProgId = "MMASSAY.MMASSAY_BASICD",
                DefaultResultsFormProgId = "MMASSAY.MMASSAY_RESULT",
                FormFilter = BrowserFormType.Mixed,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
                {
                    new BrowserChildNodeMatchingRule()
                    {                            
                        // ASSAY > ASSAY-n Data objects
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "ASSAY",
                    },
                },                
                IgnoreChildPaths = true,
            };

            // The tabs below parent on "ASSAY", so this registration comes first.
            catalog.RegisterMetadata(assayFolderMetadata);

            // Basic Data repeats the folder's default input form ID as its own. Changing one
            // without the other makes the folder and its tab open different forms.
            catalog.RegisterMetadata(
                new BrowserFormNodeMetadata(
                    assayFolderMetadata.NodeId,
                    "Basic Data",
                    ApwnResources.BrowserBasicData)
                {
                    Ordinal = 0,                    
                    DisplayText = ApwnResources.BrowserBasicData,
                    FormFilter = BrowserFormType.Input,
                    CCPaths = new Collection<string>() { "MAIN", "FRAC1", "GRAV_UOPK", "MW" },
                    DefaultFormProgId = "MMASSAY.MMASSAY_BASICD"
                });

            // This tab sets the display text twice: once through the constructor argument and
            // again through DisplayText. The property initializer runs after the constructor, so
            // the DisplayText value is the one that stays.
            catalog.RegisterMetadata(
                new BrowserFormNodeMetadata(
                    assayFolderMetadata.NodeId,
                    "Property Curves",
                    ApwnResources.BrowserPropertyCurves)
                {
                    Ordinal = 1,                    
                    DisplayText = ApwnResources.BrowserPropertyCurves,
                    FormFilter = BrowserFormType.Input,
                    CCPaths = new Collection<string>() { "VISC", "PRCV" },
                    DefaultFormProgId = "MMASSAY.MMASSAY_PROPER",
                });

            // The results tab uses the same form ID as the folder's DefaultResultsFormProgId.
            catalog.RegisterMetadata(
                new BrowserFormNodeMetadata(
                    assayFolderMetadata.NodeId,
                    "Results",
                    ApwnResources.BrowserResults)
                {
                    Ordinal = 2,
                    DisplayText = ApwnResources.BrowserResults,
                    DefaultFormProgId = "MMASSAY.MMASSAY_RESULT",
                    FormFilter = BrowserFormType.Results,
                });
        }
    }
}
