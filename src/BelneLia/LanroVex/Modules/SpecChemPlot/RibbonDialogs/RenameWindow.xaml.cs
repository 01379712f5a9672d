/*
 * Modal dialog for renaming an axis label. The caller sets CurrentAxisLabel, which also seeds
 * NewAxisLabel, and may pass labels already in use. OK refuses a trimmed name found in that list
 * and otherwise closes with DialogResult true; Cancel closes without setting it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;
using BelneLia.Visualisation.Controls.Support.Commands;

namespace BelneLia.LanroVex.Modules.SpecChemPlot.RibbonDialogs
{
    /// <summary>
    /// Interaction logic for RenameWindow.xaml
    /// </summary>
    public partial class RenameWindow : Window
    {
        public static readonly DependencyProperty CurrentAxisLabelProperty = DependencyProperty.Register("CurrentAxisLabel", typeof(string), typeof(RenameWindow),
            new FrameworkPropertyMetadata(new PropertyChangedCallback(OnCurrentAxisLabelPropertyChanged)));
        public static readonly DependencyProperty NewAxisLabelProperty = DependencyProperty.Register("NewAxisLabel", typeof(string), typeof(RenameWindow));

        /// <summary>
        /// Filled once by the constructor. Contains compares exactly and with case, so "Mass" and
        /// "mass" count as different labels.
        /// </summary>
        private readonly List<string> _usedLabels = new List<string>();

        public string CurrentAxisLabel
        {
            get { return (string)GetValue(CurrentAxisLabelProperty); }
            set { SetValue(CurrentAxisLabelProperty, value); }
        }

        public string NewAxisLabel
        {
            get { return (string)GetValue(NewAxisLabelProperty); }
            set { SetValue(NewAxisLabelProperty, value); }
        }

        // Ok
        private ICommand _okCommand = null;

        public ICommand OKCommand
        {
            get
            {
                if (_okCommand == null)
                {
                    _okCommand = new RelayActionCommand(OKCommand_Executed, OKCommand_CanExecute);
                }
                return _okCommand;
            }
        }

        private void OKCommand_Executed()
        {
            // Only the check uses the trimmed text, e.g. " Mass " is tested as "Mass", while
            // NewAxisLabel keeps what was entered. If the caller's list holds the current label,
            // OK with that label unchanged is refused too.
            var newAxisLabel = this.NewAxisLabel.Trim();
            if (this._usedLabels.Contains(newAxisLabel))
            {
                MMMessageBox.Show(this, string.Format(ApwnResources.SpecChemPlot_YAxisMap_RenameDialog_AxisLabelExist, newAxisLabel));
                // Returning here leaves the dialog open so the user can enter another name.
                return;
            }

            // True is the value ShowDialog returns to the caller; Cancel leaves DialogResult
            // unset, so ShowDialog returns false.
            this.DialogResult = true;
            this.Close();
        }

        private bool OKCommand_CanExecute()
        {
            return true;
        }

        // Cancel
        private ICommand _cancelCommand = null;

        public ICommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                {
                    _cancelCommand = new RelayActionCommand(CancelCommand_Executed, CancelCommand_CanExecute);
                }
                return _cancelCommand;
            }
        }

        private void CancelCommand_Executed()
        {
            this.Close();
        }

        private bool CancelCommand_CanExecute()
        {
            return true;
        }

        public RenameWindow(IEnumerable<string> usedLabels = null)
        {
            // A null list reserves no names, so any label is accepted.
            if (usedLabels != null)
                this._usedLabels.AddRange(usedLabels);

            this.InitializeComponent();

            this.Loaded += RenameWindow_Loaded;
        }

        /// <summary>
        /// Runs once the window has loaded so the text box can take focus; selecting all lets
        /// typing replace the old label at once.
        /// </summary>
        private void RenameWindow_Loaded(object sender, RoutedEventArgs e)
        {
            textBoxNewAxisLabel.Text = this.CurrentAxisLabel;
            textBoxNewAxisLabel.SelectAll();
            textBoxNewAxisLabel.Focus();
        }

        /// <summary>
        /// Copies each new CurrentAxisLabel into NewAxisLabel, so the new name starts equal to the
        /// current one until the user edits it.
        /// </summary>
        private static void OnCurrentAxisLabelPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as RenameWindow).NewAxisLabel = (d as RenameWindow).CurrentAxisLabel;
        }
    }
}
