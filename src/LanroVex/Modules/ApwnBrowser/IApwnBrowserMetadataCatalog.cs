using System.Collections.Generic;

namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// Unity-registered metadata catalog for data-driven LanroVex browser tree nodes.
    /// </summary>
    public interface IApwnBrowserMetadataCatalog
    {
        /// <summary>
        /// Registers browser node metadata by its unique node id.
        /// </summary>
        void RegisterMetadata(BrowserNodeMetadata metadata);

        /// <summary>
        /// Returns metadata for the specified browser node id, or <c>null</c> if not registered.
        /// </summary>
        BrowserNodeMetadata GetNodeMetadata(string nodeId);

        /// <summary>
        /// Enumerates all registered browser node metadata.
        /// </summary>
        IEnumerable<BrowserNodeMetadata> EnumerateNodeMetadata();

        /// <summary>
        /// Unity container associated with this metadata catalog.
        /// </summary>
        Microsoft.Practices.Unity.IUnityContainer Container { get; }
    }
}
