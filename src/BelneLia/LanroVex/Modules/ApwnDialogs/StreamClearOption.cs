/*
 * WPF dialog that asks how to clear and reports the choice through OptionCode: each radio button's
 * Checked event maps that button's name to a code (0, 1 or 2), OK closes with DialogResult true
 * and Cancel with false.
 */
using System.Windows;
using System.Windows.Controls;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{

    public partial class StreamClearOption : Window
    {
        public StreamClearOption()
        {
            InitializeComponent();
            // Preselects the exclude option so the dialog opens with a choice already checked.
            RbtnExclude.IsChecked = true;
        }

        /// <summary>
        /// Stays -1 until a recognised radio button reports Checked.
        /// </summary>
        int m_iOptionCode = -1;

        public int OptionCode
        {
            get { return m_iOptionCode; }
            private set { m_iOptionCode = value; }
        }

        /// <summary>
        /// Default: Close the dialog
        /// </summary>
        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;

            Close();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;

            Close();
        }

        private void Rbtn_Checked(object sender, RoutedEventArgs e)
        {
            // A button whose name matches no case leaves the current code unchanged.
            switch ((sender as RadioButton).Name)
            {
                case "RbtnAll":
                    m_iOptionCode = 0;
                    break;

                case "RbtnExclude":
                    m_iOptionCode = 1;
                    break;

                case "RbtnProduct":
                    m_iOptionCode = 2;
                    break;

                default:
                    break;
            }
        }

        private void Rbtn_UnChecked(object sender, RoutedEventArgs e)
        {

        }
    }
}
