/*
 * Shows a modal WPF window whose content and behaviour come from an EdrConvertRigorousViewModel
 * built for the dialog type passed to the constructor. The view model sits in a dependency
 * property whose change callback makes it the DataContext and hands it a reference back to this
 * window, so each non-null value assigned, whether by the constructor or by Unity injection,
 * rebinds the view. Help goes through an activation agent resolved from the shell's container, and
 * activation keeps focus on the window until it closes.
 */
using System.Windows;
using System.Windows.Input;
using BelneLia.ActivationDashboard.Infrastructure.Contracts;
using BelneLia.Engineering.GridControls;
using BelneLia.Visualisation.CommonShell;
using Microsoft.Practices.Composite.UnityExtensions;
using Microsoft.Practices.Unity;

using System;
namespace BelneLia.LanroVex.Modules.ActivationDashboard.EDR
{
    /// <summary>
    /// Interaction logic for EdrConvertRigorous.xaml
    /// </summary>
    public partial class EdrConvertRigorous : Window
    {
        public EdrConvertRigorous(EdrConvertRigorousDialogType dialogType)
        {
            // The view model is assigned before InitializeComponent so the DataContext already
            // exists when the XAML bindings are created.
            this.ViewModel = new EdrConvertRigorousViewModel(dialogType, this);
            this.InitializeComponent();
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Help, OnHelpExecuted));
            Activated += EdrConvertRigorous_Activated;
            Closed += EdrConvertRigorous_Closed;       
        }

        #region ViewModel

        public static DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel", typeof(EdrConvertRigorousViewModel), typeof(EdrConvertRigorous), new FrameworkPropertyMetadata(null, OnViewModelPropertyChanged));
        /// <summary>
        /// Marked for Unity, so a container building up this window can assign a different view
        /// model through the setter, which also runs the change callback.
        /// </summary>
        [Dependency]
        public EdrConvertRigorousViewModel ViewModel
        {
            get
            {
                return this.GetValue(EdrConvertRigorous.ViewModelProperty) as EdrConvertRigorousViewModel;
            }
            set
            {
                this.SetValue(EdrConvertRigorous.ViewModelProperty, value);
            }
        }
        private static void OnViewModelPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            EdrConvertRigorous currentView = d as EdrConvertRigorous;
            // A null value leaves the previous DataContext and the old view model's View link
            // unchanged.
            if (args.NewValue != null)
            {
                currentView.DataContext = args.NewValue;
                (args.NewValue as EdrConvertRigorousViewModel).View = currentView;
            }
        }
        #endregion ViewModel

        #region Events
        private void EdrConvertRigorous_Activated(object sender, EventArgs e)
        {
            this.Focus();
        }

        private void EdrConvertRigorous_Closed(object sender, EventArgs e)
        {
            // Detaching on close stops the handler from firing for a window that is no longer
            // shown.
            Activated -= EdrConvertRigorous_Activated;
        }

        #endregion Events

        private void OnHelpExecuted(object sender, ExecutedRoutedEventArgs args)
        {
            // Assumes the application's main window is a CommonShellWindow whose Container holds
            // the agent registration.
            var theMainWindow = Application.Current.MainWindow as CommonShellWindow;
            IEdrActivationAgent activationAgent = theMainWindow.Container.TryResolve<IEdrActivationAgent>();
            if (activationAgent != null)
            {
                // The agent receives a fixed help identifier that is different from the one the
                // simple conversion dialog sends.
                activationAgent.ShowHelp(13106);
            }
        }

    }
}
