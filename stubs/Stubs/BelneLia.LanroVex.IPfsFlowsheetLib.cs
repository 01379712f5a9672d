// Stand-in for the interop of the flowsheet drawing library's interfaces
// (BelneLia.LanroVex.IPfsFlowsheetLib): the enumerations the program uses.
namespace BelneLia.LanroVex.IPfsFlowsheetLib
{
    /// <summary>The kinds of form a flowsheet embeds.</summary>
    public enum EmbeddedActiveObjectType
    {
        TYPE_FORM,
        TYPE_STREAM_SUMMARY_FORM,
        TYPE_TOP_LEVEL_STREAM_SUMMARY_FORM
    }
}
