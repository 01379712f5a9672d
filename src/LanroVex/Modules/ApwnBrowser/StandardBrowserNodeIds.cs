/*
 * Holds dotted node-id path strings: each child id is its parent's id, a period and a segment
 * name, e.g. BlocksNodeId is "RootNode.Blocks".
 */
namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// Canonical tree node path keys.
    /// </summary>
    public static class StandardBrowserNodeIds
    {
        public const string RootNodeId = "RootNode";
        public const string PropertiesRootNodeId = "PropertiesRootNode";
        public const string BlocksNodeId = RootNodeId + ".Blocks";
        public const string StreamsNodeId = RootNodeId + ".Streams";
        public const string ControllerNodeId = RootNodeId + ".Controllers";
        public const string SensorsNodeId = RootNodeId + ".Sensors";
        /// <summary>
        /// The segment keeps its space, giving "RootNode.Unit Procedures".
        /// </summary>
        public const string OperatingStepsNodeId = RootNodeId + ".Unit Procedures";
        /// <summary>
        /// These three ids hang under PropertiesRootNodeId, a root separate from RootNodeId.
        /// </summary>
        public const string PropertiesNodeId = PropertiesRootNodeId + ".Properties";
        public const string ComponentsNodeId = PropertiesRootNodeId + ".Components";
        public const string PropertiesCustomizeNodeId = PropertiesRootNodeId + ".Customize";
    }
}
