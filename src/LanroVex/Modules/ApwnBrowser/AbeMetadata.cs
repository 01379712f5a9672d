/*
 * Browser form node metadata that reports AbeBrowserNode as its NodeType and adds no state of its
 * own.
 */
namespace LanroVex.Modules.ApwnBrowser
{
    public class AbeMetadata : BrowserFormNodeMetadata
    {
        public override System.Type NodeType
        {
            get { return typeof(AbeBrowserNode); }
        }

        public AbeMetadata(string parentNodeId, string formLocalId, string displayName = null) :
            base(parentNodeId, formLocalId, displayName)
        {
        }
    }
}
