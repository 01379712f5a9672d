// Stand-in for the maker's shell events of the model-manager controls
// (BelneLia.LanroVex.MMControls.CompositeEvents): event types and their payloads.
using System;
using Microsoft.Practices.Composite.Presentation.Events;

namespace BelneLia.LanroVex.MMControls.CompositeEvents
{
    using System;
    using Microsoft.Practices.Composite.Presentation.Events;
    using System.Windows;
    using System.Collections.Generic;

    /// <summary>A form asks its host window to close with this result.</summary>
    public partial class CloseFormEvent : CompositePresentationEvent<CloseFormEventArgs> { }

    public partial class CloseFormEventArgs : EventArgs
    {
        public bool? DialogResult { get; set; }
    }

    /// <summary>All open forms are to be refreshed from the case.</summary>
    public partial class UpdateAllEventArgs : EventArgs { }

    /// <summary>Asks every view to show the case's current values again.</summary>
    public partial class UpdateDisplayEvent : CompositePresentationEvent<UpdateDisplayEventArgs>
    {
    }

    public partial class UpdateDisplayEventArgs : EventArgs
    {
        public static new readonly UpdateDisplayEventArgs Empty = new UpdateDisplayEventArgs();

        public object Sender { get; set; }
    }

    /// <summary>Asks for a plot to be shown.</summary>
    public partial class DisplayPlotEventArgs : EventArgs
    {
    }

    public partial class SimulationRunStartedEvent : CompositePresentationEvent<SimulationRunStartedEventArgs> { }

    public partial class SimulationRunStartedEventArgs : EventArgs { }

    public partial class SimulationReinitializedEvent : CompositePresentationEvent<SimulationReinitializedEventArgs> { }

    public partial class SimulationReinitializedEventArgs : EventArgs { }

    public partial class SimulationIntegrationStepEvent : CompositePresentationEvent<SimulationIntegrationStepEventArgs> { }

    public partial class SimulationIntegrationStepEventArgs : EventArgs { }

    public partial class SimulationRunCompletedEvent : CompositePresentationEvent<SimulationRunCompletedEventArgs> { }

    public partial class SimulationRunCompletedEventArgs : EventArgs { }

    public partial class SimulationRunFailedEvent : CompositePresentationEvent<SimulationRunFailedEventArgs> { }

    public partial class SimulationRunFailedEventArgs : EventArgs { }

    /// <summary>The global unit set of the case changed.</summary>
    public partial class AplusGlobalUnitSetChangedEvent : CompositePresentationEvent<AplusGlobalUnitSetChangedEventArgs> { }

    public partial class AplusGlobalUnitSetChangedEventArgs : EventArgs
    {
        public AplusGlobalUnitSetChangedEventArgs(string oldUnitSet, string newUnitSet)
        {
            OldUnitSet = oldUnitSet;
            NewUnitSet = newUnitSet;
        }

        public string OldUnitSet { get; private set; }

        public string NewUnitSet { get; private set; }
    }

    /// <summary>A prompt to show in the prompt view; owner is the element that asks for it.</summary>
    public partial class DisplayPromptEvent : CompositePresentationEvent<DisplayPromptEventArgs> { }

    public partial class DisplayPromptEventArgs : EventArgs
    {
        public string Prompt { get; set; }

        public FrameworkElement owner { get; set; }
    }

    /// <summary>Clears the prompt that owner (or an element inside it) showed.</summary>
    public partial class ClearPromptEvent : CompositePresentationEvent<ClearPromptEventArgs> { }

    public partial class ClearPromptEventArgs : EventArgs
    {
        public FrameworkElement owner { get; set; }
    }

    public partial class LocalUnitsChangedEvent : CompositePresentationEvent<LocalUnintsChangedEventArgs> { }

    public partial class LocalUnintsChangedEventArgs : EventArgs { }

    public partial class AOLSolutionMethodChangedEvent : CompositePresentationEvent<AOLSolutionMethodChangedEventArgs> { }

    public partial class AOLSolutionMethodChangedEventArgs : EventArgs { }

    public partial class CxsCaseDataUpdatedEvent : CompositePresentationEvent<CxsCaseDataUpdatedEventArgs> { }

    public partial class CxsCaseDataUpdatedEventArgs : EventArgs { }

    public partial class ViewDataRefreshQueryEvent : CompositePresentationEvent<EventArgs> { }

    public partial class SimChangedEvent : CompositePresentationEvent<SimChangedEventArgs> { }

    public partial class SimChangedEventArgs : EventArgs { }

    public partial class RunEvent : CompositePresentationEvent<RunEventArgs> { }

    public partial class RunEventArgs : EventArgs { }

    public partial class EOObjectiveEventArgs : EventArgs { }

    /// <summary>A block of the flowsheet is to be activated or deactivated.</summary>
    public partial class ActivateOrDeactivateBlockNodeEvent : CompositePresentationEvent<ActivateOrDeactivateBlockNodeEventArgs> { }

