// Stand-in for the maker's infrastructure events (BelneLia.LanroVex.Infrastructure.Events): event
// types and their payloads.
using System;
using System.Collections.Generic;
using Microsoft.Practices.Composite.Presentation.Events;

namespace BelneLia.LanroVex.Infrastructure.Events
{
    using System;
    using Microsoft.Practices.Composite.Presentation.Events;
    using System.Collections.Generic;
    using System.Windows.Media;

    /// <summary>The document's dirty flag is to be set or cleared.</summary>
    public partial class SetDocumentDirtyEvent : CompositePresentationEvent<SetDocumentDirtyEventArg> { }

    public partial class SetDocumentDirtyEventArg : EventArgs
    {
        public bool DirtyFlag { get; set; }

        public string Source { get; set; }
    }

    /// <summary>The stream results are to be rebuilt.</summary>
    public partial class StreamResultsEvent : CompositePresentationEvent<StreamResultsEventArgs> { }

    public partial class StreamResultsEventArgs : EventArgs { }

    /// <summary>The start page's news settings changed.</summary>
    public partial class StartupDialogParametersChangedEvent : CompositePresentationEvent<EventArgs> { }

    /// <summary>The automatic economic evaluation was turned on or off.</summary>
    public partial class EconomicAutoEvaluateChangedEvent : CompositePresentationEvent<EventArgs> { }

    /// <summary>The flowsheet grid settings changed.</summary>
    public partial class GridSettingsChangedEvent : CompositePresentationEvent<GridSettingsChangedEventArgs> { }

    public partial class GridSettingsChangedEventArgs : EventArgs { }

    /// <summary>The default line style of material streams changed.</summary>
    public partial class MaterialStreamDefaultLineStyleChangedEvent : CompositePresentationEvent<MaterialStreamDefaultLineStyleChangedEventArgs> { }

    public partial class MaterialStreamDefaultLineStyleChangedEventArgs : EventArgs { }

    /// <summary>The property sets shown on the flowsheet changed.</summary>
    public partial class FlowsheetCustomPropSetChangedEvent : CompositePresentationEvent<FlowsheetCustomPropSetChangedEventArgs> { }

    public partial class FlowsheetCustomPropSetChangedEventArgs : EventArgs { }

    /// <summary>The flowsheet's animation flag changed.</summary>
    public partial class PFSUpdateAnimateFlagEvent : CompositePresentationEvent<EventArgs> { }

    /// <summary>An object of the model was renamed.</summary>
    public partial class ObjectRenameEventArgs : EventArgs
    {
        public ObjectRenameEventArgs(string objectType, string oldName, string newName, object data)
        {
            ObjectType = objectType;
            OldName = oldName;
            NewName = newName;
            Data = data;
        }

        public string ObjectType { get; private set; }

        public string OldName { get; private set; }

        public string NewName { get; private set; }

        public object Data { get; private set; }

        public object Sender { get; set; }

        public string Path { get; set; }
    }

    /// <summary>An object of the model was deleted.</summary>
    public partial class ObjectDeleteEventArgs : EventArgs
    {
        public ObjectDeleteEventArgs(string objectType, string name)
        {
            ObjectType = objectType;
            Name = name;
        }

        public string ObjectType { get; private set; }

        public string Name { get; private set; }

        public object Sender { get; set; }
    }

    /// <summary>Blocks and streams of the flowsheet were moved into another hierarchy.</summary>
    public partial class MoveSelectionEventArgs : EventArgs
    {
        public MoveSelectionEventArgs(Dictionary<string, bool> movedBlocks, List<string> movedStreams, string targetHierarchy, int hierarchyType)
        {
            MovedBlocks = movedBlocks;
            MovedStreams = movedStreams;
            TargetHierarchy = targetHierarchy;
            HierarchyType = hierarchyType;
        }

        /// <summary>The moved blocks' old paths, each with whether it had children.</summary>
        public Dictionary<string, bool> MovedBlocks { get; private set; }

        public List<string> MovedStreams { get; private set; }

        public string TargetHierarchy { get; private set; }

        public int HierarchyType { get; private set; }
    }

    /// <summary>The global unit set changed from one set to another.</summary>
    public partial class GlobalUnitSetChangedEventArgs : EventArgs
    {
    }

    public partial class ObjectRenameEvent : CompositePresentationEvent<ObjectRenameEventArgs>
    {
    }

    public partial class ObjectDeleteEvent : CompositePresentationEvent<ObjectDeleteEventArgs>
    {
    }

