/*
 * Tracks the heat exchanger and hierarchy blocks of the active simulation case under one fixed
 * data path and reports changes to them through the agent's own events. The constructor resolves
 * the activation parameters and, when the exchanger component is installed, loads the engine
 * wrapper assembly while a temporary assembly-resolve hook is attached. The case is bound lazily:
 * the first read of CxsCase runs InitAgent, which takes the active document's case and container
 * and subscribes to display-update and hierarchy-move events. ExchangerInformation takes the first
 * snapshot of names, types, unit set and status. Each later display update compares fresh values
 * with that snapshot, raises events for the differences and stores the new values. Two view flags,
 * overlay and summary view, decide whether a tracked feature is checked out or checked in on the
 * application's wait dispatcher.
 */
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BelneLia.ActivationDashboard.Infrastructure.Contracts;
using BelneLia.LanroVex.Infrastructure;
using ValvoTec;
using BelneLia.LanroVex.Modules.ActivationDashboard.EDR;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.MMControls;
using BelneLia.AspenCxs;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.LanroVex.Modules.ApwnApplication;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Events;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;

namespace BelneLia.LanroVex.Modules.ActivationDashboard
{
    /// <summary>
    /// All change detection works by comparing a fresh walk of the case against the _last* snapshot
    /// fields, so those fields must be filled by ExchangerInformation before any update can raise
    /// events.
    /// </summary>
    public class EdrActivationAgent : IEdrActivationAgent
    {

        #region fields
        /// <summary>
        /// Unity container
        /// </summary>
        private IUnityContainer _container = null;
        public static string EDRActivationRiskWinKey = "EDRActivationRiskWinKey";
        /// <summary>
        /// Last known exchanger information
        /// </summary>
        private List<string> _lastExchangerNames = null;
        /// <summary>
        /// GetExchangerType writes the same Input.MODE string into slots [0] and [1] and the input
        /// file path into [2]. Only slots [1] and [2] are compared. A name whose MODE node does not
        /// resolve has no entry at all.
        /// </summary>
        private Dictionary<string, string[]> _lastExchangersType = null; //[1] is the type, [0] is the last type. [2] is the edr file;

        /// <summary>
        /// Keyed by exchanger name, holding LastWriteTime ticks. It is filled only when the status
        /// code changes to 0 or 2, and it is set to null after one comparison pass in
        /// PublishStatusChangedEvent.
        /// </summary>
        private Dictionary<string, long> _lastEDRFileLastWritetime = null; //contains the la writetime of all edr files; 

        /// <summary>
        /// Last known unit set
        /// </summary>
        private string _lastUnitSet = string.Empty;
        /// <summary>
        /// Last known converge status
        /// </summary>
        private int _oldStatusCode = -1;
        /// <summary>
        /// Flipped only inside the queued dispatcher callbacks, so it changes after
        /// CheckoutEDRLicense or CheckInEDRLicense returns, not during the call.
        /// </summary>
        private bool TrackingLicenseCheckedOut { get; set; }
        /// <summary>
        /// Set by SetOverlayActive. CheckLicenseStatus keeps the feature checked out while this or
        /// SummaryViewOpened is true.
        /// </summary>
        private bool OverlayActive { get; set; }
        private bool SummaryViewOpened { get; set; }

        /// <summary>
        /// The cxs case model for this document
        /// </summary>
        private CxsCase _CxsCase;
        #endregion

        #region properties

        /// <summary>
        /// Gets the CXS case.
        /// </summary>
        /// <value>
        /// The CXS case.
        /// </value>
        private CxsCase CxsCase
        {
            // Reading the property binds the agent to a document. InitAgent returns early when no
            // document is active, so reads keep retrying and return null until a document exists.
            get 
            {
                if (_CxsCase == null)
                    InitAgent();
                return _CxsCase;
            }
        }

        /// <summary>
        /// Root of the block tree. Flattened exchanger names such as "H1.E1" map to paths below
        /// this root through GetPathFromExName.
        /// </summary>
        private string _dataPath = "Top.appModelV8.Blocks";
        #endregion
        /// <summary>
        /// A null container throws ArgumentNullException before anything is resolved. The container
        /// passed in here is replaced by the document's container once InitAgent runs.
        /// </summary>
        public EdrActivationAgent(IUnityContainer container)
        {
            if (container == null)
                throw new ArgumentNullException("container");
            _container = container;
            aplusApp = _container.Resolve<IApwnApplication>();
            var param = _container.Resolve<IEDRActivationParams>();
            // The version is set before IsExchangerComponentInstalled is read; InitAgent repeats
            // the same order.
            param.SetBjacVersion(SystemEnvironment.CompatibleExchangerVersionString);
            this._IsEDRInstalled = param.IsExchangerComponentInstalled;
            if (this._IsEDRInstalled)
            {
                //Register the exchanger inside the legacy since it has be 2004.5 which has this component which could be selected through the ATV,
                //the EDR must be loaded after all the other dlls and modules, otherwise the other dlls could fail to load due to conflict of different versions
                LoadEDREngineAssembly(param, container);

            }
        }

