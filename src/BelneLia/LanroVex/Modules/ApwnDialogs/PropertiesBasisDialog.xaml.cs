/*
 * Hosts a WPF user control whose view model sits in a dependency property, so Unity can inject it
 * through the [Dependency] setter. Setting a non-null view model runs a static callback that makes
 * it the DataContext and points its View back at this control.
 */
using System.Windows;
using System.Windows.Forms;
using Microsoft.Practices.Unity;
using WinControls = System.Windows.Controls;
using BelneLia.WpfControls.Engineering;



namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// Interaction logic for PropertiesBasisDialog.xaml
    /// </summary>
    [System.Runtime.InteropServices.ProgId("ValvoTec.PropertiesBasisDialog")]
    public partial class PropertiesBasisDialog : System.Windows.Controls.UserControl
    {
        public PropertiesBasisDialog()
        {
            this.InitializeComponent();
        }
        
        /// <summary>
        /// Registered with a null default and a change callback, so every assignment, injected or
        /// set in code, passes through OnViewModelPropertyChanged.
        /// </summary>
        public static DependencyProperty ViewModelProperty = DependencyProperty.Register(
            "ViewModel", typeof(PropertiesBasisDialogViewModel), 
            typeof(PropertiesBasisDialog), new FrameworkPropertyMetadata(null, 
            new PropertyChangedCallback(OnViewModelPropertyChanged)));

        [Dependency]
        public PropertiesBasisDialogViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as PropertiesBasisDialogViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }

        [Dependency]
        public IUnityContainer UnityContainer { get; set; }

        private static void OnViewModelPropertyChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs args)
        {
            PropertiesBasisDialog view = d as PropertiesBasisDialog;
            // Setting null skips the wiring, so the old DataContext and View link stay in place.
            if (args.NewValue != null)
            {
                view.DataContext = args.NewValue;
                (args.NewValue as PropertiesBasisDialogViewModel).View = view;
            }
        }
    }
}
