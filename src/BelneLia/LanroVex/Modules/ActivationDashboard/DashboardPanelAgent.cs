using System;
using System.Windows;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.ActivationDashboard.Infrastructure.Contracts;
using BelneLia.Visualisation.CommonShell;
using Microsoft.Practices.Unity;
using BelneLia.LanroVex.Modules.ApwnApplication;


namespace BelneLia.LanroVex.Modules.ActivationDashboard
{
    /// <summary>
    /// Implementation of <see cref="IDashboardPanelAgent"/> that supplies the application specific information required by the dashboard.
    /// </summary>
    public class DashboardPanelAgent : IDashboardPanelAgent
    {
        #region Private Members

        private readonly IUnityContainer _unityContainer;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the current application version.
        /// </summary>
        public Nullable<int> CurrentApplicationVersion
        {
            get
            {
                // Overwritten by TryParse and read only when the parse succeeds.
                double value = 0;

                // TryParse uses the current culture and accepts fractions, so "12.7" gives 12,
                // because the cast truncates toward zero. A string that does not parse gives null
                // rather than zero.
                if (double.TryParse(SystemEnvironment.InternalVersionString, out value))
                {
                    return (int)value;
                }

                return null;

            }
        }

        /// <summary>
        /// Gets the type of the application.
        /// </summary>
        /// <value>The type of the application.</value>
        public ApplicationType ApplicationType
        {
            // This value is fixed and does not depend on the running application.
            get
            {
                //by default application will be XLWeb type
                return ApplicationType.XLWebApplication;
            }
        }

        /// <summary>
        /// Returns true if the application should persist state (for restart application scenarios).
        /// false otherwise.
        /// </summary>
        public bool ShouldPersistState
        {
            get
            {
                // The "as" cast yields null if the registered shell is not an ApwnApplication, and
                // the next line then throws.
                ApwnApplication.ApwnApplication app = this._unityContainer.Resolve<IShellApplication>() as ApwnApplication.ApwnApplication;

                // Nothing to persist if no case is opened
                if (app.ActiveDocument == null)
                {
                    return false;
                }

                // State is persisted only when a case is open and the active window is an
                // ValvoTecWindow in the simulation environment. Any other window type gives
                // false.
                ValvoTec.ValvoTecWindow lanroVexWin = app.ActiveWindow as ValvoTec.ValvoTecWindow;

                return lanroVexWin != null && lanroVexWin.IsInSimulationEnv;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised when the simulator's input has been changed.
        /// </summary>
        public event EventHandler SimulatorInputChanged;

        /// <summary>
        /// Raised when the simulator's run has been completed successfully.
        /// </summary>
        public event EventHandler SimulatorRunCompleted;

        /// <summary>
        /// Raised when the simulator's case has been opened.
        /// </summary>
        public event EventHandler SimulatorCaseOpened;

        /// <summary>
        /// Raised when the simulator's case has been closed.
        /// </summary>
        public event EventHandler SimulatorCaseClosed;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DashboardPanelAgent"/> class.
        /// </summary>
        /// <param name="unityContainer">The unity container.</param>
        public DashboardPanelAgent(IUnityContainer unityContainer)
        {
            // The container is needed by every property and handler, so a null is rejected before
            // any subscription is made.
            if (unityContainer == null)
            {
                throw new ArgumentNullException("unityContainer");
            }

            this._unityContainer = unityContainer;
            // Subscribing here resolves IShellApplication and IEventAggregator, so both must
            // already be registered in the container before this agent is constructed.
            SubscribeEvents();

        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Subscribes to the active document changed and document closed events.
        /// </summary>
        private void SubscribeEvents()
        {
            IApwnApplication app = _unityContainer.Resolve<IShellApplication>() as IApwnApplication;

            app.ActiveDocumentChanged += new EventHandler(app_ActiveDocumentChanged);
            _unityContainer.Resolve<Microsoft.Practices.Composite.Events.IEventAggregator>()
                .GetEvent<BelneLia.LanroVex.Infrastructure.Events.DocumentClosedEvent>().Subscribe(OnDocumentClosedEvent);
        }

        /// <summary>
        /// Handles the ActiveDocumentChanged event of the app control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void app_ActiveDocumentChanged(object sender, EventArgs e)
        {
            // The document is read from the application rather than from sender, so the active
            // document at the time the handler runs decides the event. A change to null counts as
            // closing the case; any non-null document counts as opening one, even when it replaces
            // another.
            if ((this._unityContainer.Resolve<IShellApplication>() as IApwnApplication).ActiveDocument == null)
            {
                this.OnSimulatorCaseClosed();
                return;
            }
            this.OnSimulatorCaseOpened();

        }

        /// <summary>
        /// Fires SimulatorCaseClosed, then unsubscribes, so this handler runs for the first
        /// DocumentClosedEvent only. Later closes are reported only through ActiveDocumentChanged
        /// turning null. Both paths can fire for one close, so SimulatorCaseClosed may be raised
        /// twice.
        /// </summary>
        private void OnDocumentClosedEvent(BelneLia.LanroVex.Infrastructure.Events.DocumentClosedEventArgs e)
        {
            OnSimulatorCaseClosed();
            _unityContainer.Resolve<Microsoft.Practices.Composite.Events.IEventAggregator>()
                .GetEvent<BelneLia.LanroVex.Infrastructure.Events.DocumentClosedEvent>().Unsubscribe(OnDocumentClosedEvent);
        }

        /// <summary>
        /// Called when simulator input is changed.
        /// </summary>
        protected virtual void OnSimulatorInputChanged()
        {
            // The null check keeps raising safe when no one has subscribed. The same pattern is
            // used in the three methods below. SimulatorInputChanged and SimulatorRunCompleted are
            // raised only through these virtual methods, so a derived class must call them.
            if (this.SimulatorInputChanged != null)
            {
                this.SimulatorInputChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Called when simulator run is completed successfully.
        /// </summary>
        protected virtual void OnSimulatorRunCompleted()
        {
            if (this.SimulatorRunCompleted != null)
            {
                this.SimulatorRunCompleted(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Called when simulator's case is opened.
        /// </summary>
        protected virtual void OnSimulatorCaseOpened()
        {
            if (this.SimulatorCaseOpened != null)
            {
                this.SimulatorCaseOpened(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Called when simulator's case is closed.
        /// </summary>
        protected virtual void OnSimulatorCaseClosed()
        {
            if (this.SimulatorCaseClosed != null)
            {
                this.SimulatorCaseClosed(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}
