// Stand-in for the maker's stream report forms (BelneLia.LanroVex.MMForms.GridForms.StreamReport).
namespace BelneLia.LanroVex.MMForms.GridForms.StreamReport
{
    /// <summary>Turns a stream report's metadata path into a case path; without the forms it declines.</summary>
    public partial class StreamReportCxsPathPreprocessor
    {
        public bool Preprocess(string cxsPath, out string result)
        {
            result = null;
            return false;
        }
    }
}

namespace BelneLia.LanroVex.MMForms.GridForms.StreamReport
{

    public partial class StreamReportForm { }
}
