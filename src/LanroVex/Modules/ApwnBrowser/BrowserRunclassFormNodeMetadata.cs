/*
 * Browser form node metadata that reports ApwnBrowserRunclassNode as its NodeType and adds a
 * Runclasses array.
 */
namespace LanroVex.Modules.ApwnBrowser
{
    public class BrowserRunclassFormNodeMetadata : BrowserFormNodeMetadata
    {
        public BrowserRunclassFormNodeMetadata(string parentNodeId, string formLocalId, string displayName = null) :
            base(parentNodeId, formLocalId, displayName)
        {
        }

        public override System.Type NodeType
        {
            get { return typeof(ApwnBrowserRunclassNode); }
        }

        /// <summary>
        /// The constructor leaves this unset, so it stays null until a caller assigns it.
        /// </summary>
        public string[] Runclasses { get; set; } 
    }
}
