/*
 * Shows a package name, description and file path passed in by the caller, and on OK calls
 * ImportPackageHelp.ExportCapeOpen with the edited name and description. Once loaded, the window
 * sets itself as its own DataContext, so the XAML binds to its CommandOnOK, CommandOnCancel and
 * HelpFile properties. Each command is created lazily on first read and reused afterwards. OK
 * closes the dialog only when the name passes CheckPackageName; Cancel always closes it with a
 * false result.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

using Microsoft.Practices.Composite.Presentation.Commands;

using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.UnmanagedWrapper;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{    
    public partial class ExportPackageDialog : Window
    {
        #region fields
        private DelegateCommand<object> _commandOnOK;
        private DelegateCommand<object> _commandOnCancel;
        #endregion

        #region constructor
        public ExportPackageDialog(string name, string descripiton, string filePath)
        {
            InitializeComponent();
            txtPackagName.Text = name;
            txtDescripiton.Text = descripiton;
            txtFilePath.Text = filePath;

            this.Loaded += new RoutedEventHandler(ExportPackageDialog_Loaded);
        }
        #endregion

        #region event handler

        private void ExportPackageDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Bindings to the command and help properties resolve only from this point, after the
            // constructor has already filled the text boxes.
            this.DataContext = this;
        }

        #endregion

        #region properties

        public string HelpFile
        {
            get
            {
                return "userguide1.chm";
            }
        }

        public ICommand CommandOnOK
        {
            get
            {
                if (_commandOnOK == null)
                    _commandOnOK = new DelegateCommand<object>(this.ExecuteCommandOnOK);

                return _commandOnOK;
            }
        }

        /// <summary>
        /// be invoked when user click OK button.
        /// </summary>
        /// <param name="arg"></param>
        private void ExecuteCommandOnOK(object arg)
        {
            string packageName = txtPackagName.Text.ToString();
            string Descripitonvalue = txtDescripiton.Text.ToString();
            // A rejected name leaves DialogResult unset, so the window stays open for another try;
            // the file path box is not read here.
            if (ImportPackageHelp.CheckPackageName(packageName))
            {
                ImportPackageHelp.ExportCapeOpen(packageName, Descripitonvalue);
                this.DialogResult = true;
            }
        }

        public ICommand CommandOnCancel
        {
            get
            {
                if (_commandOnCancel == null)
                    _commandOnCancel = new DelegateCommand<object>(this.ExecuteCommandOnCancel);

                return _commandOnCancel;
            }
        }

        /// <summary>
        /// be invoked when user click Cancel button.
        /// </summary>
        /// <param name="arg"></param>
        private void ExecuteCommandOnCancel(object arg)
        {
            this.DialogResult = false;
        }

        #endregion
    }
}
