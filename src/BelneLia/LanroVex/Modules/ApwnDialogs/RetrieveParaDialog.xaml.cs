using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.AddInContracts;
using Microsoft.Win32;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// Interaction logic for RetrieveParaDialog.xaml
    /// </summary>
    public partial class RetrieveParaDialog : Window
    {
        /// <summary>
        /// Dialog that asks whether to copy and overwrite retrieved parameters; the caller reads
        /// the result properties after it closes, and they stay false unless OK was pressed.
        /// </summary>
        public RetrieveParaDialog(string msg)
        {
            InitializeComponent();
            TxtBlock.Text = msg;
            this.KeyDown += new KeyEventHandler(RetrieveParaDialog_KeyDown);
        }
        // Click event for OK, Cancel, and Help Buttons.
        private void btn_Click(object sender, RoutedEventArgs e)
        {
            Button currentButton = sender as Button;
            string name = currentButton.Name;
            // Buttons are told apart by their XAML names, so renaming btn0, btn1 or btn2 in the
            // markup silently disables that branch.
            if (name.Equals("btn0"))
            {
                // IsChecked is a nullable bool; .Value holds only while the check boxes and radio
                // buttons are two-state.
                CopyCheckBoxValue = checkbox1.IsChecked.Value;
                OverWriteCheckBoxValue = checkbox2.IsChecked.Value;
                ClickResult = true;
                // CopyCurrent is true only when the Databank radio is chosen; the default
                // Parameters choice gives false.
                CopyCurrent = radioDatabank.IsChecked.Value;
                // OverwriteUser is true only for the Include USER choice; Except USER, the
                // default, gives false.
                OverwriteUser = radioIncludeUSER.IsChecked.Value;
                this.Close();
            }
            if (name.Equals("btn1"))
            {
                ClickResult = false;
                this.Close();
            }
            if (name.Equals("btn2"))
            {
                ApplicationCommands.Help.Execute(this, currentButton);
            }
        }

        /// <summary>
        /// Function capture the Key Down event to close the window if user pressed ESC key.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RetrieveParaDialog_KeyDown(object sender, KeyEventArgs e)
        {
            // Closing with Escape leaves ClickResult false, the same outcome as Cancel.
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Used to read the checkbox1 value to decide checkbox2 value. If checkbox1 is unchecked, checkbox2 is unchecked 
        /// for Overwrite Option Checkbox.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkbox1_Unchecked(object sender, RoutedEventArgs e)
        {
            // Overwrite must not stay checked once Copy is cleared, so it is cleared along with
            // it.
            checkbox2.IsChecked = false;
        }

        public bool CopyCheckBoxValue
        {
            get;
            private set;
        }

        public bool OverWriteCheckBoxValue
        {
            get;
            private set;
        }

        public bool ClickResult
        {
            get;
            private set;
        }

        public bool CopyCurrent
        {
            get;
            private set;
        }

        public bool OverwriteUser
        {
            get;
            private set;
        }
    }
}
