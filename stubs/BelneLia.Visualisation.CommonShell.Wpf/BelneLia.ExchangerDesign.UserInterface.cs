// Stand-in for the exchanger design user interface (BelneLia.ExchangerDesign.UserInterface): the
// subject of its browser screen; here because it derives from the shell's screen subject.
using BelneLia.Visualisation.CommonShell;

namespace BelneLia.ExchangerDesign.UserInterface
{
    /// <summary>The subject of the form screen of one exchanger.</summary>
    public partial class EDRFormScreenSubject : ScreenSubject
    {
        public string ObjectName { get; set; }

        /// <summary>The key of the exchanger the screen shows.</summary>
        public string ObjectKey { get; set; }
    }
}
