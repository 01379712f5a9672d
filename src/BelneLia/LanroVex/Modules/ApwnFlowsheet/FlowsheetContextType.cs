namespace BelneLia.LanroVex.Modules.ApwnFlowsheet
{
    /// <summary>
    /// What a stream summary report is opened for: nothing, the selected block or blocks, the
    /// selected streams, the flowsheet shown, a hierarchy block, a single block or stream.
    /// </summary>
    public enum FlowsheetContextType
    {
        None,
        SingleBlock,
        Blocks,
        Streams,
        Flowsheet,
        Hierarchy,
        Block,
        Stream
    }
}
