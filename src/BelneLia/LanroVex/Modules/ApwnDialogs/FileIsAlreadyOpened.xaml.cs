/*
 * Code-behind for a WPF window that loads its markup and closes itself when the OK button's click
 * handler runs.
 */
using System.Windows;
using System.Windows.Controls;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// Interaction logic for FileIsAlreadyOpened.xaml
    /// </summary>
    public partial class FileIsAlreadyOpened : Window
    {
        public FileIsAlreadyOpened()
        {
            InitializeComponent();
        }

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