    public partial class MoveSelectionEvent : CompositePresentationEvent<MoveSelectionEventArgs>
    {
    }

    public partial class GlobalUnitSetChangedEvent : CompositePresentationEvent<GlobalUnitSetChangedEventArgs>
    {
    }

    /// <summary>A thermodynamic data consistency test started or finished.</summary>
    public partial class TDEConsistencyCheckEvent : CompositePresentationEvent<TDEConsistencyCheckEventArgs> { }

    public partial class TDEConsistencyCheckEventArgs : EventArgs
    {
        public TDEConsistencyCheckEventArgs(bool runConsistencyCompleted)
        {
            RunConsistencyCompleted = runConsistencyCompleted;
        }

        public bool RunConsistencyCompleted { get; private set; }
    }

    /// <summary>A help topic is to be shown.</summary>
    public partial class ShowHtmlHelpEvent : CompositePresentationEvent<ShowHtmlHelpEventArgs> { }

    public partial class ShowHtmlHelpEventArgs : EventArgs
    {
        public ShowHtmlHelpEventArgs(string topicPath, int topicId)
        {
            TopicPath = topicPath;
            TopicId = topicId;
        }

        public string TopicPath { get; private set; }

        public int TopicId { get; private set; }

        /// <summary>The help file and the topic's code in it, where the help is asked for by file.</summary>
        public string HelpFile { get; set; }

        public int? HelpCode { get; set; }
    }

    public partial class CostingStatusUpdatedEvent : CompositePresentationEvent<EventArgs> { }
    /// <summary>The simulation's data share has new values (after a run step, a load or a change).</summary>
    public partial class AdsDataUpdatedEvent : CompositePresentationEvent<AdsDataUpdatedEventArgs> { }
    public partial class AdsDataUpdatedEventArgs : EventArgs { }
    /// <summary>Custom tables embedded in the flowsheet are to store the values being typed.</summary>
    public partial class PFSEmbeddedCustomTableStoreValueEvent : CompositePresentationEvent<PFSEmbeddedCustomTableStoreValueEventArgs> { }
    public partial class PFSEmbeddedCustomTableStoreValueEventArgs : EventArgs { }
    public partial class FileDropEventArg : EventArgs
    {
        public string[] DropFiles { get; set; }
    }
    public partial class FileDropEvent : CompositePresentationEvent<FileDropEventArg> { }
    public partial class NavigateToEventArgs : EventArgs
    {
        public string Group { get; set; }

        public string Path { get; set; }

        public string TabName { get; set; }

        public bool UseNewTab { get; set; }

        public BelneLia.Visualisation.CommonShell.ScreenLocation? InitialLocation { get; set; }

        public bool IsSucceeded { get; set; }
    }
    public partial class NavigateToEvent : CompositePresentationEvent<NavigateToEventArgs> { }
    public partial class NavigateToResultSummaryEquipmentTabEventArgs : EventArgs
    {
        public string TabName { get; set; }

        public bool UseNewTab { get; set; }
    }
    public partial class NavigateToResultSummaryEquipmentTabEvent : CompositePresentationEvent<NavigateToResultSummaryEquipmentTabEventArgs> { }
    public partial class ObjectSelectedEventArgs : EventArgs
    {
        public string ModelType { get; set; }

        public string ObjectName { get; set; }

        public string ObjectNavigatorPath { get; set; }

        public int ObjectType { get; set; }
    }
    public partial class ObjectSelectedEvent : CompositePresentationEvent<ObjectSelectedEventArgs> { }
    public partial class RequestSaveDataShareEvent : CompositePresentationEvent<EventArgs> { }
    public partial class ContextMenuFindObjectEventArgs : EventArgs
    {
        public string TargetNodePath { get; set; }
    }
    public partial class ContextMenuFindObjectEvent : CompositePresentationEvent<ContextMenuFindObjectEventArgs> { }
    public partial class CopyPureComponentParametersEventArgs : EventArgs
    {
        public IEnumerable<string> ParametrList { get; set; }

        public string CurrentParameter { get; set; }
    }
    public partial class CopyPureComponentParametersEvent : CompositePresentationEvent<CopyPureComponentParametersEventArgs> { }
    public partial class CopyPureScalarParametersEventArgs : EventArgs { }
    public partial class CopyPureScalarParametersEvent : CompositePresentationEvent<CopyPureScalarParametersEventArgs> { }
    public partial class ObjectDeletedAnywhereEventArgs : EventArgs
    {
        public ObjectDeletedAnywhereEventArgs(string objectFullPath)
        {
            ObjectFullPath = objectFullPath;
        }

