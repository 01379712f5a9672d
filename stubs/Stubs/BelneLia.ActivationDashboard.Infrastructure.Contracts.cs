// Stand-in for the maker's activation dashboard contracts (BelneLia.ActivationDashboard.Infrastructure.Contracts).
namespace BelneLia.ActivationDashboard.Infrastructure.Contracts
{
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
}

namespace BelneLia.ActivationDashboard.Infrastructure.Contracts
{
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
}

namespace BelneLia.ActivationDashboard.Infrastructure.Contracts
{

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
    }
}

namespace BelneLia.ActivationDashboard.EconomicAnalysis
{
    /// <summary>The window that shows the cost of the chosen flowsheet blocks.</summary>
    public partial class EquipmentCostWindow : System.Windows.Window
    {
        public EquipmentCostWindow(bool partialFlowsheet, Microsoft.Practices.Unity.IUnityContainer container, object blocksToCost)
        {
        }
    }
}

namespace BelneLia.ActivationDashboard.Infrastructure.Contracts
{

    /// <summary>The energy analysis as the dashboard drives it.</summary>
    public partial interface IEnergyAnalysisAgent
    {
        bool? IsFindingDesignChanges { get; }

        bool NeedSaveClose { get; set; }

        bool IsAutoRun();

        void TurnOnAutoRunMode();
    }

    public partial interface IEnergyAnalysisMessenger { }
}

namespace BelneLia.ActivationDashboard.Infrastructure.Contracts
{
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
    }
}

namespace BelneLia.ActivationDashboard.Infrastructure.Contracts
{
    /// <summary>Where the exchanger design product is installed.</summary>
    public partial interface IEDRActivationParams
    {
        string BJacTop();

        void SetBjacVersion(string version);
    }
}

namespace BelneLia.ActivationDashboard.Infrastructure.Contracts
{
    public partial interface IAuxiliaryFilesProvider
    {
        void CascadeBackups(string casepath, int number_to_save);
    }

    public partial interface IEnergyAnalysisAgent
    {
        void EndRunningSimulation();
    }

    public partial interface IEconomicDashboardItem
    {
        void StopAnalysisOnMidRun(bool stop);
    }
}

namespace BelneLia.ActivationDashboard.EconomicAnalysis
{
    using System.Collections.Generic;
    using BelneLia.ActivationDashboard.Infrastructure.Contracts;

    public partial class EquipmentCostWindow
    {
        /// <summary>The cost rows the window shows; kept as given.</summary>
        public List<EquipmentCostItem> DataSource { get; private set; }

        public void InitializeDataSource(List<EquipmentCostItem> items) { DataSource = items; }
    }
}