    public partial class ActivateOrDeactivateBlockNodeEventArgs : EventArgs
    {
        public string CxsPath { get; set; }

        public bool IsActivate { get; set; }
    }

    /// <summary>The pause button of the batch separation flowsheet was clicked.</summary>
    public partial class BatchSepFlowSheetPauseButtonClickedEvent : CompositePresentationEvent<BatchSepFlowSheetPauseButtonClickedEventArgs> { }

    public partial class BatchSepFlowSheetPauseButtonClickedEventArgs : EventArgs
    {
        public bool IsPaused { get; set; }
    }

    /// <summary>Asks whether the flowsheet context menu may find an object; the handler sets CanExecute.</summary>
    public partial class ContextMenuFindObjectCanExecuteEvent : CompositePresentationEvent<ContextMenuFindObjectCanExecuteEventArgs> { }

    public partial class ContextMenuFindObjectCanExecuteEventArgs : EventArgs
    {
        public bool CanExecute { get; set; }
    }

    /// <summary>The exchange is to be shown for a purpose.</summary>
    public partial class DisplayAspenExchangeEvent : CompositePresentationEvent<DisplayAspenExchangeEventArgs> { }

    public partial class DisplayAspenExchangeEventArgs : EventArgs
    {
        public string PurposeDisplayName { get; set; }
    }

    /// <summary>A page of the exchange is to be shown.</summary>
    public partial class DisplayAspenExchangePageEvent : CompositePresentationEvent<DisplayAspenExchangePageEventArgs> { }

    public partial class DisplayAspenExchangePageEventArgs : EventArgs
    {
        public string url { get; set; }
    }

    /// <summary>Asks whether a data path is a batch process container; the handler sets the answer.</summary>
    public partial class GetIsBatchContainerEvent : CompositePresentationEvent<GetIsBatchContainerEventArgs> { }

    public partial class GetIsBatchContainerEventArgs : EventArgs
    {
        public string DataPath { get; set; }

        public bool IsBatchContainer { get; set; }
    }

    /// <summary>Asks whether a data path lies inside a batch process; the handler sets the answer.</summary>
    public partial class GetIsInBatchContainerEvent : CompositePresentationEvent<GetIsInBatchContainerEventArgs> { }

    public partial class GetIsInBatchContainerEventArgs : EventArgs
    {
        public string DataPath { get; set; }

        public bool IsInBatchContainer { get; set; }
    }

    /// <summary>The find properties dialog is to be opened at a path.</summary>
    public partial class FindPropertiesEvent : CompositePresentationEvent<FindPropertiesEventArgs> { }

    public partial class FindPropertiesEventArgs : EventArgs
    {
        public string Path { get; set; }
    }

    /// <summary>The variable finder is to be opened at a path.</summary>
    public partial class FindVariablesEvent : CompositePresentationEvent<FindVariablesEventArgs> { }

    public partial class FindVariablesEventArgs : EventArgs
    {
        public string Path { get; set; }

        public bool AllowMultipleSeletion { get; set; }

        public bool InputOnly { get; set; }
    }

    /// <summary>The parameters of a regression are to be updated.</summary>
    public partial class RegressionUpdataParametersEvent : CompositePresentationEvent<RegressionUpdataParametersEventArgs> { }

    public partial class RegressionUpdataParametersEventArgs : EventArgs
    {
        public string CurrentRegName { get; set; }
    }

    /// <summary>The named regressions are to be run.</summary>
    public partial class RunRegressionEvent : CompositePresentationEvent<RunRegressionEventArgs> { }

    public partial class RunRegressionEventArgs : EventArgs
    {
        public List<string> RegressionNameList { get; set; }
    }

    /// <summary>The reorder components dialog is to be opened with a component selected.</summary>
    public partial class OpenReorderComponentsDialogEvent : CompositePresentationEvent<OpenReorderComponentsDialogEventArgs> { }

    public partial class OpenReorderComponentsDialogEventArgs : EventArgs
    {
        public string InitialSelectedComponent { get; set; }
    }

    /// <summary>Asks the model category of a block; the handler fills ModelCategory and Succeeded.</summary>
    public partial class GetModelCategoryByBlockNameEvent : CompositePresentationEvent<GetModelCategoryByBlockNameEventArgs> { }

    public partial class GetModelCategoryByBlockNameEventArgs : EventArgs
    {
        public string FullBlockName { get; set; }

        public int ModelCategory { get; set; }

        public bool Succeeded { get; set; }
    }

    /// <summary>Stream properties analysis is enabled or not for the named object.</summary>
    public partial class StreamPropertiesAnalysisEvent : CompositePresentationEvent<StreamPropertiesAnalysisEventArgs> { }

    public partial class StreamPropertiesAnalysisEventArgs : EventArgs
    {
        public string ObjectName { get; set; }

        public bool Enabled { get; set; }
    }

