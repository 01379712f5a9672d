/*
 * Shows a modal WPF dialog where the user chooses between two end-point conversion options with
 * radio buttons; the caller opens it, checks the dialog result and then reads
 * SelectEndPointOption. OK returns true to the caller, the Help command asks an activation agent
 * from the shell's container to show help, and activation keeps keyboard focus on the window until
 * it closes.
 */
using System.Windows;
using System.Windows.Input;
using BelneLia.ActivationDashboard.Infrastructure.Contracts;
using BelneLia.Visualisation.CommonShell;
using Microsoft.Practices.Composite.UnityExtensions;
using Microsoft.Practices.Unity;
using System;
namespace BelneLia.LanroVex.Modules.ActivationDashboard.EDR
{
    /// <summary>
    /// Interaction logic for EDRConvertSimple.xaml
    /// </summary>
    public partial class EDRConvertSimple : Window
    {
        public EndPointOption SelectEndPointOption
        {
            get
            {
                // IsChecked is a nullable bool, so unchecked and indeterminate both fall through
                // to the plain EndPoint option.
                if (RadioButton_0_1.IsChecked == true)
                {
                    return EndPointOption.EndPointWithUA;
                }
                return EndPointOption.EndPoint;
            }
        }

        public EDRConvertSimple()
        {
            InitializeComponent();
            // Routes the standard Help command to this window's own handler.
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Help, OnHelpExecuted));
            Activated += EdrShellTubeRevertToSimple_Activated;
            Closed += EdrShellTubeRevertToSimple_Closed;
        }

        void OK_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult requires the window to have been opened with ShowDialog, whose
            // caller then receives true.
            this.DialogResult = true;
            this.Close();
        }

        #region Events
        private void EdrShellTubeRevertToSimple_Activated(object sender, EventArgs e)
        {
            this.Focus();
        }

        private void EdrShellTubeRevertToSimple_Closed(object sender, EventArgs e)
        {
            Activated -= EdrShellTubeRevertToSimple_Activated;
        }
        #endregion Events

        private void OnHelpExecuted(object sender, ExecutedRoutedEventArgs args)
        {
            var theMainWindow = Application.Current.MainWindow as CommonShellWindow;
            // TryResolve yields null rather than throwing when nothing is registered, so Help then
            // does nothing.
            IEdrActivationAgent activationAgent = theMainWindow.Container.TryResolve<IEdrActivationAgent>();
            if (activationAgent != null)
            {
                activationAgent.ShowHelp(13107);
            }
        }
	
    }
}
