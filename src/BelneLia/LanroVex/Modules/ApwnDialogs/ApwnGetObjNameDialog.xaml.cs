/*
 * Modal WPF dialog that asks for a stream name, prefilled from the caller's input, and returns it
 * in strNewObjectName with DialogResult true. Typed and pasted text is filtered by ValidName: the
 * first character must be a letter or digit, and the rest may be letters, digits or a few listed
 * characters. Spaces are blocked at key level. OK is enabled only while the text is non-empty, and
 * on OK the name is checked against the model's existing streams before the dialog closes. The
 * owner is set to the active shell window when one is found.
 */
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.Visualisation.CommonShell;
using BelneLia.WpfControls.Engineering;
using Microsoft.Practices.Unity;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ValvoTec;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary> 
    /// Interaction logic for ApwnGetObjNameDialog.xaml
    /// </summary>
    public partial class ApwnGetObjNameDialog : Window
    {
        /// <summary>
        /// These two values are copied into the controls in Window_Loaded, so changing them after
        /// load does not change the display.
        /// </summary>
        public string strPrompt { get; set; }
        public string strNewObjectName { get; set; }
        public IUnityContainer UnityContainer { get; set; }
        private object m_ModelObject;
        private bool isHier;

        public ApwnGetObjNameDialog(IUnityContainer container, object modelObject, string prompt, string input, bool bHier)
        {
            InitializeComponent();
            m_ModelObject = modelObject;
            isHier = bHier;
            UnityContainer = container;
            strPrompt = prompt;
            strNewObjectName = input;
            SetOwner();
        }

        /// <summary>
        /// The model object is cast to IAModel and checked with the isHier flag. On a duplicate
        /// name a warning shows and the dialog stays open for another try.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (MMPFSHelper.IsStreamNameExisted((Aosapfs.IAModel)m_ModelObject, tbxObjectName.Text, isHier))
            {
                MMMessageBox.Show(string.Format("Stream {0} already exists.", tbxObjectName.Text), ApwnResources.LanroVex, MMMessageBoxButton.OK, MMMessageBoxImage.Warning);
                return;
            }

            strNewObjectName = tbxObjectName.Text;
            DialogResult = true;
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            lblPrompt.Content = strPrompt;
            tbxObjectName.Text = strNewObjectName;
            tbxObjectName.Focus();
            // Prefilled empty input leaves OK disabled until the user types something.
            btnOK.IsEnabled = !string.IsNullOrEmpty(tbxObjectName.Text);
        }

        private void tbxObjectName_TextChanged(object sender, TextChangedEventArgs e)
        {
            string newValue = tbxObjectName.Text;
            btnOK.IsEnabled = !string.IsNullOrEmpty(newValue);
        }
        private void SetOwner()
        {
            var app = UnityContainer.Resolve<IApwnApplication>() as ApwnApplication.ApwnApplication;

            if (app == null)
            {
                return;
            }

            var window = app.ActiveWindow as ValvoTecWindow;
            if (window != null)
            {
                this.Owner = window;
            }
        }

        /// <summary>
        /// Validates the text that would result from inserting the typed text at the caret, and
        /// rejects the keystroke if that is invalid. For example, with "A1" and the caret at 2,
        /// typing "-" gives "A1-", which is accepted. Typing "-" at caret 0 of "AB" gives "-AB",
        /// which is rejected.
        /// </summary>
        private void tbxObjectName_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            TextBox textbox = sender as TextBox;
            int selectionStart = tbxObjectName.CaretIndex;

            string candidateValue = textbox.Text.Insert(selectionStart, e.Text);

            if (!ValidName(candidateValue))
            {
                e.Handled = true;
            }
        }

        private void tbxObjectName_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
                e.Handled = true;
        }

        /// <summary>
        /// Only the clipboard text itself is validated, not the combined result. An empty clipboard
        /// or an exception in ValidName disables paste.
        /// </summary>
        private void Paste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            string newValue = ClipboardWrapper.GetText();
            try
            {
                e.CanExecute = !string.IsNullOrEmpty(newValue) && ValidName(newValue);
            }
            catch
            {
                e.CanExecute = false;
            }

            e.Handled = true;
        }

        private void Paste_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            string newValue = ClipboardWrapper.GetText();
            int start = tbxObjectName.SelectionStart;
            try
            {
                string concatVal = tbxObjectName.Text.Remove(start, tbxObjectName.SelectionLength).Insert(start, newValue);
                // When MaxLength is positive the result is truncated. For example, with MaxLength
                // 8 and "ABCD", pasting "EFGHIJ" at 4 gives "ABCDEFGHIJ", cut to "ABCDEFGH". Any
                // exception during the edit leaves the text as it was.
                tbxObjectName.Text = tbxObjectName.MaxLength > 0 && concatVal.Length > tbxObjectName.MaxLength ? concatVal.Substring(0, tbxObjectName.MaxLength) : concatVal;
                tbxObjectName.CaretIndex = start + newValue.Length;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Checks the first character on its own, then scans the rest and stops at the first
        /// character that is neither a letter or digit nor in the allowed set.
        /// </summary>
        private bool ValidName(string newValue)
        {
            bool bValidName = true;
            char[] charArray = newValue.ToCharArray();
            if (!Char.IsLetterOrDigit(charArray[0]))
            {
                bValidName = false;
            }
            else
            {
                char[] allowableChars = { ',', '$', ':', '+', '-', '\r', (char)8 };
                for (int i = 1; i < charArray.Length; i++)
                {
                    char ch = charArray[i];
                    if (!Char.IsLetterOrDigit(ch) && !allowableChars.Contains(ch))
                    {
                        bValidName = false;
                        break;
                    }
                }
            }

            return bValidName;
        }
    }
}
