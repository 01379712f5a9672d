/*
 * Hosts a WPF view whose view model arrives through Unity property injection; setting the
 * ViewModel dependency property makes that model the control's DataContext and gives the model a
 * back-reference to this view.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Unity;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// Interaction logic for PlotsDialog.xaml
    /// </summary>
    [System.Runtime.InteropServices.ProgId("ValvoTec.PlotsDialog")]
    public partial class PlotsDialog : UserControl
    {
        public PlotsDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The default is null, so the change callback fires whenever a different model is set,
        /// including the assignment Unity makes during injection.
        /// </summary>
        public static DependencyProperty ViewModelProperty =
                DependencyProperty.Register("ViewModel", typeof(PlotsDialogViewModel), typeof(PlotsDialog),
                                            new FrameworkPropertyMetadata(null, OnViewModelPropertyChanged));

        [Dependency]
        public PlotsDialogViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as PlotsDialogViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }

        [Dependency]
        public IUnityContainer UnityContainer { get; set; }

        private static void OnViewModelPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            var view = d as PlotsDialog;
            // Setting the model back to null leaves the old DataContext and View link in place.
            if (args.NewValue != null)
            {
                view.DataContext = args.NewValue;
                (args.NewValue as PlotsDialogViewModel).View = view;
            }
        }
    }
}
