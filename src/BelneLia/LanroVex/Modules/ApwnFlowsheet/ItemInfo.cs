namespace BelneLia.LanroVex.Modules.ApwnFlowsheet
{
    // ItemType info.  For BLOCK, Info1 is first input stream id.  Info2 is first output stream id.
    //  For STREAM, Info1 is source node id.  Info2 is sink node id.
    public class ItemInfo
    {
        public ItemInfoType ItemType;    // type of this item (BLOCK, STREAM, etc)
        public string ID;                // id of the block or stream
        public object Info1;           // either the xml for the block or the source of the connection
        public object Info2;           // either the source of the connection or the sink of the connection

        public ItemInfo(ItemInfoType itemtype, string id)
        {
            ItemType = itemtype;
            ID = id;
            Info1 = null;
            Info2 = null;
        }

        public ItemInfo(ItemInfoType itemtype, string id, object info1, object info2)
        {
            ItemType = itemtype;
            ID = id;
            Info1 = info1;
            Info2 = info2;
        }
    }
}
