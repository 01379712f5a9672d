// Stand-in for the maker's activation dashboard contracts (BelneLia.ActivationDashboard.Infrastructure.Contracts).
namespace BelneLia.ActivationDashboard.Infrastructure.Contracts
{
    using System;
    using System.Collections.Generic;
    /// <summary>The economics overlay of the flowsheet: how many items it highlights and by which category.</summary>
    public partial interface IEconomicsOverlay
    {
        bool Initialize();
        int GetEENumOverlayItems();
        string GetEEOverlayCategory();
        void SetEENumOverlayItems(int val);
        void SetEEOverlayCategory(string s);
        bool IsOverlaysDisplayChecked { get; set; }
        void DisplayOverlays(bool bDisplay);
    }
    /// <summary>Keeps a document's side files in step when it is saved, recovered or closed.</summary>
    public partial interface IAuxiliaryFilesProvider
    {
        string[] CreateRecoveryFiles(string casepath, string recoverycasepath);
        void DeleteRecoveryFiles(string casepath, string recoverycasepath);
        string[] RestoreRecoveryFiles(string casepath, string recoverycasepath);
        void OnSave(string casepath);
        void OnSaveAs(string casepath, string newcasepath);
        void OnQuit(string casepath);
        void DeleteRecoveredFiles(string casepath);

        void CascadeBackups(string casepath, int number_to_save);
    }

    /// <summary>Holds the side-file handlers and calls them for the document.</summary>
    public partial interface IAuxiliaryFileManager
    {
        int RegisterHandler(IAuxiliaryFilesProvider provider);
        void Unregisterhandler(int cookie);
    }

    /// <summary>The conversion of heat exchangers between the simple and the rigorous exchanger design model.</summary>
    public partial interface IEdrActivationAgent
    {
        void ShowHelp(int helpId);
    }

    /// <summary>One equipment item of a cost evaluation.</summary>
    public partial class EquipmentCostItem
    {
        public string Unit { get; set; }
        public string ParentUnitOp { get; set; }
        public string Equipment { get; set; }
        public string EquipmentCost { get; set; }
        public string InstalledCost { get; set; }
        public string InstallWeight { get; set; }
        public string Weight { get; set; }
        public string OperatingCost { get; set; }
        public string CostUnits { get; set; }
        public string WeightUnits { get; set; }
        public string UtilityCostUnits { get; set; }
        public string SizingError { get; set; }
        public string EvaluationError { get; set; }

        /// <summary>The colour the overlay draws the item in (0x00BBGGRR).</summary>
        public int ColorFormat { get; set; }

        /// <summary>The flowsheet unit the item is drawn on.</summary>
        public string Handle { get; set; }
    }

    /// <summary>The energy analysis as the dashboard drives it.</summary>
    public partial interface IEnergyAnalysisAgent
    {
        bool? IsFindingDesignChanges { get; set; }

        bool NeedSaveClose { get; set; }

        bool IsAutoRun();

        void TurnOnAutoRunMode();

        void EndRunningSimulation();

        void UpdateDashboardStatus(UpdateDashboardStatusArgs args);
    }

    public partial interface IEnergyAnalysisMessenger
    {
        bool IsActivationDone { get; }
    }
    /// <summary>The states of an activation dashboard.</summary>
    public enum DashboardState
    {
        Off,
        TurnedOff,
        ReadyToRun,
        Collapsed,
        Expanded,
        Small,
        Large
    }

    public partial interface IEconomicAnalysisAgent
    {
        bool IsEconomicEvaluationBusy { get; set; }
        bool IsPartialFlowsheetCosting { get; set; }
        bool IsPartialFlowsheetCostingCompleted { get; set; }
        bool IsPartialFlowsheetCostingCompletedOnce { get; set; }
        void ResetDashboardButLeaveDashboardOn();
        void SetDashboardStateWithoutAction(DashboardState dashboardState);
        bool IsInstalled { get; }
        bool IsStopEconomicAnalysisOnMidRun { get; set; }
        void CloseDashboard();
        void RefreshDashboard(bool isRunning, string statusMessage, int statusCode);