        public string ObjectFullPath { get; private set; }

        public string DeletedObjectPath
        {
            get { return ObjectFullPath; }
        }

        /// <summary>Whether the path is the deleted object's or lies below it.</summary>
        public bool IsCxsPathImpacted(string path)
        {
            return path != null && ObjectFullPath != null && (path == ObjectFullPath || path.StartsWith(ObjectFullPath + ".", StringComparison.Ordinal));
        }
    }
    public partial class ObjectDeletedAnywhereEvent : BelneLia.Visualisation.CommonShell.RoutedCompositePresentationEvent<ObjectDeletedAnywhereEventArgs> { }
    public partial class ObjectRenamedAnywhereEventArgs : EventArgs
    {
        /// <summary>The payload of a rename from the object's old and new full paths: the old path, and the last part of each as the names.</summary>
        public static ObjectRenamedAnywhereEventArgs Create(string oldObjectFullPath, string newObjectFullPath)
        {
            return new ObjectRenamedAnywhereEventArgs
            {
                OldPath = oldObjectFullPath,
                OldName = LastPart(oldObjectFullPath),
                NewName = LastPart(newObjectFullPath)
            };
        }

        private static string LastPart(string path)
        {
            return path == null ? null : path.Substring(path.LastIndexOf('.') + 1);
        }

        public string OldPath { get; set; }

        public string OldName { get; set; }

        public string NewName { get; set; }

        /// <summary>Whether the path is the renamed object's or lies below it.</summary>
        public bool IsCxsPathImpacted(string path)
        {
            return path != null && OldPath != null && (path == OldPath || path.StartsWith(OldPath + ".", StringComparison.Ordinal));
        }

        /// <summary>The path with the renamed object's old name replaced by its new one.</summary>
        public string GetNewPathAfterRenamed(string path)
        {
            if (!IsCxsPathImpacted(path))
                return path;
            string newObjectPath = OldPath.Substring(0, OldPath.Length - OldName.Length) + NewName;
            return newObjectPath + path.Substring(OldPath.Length);
        }
    }
    public partial class ObjectRenamedAnywhereEvent : BelneLia.Visualisation.CommonShell.RoutedCompositePresentationEvent<ObjectRenamedAnywhereEventArgs> { }
    public partial class TDEMixDataEventArgs : EventArgs
    {
        public string Comp1 { get; set; }

        public string Comp2 { get; set; }

        public int DataID { get; set; }

        public int DataType { get; set; }

        public int Results { get; set; }
    }
    public partial class RetrieveTDEMixDataEvent : CompositePresentationEvent<TDEMixDataEventArgs> { }
    public partial class TDEPureDataEventArgs : EventArgs
    {
        public string Name { get; set; }

        public string Formula { get; set; }

        public int Results { get; set; }

        public int iHasAntoine { get; set; }

        public int iHasCpCoe { get; set; }

        public int iHasCpData { get; set; }

        public int iHasLiqRho { get; set; }

        public int iHasMolStru { get; set; }

        public int iHasVapPres { get; set; }

        public int iHasscale { get; set; }
    }
    public partial class RetrieveTDEPureDataEvent : CompositePresentationEvent<TDEPureDataEventArgs> { }
    public partial class TDETernaryDataEventArgs : EventArgs
    {
        public string Comp1 { get; set; }

        public string Comp2 { get; set; }

        public string Comp3 { get; set; }

        public int DataID { get; set; }

        public int DataType { get; set; }

        public int Results { get; set; }
    }
    public partial class RetrieveTDETernaryDataEvent : CompositePresentationEvent<TDETernaryDataEventArgs> { }
    public partial class RibbonTabsRequestingEventArgs : EventArgs
    {
        public Infragistics.Windows.Ribbon.RibbonTabItem[] ContextualRibbonTabs { get; set; }

        public object Tag { get; set; }
    }
    public partial class RibbonTabsRequestingEvent : CompositePresentationEvent<RibbonTabsRequestingEventArgs> { }
    public partial class StreamTablePrintEventArgs : EventArgs { }
    public partial class StreamTablePrintEvent : CompositePresentationEvent<StreamTablePrintEventArgs> { }
    public partial class FlowsheetControlUndoRedoEventArgs : EventArgs
    {
        public FlowsheetControlUndoRedoEventArgs(string undoItems, string redoItems, string undoRedoScreenType)
        {
            UndoItems = undoItems;
            RedoItems = redoItems;
            UndoRedoScreenType = undoRedoScreenType;
        }

