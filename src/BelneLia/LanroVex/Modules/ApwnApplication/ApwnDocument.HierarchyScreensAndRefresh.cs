/*
 * Opens model hierarchy screens as flowsheet tabs and builds a tagged text summary of every
 * hierarchy with its blocks and streams, using MMPFSHelper item lists. It also keeps the
 * document's ribbon state in step with CXS variable watches: solution mode labels, problem mode,
 * run class and input mode. Display update events refresh the provider cache, the ribbon and the
 * run commands, and then queue one view refresh publish on the dispatcher. Case data updates are
 * turned into display updates, and column analysis is re-run once until its up-to-date flag is
 * cleared.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using BelneLia.CydaRa;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.ColumnAnalysisIntegration.Contracts;
using BelneLia.LanroVex.Localization;
using BelneLia.Visualisation.CommonShell;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.ColumnAnalysis.UserInterfaces.Contracts;
using ValvoTec;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Modules.ApwnFlowsheet;
using Microsoft.Practices.Unity;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    public sealed partial class ApwnDocument : DependencyObject, IApwnDocument, IDisposable, INotifyPropertyChanged
    {
        #region Private Methods

        /// <summary>
        /// Display model hierarchy screen
        /// </summary>
        /// <param name="fullPath"></param>
        /// <param name="key"></param>
        private bool ShowHierarchyScreen(string fullPath, string key)
        {
            // Returns true only when a new screen is requested; activating an existing screen, or
            // having no active ValvoTecWindow, leaves it false.
            bool screenShown = false;
            string paneName = string.Empty;
            string subject = string.Empty;
            string tabTitle = string.Empty;

            // "Top Level" and an empty path both mean the root flowsheet: the pane is named after
            // the factory key and the subject is empty, so the lookup below finds the root screen
            // by its empty subject.
            if ((fullPath == "Top Level") || (string.IsNullOrEmpty(fullPath)))
            {
                paneName = key;
                subject = "";
                tabTitle = ApwnResources.Main_Flowsheet;
            }
            else
            {
                // The two arrays pair up by index, and each character in the first is replaced in
                // turn by the token at the same position; for example "A.B-C" becomes
                // "A_Stop_StopB_Dash_Dash_C".
                string[] beforereplace = new string[] { ".", "-", "&",":","+","+","$",","};
                string[] afterreplcae = new string[] { "_Stop_Stop", "_Dash_Dash_", "_Amp_Amp_", "_Colon_Colon_", "_Plus_Plus_", "_CPlus__CPlus", "_Dollar_Dollar_", "_Comma_Comma_" };

                paneName = fullPath;
                for (int i = 0; i < beforereplace.Length; i++) {

                    paneName = paneName.Replace(beforereplace[i], afterreplcae[i]);
                }
                if (!string.IsNullOrEmpty(paneName))
                {
                    var strFlag = string.Empty;
                    strFlag = paneName.Substring(0, 1);
                    // When the name starts with a digit, every occurrence of that digit is
                    // replaced, not just the first: "12.3" becomes "12_Stop_Stop3" and then
                    // "_Digital_2_Stop_Stop3".
                    if (char.IsNumber(strFlag, 0))
                    {
                        paneName = paneName.Replace(strFlag, "_Digital_");
                    }
                }

                // The subject keeps the unaltered path, because existing screens are matched on it
                // and the tab title shows it.
                subject = fullPath;
                tabTitle = ApwnResources.Flowsheet + " - " + subject;
            }

            // Show screen
            var visual = (Application as IShellApplication).ActiveWindow as ValvoTecWindow;
            if (visual != null)
            {
                // A screen matches only when it has a string subject in the simulation or PSV Plus
                // navigation group, comes from the flowsheet screen factory and has the same
                // subject; the group is not compared with the current mode.
                var control = visual.FindScreen(x => {
                    var subj = x.ScreenSubject as StringScreenSubject;
                    if(subj == null) {
                        return false;
                    }
                    if (subj.NavigationGroupKey == NavigationGroupKeys.SimulationGroup || subj.NavigationGroupKey == NavigationGroupKeys.PSVPlusGroup)
                    {
                        if (x.ScreenFactoryKey == ValvoTec.Infrastructure.ScreenFactoryKeys.FlowsheetScreenFactory && (x.ScreenSubject as StringScreenSubject).subject == subject)
                        {
                            return true;
                        }
                    }
                    
                    return false;
                });
                // A matching screen with null Content counts as absent and a new one is shown; the
                // navigation group comes from ActiveMode, with UM giving the simulation group and
                // any other mode PSV Plus.
                if (control == null || control.Content == null)
                {
                    var eventArgs = new ShowScreenEventArgs
                    {
                        PaneName = paneName,
                        ScreenFactoryKey = key,
                        ScreenSubject = new StringScreenSubject
                        {
                            NavigationGroupKey = ActiveMode == ProblemModes.UM ? NavigationGroupKeys.SimulationGroup : NavigationGroupKeys.PSVPlusGroup,
                            subject = subject
                        }
                    };
                    visual.ShowScreen(eventArgs);
                    screenShown = true;
                }
                else
                {
                    visual.ActivateScreen(control);
                }
            }
            return screenShown;
        }

        public object GetHierarchyContent()
        {
            string hierContent = string.Empty;
            //add hierarchy
            List<string> hierarchyList = GetDataItemList(MMPFSHelper.GetHierarchyList());
            hierContent = hierContent + "<hierContent>";
            // Aggregate appends one hierarchy fragment per entry, in the order MMPFSHelper lists
            // them.
            hierContent = hierarchyList.Aggregate(hierContent, (current, hierfullPath) => current + GetBlockSteamList(hierfullPath));
            hierContent = hierContent + "</hierContent>";
            return hierContent;
        }

        /// <summary>
        /// Builds one hierarchy element with a name and then semicolon-terminated block and stream
        /// lists. "Top Level" is passed to MMPFSHelper and written as an empty name. For example,
        /// blocks B1 and B2 with stream "S1 x" give
        /// &lt;name&gt;&lt;/name&gt;&lt;blocks&gt;B1;B2;&lt;/blocks&gt;&lt;streams&gt;S1;&lt;/streams&gt;.
        /// </summary>
        private string GetBlockSteamList(string hierFullPath)
        {
            string hierBlockStreamString = string.Empty;
            string hierPath = "";
            if (hierFullPath != "Top Level")
                hierPath = hierFullPath;
            List<string> blockList = GetDataItemList(MMPFSHelper.GetHierarchyBlockList(hierPath));
            List<string> streamList = GetDataItemList(MMPFSHelper.GetHierarchyStreamList(hierPath));

            for (int i = 0; i < streamList.Count; i++)
            {
                // Each stream entry is cut at its first space, keeping only the leading token, so
                // "S1 x" becomes "S1"; the code expects every entry to contain a space.
                streamList[i] = streamList[i].Substring(0, streamList[i].IndexOf(' '));
            }
            var blockString = blockList.Aggregate(string.Empty, (current, block) => current + (block + ";"));
            var streamString = string.Empty;
            foreach (var stream in streamList)
            {
                streamString = streamString + (stream + ";");
            }

            hierBlockStreamString = hierBlockStreamString + "<hierarchy>";
            hierBlockStreamString = hierBlockStreamString + "<name>" + hierPath + "</name>";
            hierBlockStreamString = hierBlockStreamString + "<blocks>" + blockString + "</blocks>";
            hierBlockStreamString = hierBlockStreamString + "<streams>" + streamString + "</streams>";
            hierBlockStreamString = hierBlockStreamString + "</hierarchy>";

            return hierBlockStreamString;
        }
          /// <summary>
        /// This function returns the PFS Common Control object in the currently active model hierarchy screen
        /// </summary>
        /// <returns></returns>
       public object GetActivePFS()
      {
            // Each cast gives null on mismatch, so null is returned when the application is not an
            // ApwnApplication, no ValvoTecWindow is active, or the active screen is not a
            // flowsheet control.
            var app = Application as ApwnApplication;
            var window = app != null ? app.ActiveWindow as ValvoTecWindow : null;
            var flowsheet = window != null ? window.ActiveScreen as ApwnFlowsheetControl : null;
            if (flowsheet != null)
                return flowsheet.PFSOCX;
            else
                return null;
       }


        /// <summary>
        /// This function is to split data item string's into a List of string
        /// </summary>
        /// <param name="dataItemString"></param>
        /// <returns></returns>
        private List<string> GetDataItemList(string dataItemString)
        {
            // The input is a run of <Item>…</Item> elements. Splitting at the boundaries leaves
            // the opening tag on the first piece and the closing tag on the last, and both are
            // stripped afterwards: "<Item>A</Item><Item>B</Item>" gives ["<Item>A","B</Item>"] and
            // then ["A","B"]. A single item loses both tags from the same entry.
            var list = new List<string>(dataItemString.Split(new[] { "</Item><Item>" },
                StringSplitOptions.RemoveEmptyEntries));

            if (list.Count > 0)
            {
                list[0] = list[0].Replace("<Item>", String.Empty);
                var index = (list.Count - 1);
                list[index] = list[index].Replace("</Item>", String.Empty);
            }
            return list;
        }
     #endregion
       #region Public Methods

        public void UpdateRibbonSolutionMethod()
        {
            // Each call creates a new watch and stores it in _solutionModeWatch, replacing any
            // earlier one. It reads the METHOD variable once to set DynSolutionMode, then detaches
            // its handler.
            var provider = UnityContainer.Resolve<CxsDataProvider>();
            _solutionModeWatch = provider.CreateWatch();

            string varPath = string.Empty;
            // EO Options
            if (string.IsNullOrEmpty(CurrentFlowsheetPath))
            {
                // The root flowsheet uses the fixed model prefix; a sub-flowsheet uses the node
                // path derived from CurrentFlowsheetPath.
                varPath = "Top.appModelV8.EO Configuration.Solve-Options.Input.METHOD";
            }
            else
            {
                varPath = ApwnFlowsheetControl.GetCxsModelNodePath(CurrentFlowsheetPath);
                varPath = varPath + ".EO Configuration.Solve-Options.Input.METHOD";
            }

            // The handler is attached before AddWatch and removed after the read; while it is
            // attached, a value change runs this method again.
            _solutionModeWatch.ValuesChanged += _solutionModeWatch_ValuesChanged;
            _solutionModeWatch.AddWatch(varPath, "value");

            if (_solutionModeWatch == null)
                return;

            var cache = _solutionModeWatch.Values;
            // Only "SM" gives the SM label; any other value gives the EO label.
            DynSolutionMode = (CxsConverter.ValueToString(cache[0]) == "SM") ? ApwnResources.EoRibSmMode : ApwnResources.EoRibEoMode;

            if (_solutionModeWatch != null)
            {
                _solutionModeWatch.ValuesChanged -= _solutionModeWatch_ValuesChanged;
            }
        }

        public void UpdateCxsViewModel()
        {
            // Outside Aspen Properties, the provider, the subscriptions and the three-variable
            // watch are set up only on the first call, while _provider is still null. Calling
            // Unsubscribe before Subscribe keeps each handler subscribed once.
            if (_provider == null && !SystemEnvironment.IsAspenProperties)
            {
                _provider = UnityContainer.Resolve<CxsDataProvider>();
                if (_provider != null)
                {
                    EventAggregator.GetEvent<UpdateDisplayEvent>().Unsubscribe(OnUpdateDisplayEvent);
                    EventAggregator.GetEvent<UpdateDisplayEvent>().Subscribe(OnUpdateDisplayEvent);
                    EventAggregator.GetEvent<CxsCaseDataUpdatedEvent>().Unsubscribe(OnCxsCaseDataUpdatedEvent);
                    EventAggregator.GetEvent<CxsCaseDataUpdatedEvent>().Subscribe(OnCxsCaseDataUpdatedEvent);
                    _variableWatch = _provider.CreateWatch();
                    _variableWatch.ValuesChanged += _variableWatch_ValuesChanged;
                    _variableWatch.AddWatch("Top.appModelV8.Setup.Sim-Options.Input.PARADIGM", "value");
                    _variableWatch.AddWatch("Top.appModelV8.Setup.Main.Input.RUN_CLASS", "value");
                    _variableWatch.AddWatch("Top.appModelV8.Setup.Main.Input.INPUT_MODE", "value");
                }
            }
            // In Aspen Properties, subscriptions are renewed on every call and the run class is
            // read directly with BatchGet. No watch is created here, so the method returns at the
            // _variableWatch check unless a watch already exists.
            if (SystemEnvironment.IsAspenProperties)
            {
                if (_provider == null)
                {
                    _provider = UnityContainer.Resolve<CxsDataProvider>();
                }

                if (_provider != null)
                {
                    EventAggregator.GetEvent<UpdateDisplayEvent>().Unsubscribe(OnUpdateDisplayEvent);
                    EventAggregator.GetEvent<UpdateDisplayEvent>().Subscribe(OnUpdateDisplayEvent);
                    EventAggregator.GetEvent<CxsCaseDataUpdatedEvent>().Unsubscribe(OnCxsCaseDataUpdatedEvent);
                    EventAggregator.GetEvent<CxsCaseDataUpdatedEvent>().Subscribe(OnCxsCaseDataUpdatedEvent);
                }

                ProperitesRunclass = CxsConverter.ValueToString(_provider.BatchGet("Top.appModelV8.Setup.Main.Input.RUN_CLASS", "value"));
            }

            if (_variableWatch == null)
                return;

            // update all variables
            var cache = _variableWatch.Values;
            if (cache != null)
            {
                //The mode is according to solution mode
                var value = CxsConverter.ValueToString(cache[0]);
                // A value other than "SM", "EO" or "MIXED" leaves SolutionMode unchanged.
                if (value == "SM")
                {
                    SolutionMode = ApwnResources.EoRibSmMode;
                }
                else if (value == "EO")
                {
                    SolutionMode = ApwnResources.EoRibEoMode;
                }
                else if (value == "MIXED")
                {
                    SolutionMode = ApwnResources.EoRibMixMode;
                }

                var paradigm = CxsConverter.ValueToString(cache[1]);
                var oldMode = _activeMode;
                // "FLOWSHEET" maps to UM and any other value to PP; the active window is told only
                // when the mode actually changes.
                _activeMode = paradigm == "FLOWSHEET" ? ProblemModes.UM : ProblemModes.PP;
                if (oldMode != _activeMode && EventAggregator != null)
                {
                    var aw = (((ApwnApplication)Application).ActiveWindow as ValvoTecWindow);
                    if (aw != null)
                    {
                        aw.DocumentActiveMode = _activeMode;
                    }
                }
                // Outside UM, ProperitesRunclass takes the second cached value.
                if (_activeMode != ProblemModes.UM)
                {
                    ProperitesRunclass = paradigm;
                }

                var input_mod = CxsConverter.ValueToString(cache[2]);

                Input_Mode = input_mod;

                // InitializeEO runs on every refresh while the mode is UM, not only when the mode
                // changes.
                if (_activeMode == ProblemModes.UM)
                    InitializeEO();
            }

        }


        private void OnRunSimulation(RunEventArgs args)
        {
			var simulationCommand = UnityContainer.Resolve<IApwnSimulationCommands>() as global::LanroVex.Modules.ApwnSimulation.ApwnSimulationCommands;
            // The run goes ahead only when the command can execute, and _bFormRunRun is set only
            // after it has executed.
            if (simulationCommand != null && simulationCommand.RunCommand.CanExecute(null))
            {
                simulationCommand.RunCommand.Execute(null);
                _bFormRunRun = true;
            }
        }

        public void ReEvaluateCA()
        {

            // _isCAUptoDate makes this run once until something else clears it, and
            // _bStillInReEvaluateCA stops a nested call during PartialRun. Both flags end up set
            // even when no model or no registered sections exist.
            if (_isCAUptoDate == true)
            {
                return;
            }

            if (_bStillInReEvaluateCA == true)
                return;
            _bStillInReEvaluateCA = true;

            IColumnAnalyzerModel caModel = UnityContainer.Resolve<IColumnAnalyzerModel>();
            if (caModel != null)
            {
                if (caModel.NumofRegisteredSections() > 0)
                {

                    caModel.PartialRun(false);
                    SimulatorCADataProvider._runDialog_Numberoftimes_shown = 1;
                }
            }

            _bStillInReEvaluateCA = false;
            _isCAUptoDate = true;

        }

        private void OnUpdateDisplayEvent(UpdateDisplayEventArgs args)
        {
            // Events raised by this document skip the cache refresh; other events first pull fresh
            // values through the provider. After that, the ribbon solution method and run commands
            // are refreshed and a view refresh is queued.
            if (!ReferenceEquals(args.Sender, this))
            {
                //get values from host com 
                if (_provider != null)
                {
                    _provider.UpdateDataCache();
                }
            }
			UpdateRibbonSolutionMethod();
			var simulationCommand = UnityContainer.Resolve<IApwnSimulationCommands>() as global::LanroVex.Modules.ApwnSimulation.ApwnSimulationCommands;
            if (simulationCommand != null)
                simulationCommand.RefreshRunCommands();
            //despatch the root event to UI
            DispatcherPublishViewDataRefreshQueryEvent();
        }

        private void DispatcherPublishViewDataRefreshQueryEvent()
        {
            // While a queued publish is pending, further calls do nothing, so a burst of display
            // updates gives one ViewDataRefreshQueryEvent on the dispatcher. The finally block
            // clears the field even if publishing throws, so later calls can queue again.
            if (_publishViewDataRefreshQueryEventOperation == null)
            {
                _publishViewDataRefreshQueryEventOperation = this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        var ea = Microsoft.Practices.Unity.UnityContainerExtensions.Resolve<Microsoft.Practices.Composite.Events.IEventAggregator>(UnityContainer, new ResolverOverride[0]);
                        ea.GetEvent<ViewDataRefreshQueryEvent>().Publish(ViewDataRefreshQueryEventArgs.Empty);
                    }
                    finally
                    {
                        _publishViewDataRefreshQueryEventOperation = null;
                    }
                }));
            }
        }

        private void OnCxsCaseDataUpdatedEvent(CxsCaseDataUpdatedEventArgs args)
        {
            // Turns a case data update into an UpdateDisplayEvent, which reaches
            // OnUpdateDisplayEvent through the subscription made in UpdateCxsViewModel.
            var ea = UnityContainer.Resolve<Microsoft.Practices.Composite.Events.IEventAggregator>();
            ea.GetEvent<UpdateDisplayEvent>().Publish(new UpdateDisplayEventArgs());
        }

        public void RefreshRunCommands()
        {
            var simulationCommand = UnityContainer.Resolve<IApwnSimulationCommands>() as global::LanroVex.Modules.ApwnSimulation.ApwnSimulationCommands;
            if (simulationCommand != null)
                simulationCommand.RefreshRunCommands();
        }

        #endregion

        #region Event Handlers

        private void _solutionModeWatch_ValuesChanged(object sender, EventArgs e)
        {
            // This handler is only attached while UpdateRibbonSolutionMethod runs, between
            // AddWatch and the value read.
            UpdateRibbonSolutionMethod();
        }

        private void _variableWatch_ValuesChanged(object sender, EventArgs e)
        {
            // Every watched value change reruns the full refresh, including InitializeEO in UM
            // mode.
            UpdateCxsViewModel();
        }

        #endregion

    }
}
