/*
 * Lets the dialog's view model be supplied by a Unity container and binds it to the control. Unity
 * fills the [Dependency] properties, and setting ViewModel fires a static change callback. That
 * callback makes the view model the control's DataContext and hands the control back to the view
 * model through its View property.
 */
using Microsoft.Practices.Unity;
using System.Windows;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    [System.Runtime.InteropServices.ProgId("ValvoTec.FlowsheetDialog")]
    public partial class FlowsheetDialog : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Registered with a null default and a change callback, so every assignment runs
        /// OnViewModelPropertyChanged, whether from XAML, code or Unity.
        /// </summary>
        public static DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel", typeof(FlowsheetDialogViewModel), typeof(FlowsheetDialog), new FrameworkPropertyMetadata(null, OnViewModelPropertyChanged));
        
        #region Constructor

        public FlowsheetDialog()
        {
            this.InitializeComponent();
            this.Loaded += FlowsheetDialog_Loaded;          
        }

        private void FlowsheetDialog_Loaded(object sender, RoutedEventArgs e)
        {                    
        }

        #endregion

        #region Public Properties

        #region ViewModel
        [Dependency]
        public FlowsheetDialogViewModel ViewModel
        {
            get
            {
                return this.GetValue(FlowsheetDialog.ViewModelProperty) as FlowsheetDialogViewModel;
            }
            // The value goes through SetValue rather than a field, so injected values also reach
            // the change callback.
            set
            {
                this.SetValue(ViewModelProperty, value);
            }
        }
        #endregion

        #region UnityContainer

        [Dependency]
        public IUnityContainer UnityContainer { get; set; }

        #endregion

        #endregion

        #region Event Handlers
        /// <summary>
        /// Update the Data Context when the DependencyProperty changes
        /// </summary>
        private static void OnViewModelPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            var view = d as FlowsheetDialog;
            // A null new value leaves the existing DataContext and the old view model's View link
            // as they were.
            if (args.NewValue != null)
            {
                view.DataContext = args.NewValue;
                (args.NewValue as FlowsheetDialogViewModel).View = view;
            }
        }
        #endregion

    }
}