        public string UndoItems { get; set; }

        public string RedoItems { get; set; }

        public string UndoRedoScreenType { get; set; }
    }
    public partial class FlowsheetControlUndoRedoEvent : CompositePresentationEvent<FlowsheetControlUndoRedoEventArgs> { }
    public partial class ModelLibraryUndoRedoEventArgs : EventArgs
    {
        public string UndoItems { get; set; }

        public string RedoItems { get; set; }

        public string UndoRedoScreenType { get; set; }
    }
    public partial class ModelLibraryUndoRedoEvent : CompositePresentationEvent<ModelLibraryUndoRedoEventArgs> { }
    /// <summary>
    /// A context menu item of a flowsheet was loaded: the flowsheet that handles its command says
    /// whether it can run and what runs it.
    /// </summary>
    public partial class PFSContextMenuItemLoadedEventArgs : EventArgs
    {
        public string Subject { get; set; }

        public int CommandID { get; set; }

        public bool CanExecute { get; set; }

        public Action<PFSContextMenuItemLoadedEventArgs> ExecutedAction { get; set; }

        public bool Handled { get; set; }
    }
    public partial class PFSContextMenuItemLoadedEvent : CompositePresentationEvent<PFSContextMenuItemLoadedEventArgs> { }

    public partial class AOLExitEventArgs : EventArgs { }
    public partial class AOLExitEvent : CompositePresentationEvent<AOLExitEventArgs> { }
    public partial class AOLShowAITrainingScreenEventArgs : EventArgs { }
    public partial class AOLShowAITrainingScreenEvent : CompositePresentationEvent<AOLShowAITrainingScreenEventArgs> { }
    public partial class FlowsheetControlUndoRedoExecuteEventArgs : EventArgs
    {
        public FlowsheetControlUndoRedoExecuteEventArgs(string actionType, string stepType, int curIndex, object activeScreen)
        {
            ActionType = actionType;
            StepType = stepType;
            CurIndex = curIndex;
            ActiveScreen = activeScreen;
        }

        /// <summary>"Undo" or "Redo".</summary>
        public string ActionType { get; private set; }

        /// <summary>"OneStep", "Steps" or "ScreenChanged".</summary>
        public string StepType { get; private set; }

        public int CurIndex { get; private set; }

        public object ActiveScreen { get; private set; }
    }

    public partial class FlowsheetControlUndoRedoExecuteEvent : CompositePresentationEvent<FlowsheetControlUndoRedoExecuteEventArgs> { }
    public partial class ModelLibraryUndoRedoExecuteEventArgs : EventArgs
    {
        public ModelLibraryUndoRedoExecuteEventArgs(string action, string mode, int index, object screen)
        {
            Action = action;
            Mode = mode;
            Index = index;
            Screen = screen;
        }

        public string Action { get; private set; }

        public string Mode { get; private set; }

        public int Index { get; private set; }

        public object Screen { get; private set; }
    }
    public partial class ModelLibraryUndoRedoExecuteEvent : CompositePresentationEvent<ModelLibraryUndoRedoExecuteEventArgs> { }
    public partial class ModelLibrarySaveEventArgs : EventArgs { }
    public partial class ModelLibrarySaveEvent : CompositePresentationEvent<ModelLibrarySaveEventArgs> { }
    public partial class NavigateTreeNodeActivateOrDeactivateEventArgs : EventArgs
    {
        public NavigateTreeNodeActivateOrDeactivateEventArgs(string nodeFlowsheetSubject)
        {
            NodeFlowsheetSubject = nodeFlowsheetSubject;
        }

        /// <summary>The flowsheet level of the node that was activated or deactivated.</summary>
        public string NodeFlowsheetSubject { get; private set; }
    }
    public partial class NavigateTreeNodeActivateOrDeactivateEvent : CompositePresentationEvent<NavigateTreeNodeActivateOrDeactivateEventArgs> { }
    public partial class RequestingClosingEventArgs : EventArgs
    {
        public bool StopClosing { get; set; }
    }
    public partial class RequestingClosingEvent : CompositePresentationEvent<RequestingClosingEventArgs> { }
    public partial class RetrieveUndoRedoDataEventArgs : EventArgs
    {
        public RetrieveUndoRedoDataEventArgs(object activeScreen)
        {
            ActiveScreen = activeScreen;
        }

