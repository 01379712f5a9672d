using System;

namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// Provides information defining how the browser tree should treat a given stream group node.
    /// </summary>
    public class StreamGroupNodeMetadata : BrowserNodeMetadata
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StreamGroupNodeMetadata"/> class.
        /// </summary>
        /// <param name="nodeId">The node ID of this node via the unique identifier of this node instance.</param>
        public StreamGroupNodeMetadata(string nodeId) : base(nodeId)
        {
        }

        /// <summary>
        /// Gets the type for the corresponding file browser node.
        /// </summary>        
        public override Type NodeType
        {
            // Overriding the node type is the only thing this class adds. The metadata otherwise
            // behaves exactly like BrowserNodeMetadata.
            get { return typeof(SetupStreamGroupNode);  }
        }
    }
}
