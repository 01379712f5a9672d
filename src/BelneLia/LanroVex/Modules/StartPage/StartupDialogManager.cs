namespace BelneLia.LanroVex.Modules.StartPage
{
    // System references.
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Input;
    using System.Windows.Media;

    // ValvoTec references.
    using ValvoTec;
    using BelneLia.LanroVex.Modules.ApwnApplication;

    // CommonShell references.
    using BelneLia.CommonShell.Controls.Startup;

    // Visualisation references.
    using BelneLia.Visualisation.CommonShell;
    using BelneLia.Visualisation.Controls.Support.Commands;

    /// <summary>
    /// Provides a startup dialog to guide new user
    /// to select proper instructions for LanroVex®.
    /// </summary>
    internal static class StartupDialogManager
    {
        #region Public Methods

        /// <summary>
        /// Opens the startup dialog.
        /// </summary>
        /// <param name="window">
        /// The main window which will hold the startup dialog.
        /// </param>
        public static void OpenStartupDialog(IShellMainWindow window)
        {
            // Validate the parameters.
            if (window == null)
            {
                throw new ArgumentNullException("window");
            }

            // Check main window.
            var app = window.Application as BelneLia.LanroVex.Infrastructure.IApwnApplication;
            // Only a shell whose application implements IApwnApplication gets a startup dialog;
            // any other application returns here silently, with no event hooked and nothing shown.
            if (app == null)
            {
                return;
            }

            // Register for the events.
            app.ActiveDocumentChanged -= App_ActiveDocumentChanged;
            // Removing the handler before adding it keeps a single subscription, so opening the
            // dialog more than once never runs the close handler twice per document change.
            app.ActiveDocumentChanged += App_ActiveDocumentChanged;

            // Create the startup dialog options.
            var options = CreateStartupDialogOptions(app, window);

            // Show the startup dialog but won't activate it, thus, do not need to use the dispatcher.
            window.ShowStartupDialog(options, false);
        }

        /// <summary>
        /// Closes the startup dialog.
        /// </summary>
        /// <param name="window">
        /// The main window holding the startup dialog.
        /// </param>
        public static void CloseStartupDialog(IShellMainWindow window)
        {
            // Validate the parameters.
            if (window == null)
            {
                throw new ArgumentNullException("window");
            }

            // Close the startup dialog.
            window.CloseStartupDialog();
        }

        /// <summary>
        /// Creates a read-only recently files list control.
        /// </summary>
        /// <param name="window">
        /// The main window.
        /// </param>
        /// <returns>
        /// A read-only recently file list control.
        /// </returns>
        public static RecentFileListControl CreateRecentFileListControl(IShellMainWindow window)
        {
            // Validate the parameters.
            if (window == null)
            {
                throw new ArgumentNullException("window");
            }

            return new RecentFileListControl
            {
                // Set the recently files.
                RecentFiles = GenerateRecentFileItems().ToList(),

                // Set the command.
                RecentFileCommand = new RecentFileCommandWrapper(window).Command,

                Margin = new System.Windows.Thickness(50, 50, 300, 50)
            };
        }

        /// <summary>
        /// Generates the recently file items.
        /// </summary>
        public static IEnumerable<RecentFileItem> GenerateRecentFileItems()
        {
            // When the environment holds no recent-file list the sequence is simply empty, and the
            // dialog and list control show no recent files.
            if (BelneLia.LanroVex.Infrastructure.SystemEnvironment.MostRecentlyUsedFiles != null)
            {
                // Paths already yielded; the list is used instead of a set so the comparison can
                // ignore case with the current culture.
                List<string> usedFiles = new List<string>();
                foreach (string file in BelneLia.LanroVex.Infrastructure.SystemEnvironment.MostRecentlyUsedFiles)
                {
                    // Skips a path that differs from an earlier one only by letter case, so
                    // "C:\A.bkp" and "c:\a.BKP" give one entry, and the first spelling in the list
                    // wins.
                    if (usedFiles.All(u => !string.Equals(file, u, StringComparison.CurrentCultureIgnoreCase)))
                    {
                        // Files that no longer exist are left out, so every entry shown can be
                        // opened. A missing path is not recorded as used, so a later duplicate is
                        // checked again.
                        if (File.Exists(file))
                        {
                            // The sequence is lazy and reads the list and the disk only when
                            // enumerated; both callers call ToList so the result is taken once,
                            // when the dialog or control is built.
                            yield return new RecentFileItem(file, GetFileIcon(file));
                            usedFiles.Add(file);
                        }
                    }
                }
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Updates the recently used file list.
        /// </summary>
        /// <param name="sender">
        /// The event sender.
        /// </param>
        /// <param name="e">
        /// The event data.
        /// </param>
        private static void App_ActiveDocumentChanged(object sender, EventArgs e)
        {
            // Get the application.
            var app = sender as IShellApplication;
            // Any sender that is not an IShellApplication is ignored, so the handler cannot fail
            // on a foreign event source.
            if (!(sender is IShellApplication))
            {
                // Applictation does not exist.
                return;
            }

            // Any change of the active document closes the startup dialog on the application's
            // active window, whether new, open or recent started it.
            var window = app.ActiveWindow;
            if (window == null)
            {
                // Window does not exist.
                return;
            }

            // Close the dialog box.
            window.CloseStartupDialog();
        }

        /// <summary>
        /// Creates the options such as title, recently file lists for the startup dialog.
        /// </summary>
        /// <param name="app">
        /// The application.
        /// </param>
        /// <param name="window">
        /// The main window.
        /// </param>
        /// <returns>
        /// The startup dialog options.
        /// </returns>
        private static StartupDialogOptions CreateStartupDialogOptions(BelneLia.LanroVex.Infrastructure.IApwnApplication app, IShellMainWindow window)
        {
            // Create the startup dialog options.
            var options = new StartupDialogOptions
            {
                // Set the title.
                ApplicationName = BelneLia.LanroVex.Infrastructure.SystemEnvironment.ApplicationName,

                // Set the recently files.
                RecentFiles = GenerateRecentFileItems().ToList(),

                // Set the shell window.
                Tag = window
            };

            // Register for the events.
            options.ButtonNewClicked += Options_ButtonNewClicked;
            // These handlers read the window back from Tag and cast it to ValvoTecWindow and
            // ApwnApplication, so Tag must keep the window set above.
            options.ButtonOpenClicked += Options_ButtonOpenClicked;
            options.RecentFileClicked += Options_RecentFileClicked;
            return options;
        }

        /// <summary>
        /// Respond to the New button.
        /// </summary>
        /// <param name="sender">
        /// The event sender.
        /// </param>
        /// <param name="e">
        /// The event data.
        /// </param>
        private static void Options_ButtonNewClicked(object sender, EventArgs e)
        {
            // Relies on the sender being the options object built by CreateStartupDialogOptions,
            // with Tag holding an ValvoTecWindow whose application is an ApwnApplication.
            var options = sender as StartupDialogOptions;
            ((options.Tag as ValvoTecWindow).Application as ApwnApplication).FileNewCommand.Execute(null);
        }

        /// <summary>
        /// Respond to the Open button.
        /// </summary>
        /// <param name="sender">
        /// The event sender.
        /// </param>
        /// <param name="e">
        /// The event data.
        /// </param>
        private static void Options_ButtonOpenClicked(object sender, EventArgs e)
        {
            var options = sender as StartupDialogOptions;
            ((options.Tag as ValvoTecWindow).Application as ApwnApplication).FileOpenCommand.Execute(null);
        }

        /// <summary>
        /// Respond to the opening a recently used file.
        /// </summary>
        /// <param name="sender">
        /// The event sender.
        /// </param>
        /// <param name="e">
        /// The event data.
        /// </param>
        private static void Options_RecentFileClicked(object sender, RecentFileClickedEventArgs e)
        {
            var options = sender as StartupDialogOptions;
            (options.Tag as ValvoTecWindow).OpenFile(e.RecentFile.FilePath);
        }

        /// <summary>
        /// Gets the icon image represented by the specified file.
        /// </summary>
        /// <param name="filePath">
        /// The file path.
        /// </param>
        private static ImageSource GetFileIcon(string filePath)
        {
            // Upper-casing makes the match ignore case, so ".bkp" and ".BKP" get the same icon.
            string extention = Path.GetExtension(filePath).ToUpper();

            // Only exact whole extensions match; ".APWZ" is its own case and does not fall back to
            // ".APW".
            switch (extention)
            {
                case ".BKP":
                    return ValvoTec.Images.ImageResources.LanroVexBackupFileIcon;
                case ".APW":
                    return ValvoTec.Images.ImageResources.LanroVexDocumentFileIcon;
                case ".APWZ":
                    return ValvoTec.Images.ImageResources.LanroVexCompoundFileIcon;
                case ".APT":
                    return ValvoTec.Images.ImageResources.LanroVexTemplateFileIcon;
                case ".INP":
                    return ValvoTec.Images.ImageResources.LanroVexInputFileIcon;
                case ".APRBKP":
                    return ValvoTec.Images.ImageResources.APropertyBackBackupFileIcon;
                case ".APRT":
                    return ValvoTec.Images.ImageResources.APropertyTemplateFileIcon;
                case ".APRINP":
                    return ValvoTec.Images.ImageResources.APropertyInputFileIcon;
                case ".APROP":
                    return ValvoTec.Images.ImageResources.APropertyDocumentIcon;
                case ".APROPZ":
                    return ValvoTec.Images.ImageResources.APropertyCompoundIcon;

                // Unknown extensions get no icon; the entry is still listed, and the list shows it
                // with a null image.
                default:
                    return null;
            }
        }
        #endregion

        /// <summary>
        /// A helper class to wrap the recent file command of the wrapped window.
        /// </summary>
        private class RecentFileCommandWrapper
        {
            #region Constructor

            /// <summary>
            /// Constructs a new instance of the RecentFileCommandWrapper class.
            /// </summary>
            /// <param name="window">
            /// The main window.
            /// </param>
            public RecentFileCommandWrapper(IShellMainWindow window)
            {
                // Save the wrapped window.
                this._window = window;

                // Create the command.
                this.Command = new RelayActionCommand<object>(this.Command_Execute);
            }
            #endregion

            #region Public Properties

            /// <summary>
            /// Gets the command.
            /// </summary>
            public ICommand Command
            {
                get;
            }
            #endregion

            #region Private Methods

            /// <summary>
            /// Respond to the command execution.
            /// </summary>
            /// <param name="parameter">
            /// A parameter containing information for command execution.
            /// </param>
            private void Command_Execute(object parameter)
            {
                // Parameters that are not a RecentFileItem, null included, do nothing.
                if (parameter is RecentFileItem recentFile)
                {
                    // Get the main window.
                    var wnd = this._window as ValvoTecWindow;
                    // The wrapped window must be an ValvoTecWindow for the file to open.
                    wnd.OpenFile(recentFile.FilePath);
                }
            }
            #endregion

            #region Private Members

            /// <summary>
            /// Holds the wrapped window.
            /// </summary>
            private readonly IShellMainWindow _window;
        }
        #endregion
    }
}
