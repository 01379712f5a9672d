/*
 * Backs a WPF user control whose view model lives in a dependency property that Unity fills
 * through the [Dependency] setter. A static change callback then makes that view model the
 * DataContext and gives it this control through View.
 */
using System.Runtime.InteropServices;
using System.Windows;
using Microsoft.Practices.Unity;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// Interaction logic for QuickAccessToolbarDialog.xaml
    /// </summary>
    [System.Runtime.InteropServices.ProgId("ValvoTec.QuickAccessToolbarDialog")]
    public partial class QuickAccessToolbarDialog : System.Windows.Controls.UserControl
    {
        public QuickAccessToolbarDialog()
        {
            this.InitializeComponent();
        }
        
        /// <summary>
        /// WPF raises the callback only when the stored value changes, so assigning the same view
        /// model again does not rewire it.
        /// </summary>
        public static DependencyProperty ViewModelProperty = DependencyProperty.Register(
            "ViewModel", typeof(QuickAccessToolbarDialogViewModel), typeof(QuickAccessToolbarDialog),
            new FrameworkPropertyMetadata(null,new PropertyChangedCallback(OnViewModelPropertyChanged)));

        [Dependency]
        public QuickAccessToolbarDialogViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as QuickAccessToolbarDialogViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }

        [Dependency]
        public IUnityContainer UnityContainer { get; set; }

        private static void OnViewModelPropertyChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs args)
        {
            QuickAccessToolbarDialog view = d as QuickAccessToolbarDialog;

            // A null value is ignored, leaving DataContext on the previous view model.
            if(args.NewValue != null)
            {
                view.DataContext = args.NewValue;
                (args.NewValue as QuickAccessToolbarDialogViewModel).View = view;
            }
        }
    }
}
