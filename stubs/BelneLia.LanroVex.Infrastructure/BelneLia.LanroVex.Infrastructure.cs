// Stand-in for the maker's LanroVex infrastructure library (BelneLia.LanroVex.Infrastructure):
// the types the program's views and modules use from it.
using BelneLia.Visualisation.CommonShell;

namespace BelneLia.LanroVex.Infrastructure
{
    /// <summary>The base of the program's document screens (XAML of several views uses it).</summary>
    public partial class ApwnDocumentControl : ScreenContentControl
    {
        public string Header { get; set; }
    }
}

namespace BelneLia.LanroVex.Infrastructure
{
    /// <summary>The program's name, version and folders.</summary>
    public static partial class SystemEnvironment
    {
        public static string ApplicationName
        {
            get { return "ValvoTec"; }
        }

        public static string ApplicationNameWithVersion
        {
            get { return "ValvoTec"; }
        }

        public static string ApplicationNameWithPathVersion
        {
            get { return "ValvoTec"; }
        }
    }
}
