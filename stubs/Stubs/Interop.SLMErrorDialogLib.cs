// Stand-in for the COM interop of the licence manager's error dialog (Interop.SLMErrorDialogLib).
// No licence manager here: the dialog shows nothing.
namespace Interop.SLMErrorDialogLib
{
    public partial class SLMCommonErrorDialogObjectClass
    {
        public void Display(string licenseKey, string message)
        {
        }
    }
}
