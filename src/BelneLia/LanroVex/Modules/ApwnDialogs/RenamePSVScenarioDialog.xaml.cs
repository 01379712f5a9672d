/*
 * Shows a modal dialog that asks for a new scenario ID. On load, the prompt is filled in with the
 * old name. Keystrokes that would make an invalid ID are dropped before they reach the text box,
 * and OK stays disabled while the box is empty. On OK, a name already in ExistingIDs gets a
 * warning and the dialog stays open; any other name closes it with DialogResult true. Callers read
 * the name from NewID after ShowDialog returns.
 */
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// Interaction logic for RenamePSVScenarioDialog.xaml
    /// </summary>
    public partial class RenamePSVScenarioDialog : Window
    {
        private string _currentId;
        public RenamePSVScenarioDialog(string oldName)
        {
            InitializeComponent();
            _currentId = oldName;
            Loaded += RenameDialog_Loaded;
            txtNewName.TextChanged += txtNewName_TextChanged;
            txtNewName.PreviewTextInput += txtNewName_PreviewTextInput;
        }

        private void txtNewName_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Builds the text as it would be after this keystroke: the selected span is removed
            // and the typed text is inserted at the caret. For example, with "ABC" and "C"
            // selected, typing "1" gives "AB1".
            string proposedText = txtNewName.Text.Remove(txtNewName.SelectionStart, txtNewName.SelectionLength).Insert(txtNewName.SelectionStart, e.Text ?? string.Empty);
            if (!IsValidID(proposedText))
            {
                // Marking the event handled stops the keystroke from reaching the text box, so the
                // text stays as it was.
                e.Handled = true;
            }
        }

        private void txtNewName_TextChanged(object sender, TextChangedEventArgs e)
        {
            btnOK.IsEnabled = !string.IsNullOrEmpty(txtNewName.Text);
        }

        private void RenameDialog_Loaded(object sender, RoutedEventArgs e)
        {
            tbEnterNewName.Text = string.Format(ApwDlgRes.NewName, _currentId);
            // TextChanged has not fired for the initial text, so the OK state is set here as well.
            btnOK.IsEnabled = !string.IsNullOrEmpty(txtNewName.Text);
        }

        public string NewID
        {
            get { return txtNewName.Text; }
        }

        public System.Collections.Generic.IEnumerable<string> ExistingIDs { get; set; }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // The untrimmed text is compared exactly against ExistingIDs, while the warning shows
            // the trimmed text.
            if (ExistingIDs != null && ExistingIDs.Contains(txtNewName.Text))
            {
                MMMessageBox.Show(this, string.Format(ApwDlgRes.IDExistsForScenario, txtNewName.Text.Trim()), SystemEnvironment.ApplicationName, MMMessageBoxButton.OK, MMMessageBoxImage.Warning);
                return;
            }
            // Setting DialogResult closes the dialog and lets callers tell OK from Cancel;
            // the new name is read from NewID.
            DialogResult = true;
        }

        /// <summary>
        /// Null or empty text counts as valid, which lets the user delete everything. The first
        /// character must be a letter or digit. Later characters may also be , $ : + - or the \r
        /// and \b control characters. For example, "A1-B" passes, while "-A" and "A B" fail.
        /// </summary>
        private static bool IsValidID(string newValue)
        {
            if (newValue != null && newValue.Length > 0)
            {
                if (!Char.IsLetterOrDigit(newValue[0]))
                    return false;
                char[] alphabet = newValue.ToCharArray();
                for (int i = 1; i < alphabet.Length; ++i)
                {
                    char c = alphabet[i];
                    if (!(Char.IsLetterOrDigit(c) || c == ',' || c == '$' || c == ':' || c == '+' || c == '-' || c == '\r' || c == '\b'))
                        return false;
                }
            }
            return true;
        }
    }
}
