namespace BelneLia.LanroVex.Modules.ScreenAddIn
{
    using Microsoft.Practices.Unity;
    using BelneLia.LanroVex.AddInContracts;

    /// <summary>
    /// A static class for Aspen Customization Environment screens.
    /// </summary>
    public static class AceAddInScreenManager
    {
        /// <summary>
        /// Open the add in screen.
        /// </summary>
        /// <param name="asc">
        /// the Aspen Customization Environment screen.
        /// </param>
        /// <param name="container">
        /// The Unity container.
        /// </param>
        public static void Open(IAceScreenContract asc, IUnityContainer container)
        {
            // Call the OpenSearchWindow from the Call Quick Link
            asc.OpenSearchWindow(null);
        }

        /// <summary>
        /// Opens the screen in configure mode
        /// </summary>
        /// <param name="asc">
        /// the Aspen Customization Environment screen.
        /// </param>
        /// <param name="container">
        /// The Unity continer.
        /// </param>
        public static void Configure(IAceScreenContract asc, IUnityContainer container)
        {
            // Call the Configure of the screen.
            asc.Configure(null);
        }
    }
}
