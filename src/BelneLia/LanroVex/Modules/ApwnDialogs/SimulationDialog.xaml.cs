using System.Windows;
using System.Windows.Controls;
using System.Runtime.InteropServices;
using Microsoft.Practices.Unity;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// Interaction logic for SimulationDialog.xaml
    /// </summary>
    [ProgId("ValvoTec.SimulationDialog")]
    public partial class SimulationDialog : UserControl
    {
        public SimulationDialog()
        {
            // Unity injects ViewModel only after construction, so it is still null while the XAML
            // controls are built here.
            InitializeComponent();            
        }

        #region Public Properties

        /// <summary>
        /// Using a DependencyProperty as the backing store for ViewModel.  This enables animation, styling, binding, etc...
        /// Instance of view model all the business logic is deferred to, will be set through dependency injection.
        /// </summary>
        public static DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel",
            typeof(SimulationDialogViewModel), typeof(SimulationDialog), new FrameworkPropertyMetadata(null, OnViewModelPropertyChanged));

        /// <summary>
        /// Instance of view model all the business logic is deferred to, will be set through dependency injection.
        /// </summary>
        [Dependency]
        public SimulationDialogViewModel ViewModel
        {
            get
            {
                return GetValue(ViewModelProperty) as SimulationDialogViewModel;
            }
            set
            {
                // Goes through SetValue so OnViewModelPropertyChanged runs; assigning the same
                // instance again raises no change and no callback.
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
            var docking = d as SimulationDialog;
            if (args.NewValue != null)
            {
                // DataContext makes the XAML bindings resolve against the view model, and View
                // gives the view model a back-reference to this control. A null value is skipped,
                // so the previous DataContext and View link remain.
                docking.DataContext = args.NewValue;
                (args.NewValue as SimulationDialogViewModel).View = docking;
            }
        }

        #endregion
    }
}
