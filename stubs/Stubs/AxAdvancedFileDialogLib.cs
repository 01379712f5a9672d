// Stand-in for the ActiveX interop of the maker's advanced file dialog (AxAdvancedFileDialogLib):
// a plain Windows Forms control with the dialog's calls, which shows the Windows Forms open and save
// dialogs with what it was given (no hierarchies are picked).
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

        private string _filter, _pathName = string.Empty, _defaultExt;

        private int _filterIndex;

        /// <summary>Shows the save dialog: 1 and the file picked when the user confirms, else 0.</summary>
        public int ShowSaveFileDialog(int flags)
        {
            using (var dialog = new SaveFileDialog { DefaultExt = _defaultExt })
                return Show(dialog);
        }

        /// <summary>Shows the dialog with the filter ("text|pattern|...||"), folder, name and title given.</summary>
        private int Show(FileDialog dialog)
        {
            dialog.Filter = (_filter ?? string.Empty).TrimEnd('|');
            dialog.FilterIndex = _filterIndex > 0 ? _filterIndex : 1;
            dialog.InitialDirectory = InitialDir;
            dialog.FileName = FileName;
            dialog.Title = Title;
            if (dialog.ShowDialog() != DialogResult.OK)
                return 0;
            _pathName = dialog.FileName;
            _filterIndex = dialog.FilterIndex;
            return 1;
        }

        public void SetFilter(string filter)
        {
            _filter = filter;
        }

        public void SetFavoritesPath(string path)
        {
        }

        public void SetChangeDir(int changeDir)
        {
        }

        /// <summary>Shows the open dialog: 1 and the file picked when the user confirms, else 0.</summary>
        public int ShowOpenFileDialog(int flags)
        {
            using (var dialog = new OpenFileDialog())
                return Show(dialog);
        }

        /// <summary>The file picked; empty until one is.</summary>
        public string GetPathName()
        {
            return _pathName;
        }

        /// <summary>The filter (from 1) the file was picked with.</summary>
        public int GetFilterIndex()
        {
            return _filterIndex;
        }

        public void SetDefaultExt(string extension) { _defaultExt = extension; }
        public void SetFilterIndex(int index) { _filterIndex = index; }
    }
}
