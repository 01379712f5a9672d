/*
 * Sets up a screen that hosts a form control and keeps it in step with the simulation case.
 * InitializeScreen reads the screen subject and any saved state, then calls InitializeFormContent.
 * That method builds a child Unity container with one shared parameter set and one data provider,
 * fills the parameters and resolves the form into Content. SaveState copies the shared parameters
 * back out for persistence. Case messages switch the _bCanUpdate flag, purge the data cache and
 * can rebuild the plotting ribbon. The Loaded handler re-creates missing content, registers the
 * window, applies zoom and defers the Add Curve gallery setup.
 */
namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    using BelneLia.AspenCxs;
    using BelneLia.AspenCxs.CxsViewModel;
    using BelneLia.LanroVex.Infrastructure;
    using BelneLia.LanroVex.Infrastructure.Events;
    using BelneLia.LanroVex.MMControls;
    using BelneLia.LanroVex.MMControls.CompositeEvents;
    using BelneLia.LanroVex.MMForms.SummaryGrid;
    using BelneLia.Engineering.GridControls.Internal;
    using BelneLia.Visualisation.CommonShell;
    using Infragistics.Windows.Ribbon;
    using Microsoft.Practices.Composite.Events;
    using Microsoft.Practices.Composite.Presentation.Events;
    using Microsoft.Practices.Unity;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;
    using BelneLia.WpfControls.Engineering;
    using ValvoTec;
    using global::LanroVex.Modules.ApwnBrowser;
    using System.Linq.Expressions;
    using LanroVex.Modules;

    /// <summary>
    /// Interaction logic for ApwnFormContentHost.xaml
    /// </summary>
    public partial class ApwnFormContentHost : ApwnDocumentControl, IRibbonEmbeddable, IFormedScreenInfo, IAdbTopProvider, ITabPageScreen, IUnityContainerHost, ISimulatorStatusReceiver
    {
        /// <summary>
        /// Call order matters here. The base call comes first so ActiveDocument is available, and
        /// _eventArgs, FormKey and _savedParameters must be set before InitializeFormContent, which
        /// reads them. The opaque subject is expected to be an ApwnFormScreenSubject.
        /// </summary>
        public override void InitializeScreen(IUnityContainer container, ScreenSubject screenSubjectOpaque, ScreenState screenStateOpaque)
        {
            TimingDebugger.BeingTimingBlock("ApwnFormContentHost.InitializeScreen");

            base.InitializeScreen(container, screenSubjectOpaque, screenStateOpaque);

            ApwnFormScreenSubject screenSubject = screenSubjectOpaque as ApwnFormScreenSubject;
            _document = base.ActiveDocument;
            _eventArgs = screenSubject.ShowFormArgs;
            this.FormKey = _eventArgs.FormKey;

            // A non-null state means the screen is being restored. The title is rebuilt from the
            // matching navigator node and falls back to the stored header if no node is found.
            if (screenStateOpaque != null) //Need to regenerate Form title on SavedState
            {
                MainTitle = RegenerateFormHeader(screenSubject, _eventArgs.Header);
            }
            else
            {
                MainTitle = _eventArgs.Header;
            }

            _plotWizardRule = screenSubject.PlotwizardRule;
            if (_plotWizardRule != null)
            {
                sPlotWzRule = _plotWizardRule.ToString();
            }
            else
            {
                sPlotWzRule = null;
            }

            // Saved parameters are taken only when the state carries them. When _savedParameters
            // stays null, InitializeFormContent uses the ShowFormArgs parameters instead.
            ApwnFormScreenState ss = screenStateOpaque as ApwnFormScreenState;
            if (ss != null && ss.Parameters != null)
            {
                _savedParameters = ss.Parameters;
            }

            InitializeFormContent();
            MatchOptimizerResultForm(0);

            // These run after InitializeFormContent, so the child container and Content have been
            // set up by this point.
            RestoreSessionSettings();
            RestoreFormSettings(ss);

            if (_eventArgs != null)
            {
                // The Unloaded handler is attached only in close-on-unload mode, and
                // _unLoadHandler records that it was attached. In this same mode the Loaded
                // handler re-resolves Content when it is null.
                if (_eventArgs.CloseContentOnUnload == true)
                {
                    this.Unloaded += ApwnFormContentHost_Unloaded;
                    _unLoadHandler = true;
                }
            }

            // Manipulate ribbon
            if (UnityContainer.TryResolve<IColumnAnalysisPresenter>() is IColumnAnalysisPresenter presenter
                && presenter.TryAttachColumnInternalsContextualRibbon(this))
            {
                // This is set only when the presenter is registered and actually attaches its
                // contextual ribbon. If TryResolve yields null, the pattern match fails and the
                // target tab is left unchanged.
                TargetEmbeddedRibbonTab = "RadFracColumnDesign";
            }

            TimingDebugger.EndTimingBlock();
        }

        /// <summary>
        /// Looks in the active ValvoTecWindow for the navigator view whose Key matches
        /// NavigationGroupKey, ignoring case. That view must be a TreeNavigatorView backed by an
        /// ApwnNavigatorViewModel. The node found for the subject then generates the header, and
        /// any missing link along this chain returns defaultHeader.
        /// </summary>
        private string RegenerateFormHeader(ApwnFormScreenSubject subject, string defaultHeader)
        {
            var appw = base.ActiveDocument.Application as IShellApplication;
            ValvoTecWindow shlWindow = appw.ActiveWindow as ValvoTecWindow;
            if (shlWindow != null && shlWindow.NavigatorBar != null && shlWindow.NavigatorBar.NavigatorViews != null)
            {
                var treeV = shlWindow.NavigatorBar.NavigatorViews.FirstOrDefault(
                                x => string.Equals(x.Key, subject.NavigationGroupKey, StringComparison.InvariantCultureIgnoreCase))
                                as TreeNavigatorView;
                if (treeV != null && treeV.ViewModel != null)
                {
                    var mgmtViewModel = treeV.ViewModel as ApwnNavigatorViewModel;
                    if (mgmtViewModel != null)
                    {
                        var node = mgmtViewModel.FindNode(subject, true);
                        if (node != null)
                        {
                            return node.GenerateFormHeader();
                        }
                    }
                }
            }
            return defaultHeader;
        }

        public override ScreenState SaveState()
        {
            //if there is an existing form child container, save values entered by user
            if (_formContainer != null)
            {
                //before telling the form to save, tell it to end edit so it can persist changed data
                MMTabTemplate tt = this.Content as MMTabTemplate;
                // AboutToClose lets the form end pending edits, so the latest values reach the
                // shared parameters before they are copied below.
                if (tt != null)
                {
                    tt.AboutToClose();
                }

                var sharedParameters = _formContainer.Resolve<CxvSharedParameters>();
                //copy parameters so they can be persisted
                _savedParameters = new CxvParameterCollection();
                if (sharedParameters != null)
                {
                    foreach (var param in sharedParameters.Parameters)
                    {
                        if (param != null && param.Value != null)
                        {
                            _savedParameters.Add(new CxvParameter() { Name = param.Name, Value = param.Value });
                        }
                    }
                }
            }

            ScreenState ssState =  base.SaveState();
            // Only Zoom is carried over from the base state. Form settings come from
            // SaveFormSettings.
            return (new ApwnFormScreenState(_savedParameters) {Zoom = ssState.Zoom, FormSettings = SaveFormSettings()});
        }

        /// <summary>
        /// Unlike RegenerateFormHeader, this uses the navigator's currently selected group and
        /// looks the node up by the subject's Key, passing false as the second argument. It returns
        /// null when there is no matching view model or the key is empty.
        /// </summary>
        private ApwnBrowserNode FindOriginalNode()
        {
            var appw = UnityContainer?.TryResolve<IShellApplication>().ActiveWindow;

            if ((((appw as CommonShellWindow).NavigatorBar.SelectedGroup as TreeNavigatorView)?.ViewModel as ApwnNavigatorViewModel) is ApwnNavigatorViewModel nvm)
            {
                var subject = this.ScreenSubject as ApwnFormScreenSubject;
                if (subject != null && !string.IsNullOrEmpty(subject.Key))
                {
                    return nvm.FindNode(subject.Key, false);
                }
            }
            return null;
        }

        /// <summary>
        /// A request with the same factory key and the same FormKey reuses this screen. If the
        /// FormKey differs, the request is still accepted when the navigator node behind this
        /// screen says its own subject satisfies the incoming one. Everything else is decided by
        /// the base class.
        /// </summary>
        public override bool SatisfiesScreenRequirements(string screenFactoryKey, ScreenSubject screenSubject)
        {
            if (screenFactoryKey == base.ScreenFactoryKey)
            {
                var subject = screenSubject as ApwnFormScreenSubject;
                if (subject != null && subject.ShowFormArgs != null)
                {
                    if (subject.ShowFormArgs.FormKey == this.FormKey)
                    {
                        return true;
                    }
                    else 
                    {
                        var node = FindOriginalNode();
                        if (node != null && node.ScreenSubject != null && node.ScreenSubject.SatisfiesScreenRequirements(screenSubject))
                        {
                            return true;
                        }
                    }
                }
            }
            return base.SatisfiesScreenRequirements(screenFactoryKey, screenSubject);
        }

        /// <summary>
        /// Subscribes to store, rename and delete events, then builds the per-form child container.
        /// The case is registered with an externally controlled lifetime, so the child container
        /// does not own it. CxvSharedParameters and CxsDataProvider are container-controlled, so
        /// the form and this host get one instance of each per child container.
        /// </summary>
        private void InitializeFormContent()
        {
            TimingDebugger.BeingTimingBlock("ApwnFormContentHost.InitializeFormContent");

            var eventAggregator = base.UnityContainer.Resolve<IEventAggregator>();
            eventAggregator.GetEvent<StoreValueEvent>().Subscribe(OnContainerStoreValueEvent);
            eventAggregator.GetEvent<ObjectRenameEvent>().Subscribe(OnObjectRenameEvent);
            eventAggregator.GetEvent<ObjectRenamedAnywhereEvent>().Subscribe(OnObjectRenamedAnywhereEvent);
            eventAggregator.GetEvent<ObjectDeletedAnywhereEvent>().Subscribe(OnObjectDeletedAnywhereEvent);
            eventAggregator.GetEvent<ObjectDeleteEvent>().Subscribe(OnObjectDeleteEvent);

            this._formContainer = base.UnityContainer.CreateChildContainer();
            this._formContainer.RegisterInstance(_document.Case, new ExternallyControlledLifetimeManager());
            this._formContainer.RegisterType(typeof(CxvSharedParameters), new ContainerControlledLifetimeManager());
            // This is resolved now so that the parameters added below go into the same instance
            // the form will receive.
            var shared = this._formContainer.Resolve<CxvSharedParameters>();
            this._formContainer.RegisterType(typeof(CxsDataProvider), new ContainerControlledLifetimeManager());

            SubscribeToAggregateEvents();

            IDictionary<string, object> parameterCollection = this._eventArgs.Parameters;
            // Saved parameters take precedence over the launch parameters and fully replace them.
            // For example, saved {A} and launch args {A, B} give only A.
            if (_savedParameters != null)
            {
                foreach (var param in _savedParameters)
                {
                    shared.Parameters.Add(new CxvParameter() { Name = param.Name, Value = param.Value });
                }
            }
            else if (parameterCollection != null)
            {
                foreach (var key in parameterCollection.Keys)
                {
                    shared.Parameters.Add(new CxvParameter { Name = key, Value = parameterCollection[key] });
                }
            }

            // An explicit FormType is preferred, and the catalog is consulted by FormProgId only
            // when it is null. If both are null, Content is left unset and setup carries on.
            Type controlType = this._eventArgs.FormType;
            if (controlType == null)
            {
                controlType = this.UnityContainer.Resolve<MMFormsCatalog>().LookupControlType(this._eventArgs.FormProgId);
            }

            if (controlType != null) {
                try
                {
                    this.Content = this._formContainer.Resolve(controlType) as FrameworkElement;
                }
                catch (Exception ex)
                {
                    // The early return skips the rest of setup, including the Case.Message
                    // subscription, so the timing block has to be closed here.
                    ExceptionHelper.Log(ex, base.UnityContainer, SystemEnvironment.ApplicationName, "ApwnFormContentHost.InitializeFormContent failed to create form", true);
                    TimingDebugger.EndTimingBlock();
                    return; //don't hang around
                }
            }

            if (parameterCollection != null && parameterCollection.ContainsKey("MMHelpFile"))
            {
                MMHelp.SetHelpFile(this.Content as DependencyObject, parameterCollection["MMHelpFile"] as string);
            }
            // The help code is applied only when the value is a boxed int. A long or a string
            // holding a number is ignored.
            if (parameterCollection != null && parameterCollection.ContainsKey("MMHelpCode") && parameterCollection["MMHelpCode"] is int)
            {
                MMHelp.SetHelpId(this.Content as DependencyObject, (int)parameterCollection["MMHelpCode"]);
            }

            // Summary grid specific - Check for type of summary grid request
            if (parameterCollection != null && parameterCollection.ContainsKey("SGType") && parameterCollection["SGType"] != null)
            {
                // The comparison is ordinal and case-sensitive, so "Equipment" enables cached data
                // and "equipment" does not.
                bool isEoSessionForm = string.CompareOrdinal(parameterCollection["SGType"].ToString(), "Equipment") == 0;
                if (this.Content is MMSummaryGridForm)
                {
                    (this.Content as MMSummaryGridForm).UseCachedData = isEoSessionForm;
                }
            }

            // determine whether to disable inactive tabs
            _bNeverDisabledTabs = false;
            // Only the presence of a non-null value matters. Even false or "false" sets the flag.
            if (parameterCollection != null && parameterCollection.ContainsKey("NeverDisableTabs") && parameterCollection["NeverDisableTabs"] != null)
            {
                _bNeverDisabledTabs = true;
            }

            // Results-only mode needs ResultsOnly to be both set and true. The status_code watch
            // is created only when a "main" parameter names the object to watch.
            if (this._eventArgs.ResultsOnly.HasValue)
            {
                if (this._eventArgs.ResultsOnly.Value) //proper check
                {
                    this._isResultsOnly = true;
                    // setup listening for error conditions
                    if (this._eventArgs.Parameters != null && this._eventArgs.Parameters.ContainsKey("main"))
                    {
                        var dp = this._formContainer.Resolve<CxsDataProvider>();
                        this._statusWatch = dp.CreateWatch();
                        this._statusWatch.AddWatch(this._eventArgs.Parameters["main"] as string, "status_code");
                        this._statusWatch.ValuesChanged += _statusWatch_ValuesChanged;
                    }
                    UpdateTabDisabled();
                    eventAggregator.GetEvent<ResultsAvailableEvent>().Subscribe(OnResultsAvailableEvent);
                }
            }

            // setup plot ribbon responses
            _document.Case.Message += Case_Message;

            TimingDebugger.EndTimingBlock();
        }

        /// <summary>
        /// BeginSolve blocks updates. EndQuery, EndSolve and EndConvergence re-enable them and
        /// purge the provider's cache. For text message 1005, the first data item is passed to
        /// ProcessMessage even during a solve, and ProcessMessage applies its own check. Any other
        /// message is forwarded by number only while _bCanUpdate is true.
        /// </summary>
        void Case_Message(object sender, CxsMessageEventArgs e)
        {
            foreach (var message in e.Messages)
            {
                if (message.MessageType == CxsMessageType.TextMessage)
                {
                    int msg_code = message.Number;
                    if (msg_code == 1005)
                    {
                        if (message.MessageDataCount > 0)
                        {
                            int idata = Convert.ToInt32(message.MessageData[0]);
                            ProcessMessage(idata, string.Empty); //for included msgs
                        }
                    }
                }
                else if (message.MessageType == CxsMessageType.BeginSolve)
                {
                    _bCanUpdate = false;
                }
                else if (message.MessageType == CxsMessageType.EndQuery || message.MessageType == CxsMessageType.EndSolve || message.MessageType == CxsMessageType.EndConvergence)
                {
                    _bCanUpdate = true;
                    if (_formContainer != null)
                    {
                        var dataProvider = _formContainer.Resolve<CxsDataProvider>();
                        if (dataProvider != null)
                        {
                            dataProvider.PurgeDataCache();
                        }
                    }
                }
                else if (_bCanUpdate)
                {
                    ProcessMessage(message.Number, string.Empty);
                }
            }
        }

        /// <summary>
        /// Codes 109 and 236 switch updates on and code 118 switches them off; these changes happen
        /// even mid-solve. Code 117 rebuilds the ribbon only while updates are allowed. For
        /// example, a 117 arriving after BeginSolve returns without rebuilding. Any other code
        /// changes nothing.
        /// </summary>
        private void ProcessMessage(int msg_code, string msg_hint)
        {
            if (msg_code == 109 || msg_code == 236)
            {
                _bCanUpdate = true;  //simulation complete and converged
            }
            else if (msg_code == 118)
            {
                _bCanUpdate = false;   //user-deleted results
                return;
            }

            if (_bCanUpdate == false) return;

            if (msg_code == 117)
            {
                InvokeBuildPlottingRibbonWithFlag();
                return;
            }
        }

        void ApwnFormContentHost_Loaded(object sender, RoutedEventArgs e)
        {
            TimingDebugger.BeingTimingBlock("ApwnFormContentHost.ApwnFormContentHost_Loaded");
            // This makes sure that when we switch back to an ApwnForm we redraw 
            // Otherwise we can have slight graphical corruption
            if (_updateQueued) this.DoUpdateDisplayEvent(new UpdateDisplayEventArgs() { Sender = null }, null);

            if (this._eventArgs != null)
            {
                if (this._eventArgs.CloseContentOnUnload == true)
                {
                    // Content is re-resolved from the existing child container, so the new form
                    // gets the same shared parameters and data provider as before. Nothing happens
                    // if the container was never created.
                    if (this.Content == null)
                    {
                        Type controlType = this._eventArgs.FormType;
                        if (controlType == null)
                        {
                            controlType = this.UnityContainer.Resolve<MMFormsCatalog>().LookupControlType(this._eventArgs.FormProgId);
                        }

                        if (controlType != null)
                        {
                            if (_formContainer != null)
                            {
                                this.Content = this._formContainer.Resolve(controlType) as FrameworkElement;
                            }
                        }
                    }
                }
            }

            Window window = null;

            try
            {
                window = Window.GetWindow(this);
            }
            catch(Exception) 
            {
                // this may not always work before the complete shutdown, just ignore it.
            }

            if (window != null)
            {
                // The externally controlled lifetime keeps the child container from owning or
                // disposing the window.
                this._formContainer.RegisterInstance(window, new ExternallyControlledLifetimeManager());
            }

            FocusManager.SetIsFocusScope(this, true);

            // Zoom happens after the MMForm is in place.
            this.ApplyZoom(base.Zoom);

            // Queued at Input priority, which is below Loaded and Render, so the gallery update
            // runs after the current load and layout work.
            this.Dispatcher.BeginInvoke(
                new Action(() =>  
                { 
                    UppdateAddCurveFn();
                }),
                DispatcherPriority.Input);
            TimingDebugger.EndTimingBlock();
        }

        /// <summary>
        /// A failure in GetPlotList is swallowed so that AddCurveEnable still runs.
        /// </summary>
        private void UppdateAddCurveFn()
        {
            TimingDebugger.BeingTimingBlock("ApwnFormContentHost.UppdateAddCurveFn");
            _AddCurveGallery = _ribbon.AddCurveGalleryTool;
            // In any case enableing the Add Curve Ribbon Gallery
            try 
            {
                GetPlotList();
            }
            catch (Exception) 
            {
                //Don't need to catch this exception
            }
            AddCurveEnable();
            TimingDebugger.EndTimingBlock();
        }
        /// <summary>
        /// Returns the path up to and including the name that follows the last "Blocks". For
        /// "Data.Blocks.B1.Blocks.B2.Input", the last "Blocks" is at 15, the dot search starts at
        /// 22 and finds 24, giving "Data.Blocks.B1.Blocks.B2". The result is empty when there is no
        /// "Blocks", nothing follows "Blocks.", or no dot comes after the name.
        /// </summary>
        string GetParentBlockPath(string cxsPath)
        {
            //first find index of above 'last' 'Blocks'
            string parentBlockPath = string.Empty;
            int indexOfLastBlock = cxsPath.LastIndexOf("Blocks");  //"Blocks" occurs at most only 2
            
            if (indexOfLastBlock < 0)
                return parentBlockPath;
            // The search start is index + 7, which skips "Blocks" and its separator. A path
            // exactly that long is still allowed, because IndexOf with a start equal to the length
            // returns -1.
            if (cxsPath.Length < indexOfLastBlock + "Blocks".Length +1)
                return parentBlockPath;

            int indexOfFirstFullStop = cxsPath.IndexOf(".", indexOfLastBlock + "Blocks".Length + 1);
            if (indexOfFirstFullStop < 0)
                return parentBlockPath;

            parentBlockPath = cxsPath.Substring(0, indexOfFirstFullStop);
            return parentBlockPath;
        }
    }
}
