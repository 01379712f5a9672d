/*
 * Browser form node metadata whose NodeType is ApwnBrowserEDRNode; the constructor passes its
 * arguments unchanged to the base, with the display name defaulting to null.
 */
namespace LanroVex.Modules.ApwnBrowser
{
    public class BrowserEDRNodeMetadata : BrowserFormNodeMetadata
    {
        public BrowserEDRNodeMetadata(string parentNodeId, string formLocalId, string displayName = null) :
            base(parentNodeId, formLocalId, displayName)
        {
        }

        public override System.Type NodeType
        {
            get { return typeof(ApwnBrowserEDRNode); }
        }
    }
}
