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

    public partial class StreamReportForm { }

    /// <summary>A stream report form; the stand-in shows nothing and keeps what it is given.</summary>
    public partial class StreamReportControl : System.Windows.Controls.UserControl, BelneLia.LanroVex.MMForms.CustomForms.IAXEmbeddedObject
    {
        public bool Loading { get; set; }
        public bool IsPFSObject { get; set; }
        public bool IsEditMode { get; set; }
        public bool NeedSyncTheUserTemplate { get; set; }
        public bool NeedSyncStreamGroup { get; set; }
        public string MainNodePath { get; private set; }

        public void Initialize(Microsoft.Practices.Unity.IUnityContainer container, string mainNodePath)
        {
            MainNodePath = mainNodePath;
        }

        public void GetContentSize(ref int width, ref int height) { }
    }
}
