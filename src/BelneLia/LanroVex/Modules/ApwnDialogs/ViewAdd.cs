/*
 * Modal dialog that asks for a view name. Return or OK stores the trimmed text in ViewName and
 * closes with a true result, Cancel closes with false, and the caller reads ViewName afterwards.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// Interaction logic for ViewAdd.xaml
    /// </summary>
    public partial class ViewAdd : Window
    {
        /// <summary>
        /// Starts empty, so ViewName stays an empty string when the dialog is cancelled.
        /// </summary>
        private string m_strViewName = "";

        public ViewAdd()
        {
            InitializeComponent();
            TxtViewName.Focus();
        }

        public string ViewName
        {
            set { m_strViewName = value; }
            get { return m_strViewName; }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);

            // Caught in the preview pass so Return confirms from any focused control; marking it
            // handled keeps the key from that control.
            if (e.Key == System.Windows.Input.Key.Return)
            {
                BtnOK_Click(this, e);
                e.Handled = true;
            }
        }

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            ViewName = TxtViewName.Text.Trim();
            Close();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
