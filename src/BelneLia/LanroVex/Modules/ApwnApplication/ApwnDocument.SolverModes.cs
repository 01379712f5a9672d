/*
 * Keeps the document's run class and its equation-oriented ribbon selections (objectives, run
 * modes, scopes, strategy, solution mode, batch solution method, process type and properties run
 * class) in step between the bound collections, the umwControlPanel and the case data written
 * through BatchSet paths. Selections cascade: a new Scope goes through RefreshScope, which refills
 * run modes, so RunMode changes and RefillObjectives sets Objective, which ends in
 * RefreshObjective. A new SolutionMode goes through RefreshSolution, which starts the same chain
 * through RefillScopes. Every panel call first checks that umwControlPanel is not null. Most
 * refreshes of the MMViewModel display run only while the solver thread is inactive.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using ValvoTec;
using BelneLia.AspenCxs;
using BelneLia.LanroVex.AddInContracts;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.Modules.ApwnFlowsheet;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.Visualisation.CommonShell;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Events;
using Microsoft.Practices.Unity;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    /// <summary>
    /// This class is responsible for handling a plus document. It shields the outside entities
    /// from the documents Underlying problem data (the accessors and mutators in this class
    /// describe properties of an Lanrovex document, what the underlying data management
    /// components such as simulation engine use to uniquely identify those properties is not a
    /// concern for the external entities) and hence is the single point where all LanroVex
    /// documents are accessible.  The view ValvoTecWindow is notified via this class of events
    /// occuring on the document so as to update itself. The presenter ValvoTecPresenter
    /// is also notified of some events and is in charge of updating the model ApwnDocument.
    /// </summary>
    public sealed partial class ApwnDocument : DependencyObject, IApwnDocument
    {
        #region Open/Save As/New/Archive/Delete

        #endregion // Open/Save As/New/Archive/Delete

        #region Public Variables

        /// <summary>
        /// Reads RUN_CLASS and rewrites it for the mode being entered, then returns true whenever a
        /// write was issued. Returns false at once when there is no provider. Example: simulation
        /// true and run class "PROP" gives a write of "FLOWSHEET" and a result of true. Simulation
        /// true and run class already "FLOWSHEET" gives no write and a result of false.
        /// </summary>
        public bool PresetMode(string key, bool simulation)
        {
            bool bModify = false;
            if (_provider == null)
                return false;

            // Page, page-change and edit state are captured before any write so the block at the
            // end can put them back.
            int currentPage = MmgSor.MMinqcpt();
            int pageChangeMode = MmgSor.MMinqpgc();
            int editMode = MmgSor.MMinqedt();
            bool bSaveRetStatus = true;

            // The run class is compared as a plain string, so a value that differs only in case
            // still counts as different and triggers a write.
            string runClass = CxsConverter.ValueToString(_provider.BatchGet("Top.appModelV8.Setup.Main.Input.RUN_CLASS", "value", null));
            //if current runmode is simulation, convert to Flowsheet run class
            if (simulation && runClass != "FLOWSHEET")
            {
                CxsBatchRequestData req = new CxsBatchRequestData();
                req.AddRequest("Top.appModelV8.Setup.Main.Input.RUN_CLASS", "value", null, "FLOWSHEET");
                // The flag is raised only for the length of this one write and is cleared right
                // after it.
                SuppressEAHelperInputChanged = true;
                _provider.BatchSet(req);
                SuppressEAHelperInputChanged = false;
                //if it is the case setup, need to save
                if (MmgSor.MMinqautorun() == 1)
                    bSaveRetStatus = false;
                bModify = true;
            }
            else if (!simulation && runClass != ProperitesRunclass)
            {
                int isAutoRun = MmgSor.MMinqautorun();
                if (isAutoRun == 1) //need to turn it off since changing run class will set isreinit
                    MmgSor.MMsetautorun(0);
                // runclass is change to flowsheet before entering properites case setup at first time,
                // so we need change it back when user press file save.
                CxsBatchRequestData req = new CxsBatchRequestData();
                if (key == NavigationGroupKeys.PropertiesGroup)
                {
                    req.AddRequest("Top.appModelV8.Setup.Main.Input.RUN_CLASS", "value", null, ProperitesRunclass);
                }
                else
                    req.AddRequest("Top.appModelV8.Setup.Main.Input.RUN_CLASS", "value", null, "FLOWSHEET");
                _provider.BatchSet(req);
                bModify = true;
                if (isAutoRun == 1)
                    MmgSor.MMsetautorun(isAutoRun);
            }
            // State is restored in the order page-change mode, current page, edit mode, using the
            // values read before the write.
            if (bSaveRetStatus)
            {
                //back to user current page before cancel setup
                MmgSor.MMsetpgc(pageChangeMode);
                MmgSor.MMsetcpt(currentPage);
                MmgSor.MMsetedt(editMode);
            }
            // True means a BatchSet was sent, not that the stored value actually changed.
            return bModify;
        }

        #endregion // Public Variables

        #region IEOControl Members

        #region Objectives

        /// <summary>
        /// Collection of objectives to display in the EO page
        /// Related to IsEOMode property
        /// The values are bound to a combobox in the page
        /// </summary>
        public ObservableCollection<string> Objectives
        {
            get { return _objectives; }
        }

        /// <summary>
        /// Simple property indicating an objective to display
        /// eg: Minimize heat, lower bound not binding
        /// </summary>
        public string Objective
        {
            // The setter ignores an unchanged value. Because SetObj stores the field only after
            // RefreshObjective returns, code reached during that call still reads the previous
            // Objective.
            get { return _objective; }
            set
            {
                if (value != _objective)
                {
                    SetObj(value);
                }
            }
        }

        /// <summary>
        /// Pushes a non-null objective to the panel through RefreshObjective, then refreshes the
        /// view model when a screen is active and no solve is running. Any exception from that
        /// refresh is swallowed. The field is stored and the change is raised in every case,
        /// including a null value and an application of another type.
        /// </summary>
        private void SetObj(String sObj)
        {
            ApwnApplication app = this.Application as ApwnApplication;
            if (app != null)
            {
                if (sObj != null)
                {
                    // RefreshObjective updates the view model on its own as well, so the guarded
                    // update below is a second, conditional refresh.
                    RefreshObjective(sObj);
                    try
                    {
                        MMViewModel mmvm = this.UnityContainer.Resolve<MMViewModel>();
                        if (app.ActiveWindow?.ActiveScreen != null && mmvm != null &&
                            !MmgSor.SolverThreadIsActive())
                        {
                            mmvm.UpdateDisplay(null);
                            mmvm.UpdateAll();
                        }
                    }
                    catch
                    {
                    }
                }
            }

            _objective = sObj;
            RaisePropertyChanged("Objective");
        }

        /// <summary>
        /// Sends the objective key to the panel combo that matches the run mode index: combo 2 for
        /// indices 0 and 3, combo 3 for indices 1 and 2. Any other index, including -1 for an
        /// unlisted mode, sends nothing. Choosing the None entry also clears the stored objective
        /// in the case.
        /// </summary>
        public void RefreshObjective(string strObj)
        {
            int autoRun = MmgSor.MMinqautorun();
            ApwnApplication app = this.Application as ApwnApplication;
            // Autorun is switched off while a document is being opened or created. It is turned
            // back on near the end of this method, using the value saved here.
            if (app._inOpenOrNew && autoRun == 1)
                MmgSor.MMsetautorun(0);

            int index = RunModes.IndexOf(this.RunMode);
            if (umwControlPanel != null)
            {
                if (index == 0 || index == 3)
                    umwControlPanel.OnChangeObjCombo(2, this.GetKeyFromDict(strObj));
                else if (index == 1 || index == 2)
                    umwControlPanel.OnChangeObjCombo(3, this.GetKeyFromDict(strObj));
            }

            //if user select none, we need clear output obj
            if (strObj == ApwnResources.EoRibObjNone)
            {
                int iMode = RunModes.IndexOf(this.RunMode);
                String strNoneObj = "Top.appModelV8";
                if (this.Scope == ApwnResources.EoRibScopePlant) //root
                    strNoneObj += ".EO Configuration.Solve-Options.Input";
                else
                {
                    if (!String.IsNullOrEmpty(this.Scope)) //block
                    {
                        String[] path = this.Scope.Split(new char[] {'.'});
                        foreach (String strName in path)
                            strNoneObj += ".Blocks." + strName + ".Data";
                    }
                    strNoneObj += ".EO Configuration.Solve-Options.Input";
                }
                if (iMode == 0 || iMode == 3)
                    strNoneObj += ".OPTOBJ";
                else
                    strNoneObj += ".RECOBJ";

                try
                {
                    // Writing a null value clears the objective; a failure to write is ignored, so
                    // the rest of the refresh still runs.
                    this.Case.BatchSet(strNoneObj, "value", null);
                }
                catch (Exception)
                {
                }
            }

            if (app._inOpenOrNew && autoRun == 1)
                MmgSor.MMsetautorun(autoRun);
            // Unlike SetObj, this refresh does not check for an active screen or a running solver
            // thread.
            MMViewModel mmvm = this.UnityContainer.Resolve<MMViewModel>();
            if (mmvm != null)
            {
                mmvm.UpdateDisplay(null);
                mmvm.UpdateAll();
            }
        }

        #endregion Objectives

        #region RunModes

        /// <summary>
        /// list of run mode for EO
        /// </summary>
        public ObservableCollection<string> RunModes
        {
            get { return _runmodes; }
        }

        /// <summary>
        /// The field is stored before RefreshRunMode runs, so RefillObjectives reads the new mode.
        /// IndexOf returns -1 for a value that is not in RunModes, including null, and that -1 is
        /// passed to InitializeRunMode unchanged.
        /// </summary>
        public string RunMode
        {
            get { return _runMode; }
            set
            {
                if (_runMode != value)
                {
                    _runMode = value;

                    int index = RunModes.IndexOf(_runMode);
                    if (umwControlPanel != null)
                        umwControlPanel.InitializeRunMode(index);
                    ApwnApplication app = this.Application as ApwnApplication;
                    if (app != null)
                    {
                        if (value != null)
                        {
                            RefreshRunMode(value);
                            try
                            {
                                MMViewModel mmvm = this.UnityContainer.Resolve<MMViewModel>();
                                if (app.ActiveWindow?.ActiveScreen != null && mmvm != null &&
                                    !MmgSor.SolverThreadIsActive())
                                {
                                    mmvm.UpdateDisplay(null);
                                    mmvm.UpdateAll();
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                    RaisePropertyChanged("RunMode");
                }
            }
        }

        /// <summary>
        /// Sends the run mode key to the panel first, then rebuilds the objective list. The rebuild
        /// assigns Objective, which can reach RefreshObjective.
        /// </summary>
        public void RefreshRunMode(string strRunMode)
        {
            if (umwControlPanel != null)
                umwControlPanel.OnChangeRunModeCombo(GetKeyFromDict(strRunMode));
            RefillObjectives();
        }

        /// <summary>
        /// Events for a scope other than the selected one are ignored.
        /// </summary>
        public void OnEOModeChanged(string strScope, string strMode)
        {
            if (strScope == Scope)
                RunMode = strMode;
        }

        /// <summary>
        /// Saves the selected scope, then refills the list without changing the selection unless
        /// Scope is null. A rename of the selected scope moves the selection to the new name when
        /// that name is listed. A delete of the selected scope selects the first remaining entry.
        /// Any other case re-applies the saved scope.
        /// </summary>
        public void OnEOScope(string operation, string name1, string name2)
        {
            string tempScope = this.Scope;
            RefillScopes(false);
            if (( operation == "ReName" ) && ( tempScope == name1 ) && ( this.Scopes.IndexOf(name2) >= 0 ))
            {
                this.Scope = name2;
            }
            else if (( operation == "Delete" ) && ( tempScope == name1 ) && ( this.Scopes.IndexOf(name1) < 0 ))
            {
                this.Scope = this.Scopes[0];
            }
            else
                RefreshScope(tempScope, this.Scope);
        }

        /// <summary>
        /// Refills objectives unless the event deletes a name that is still listed. Mode indices
        /// whose sum is 3 (0 with 3, 1 with 2) share a combo in RefreshObjective, so they count as
        /// matching here. When the selected objective is renamed, the last entry is picked; after a
        /// refill for indices 0 to 3, that entry is the None item.
        /// </summary>
        public void OnEOObjective(EOObjectiveEventArgs e)
        {
            if (e.Operation != EOEventOperation.Delete || !Objectives.Contains(e.Name))
                RefillObjectives();

            if (( e.Operation == EOEventOperation.Delete ) && ( e.Scope == Scope ))
            {
                if (e.RunMode == RunMode || RunModes.IndexOf(e.RunMode) + RunModes.IndexOf(RunMode) == 3)
                    Objective = e.Name;
            }
            if (( e.Operation == EOEventOperation.Rename ) && ( Objective == e.Name ))
                Objective = Objectives[Objectives.Count - 1];
        }

        #endregion RunModes

        #region Convert

        /// <summary>
        /// Built once, on first use. GetItemValueForDisplay relies on the key list order SIM, PAR,
        /// REC, OPT, TOP-LEVEL matching its five cases.
        /// </summary>
        public Dictionary<string, string> EoRibDict
        {
            get
            {
                if (_eoribDict == null)
                {
                    _eoribDict = new Dictionary<string, string>();
                    _eoribDict.Add("SIM", ApwnResources.EoRibRunMode1);
                    _eoribDict.Add("PAR", ApwnResources.EoRibRunMode2);
                    _eoribDict.Add("REC", ApwnResources.EoRibRunMode3);
                    _eoribDict.Add("OPT", ApwnResources.EoRibRunMode4);
                    _eoribDict.Add("TOP-LEVEL", ApwnResources.EoRibScopePlant);
                }
                return _eoribDict;
            }
        }

        /// <summary>
        /// Turns a key into its display text by its position in the key list. Example: "REC" is at
        /// index 2 and becomes EoRibRunMode3. An unknown key, or null, is returned unchanged.
        /// </summary>
        private string GetItemValueForDisplay(string strValue)
        {
            string strRet = strValue;
            int iIndex = (EoRibDict.Keys.ToList()).IndexOf(strValue);
            switch (iIndex)
            {
                case 0:
                    strRet = ApwnResources.EoRibRunMode1;
                    break;
                case 1:
                    strRet = ApwnResources.EoRibRunMode2;
                    break;
                case 2:
                    strRet = ApwnResources.EoRibRunMode3;
                    break;
                case 3:
                    strRet = ApwnResources.EoRibRunMode4;
                    break;
                case 4:
                    strRet = ApwnResources.EoRibScopePlant;
                    break;
                default:
                    strRet = strValue;
                    break;
            }
            return strRet;
        }

        /// <summary>
        /// Rebuilds one bound collection from the panel's '|'-separated list and returns the
        /// panel's current item as display text. Old items are counted first and removed from the
        /// front only after the new ones are added. Example: [A,B] with list "X|Y|" for an
        /// objective combo becomes [A,B,X,Y,None] and then [X,Y,None]. With no panel, the
        /// collections are left alone and None is returned.
        /// </summary>
        private string RefillEoComboxItems(EoCombox eocom)
        {
            if (umwControlPanel == null)
                return ApwnResources.EoRibObjNone;

            string strList, strVale;
            ObservableCollection<string> coll;

            strList = umwControlPanel.GetComBoxItemList((int) eocom);
            strVale = umwControlPanel.RefreshComboItem((int) eocom);
            strVale = GetItemValueForDisplay(strVale);
            // Both sides are cast to int, so this is the same test as comparing the enum values
            // directly.
            if ((int) eocom == (int) EoCombox.eoScope)
                coll = Scopes;
            else if (eocom == EoCombox.eoRunMode)
                coll = RunModes;
            else
                coll = Objectives;
            int iCount = coll.Count;
            if (!String.IsNullOrEmpty(strList))
            {
                string[] strs = strList.Split(new char[] {'|'});

                foreach (String strTmp in strs)
                {
                    if (!String.IsNullOrEmpty(strTmp))
                        coll.Add(GetItemValueForDisplay(strTmp));
                }
            }

            // Objective combos always end with the None entry, and an empty current value is
            // reported as None.
            if (eocom == EoCombox.eoObjective1 || eocom == EoCombox.eoObjective2)
            {
                coll.Add(ApwnResources.EoRibObjNone);
                if (String.IsNullOrEmpty(strVale))
                    strVale = ApwnResources.EoRibObjNone;
            }
            for (int iPos = 0; iPos < iCount; iPos++)
            {
                coll.RemoveAt(0);
            }
            return strVale;
        }

        /// <summary>
        /// Passing false keeps the current selection, unless none exists yet. The Scope setter runs
        /// RefreshScope only when the returned value differs from the current one.
        /// </summary>
        public void RefillScopes(bool bSel = true)
        {
            String strScope = this.RefillEoComboxItems(EoCombox.eoScope);
            if (bSel || this.Scope == null)
                this.Scope = strScope;
        }

        /// <summary>
        /// Assigning RunMode goes through its setter, which only acts on a change. Any index other
        /// than 0 is then sent to the panel again, including -1 for a value missing from RunModes.
        /// </summary>
        public void RefillRunMode()
        {
            this.RunMode = this.RefillEoComboxItems(EoCombox.eoRunMode);
            if (!String.IsNullOrEmpty(RunMode))
            {
                int iMode = RunModes.IndexOf(RunMode);
                if (iMode != 0 && umwControlPanel != null)
                    umwControlPanel.InitializeRunMode(iMode);
            }
        }

        /// <summary>
        /// Mode indices 0 and 3 read the first objective combo, 1 and 2 the second. Any other
        /// index, such as -1, leaves objectives and Objective as they are.
        /// </summary>
        public void RefillObjectives()
        {
            int iMode = RunModes.IndexOf(RunMode);
            if (iMode == 0 || iMode == 3)
                this.Objective = RefillEoComboxItems(EoCombox.eoObjective1);
            else if (iMode == 1 || iMode == 2)
                this.Objective = RefillEoComboxItems(EoCombox.eoObjective2);
        }

        #endregion Convert

        #region Strategy

        /// <summary>
        /// The list order sets the index passed to SetStrategy; a value that is not listed sends
        /// -1.
        /// </summary>
        public List<String> Strategies
        {
            get
            {
                if (_strategies == null)
                {
                    _strategies = new List<string>();
                    _strategies.Add(ApwnResources.EoRibStrategySolve);
                    _strategies.Add(ApwnResources.EoRibStrategySingle);
                    _strategies.Add(ApwnResources.EoRibStrategySingleChange);
                }
                return _strategies;
            }
        }

        public string Strategy
        {
            get { return _strategy; }
            set
            {
                if (value != _strategy)
                {
                    _strategy = value;
                    if (umwControlPanel != null)
                        umwControlPanel.SetStrategy(Strategies.IndexOf(value));
                    RaisePropertyChanged("Strategy");
                }
            }
        }

        #endregion Strategy

        #region Scopes

        public ObservableCollection<string> Scopes
        {
            get { return _scopes; }
        }

        /// <summary>
        /// RefreshScope runs before the field is stored. Anything it reaches that reads Scope, such
        /// as the None path built in RefreshObjective, still sees the previous scope.
        /// </summary>
        public string Scope
        {
            get { return _scope; }
            set
            {
                if (value != _scope)
                {
                    if (value != null)
                        RefreshScope(value, _scope);
                    _scope = value;
                    RaisePropertyChanged("Scope");
                }
            }
        }

        /// <summary>
        /// Reverse lookup from display text to key, ignoring case under the current culture.
        /// Example: EoRibScopePlant gives "TOP-LEVEL" and the None text gives "&lt;None&gt;". Any
        /// other text is returned unchanged.
        /// </summary>
        private string GetKeyFromDict(String strValue)
        {
            foreach (KeyValuePair<String, String> p in this.EoRibDict)
            {
                if (strValue.Equals(p.Value, StringComparison.CurrentCultureIgnoreCase))
                    return p.Key;
            }
            if (strValue == ApwnResources.EoRibObjNone)
                return "<None>";
            return strValue;
        }

        /// <summary>
        /// The tag is the display text for a known key, the raw scope for a block, and empty for
        /// "TOP-LEVEL". The last panel argument is true when a previous scope existed. Run modes
        /// are refilled before objectives, so objectives are rebuilt for the refreshed mode.
        /// </summary>
        public void RefreshScope(String strScope, String oldScope)
        {
            string strTag = null;
            string tmpScope = GetKeyFromDict(strScope);

            if (!EoRibDict.TryGetValue(tmpScope, out strTag))
                strTag = strScope;
            if (tmpScope == "TOP-LEVEL")
                strTag = "";

            if (umwControlPanel != null)
                umwControlPanel.SetScope(tmpScope, strTag, !String.IsNullOrEmpty(oldScope));
            RefillRunMode();
            RefillObjectives();
        }

        #endregion Scopes

        #region Solution

        /// <summary>
        /// Order matters only for display; RefreshSolution matches the entries by text and sends
        /// panel run modes 0, 3 and 2 for them.
        /// </summary>
        public List<String> SolutionModes
        {
            get
            {
                if (_solutionModes == null)
                {
                    _solutionModes = new List<string>();
                    _solutionModes.Add(ApwnResources.EoRibSmMode);
                    _solutionModes.Add(ApwnResources.EoRibEoMode);
                    _solutionModes.Add(ApwnResources.EoRibMixMode);
                }
                return _solutionModes;
            }
        }

        /// <summary>
        /// RefreshSolution runs at once, and the view model refresh is posted to _SyncContext to
        /// run later. The solution method event is published as SM, EO, Mixed or Undefined for any
        /// other text, except when the SystemEnvironment flag tested here is set or no container
        /// exists. The field is stored after both, so they still read the old SolutionMode.
        /// </summary>
        public string SolutionMode
        {
            get { return _solutionMode; }
            set
            {
                if (value != _solutionMode)
                {
                    ApwnApplication apwnApp = this.Application as ApwnApplication;
                    if (apwnApp != null)
                    {
                        if (value != null)
                        {
                            RefreshSolution(value);
                            _SyncContext.Post(o =>
                            {
                                try
                                {
                                    Thread.Sleep(10);
                                    MMViewModel mmvm = this.UnityContainer.Resolve<MMViewModel>();
                                    if (apwnApp.ActiveWindow?.ActiveScreen != null && apwnApp.ActiveWindow != null &&
                                        apwnApp.ActiveWindow.ActiveScreen != null && mmvm != null &&
                                        !MmgSor.SolverThreadIsActive())
                                    {
                                        mmvm.UpdateDisplay(null);
                                        mmvm.UpdateAll();
                                    }
                                }
                                catch
                                {
                                }
                            }, null);
                        }
                    }
                    try
                    {
                        if (!SystemEnvironment.IsAspenProperties && UnityContainer != null)
                        {
                            APlusSolutionMethod solutionMode = APlusSolutionMethod.Undefined;
                            if (value == ApwnResources.EoRibSmMode)
                                solutionMode = APlusSolutionMethod.SM;
                            else if (value == ApwnResources.EoRibEoMode)
                                solutionMode = APlusSolutionMethod.EO;
                            else if (value == ApwnResources.EoRibMixMode)
                                solutionMode = APlusSolutionMethod.Mixed;
                            this.UnityContainer.Resolve<IEventAggregator>()
                                .GetEvent<AOLSolutionMethodChangedEvent>()
                                .Publish(new AOLSolutionMethodChangedEventArgs(solutionMode));
                        }
                    }
                    catch
                    {
                        // should not fail actual execution
                    }
                    _solutionMode = value;
                    RaisePropertyChanged("SolutionMode");
                }
            }
        }

        /// <summary>
        /// Only the EO entry sets bFirstTimeToEO, IsEOMode and IsEOModeEx to true; every other
        /// value sets them false. RefillScopes then re-selects the panel scope and starts the run
        /// mode and objective chain. Forms are updated only when no solve is running and
        /// IsNewDocCmd is false.
        /// </summary>
        public void RefreshSolution(String strSel)
        {
            if (strSel == ApwnResources.EoRibEoMode)
                bFirstTimeToEO = true;
            else
                bFirstTimeToEO = false;
            SolutionRefreshFunc();
            if (umwControlPanel != null)
            {
                if (strSel == ApwnResources.EoRibSmMode)
                    umwControlPanel.SetRunMode(0);
                if (strSel == ApwnResources.EoRibEoMode)
                    umwControlPanel.SetRunMode(3);
                if (strSel == ApwnResources.EoRibMixMode)
                    umwControlPanel.SetRunMode(2);
            }
            if (strSel == ApwnResources.EoRibEoMode)
                this.IsEOModeEx = this.IsEOMode = true;
            else
                this.IsEOModeEx = this.IsEOMode = false;
            RefillScopes();
            RefreshRunCommands();
            if (!MmgSor.SolverThreadIsActive())
            {
                if (!IsNewDocCmd)
                    this.UpdateAllForms(new UpdateAllEventArgs(), this);
            }
        }

        #endregion Solution

        #endregion // IEOControl Members

        #region EO - Dynamic Mode

        public List<string> DynSolutionModes
        {
            get
            {
                if (_dynSolutionModes == null)
                {
                    _dynSolutionModes = new List<string>();
                    _dynSolutionModes.Add(ApwnResources.EoRibSmMode);
                    _dynSolutionModes.Add(ApwnResources.EoRibEoMode);
                }
                return _dynSolutionModes;
            }
        }

        /// <summary>
        /// For a batch flowsheet the getter re-reads METHOD and caches it: "SM" shows the SM entry,
        /// and any other value, empty included, shows EO. For a non-batch flowsheet it returns the
        /// cached value as it is.
        /// </summary>
        public string DynSolutionMode
        {
            get
            {
                if (ApwnFlowsheetControl.IsFlowsheetBatchProcess(this.Case, this.CurrentFlowsheetPath))
                {
                    string strMethod = GetBatchSolutionMethod();
                    _dynSolutionMode = (strMethod == "SM" ? ApwnResources.EoRibSmMode : ApwnResources.EoRibEoMode);
                    return _dynSolutionMode;
                }
                else
                    return _dynSolutionMode;
            }

            // Writes only for a batch flowsheet and a changed value. Any value other than the SM
            // entry is stored as "EO".
            set
            {
                if (ApwnFlowsheetControl.IsFlowsheetBatchProcess(this.Case, this.CurrentFlowsheetPath) &&
                    value != _dynSolutionMode)
                {
                    _dynSolutionMode = value;
                    string strMethod = (_dynSolutionMode == ApwnResources.EoRibSmMode ? "SM" : "EO");
                    SetBatchSolutionMethod(strMethod);

                    RaisePropertyChanged("DynSolutionMode");
                    this.UpdateAllForms(new UpdateAllEventArgs(), this);
                }
            }
        }

        /// <summary>
        /// With no current flowsheet the path is "Top.appModelV8.EO
        /// Configuration.Solve-Options.Input.METHOD". Otherwise the same suffix is added to the
        /// model node path of the flowsheet. SetBatchSolutionMethod builds the same path.
        /// </summary>
        private string GetBatchSolutionMethod()
        {
            string strPath;
            if (String.IsNullOrEmpty(this.CurrentFlowsheetPath))
                strPath = "Top.appModelV8.EO Configuration.Solve-Options.Input.METHOD";
            else
            {
                strPath = ApwnFlowsheetControl.GetCxsModelNodePath(this.CurrentFlowsheetPath);
                strPath += ".EO Configuration.Solve-Options.Input.METHOD";
            }
            return CxsConverter.ValueToString(this.Case.BatchGet(strPath, "value"));
        }

        private void SetBatchSolutionMethod(string sMethod)
        {
            string strPath;
            if (String.IsNullOrEmpty(this.CurrentFlowsheetPath))
                strPath = "Top.appModelV8.EO Configuration.Solve-Options.Input.METHOD";
            else
            {
                strPath = ApwnFlowsheetControl.GetCxsModelNodePath(this.CurrentFlowsheetPath);
                strPath += ".EO Configuration.Solve-Options.Input.METHOD";
            }
            this.Case.BatchSet(strPath, "value", sMethod);
        }

        #endregion EO - Dynamic Mode

        #region Batch & Continuous Process

        public bool IsCurrentFlowsheetBatch
        {
            get { return (bool) GetValue(IsCurrentFlowsheetBatchProperty); }
            // Every set also stores the opposite value in IsCurrentFlowsheetContinuous, so the two
            // flags never agree after this setter runs.
            set
            {
                SetValue(IsCurrentFlowsheetBatchProperty, value);
                this.IsCurrentFlowsheetContinuous = !value;
            }
        }

        public bool IsCurrentFlowsheetContinuous
        {
            get { return (bool) GetValue(IsCurrentFlowsheetContinuousProperty); }
            private set { SetValue(IsCurrentFlowsheetContinuousProperty, value); }
        }

        /// <summary>
        /// The flag it sets is static, so it is shared by every ApwnDocument.
        /// ProcessTypeCommand_Execute reads it and resets it.
        /// </summary>
        private static void ContinueValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            _isCurrentFlowsheetContinuousChaged = true;
        }

        public string CurrentFlowsheetPath
        {
            get
            {
                if (_sCurrFlowsheetPath != null)
                    return _sCurrFlowsheetPath;
                else
                    return String.Empty;
            }
            // Null is stored as empty. The batch flag and the dependent notifications are
            // refreshed only on a real change. Example: the first assignment of "" replaces the
            // initial null, so it counts as a change.
            set
            {
                string oldPath = _sCurrFlowsheetPath;
                _sCurrFlowsheetPath = (value != null ? value : String.Empty);

                if (_sCurrFlowsheetPath != oldPath)
                {
                    this.IsCurrentFlowsheetBatch =
                        ApwnFlowsheetControl.IsFlowsheetBatchProcess(this.Case, _sCurrFlowsheetPath);

                    RaisePropertyChanged("CurrentBatchProcessInteractive");
                    RaisePropertyChanged("DynSolutionMode");
                }
            }
        }

        /// <summary>
        /// Always false for a non-batch flowsheet. Otherwise it is true only when INTERACTIVE reads
        /// exactly "YES". The setter writes "YES" or "NO", does nothing for a non-batch flowsheet
        /// and raises no change notification.
        /// </summary>
        public bool CurrentBatchProcessInteractive
        {
            get
            {
                if (!this.IsCurrentFlowsheetBatch)
                    return false;

                string strPath;
                if (String.IsNullOrEmpty(this.CurrentFlowsheetPath))
                    strPath = "Top.appModelV8.Convergence.Batch-Options.Input.INTERACTIVE";
                else
                {
                    strPath = ApwnFlowsheetControl.GetBatchProcessRoot(this.Case, this.CurrentFlowsheetPath);
                    strPath += ".Convergence.Batch-Options.Input.INTERACTIVE";
                }

                return (CxsConverter.ValueToString(this.Case.BatchGet(strPath, "value")) == "YES");
            }
            set
            {
                if (!this.IsCurrentFlowsheetBatch)
                    return;

                string strPath;
                if (String.IsNullOrEmpty(this.CurrentFlowsheetPath))
                    strPath = "Top.appModelV8.Convergence.Batch-Options.Input.INTERACTIVE";
                else
                {
                    strPath = ApwnFlowsheetControl.GetBatchProcessRoot(this.Case, this.CurrentFlowsheetPath);
                    strPath += ".Convergence.Batch-Options.Input.INTERACTIVE";
                }

                this.Case.BatchSet(strPath, "value", value ? "YES" : "NO");
            }
        }

        /// <summary>
        /// Created once on first use, then reused for every later call.
        /// </summary>
        public ICommand ProcessTypeCommand
        {
            get
            {
                if (_ProcessTypeCommand == null)
                {
                    _ProcessTypeCommand =
                        new ApwnCommand<object>(ProcessTypeCommand_Execute, ProcessTypeCommand_CanExecute);
                }
                return _ProcessTypeCommand;
            }
        }

        /// <summary>
        /// Acts on flags that the binding has already toggled. The continuous branch runs only if
        /// that flag changed since the last execution. A failed SetCurrentProcessType reverts the
        /// flag. Reverting to batch flips the continuous flag, which sets the static change flag
        /// again, so that flag is cleared afterward.
        /// </summary>
        private void ProcessTypeCommand_Execute(object parameters)
        {
            IShellApplication _app = this.Application as IShellApplication;

            ValvoTecWindow win = _app.ActiveWindow as ValvoTecWindow;
            if (win == null)
                return;

            ApwnFlowsheetControl flowsheet = win.ActiveDocumentScreen as ApwnFlowsheetControl;

            if (flowsheet != null)
            {
                if (this.IsCurrentFlowsheetContinuous)
                {
                    if (_isCurrentFlowsheetContinuousChaged)
                    {
                        if (!flowsheet.SetCurrentProcessType(false))
                            this.IsCurrentFlowsheetBatch = true;

                        _isCurrentFlowsheetContinuousChaged = false;
                    }
                }
                else if (this.IsCurrentFlowsheetBatch)
                {
                    if (!flowsheet.SetCurrentProcessType(true))
                        this.IsCurrentFlowsheetBatch = false;
                }
            }
        }

        /// <summary>
        /// Enabled only when the active window is a ValvoTecWindow that shows a flowsheet screen.
        /// </summary>
        private bool ProcessTypeCommand_CanExecute(object arg)
        {
            IShellApplication _app = this.Application as IShellApplication;

            ValvoTecWindow win = _app.ActiveWindow as ValvoTecWindow;
            if (win == null)
                return false;

            ApwnFlowsheetControl flowsheet = win.ActiveDocumentScreen as ApwnFlowsheetControl;
            return (flowsheet != null);
        }

        #endregion Batch & Continuous Process

        #region Dynamic

        public String Input_Mode
        {
            get { return (String) GetValue(Input_ModeProperty); }
            set { SetValue(Input_ModeProperty, value); }
        }

        /// <summary>
        /// Each change of Input_Mode is passed on to the active ValvoTecWindow, if it is one.
        /// </summary>
        private static void OnInput_ModePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            ApwnApplication _app = (d as ApwnDocument).Application as ApwnApplication;

            ValvoTecWindow win = _app.ActiveWindow as ValvoTecWindow;

            if (win != null)
                win.ActivateDynamicsIsCheckedPropertyChanged();
        }

        #endregion Dynamic Mode

        #region SimNotRunning

        public bool IsEOMode
        {
            get { return (bool) GetValue(IsEOModeProperty); }
            set { SetValue(IsEOModeProperty, value); }
        }

        /// <summary>
        /// The CLR getter reports false while IsSimNotRunning is true. WPF bindings read the
        /// dependency property directly, so they see the stored value.
        /// </summary>
        public bool IsEOModeEx
        {
            get
            {
                if (IsSimNotRunning)
                    return false;
                return (bool) GetValue(IsEOModeExProperty);
            }
            set { SetValue(IsEOModeExProperty, value); }
        }

        public bool IsSimOverForEo
        {
            get { return (bool) GetValue(IsSimOverForEoProperty); }
            set { SetValue(IsSimOverForEoProperty, value); }
        }

        public bool IsSimNotRunning
        {
            get { return (bool) GetValue(IsSimNotRunningProperty); }
            set { SetValue(IsSimNotRunningProperty, value); }
        }

        /// <summary>
        /// Forwards the new value to the instance. The instance passes any non-null value on to the
        /// active ValvoTecWindow.
        /// </summary>
        private static void OnSimNotRunningChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ApwnDocument doc = d as ApwnDocument;
            if (doc != null)
            {
                doc.OnSimNotRunningChanged(e.NewValue as bool?);
            }
        }

        private void OnSimNotRunningChanged(bool? newValue)
        {
            if (newValue != null)
            {
                IShellApplication _app = this.Application as IShellApplication;

                ValvoTecWindow win = _app.ActiveWindow as ValvoTecWindow;
                if (win != null)
                    win.SimNotRunningChanged((bool) newValue);
            }
        }

        #endregion SimNotRunning

        #region Properties Run Class Property

        /// <summary>
        /// True only for run class "PCES". Setting true stores it, switches to Properties mode and
        /// navigates to the estimation page. Setting false leaves the run class as it is, and
        /// UpdatePropertiesMode runs either way.
        /// </summary>
        public bool IsEstimationMode
        {
            get { return ( this.ProperitesRunclass == "PCES" ); }
            set
            {
                //only set from menu or "Convert to Flowsheet"
                if (value)
                {
                    ProperitesRunclass = "PCES";
                    this.ActiveMode = ProblemModes.Properties;
                    IShellApplication _app = this.Application as IShellApplication;
                    ValvoTecWindow win = _app.ActiveWindow as ValvoTecWindow;
                    win.NavigateTo(NavigationGroupKeys.PropertiesGroup,
                        ApwnResources.BrowserPropertyEstimation);
                }
                UpdatePropertiesMode();
            }
        }

        /// <summary>
        /// Same pattern as estimation, using run class "DRS" and the regression page.
        /// </summary>
        public bool IsRegressionMode
        {
            get { return ( this.ProperitesRunclass == "DRS" ); }
            set
            {
                //only set from menu or "Convert to Flowsheet"
                if (value)
                {
                    ProperitesRunclass = "DRS";
                    this.ActiveMode = ProblemModes.Properties;
                    IShellApplication _app = this.Application as IShellApplication;
                    ValvoTecWindow win = _app.ActiveWindow as ValvoTecWindow;
                    win.NavigateTo(NavigationGroupKeys.PropertiesGroup,
                        ApwnResources.BrowserRegression);
                }
                UpdatePropertiesMode();
            }
        }

        /// <summary>
        /// The getter accepts "PROP", "TGS" or "ADA", but setting true always stores "PROP".
        /// </summary>
        public bool IsAnalysisMode
        {
            get
            {
                if (this.ProperitesRunclass == "PROP" ||
                    this.ProperitesRunclass == "TGS" ||
                    this.ProperitesRunclass == "ADA")
                    return true;
                else
                    return false;
            }
            set
            {
                //only set from menu or "Convert to Flowsheet"
                if (value)
                {
                    ProperitesRunclass = "PROP";
                    this.ActiveMode = ProblemModes.Properties;
                    IShellApplication _app = this.Application as IShellApplication;
                    ValvoTecWindow win = _app.ActiveWindow as ValvoTecWindow;
                    win.NavigateTo(NavigationGroupKeys.PropertiesGroup,
                        ApwnResources.BrowserAnalysis);
                }
                UpdatePropertiesMode();
            }
        }

        #endregion Properties Run Class Property
    }
}
