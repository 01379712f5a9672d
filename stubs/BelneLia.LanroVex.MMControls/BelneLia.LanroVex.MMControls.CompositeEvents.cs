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
    using BelneLia.LanroVex.UnmanagedWrapper;

    /// <summary>Open editors are to store the values being typed.</summary>
    public partial class StoreValueEvent : CompositePresentationEvent<StoreValueEventArgs> { }

    public partial class StoreValueEventArgs : EventArgs { }

    /// <summary>The flowsheet is to show again the objects selected elsewhere.</summary>
    public partial class UpdatedSelectedPFSObjectEvent : CompositePresentationEvent<UpdatedSelectedPFSObjectEventArgs> { }

    public partial class UpdatedSelectedPFSObjectEventArgs : EventArgs { }

    /// <summary>A form asks its host window to close with this result.</summary>
    public partial class CloseFormEvent : CompositePresentationEvent<CloseFormEventArgs> { }

    public partial class CloseFormEventArgs : EventArgs
    {
        public bool? DialogResult { get; set; }
    }

    /// <summary>All open forms are to be refreshed from the case.</summary>
    public partial class UpdateAllEvent : CompositePresentationEvent<UpdateAllEventArgs> { }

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
        public BelneLia.LanroVex.MMControls.Plotting.IPlotValue PlotValue { get; set; }

        public string Title { get; set; }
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

    public partial class AOLSolutionMethodChangedEvent : CompositePresentationEvent<AOLSolutionMethodChangedEventArgs> { }

    public partial class CxsCaseDataUpdatedEvent : CompositePresentationEvent<CxsCaseDataUpdatedEventArgs> { }

    public partial class CxsCaseDataUpdatedEventArgs : EventArgs { }

    public partial class SimChangedEvent : CompositePresentationEvent<SimChangedEventArgs> { }

    public partial class SimChangedEventArgs : EventArgs { }

    public partial class RunEvent : CompositePresentationEvent<RunEventArgs> { }

    public partial class RunEventArgs : EventArgs { }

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

    public partial class NextButtonClickedEventArgs : EventArgs
    {
        public bool Handled { get; set; }

        public object Source { get; set; }
    }
    public partial class NextButtonClickedEvent : CompositePresentationEvent<NextButtonClickedEventArgs> { }
    public partial class EOObjectiveEvent : CompositePresentationEvent<EOObjectiveEventArgs> { }
    public partial class EOModeChangedEvent : CompositePresentationEvent<EOModeChangedEventArgs> { }
    public partial class EOScopeEvent : CompositePresentationEvent<EOScopeEventArgs> { }
    public partial class EOVariableListingEvent : CompositePresentationEvent<EOVariableListingEventArgs> { }
    public partial class EOVariableQueryCanExecuteEvent : CompositePresentationEvent<EOVariableQueryCanExecuteEventArgs> { }
    public partial class HybridVariableListingEvent : CompositePresentationEvent<HybridVariableListingEventArgs> { }
    public partial class LoadBlockResultsEvent : CompositePresentationEvent<LoadBlockResultsEventArgs> { }

    public partial class EOVariableImportedEventArgs : EventArgs { }
    public partial class EOVariableImportedEvent : CompositePresentationEvent<EOVariableImportedEventArgs> { }
    public partial class ScriptingConsoleMessageEventArgs : EventArgs
    {
        public string Message { get; set; }
    }
    public partial class ScriptingConsoleMessageEvent : CompositePresentationEvent<ScriptingConsoleMessageEventArgs> { }
    /// <summary>A form or tab that a script waits for has loaded.</summary>
    public partial class UnblockScriptingEventArgs : EventArgs { }
    public partial class UnblockScriptingEvent : CompositePresentationEvent<UnblockScriptingEventArgs> { }
    /// <summary>What happened to an equation-oriented objective.</summary>
    public enum EOEventOperation
    {
        Add,
        Delete,
        Rename,
        Deleted = Delete,
        Renamed = Rename
    }

    public partial class EOObjectiveEventArgs : EventArgs     {
        public EOEventOperation Operation { get; set; }
        public string Name { get; set; }
        public string Scope { get; set; }
        public string RunMode { get; set; }
    }

    public partial class LocalUnintsChangedEventArgs : EventArgs     {
        public bool IsSet { get; set; }
        public string NodePath { get; set; }
        public object Value { get; set; }
    }

    public partial class AOLSolutionMethodChangedEventArgs : EventArgs     {
        public AOLSolutionMethodChangedEventArgs() { }

        public AOLSolutionMethodChangedEventArgs(APlusSolutionMethod solutionMethod)
        {
            SolutionMethod = solutionMethod;
        }

        public APlusSolutionMethod SolutionMethod { get; set; }
    }

    /// <summary>Which dialog the exchanger form shows when it sizes a converted exchanger.</summary>
    public enum HeatXConvertRigorousDialogType
    {
        NA,
        ImportEDR,
        SizeInteractively
    }

    /// <summary>An exchanger block to size (or ready to be sized) in the rigorous model.</summary>
    public partial class ExchangerSizeEventArgs : EventArgs
    {
        public string BlockPath { get; set; }

        public string ApplicationName { get; set; }

        public string TemplateFilePath { get; set; }

        public string ImportFilePath { get; set; }

        public bool ImportEDR { get; set; }

        public HeatXConvertRigorousDialogType DialogType { get; set; }
    }
    public partial class ExchangerReadyToSizeEvent : CompositePresentationEvent<ExchangerSizeEventArgs> { }
    public partial class ExchangerSizeEvent : CompositePresentationEvent<ExchangerSizeEventArgs> { }

    /// <summary>An exchanger block to take back from the rigorous to the simple model.</summary>
    public partial class ExchangerRevertEventArgs : EventArgs
    {
        public string BlockPath { get; set; }

        public string ApplicationName { get; set; }

        public bool TransferUA { get; set; }

        public bool TransferToShortCut { get; set; }
    }
    public partial class ExchangerRevertEvent : CompositePresentationEvent<ExchangerRevertEventArgs> { }

    public partial class ViewDataRefreshQueryEvent : CompositePresentationEvent<ViewDataRefreshQueryEventArgs> { }

    public partial class ViewDataRefreshQueryEventArgs : EventArgs
    {
        public static new readonly ViewDataRefreshQueryEventArgs Empty = new ViewDataRefreshQueryEventArgs();
    }
    public partial class RefreshPlotWizardRibbonEvent : CompositePresentationEvent<RefreshPlotWizardRibbonEventArgs> { }
    public partial class RefreshPlotWizardRibbonEventArgs : EventArgs { }

    public partial class ViewUpdateDisplayEvent : CompositePresentationEvent<UpdateDisplayEventArgs> { }

    public partial class CloseSpecifiedFormEvent : CompositePresentationEvent<CloseSpecifiedFormEventArgs> { }
    /// <summary>Which forms to close: those matching every value given.</summary>
    public partial class CloseSpecifiedFormEventArgs : EventArgs
    {
        public string FormProgId { get; set; }

        public string FormKey { get; set; }

        public string Header { get; set; }

        public Type FormType { get; set; }
    }

    /// <summary>How a form asked for is shown.</summary>
    public enum DisplayFormMode
    {
        Form,
        PlotWizard
    }

    public partial class DisplayFormEvent : CompositePresentationEvent<DisplayFormEventArgs> { }
    public partial class DisplayFormEventArgs : EventArgs
    {
        private readonly System.Collections.Generic.Dictionary<string, object> _parameters = new System.Collections.Generic.Dictionary<string, object>();

        public DisplayFormMode DisplayMode { get; set; }

        public System.Collections.Generic.Dictionary<string, object> Parameters { get { return _parameters; } }

        public string FormProgId { get; set; }

        public Type FormType { get; set; }

        public string ShortName { get; set; }

        public bool IsRunInModalMode { get; set; }
    }

    public partial class GetUserInputEvent : CompositePresentationEvent<GetUserInputEventArgs> { }
    /// <summary>Asks the user for one id; the answer comes back in InputValue.</summary>
    public partial class GetUserInputEventArgs : EventArgs
    {
        public string Message { get; set; }

        public string Title { get; set; }

        public object InputValue { get; set; }

        public int InputMask { get; set; }

        public int MaxTextLength { get; set; }

        public bool? DialogResult { get; set; }
    }

    public partial class GetCustomUserInputEvent : CompositePresentationEvent<GetCustomUserInputEventArgs> { }
    public partial class GetCustomUserInputEventArgs : EventArgs
    {
        /// <summary>The custom inputs a form asks for.</summary>
        public enum CustomAction
        {
            NewUtility
        }

        public CustomAction CustomUserAction { get; set; }

        public System.Collections.Generic.IDictionary<string, object> Parameters { get; set; }

        public object InputValue { get; set; }

        public object OtherInput { get; set; }

        public bool? DialogResult { get; set; }
    }

    public partial class GoToNodeEvent : CompositePresentationEvent<GoToNodeEventArgs> { }
    /// <summary>Asks to show the form of a node, by its path.</summary>
    public partial class GoToNodeEventArgs : EventArgs
    {
        public string Path { get; set; }

        public bool UseNewTab { get; set; }

        public string TabName { get; set; }

        public bool IsSucceeded { get; set; }
    }

    public partial class ComboF4KeyDownEvent : CompositePresentationEvent<EventArgs> { }

    public partial class DisplayPlotWizardEvent : CompositePresentationEvent<DisplayPlotWizardEventArgs> { }
    /// <summary>Asks to show a plot wizard's plot.</summary>
    public partial class DisplayPlotWizardEventArgs : EventArgs
    {
        public string PlotType { get; set; }

        public string TagID { get; set; }

        public string Title { get; set; }

        public string NodePath { get; set; }

        public string WizardPlotProgId { get; set; }

        public string PersistXML { get; set; }

        public bool? DeleteDuplicate { get; set; }
    }

    public partial class GetDocumentActiveModeEvent : CompositePresentationEvent<GetDocumentActiveModeEventArgs> { }
    public partial class GetDocumentActiveModeEventArgs : EventArgs
    {
        public string ActiveMode { get; set; }

        public string NavigationGroupToSelect { get; set; }
    }

    public partial class DisplayOrReDisplayFormEvent : CompositePresentationEvent<DisplayOrReDisplayFormEventArgs> { }
    public partial class DisplayOrReDisplayFormEventArgs : EventArgs
    {
        public string Path { get; set; }

        public bool IsSucceeded { get; set; }
    }

    public partial class ShowStreamGroupsEvent : CompositePresentationEvent<ShowStreamGroupsEventArgs> { }
    public partial class ShowStreamGroupsEventArgs : EventArgs
    {
        public string StreamGroupName { get; set; }
    }

    public partial class CustomUnitsChangedEvent : CompositePresentationEvent<CustomUnitsChangedEventArgs> { }
    public partial class CustomUnitsChangedEventArgs : EventArgs { }

    public partial class AOLAPlusCustomUnitsChangedEvent : CompositePresentationEvent<AOLAPlusCustomUnitsChangedEventArgs> { }
    public partial class AOLAPlusCustomUnitsChangedEventArgs : EventArgs { }

    public partial class ResultsAvailableEvent : CompositePresentationEvent<ResultsAvailableEventArgs> { }
    public partial class ResultsAvailableEventArgs : EventArgs
    {
        public bool? Available { get; set; }
    }
    public partial class EOModeChangedEventArgs : EventArgs
    {
        public string Scope { get; set; }

        public string Mode { get; set; }
    }
    public partial class EOScopeEventArgs : EventArgs
    {
        public string Operation { get; set; }

        public string Name1 { get; set; }

        public string Name2 { get; set; }
    }

    /// <summary>The variable field whose browse button asks for a list of variables.</summary>
    public partial class EditBrowseInfo
    {
        public object Editor { get; set; }
    }
    public partial class EOVariableListingEventArgs : EventArgs
    {
        public EditBrowseInfo EditBrowse { get; set; }

        public bool? DialogResult { get; set; }
    }
    public partial class EOVariableQueryCanExecuteEventArgs : EventArgs
    {
        public EditBrowseInfo EditBrowse { get; set; }

        public bool CanExecute { get; set; }
    }
    public partial class HybridVariableListingEventArgs : EventArgs
    {
        public EditBrowseInfo EditBrowse { get; set; }

        public bool? DialogResult { get; set; }
    }
    public partial class LoadBlockResultsEventArgs : EventArgs
    {
        public string[] BlockIDs { get; set; }
    }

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

namespace BelneLia.LanroVex.MMControls
{
    /// <summary>The event aggregator of one form: its events are its own.</summary>
    public partial class RoutingEventAggregator : Microsoft.Practices.Composite.Presentation.Events.EventAggregator
    {
    }
}
