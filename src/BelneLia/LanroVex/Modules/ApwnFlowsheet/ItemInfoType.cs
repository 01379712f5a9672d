namespace BelneLia.LanroVex.Modules.ApwnFlowsheet
{
    /// <summary>
    /// Kinds of flowsheet item, numbered implicitly 0 to 3 in order.
    /// </summary>
    public enum ItemInfoType
    {
        Flowsheet, Block, Stream, Connection
    }
}