        void SynchronizeApplicationAndDashboard(SynchronizeApplicationAndDashboardEventArgs args);
    }
    /// <summary>Where the exchanger design product is installed.</summary>
    public partial interface IEDRActivationParams
    {
        string BJacTop();

        void SetBjacVersion(string version);

        bool IsExchangerComponentInstalled { get; }
    }

    public partial interface IEconomicDashboardItem
    {
        void StopAnalysisOnMidRun(bool stop);
        bool IsOnOffButtonCanBeUsed { get; }
        event System.EventHandler IsOnOffButtonCanBeUsedChanged;
    }

    /// <summary>What the dashboard asks the host application for.</summary>
    public partial interface IDashboardPanelAgent { }

    public partial interface IHostApplicationInfoMessenger { }

    /// <summary>The kinds of host application.</summary>
    public enum ApplicationType
    {
        Win32,
        XLWebApplication
    }

    /// <summary>One named utility value of a block.</summary>
    public partial class UtilityDataProperty
    {
        public UtilityDataProperty(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }

        public object Value { get; set; }

        public string Units { get; set; }
    }

    /// <summary>The utility values of one block, one row of the dashboard.</summary>
    public partial class EquipmentUtilCostData
    {
        private readonly List<UtilityDataProperty> _utilityDataList = new List<UtilityDataProperty>();

        public List<UtilityDataProperty> UtilityDataList
        {
            get { return _utilityDataList; }
        }
    }

    public partial class RunningEventArgs : EventArgs
    {
        public bool IsRunning { get; set; }

        public string StatusMessage { get; set; }

        public int StatusCode { get; set; }
    }

    public partial class SynchronizeApplicationAndDashboardEventArgs : EventArgs
    {
        public bool IsActivateEconomicsChecked { get; set; }

        public bool IsAutoEvaluateEconomicsChecked { get; set; }
    }

    public partial class UpdateDashboardStatusTextEventArgs : EventArgs
    {
        public string StatusText { get; set; }
    }

    public partial class DashboardStateEventArgs : EventArgs
    {
        public DashboardState DashboardState { get; set; }
    }

    /// <summary>The kinds of help the dashboard asks for.</summary>
    public enum HelpType
    {
        General
    }

    /// <summary>The units the dashboard shows its key figures (capital, operating cost, rate of return) in.</summary>
    public partial class UnitForKPIs
    {
        public string CapitalCostUnits { get; set; }

        public string OperatingCostUnits { get; set; }

        public string RateOfReturnUnits { get; set; }
    }

    public partial class EAGenerateStateEventArgs : EventArgs
    {
        public int State { get; set; }
    }

    /// <summary>The result of an energy analysis activation.</summary>
    public partial class ActivationResult
    {
    }

    public partial class AutoRunEventArgs : EventArgs
    {
        public bool IsAutoRun { get; set; }
    }

    /// <summary>The warnings the energy analysis shows.</summary>
    public enum WarningType
    {
        Utilities,
        Exchangers
    }

    public partial class WarningTypeArgs : EventArgs
    {
        public WarningType Type { get; set; }
    }

    public partial class IsAnalysisButtonEnabledEventArgs : EventArgs
    {
        public bool IsEnabled { get; set; }
    }

    public partial class UpdateLandingFormsEnabledStateArgs : EventArgs
    {
        public bool IsEnabled { get; set; }
    }

    public partial class UpdateDashboardStatusArgs : EventArgs
    {
        public BelneLia.ActivationDashboard.Infrastructure.Controls.StatusControlDisplayMode Mode { get; set; }

        public string Hint { get; set; }
    }

    public partial class IsBusyEventArgs : EventArgs
    {
        public bool IsBusy { get; set; }
    }

    public partial class EARefreshEventArgs : EventArgs
    {
        public EARefreshEventArgs(bool refreshView)
        {
            RefreshView = refreshView;
        }

        public bool RefreshView { get; private set; }
    }

