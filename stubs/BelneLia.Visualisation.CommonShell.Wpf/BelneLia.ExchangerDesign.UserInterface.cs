// Stand-in for the exchanger design user interface library (BelneLia.ExchangerDesign.UserInterface):
// the subject of its exchanger form screens.
using BelneLia.Visualisation.CommonShell;

namespace BelneLia.ExchangerDesign.UserInterface
{
    /// <summary>The subject of the form screen of one exchanger.</summary>
    public partial class EDRFormScreenSubject : ScreenSubject
    {
        /// <summary>The key of the exchanger the screen shows.</summary>
        public string ObjectKey { get; set; }
    }
}
