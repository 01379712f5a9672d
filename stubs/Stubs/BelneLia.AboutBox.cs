// Stand-in for the maker's about box (BelneLia.AboutBox).

namespace BelneLia.AboutBox
{

    /// <summary>The program's about box.</summary>
    public partial class AspenAboutBox : System.Windows.Window
    {
        public string AppName { get; set; }

        public string AppVersion { get; set; }

        public string BeginCopyDate { get; set; }

        public string EndCopyDate { get; set; }

        public string ExternalVersion { get; set; }

        public string Legal { get; set; }

        public string LicenseInfo { get; set; }
    }
}