        /// <summary>
        /// From here on, _container is the active document's container, so the wrapper, parameter
        /// and event aggregator resolutions below and in later calls come from the document's scope
        /// rather than the constructor's.
        /// </summary>
        private void InitAgent()
        {
            if (aplusApp == null || aplusApp.ActiveDocument == null)
                return;
            _CxsCase = aplusApp.ActiveDocument.Case;

            var doc = aplusApp.ActiveDocument as ApwnDocument;

            _container = doc.UnityContainer;

            var param = _container.Resolve<IEDRActivationParams>();
            param.SetBjacVersion(SystemEnvironment.CompatibleExchangerVersionString);
            this._IsEDRInstalled = param.IsExchangerComponentInstalled;
            
            //Hook up events
            var eventAggregator = _container.Resolve<IEventAggregator>();
            // These subscriptions are made on the document container's aggregator; Dispose
            // resolves the aggregator again from _container to remove them.
            eventAggregator.GetEvent<UpdateDisplayEvent>().Subscribe(OnUpdateDisplayEvent);
            eventAggregator.GetEvent<MoveHierarchyToHierarchyEvent>().Subscribe(OnMoveHierarchyToHierarachyEvent);
            // All three license flags start false, so the first overlay or summary request always
            // queues a checkout.
            this.TrackingLicenseCheckedOut = false;
            this.OverlayActive = false;
            this.SummaryViewOpened = false;
        }
        /// <summary>
        /// The block events are raised from PublishAddDeleteRenameEventt with this agent as sender,
        /// and only after a baseline snapshot exists.
        /// </summary>
        public event BlockAddedEvent BlockAddedEvent;
        public event BlockRemovedEvent BlockRemovedEvent;
        public event BlockChangedEvent BlockChangedEvent;
        public event BlockRenamedEvent BlockRenamedEvent;
        public event SimulationSolvedEvent SimulationSolvedEvent;
        public event UnitSetChangedEvent UnitSetChangedEvent;
        public event ExchangerTypeChangedEvent ExchangerTypeChangedEvent;
        public event SimulatorStatusChangedEvent SimulatorStatusChangedEvent;
        public event EventHandler ChangedDocumentEvent;
        #region IEdrActivationAgent interface members

