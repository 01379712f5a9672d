// Stand-in for the maker's start-up dialog controls (BelneLia.CommonShell.Controls.Startup): the
// dialog's options and the recent-file list.
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace BelneLia.CommonShell.Controls.Startup
{
    /// <summary>A file of the recent-file list, with its icon.</summary>
    public partial class RecentFileItem
    {
        public RecentFileItem(string filePath, ImageSource icon)
        {
            FilePath = filePath;
            Icon = icon;
        }

        public string FilePath { get; private set; }

        public ImageSource Icon { get; private set; }

        public string FileName
        {
            get { return System.IO.Path.GetFileName(FilePath); }
        }

        public System.DateTime ModifiedTime
        {
            get { return System.IO.File.GetLastWriteTime(FilePath); }
        }

        public ImageSource FileIcon
        {
            get { return Icon; }
        }
    }

    public partial class RecentFileClickedEventArgs : EventArgs
    {
        public RecentFileClickedEventArgs(RecentFileItem recentFile)
        {
            RecentFile = recentFile;
        }

        public RecentFileItem RecentFile { get; private set; }
    }

    /// <summary>What the start-up dialog shows and the events of its buttons.</summary>
    public partial class StartupDialogOptions
    {
        public string ApplicationName { get; set; }

        public IList<RecentFileItem> RecentFiles { get; set; }

        public object Tag { get; set; }

        public event EventHandler ButtonNewClicked;

        public event EventHandler ButtonOpenClicked;

        public event EventHandler<RecentFileClickedEventArgs> RecentFileClicked;
    }

    /// <summary>The list of recently used files; its command opens the file clicked.</summary>
    public partial class RecentFileListControl : Control
    {
        public IList<RecentFileItem> RecentFiles { get; set; }

        public ICommand RecentFileCommand { get; set; }
    }
}