        public object ActiveScreen { get; private set; }
    }
    public partial class RetrieveUndoRedoDataEvent : CompositePresentationEvent<RetrieveUndoRedoDataEventArgs> { }
    public partial class UpdateModelPaletteEvent : CompositePresentationEvent<EventArgs> { }
    public partial class FlowsheetOptionChangedEventArgs : EventArgs { }
    public partial class FlowsheetOptionChangedEvent : CompositePresentationEvent<FlowsheetOptionChangedEventArgs> { }
    public partial class SetDataGridCageEventArgs
    {
        public string CageKey { get; set; }
        public int Rows { get; set; }
        public int Columns { get; set; }
        public int HeaderHeight { get; set; }
        public int[] RowsHeightArray { get; set; }
        public int[] ColumnsWidthArray { get; set; }
        public string[] ColumnsLabelArray { get; set; }
        public string[] Contents { get; set; }
        public int[] Align { get; set; }
        public int[] Style { get; set; }
        public bool Successful { get; set; }
    }

    public partial class DisposeDataGridCageEventArgs
    {
        public string CageKey { get; set; }
    }

    public partial class SetupDataGridCageEventArgs
    {
        public string CageKey { get; set; }
    }
    public partial class BirdcageEventArgs
    {
        public object CustomForm { get; set; }
        public object CustomFormImage { get; set; }
        public string MainNodePath { get; set; }
        public string Path { get; set; }
        public bool ShowAsIcon { get; set; }
    }
    /// <summary>What is asked of the cost blocks of a partial flowsheet.</summary>
    public enum CostAction
    {
        LoadAndEvaluate,
        Highlight,
        UnHighlight
    }

    public partial class ShowPartialFlowsheetCostBlocksEventArgs
    {
        public ShowPartialFlowsheetCostBlocksEventArgs(string[] arrayofBlockIds, bool skipCalculation, CostAction eeAction)
        {
            ArrayofBlockIds = arrayofBlockIds;
            SkipCalculation = skipCalculation;
            EEAction = eeAction;
        }

        public string[] ArrayofBlockIds { get; set; }
        public CostAction EEAction { get; set; }
        public bool SkipCalculation { get; set; }
    }

    public partial class StreamSummaryFormPlaceOnFlowsheetEventArgs
    {
        public object StreamSummaryForm { get; set; }
        public object StreamSummaryFormImage { get; set; }
        public string MainNodePath { get; set; }
        public bool ShowAsIcon { get; set; }
    }

    public partial class CustomFormPlaceOnFlowsheetEventArgs
    {
        public object CustomForm { get; set; }
        public object CustomFormImage { get; set; }
        public string MainNodePath { get; set; }
        public bool ShowAsIcon { get; set; }
    }

    public partial class PFSContextMenuItemBlockTypeRetrieveEventArgs
    {
        public string BlockType { get; set; }
        public string NavigatorPath { get; set; }
        public string NodePath { get; set; }
        public int NodeType { get; set; }
    }

    public partial class RMBObjectSelectedEventArgs
    {
        public RMBObjectSelectedEventArgs() { }

        public RMBObjectSelectedEventArgs(int objectType, string objectPath, string objectModelTypeName)
        {
            ObjectType = objectType;
            ObjectPath = objectPath;
            ObjectModelTypeName = objectModelTypeName;
        }

        public string ObjectModelTypeName { get; set; }
        public string ObjectPath { get; set; }
        public int ObjectType { get; set; }
    }

    public partial class PSVGetObjectStatusCodeEventArgs
    {
        public string ObjectPath { get; set; }
        public bool PSVMode { get; set; }
        public int StatusCode { get; set; }
    }

    public partial class FODFindObjectInFlowsheetEventArgs
    {
        public string FlowsheetSubject { get; set; }
        public int ObjectClass { get; set; }
        public string ObjectName { get; set; }
    }

    public partial class FODOpenFormInPSVEventArgs
    {
        public object CommandID { get; set; }
        public string ModelType { get; set; }
        public string NavigationPath { get; set; }
        public string ObjectName { get; set; }
    }

    public partial class RefreshPFSStreamEventArgs : EventArgs
    {
        public List<string> StreamNames { get; set; }
    }

    public partial class FODSelectObjectInFlowsheetEventArgs : EventArgs
    {
        public string FlowsheetSubject { get; set; }
        public string ObjectName { get; set; }
        public int ObjectClass { get; set; }
    }

