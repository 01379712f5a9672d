/*
 * Connects an activation dashboard to the economic analysis of the active document. It toggles the
 * shell window's activate and auto-evaluate commands, and it either starts a simulation or
 * launches a silent economic run. It also relays dashboard requests as events. Grid data comes
 * from a recursive walk of the document's data share flowsheet, where the shared _category field
 * decides whether each block becomes a cost item or a utility row. Capital and utility totals come
 * instead from one batched CxsDataProvider request. The cached top record is rebuilt when the
 * document's data share changes, and it is dropped on close or deactivation. Equipment map and
 * unmap calls give native callback pointers to SummaryGridWrapper, and those callbacks publish
 * highlight or unhighlight events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Events;
using BelneLia.Adb.Acs;
using BelneLia.Adb.Interfaces;
using BelneLia.LanroVex.Modules.ApwnApplication;
using ValvoTec;
using BelneLia.AspenCxs.CxsViewModel;
using Microsoft.Practices.Composite.Logging;
using BelneLia.LanroVex.AddInContracts;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.ActivationDashboard.Infrastructure.Contracts;
using System.Windows;
using System.Windows.Documents;
using System.Linq.Expressions;
using LanroVex.Modules.ApwnSimulation;
using BelneLia.AspenCxs;
using BelneLia.LanroVex.Localization;

namespace BelneLia.LanroVex.Modules.ActivationDashboard
{
    /// <summary>
    /// Serves one shell window. The window and the application are captured once in the
    /// constructor, but the active document is looked up again on every access through
    /// ActiveDocument, so methods follow document switches inside that application.
    /// </summary>
    public class EconomicAnalysisAgent : IEconomicAnalysisAgent
    {
        #region Fields

        /// <summary>
        /// Used to resolve the application, the event aggregator, the simulation commands, the data
        /// provider and the overlay controller at the point each is needed.
        /// </summary>
        private readonly IUnityContainer _container;
        private EconomicAnalysisHelp _economicAnalysisHelp;

        /// <summary>
        /// Contains the reference of the doc's ValvoTecWindow that owns this agent
        /// </summary>
        private ValvoTecWindow _shellWindow;
        /// <summary>
        /// Resolved at construction. ActiveDocument reads through this field, so replacing it
        /// through App changes which document every method works on.
        /// </summary>
        private ApwnApplication.ApwnApplication _app;
        /// <summary>
        /// Contains the reference to the ADB top level object. 
        /// Used when updating against the ADB
        /// </summary>
        private IAdbTop _acsTop = null;
        /// <summary>
        /// Record wrapper built over _acsTop. AdsTopRecord rebuilds the pair when the document's
        /// data share reference changes, and ReleaseAcsTop clears both.
        /// </summary>
        private AcsTopRecord _acsTopRecord = null;
        /// <summary>
        /// Contains the string of cost units 'USD'.
        /// 
        /// </summary>
        private string _costunits = null;
        /// <summary>
        /// Contains the string of weight units.
        /// 
        /// </summary>
        private string _wtunits = null;

        /// <summary>
        /// Contains the category of data to be read.
        /// 
        /// </summary>
        private RequestDataCategory _category = RequestDataCategory._utilitydata;
        /// <summary>
        /// Contains the list of utility data items for dashboard.
        /// 
        /// </summary>
        private List<EquipmentUtilCostData> _utildataitems = null;
        /// <summary>
        /// Utility IDs read from the top record by GetEEUtilities. GetBlockUtilData emits one
        /// column per entry, in this order, for every block it turns into a row.
        /// </summary>
        private List<string> _utillist = null;
        /// <summary>
        /// Contains the list of cost data items for dashboard.
        /// 
        /// </summary>
        private List<EquipmentCostItem> _costdataitems = null;

        /// <summary>
        /// Block Ids passed from Edit tab in Dry Run mode
        /// </summary>
        private string[] _arrayofBlockIds;

        /// <summary>
        /// Created on first read and then kept. It backs IsReady and IsInstalled, and it is a
        /// separate object from the document's EconomicsAnalysisHelperNew, which the run and
        /// deactivation paths use.
        /// </summary>
        private EconomicAnalysisHelp EconomicAnalysisHelp
        {
            get
            {
                if (_economicAnalysisHelp == null)
                {
                    _economicAnalysisHelp = new EconomicAnalysisHelp();
                }

                return _economicAnalysisHelp;
            }
        }

        public bool IsReady
        {
            get
            {
                return EconomicAnalysisHelp.IsEnabled();
            }
        }

        /// <summary>
        /// Backing field for the mid-run stop flag. It is set and read through
        /// IsStopEconomicAnalysisOnMidRun.
        /// </summary>
        private bool _isStopEconomicAnalysisOnMidRun = false;

        /// <summary>
        /// Flag saying if the Economic Analysis has been halted mid-way
        /// </summary>
        public bool IsStopEconomicAnalysisOnMidRun
        {
            get { return _isStopEconomicAnalysisOnMidRun; }
            set { _isStopEconomicAnalysisOnMidRun = value; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// A null container throws ArgumentNullException before anything is resolved. The window is
        /// taken from the application's active window at this moment, so the agent stays bound to
        /// that window unless ShellWindow is reassigned.
        /// </summary>
        public EconomicAnalysisAgent(IUnityContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            this._container = container;
            this._app = this._container.Resolve<IApwnApplication>() as ApwnApplication.ApwnApplication;
            // If the application does not resolve as ApwnApplication, or its active window is not
            // a ValvoTecWindow, _shellWindow stays null and most public methods then return early.
            this._shellWindow = this._app == null ? null : this._app.ActiveWindow as ValvoTecWindow;
            this._costunits = string.Empty;
            this._wtunits = string.Empty;
            IEventAggregator eventAggregator = this._container.Resolve<IEventAggregator>();
            // Document closes raised through the aggregator are passed on as this agent's
            // DocumentCloseEvent by OnDocumentCloseEvent.
            eventAggregator.GetEvent<DocumentClosedEvent>().Subscribe(OnDocumentCloseEvent);
           
            _countOfCreatedInstances++;
        }

        /// <summary>
        /// Handles running the dashboard
        /// </summary>
        public void OnDashboardRunning()
        {
            // Without a window and an active document, nothing is switched on and no run starts.
            if (this._shellWindow == null || this.ActiveDocument == null)
            {
                return;
            }

            // Auto-evaluate is switched on first, whether or not a simulation then starts.
            if (!_shellWindow.AutoEvaluateCommandIsChecked)
            {
                _shellWindow.AutoEvaluateCommandIsChecked = true;
            }

            // If RunSimulationIfNeeded started a simulation, no economic run is launched here.
            // Only when no simulation was started does the silent economic run go ahead, and only
            // if the document helper's CanExecute allows it.
            if (!RunSimulationIfNeeded())
            {
                if (ActiveDocument.EconomicsAnalysisHelperNew.CanExecute())
                {
                    ActiveDocument.ActivateAndRunEconomicSilentlyNew();
                }
            }
        }

        /// <summary>
        /// Returns true only when it actually executed the simulation run command. It returns false
        /// when there is no window, when MmgSor.MMinqcmp() returns zero, when none of the four
        /// checks below selects a run, or when the command is missing or cannot execute.
        /// </summary>
        private bool RunSimulationIfNeeded()
        {
            if (_shellWindow == null)
            {
                return false;
            }

            int nNeedFullInit = MmgSor.MMinqcmp();
            if (nNeedFullInit == 0)
            {
                return false;
            }

            // A run is selected when MMinqpgc is positive or when any of MMinqcpt, MMinqrsl or
            // MMinqgpd returns zero. For example, results 0, 1, 1, 0 select a run through the last
            // check, while 0, 1, 1, 1 do not.
            if ((MmgSor.MMinqpgc() > 0) || (MmgSor.MMinqcpt() == 0) || (MmgSor.MMinqrsl() == 0) || (MmgSor.MMinqgpd() == 0))
            {
                ApwnSimulationCommands commands = _container.Resolve<IApwnSimulationCommands>() as ApwnSimulationCommands;

                if (commands != null && commands.RunCommand.CanExecute(null))
                {
                    if (!_shellWindow.AutoEvaluateCommandIsChecked)
                    {
                        _shellWindow.AutoEvaluateCommandIsChecked = true;
                    }

                    // The status text is raised before Execute, so the dashboard shows it while
                    // the run command executes.
                    UpdateDashboardStatusTextEvent?.Invoke(this, new UpdateDashboardStatusTextEventArgs() { StatusText = ApwnResources.EEDashboard_RunningSimulation });

                    commands.RunCommand.Execute(null);

                    return true;
                }
            }

            return false;
        }
        
        /// <summary>
        /// Handles activations logic of dashboard
        /// </summary>
        public void OnDashboardActivating(CancelEventArgs args)
        {
            // Without a window or a document, the activation is neither cancelled nor set up, and
            // the cache keeps whatever it held.
            if (this._shellWindow == null || this.ActiveDocument == null)
            {
                return;
            }

            // Raised before ActivateEconomicsNew, so the status text appears even when the
            // activation is then cancelled.
            UpdateDashboardStatusTextEvent?.Invoke(this, new UpdateDashboardStatusTextEventArgs() { StatusText = ApwnResources.EEDashboard_SettingUp });

            // When ActivateEconomicsNew(false) returns false, the dashboard activation is
            // cancelled through args, and the window command and the data share cache are left
            // untouched.
            if (!ActiveDocument.ActivateEconomicsNew(false))
            {
                // indicates EA is busy running
                args.Cancel = true;
                return;
            }
            
            // The window command is set only after a successful activation.
            if (!_shellWindow.ActivateEconomicsCommandIsChecked)
            {
                _shellWindow.ActivateEconomicsCommandIsChecked = true;
            }

            // Reloads the cache for the newly activated document, so later data reads start from
            // its current data share.
            InitAcsTop();
        }

        /// <summary>
        /// Both cached objects are cleared first. A document without a data share therefore leaves
        /// the cache empty instead of holding the previous document's records.
        /// </summary>
        private void InitAcsTop()
        {
            this._acsTop = null;
            this._acsTopRecord = null;
            this._acsTop = this.ActiveDocument == null ? null : this.ActiveDocument.AspenDataShare;
            if (this._acsTop != null)
            {
                this._acsTopRecord = new AcsTopRecord(this._acsTop);
            }
        }

        /// <summary>
        /// Handles the events related to the navigation clicks occuring on the dashboard
        /// </summary>
        /// <param name="parameter"></param>
        public void OnDashboardNavigationCommand(string parameter = "Default")
        {
            string tabName = string.Empty;
            // Matching ignores case through ToUpper. For example, "utility" maps to "Utilities",
            // while "Default" and any unrecognised value map to "Summary". A null parameter throws
            // here.
            switch (parameter.ToUpper())
            {
                case "CAPITAL":
                    tabName = "Summary";
                    break;
                case "UTILITY":
                    tabName = "Utilities";
                    break;
                case "EQUIPMENT":
                    tabName = "Equipment";
                    break;
                default:
                    tabName = "Summary";
                    break;
            }

            if (!string.IsNullOrEmpty(tabName))
            {
                // The tab name is only published. Whatever subscribes to
                // NavigateToResultSummaryEquipmentTabEvent performs the navigation.
                var eventAggregator = _container.Resolve<IEventAggregator>();

                eventAggregator.GetEvent<NavigateToResultSummaryEquipmentTabEvent>().Publish(new NavigateToResultSummaryEquipmentTabEventArgs() { TabName = tabName });
            }
        }

        /// <summary>
        /// Raises the event to plot the numbers in the dashboard
        /// </summary>
        /// <param name="isRunning"></param>
        /// <param name="statusMessage"></param>
        /// <param name="statusCode"></param>
        public void RefreshDashboard(bool isRunning, string statusMessage, int statusCode)
        {
            // The three arguments are passed unchanged. With no subscribers, nothing happens.
            this.RefreshDashboardEvent?.Invoke(this, new RunningEventArgs { IsRunning = isRunning, StatusMessage = statusMessage, StatusCode = statusCode });
        }

        /// <summary>
        /// Gets the EquipmentUtilCostData
        /// </summary>
        /// <returns></returns>
        public IEnumerable<EquipmentUtilCostData> OnDashboardGetEquipmentUtilCostData()
        {
            // The category must be set before ReadAspenDataShare, because GetBlocks consults it
            // for every block it reaches.
            _category = RequestDataCategory._utilitydata;
            // Utility IDs must be loaded before the walk, because GetBlockUtilData builds its
            // columns from _utillist. If no top record or record is available, the previous list
            // is kept as it was.
            GetEEUtilities();
            if (_utildataitems == null)
            {
                _utildataitems = new List<EquipmentUtilCostData>();
            }
            else
            {
                // The same list instance is cleared and refilled, so a sequence returned by an
                // earlier call changes on the next call.
                _utildataitems.Clear();
            }

            this.ReadAspenDataShare();
            // The list is empty when the data share, its record or the flowsheet cannot be read.
            return _utildataitems;
        }

        /// <summary>
        /// Fills _utillist with the top record's utility IDs in index order. When Utilities is
        /// null, the list ends up empty; when there is no top record or record, the list is not
        /// touched.
        /// </summary>
        private void GetEEUtilities()
        {
            AcsTopRecord topRec = AdsTopRecord();
            if (topRec != null)
            {
                if (topRec.Record == null)
                    return;
                if (_utillist == null)
                {
                    _utillist = new List<string>();
                }
                else
                {
                    _utillist.Clear();
                }

                if (topRec.Utilities != null)
                {
                    int nCount = topRec.Utilities.Length;
                    for (int nInx = 0; nInx < nCount; nInx++)
                    {
                        _utillist.Add(topRec.Utilities.IDAtLocation(nInx));
                    }
                }
            }
        }

        /// <summary>
        /// Returns the cached record, or rebuilds it when the cache is empty or the document's data
        /// share is no longer the same reference as the cached one. For example, after a switch to
        /// another document, the reference comparison fails and InitAcsTop loads the new document's
        /// data share. Returns null when there is no document or no data share.
        /// </summary>
        private AcsTopRecord AdsTopRecord()
        {
            if (this.ActiveDocument == null)
            {
                return null;
            }
            if ((this._acsTop == null) || (this._acsTop != this.ActiveDocument.AspenDataShare))
            {
                this.InitAcsTop();
            }
            if (this._acsTop == null)
            {
                return null;
            }
            // Covers a cache where the data share is set but the record wrapper is missing.
            if (this._acsTopRecord == null)
            {
                this._acsTopRecord = new AcsTopRecord(this._acsTop);
            }

            return this._acsTopRecord;
        }

        /// <summary>
        /// Refreshes the cost and weight units before the walk, so every item built during this
        /// read carries the current document's units. If the top record, its record or the
        /// flowsheet is missing, it returns without touching the item lists or the units.
        /// </summary>
        private void ReadAspenDataShare()
        {
            AcsTopRecord topRec = AdsTopRecord();
            if (topRec == null)
            {
                return;
            }

            if (topRec.Record == null)
            {
                return;
            }

            var flowsheet = topRec.Flowsheet;
            if (flowsheet == null || flowsheet.Record == null)
            {
                return;
            }
            this.CostUnits = topRec.EEProjectCurrency;
            this.WeightUnits = topRec.EEWeightUnits;
            // An empty parent marks the top level, so top-level units are named by block ID alone.
            GetBlocks(flowsheet, "");
        }

        /// <summary>
        /// Walks the flowsheet depth first. A block with a "Simulation" sub flowsheet whose object
        /// type is not "Column" is descended into, with its own ID as parent, and produces no item
        /// itself. Every other block becomes an item according to _category. Only the immediate
        /// parent ID is passed down, so block C inside B inside A is named "B.C".
        /// </summary>
        private void GetBlocks(AcsBaseRecord rec, string parent)
        {
            var flowsheet = rec as AcsFlowsheet;
            if (flowsheet == null || flowsheet.Blocks == null)
            {
                return;
            }

            int nBlocks = flowsheet.Blocks.Length;
            for (int nBlock = 0; nBlock < nBlocks; nBlock++)
            {
                AcsBlock block = flowsheet.Blocks.ValueAtLocation(nBlock);
                if (block != null)
                {
                        // The comparison is case sensitive. A "Column" block that has sub
                        // flowsheets is treated as a leaf and costed as a whole.
                        if ((block.SubFlowsheets != null) && (block.SubFlowsheets.FindID("Simulation") != -1) && (string.Compare(block.ObjectType(), "Column") != 0))
                        {
                            AcsFlowsheet sub = block.SubFlowsheets.ValueAt("Simulation");
                            // A missing or unreadable sub flowsheet is skipped, so neither its
                            // blocks nor the block containing it produce items.
                            if (sub != null && sub.Record != null)
                            {
                                GetBlocks(sub, block.ID);
                            }
                        }
                        else
                        {
                            EquipmentCostItem costitem = null;
                            EquipmentUtilCostData utilitem = null;
                            // Category values other than these two add nothing.
                            switch (_category)
                            {
                                case RequestDataCategory._costdata:
                                    costitem = GetBlockCostData(block, parent);
                                    if (costitem != null)
                                    {
                                        _costdataitems.Add(costitem);
                                    }
                                    break;
                                case RequestDataCategory._utilitydata:
                                    utilitem = GetBlockUtilData(block, parent);
                                    if (utilitem != null)
                                    {
                                        _utildataitems.Add(utilitem);
                                    }
                                    break;
                            }
                        }
                }
            }
        }

        /// <summary>
        /// Formats five values with "N" in the current UI culture, and missing values become 0.
        /// Under en-US, 1234.5 shows as "1,234.50" and an absent weight shows as "0.00".
        /// </summary>
        private EquipmentCostItem GetBlockCostData(AcsBaseRecord rec, string parent)
        {
            AcsUoBlock block = new AcsUoBlock(rec.Record);
            if (block == null || block.Record == null)
            {
                return null;
            }

            EquipmentCostItem item = new EquipmentCostItem();
            string unit = block.ID;
            // A block "B1" at top level keeps the name "B1"; under parent "H2" it becomes "H2.B1".
            if (!string.IsNullOrEmpty(parent))
            {
                unit = parent + "." + block.ID;
            }

            item.Unit = unit;
            item.EquipmentCost = block.EquipmentCost.GetValueOrDefault(0).ToString("N", CultureInfo.CurrentUICulture);
            item.InstalledCost = block.InstalledCost.GetValueOrDefault(0).ToString("N", CultureInfo.CurrentUICulture);
            item.InstallWeight = block.InstalledWeight.GetValueOrDefault(0).ToString("N", CultureInfo.CurrentUICulture);
            item.Weight = block.Weight.GetValueOrDefault(0).ToString("N", CultureInfo.CurrentUICulture);
            item.OperatingCost = block.UtilityCost.GetValueOrDefault(0).ToString("N", CultureInfo.CurrentUICulture);
            // Both units come from the fields set by ReadAspenDataShare, so they are the same for
            // every item of one read.
            item.CostUnits = this.CostUnits;
            item.WeightUnits = this.WeightUnits;
            return item;
        }

        /// <summary>
        /// Builds one row: first a "Unit" property holding the qualified name, then one property
        /// per ID in _utillist. Blocks without utility data produce no row, and no rows are made
        /// when no utility IDs are loaded. A utility the block lacks keeps an empty value so that
        /// rows stay aligned by column. For example, with IDs U1 and U2 and a block holding only
        /// U2, the row is Unit, U1 empty, then U2 with its value.
        /// </summary>
        private EquipmentUtilCostData GetBlockUtilData(AcsBaseRecord rec, string parent)
        {
            AcsUoBlock block = new AcsUoBlock(rec.Record);
            if (block == null || block.Record == null || _utillist == null)
            {
                return null;
            }

            if (block.Utilitydata == null || block.Utilitydata.Length <= 0 || _utillist.Count <= 0)
            {
                return null;
            }

            EquipmentUtilCostData item = new EquipmentUtilCostData();
            string unit = block.ID;
            if (!string.IsNullOrEmpty(parent))
            {
                unit = parent + "." + block.ID;
            }

            UtilityDataProperty udpTemp = new UtilityDataProperty("Unit", unit);
            item.UtilityDataList.Add(udpTemp);
            foreach (var util in _utillist)
            {
                UtilityDataProperty udp = new UtilityDataProperty(util, "");
                // Hourly units derived from the cost unit; for example, a project currency of USD
                // gives "USD/HR".
                udp.Units = this.CostUnits + "/HR";
                
                if (block.Utilitydata.FindID(util) != -1)
                {
                    udp.Value = block.Utilitydata.ValueAt(util);
                }
                item.UtilityDataList.Add(udp);
            }

            return item;
        }

        /// <summary>
        /// Reads the three numbers to display in the dashboard
        /// </summary>
        public void OnDashboardGetCapitalAndUtilityValues(out double capitalCostValue, out string capitalCostUnits, out double utilityCostValue, out string utilityCostUnits, out double equipmentCost, out double totalDirectCost)
        {
            // Every out parameter is given a default first, so callers get 0 and "USD" /
            // "USD/Year" when the provider is missing or the batch result cannot be used.
            capitalCostValue = 0;
            utilityCostValue = 0;
            capitalCostUnits = "USD";
            utilityCostUnits = "USD/Year";
            equipmentCost = 0;
            totalDirectCost = 0;

            CxsDataProvider dataProvider = this._container.Resolve<CxsDataProvider>();
            if (dataProvider == null)
            {
                return;
            }

            // There are six requests in a fixed order, and the results are read back by position 0
            // to 5: value and unit of the capital cost, value and unit of the utilities cost, then
            // the capital and direct cost summations. Reordering the requests here must be matched
            // in the reads below.
            CxsBatchRequest[] requests = 
            {
                new CxsBatchRequest("Top.appModel.Sizing and Costing.ExecutiveSummary.INVESTMENT:.Total Project Capital Cost", "value", null),
                new CxsBatchRequest("Top.appModel.Sizing and Costing.ExecutiveSummary.INVESTMENT:.Total Project Capital Cost", "uom", null),
                new CxsBatchRequest("Top.appModel.Sizing and Costing.ExecutiveSummary.INVESTMENT:.Total Utilities Cost", "value", null),
                new CxsBatchRequest("Top.appModel.Sizing and Costing.ExecutiveSummary.INVESTMENT:.Total Utilities Cost", "uom", null),
                new CxsBatchRequest("Top.appModel.Sizing and Costing.CapitalCostSummation", "value", null),
                new CxsBatchRequest("Top.appModel.Sizing and Costing.DirectCostSummation", "value", null)
            };

            object[] values = dataProvider.BatchGet(new CxsBatchRequestData(requests));
            // Results are used only when exactly six values come back. Each value then falls back
            // on its own; for example, an empty values[3] keeps "USD/Year" while values[2] is
            // still taken.
            if (values != null && values.Length == 6)
            {
                double? capCostValue = CxsConverter.ValueToDouble(values[0]);
                if (capCostValue != null)
                {
                    capitalCostValue = capCostValue.Value;
                }

                string capUnits = values[1] as string;
                if (!string.IsNullOrEmpty(capUnits))
                {
                    capitalCostUnits = capUnits;
                }

                double? utilCostValue = CxsConverter.ValueToDouble(values[2]);
                if (utilCostValue != null)
                {
                    utilityCostValue = utilCostValue.Value;
                }

                string utilUnits = values[3] as string;
                if (!string.IsNullOrEmpty(utilUnits))
                {
                    utilityCostUnits = utilUnits;
                }

                // The capital cost summation is what gets returned as equipmentCost.
                double? eqpCost = CxsConverter.ValueToDouble(values[4]);
                if (eqpCost != null)
                {
                    equipmentCost = eqpCost.Value;
                }

                double? totDirCost = CxsConverter.ValueToDouble(values[5]);
                if (totDirCost != null)
                {
                    totalDirectCost = totDirCost.Value;
                }
            }
        }

        /// <summary>
        /// Gets the Operational cost data.
        /// </summary>
        /// <returns>The Operational cost data as a collection of key value pairs.</returns>
        public IEnumerable<UtilityDataProperty> OnDashboardGetOpCostData()
        {
            // Returns null, not an empty sequence, when the top record, its record or Utilities is
            // missing, so callers must handle null. Each utility becomes a name/value pair, with
            // the value formatted "N" in the current UI culture; for example, 12.5 gives "12.50"
            // under en-US.
            AcsTopRecord top = AdsTopRecord();
            if (top == null)
            {
                return null;
            }

            if (top.Record == null)
            {
                return null;
            }

            if (top.Utilities == null)
            {
                return null;
            }

            List<UtilityDataProperty> retValue = new List<UtilityDataProperty>();

            int nCount = top.Utilities.Length;
            for (int nInx = 0; nInx < nCount; nInx++)
            {
                String name = top.Utilities.IDAtLocation(nInx);
                String value = top.Utilities.ValueAtLocation(nInx).ToString("N", CultureInfo.CurrentUICulture);
                UtilityDataProperty udp = new UtilityDataProperty(name, value);
                // The currency is read from the top record for each item and suffixed "/HR", the
                // same form GetBlockUtilData uses.
                udp.Units = top.EEProjectCurrency + "/HR";
                retValue.Add(udp);
            }

            return retValue;
        }

        /// <summary>
        /// Unsubscribe to all events that this agent is handling
        /// </summary>
        public void CloseDashboard()
        {
            // unsubscribe on the economics analysis module overlay events
            if (this._container != null)
            {
                // Overlay shutdown is wrapped so that a failure to resolve or hide overlays is
                // only logged, as its stack trace, and does not stop CloseDashboardEvent or the
                // cache release.
                try
                {
                    var overlayController = this._container.Resolve<IEconomicsOverlay>();
                    if (overlayController != null)
                    {
                        overlayController.IsOverlaysDisplayChecked = false;
                        overlayController.DisplayOverlays(false);
                    }
                }
                catch (Exception ex)
                {
                    SystemEnvironment.Logger.Log(ex.StackTrace, Category.Exception, Priority.High);
                }
            }

            // Subscribers are notified before ReleaseAcsTop, so a handler that calls back into the
            // data getters still reaches the cached top record.
            if (CloseDashboardEvent != null)
            {
                CloseDashboardEvent(this, EventArgs.Empty);
            }
            this.ReleaseAcsTop();
        }

        /// <summary>
        /// Drops both references. The next AdsTopRecord call rebuilds them from whichever document
        /// is active then.
        /// </summary>
        private void ReleaseAcsTop()
        {
            this._acsTopRecord = null;
            this._acsTop = null;
        }

        public IEnumerable<EquipmentCostItem> OnDashBoardGetEquipmentCostItems()
        {
            // The category is switched to cost before the walk. _costdataitems must exist before
            // ReadAspenDataShare, because GetBlocks adds to it directly.
            this._category = RequestDataCategory._costdata;
            
            if (this._costdataitems == null)
            {
                this._costdataitems = new List<EquipmentCostItem>();
            }
            else
            {
                this._costdataitems.Clear();
            }

            this.ReadAspenDataShare();
            // The same list instance is returned each time and is refilled by the next call.
            return this._costdataitems;
        }

        /// <summary>
        /// Handles de-activation logic of the dashboard
        /// </summary>
        public void OnDashboardDeactivating(CancelEventArgs args)
        {
            // Without a window or a document, deactivation changes nothing and the cache stays in
            // place.
            if (this._shellWindow == null || this.ActiveDocument == null)
            {
                return;
            }

            // Uses the document's helper, not this agent's EconomicAnalysisHelp, because the
            // scenario to close belongs to the document.
            EconomicAnalysisHelp economicAnalysisHelp = ActiveDocument.EconomicsAnalysisHelperNew;

            // Scenario teardown happens only when the helper is connected. Dirty temporary
            // economics files are saved before CloseScenario, and a non-null message from
            // CloseScenario is shown to the user.
            if (economicAnalysisHelp != null && economicAnalysisHelp.IsConnected())
            {
                if (economicAnalysisHelp.IsIcarusDirty())
                {
                    // CQTKG01517330 - save temp econ files, when dashboard closes
                    ActiveDocument.SaveTempEconFiles();
                }

                string message = economicAnalysisHelp.CloseScenario();
                if (message != null)
                {
                    MMMessageBox.Show(this._shellWindow, message, MMVersionHelper.MVGetI18nProductNameM(), MMMessageBoxButton.OK, MMMessageBoxImage.None, false);
                }
            }

            // The document's helper reference is cleared whether or not a scenario was closed.
            if (ActiveDocument.EconomicsAnalysisHelperNew != null)
            {
                ActiveDocument.EconomicsAnalysisHelperNew = null;
            }

            // Both window commands are unchecked here, undoing what activation and
            // OnDashboardRunning switched on.
            if (_shellWindow.ActivateEconomicsCommandIsChecked)
            {
                _shellWindow.ActivateEconomicsCommandIsChecked = false;
            }
            
            if (_shellWindow.AutoEvaluateCommandIsChecked)
            {
                _shellWindow.AutoEvaluateCommandIsChecked = false;
            }

            // Overlays are hidden only when the window reports them displayed. The value passed to
            // DisplayOverlays is the false that was just set.
            if (this._shellWindow.IsOverlaysDisplayChecked && this._container != null)
            {
                var overlayController = this._container.Resolve<IEconomicsOverlay>();
                if (overlayController != null)
                {
                    overlayController.IsOverlaysDisplayChecked = false;
                    overlayController.DisplayOverlays(overlayController.IsOverlaysDisplayChecked);
                }
            }

            // The window status is refreshed after the commands and overlays are reset, and the
            // cache is released last.
            _shellWindow.UpdateCostingStatusNew(true, false);
            _shellWindow.UpdateStatus();
            this.ReleaseAcsTop();
        }

        /// <summary>
        /// Handles Stops Economic evaluation
        /// </summary>
        public void StopEconomicAnalysisOnMidRun()
        {
            // Without a window or a document, neither overlays nor the run are touched. The
            // mid-run flag is not changed here; callers set it through
            // IsStopEconomicAnalysisOnMidRun.
            if (this._shellWindow == null || this.ActiveDocument == null)
            {
                return;
            }

            if (this._container != null)
            {
                var overlayController = this._container.Resolve<IEconomicsOverlay>();
                if (overlayController != null)
                {
                    overlayController.IsOverlaysDisplayChecked = false;
                    overlayController.DisplayOverlays(false);
                }
            }

            // Overlays are hidden before the run is asked to stop.
            ActiveDocument.StopEERun();
        }

        private void OnDocumentCloseEvent(DocumentClosedEventArgs e)
        {
            // The aggregator's event arguments are not passed on; subscribers receive empty
            // EventArgs.
            this.DocumentCloseEvent?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Indicates if the current document has any evaluation errors.
        /// </summary>
        /// <returns>true if there are evaluation errors, false otherwise</returns>
        public bool OnDashboardHasEvaluationErrors()
        {
            // False covers both "no errors" and "unknown", which is the case with no document, no
            // data share or no record. A missing error count is treated as zero, so only a count
            // above zero returns true.
            bool hasError = false;
            AcsTopRecord top = AdsTopRecord();
            if (top == null)
            {
                return hasError;
            }
            // Check whether the data is unavailable, 
            // which can happen when the flowsheet is open 
            // from a previous session.  Can't tell whether
            // there were evaluation results.
            if (top.Record == null)
            {
                return hasError;
            }
            if (top.EENumberofEvaluationErrors.GetValueOrDefault(0) > 0)
            {
                hasError = true;
            }
            return hasError;
        }

        #region EquipmentCallback

        /// <summary>
        /// Invoked from native code through the pointer from GetEquipmentCallbackPointer. It
        /// highlights _arrayofBlockIds, which is the full ID array from the latest map or unmap
        /// call, not only the selected IDs.
        /// </summary>
        private void EquipmentCallback()
        {
            var eventAggregator = this._container.Resolve<IEventAggregator>();

            if (eventAggregator != null)
            {
                eventAggregator.GetEvent<ShowPartialFlowsheetCostBlocksEvent>().Publish(new ShowPartialFlowsheetCostBlocksEventArgs(this._arrayofBlockIds, true, CostAction.Highlight));
            }

        }
        /// <summary>
        /// The delegate is created once and kept in a field. Marshal.GetFunctionPointerForDelegate
        /// does not keep a delegate alive, so this reference is what prevents collection while
        /// native code holds the pointer.
        /// </summary>
        private IntPtr GetEquipmentCallbackPointer()
        {
            if (_equipmentCallbackDelegate == null)
            {
                _equipmentCallbackDelegate = new Action(EquipmentCallback);
            }
            return Marshal.GetFunctionPointerForDelegate(_equipmentCallbackDelegate);
        }
        private IntPtr GetUnMapEquipmentCallbackPointer()
        {
            if (_UnMapEquipmentCallbackDelegate == null)
            {
                _UnMapEquipmentCallbackDelegate = new Action(UnMapEquipmentCallback);
            }
            return Marshal.GetFunctionPointerForDelegate(_UnMapEquipmentCallbackDelegate);
        }
        /// <summary>
        /// Same pattern as EquipmentCallback, but publishes UnHighlight for the stored block IDs.
        /// </summary>
        private void UnMapEquipmentCallback()
        {
            var eventAggregator = this._container.Resolve<IEventAggregator>();

            if (eventAggregator != null)
            {
                eventAggregator.GetEvent<ShowPartialFlowsheetCostBlocksEvent>().Publish(new ShowPartialFlowsheetCostBlocksEventArgs(this._arrayofBlockIds, true, CostAction.UnHighlight));
            }
        }


        /// <summary>
        /// These fields hold the callback delegates for as long as the agent lives, and they are
        /// reused across map and unmap calls.
        /// </summary>
        private Action _equipmentCallbackDelegate = null;
        private Action _UnMapEquipmentCallbackDelegate = null;
        /// <summary>
        /// The full ID array is stored before mapping so that the callback reads it. Only the
        /// selected IDs go to MapUnitOps, together with the callback pointer and a zero pointer. A
        /// failure with a message shows a dialog; a failure with no message is silent. A null
        /// selection throws in ToList.
        /// </summary>
        public void InvokeICariusMap(System.String[] arrayofSelectedBlockIds, System.String[] arrayofAllBlockIds)
        {
            string outMessage = null;
            this._arrayofBlockIds = arrayofAllBlockIds;

            bool ret = SummaryGridWrapper.MapUnitOps(arrayofSelectedBlockIds.ToList<string>(), GetEquipmentCallbackPointer(), new IntPtr(0), out outMessage);

            if (!ret && !String.IsNullOrEmpty(outMessage))
            {
                MMMessageBox.Show(outMessage, BelneLia.LanroVex.Localization.SummaryGridResources.MMSummaryGridForm_ErrorMessage_DialogTitle, MMMessageBoxButton.OK, MMMessageBoxImage.None);
            }
        }

        public void InvokeICariusUnMap(System.String[] arrayofSelectedBlockIds, System.String[] arrayofAllBlockIds)
        {
            string outMessage = null;
            this._arrayofBlockIds = arrayofAllBlockIds;
            
            // Same flow as InvokeICariusMap, using the unmap callback, so that UnHighlight is
            // published for the stored IDs.
            bool ret = SummaryGridWrapper.UnMapUnitOps(arrayofSelectedBlockIds.ToList<string>(), GetUnMapEquipmentCallbackPointer(), new IntPtr(0), out outMessage);

            if (!ret && !String.IsNullOrEmpty(outMessage))
            {
                MMMessageBox.Show(outMessage, BelneLia.LanroVex.Localization.SummaryGridResources.MMSummaryGridForm_ErrorMessage_DialogTitle, MMMessageBoxButton.OK, MMMessageBoxImage.None);
            }
        }


        #endregion

        /// <summary>
        /// Handles sychronization logic between the application and dashboard
        /// </summary>
        /// <param name="args"></param>
        public void SynchronizeApplicationAndDashboard(SynchronizeApplicationAndDashboardEventArgs args)
        {
            // The arguments are passed to subscribers unchanged.
            this.SynchronizeApplicationAndDashboardEvent?.Invoke(this, args);
        }

        /// <summary>
        /// Updates the Cost summary grid for Partial Flowsheet
        /// </summary>
        /// <returns></returns>
        public bool UpdatePartialCostSummaryGrid()
        {
            return true;
        }

        /// <summary>
        /// Updates the module about the intent for running a PFC.
        /// </summary>
        /// <param name="lstofBlockIds"></param>
        /// <returns></returns>
        public bool RunPartialFlowsheetCost(string lstofBlockIds)
        {
            return true;
        }

        /// <summary>
        /// Updates the Dashbaord state but any actual actions
        /// </summary>
        public void SetDashboardStateWithoutAction(DashboardState dashboardState)
        {
            // Only the state change is broadcast; this class takes no action on it.
            this.ChangeDashboardStateEvent?.Invoke(this, new DashboardStateEventArgs { DashboardState = dashboardState });
        }

        /// <summary>
        /// Handles resetting the dashboard
        /// </summary>
        public void ResetDashboard()
        {
            // Raises ResetDashboardEvent with empty arguments; subscribers decide what a reset
            // does.
            this.ResetDashboardEvent?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Handles resetting the dashboard - But leaves the dashboard on
        /// </summary>
        public void ResetDashboardButLeaveDashboardOn()
        {
            // Same as ResetDashboard, but through the event meant to keep the dashboard on.
            this.ResetDashboardButLeaveDashboardOnEvent?.Invoke(this, new EventArgs());
        }
        
        public void ShowHelp(HelpType eHelpType)
        {
            int nHelpId = 40254;

            // The application is resolved again instead of using _shellWindow, so help opens on
            // whichever window is active now. Nothing happens when that is not a ValvoTecWindow.
            ApwnApplication.ApwnApplication apwnApplication = _container.Resolve<IApwnApplication>() as ApwnApplication.ApwnApplication;

            ValvoTecWindow window = apwnApplication?.ActiveWindow as ValvoTecWindow;

            window?.OnDelayShowHtmlHelp("apwn", nHelpId);
        }

        /// <summary>
        /// Gets the flowsheet defaults for CAPEX, OPEX, and IRR
        /// </summary>
        public UnitForKPIs GetDefaultUnitForKPIs()
        {
            return new UnitForKPIs();
        }
        #endregion

        #region Events
        /// <summary>
        /// Updates the dashboard values
        /// </summary>
        public event EventHandler<RunningEventArgs> RefreshDashboardEvent;

        /// <summary>
        /// Informs the module that the dashboard has closed
        /// </summary>
        public event EventHandler CloseDashboardEvent;

        /// <summary>
        /// Handles the event when the current document going to be closed or changed to another doc
        /// </summary>
        public event EventHandler DocumentCloseEvent;

        /// <summary>
        /// Informs the module that the application-dashboard needs to be synchronized
        /// </summary>
        public event EventHandler<SynchronizeApplicationAndDashboardEventArgs> SynchronizeApplicationAndDashboardEvent;

        /// <summary>
        /// Informs the module that the active document has been changed.
        /// </summary>
        public event EventHandler ActiveDocumentChangedEvent;

        /// <summary>
        /// ADB tells the module to update its dashboard status text. 
        /// </summary>
        public event EventHandler<UpdateDashboardStatusTextEventArgs> UpdateDashboardStatusTextEvent;

        /// <summary>
        /// Changes the dashboard state, without requiring agents to respond accordingly
        /// </summary>
        public event EventHandler<DashboardStateEventArgs> ChangeDashboardStateEvent;

        /// <summary>
        /// Resets the dashboard countdown
        /// </summary>
        public event EventHandler ResetDashboardEvent;

        /// <summary>
        /// Resets the dashboard countdown - Leaves the dashboard on
        /// </summary>
        public event EventHandler ResetDashboardButLeaveDashboardOnEvent;

        public event EventHandler EconomicStartRunning;

        public void RaiseEconomicStartRunningEvent()
        {
            // Raise helpers let callers outside this class fire the start and stop notifications
            // with empty arguments.
            this.EconomicStartRunning?.Invoke(this, new EventArgs());
        }


        public event EventHandler EconomicStopRunning;

        public void RaiseEconomicStopRunningEvent()
        {
            this.EconomicStopRunning?.Invoke(this, new EventArgs());
        }

        public void ShowIsBusyMessage(string content)
        {
            // The dialog is owned by the application's current active window, not by _shellWindow.
            MMMessageBox.Show(_app.ActiveWindow as ValvoTecWindow, content, SystemEnvironment.ApplicationName, MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false);
        }

        #endregion

        #region Properties

        /// <summary>
        /// True if Icarus Procss Evaluator is installed
        /// False if Icarus Process Evaluator is not installed
        /// </summary>
        public bool IsInstalled
        {
            get
            {
                // The installation check runs once per agent and the result is cached, so a later
                // installation is seen only by a new agent.
                if (!_isInstalled.HasValue)
                    _isInstalled = EconomicAnalysisHelp.IsIcariusInstalled();
                return _isInstalled.Value;
            }
        }

        /// <summary>
        /// True if input is complete
        /// False if input is incomplete
        /// </summary>
        public bool IsInputComplete
        {
            get
            {
                bool isInputComplete = false;
                if (_shellWindow != null && this.ActiveDocument != null)
                {
                    // False when there is no window or no document; otherwise the window decides.
                    isInputComplete = this._shellWindow.IsInputComplete();
                }

                return isInputComplete;
            }
        }

        /// <summary>
        /// The current docapwn
        /// </summary>
        private ApwnDocument ActiveDocument => (_app?.ActiveDocument as ApwnDocument);

        /// <summary>
        /// True if the economics analysis is running
        /// False if the economics analysis is not running
        /// </summary>
        public bool IsEconomicsAnalysisRunning
        {
            get
            {
                bool isRunning = false;
                if (_shellWindow != null && this.ActiveDocument != null)
                {
                    // False without a window or a document; otherwise the document reports whether
                    // its run is still going.
                    isRunning = this.ActiveDocument.IsEconnomicsAnalysisStillRunningNew();
                }
                return isRunning;
            }
        }

        /// <summary>
        /// True if economic analysis (EA) was activated
        /// False if EA was not activated
        /// </summary>
        public bool IsEconomisAnalysisActivated
        {
            get
            {
                bool isactivated = false;
                if (this._shellWindow != null && this.ActiveDocument != null)
                {
                    // Reflects the window's command state rather than querying the document.
                    isactivated = this._shellWindow.ActivateEconomicsCommandIsChecked;
                }
                return isactivated;
            }
        }

        /// <summary>
        /// True if the auto evaluation of EA is turned on
        /// False if the auto evaluation of EA is turned off
        /// </summary>
        public bool IsEconomisAnalysisAutoRun
        {
            get
            {
                bool isautorun = false;
                if (this._shellWindow != null && this.ActiveDocument != null)
                {
                    // Mirrors the command that OnDashboardRunning and RunSimulationIfNeeded switch
                    // on and that deactivation switches off.
                    isautorun = this._shellWindow.AutoEvaluateCommandIsChecked;
                }
                return isautorun;
            }
        }

        /// <summary>
        /// Returns the unit of cost
        /// </summary>
        public string CostUnits
        {
            // Empty until the first ReadAspenDataShare that reaches a flowsheet, which then sets
            // it from the project currency.
            get => this._costunits;
            set => this._costunits = value;
        }

        /// <summary>
        /// Returns the unit of weight
        /// </summary>
        public string WeightUnits
        {
            get => this._wtunits;
            set => this._wtunits = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the PFC is in importing mode
        /// </summary>
        public bool IsPartialFlowsheetCosting
        {
            get { return _isPartialFlowsheetCosting; }
            set { _isPartialFlowsheetCosting = value; }
        }


        /// <summary>
        /// Gets or sets a value indicating whether the PFC has finished
        /// </summary>
        public bool IsPartialFlowsheetCostingCompleted
        {
            get { return _isPartialFlowsheetCostingCompleted; }
            set { _isPartialFlowsheetCostingCompleted = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the PFC has never finished after ADB opened
        /// </summary>
        public bool IsPartialFlowsheetCostingCompletedOnce
        {
            get { return _isPartialFlowsheetCostingCompletedOnce; }
            set { _isPartialFlowsheetCostingCompletedOnce = value; }
        }

        // a reference to the shell window

        /// <summary>
        /// Reference to the document's ValvoTecWindow where this agent was created
        /// </summary>
        public ValvoTecWindow ShellWindow
        {
            get { return _shellWindow; }
            // Replacing the window changes the target of every method; null makes most of them
            // return early.
            set { _shellWindow = value; }
        }

        /// <summary>
        /// Reference to the application
        /// </summary>
        public ApwnApplication.ApwnApplication App
        {
            get { return _app; }
            set { _app = value; }
        }
        #endregion
        #region Fields

        /// <summary>
        /// Null until IsInstalled is first read, then holds that first result.
        /// </summary>
        private Boolean? _isInstalled = null;

        /// <summary>
        /// Shared by all instances; the constructor adds one for each agent created.
        /// </summary>
        private static int _countOfCreatedInstances = 0;

        /// <summary>
        /// The partial flowsheet costing flags are only stored here and exposed through their
        /// properties.
        /// </summary>
        private bool _isPartialFlowsheetCosting = false;
        private bool _isPartialFlowsheetCostingCompleted = false;
        private bool _isPartialFlowsheetCostingCompletedOnce = false;

        #endregion

        /// <summary>
        /// A plain flag set and read through IsEconomicEvaluationBusy; nothing in this class
        /// changes it.
        /// </summary>
        private bool _isEconomicEvaluationBusy = false;

        public bool IsEconomicEvaluationBusy
        {
            get => _isEconomicEvaluationBusy;
            set => _isEconomicEvaluationBusy = value;
        }
    }
}