    /// <summary>The simulators an exchanger activation works with.</summary>
    public enum Simulator
    {
        Bjac
    }

    /// <summary>A value of an exchanger with its unit of measure.</summary>
    public partial interface IEDRBaseLineValue
    {
        double Value { get; set; }

        string Uom { get; set; }
    }

    public partial class EDRBaseLineValue : IEDRBaseLineValue
    {
        public double Value { get; set; }

        public string Uom { get; set; }
    }

    /// <summary>One conversion an exchanger offers.</summary>
    public partial interface IEDRConvertOption { }

    /// <summary>The conversions of an exchanger between the simple and the rigorous model.</summary>
    public enum EDRConvertOptions
    {
        ConvertAndSize,
        ConvertFromTemplate,
        SpecifyExachangerGeometry,
        RevertToSimple
    }

    /// <summary>An exchanger (or a hierarchy holding exchangers) as the activation lists it.</summary>
    public partial interface IEDRActivatedExchanger { }

    public partial class BlockAddedEventArgs : EventArgs
    {
        public BlockAddedEventArgs(KeyValuePair<string, IEDRActivatedExchanger> block)
        {
            Block = block;
        }

        public KeyValuePair<string, IEDRActivatedExchanger> Block { get; private set; }
    }

    public partial class BlockRemovedEventArgs : EventArgs
    {
        public BlockRemovedEventArgs(IList<string> names)
        {
            Names = names;
        }

        public IList<string> Names { get; private set; }
    }

    public partial class BlockRenamedEventArgs : EventArgs
    {
        public BlockRenamedEventArgs(string type, string oldName, string newName)
        {
            Type = type;
            OldName = oldName;
            NewName = newName;
        }

        public string Type { get; private set; }

        public string OldName { get; private set; }

        public string NewName { get; private set; }
    }

    public partial class UnitSetChangedEventArgs : EventArgs
    {
        public UnitSetChangedEventArgs(string oldUnitSet, string newUnitSet)
        {
            OldUnitSet = oldUnitSet;
            NewUnitSet = newUnitSet;
        }

        public string OldUnitSet { get; private set; }

        public string NewUnitSet { get; private set; }
    }

    public partial class ExchangerTypeChangedEventArgs : EventArgs
    {
        public ExchangerTypeChangedEventArgs(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public partial class SimulatorStatusChangedEventArgs : EventArgs
    {
        public SimulatorStatusChangedEventArgs(string status, bool isValid)
        {
            Status = status;
            IsValid = isValid;
        }

        public string Status { get; private set; }

        public bool IsValid { get; private set; }
    }

    public delegate void BlockAddedEvent(object sender, BlockAddedEventArgs e);
    public delegate void BlockRemovedEvent(object sender, BlockRemovedEventArgs e);
    public delegate void BlockChangedEvent(object sender, EventArgs e);
    public delegate void BlockRenamedEvent(object sender, BlockRenamedEventArgs e);
    public delegate void SimulationSolvedEvent(object sender, EventArgs e);
    public delegate void UnitSetChangedEvent(object sender, UnitSetChangedEventArgs e);
    public delegate void ExchangerTypeChangedEvent(object sender, ExchangerTypeChangedEventArgs e);
    public delegate void SimulatorStatusChangedEvent(object sender, SimulatorStatusChangedEventArgs e);
}

namespace BelneLia.ActivationDashboard.EconomicAnalysis
{
    using System.Collections.Generic;
    using BelneLia.ActivationDashboard.Infrastructure.Contracts;
    /// <summary>The window that shows the cost of the chosen flowsheet blocks.</summary>
    public partial class EquipmentCostWindow : System.Windows.Window
    {
        public EquipmentCostWindow(bool partialFlowsheet, Microsoft.Practices.Unity.IUnityContainer container, object blocksToCost)
        {
        }

        /// <summary>The cost rows the window shows; kept as given.</summary>
        public List<EquipmentCostItem> DataSource { get; private set; }

        public void InitializeDataSource(List<EquipmentCostItem> items) { DataSource = items; }
    }
}
