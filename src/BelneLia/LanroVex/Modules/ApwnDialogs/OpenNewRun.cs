using System.Windows;
using System.Windows.Controls;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{

    public partial class OpenNewRun : Window
    {
        /// <summary>
        /// Creates "Load an existing run or create a new one?" dialog when opening a new run
        /// </summary>
        public OpenNewRun()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Return if the user selected (create a new run/load an existing run/cancel opening a new run)
        /// -1 : no option was selected
        /// 1 : create a new run
        /// 2 : load an existing run
        /// </summary>
        int m_iOpenFileOption = -1;
        /// <summary>
        /// Read-only to callers; only the Yes and No handlers change it.
        /// </summary>
        public int OpenFileOption
        {
            get { return m_iOpenFileOption; }
            private set { m_iOpenFileOption = value; }
        }

        /// <summary>
        /// Yes: Create a new run; Close the dialog
        /// </summary>
        private void BtnYes_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window shown with ShowDialog, so callers should read
            // OpenFileOption only when ShowDialog returns true.
            DialogResult = true;
            m_iOpenFileOption = 1;
            Close();
        }
        /// <summary>
        /// No: Load an existing run
        /// </summary>
        private void BtnNo_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult also closes the dialog here; option 2 means load an existing
            // run.
            DialogResult = true;
            m_iOpenFileOption = 2;
        }
        /// <summary>
        /// Cancel: Don't open the file; Cancel file open
        /// </summary>
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel leaves OpenFileOption at -1.
            DialogResult = false;
        }

    }
}
