/*
 * Connects the host application to an energy-analysis component. ApplicationInfoMessenger answers
 * questions about the host and the active document's file paths. EnergyAnalysisMessenger locks and
 * unlocks the flowsheet UI and relays data-change notices. EnergyAnalysisAgent drives analysis
 * runs, design generation and dashboard closing, mostly by forwarding to a helper resolved from
 * the Unity container and by raising events that dashboard views subscribe to. Each class takes
 * its collaborators from the container passed to its constructor, and each constructor rejects a
 * null container. Generation progress is recorded in a three-slot array, filled in order, and the
 * save-on-close flag is static, so every agent instance shares it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Microsoft.Practices.Unity;
using BelneLia.LanroVex.UnmanagedWrapper;
using System.Linq;
using BelneLia.ActivationDashboard.Infrastructure.Contracts;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Modules.ApwnApplication;
using ValvoTec;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Microsoft.Practices.Composite.Events;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.Localization;
using Belnelia.EnergyAnalysis.ClassLibrary;
using Belnelia.EnergyAnalysis.Integration.ActivationDashboard;
using Belnelia.EnergyAnalysis.Integration.Dashboard;
using BelneLia.ActivationDashboard.Infrastructure.Controls;
using Microsoft.Practices.Composite.Presentation.Events;

namespace BelneLia.LanroVex.Modules.ActivationDashboard
{
    /// <summary>
    /// Resolves the application on every property read instead of caching it, so each answer
    /// reflects whichever document is active at the moment of the call.
    /// </summary>
    public class ApplicationInfoMessenger : IHostApplicationInfoMessenger
    {
        private readonly IUnityContainer _container;

        public ApplicationInfoMessenger(IUnityContainer container)
        {
            if (container == null)
            { 
                throw new ArgumentNullException("container");
            }

            _container = container;
        }

        public ApplicationType HostApplicationType
        {
            get
            {
                return ApplicationType.Win32;
            }
            
        }

        public string HostProductName
        {
            get
            {
                return SystemEnvironment.ApplicationName;
            }
        }

        /// <summary>
        /// Prefers the compound-document root file of an ApwnDocument. If the active document is
        /// some other type, or its root file is null or empty, it falls back to the case file path.
        /// It returns null when the application, the active document or the case is missing.
        /// </summary>
        public string CompoundDocRootFile
        {
            get
            {
                var _app = _container.Resolve<IApwnApplication>();
                var activeDocument = _app != null ? _app.ActiveDocument : null;
                if (activeDocument != null)
                {
                    var apwnDocument = activeDocument as ApwnDocument;
                    if (apwnDocument != null && !string.IsNullOrEmpty(apwnDocument.CompoundDocRootFile))
                    {
                        return apwnDocument.CompoundDocRootFile;
                    }

                    if (activeDocument.Case != null)
                    {
                        return activeDocument.Case.CaseFilePath;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Returns only the case file path and ignores any compound root file, so for an
        /// ApwnDocument with a root file set, the result can differ from CompoundDocRootFile.
        /// </summary>
        public string CurrentDocumentPath
        {
            get
            {
                var _app = _container.Resolve<IApwnApplication>();
                var activeDocument = _app != null ? _app.ActiveDocument : null;
                if (activeDocument != null)
                {
                    var cxsCase = activeDocument.Case;
                    if (cxsCase != null)
                    {
                        return cxsCase.CaseFilePath;
                    }
                }
                return null;
            }
        }
    }

    public class EnergyAnalysisAgent : IEnergyAnalysisAgent
    {
        private readonly IUnityContainer _container;
        private readonly Belnelia.EnergyAnalysis.Integration.StartEnergyAnalysis _eac;
        private readonly EnergyAnalysisHelp _eaHelp = new EnergyAnalysisHelp();
        private readonly IHostApplicationInfoMessenger _appInfo;
        private readonly BelneLia.LanroVex.Modules.ApwnApplication.ApwnApplication _app;
        private readonly EnergyAnalysisAgentHelper _agentHelper;
        private static int instanceCount = 0;
        /// <summary>
        /// Static, so every agent instance shares it. OnDashboardClosed and SaveAndCloseEAFiles
        /// each treat a false value as a one-time skip: they leave out the save and destroy, then
        /// set the flag back to true.
        /// </summary>
        private static bool bNeedSaveClose = true;
        /// <summary>
        /// One slot per generation step, indexed by nStep. SetGenerateUpperLimit seeds the slots
        /// with limits (1, add count, relocate count), and OnGenerateProgress then overwrites them
        /// with the counts that are reported.
        /// </summary>
        private int[] nSolutionCount = new int[3];
        private int nStep;
        /// <summary>
        /// Both design counts default to 5 until SetGenerateUpperLimit or the property setters
        /// change them. DoGeneration reads them when it starts a run.
        /// </summary>
        private int myNumberAddHXDesigns = 5;
        private int myNumberRelocateHXDesigns = 5;
        private bool isReloading;
        private bool needsToSendRuncompleteEvent;
        private int _lastOpenedTabIndex = -1;
        private bool _isUtilitiesWarning;
        private bool _isExchangerWarning;
        private bool _needsEARun;
        /// <summary>
        /// Three states, with null meaning never set. It is read and written only through the
        /// explicit interface property at the end of the class.
        /// </summary>
        private bool? _isFindingDesignChanges = null;

        public EnergyAnalysisAgent(IUnityContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            _container = container;

            // The container must supply the concrete ApwnApplication, because the result of the
            // "as" cast is used on the next call without a null check.
            _app = _container.Resolve<IApwnApplication>() as BelneLia.LanroVex.Modules.ApwnApplication.ApwnApplication;
            _eac = _container.Resolve<Belnelia.EnergyAnalysis.Integration.IEnergyAnalysis>() as Belnelia.EnergyAnalysis.Integration.StartEnergyAnalysis;
            _app.RegisterHandler(_eac);

            _appInfo = _container.Resolve<IHostApplicationInfoMessenger>();
            _agentHelper = _container.Resolve<EnergyAnalysisAgentHelper>();
        }

        public bool IsReady
        {
            get
            {
                return _eaHelp.IsEnabledForActivation();
            }
        }

        public bool IsInstalled
        {
            get
            {
                return _eaHelp.IsInstalled();
            }
        }

        /// <summary>
        /// Counts a missing window, or one that is not a ValvoTecWindow, as complete, so only a
        /// ValvoTecWindow can report incomplete input.
        /// </summary>
        public bool IsInputComplete
        {
            get
            {
                var appWindow = _app.ActiveWindow as ValvoTecWindow;
                return appWindow == null || appWindow.IsInputComplete();
            }
        }

        /// <summary>
        /// Same effect as NavigateToViewUtilities, except that it checks the helper for null first.
        /// </summary>
        public void ShowMoreExchangerDetails()
        {
            if (_agentHelper != null)
            {
                _agentHelper.NavigateToViewUtilities();
            }
        }

        public void OnEAGenerateStateReported(EAGenerateStateEventArgs args)
        {
            if (EAGenerateStateReported != null)
            {
                EAGenerateStateReported(this, args);
            }
        }

        /// <summary>
        /// Turns a "|"-separated list of "name,flag" pairs into the flowsheet names whose flag is
        /// "1". Only names listed in HYSYSParameters.FlowsheetsName are kept, in that list's order.
        /// Example: the value "&lt;Flowsheet&gt;A,1|B,0|C,1&lt;/Flowsheet&gt;" with FlowsheetsName
        /// [C, B, A] gives [C, A].
        /// </summary>
        private IList<string> ParseFlowSheetsFromXML(Dictionary<string, string> tmpList)
        {
            IList<string> returnList = new List<string>();
            Dictionary<string, string> FlowSheetPairs = new Dictionary<string, string>();
            string HypXml = "";
            string HypXmlTmp = "";
            string HypXmlString = "";
            const string beginTag = "<Flowsheet>";
            const string endTag = "</Flowsheet>";
            // Both branches end with break, so only the first entry of the dictionary is ever
            // read. An empty dictionary leaves HypXmlString as "", which produces no pairs.
            foreach (KeyValuePair<string, string> kvp in tmpList)
            {
                HypXml = kvp.Value;
                HypXmlTmp = kvp.Value;
                HypXmlString = kvp.Value;
                if (HypXml.Contains(beginTag))
                {
                    // Tags are removed by position: the begin tag's length is taken from the
                    // start, and the end tag's length from the end.
                    HypXmlTmp = HypXml.Remove(0,beginTag.Length);
                }
                if (HypXmlTmp.Contains(endTag))
                {
                    HypXmlString = HypXmlTmp.Remove(HypXmlTmp.Length - endTag.Length,endTag.Length);
                    break;
                }    
                break;
            }
            // Empty segments, such as one after a trailing "|", are skipped below. Items with no
            // comma are dropped as well.
            char[] charsToTrim = { '|' };
            string[] FlowsheetPairs = HypXmlString.Split(charsToTrim);


            foreach ( string item in FlowsheetPairs)
            {
                if (!string.IsNullOrEmpty(item))
                {
                    string[] flowsheetname = item.Split(',');
                    if (flowsheetname.Count() > 1)
                    {
                        // Dictionary.Add throws ArgumentException if the same flowsheet name
                        // appears twice in the string.
                        FlowSheetPairs.Add(flowsheetname[0],flowsheetname[1]);
                    }
                }
            }
            var hyParm = _container.Resolve<HYSYSParameters>();
            IList<string> strList = new List<string>();
            // If FlowsheetsName is not an IList<string>, the cast yields null and the method
            // returns an empty list.
            strList = hyParm.FlowsheetsName as IList<string>;
            if (strList == null) return returnList;
            foreach(string item in strList)
            {
                if (FlowSheetPairs.ContainsKey(item))
                {
                    if (FlowSheetPairs[item] == "1")
                    {
                        returnList.Add(item);
                    }
                }
            }
            return returnList;
        }
        /// <summary>
        /// If the name of the working folder has eight characters, copy the HypXml and
        /// flowsheet name files to the parent directory so that the flowsheets can be loaded correctly in COM.
        /// </summary>

        private void CopyIfCompFile()
        {
            string tmpDir = Path.GetDirectoryName(_eac.CaseFilePath);
            // Takes the last path segment after the final backslash. Only a folder whose name is
            // exactly eight characters long triggers the copy.
            string dirname = tmpDir.Substring(tmpDir.LastIndexOf('\\')+1);
            if (!string.IsNullOrEmpty(dirname) && dirname.Length == 8)
            {
                // Dropping the eight characters leaves the parent path with its trailing
                // backslash, so a file name can be appended directly. Example: for
                // C:\Work\ABCDEFGH\case.hsc, dirname becomes C:\Work\ and the check looks for
                // C:\Work\case.hscz.
                dirname = tmpDir.Substring(0, tmpDir.Length - 8);
                if (File.Exists(dirname + Path.GetFileNameWithoutExtension(_eac.CaseFilePath) + ".hscz"))
                {
                    string srcPath = (Path.GetDirectoryName(_eac.CaseFilePath) + "\\" + Path.GetFileNameWithoutExtension(_eac.CaseFilePath));
                    // File.Copy without the overwrite flag throws IOException if the target .xml
                    // or .hch file already exists in the parent folder.
                    File.Copy(srcPath + ".xml", dirname + Path.GetFileNameWithoutExtension(_eac.CaseFilePath) + ".xml");
                    File.Copy(srcPath + ".hch", dirname + Path.GetFileNameWithoutExtension(_eac.CaseFilePath) + ".hch");
                }
            }
        }

        /// <summary>
        /// Uses reading the access control of the containing folder (everything before the last
        /// backslash) as a probe. Only UnauthorizedAccessException maps to false. Any other
        /// exception reaches the caller, for example ArgumentOutOfRangeException from Substring
        /// when the path has no backslash.
        /// </summary>
        private bool CheckPermission(string filePath)
        {
            try
            {
                Directory.GetAccessControl(filePath.Substring(0, filePath.LastIndexOf('\\')));
                return true;
            }
            catch (UnauthorizedAccessException e)
            {
                string str = e.Message;
                return false;
            }        
        }
     
        /// <summary>
        /// Always clears DashboardGenerate. The shared cancel flag is set, and true returned, only
        /// while GenerateHelper.nGenerateStep is below 2; from step 2 on, the method returns false.
        /// </summary>
        public bool CancelGenerate()
        {
            _eac.DashboardGenerate = false;
            if (GenerateHelper.nGenerateStep < 2)
            {
                GenerateHelper.bCanceled = true;
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Stores the counts from the first three calls only; the state argument is ignored. The
        /// cast truncates, so 4.7 is stored as 4. Later calls are dropped until ResetGenerateStep
        /// or DoGeneration sets nStep back to 0.
        /// </summary>
        public void OnGenerateProgress(double state, double solutionCount)
        {
            if (nStep < 3)
            {
                nSolutionCount[nStep] = (int)solutionCount;
                nStep++;
            }
        }

        /// <summary>
        /// The parameter hides the field of the same name. Valid indexes are 0 to 2; anything else
        /// throws IndexOutOfRangeException.
        /// </summary>
        public int GetSolutionCount(int nStep)
        { 
            return nSolutionCount[nStep];
        }


        public void SetGenerateUpperLimit(int nAddHX, int nRelocateHX)
        {
            // Slot 0 is fixed at 1, while slots 1 and 2 take the two design limits.
            nSolutionCount[0] = 1;
            nSolutionCount[1] = nAddHX;
            nSolutionCount[2] = nRelocateHX;
            myNumberAddHXDesigns = nAddHX;
            myNumberRelocateHXDesigns = nRelocateHX;
        }

        public int GenerateStep
        {
            get
            {
                return nStep;
            }
        }

        public void ResetGenerateStep()
        {
            nStep = 0;
        }

        public event EventHandler<EAGenerateStateEventArgs> EAGenerateStateReported;

        public void Activate(bool analyze = true)
        {
            _agentHelper.Activate(analyze);
        }

        public ActivationResult RetrieveActivationResult()
        {
            return _agentHelper.RetrieveActivationResult();
        }

        public void NavigateToViewUtilities()
        {
            _agentHelper.NavigateToViewUtilities();
        }

        public IEditableObject GenerateEditOptionsContent()
        {
            return _agentHelper.GenerateEditOptionsContent();
        }

        public bool CanDoGeneration()
        {
            return _agentHelper.CanDoGeneration();
        }

        /// <summary>
        /// The helper is told to ensure the document is open before the step counter is reset, so
        /// progress reports fill the array from slot 0. A new GenerateHelper is built for each call
        /// and given the current design counts.
        /// </summary>
        public void DoGeneration()
        {
            _agentHelper.EnsureDocumentOpenedExtecuted();
            nStep = 0;
            PrismPractiseMMControls.MMViewModelContainer.bIsBackground = true;
            GenerateHelper generateHelper = new GenerateHelper(this, _eac, _container, _appInfo);
            generateHelper.DoGenerate(myNumberAddHXDesigns, myNumberRelocateHXDesigns);
        }

        public void NavigateToGenerateResult(string path)
        {
            _agentHelper.NavigateToGenerateResult(path);
        }

        /// <summary>
        /// Unlike SaveAndCloseEAFiles, this neither marks the document dirty nor raises a Close
        /// completion event.
        /// </summary>
        public void OnDashboardClosed()
        {
            if (bNeedSaveClose)
            {
                _agentHelper.TrySaveEnergyAnalyzerResult();
                _eac.DestroyStaticObjects();
            }
            else
                bNeedSaveClose = true;
        }
        public int NumberAddHXDesigns
        {
            get
            {
                return myNumberAddHXDesigns;
            }
            set
            {
                myNumberAddHXDesigns = value;
            }
        }
        public int NumberRelocateHXDesigns
        {
            get
            {
                return myNumberRelocateHXDesigns;
            }
            set
            {
                myNumberRelocateHXDesigns = value;
            }
        }

        public bool NeedSaveClose
        {
            get
            {
                return bNeedSaveClose;
            }
            set
            {
                bNeedSaveClose = value;
            }
        }

        public bool IsReloading
        {
            get
            {
                return isReloading;
            }
            set
            {
                isReloading = value;
            }
        }

        public bool NeedsToSendRuncompleteEvent
        {
            get
            {
                return needsToSendRuncompleteEvent;
            }
            set
            {
                needsToSendRuncompleteEvent = value;
            }
        }

        public void StartAnalyze(bool runSimulationIfNecessary, bool bAutoRun = false)
        {
            if (runSimulationIfNecessary && RunSimulationIfNeeded())
            {
                // Wait for simulation to complete.
                return;
            }

            // Repeats the four checks used in RunSimulationIfNeeded. That method also returns
            // false when it skips the checks, or when the run command is missing or cannot
            // execute. In those cases this guard still stops the analysis while any check fails.
            if (runSimulationIfNecessary && (BelneLia.LanroVex.UnmanagedWrapper.MmgSor.MMinqpgc() > 0 || 
                BelneLia.LanroVex.UnmanagedWrapper.MmgSor.MMinqcpt() == 0 || BelneLia.LanroVex.UnmanagedWrapper.MmgSor.MMinqrsl() == 0 ||
                BelneLia.LanroVex.UnmanagedWrapper.MmgSor.MMinqgpd() == 0))
            {
                return;
            }

            // The wait cursor is set at once. The finally block below resets it only after the
            // deferred work runs, and it does so even if Activate throws.
            Mouse.OverrideCursor = Cursors.Wait;

            StartLoadingAnalysis();

            // Queued at ApplicationIdle on the calling thread's dispatcher, so activation runs
            // only after pending higher-priority work, including handlers and rendering triggered
            // by StartLoadingAnalysis.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, (Action)(() =>
                {
                    try
                    {
                        // If the active window is not an ValvoTecWindow, nothing is activated and
                        // no completion event is raised. The cursor is still reset.
                        if (_app != null && _app.ActiveWindow is ValvoTecWindow)
                        {
                            Activate(true);
                            // Activation satisfies any rerun request set by UpdateDashboardStatus.
                            _needsEARun = false;
                            if (!bAutoRun)
                            {
                                RaiseAnalysisComplete(EAOperations.RunSA);
                                // The auto-complete event is published once for each time
                                // NeedsToSendRuncompleteEvent is set, and only on calls without
                                // the simulation check. AutoRun makes such calls, because it
                                // passes false for both arguments.
                                if (NeedsToSendRuncompleteEvent && !runSimulationIfNecessary)
                                {
                                    IEventAggregator _eventAggregator = _container.Resolve<IEventAggregator>();
                                    _eventAggregator.GetEvent<EnergyAnalysisAutoCompleteEvent>().Publish(EventArgs.Empty);
                                    NeedsToSendRuncompleteEvent = false;
                                }
                            }
                            else
                            {
                                RaiseAnalysisComplete(EAOperations.RunEA);
                            }
                        }
                    }
                    finally
                    {
                        Mouse.OverrideCursor = null;
                    }
                }));
        }

        /// <summary>
        /// Returns true only when the run command was actually executed. It returns false when the
        /// first check reports 0, when all checks pass, or when no runnable command is available.
        /// </summary>
        private bool RunSimulationIfNeeded()
        {
            if (BelneLia.LanroVex.UnmanagedWrapper.MmgSor.MMinqcmp() == 0)
            {
                return false;
            }

            // If the simulation is stale, run the simulation.  
            if (BelneLia.LanroVex.UnmanagedWrapper.MmgSor.MMinqpgc() > 0 || 
                BelneLia.LanroVex.UnmanagedWrapper.MmgSor.MMinqcpt() == 0 || 
                BelneLia.LanroVex.UnmanagedWrapper.MmgSor.MMinqrsl() == 0 ||
                BelneLia.LanroVex.UnmanagedWrapper.MmgSor.MMinqgpd() == 0)
            {
                // Resolved by interface and cast to the concrete command class. If the cast fails,
                // commands is null and no simulation starts.
                global::LanroVex.Modules.ApwnSimulation.ApwnSimulationCommands commands = _container.Resolve<BelneLia.LanroVex.Infrastructure.IApwnSimulationCommands>() as global::LanroVex.Modules.ApwnSimulation.ApwnSimulationCommands;
                if (commands != null && commands.RunCommand.CanExecute(null))
                {
                    // Run the simulation
                    commands.RunCommand.Execute(false);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Subscribers vote by setting IsAutoRun on one shared args object, so with several
        /// handlers the last write wins. With no subscribers the answer is false.
        /// </summary>
        public bool IsAutoRun()
        {
            AutoRunEventArgs args = new AutoRunEventArgs { IsAutoRun = false };
            if (AutoRunEvent != null)
            {
                AutoRunEvent(this, args);
                return args.IsAutoRun;
            }
            return false;
        }

        public void AutoRun()
        {
            if (IsAutoRun())
            {
                StartAnalyze(false, false);
            }
        }

        public event EventHandler ShowDashboardResultsEvent;
        public void ShowDashboardResults()
        {
            if (ShowDashboardResultsEvent != null)
            {
                ShowDashboardResultsEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The document is marked dirty only when a case file path exists. The Close completion
        /// event is raised in both branches.
        /// </summary>
        public void SaveAndCloseEAFiles()
        {
            if (bNeedSaveClose)
            {
                _agentHelper.TrySaveEnergyAnalyzerResult();
                if (!String.IsNullOrEmpty(_eac.CaseFilePath))
                {
                    _eac.SetDocumentDirty();
                };
                _eac.DestroyStaticObjects();
            }
            else
            {
                bNeedSaveClose = true;
            }
            RaiseAnalysisComplete(EAOperations.Close);
        }

        public void InitializeEASettings(bool launchEA = true)
        {
            _agentHelper.InitializeEASettings(launchEA);
        }

        public event EventHandler AnalysisCompleteEvent;
        public void RaiseAnalysisComplete(EAOperations eaopt)
        {
            if (AnalysisCompleteEvent != null)
            {
                // Raised with EAUpdateEventArgs through a plain EventHandler, so handlers must
                // cast the args to read the operation.
                AnalysisCompleteEvent(this, new EAUpdateEventArgs() { opt = eaopt });
            }
        }
        public int LastOpenedTabIndex
        {
            get
            {
                return _lastOpenedTabIndex;
            }
            set
            {
                _lastOpenedTabIndex = value;
            }
        }
        public event EventHandler<WarningTypeArgs> ShowWarningFormEvent;
        public void ShowWarningForm(WarningType type)
        {
            if (ShowWarningFormEvent != null)
            {
                ShowWarningFormEvent(this, new WarningTypeArgs() { Type = type });
            }
        }

        public bool IsUtilitiesWarning
        {
            get { return _isUtilitiesWarning; }
            set { _isUtilitiesWarning = value; }
        }

        public bool IsExchangerWarning
        {
            get { return _isExchangerWarning; }
            set { _isExchangerWarning = value; }
        }

        public bool NeedsEARerun
        {
            get { return _needsEARun; }
            set { _needsEARun = value; }
        }

        public event EventHandler<AutoRunEventArgs> AutoRunEvent;

        public event EventHandler<IsAnalysisButtonEnabledEventArgs> RefreshIsAnalysisButtonEnabledEvent;
        public void RefreshIsAnalysisButtonEnabled(bool isEnabled)
        {
            if (RefreshIsAnalysisButtonEnabledEvent != null)
            {
                RefreshIsAnalysisButtonEnabledEvent(this, new IsAnalysisButtonEnabledEventArgs() 
                {
                    IsEnabled = isEnabled
                });
            }
        }
        /// <summary>
        /// Does nothing unless the active window is a ValvoTecWindow.
        /// </summary>
        public void OnShowHelpHtml(int topicId)
        {
            var appWindow = _app.ActiveWindow as ValvoTecWindow;
            if (appWindow != null)
            {
                appWindow.OnShowHtmlHelp("apwn", topicId);
            }
        }

        public event EventHandler<UpdateLandingFormsEnabledStateArgs> UpdateLandingFormsEnabledStateEvent;

        public event EventHandler StartRunningSimulationEvent;   
        public event EventHandler EndRunningSimulationEvent;   
        public event EventHandler StartLoadingAnalysisEvent;
        public event EventHandler EndLoadingAnalysisEvent;   
        public event EventHandler StartExtractingDashboardResultsEvent;
        public event EventHandler TurnOnAutoRunModeEvent;
        public event EventHandler ResetDashboardEvent;
        public event EventHandler<UpdateDashboardStatusArgs> UpdateDashboardStatusEvent;

        public void StartLoadingAnalysis()
        {
            if (StartLoadingAnalysisEvent != null)
            {
                StartLoadingAnalysisEvent(this, EventArgs.Empty);
            }
        }

        public void EndLoadingAnalysis()
        {
            if (EndLoadingAnalysisEvent != null)
            {
                EndLoadingAnalysisEvent(this, EventArgs.Empty);
            }
        }

        public void StartExtractingDashboardResults()
        {
            if (StartExtractingDashboardResultsEvent != null)
            {
                StartExtractingDashboardResultsEvent(this, EventArgs.Empty);
            }
        }

        public void TurnOnAutoRunMode()
        {
            if (TurnOnAutoRunModeEvent != null)
            {
                TurnOnAutoRunModeEvent(this, EventArgs.Empty);
            }
        }

        public void UpdateLandingFormsEnabledState(UpdateLandingFormsEnabledStateArgs args)
        {
            if (UpdateLandingFormsEnabledStateEvent != null)
            {
                UpdateLandingFormsEnabledStateEvent(this, args);
            }
        }

        public void StartRunningSimulation()
        {
            if (StartRunningSimulationEvent != null)
            {
                StartRunningSimulationEvent(this, EventArgs.Empty);
            }
        }

        public void EndRunningSimulation()
        {
            if (EndRunningSimulationEvent != null)
            {
                EndRunningSimulationEvent(this, EventArgs.Empty);
            }
        }

        public void ResetDashboard()
        {
            if (ResetDashboardEvent != null)
            {
                ResetDashboardEvent(this, EventArgs.Empty);
            }
        }

        public void ClearActivationResults()
        {
        }

        /// <summary>
        /// Handlers run first, null args included. After that, a Complete status with the hint
        /// "ConfigurationChanged" flags a rerun, which StartAnalyze clears after it activates.
        /// </summary>
        public void UpdateDashboardStatus(UpdateDashboardStatusArgs args)
        {
            if (UpdateDashboardStatusEvent != null)
            {
                UpdateDashboardStatusEvent(this, args);
            }

            if (args != null && args.Mode == StatusControlDisplayMode.Complete && args.Hint == "ConfigurationChanged")
            {
                _needsEARun = true;
            }
        }

        /// <summary>
        /// Uses the same voting pattern as IsAutoRun: handlers set IsBusy on shared args, and with
        /// no subscribers the answer is false.
        /// </summary>
        public bool IsBusy()
        {
            IsBusyEventArgs args = new IsBusyEventArgs { IsBusy = false };
            if (CheckIfBusyEvent != null)
            {
                CheckIfBusyEvent(this, args);
                return args.IsBusy;
            }
            return false;
        }

        public event EventHandler<IsBusyEventArgs> CheckIfBusyEvent;

        public void ShowEEIsBusyMessage()
        {
            MMMessageBox.Show(_app.ActiveWindow as ValvoTecWindow, ApwnResources.EE_IsBusy,
                            SystemEnvironment.ApplicationName, MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
        }

        /// <summary>
        /// An explicit interface implementation, so it can be reached only through an
        /// IEnergyAnalysisAgent reference.
        /// </summary>
        bool? IEnergyAnalysisAgent.IsFindingDesignChanges
        {
            get
            {
                return _isFindingDesignChanges;
            }
            set
            {
                _isFindingDesignChanges = value;
            }
        }
    }

    /// <summary>
    /// Holds no cached application state. Each use of Application, ActiveDocument or ActiveWindow
    /// resolves again from the container, so all of them follow the current active document and
    /// window.
    /// </summary>
    public class EnergyAnalysisMessenger: IEnergyAnalysisMessenger
    {
        private readonly IUnityContainer _container;
        private bool _isActivationDone;
        private bool _isGenerationDone;

        public EnergyAnalysisMessenger(IUnityContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            _container = container;
        }

        /// <summary>
        /// False when there is no ValvoTecWindow, or when that window reports a changed working
        /// directory.
        /// </summary>
        public bool CanActivate
        {
            get
            {
                var appWindow = ActiveWindow;
                return appWindow != null && !appWindow.HasWorkingDirChanged();
            }
        }

        private IApwnApplication Application
        {
            get
            {
                return _container.Resolve<IApwnApplication>();
            }
        }

        private ApwnDocument ActiveDocument
        {
            get
            {
                var app = Application;
                return app != null ? app.ActiveDocument as ApwnDocument : null;
            }
        }

        private ValvoTecWindow ActiveWindow
        {
            get
            {
                var app = Application;
                // The explicit cast to IShellApplication throws InvalidCastException if the
                // resolved application does not implement that interface.
                return app != null ? ((BelneLia.Visualisation.CommonShell.IShellApplication)app).ActiveWindow as ValvoTecWindow : null;
            }
        }

        public event EventHandler<EARefreshEventArgs> DataChanged;

        /// <summary>
        /// The null check and the call each resolve ActiveDocument and ActiveWindow separately, so
        /// they depend on the active document and window not changing in between. The wait cursor
        /// is set before input is locked.
        /// </summary>
        public void BlockFlowsheetUI()
        {
            if (ActiveDocument != null)
            {
                ActiveDocument.OnWaitCursor(WaitCursorFlag.WAIT);
            }

            if (ActiveWindow != null)
            {
                ActiveWindow.IsLockForInput(true);
            }
        }

        /// <summary>
        /// Undoes BlockFlowsheetUI in the same order: it restores the normal cursor, then unlocks
        /// input.
        /// </summary>
        public void UnblockFlowsheetUI()
        {
            if (ActiveDocument != null)
            {
                ActiveDocument.OnWaitCursor(WaitCursorFlag.NORMAL);
            }

            if (ActiveWindow != null)
            {
                ActiveWindow.IsLockForInput(false);
            }
        }

        /// <summary>
        /// Creates a new helper on each call and asks IsEnabled. The agent's IsReady asks
        /// IsEnabledForActivation instead, a separate check.
        /// </summary>
        public bool IsEAEnabled()
        {
            var eaHelp = new EnergyAnalysisHelp();
            return eaHelp.IsEnabled();
        }

        /// <summary>
        /// The refreshView flag is passed through to subscribers in EARefreshEventArgs. Nothing is
        /// raised when there are no subscribers.
        /// </summary>
        public void NotifyDataChanged(bool refreshView = false)
        {
            if (DataChanged != null)
            {
                DataChanged(this, new EARefreshEventArgs(refreshView));
            }
        }

        /// <summary>
        /// Plain stored flags that nothing in this class sets, so callers are responsible for their
        /// value.
        /// </summary>
        public bool IsActivationDone
        {
            get
            {
                return _isActivationDone;
            }
            set
            {
                _isActivationDone = value;
            }
        }

        public bool IsGenerationDone
        {
            get
            {
                return _isGenerationDone;
            }
            set
            {
                _isGenerationDone = value;
            }
        }
    }
}
