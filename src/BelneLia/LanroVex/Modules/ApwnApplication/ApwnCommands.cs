using BelneLia.LanroVex.Localization;
using System.Windows.Input;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    /// <summary>
    /// Expose Application specific commands to any class in the application.
    /// </summary>
    public class ApwnCommands
    {
        /// <summary>
        /// One shared instance, so every binding and handler refers to the same command. Its text
        /// comes from localized resources.
        /// </summary>
        public static RoutedUICommand NextInput = new RoutedUICommand(ApwnResources.Next, "Next", typeof(ApwnCommands));
    }
}
