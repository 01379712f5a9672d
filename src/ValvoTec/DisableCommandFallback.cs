using System.Windows.Input;

namespace ValvoTec
{
    /// <summary>
    /// Stand in for a command when the other command can not be acted upon
    /// </summary>
    public class DisableCommandFallback : ICommand
    {
        /// <summary>
        /// We will never enable this command
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return false;
        }

        /// <summary>
        /// Required by ICommand; never raised, since CanExecute always returns false.
        /// </summary>
        public event System.EventHandler CanExecuteChanged;

        /// <summary>
        /// Does nothing if called anyway.
        /// </summary>
        public void Execute(object parameter)
        {
        }
    }
}
