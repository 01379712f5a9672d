/*
 * Yes/No window with a bindable DontShowMessageAgain flag. DataContext is the window itself so the
 * XAML can bind to the flag. Yes sets DialogResult true and No sets it false; both close the
 * window. The caller reads the flag after the dialog returns.
 */
using System.Windows;
using System.Windows.Controls;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// Interaction logic for RemoteCaseFileDialog.xaml
    /// </summary>
    public partial class RemoteCaseFileDialog : Window
    {
        /// <summary>
        /// Defaults to false until the user or a binding sets it.
        /// </summary>
        public static DependencyProperty DontShowMessageAgainProperty = DependencyProperty.Register(
         "DontShowMessageAgain", typeof(bool), typeof(RemoteCaseFileDialog), 
         new FrameworkPropertyMetadata(false));
        public RemoteCaseFileDialog()
        {
            InitializeComponent();

            this.DataContext = this;
        }

        private void BtnYes_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        private void BtnNo_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// CLR wrapper over the dependency property, so bindings and code read the same value.
        /// </summary>
        public bool DontShowMessageAgain
        {
            get { return (bool)GetValue(DontShowMessageAgainProperty); }
            set { SetValue(DontShowMessageAgainProperty, value); }
        }
    }
}
