/*
 * A WPF user control whose view model is injected by Unity through a dependency property.
 * Assigning a non-null view model makes it the control's DataContext and gives the model a
 * back-reference to the control.
 */
namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Controls;

    using Microsoft.Practices.Unity;

    /// <summary>
    /// Interaction logic for AdvancedDialog.xaml
    /// </summary>
    [ProgId("ValvoTec.AdvancedDialog")]
    public partial class AdvancedDialog : UserControl
    {
        public AdvancedDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Unity sets this during build-up, and the setter goes through SetValue so that
        /// OnViewModelPropertyChanged runs.
        /// </summary>
        [Dependency]
        public AdvancedDialogViewModel ViewModel
        {
            get
            {
                return GetValue(ViewModelProperty) as AdvancedDialogViewModel;
            }

            set
            {
                SetValue(ViewModelProperty, value);
            }
        }

        [Dependency]
        public IUnityContainer UnityContainer { get; set; }

        #region Event handlers
        public static DependencyProperty ViewModelProperty = DependencyProperty.Register(
            "ViewModel", typeof(AdvancedDialogViewModel), typeof(AdvancedDialog), new FrameworkPropertyMetadata(null, OnViewModelPropertyChanged));

        private static void OnViewModelPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            var uc = d as AdvancedDialog;
            // A null new value leaves the previous DataContext and View link as they were.
            if (args.NewValue != null)
            {
                // This lets the XAML bindings resolve against the injected view model.
                uc.DataContext = args.NewValue;
                (args.NewValue as AdvancedDialogViewModel).View = uc;
            }
        }
        #endregion
    }
}
