using System.Windows;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    /// <summary>
    /// Interaction logic for OLEWindow.xaml
    /// </summary>
    public partial class OLEWindow : Window
    {
        /// <summary>
        /// The XAML holds only an empty Grid, so the window shows nothing by itself.
        /// </summary>
        public OLEWindow()
        {
            InitializeComponent();
        }
    }
}
