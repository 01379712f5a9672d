// Stand-in for the ActiveX interop of the maker's advanced file dialog (AxAdvancedFileDialogLib):
// a plain Windows Forms control with the dialog's calls; no dialog is shown and no file is picked.
using System.Windows.Forms;

namespace AxAdvancedFileDialogLib
{
    public partial class AxAdvancedFileDialog : Control
    {
        public void SetFilter(string filter)
        {
        }

        public void SetFavoritesPath(string path)
        {
        }

        public void SetChangeDir(int changeDir)
        {
        }

        public void ShowOpenFileDialog(int flags)
        {
        }

        public string GetPathName()
        {
            return string.Empty;
        }

        public int GetFilterIndex()
        {
            return 0;
        }
    }
}
