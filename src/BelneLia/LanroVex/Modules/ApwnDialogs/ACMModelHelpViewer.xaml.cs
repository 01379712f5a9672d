using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using BelneLia.LanroVex.Localization;
using BelneLia.CompositeDoc;
using ValvoTec;
using BelneLia.LanroVex.Modules.ApwnApplication;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// Interaction logic for ACMModelHelpViewer.xaml
    /// </summary>
    public partial class ACMModelHelpViewer : Window
    {
        string sExtractedFile = string.Empty;
        /// <summary>
        /// Extracts the packaged help page into the active case's working directory and shows it in
        /// the embedded browser.
        /// </summary>
        public ACMModelHelpViewer(string sModelType, string sHelpFile, ValvoTecWindow shell)
        {
            InitializeComponent();
            Window parent = shell;
            this.Owner = parent;

            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            Title = string.Format(ApwDlgRes.ACMModelHelpDialogTitle, sModelType);

            AspenPackage package = new AspenPackage();
            if (package.Open(sHelpFile, FileMode.Open))
            {
                string extractedName = package.RootPart.Name;
                // Assumes the shell's application is an ApwnApplication whose active document is
                // an ApwnDocument; otherwise this throws.
                string HomeDirectory = ((shell.Application as Modules.ApwnApplication.ApwnApplication).ActiveDocument as ApwnDocument).Case.CaseWorkingDirectory;

                // extract help files into home folder
                sExtractedFile = Path.Combine(HomeDirectory, extractedName);

                // The browser is pointed at the file only after it has been written successfully.
                if (package.RootPart.SaveToFile(sExtractedFile))
                {
                    // load it into browser
                    wBrowser.Source = new Uri(sExtractedFile);
                }
                package.Close();
            }
        }
        /// <summary>
        /// Implements an event handler for the Loaded event on ACMModelHelpViewer.
        /// </summary>
        /// <param name="sender">Object where the event handler is attached.</param>
        /// <param name="e">Event data for the event.</param>
        private void OnDialogLoaded(object sender, RoutedEventArgs e)
        {
           
        }
        /// <summary>
        /// Implements an event handler for the Closed event on ACMModelHelpViewer.
        /// </summary>
        /// <param name="sender">Object where the event handler is attached.</param>
        /// <param name="e">Event data for the event.</param>
        private void OnDialogClosed(object sender, EventArgs e)
        {
            // The browser is detached before the extracted file is deleted.
            wBrowser.Source = null;
            // Stays empty when the package did not open, so nothing is deleted then.
            if (!string.IsNullOrEmpty(sExtractedFile))
            {
                File.Delete(sExtractedFile);
            }
        }

    }
}
