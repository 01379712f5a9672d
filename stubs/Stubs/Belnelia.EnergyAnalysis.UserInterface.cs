// Stand-in for the energy analysis user interface (Belnelia.EnergyAnalysis.UserInterface): events, payloads and messages.
namespace Belnelia.EnergyAnalysis.UserInterface
{
    using System;
    using Microsoft.Practices.Composite.Presentation.Events;

    public partial class EAAddNewUtilityArgs : EventArgs
    {
        public string InputValue { get; set; }
    }
    public partial class EAAddNewUtilityEvent : CompositePresentationEvent<EAAddNewUtilityArgs> { }
    public partial class EAGoToNodeEventArgs : EventArgs
    {
        public string Path { get; set; }

        public string TabName { get; set; }

        public bool UseNewTab { get; set; }
    }
    public partial class EAGotoNodeEvent : CompositePresentationEvent<EAGoToNodeEventArgs> { }
    public partial class EASetDocumentDirtyEvent : CompositePresentationEvent<EventArgs> { }
    public partial class UITreeNodeSelectionArgs : EventArgs
    {
        public string NodeKey { get; set; }

        public object State { get; set; }
    }
    public partial class UITreeNodeSelectionEvent : CompositePresentationEvent<UITreeNodeSelectionArgs> { }
    public partial class WorkflowControlStateArgs : EventArgs
    {
        public WorkflowControl ControlType { get; set; }

        public object State { get; set; }
    }
    public partial class WorkflowControlStateEvent : CompositePresentationEvent<WorkflowControlStateArgs> { }

    /// <summary>A message of the energy analysis engine.</summary>
    public partial class BackDoorMessage
    {
        public BackDoorMessageTypeEnum MessageType { get; set; }

        public object State { get; set; }
    }

    /// <summary>Asks whether the energy analyzer may start as an instance of its own, with a never-show-again option.</summary>
    public partial class OpenFileDialog : System.Windows.Window
    {
        public OpenFileDialog(string applicationName)
        {
            Title = applicationName;
        }

        public bool IsNeverShowAgain { get; set; }
    }

    /// <summary>Makes the energy analysis forms and keeps the ribbon state of each project; no project is open here.</summary>
    public static partial class EACFormFactory
    {
        public static int ProjectCount
        {
            get { return 0; }
        }

        public static bool CanCompareProjects
        {
            get { return false; }
        }

        /// <summary>The ribbon state of a project; null for a project that is not open.</summary>
        public static EACTreeNodeRibbonInfo GetEACRibbonInfo(string projectName)
        {
            return null;
        }

        public enum EACTreeNodeRibbonStatus
        {
            AutoRun,
            Disabled,
            General,
            Running,
            Selected
        }

        public partial class EACTreeNodeRibbonInfo
        {
            public int ScenarioCount { get; set; }

            public EACTreeNodeRibbonStatus Status { get; set; }
        }
    }

    public partial class DataSourceChangedEventArgs : EventArgs
    {
        public DataSourceTypeEnum SourceType { get; set; }
    }
    public partial class DataSourceChangedEvent : CompositePresentationEvent<DataSourceChangedEventArgs> { }
    public partial class DocumentOpenedArgs : EventArgs
    {
        public bool DoNotLaunchEA { get; set; }

        public bool IsRestoringLayout { get; set; }

        public string OpenedDocumentPath { get; set; }

        public string SimulatorName { get; set; }

        public object State { get; set; }

        public bool UpdateTree { get; set; }
    }
    public partial class DocumentOpenedEvent : CompositePresentationEvent<DocumentOpenedArgs> { }
    public partial class EATabNeedsUpdateArgs : EventArgs { }
    public partial class EATabNeedsUpdateEvent : CompositePresentationEvent<EATabNeedsUpdateArgs> { }
    public partial class UpdateTreeEventArgs : EventArgs
    {
        public OperationEnum Action { get; set; }

        public FormCategory Category { get; set; }

        public object State { get; set; }
    }
    public partial class UpdateTreeEvent : CompositePresentationEvent<UpdateTreeEventArgs> { }

    /// <summary>Values the shell reads.</summary>
    public enum OperationEnum
    {
        ADD,
        AddSetup,
        EACStartCommand,
        Load,
        NodeColor,
        REMOVE,
        RefreshTree,
        RemoveScenario,
        SHOWFORM
    }

