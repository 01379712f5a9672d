// Stand-in for the ActiveX interop of the maker's advanced file dialog (AxAdvancedFileDialogLib):
// a plain Windows Forms control with the dialog's calls; no dialog is shown and no file is picked.
using System.Windows.Forms;

namespace AxAdvancedFileDialogLib
{
    public partial class AxAdvancedFileDialog : Control
    {
        private readonly System.Collections.Generic.List<string> _hierarchies = new System.Collections.Generic.List<string>();

        public string Title { get; private set; }

        public string InitialDir { get; private set; }

        public string FileName { get; private set; }

        public string ImportOrExportPrompt { get; private set; }

        public int ProductType { get; private set; }

        public void SetTitle(string title)
        {
            Title = title;
        }

        public void SetInitialDir(string dir)
        {
            InitialDir = dir;
        }

        public void SetFileName(string fileName)
        {
            FileName = fileName;
        }

        public void SetImportOrExportPrompt(string prompt)
        {
            ImportOrExportPrompt = prompt;
        }

        public void SetProductType(int productType)
        {
            ProductType = productType;
        }

        public void AddHierarchy(string hierarchy)
        {
            _hierarchies.Add(hierarchy);
        }

        /// <summary>The hierarchy picked in the dialog; none without the dialog.</summary>
        public string GetHierarchyName()
        {
            return null;
        }

        /// <summary>Shows the save dialog; the stand-in has none, so the user never confirms.</summary>
        public int ShowSaveFileDialog(int flags)
        {
            return 0;
        }

        public void SetFilter(string filter)
        {
        }

        public void SetFavoritesPath(string path)
        {
        }

        public void SetChangeDir(int changeDir)
        {
        }

        /// <summary>Shows the open dialog; no dialog control here, so it is always cancelled (0).</summary>
        public int ShowOpenFileDialog(int flags)
        {
            return 0;
        }

        public string GetPathName()
        {
            return string.Empty;
        }

        public int GetFilterIndex()
        {
            return 0;
        }

        public void SetDefaultExt(string extension) { }
        public void SetFilterIndex(int index) { }
    }
}
