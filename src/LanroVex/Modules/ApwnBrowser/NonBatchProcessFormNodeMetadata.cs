/*
 * Browser form node metadata that reports NonBatchProcessNode as its NodeType; the constructor
 * forwards its arguments to the base, with the display name defaulting to null.
 */
namespace LanroVex.Modules.ApwnBrowser
{
    public class NonBatchProcessFormNodeMetadata : BrowserFormNodeMetadata
    {
        public NonBatchProcessFormNodeMetadata(string parentNodeId, string formLocalId, string displayName = null) :
            base(parentNodeId, formLocalId, displayName)
        {
        }

        public override System.Type NodeType
        {
            get { return typeof(NonBatchProcessNode); }
        }
    }
}
