namespace BelneLia.LanroVex.Modules.ScreenAddIn
{
    using BelneLia.LanroVex.AddInContracts;
    using BelneLia.Visualisation.CommonShell;
    using Microsoft.Practices.Unity;

    /// <summary>
    /// Utilities.
    /// </summary>
    static class AddInScreenInitializer
    {
        #region Public Static Method
        /// <summary>
        /// Initializes screen object
        /// </summary>
        /// <param name="contract">
        /// IScreenContract contract interface containing methods.
        /// </param>
        /// <param name="unityContainer">
        /// The Unity container.
        /// </param>
        public static void InitializeScreenContract(IScreenContract contract, IUnityContainer unityContainer)
        {
            // Only ACE screen contracts get set up. Any other contract, and null, passes through
            // with nothing done.
            IAceScreenContract aceScreenContract = contract as IAceScreenContract;
            if (aceScreenContract != null)
            {
                InitializeAceScreenContract(aceScreenContract, unityContainer);
                // The return marks the ACE branch as complete, so contract kinds added after it
                // are not reached for ACE screens.
                return;
            }
        }

        /// <summary>
        /// Initializes screen object for ACE Screens
        /// </summary>
        /// <param name="aceScreenContract">
        /// IAceScreenContract contract interface containing methods.
        /// </param>
        /// <param name="unityContainer">
        /// The Unity container.
        /// </param>
        private static void InitializeAceScreenContract(IAceScreenContract aceScreenContract, IUnityContainer unityContainer)
        {
          
        }
       
        #endregion
    }
}