    public partial class AOLBeforeOpenCompoundFileEventArgs
    {
        public string FileFullName { get; set; }
    }

    public partial class AOLAfterOpenCompoundFileEventArgs
    {
        public string FileFullName { get; set; }
        public string ExtractedDirectoryPathForHysys { get; set; }
    }

    public partial class AOLBeforeSaveCompoundFileEventArgs
    {
        public string FileFullName { get; set; }
    }

    public partial class AOLAfterSaveCompoundFileEventArgs
    {
        public string FileFullName { get; set; }
    }

    public partial class ActiveModeChangedEventArg
    {
        public BelneLia.LanroVex.Infrastructure.ProblemModes NewMode { get; set; }
    }

    public partial class AddFlowsheetSectionEventArgs
    {
        public string FlowsheetSectionPath { get; set; }
    }

    public partial class AspenProcessManualEventArgs
    {
        public string BlockType { get; set; }
    }

    public partial class FlowsheetSectionChangedEventArgs
    {
        public string FlowsheetSubject { get; set; }
    }

    public partial class GetAllSectionNamesEventArgs
    {
        public IEnumerable<string> SectionNames { get; set; }
    }

    public partial class GetPropertySIUnitsEventArgs
    {
        public string PropertyName { get; set; }
        public string Units { get; set; }
    }

    public partial class GetSelectedStreamsInStreamGroupEventArgs
    {
        public string GroupName { get; set; }
        public IEnumerable<string> SelectedStreams { get; set; }
    }

    public partial class GetStreamSummaryTemplateNamesEventArgs
    {
        public IList<string> TemplateNames { get; set; }
    }

    public partial class HierarchyBlockRenameEventArgs
    {
        public HierarchyBlockRenameEventArgs() { }

        public HierarchyBlockRenameEventArgs(string oldFlowsheetSubject, string newFlowsheetSubject)
        {
            OldFlowsheetSubject = oldFlowsheetSubject;
            NewFlowsheetSubject = newFlowsheetSubject;
        }

        public string OldFlowsheetSubject { get; set; }
        public string NewFlowsheetSubject { get; set; }
    }

    public partial class IsIPEInstalledRetrieveEventArgs
    {
        public bool IsIPEInstalled { get; set; }
    }

    public partial class IsNormalRunEventArgs
    {
        public bool IsSet { get; set; }
        public bool IsNormalRun { get; set; }
    }

    public partial class PFSContextMenuItemIconRetrieveEventArgs
    {
        public string ItemType { get; set; }
        public ImageSource StatusImage { get; set; }
    }

    public partial class PSVDeleteFromTreeViewEventArgs
    {
        public PSVDeleteFromTreeViewEventArgs() { }

        public PSVDeleteFromTreeViewEventArgs(string streamFullPath, string psvName)
        {
            StreamFullPath = streamFullPath;
            PSVName = psvName;
        }

        public string StreamFullPath { get; set; }
        public string PSVName { get; set; }
    }
    public partial class AOLSaveAsEventArgs
    {
        public AOLSaveAsEventArgs() { }

        public AOLSaveAsEventArgs(string fileName)
        {
            FileName = fileName;
        }

        public string FileName { get; set; }
    }

    public partial class CustomFormDeleteEventArgs
    {
        public CustomFormDeleteEventArgs() { }

        public CustomFormDeleteEventArgs(string flowsheetSubject, string customFormPath)
        {
            FlowsheetSubject = flowsheetSubject;
            CustomFormPath = customFormPath;
        }

        public string FlowsheetSubject { get; set; }
        public string CustomFormPath { get; set; }
    }

    public partial class CustomFormRenameEventArgs
    {
        public CustomFormRenameEventArgs() { }

        public CustomFormRenameEventArgs(string flowsheetSubject, string customFormOldPath, string customFormNewPath)
        {
            FlowsheetSubject = flowsheetSubject;
            CustomFormOldPath = customFormOldPath;
            CustomFormNewPath = customFormNewPath;
        }

        public string FlowsheetSubject { get; set; }
        public string CustomFormOldPath { get; set; }
        public string CustomFormNewPath { get; set; }
    }

    /// <summary>Asks for the scope of the equipment to size.</summary>
    public partial class SizeScopeEvent : CompositePresentationEvent<SizeScopeEventArgs> { }
    public partial class SizeScopeEventArgs : EventArgs
    {
        public IEnumerable<string> AllEquipments { get; set; }

