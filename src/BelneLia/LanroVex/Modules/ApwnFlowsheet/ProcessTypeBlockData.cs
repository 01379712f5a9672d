namespace BelneLia.LanroVex.Modules.ApwnFlowsheet
{
    /// <summary>
    /// A block whose model does not suit the flowsheet's process type (batch or continuous).
    /// </summary>
    public class ProcessTypeBlockData
    {
        public string s_BlockPath { get; set; }
        public string s_BlockName { get; set; }
    }
}
