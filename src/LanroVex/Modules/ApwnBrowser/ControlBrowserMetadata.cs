/*
 * Registers a CONTROL node as stream-node metadata with a single Input form child, so no results
 * form is registered for it.
 */
using System.Collections.ObjectModel;
using BelneLia.LanroVex.Localization;

namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// Static class to register metadata for controller nodes.
    /// </summary>
    public static class ControlBrowserMetadata
    {
        /// <summary>
        /// Registers the specified catalog.
        /// </summary>
        /// <param name="catalog">The catalog.</param>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // The node's filter is Input, matching its only child, and that child reuses the
            // node's DefaultFormProgId.
            var controlNodeMetadata = new BrowserStreamNodeMetadata("CONTROL")
            {
                DefaultFormProgId = "MMCONTROL.MMCONTROL_INPUT",
                FormFilter = BrowserFormType.Input
            };
            catalog.RegisterMetadata(controlNodeMetadata);

            // UseStatusForCompletion is set to true on this form, the only form in these
            // registrations that sets it. Its single CCPath is "SPEC".
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(controlNodeMetadata.NodeId, "Input", ApwnResources.BrowserInput)
                                        {
                                            Ordinal = 0,
                                            DefaultFormProgId = controlNodeMetadata.DefaultFormProgId,
                                            FormFilter = BrowserFormType.Input,
                                            CCPaths = new Collection<string> { "SPEC" },
                                            UseStatusForCompletion = true,
                                        });
        }
    }
}