        public IEnumerable<string> AllEquipmentsOnCurrentTab { get; set; }

        public IEnumerable<string> SelectedEquipments { get; set; }
    }

    /// <summary>Asks for the scope of the equipment to evaluate.</summary>
    public partial class EvaluateScopeEvent : CompositePresentationEvent<EvaluateScopeEventArgs> { }
    public partial class EvaluateScopeEventArgs : EventArgs
    {
        public IEnumerable<string> AllEquipments { get; set; }

        public IEnumerable<string> AllEquipmentsOnCurrentTab { get; set; }

        public IEnumerable<string> SelectedEquipments { get; set; }
    }

    /// <summary>The flowsheet was locked or unlocked.</summary>
    public partial class LockFlowsheetEvent : CompositePresentationEvent<LockFlowsheetEventArgs> { }

    public partial class LockFlowsheetEventArgs : EventArgs
    {
        public LockFlowsheetEventArgs(bool lockFlowsheetFlag) { LockFlowsheetFlag = lockFlowsheetFlag; }

        public bool LockFlowsheetFlag { get; set; }
    }

    /// <summary>The layout of a custom form embedded in a flowsheet changed.</summary>
    public partial class CustomFormLayoutChangedEvent : CompositePresentationEvent<CustomFormLayoutChangedEventArgs> { }

    public partial class CustomFormLayoutChangedEventArgs : EventArgs
    {
        public string FlowsheetSubject { get; set; }
        public string CustomFormPath { get; set; }
    }

    /// <summary>The data of a form embedded in a flowsheet changed.</summary>
    public partial class EmbeddedWPFFormDataChangedEvent : CompositePresentationEvent<EmbeddedWPFFormDataChangedEventArgs> { }

    public partial class EmbeddedWPFFormDataChangedEventArgs : EventArgs
    {
        public string MainNodePath { get; set; }
        public BelneLia.LanroVex.IPfsFlowsheetLib.EmbeddedActiveObjectType otype { get; set; }
    }

    /// <summary>The flowsheet's context menu closed.</summary>
    public partial class PFSContextMenuClosedEvent : CompositePresentationEvent<PFSContextMenuClosedEventArgs> { }

    public partial class PFSContextMenuClosedEventArgs : EventArgs { }

    /// <summary>The flowsheet's context menu closed with a click at a position.</summary>
    public partial class PFSContextMenuClosedPositionEvent : CompositePresentationEvent<PFSContextMenuClosedPositionEventArgs> { }

    public partial class PFSContextMenuClosedPositionEventArgs : EventArgs
    {
        public string MouseButtonType { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
    }

    /// <summary>A pressure safety valve was renamed in the data browser.</summary>
    public partial class PSVRenameFromTreeViewEvent : CompositePresentationEvent<PSVRenameFromTreeViewEventArgs> { }

    public partial class PSVRenameFromTreeViewEventArgs : EventArgs
    {
        public PSVRenameFromTreeViewEventArgs(string streamFullPath, string psvOldName, string psvNewName)
        {
            StreamFullPath = streamFullPath;
            PSVOldName = psvOldName;
            PSVNewName = psvNewName;
        }

        public string StreamFullPath { get; set; }
        public string PSVOldName { get; set; }
        public string PSVNewName { get; set; }
    }

    /// <summary>A pressure safety valve is to be joined to its stream on the flowsheet.</summary>
    public partial class SynchronizePSVConnectivityEvent : CompositePresentationEvent<SynchronizePSVConnectivityEventArgs> { }

    public partial class SynchronizePSVConnectivityEventArgs : EventArgs
    {
        public SynchronizePSVConnectivityEventArgs(string streamFullPath, string psvName)
        {
            StreamFullPath = streamFullPath;
            PSVName = psvName;
        }

        public string StreamFullPath { get; set; }
        public string PSVName { get; set; }
    }

    /// <summary>Asks the flowsheet which mode it is in; the flowsheet fills in the answer.</summary>
    public partial class QueryFlowsheetModeEvent : CompositePresentationEvent<QueryFlowsheetModeEventArgs> { }

    public partial class QueryFlowsheetModeEventArgs : EventArgs
    {
        public string FlowsheetMode { get; set; }
    }

    /// <summary>The hierarchy that the next move of blocks goes to.</summary>
    public partial class RecordMoveToHierarchyEvent : CompositePresentationEvent<RecordMoveToHierarchyEventArgs> { }