    /// <summary>Asks the model library palette to read its models again.</summary>
    public partial class RefreshModelLibraryEvent : Microsoft.Practices.Composite.Presentation.Events.CompositePresentationEvent<RefreshModelLibraryEventArgs>
    {
    }

    public partial class RefreshModelLibraryEventArgs : System.EventArgs
    {
    }
}

namespace BelneLia.LanroVex.MMControls.CompositeEvents
{
    using System;
    using Microsoft.Practices.Composite.Presentation.Events;

    public partial class NextButtonClickedEventArgs : EventArgs
    {
        public bool Handled { get; set; }

        public object Source { get; set; }
    }
    public partial class NextButtonClickedEvent : CompositePresentationEvent<NextButtonClickedEventArgs> { }
    public partial class EOObjectiveEvent : CompositePresentationEvent<EOObjectiveEventArgs> { }
    public partial class EOModeChangedEventArgs : EventArgs { }
    public partial class EOModeChangedEvent : CompositePresentationEvent<EOModeChangedEventArgs> { }
    public partial class EOScopeEventArgs : EventArgs { }
    public partial class EOScopeEvent : CompositePresentationEvent<EOScopeEventArgs> { }
    public partial class EOVariableListingEventArgs : EventArgs { }
    public partial class EOVariableListingEvent : CompositePresentationEvent<EOVariableListingEventArgs> { }
    public partial class EOVariableQueryCanExecuteEventArgs : EventArgs { }
    public partial class EOVariableQueryCanExecuteEvent : CompositePresentationEvent<EOVariableQueryCanExecuteEventArgs> { }
    public partial class HybridVariableListingEventArgs : EventArgs { }
    public partial class HybridVariableListingEvent : CompositePresentationEvent<HybridVariableListingEventArgs> { }
    public partial class LoadBlockResultsEventArgs : EventArgs { }
    public partial class LoadBlockResultsEvent : CompositePresentationEvent<LoadBlockResultsEventArgs> { }
}

namespace BelneLia.LanroVex.MMControls.CompositeEvents
{
    using System;
    using Microsoft.Practices.Composite.Presentation.Events;

    public partial class EOVariableImportedEventArgs : EventArgs { }
    public partial class EOVariableImportedEvent : CompositePresentationEvent<EOVariableImportedEventArgs> { }
    public partial class RefreshPlotWizardRibbonEvent : CompositePresentationEvent<EventArgs> { }
    public partial class ScriptingConsoleMessageEventArgs : EventArgs
    {
        public string Message { get; set; }
    }
    public partial class ScriptingConsoleMessageEvent : CompositePresentationEvent<ScriptingConsoleMessageEventArgs> { }
    public partial class SynchronizeApplicationAndDashboardEventArgs : EventArgs
    {
        public bool IsActivateEconomicsChecked { get; set; }

        public bool IsAutoEvaluateEconomicsChecked { get; set; }
    }
    public partial class UpdateDashboardStatusArgs : EventArgs
    {
        public string Hint { get; set; }

        public BelneLia.ActivationDashboard.Infrastructure.Controls.StatusControlDisplayMode Mode { get; set; }
    }
}

namespace BelneLia.LanroVex.MMControls.CompositeEvents
{
    /// <summary>What happened to an equation-oriented objective.</summary>
    public enum EOEventOperation
    {
        Add,
        Delete,
        Rename,
        Deleted = Delete,
        Renamed = Rename
    }

    public partial class EOObjectiveEventArgs
    {
        public EOEventOperation Operation { get; set; }
        public string Name { get; set; }
        public string Scope { get; set; }
        public string RunMode { get; set; }
    }

    public partial class LocalUnintsChangedEventArgs
    {
        public bool IsSet { get; set; }
        public string NodePath { get; set; }
        public object Value { get; set; }
    }
}

namespace BelneLia.LanroVex.MMControls.CompositeEvents
{
    using BelneLia.LanroVex.UnmanagedWrapper;

    public partial class AOLSolutionMethodChangedEventArgs
    {
        public AOLSolutionMethodChangedEventArgs() { }

        public AOLSolutionMethodChangedEventArgs(APlusSolutionMethod solutionMethod)
        {
            SolutionMethod = solutionMethod;
        }

        public APlusSolutionMethod SolutionMethod { get; set; }
    }
}

namespace BelneLia.LanroVex.MMControls.CompositeEvents
{
    using Microsoft.Practices.Composite.Presentation.Events;

    /// <summary>How a composite event reaches its subscribers.</summary>
    public enum CompositeEventRoutingStrategy
    {
        OrdinaryEvent
    }

    public static partial class CompositeEventExtensions
    {
        /// <summary>Publishes the payload to the event's subscribers by the routing strategy; an ordinary event goes to all of them.</summary>
        public static void Publish<TPayload>(this CompositePresentationEvent<TPayload> compositeEvent, CompositeEventRoutingStrategy strategy, TPayload payload)
        {
            compositeEvent.Publish(payload);
        }
    }
}
