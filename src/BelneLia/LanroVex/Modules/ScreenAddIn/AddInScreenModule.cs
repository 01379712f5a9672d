namespace BelneLia.LanroVex.Modules.ScreenAddIn
{
    using BelneLia.Visualisation.CommonShell;
    using Microsoft.Practices.Composite.Modularity;
    using Microsoft.Practices.Unity;
    using System;

    /// <summary>
    /// This class provides methods with addin
    /// screen.
    /// </summary>
    public class AddInScreenModule : IModule
    {
        #region Public Constructors

        /// <summary>
        /// Creates an instance of AddInModule.
        /// </summary>
        /// <param name="container"> The Unity container hosting the application. </param>
        /// <param name="screenFactoryCatalog"> The screen factory catalog containing standard screen factories. </param>
        public AddInScreenModule(IUnityContainer container, IScreenFactoryCatalog screenFactoryCatalog)
        {
            // Both dependencies are checked here so that a missing registration fails when the
            // module is built, not later in Initialize.
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            if (screenFactoryCatalog == null)
            {
                throw new ArgumentNullException("screenFactoryCatalog");
            }

            this.Container = container;
            this.ScreenFactoryCatalog = screenFactoryCatalog;
        }
        #endregion

        #region Public Static Fields

        /// <summary>
        /// Represents the constant of the factory key for new Apwn screens.
        /// </summary>
        public const string ApwnAddInScreenFactoryKey = "ApwnAddInScreenFactoryKey";

        #endregion

        #region Public Properties
        /// <summary>
        /// Gets the Unity container that hosts the companion module.
        /// </summary>
        public IUnityContainer Container
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the screen factory catalog that companion module to register module screen factory.
        /// </summary>
        public IScreenFactoryCatalog ScreenFactoryCatalog
        {
            get;
            private set;
        }
        #endregion
        #region Public Methods

        /// <summary>
        /// Performs module-specific initialization that the Composite Application Library calls at the time
        /// that the companion module is loaded.
        /// </summary>
        public void Initialize()
        {
            // Register the screen factories.
            this.ScreenFactoryCatalog.RegisterScreenFactory(AddInScreenModule.ApwnAddInScreenFactoryKey, typeof(ApwnAddInScreen));
        }

        #endregion
    }
}