    public partial class RecordMoveToHierarchyEventArgs : EventArgs
    {
        public string MoveToHierarchy { get; set; }
        public bool HierarchyIsRelative { get; set; }

        /// <summary>Set by the flowsheet when safety scenario names clash, so the move is cancelled.</summary>
        public bool ScenarioNameConflict { get; set; }
    }

    /// <summary>Blocks were moved from one hierarchy to another.</summary>
    public partial class MoveHierarchyToHierarchyEvent : CompositePresentationEvent<MoveHierarchyToHierarchyEventArgs> { }

    public partial class MoveHierarchyToHierarchyEventArgs : EventArgs
    {
        public MoveHierarchyToHierarchyEventArgs(List<string> movedObjects, string moveToHierarchy, bool extractContentAndDeleteHierarchy)
        {
            MovedObjects = movedObjects;
            MoveToHierarchy = moveToHierarchy;
            ExtractContentAndDeleteHierarchy = extractContentAndDeleteHierarchy;
        }

        public List<string> MovedObjects { get; set; }
        public string MoveToHierarchy { get; set; }
        public bool ExtractContentAndDeleteHierarchy { get; set; }
    }

    /// <summary>The stream groups shown on the flowsheets changed.</summary>
    public partial class RefreshStreamGroupsInPfsEvent : CompositePresentationEvent<RefreshStreamGroupsInPfsEventArgs> { }

    public partial class RefreshStreamGroupsInPfsEventArgs : EventArgs
    {
        public bool AllFlowsheet { get; set; }
        public IEnumerable<string> Streams { get; set; }
    }

    /// <summary>The layout of a stream summary form embedded in a flowsheet changed.</summary>
    public partial class StreamSummaryFormLayoutChangedEvent : CompositePresentationEvent<StreamSummaryFormLayoutChangedEventArgs> { }

    public partial class StreamSummaryFormLayoutChangedEventArgs : EventArgs
    {
        public string MainNodePath { get; set; }
    }

    /// <summary>A node was selected in the navigator panel's tree.</summary>
    public partial class NavigatorPanelTreeSelectedChangedEvent : CompositePresentationEvent<NavigatorPanelTreeSelectedChangedEventArgs> { }

    public partial class NavigatorPanelTreeSelectedChangedEventArgs : EventArgs
    {
        public string TreeNodeName { get; set; }
        public string TreeNodeSubject { get; set; }
        public int TreeNodeType { get; set; }
    }

    /// <summary>A flowsheet screen is closing.</summary>
    public partial class FlowsheetScreenCloseEvent : CompositePresentationEvent<FlowsheetScreenCloseEventArgs> { }

    public partial class FlowsheetScreenCloseEventArgs : EventArgs
    {
        public FlowsheetScreenCloseEventArgs(string flowsheetSubject) { FlowsheetSubject = flowsheetSubject; }

        public string FlowsheetSubject { get; set; }
    }

    /// <summary>The model type chosen for the selection changed.</summary>
    public partial class SelecetedModelTypeChangedEvent : CompositePresentationEvent<SelecetedModelTypeChangedEventArgs> { }

    public partial class SelecetedModelTypeChangedEventArgs : EventArgs
    {
        public string SelectedModelType { get; set; }
    }

    /// <summary>The degrees of freedom of the custom models are to be shown again.</summary>
    public partial class UpdateACMModelDOFEvent : CompositePresentationEvent<UpdateACMModelDOFEventArg> { }

    public partial class UpdateACMModelDOFEventArg : EventArgs { }

    /// <summary>A flowsheet's overlay is to be drawn again.</summary>
    public partial class OverlayRefreshEvent : CompositePresentationEvent<OverlayRefreshEventArgs> { }

    public partial class OverlayRefreshEventArgs : EventArgs
    {
        public OverlayRefreshEventArgs(string flowsheetName) { FlowsheetName = flowsheetName; }

        public string FlowsheetName { get; set; }
    }

    /// <summary>The flowsheet left its insert mode.</summary>
    public partial class FlowsheetCancelInsertModeEvent : CompositePresentationEvent<EventArgs> { }
    /// <summary>The run commands changed; the dashboard command looks again whether it may run.</summary>
    public partial class UpdateShowDashboardCommandEvent : Microsoft.Practices.Composite.Presentation.Events.CompositePresentationEvent<UpdateShowDashboardCommandEventArgs> { }

    public partial class UpdateShowDashboardCommandEventArgs : System.EventArgs { }
}
