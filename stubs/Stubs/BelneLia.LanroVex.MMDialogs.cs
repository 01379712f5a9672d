// Stand-in for the maker's dialog library (BelneLia.LanroVex.MMDialogs): its message boxes.
namespace BelneLia.LanroVex.MMDialogs
{
    /// <summary>The message box that asks what to do with a file that is already open; no dialog
    /// here, so no button is pressed (0).</summary>
    public partial class MessageBox
    {
        public int ShowOpenMessageBox(string title, string message, string firstButton, string secondButton) { return 0; }
    }
}