    /// <summary>Values the shell reads.</summary>
    public enum FormCategory
    {
        COMPAREPROJECT,
        COMPARESCENARIO,
        EacProjectComparison,
        HEATEXCHANGER,
        HeatExchangerBySelectedStreams,
        ModifyHeatExchanger,
        PROJECT,
        SAVINGPOTENTIAL,
        SCENARIO,
        e33Bx,
        Main
    }

    /// <summary>The controls of the energy analysis workflow.</summary>
    public enum WorkflowControl
    {
        Combox,
        HeatExchanger,
        PanelScenarioIndex,
        ProgressBar,
        RETROFIT,
        RibbonButtonLight,
        SCENARIO,
        StartEAC,
        StateSwitch
    }

    /// <summary>Builds the keys under which the energy analysis keeps a project's settings.</summary>
    public static partial class DataMoniker
    {
        public static string BuildMoniker(DataMonikerType type, string projectKey)
        {
            return projectKey + "." + type;
        }
    }

    /// <summary>Values the shell reads.</summary>
    public enum DataMonikerType
    {
        AnnualHours,
        DeltaTDegrees,
        HEXCoef,
        HeateExchangerMinDeltaT,
        SelectedFlowsheets,
        UseIndirect,
        UsePInch,
        UsePipeCost,
        UsePumpCost
    }

    /// <summary>The energy analysis's link to the simulator.</summary>
    public partial interface IApplicationWrapper
    {
        void Start(string casePath, bool restore);

        void SyncWithSimulatorUnits();

        void ResetTopologyFlaginSimulator(string path, bool allParents);
    }

    /// <summary>Values the shell reads.</summary>
    public enum BackDoorMessageTypeEnum
    {
        CostSavingPercent,
        DeltaTDegree,
        DoCalculatePipeLength,
        DoCalculatePumpHead,
        HEXChange,
        UseIndirect,
        UseLogMeanT
    }

    /// <summary>The energy analysis's part of a case file; the stand-in holds no entries.</summary>
    public partial class CaseDocument
    {
        public System.Collections.Generic.Dictionary<string, string> GetValue(string path, bool isResultXmlSection)
        {
            return null;
        }

        public void Save(Microsoft.Practices.Unity.IUnityContainer container, string path)
        {
        }

        public void Restore(Microsoft.Practices.Unity.IUnityContainer container, string path, bool displayConfigurationError = false, bool forceRestoreResults = false)
        {
        }

        public void Save(Microsoft.Practices.Unity.IUnityContainer container)
        {
        }
    }

    public partial interface IEOVariableListPresenter
    {
        bool CanExecuteListVariables(object editor);

        bool? ExecuteListVariables(object editor);
    }

    public partial class FlowsheetDataSource
    {
        /// <summary>The flowsheets chosen for the energy analysis; kept as set.</summary>
        public static System.Collections.Generic.List<string> SelectedItems { get; set; }
    }

    /// <summary>The energy analysis tree's confirmations; no dialog here, so nothing is confirmed.</summary>
    public static partial class UITreeNodeHelper
    {
        public static bool ConfirmDeleteProject() { return false; }

        public static bool ConfirmDeleteScenario() { return false; }
    }

    public partial interface IHybridVariableListPresenter
    {
        bool? ExecuteListVariables(object editor);
    }

    public partial class UINavigatorViewModel
    {
        public EACTreeNode CurrentProjectNode { get; set; }

        public EACTreeNode SelectedNode { get; set; }
    }

    /// <summary>A node of the energy analysis tree: its form, its children and whether it is selected.</summary>
    public partial class EACTreeNode
    {
        public EACTreeNode()
        {
            Children = new System.Collections.ObjectModel.ObservableCollection<EACTreeNode>();
        }

        public FormCategory NodeForm { get; set; }

        public System.Collections.ObjectModel.ObservableCollection<EACTreeNode> Children { get; private set; }

        public bool IsSelected { get; set; }

        /// <summary>Whether a node below the given one is selected.</summary>
        public static bool HasChildNodeSelected(EACTreeNode node)
        {
            foreach (EACTreeNode child in node.Children)
            {
                if (child.IsSelected || HasChildNodeSelected(child))
                    return true;
            }
            return false;
        }
    }

    /// <summary>Values the shell reads.</summary>
    public enum DataSourceTypeEnum
    {
        ExternalScenario
    }

    /// <summary>Values the shell reads.</summary>
    public enum WorkflowControlState
    {
        Enabled
    }
}
