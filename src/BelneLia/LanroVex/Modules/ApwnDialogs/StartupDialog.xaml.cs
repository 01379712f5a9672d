using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Unity;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// Interaction logic for StartupDialog.xaml
    /// </summary>
    [ProgId("ValvoTec.StartupDialog")]
    public partial class StartupDialog : UserControl
    {
        public StartupDialog()
        {
            // Property injection by Unity happens after this constructor, so ViewModel and
            // UnityContainer are still null here.
            InitializeComponent();            
        }

        #region Public Properties

        /// <summary>
        /// Using a DependencyProperty as the backing store for ViewModel.  This enables animation, styling, binding, etc...
        /// Instance of view model all the business logic is deferred to, will be set through dependency injection.
        /// </summary>
        public static DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel",
            typeof(StartupDialogViewModel), typeof(StartupDialog), new FrameworkPropertyMetadata(null, OnViewModelPropertyChanged));

        /// <summary>
        /// Instance of view model all the business logic is deferred to, will be set through dependency injection.
        /// </summary>
        [Dependency]
        public StartupDialogViewModel ViewModel
        {
            get
            {
                return GetValue(ViewModelProperty) as StartupDialogViewModel;
            }
            set
            {
                // SetValue triggers OnViewModelPropertyChanged only when the instance differs from
                // the current one.
                SetValue(ViewModelProperty, value);
            }
        }

        /// <summary>
        /// Instance of unity container.
        /// </summary>
        [Dependency]
        public IUnityContainer UnityContainer
        {
            get;
            set;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Set the datacontext to be the view model.
        /// </summary>
        /// <param name="d">Sender</param>
        /// <param name="args">EventArgs</param>
        private static void OnViewModelPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            var docking = d as StartupDialog;
            if (args.NewValue != null)
            {
                // Binding the view model as DataContext lets the XAML bindings resolve against it;
                // the View assignment lets the view model reach this control. A null value does
                // nothing, leaving the earlier DataContext and View link in place.
                docking.DataContext = args.NewValue;
                (args.NewValue as StartupDialogViewModel).View = docking;
            }
        }

        #endregion
    }
}
