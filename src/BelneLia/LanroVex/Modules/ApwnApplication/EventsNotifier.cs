/*
 * Bridges the application's event aggregator to two consumers. Simulation run events become status
 * flags on the shared simulator status helper, and the active case's global unit set is tracked so
 * that a change is republished as two unit-set-changed events. Register must run first, because it
 * stores the application and container in static properties that every other member reads. Before
 * that, the aggregator and the case resolve to null, so nothing is subscribed or published.
 * Register then subscribes the handlers and takes a first unit-set reading, and each later
 * display-update event takes the reading again.
 */
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.AspenCxs;
using BelneLia.WpfControls.Engineering;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Events;
using Microsoft.Practices.Unity;
using System;
using SimStatusHelper = BelneLia.WpfControls.Engineering.SimulatorStatusHelperForControls;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    internal static class EventsNotifier
    {
        #region Properties
        private static IApwnApplication CurrentApplication { get; set; }
        private static IUnityContainer UnityContainer { get; set; }

        /// <summary>
        /// The aggregator is resolved from the container on every access rather than cached, and it
        /// is null while no container has been registered.
        /// </summary>
        private static IEventAggregator EventAggregator
        {
            get { return UnityContainer?.Resolve<IEventAggregator>(); }
        }

        /// <summary>
        /// Both lookups null-propagate, so with no application, no active document or no case the
        /// result is null rather than an exception.
        /// </summary>
        private static IApwnDocument CurrentDocument => CurrentApplication?.ActiveDocument;
        private static CxsCase CurrentCxsCase => CurrentDocument?.Case;
        #endregion
        #region Methods
        /// <summary>
        /// Validates both arguments before storing either one, so a failed call leaves any earlier
        /// registration in place. Each call subscribes the six handlers again.
        /// </summary>
        public static void Register(IApwnApplication currentApplication, IUnityContainer unityContainer)
        {
            if (currentApplication == null)
                throw new ArgumentNullException("currentApplication");
            if (unityContainer == null)
                throw new ArgumentNullException("unityContainer");
            CurrentApplication = currentApplication;
            UnityContainer = unityContainer;
            var eventAggregator = EventAggregator;
            if (eventAggregator != null)
            {
                eventAggregator.GetEvent<SimulationRunStartedEvent>().Subscribe(OnSimulationRunStartedEvent);
                eventAggregator.GetEvent<SimulationReinitializedEvent>().Subscribe(OnSimulationReinitializedEvent);
                eventAggregator.GetEvent<SimulationIntegrationStepEvent>().Subscribe(OnSimulationIntegrationStepEvent);
                eventAggregator.GetEvent<SimulationRunCompletedEvent>().Subscribe(OnSimulationRunCompletedEvent);
                eventAggregator.GetEvent<SimulationRunFailedEvent>().Subscribe(OnSimulationRunFailedEvent);
                eventAggregator.GetEvent<UpdateDisplayEvent>().Subscribe(OnUpdateDisplayEvent);
            }
            // Takes the first reading after the container is stored, because publishing a change
            // needs the aggregator.
            GlobalUnitSetChangedNotifier.Update();
        }
        #endregion

        #region Private methods
        /// <summary>
        /// The four flags are passed positionally: a started run sets only the first, completion
        /// only the second, failure only the third, and reinitialisation clears them all. The
        /// fourth is always false here.
        /// </summary>
        private static void OnSimulationRunStartedEvent(SimulationRunStartedEventArgs obj) => SimStatusHelper.Default.UpdateStatuses(true, false, false, false);
        private static void OnSimulationReinitializedEvent(SimulationReinitializedEventArgs obj) => SimStatusHelper.Default.UpdateStatuses(false, false, false, false);
        private static void OnSimulationIntegrationStepEvent(SimulationIntegrationStepEventArgs obj)
        { }
        private static void OnSimulationRunCompletedEvent(SimulationRunCompletedEventArgs obj) => SimStatusHelper.Default.UpdateStatuses(false, true, false, false);
        private static void OnSimulationRunFailedEvent(SimulationRunFailedEventArgs obj) => SimStatusHelper.Default.UpdateStatuses(false, false, true, false);
        /// <summary>
        /// A display update is the trigger for re-reading the case's unit set, so changes made
        /// elsewhere are picked up here.
        /// </summary>
        private static void OnUpdateDisplayEvent(UpdateDisplayEventArgs args) => GlobalUnitSetChangedNotifier.Update();
        #endregion
        /// <summary>
        /// Keeps the last unit set seen and publishes only when it differs from the new reading.
        /// </summary>
        private static class GlobalUnitSetChangedNotifier
        {
            #region Fields
            private static string _currentUnitSet;
            #endregion
            #region Properties
            /// <summary>
            /// The setter compares ordinally and ignores case, so "SI" followed by "si" publishes
            /// nothing. The first non-null reading after start-up always publishes, with a null old
            /// value.
            /// </summary>
            private static string CurrentUnitSet
            {
                get { return _currentUnitSet; }
                set
                {
                    var oldUnitSet = _currentUnitSet;
                    if (!String.Equals(oldUnitSet, value, StringComparison.OrdinalIgnoreCase))
                    {
                        _currentUnitSet = value;
                        // The field is assigned before publishing, so handlers that read back
                        // through this class see the new value.
                        PublishGlobalUnitSetChangedEvent(oldUnitSet, _currentUnitSet);
                    }
                }
            }
            #endregion
            #region Methods
            public static void Update()
            {
                var cxsCase = CurrentCxsCase;
                // A BatchGet result that is not a string becomes null through the cast, which
                // counts as a change when a unit set was held. With no case, the cached value is
                // kept unchanged.
                if (cxsCase != null)
                    CurrentUnitSet = cxsCase.BatchGet("Top.appModelV8.Setup.Global.Input.INSET", "value") as string;
            }
            #endregion
            #region Private methods
            /// <summary>
            /// Raises the same old and new pair as two event types, the controls-library event
            /// first and then the infrastructure event. If no aggregator resolves, the new value is
            /// still stored and the change is not announced.
            /// </summary>
            private static void PublishGlobalUnitSetChangedEvent(string oldUnitSet, string newUnitSet)
            {
                var eventAggregator = EventAggregator;
                if (eventAggregator != null)
                {
                    var eventArgsMMControls = new AplusGlobalUnitSetChangedEventArgs(oldUnitSet, newUnitSet);
                    eventAggregator.GetEvent<AplusGlobalUnitSetChangedEvent>().Publish(eventArgsMMControls);
                    var eventArgsApwnInfrastructure = new GlobalUnitSetChangedEventArgs(oldUnitSet, newUnitSet);
                    eventAggregator.GetEvent<GlobalUnitSetChangedEvent>().Publish(eventArgsApwnInfrastructure);
                }
            }
            #endregion
        }
    }
}