        /// <summary>
        /// <see cref="IEdrActivationAgent.IsReady"/>
        /// </summary>
        public bool IsReady
        {
            // Reading CxsCase may run InitAgent, so checking readiness can also attach the agent
            // to the active document.
            get 
            {
                if (CxsCase == null)
                    return false;
                if (!this.IsEDRInstalled)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// The resolve handler is attached before LoadFile so that the wrapper's dependencies can
        /// be found by currentDomain_AssemblyResolve. It is detached once the wrapper has been
        /// resolved. If any step throws, the exception is swallowed, the handler removal is skipped
        /// and _EDREnginedllLoaded stays false.
        /// </summary>
        private void LoadEDREngineAssembly(IEDRActivationParams param, IUnityContainer container)
        {
            if (_EDREnginedllLoaded || param == null)
                return;
            if (!_EDREnginedllLoaded)
            {
                try
                {
                    _domain = AppDomain.CurrentDomain;
                    _domain.AssemblyResolve += currentDomain_AssemblyResolve;
                    // The folder returned by BJacTop() is joined directly, with no separator added
                    // before "XEQ".
                    Assembly.LoadFile(param.BJacTop() + @"XEQ\UnmanagedEngineWrapper.dll");
                    var wrapper = container.Resolve<IAplusBJACWrapper>();
                    _domain.AssemblyResolve -= currentDomain_AssemblyResolve;
                    // BJACApp is read but its value is not kept.
                    var EDRApp = wrapper.BJACApp;
                    _EDREnginedllLoaded = true;
                    

                }
                catch
                {
                    
                }
            }
        }
        private bool _IsEDRInstalled = false;

        public bool IsEDRInstalled
        {
            get { return this._IsEDRInstalled; }
        }


        /// <summary>
        /// <see cref="IEdrActivationAgent.Load"/>
        /// </summary>
        public void Load()
        {
           
        }
        /// <summary>
        /// <see cref="IEdrActivationAgent.UnLoad"/>
        /// </summary>
        public void Unload()
        {
           
        }

        /// <summary>
        /// Every change of either view flag re-evaluates whether the tracked feature should be
        /// held.
        /// </summary>
        public void SetSummaryViewOpened(bool opened)
        {
            this.SummaryViewOpened = opened;
            CheckLicenseStatus();
        }
        public void SetOverlayActive(bool active)
        {
            this.OverlayActive = active;
            CheckLicenseStatus();
        }



        /// <summary>
        /// Decision table. If the feature is checked out and neither view is active, a check-in is
        /// queued. If it is not checked out and at least one view is active, a checkout is queued.
        /// In every other case nothing happens. Example: overlay on, then summary opened, then
        /// overlay off gives a checkout, then nothing, then nothing; closing the summary afterwards
        /// queues the check-in.
        /// </summary>
        private void CheckLicenseStatus()
        {
            if (this.TrackingLicenseCheckedOut && this.OverlayActive == false && this.SummaryViewOpened == false)
                this.CheckInEDRLicense();
            else if (!this.TrackingLicenseCheckedOut && (this.OverlayActive || this.SummaryViewOpened))
                this.CheckoutEDRLicense();

        }
        /// <summary>
        /// Works only when the resolved application is the concrete ApwnApplication with a
        /// WaitDispatcher; otherwise nothing is queued and the flag stays as it was.
        /// </summary>
        public void CheckoutEDRLicense()
        {
            var app = _container.Resolve<BelneLia.LanroVex.Infrastructure.IApwnApplication>() as ApwnApplication.ApwnApplication;
            if (app != null && app.WaitDispatcher != null)
            {
                app.WaitDispatcher.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            // A failure to track is swallowed, and the flag below is still set to
                            // true.
                            HelperFuncs.TrackEDRFeature("AEDR");//AEDR Track
                        }
                        catch (Exception)
                        { }
                        this.TrackingLicenseCheckedOut = true;

                    }));

            }
        }
        /// <summary>
        /// Mirror of CheckoutEDRLicense. The flag returns to false even if untracking throws.
        /// </summary>
        public void CheckInEDRLicense()
        {
            var app = _container.Resolve<BelneLia.LanroVex.Infrastructure.IApwnApplication>() as ApwnApplication.ApwnApplication;
            if (app != null && app.WaitDispatcher != null)
            {
                app.WaitDispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        HelperFuncs.UnTrackEDRFeature("AEDR");//AEDR designer
                    }
                    catch (Exception)
                    { }
                    this.TrackingLicenseCheckedOut = false;

                }));

            }
           
        }

        /// <summary>
        /// <see cref="IEdrActivationAgent.ExchangerInformation"/> - EDR activates all EDR parts
        /// </summary>
        public IDictionary<string, IEDRActivatedExchanger> ExchangerInformation()
        {
            // Returns null when no case is bound. Exchangers are keyed by flattened name in a
            // SortedList, so a duplicate key would make Add throw.
            if (CxsCase == null)
                return null;
            var list = new SortedList<string, IEDRActivatedExchanger>();

            if (CxsCase != null)
            {

                string cxsParentPath = _dataPath;

                var wrapper = _container.Resolve<IAplusBJACWrapper>();

                ResolveBlocks(cxsParentPath, wrapper, list);//cannot rely on the display order since it seems it is not stable
            }
            // The snapshot is taken only while no names are known, so the first call sets the
            // baseline that OnUpdateDisplayEvent needs before it will publish anything. Later
            // calls leave the snapshot alone.
            if (_lastExchangerNames == null || _lastExchangerNames.Count == 0)
            {

                _lastExchangerNames = new List<string>();
                ResolveBlockNames(_dataPath, _lastExchangerNames, string.Empty);
                _lastExchangersType = GetExchangerType(_lastExchangerNames);
                _lastUnitSet = GetUnitSet();
                // Only the status code is kept; the returned status text is discarded.
                var status = GetStatus(out _oldStatusCode);

            }
            return list;
        }

        private void ResolveBlocks(string cxsParentPath, IAplusBJACWrapper wrapper, SortedList<string, IEDRActivatedExchanger> list)
        {
            if (!this.IsReady)
                return;
            ResolveBlocks(cxsParentPath, wrapper, list, "");
        }
        /// <summary>
        /// Depth-first walk of the blocks listed in child_ids. Block types not found in Models are
        /// skipped. A HeatX block gets an ExchangerInfo with the engine wrapper; other matched
        /// blocks get one without it. A hierarchy is recursed into under its ".Data.Blocks" path
        /// and is added only when it holds at least one matched child, followed by its children.
        /// Example: hierarchy H1 containing HeatX E1 yields the keys "H1" and "H1.E1".
        /// </summary>
        private void ResolveBlocks(string cxsParentPath, IAplusBJACWrapper wrapper, SortedList<string, IEDRActivatedExchanger> list, string parentName)
        {
            if (!this.IsReady)
                return;
            // A missing or empty child list adds nothing, so empty hierarchies end the recursion.
            Collection<string> collection = CxsConverter.ValueToStringCollection(CxsCase.BatchGet(cxsParentPath, "child_ids"));
            if (collection != null && collection.Count > 0)
            {
                foreach (string id in collection)
                {
                    string cxsPath = cxsParentPath + "." + id;

                    string exchangerName = id;	//this is for the hierarchy flatternize
                    if (parentName != "")
                        exchangerName = parentName + "." + id;


                    CxsNode node = CxsCase.ResolveNode(cxsPath);

                    var type = CxsConverter.ValueToString(CxsCase.BatchGet(cxsPath, "type"));
                    if (Models.ContainsKey(type))
                    {
                        var unitOp = Models[type].modelType;

                        if (unitOp == UnitOpType.Simple)
                        {
                            var info = new ExchangerInfo(_container, node, CxsCase, null);
                            list.Add(exchangerName, info);
                            //we are done
                        }
                        else if (unitOp == UnitOpType.Heatx)
                        {
                            var info = new ExchangerInfo(_container, node, CxsCase, wrapper);
                            list.Add(exchangerName, info);
                            //we are done
                        }
                        else if (unitOp == UnitOpType.Hierarchy)
                        {
                            var hierarchyList = new SortedList<string, IEDRActivatedExchanger>();
                            var hierarchyCxspath = node.Path + ".Data.Blocks";
                            ResolveBlocks(hierarchyCxspath, wrapper, hierarchyList, exchangerName);
                            if (hierarchyList.Count > 0)
                            {
                                var info = new ExchangerInfo(_container, node, CxsCase, null);
                                list.Add(exchangerName, info);
                                //Add child heat exchangers
                                foreach (var hExName in hierarchyList.Keys)
                                {
                                    var hex = hierarchyList[hExName];
                                    // Child keys carry the hierarchy prefix, so they cannot clash
                                    // with a top-level id that has no dot.
                                    list.Add(hExName, hex);
                                }

                            }
                        }
                    }
                    
                }
            }
        }
        /// <summary>
        /// <see cref="IEdrActivationAgent.GetExchangerNames"/>
        /// </summary>
        public IList<string> GetExchangerNames()
        {
            // Returns null, not an empty list, when the agent is not ready. The literal path is
            // the same root as _dataPath.
            if (!this.IsReady)
                return null;
            var list = new List<string>();

            if (CxsCase != null){

                string cxsParentPath = "Top.appModelV8.Blocks";

                ResolveBlockNames(cxsParentPath, list);//cannot rely on the display order since it seems it is not stable
            }

            return list;
        }

        private void ResolveBlockNames(string cxsParentPath, List<string> list)
        {
            if (!this.IsReady)
                return;
            ResolveBlockNames(cxsParentPath, list, string.Empty);
        }

        /// <summary>
        /// Builds the flattened names in child_ids order, with each hierarchy listed before its own
        /// children. Unlike ResolveBlocks, a hierarchy name is listed even when it has no matched
        /// children. This list is what the publish methods compare against the snapshot.
        /// </summary>
        private void ResolveBlockNames(string cxsParentPath, List<string> list, string parentName)
        {
            if (!this.IsReady)
                return;

            Collection<string> collection = CxsConverter.ValueToStringCollection(CxsCase.BatchGet(cxsParentPath, "child_ids"));
            if (collection == null || collection.Count == 0)
                return;
            foreach (string id in collection)
            {
                string cxsPath = cxsParentPath + "." + id;

                string exchangerName = id;
                //exchangerName will be no exchanger. It will better to have the same value as lanrovex GUI. Even the target first is empty for hierarchy
                //it is fine because GuiBO will be responsible for that and BlockAddedEvent will be reported for this. 
                //And more, sometimes the GuiBO needs the exchangerName not empty to report the event correctly
                //e.g. when add a heat exchanger model previously added as a hierarchy child
                //if exchangerName is empty it will failed to report GuiBO
                //this error will not be found until now
                if (!string.IsNullOrEmpty(parentName))
                    exchangerName = parentName + "." + id;

                var type = CxsConverter.ValueToString(CxsCase.BatchGet(cxsPath, "type"));
                if (Models.ContainsKey(type))
                {
                    var unitOp = Models[type].modelType;
                    if (unitOp == UnitOpType.Simple)
                    {
                        list.Add(exchangerName);
                        //we are done
                    }
                    else if (unitOp == UnitOpType.Heatx)
                    {
                        list.Add(exchangerName);
                        //we are done
                    }
                    else if (unitOp == UnitOpType.Hierarchy)
                    {
                        var hierarchyList = new List<string>();
                        // Built from cxsPath rather than a resolved node, so no node lookup is
                        // needed just to collect names.
                        var hierarchyCxspath = cxsPath + ".Data.Blocks";
                        ResolveBlockNames(hierarchyCxspath, hierarchyList, exchangerName);
                        list.Add(exchangerName);
                        //Add child heat exchangers
                        foreach (var hExName in hierarchyList)
                            list.Add(hExName);
                    }
                }
                
            }
        }

        /// <summary>
        /// <see cref="IEdrActivationAgent.ContainerLabel"/>
        /// </summary>
        public string ContainerLabel
        {
            get { return ApwnResources.EdrContainerLabel; }
        }

        /// <summary>
        /// <see cref="IEdrActivationAgent.SimulatorType"/>
        /// </summary>
        public Simulator SimulatorType
        {
            get
            {
                return Simulator.Bjac;
            }
        }
        #endregion

        #region private members

        /// <summary>
        /// Reverses the flattening done by the walkers. Example: "H1.E1" becomes
        /// "Top.appModelV8.Blocks.H1.Data.Blocks.E1", and "E2" becomes "Top.appModelV8.Blocks.E2".
        /// An empty name, or an agent that is not ready, gives an empty string.
        /// </summary>
        private string GetPathFromExName(string exName)
        {
            if (!this.IsReady)
                return string.Empty;
            if (string.IsNullOrEmpty(exName))
                return string.Empty;
            var splits = exName.Split('.');
            string path = _dataPath + "." + splits[0];

            if (splits.Length > 1)
            {
                for (int i = 1; i < splits.Length; i++)
                {
                    path = path + ".Data.Blocks" + "." + splits[i];
                }
            }
            return path;
        }
        /// <summary>
        /// The choice is made on the resolved node's NodeType: "HeatX" gets the engine wrapper and
        /// "Hierarchy" does not. Any other type returns null, and that null still goes into the
        /// added event.
        /// </summary>
        private IEDRActivatedExchanger GetOneExchangerInfo(string exName)
        {
            if (!this.IsReady)
                return null;
            ExchangerInfo exchangerInfo = null;
            if (string.IsNullOrEmpty(exName))
                return exchangerInfo;
            string cxsPath = GetPathFromExName(exName);
            CxsNode node = CxsCase.ResolveNode(cxsPath);
            if (node.NodeType.Equals("HeatX"))
            {
                var wrapper = _container.Resolve<IAplusBJACWrapper>();
                exchangerInfo = new ExchangerInfo(_container, node, CxsCase, wrapper);
                
            }
            else if (node.NodeType.Equals("Hierarchy"))
            {
                exchangerInfo = new ExchangerInfo(_container, node, CxsCase, null);
                
            }

            return exchangerInfo;
        }


        private void OnMoveHierarchyToHierarachyEvent(MoveHierarchyToHierarchyEventArgs args)
        {
            if (!this.IsReady)
                return;
        }

        /// <summary>
        /// Publishes only in Synthesis mode and only while the solver is not running. Nothing is
        /// published until ExchangerInformation has set the baseline. Order matters:
        /// PublishAddDeleteRenameEventt replaces the name and type snapshots first, so on an update
        /// where names changed, the type check finds the type snapshot already equal and raises
        /// nothing. Type changes are therefore reported only on updates where the name set is
        /// unchanged.
        /// </summary>
        private void OnUpdateDisplayEvent(UpdateDisplayEventArgs args)
        {
            // Resolved from _container, which is the document's container after InitAgent, and
            // this local hides the aplusApp field.
            var aplusApp = _container.Resolve<IApwnApplication>() as ApwnApplication.ApwnApplication;
            if (aplusApp == null || aplusApp.ActiveDocument == null)
                return;
            if (aplusApp.ActiveDocument.ActiveMode != ProblemModes.Synthesis)
                return;
            if (CxsCase.Solver.RunState == CxsSolverRunState.Running)
                return;

            var exchangerNames = new List<string>();
            ResolveBlockNames(_dataPath, exchangerNames, string.Empty);//cannot rely on the display order since it seems it is not stable
            if (_lastExchangerNames == null || exchangerNames == null)
                return;

            PublishAddDeleteRenameEventt(exchangerNames);
            PublishExchangerTypeChangedEvent(exchangerNames);
            PublishUnitSetChangedEvent();
            PublishStatusChangedEvent(exchangerNames);
        }

        /// <summary>
        /// The branch is chosen by comparing list sizes. With equal sizes, one old/new pair is
        /// treated as a rename, or as a removal when the old name had no type entry. Example:
        /// [E1,E2] to [E1,E3] renames E2 to E3. With a larger list, missing names are removed and
        /// each new name is added. With a smaller list, only removals are raised; new names join
        /// the snapshot silently. Example: [E1,E2,E3] to [E1,E4] removes E2 and E3, and E4 is never
        /// announced.
        /// </summary>
        private void PublishAddDeleteRenameEventt(List<string> exchangerNames)
        {

            if (exchangerNames.Count == _lastExchangerNames.Count)
            {
                bool flag = false;
                string outofLast = string.Empty;
                string outofNew = string.Empty;
                foreach(var name in exchangerNames)
                {
                    if(!_lastExchangerNames.Contains(name))
                    {
                        flag = true;
                        outofNew = name;
                        break;
                    }
                }
                if (flag) //should be report rename event, //though some exchanger might be removed and then add, still report rename event.
                {
                    foreach (var name in _lastExchangerNames)
                    {
                        if (!exchangerNames.Contains(name))
                        {
                            flag = true;
                            outofLast = name;

                            // The type snapshot holds only names whose Input.MODE node resolved,
                            // so a missing key routes this name to a removal instead of a rename.
                            if (_lastExchangersType.ContainsKey(outofLast)) //already there, rename
                            {
                                // The rename is always tagged with the Heatx type name, whatever
                                // the block was.
                                var renameArgs = new BlockRenamedEventArgs(UnitOpType.Heatx.ToString(), outofLast, outofNew);
                                if (this.BlockRenamedEvent != null)
                                    this.BlockRenamedEvent(this, renameArgs);
                            }
                            else //should be removed already. Can happen when switch from Hierarchy to HeatExchanger
                            {
                                var list = new List<string>();
                                list.Add(outofLast);
                                var removeArgs = new BlockRemovedEventArgs(list);
                                if (this.BlockRemovedEvent != null)
                                    this.BlockRemovedEvent(this, removeArgs);
                            }
                            // Only the first unmatched pair is handled per update; the snapshot
                            // then takes the new list, and any other differences in this update
                            // are absorbed without events.
                            _lastExchangerNames = exchangerNames;
                            _lastExchangersType = GetExchangerType(_lastExchangerNames);
                            return;
                        }
                    }

                }
            }
            else if (exchangerNames.Count > _lastExchangerNames.Count)
            {
                //Add or Remove can happen together
                IList<string> outOfLast = new List<string>();
                foreach (var name in _lastExchangerNames)
                {
                    if (!exchangerNames.Contains(name))
                    {
                        outOfLast.Add(name);
                    }
                }
                var removeArgs = new BlockRemovedEventArgs(outOfLast);
                // Raised even when no name disappeared, in which case the list is empty.
                if (this.BlockRemovedEvent != null)
                    this.BlockRemovedEvent(this, removeArgs);

                // Each added name raises its own added event.
                foreach (var name in exchangerNames)
                {

                    if (!_lastExchangerNames.Contains(name))
                    {
                        // Info is null when the new block's node type is neither HeatX nor
                        // Hierarchy.
                        var info = GetOneExchangerInfo(name);
                        var addedArgs = new BlockAddedEventArgs(new KeyValuePair<string, IEDRActivatedExchanger>(name, info));
                        if (this.BlockAddedEvent != null)
                            this.BlockAddedEvent(this, addedArgs);
                    }
                }
                // The snapshot keeps a reference to the caller's list instance, not a copy.
                _lastExchangerNames = exchangerNames;

                _lastExchangersType = GetExchangerType(_lastExchangerNames);
            }
            else if (exchangerNames.Count < _lastExchangerNames.Count)
            {
                IList<string> outOfLast = new List<string>();
                foreach (var name in _lastExchangerNames)
                {
                    if (!exchangerNames.Contains(name))
                    {
                        outOfLast.Add(name);
                    }
                }
                var removeArgs = new BlockRemovedEventArgs(outOfLast);
                if (this.BlockRemovedEvent != null)
                    this.BlockRemovedEvent(this, removeArgs);

                _lastExchangerNames = exchangerNames;

                _lastExchangersType = GetExchangerType(_lastExchangerNames);
            }
        }


        /// <summary>
        /// Records LastWriteTime ticks for each exchanger that has an Input.MODE node and an
        /// INPUT_FILE value naming an existing file. All other exchangers are left out. A name
        /// repeated in exNames would make Add throw.
        /// </summary>
        private Dictionary<string, long> GetEDRLastModifiedTime(IList<string> exNames)
        {
            var files = new Dictionary<string, long>();
            foreach (var ex in exNames)
            {
                string modeCxsPath = GetPathFromExName(ex) + ".Input.MODE";
                var modeNode = CxsCase.ResolveNode(modeCxsPath);
                if (modeNode != null)
                {
                    string fileCxsPath = GetPathFromExName(ex) + ".Input.INPUT_FILE";
                    var v = CxsCase.BatchGet(fileCxsPath, "value");
                    if (v != null)
                    {
                        string edrFile = v.ToString();
                        if (!string.IsNullOrEmpty(edrFile))
                        {
                            if (File.Exists(edrFile))
                            {
                                FileInfo fi = new FileInfo(edrFile);
                                files.Add(ex, fi.LastWriteTime.Ticks);
                            }
                        }
                    }
                }
            }
            return files;
        }

        /// <summary>
        /// Builds a three-slot entry for each name whose Input.MODE node resolves. A MODE value
        /// that is empty or not a string leaves slots [0] and [1] null, and an empty file value
        /// leaves [2] null.
        /// </summary>
        private Dictionary<string, string[]> GetExchangerType(IList<string> exNames)
        {
            Dictionary<string, string[]> results = new Dictionary<string, string[]>();
            foreach (var ex in exNames)
            {
                string[] pairs = new string[3];
                string cxsPath = GetPathFromExName(ex) + ".Input.MODE";
                CxsNode node = CxsCase.ResolveNode(cxsPath);
                if (node != null)
                {
                    var type = node.Value as string;
                    if (!string.IsNullOrEmpty(type))
                    {
                        pairs[0] = type;
                        pairs[1] = type;
                    }
                    string fileCxsPath = GetPathFromExName(ex) + ".Input.INPUT_FILE";
                    var v = CxsCase.BatchGet(fileCxsPath, "value");
                    if (v != null)
                    {
                        string edrFile = v.ToString();
                        if (!string.IsNullOrEmpty(edrFile))
                        {
                            pairs[2] = edrFile;
                        }
                    }
                    results.Add(ex, pairs);
                }
                
            }
            return results;
        }
        /// <summary>
        /// Empty when no case is bound; otherwise it is the value of the global INSET input.
        /// </summary>
        private string GetUnitSet()
        {
            string unitSet = string.Empty;
            if (CxsCase != null)
            {
                unitSet = CxsConverter.ValueToString(CxsCase.BatchGet("Top.appModelV8.Setup.Global.Input.INSET", "value"));
            }
            return unitSet;
        }

        private void PublishUnitSetChangedEvent()
        {
            string currentUnitSet = GetUnitSet();

            // An empty unit set always raises the event, even when it is unchanged.
            if (string.IsNullOrEmpty(currentUnitSet) || currentUnitSet != _lastUnitSet)
            {
                // The event arguments carry the previous value and then the current one, and the
                // snapshot is updated only after the event is raised.
                var args = new UnitSetChangedEventArgs(_lastUnitSet, currentUnitSet);
                if (this.UnitSetChangedEvent != null)
                    this.UnitSetChangedEvent(this, args);
                _lastUnitSet = currentUnitSet;
            }
        }

        /// <summary>
        /// Runs only when the name set is unchanged: same count and every old name still present. A
        /// type entry count that differs, for example after a block gains a MODE node, returns
        /// without refreshing the snapshot. Otherwise an event is raised for each name whose MODE
        /// or input file string changed. Example: E1 keeps its MODE but points to a different file,
        /// so one event for E1 is raised.
        /// </summary>
        private void PublishExchangerTypeChangedEvent(List<string> exchangerNames)
        {
            if (exchangerNames == null || _lastExchangerNames == null || exchangerNames.Count != _lastExchangerNames.Count)
                return;
            foreach (var lastName in _lastExchangerNames)
            {
                if (!exchangerNames.Contains(lastName))
                    return;
            }
            var current = GetExchangerType(exchangerNames);
            if (current != null && current.Count != _lastExchangersType.Count)
                return;

            foreach (var ex in _lastExchangersType.Keys)
            {
                if (current.ContainsKey(ex))
                {
                    if (_lastExchangersType[ex][1] != current[ex][1] || _lastExchangersType[ex][2] != current[ex][2])
                    {
                        var args = new ExchangerTypeChangedEventArgs(ex);
                        if (this.ExchangerTypeChangedEvent != null)
                            this.ExchangerTypeChangedEvent(this, args);
                    }
                }
            }
            _lastExchangersType = current;
        }

        /// <summary>
        /// The code defaults to -1 and stays -1 when there is no case or when status_code gives no
        /// integer.
        /// </summary>
        private string GetStatus(out int statusCode)
        {
            string CxsCasesStatus = string.Empty;
            statusCode = -1; //error
            if (CxsCase != null)
            {
                CxsCasesStatus = CxsConverter.ValueToString(CxsCase.BatchGet("Top.appModelV8", "status"));

                statusCode = CxsConverter.ValueToInt32(CxsCase.BatchGet("Top.appmodelV8", "status_code")) ?? -1;
            }
            return CxsCasesStatus;
        }

        /// <summary>
        /// When the code changes, codes 0 and 2 raise a valid status and snapshot the input file
        /// times. Codes 1, 3, 4 and 5, and any other code including -1, raise an invalid status.
        /// When the code is unchanged and a time snapshot exists, one valid-status event is raised
        /// per exchanger whose file time moved. Example: code 2 records E1's time; on the next
        /// update, still code 2, E1's file has been rewritten, so one event is raised.
        /// </summary>
        private void PublishStatusChangedEvent(IList<string> exNames)
        {
            int newStatuscode = -1;
            var status = GetStatus(out newStatuscode);
            if (_oldStatusCode != newStatuscode)
            {

                bool validity = false;
                switch (newStatuscode)
                {
                    case 0:
                    case 2: //converged
                        this._lastEDRFileLastWritetime = GetEDRLastModifiedTime(exNames);
                        validity = true;
                        break;
                    case 1:
                    case 3:
                    case 4: //STATUS_ERROR 
                    case 5: //STATUS_FIXED
                        validity = false;
                        break;
                    default:
                        break;
                }
                var args = new SimulatorStatusChangedEventArgs(status, validity);
                if (this.SimulatorStatusChangedEvent != null)
                    this.SimulatorStatusChangedEvent(this, args);
                _oldStatusCode = newStatuscode;

            }
            else
            {
                if (_oldStatusCode == newStatuscode)
                {
                    if (_lastEDRFileLastWritetime != null && _lastEDRFileLastWritetime.Count > 0)
                    {
                        var fileTimes = this.GetEDRLastModifiedTime(exNames);//new
                        foreach (var item in fileTimes)
                        {
                            if (_lastEDRFileLastWritetime.ContainsKey(item.Key))
                            {
                                if (_lastEDRFileLastWritetime[item.Key] != item.Value)
                                {
                                    var args = new SimulatorStatusChangedEventArgs(status, true);
                                    if (this.SimulatorStatusChangedEvent != null)
                                        this.SimulatorStatusChangedEvent(this, args);
                                }
                            }
                        }
                        // Cleared after a single pass, so file times are compared only on the
                        // first unchanged-status update after a change to 0 or 2.
                        _lastEDRFileLastWritetime = null;
                    }
                }
            }
        }

        /// <summary>
        /// <see cref="IEdrActivationAgent.Dispose"/>
        /// </summary>
        public void Dispose()
        {
            // The aggregator is resolved again from _container, which after InitAgent is the
            // document's container where the handlers were subscribed.
            if (_container != null)
            {
                //Unhook events
                var _eventAggregator = _container.Resolve<IEventAggregator>();
                _eventAggregator.GetEvent<UpdateDisplayEvent>().Unsubscribe(OnUpdateDisplayEvent);
                _eventAggregator.GetEvent<MoveHierarchyToHierarchyEvent>().Unsubscribe(OnMoveHierarchyToHierarachyEvent);

            }
            // Clearing the names makes the next ExchangerInformation call take a fresh baseline.
            // _CxsCase is kept, so the agent stays bound to the same case.
            _lastExchangerNames = null;
            _lastExchangersType = null;

            _oldStatusCode = -1;
            _lastUnitSet = string.Empty;
        }
        #endregion
        /// <summary>
        /// Key lookup is case-sensitive, so both spellings are listed and each maps to the same
        /// model. The table is static and shared by every agent.
        /// </summary>
        static internal SortedList<string, ModelByType> Models = new SortedList<string, ModelByType>()
        { 
            {"HeatX",  new ModelByType("HeatX", UnitOpType.Heatx)},
            {"HEATX",  new ModelByType("HeatX", UnitOpType.Heatx)},
            {"Hierarchy",  new ModelByType("Hierarchy", UnitOpType.Hierarchy)},
            {"HIERARCHY",  new ModelByType("Hierarchy", UnitOpType.Hierarchy)},
        };
        /// <summary>
        /// Full names that failed once; a later request for the same name returns null at once. The
        /// list is never cleared.
        /// </summary>
        List<string> _alreadyTried = new List<string>();

        /// <summary>
        /// Returns an already loaded assembly whose full name matches exactly. Otherwise it takes
        /// the simple name before the first comma. Only names containing "ATV" or "EDR",
        /// case-sensitive, or equal to WpfToolkit in any case, are looked up as
        /// "&lt;BJacTop&gt;\XEQ\&lt;name&gt;.dll". Example: "Foo.EDR.Core, Version=…" becomes
        /// "Foo.EDR.Core.dll" in that folder.
        /// </summary>
        private System.Reflection.Assembly currentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {

            if (_alreadyTried.Contains(args.Name)) // pervent the Resolve event from infinite loop
                return null;
            // Get the name of the loaded assembly.
            var assembly = System.AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(x => x.FullName == args.Name);
            if (assembly != null)
                return assembly;

            //sample:
            //"BelneLia.LanroVex.EDR.ATV4ExchangerEstimationEngine, Version=2004.5.36.71, Culture=neutral, PublicKeyToken=3c1252cf8c1968d6, processorArchitecture=MSIL"
            // Return the loaded assembly.
            string name = args.Name.Contains(',') ? args.Name.Substring(0, args.Name.IndexOf(',')) : args.Name;
            if (!string.IsNullOrEmpty(name))
            {

                if (name.Contains("ATV") || name.Contains("EDR") || name.Equals("WpfToolkit", StringComparison.OrdinalIgnoreCase))
                {
                    var param = _container.Resolve<IEDRActivationParams>();
                    var assemblyPath = param.BJacTop() + "\\XEQ" + "\\" + name + ".dll";
                    if (File.Exists(assemblyPath))
                    {
                        try
                        {
                            // LoadFrom puts the assembly in the load-from context, so its own
                            // dependencies can be found next to it. Only FileNotFoundException is
                            // caught; other exceptions leave the handler.
                            return Assembly.LoadFrom(assemblyPath);
                        }
                        catch (FileNotFoundException)
                        {
                            //do nothing.
                            //this is a bug found later on. It can happen that the justification part is loaded, but the Actual assembly no longer is loaded
                            //actual reason of the bug is unknown. No time to investigate since there is no need for an estimator dll to be used there. Alternative Isolation should work.
                            //Anyway we need not to show any UI for justification results.
                        }
                    }
                }
            }
            _alreadyTried.Add(args.Name);
            //dll not found 
            return null;
        }

        #region Private Fields

        /// <summary>
        /// Per instance, and set only after the wrapper has been resolved without throwing.
        /// </summary>
        private bool _EDREnginedllLoaded;

        /// <summary>
        /// Kept so the same domain's handler can be detached after loading.
        /// </summary>
        private AppDomain _domain;

        #endregion

        #region IHelp Members

        /// <summary>
        /// The help topic is shown only when the active window is a ValvoTecWindow; otherwise the
        /// call does nothing.
        /// </summary>
        public void ShowHelp(int topicId)
        {

            var dispatcher = (_container.Resolve<IApwnApplication>() as ApwnApplication.ApwnApplication).ActiveWindow as ValvoTecWindow;
            if (dispatcher != null)
            {
                dispatcher.OnShowHtmlHelp("apwn", topicId);
            }
        }

        #endregion
        /// <summary>
        /// Set once in the constructor from the constructor's container. InitAgent reads the active
        /// document through it, while OnUpdateDisplayEvent resolves its own application instance.
        /// </summary>
        private IApwnApplication aplusApp;
    }
}
