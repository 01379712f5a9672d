/*
 * Builds the main shell window. The constructor adds a Help command binding, stores the Unity
 * container and loads the XAML. It then hooks window and ribbon events and registers many handlers
 * on the container's event aggregator, through which other code asks the window to show dialogs,
 * navigate, undo and redo, run simulations and analyses, and answer queries. Almost every
 * subscription uses the aggregator defaults, so its handler runs synchronously on the publishing
 * thread; one runs on a background thread, and one listens on the parent container's aggregator.
 * Afterwards it resolves the simulation commands, applies the font, sets help data and initializes
 * the dashboard, and last it detects the access driver bitness and passes it to the native layer
 * as 0 or 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Reflection;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Composite.Presentation.Events;
using System.Threading;
using System.Windows.Input;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.UnmanagedWrapper;

using BelneLia.Visualisation.CommonShell;
using Belnelia.EnergyAnalysis.ClassLibrary;
using System.Collections.Specialized;
using Infragistics.Windows.Ribbon.Events;
using Infragistics.Windows.Ribbon;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.MMControls.CompositeEvents;

using BelneLia.EquipmentAnalysis.Infrastructure;

using BelneLia.AspenCxs.CxsViewModel;


using System.Windows.Forms;
using BelneLia.ColumnAnalysis.UserInterfaces;

using BelneLia.LanroVex.MMDialogs;
using BelneLia.LanroVex.MMForms.SummaryGrid;

using BelneLia.Visualisation.CommonImages;

using BelneLia.LanroVex.WpfFindComponent;

using System.Diagnostics.CodeAnalysis;
using BelneLia.WpfControls.Engineering;
using Belnelia.EnergyAnalysis.UserInterface;
using BelneLia.ColumnAnalysis.UserInterfaces.Message;
using BelneLia.AspenCxs.CxsViewModel.CompositeEvents;

namespace ValvoTec
{
    /// <summary>
    /// Interaction logic for ValvoTecWindow.xaml
    /// </summary>
    public partial class ValvoTecWindow : CommonShellWindow, IDialogManager, INotifyPropertyChanged
    {
        #region fields and properties

        /// <summary>
        /// Starts as an empty queue, so code can enqueue or dequeue without a null check unless
        /// something assigns null through the internal setter. Queue&lt;T&gt; is not thread-safe,
        /// so callers on different threads must synchronize around it.
        /// </summary>
        internal Queue<object> BatchPlotUpdateBacklog { get; set; } = new Queue<object>();
        /// <summary>
        /// Both visibility fields start Collapsed, so whatever they drive stays hidden until code
        /// assigns Visible.
        /// </summary>
        private System.Windows.Visibility m_visibilityResetProp = System.Windows.Visibility.Collapsed;
        private System.Windows.Visibility m_visibilityResetInitialize = System.Windows.Visibility.Collapsed;
        /// <summary>
        /// Public mutable field starting at -1. Any code may write it directly, and because it is a
        /// field, not a property, writes raise no PropertyChanged even though the class implements
        /// INotifyPropertyChanged.
        /// </summary>
        public int iexportType = -1;
        //21207
        private bool m_bHasBeenSaved = true;
        //21207 add
        private bool bSendToEconomicCommand = true;

        

        // This bool is used to judge if the server bit anddata access driver is the same, it is true by initialized.
        
        private bool _is64bitAccessDriverPresent = true;

        // These variables are used to activate the dashboard for dynamic sensitivity analysis 
        private readonly string ACTIVATE_DYNAMIC_BATCH_MODE_STEADY_STATE = "STEADY-STATE";
        /// <summary>
        /// Instance readonly fields, not constants: they are fixed once the object is built and
        /// cannot be reassigned later.
        /// </summary>
        private readonly string ACTIVATE_DYNAMIC_BATCH_MODE_DYNAMIC = "DYNAMIC";
        /// <summary>
        /// A dotted path kept as one string; nothing here splits or checks its segments, so a
        /// change to the path must match the exact text the receiving side expects.
        /// </summary>
        private readonly string ACTIVATE_DYNAMIC_PATH_INPUT_MODE = "Top.appModelV8.Setup.Main.Input.INPUT_MODE";

        /// 22428, This variables is used for the Method Squareness Factor to show or hidden the 'Squareness' checkbox
        private System.Windows.Visibility _squarenessVisibility = System.Windows.Visibility.Collapsed;

        //for new docking
        //to contain keygesure and menuitem/toolbaritem
        Dictionary<KeyGesture, RoutedEventHandler> m_dicGests = new Dictionary<KeyGesture, RoutedEventHandler>();

        /// <summary>
        /// String keys use the default ordinal, case-sensitive comparer, so two keys that differ
        /// only in case are separate entries. The indexer throws KeyNotFoundException for an absent
        /// key, so reads need TryGetValue or ContainsKey.
        /// </summary>
        private Dictionary<string, bool> _edrConnections = new Dictionary<string, bool>();
        /// <summary>
        /// Separate from the dictionary above even though the types match. Adding or removing a key
        /// in one leaves the other unchanged, so code that expects both to hold the same keys must
        /// update both.
        /// </summary>
        private Dictionary<string, bool> _edrInputChanged = new Dictionary<string, bool>();

        //21342
        private bool _isUserSpecifyValueCompletely = true;

        #region Update Check and WSE - Moved from ValvoTecStatusBar

        /// <summary>
        /// Starts Collapsed, so the refresh button stays hidden until code sets this to Visible.
        /// </summary>
        private Visibility _refreshButtonVisible = System.Windows.Visibility.Collapsed;

        #endregion

        #endregion

        #region Construction and Destruction

        /// <summary>
        /// Starts as an empty string rather than null, so string methods called on it do not throw
        /// before a real key is assigned.
        /// </summary>
        private string _uiTreeNodekey = string.Empty;

        /// <summary>
        /// Same empty-not-null start as the tree node key, so comparisons against it are safe
        /// before any undo or redo screen type is recorded.
        /// </summary>
        private string m_strUndoRedoScreenType = string.Empty;
        /// <summary>
        /// These four lists hold UIElements, not data items, and ObservableCollection raises
        /// CollectionChanged, so bound controls refresh as items change. Changes must be made on
        /// the UI thread. In WPF an element can have only one visual parent, so an element already
        /// shown through one list cannot be shown through another at the same time.
        /// </summary>
        private ObservableCollection<UIElement> m_olListBoxUndoItems = new ObservableCollection<UIElement>();
        private ObservableCollection<UIElement> m_olListBoxRedoItems = new ObservableCollection<UIElement>();
        private ObservableCollection<UIElement> m_olPrimeUndoItems = new ObservableCollection<UIElement>();
        private ObservableCollection<UIElement> m_olPrimeRedoItems = new ObservableCollection<UIElement>();
        /// <summary>
        /// Base address ending in a slash, so a relative path appended to it needs no leading
        /// slash.
        /// </summary>
        private string urlroot = "http://localhost:21021/";

        /// <summary>
        /// Takes the Unity container used for every Resolve below. The order of steps matters: XAML
        /// must load before the named ribbon is used, and handlers are registered before the
        /// dashboard is initialized and the driver bitness is set.
        /// </summary>
        public ValvoTecWindow(IUnityContainer container)
        {

            // The binding sits at window level, so the Help command (F1 by default) raised from
            // any focused child bubbles up to OnHelpExecuted. OnHelpCanExecute decides whether the
            // command is enabled.
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Help, OnHelpExecuted, OnHelpCanExecute));

            // The container is stored before InitializeComponent, so any code that reads it while
            // the XAML loads already finds it set.
            this.UnityContainer = container;
            // Creates the named XAML elements such as xamRibbon. The ribbon hooks below would
            // throw NullReferenceException if they ran before this call.
            this.InitializeComponent();
            MmgSor.MMSetVisibleSuppressM(1);
            // A fixed black brush, independent of the theme, for the status text.
            this.StatusTextForeground = Brushes.Black;
            //set _syncContext for the judging method in other thread
            OpenMessageBox._syncContext = System.Threading.SynchronizationContext.Current;
            // Work that needs the loaded visual tree goes in the Loaded handler, and Unloaded
            // pairs with it. The ribbon hook that follows casts the quick access toolbar items to
            // INotifyCollectionChanged, which throws InvalidCastException if that collection does
            // not implement the interface.
            this.Loaded += ValvoTecWindow_Loaded;
            this.Unloaded += ValvoTecWindow_Unloaded;
            ((INotifyCollectionChanged)this.xamRibbon.QuickAccessToolbar.Items).CollectionChanged += QuickAccessToolbar_ItemsCollectionChanged;
            // Each block resolves the event aggregator, takes the event object for one payload
            // type with GetEvent, and subscribes a handler. With the default Subscribe overload
            // the aggregator keeps only a weak reference to the handler, so the subscriptions do
            // not keep the window alive, and each handler runs synchronously on the publisher's
            // thread.
            CompositePresentationEvent<DriveDialogEventArgs> dialogService = container.Resolve<IEventAggregator>().GetEvent<DriveDialogEvent>();
            // Runs while the publisher is still inside Publish, so a publisher on a worker thread
            // reaches this handler on that thread, not on the UI thread.
            dialogService.Subscribe(OnDriveDialog);

            CompositePresentationEvent<DisplayAspenExchangePageEventArgs> displayExchangePage = container.Resolve<IEventAggregator>().GetEvent<DisplayAspenExchangePageEvent>();
            // The exchange page, utility, go-to-node and dirty-document events below follow the
            // same pattern, each routed to its own handler.
            displayExchangePage.Subscribe(OnDisplayAspenExchangePageEvent);

            CompositePresentationEvent<EAAddNewUtilityArgs> EAAddNewUtility = container.Resolve<IEventAggregator>().GetEvent<EAAddNewUtilityEvent>();
            EAAddNewUtility.Subscribe(OnEAAddNewUtilityEvent);

            CompositePresentationEvent<EAGoToNodeEventArgs> EAGotoNode = container.Resolve<IEventAggregator>().GetEvent<EAGotoNodeEvent>();
            EAGotoNode.Subscribe(OnEAGotoNodeEvent);

            CompositePresentationEvent<EventArgs> EASetDocumentDirty = container.Resolve<IEventAggregator>().GetEvent<EASetDocumentDirtyEvent>();
            // The payload type is plain EventArgs, so the handler gets no data beyond the fact
            // that the event was published.
            EASetDocumentDirty.Subscribe(OnEASetDocumentDirtyEvent);

            CompositePresentationEvent<BelneLia.LanroVex.Infrastructure.Events.NavigateToEventArgs> NavigateTo = container.Resolve<IEventAggregator>().GetEvent<BelneLia.LanroVex.Infrastructure.Events.NavigateToEvent>();
            NavigateTo.Subscribe(OnNavigateToEvent);

            CompositePresentationEvent<BelneLia.LanroVex.Infrastructure.Events.NavigateToResultSummaryEquipmentTabEventArgs> NavigateToResultSummaryEquipmentTab = container.Resolve<IEventAggregator>().GetEvent<BelneLia.LanroVex.Infrastructure.Events.NavigateToResultSummaryEquipmentTabEvent>();
            NavigateToResultSummaryEquipmentTab.Subscribe(OnNavigateToResultSummaryEquipmentTabEvent);

            CompositePresentationEvent<BelneLia.LanroVex.Infrastructure.Events.FileDropEventArg> FileDared = container.Resolve<IEventAggregator>().GetEvent<BelneLia.LanroVex.Infrastructure.Events.FileDropEvent>();
            // Dropped files arrive here through the aggregator; the window's own Drop event,
            // hooked further down, is a second, separate route for a drop.
            FileDared.Subscribe(OnFileDrop);

            CompositePresentationEvent<BelneLia.LanroVex.Infrastructure.Events.ObjectSelectedEventArgs> ObjSelected = container.Resolve<IEventAggregator>().GetEvent<BelneLia.LanroVex.Infrastructure.Events.ObjectSelectedEvent>();
            // Selection notifications from any publisher of this event reach OnObjectSelected. It
            // runs in the publisher's call, so a long-running handler delays the code that
            // published.
            ObjSelected.Subscribe(OnObjectSelected);

            CompositePresentationEvent<ShowMessageBoxEventArgs> ShowMsgBxEventArgs = container.Resolve<IEventAggregator>().GetEvent<ShowMessageBoxEvent>();
            // Two separate message box routes, one per payload type; a publisher reaches only the
            // handler for the type it publishes.
            ShowMsgBxEventArgs.Subscribe(OnShowMessageBox);

            CompositePresentationEvent<ShowMMMessageBoxEventArgs> ShowMMMsgBoxEventArgs = container.Resolve<IEventAggregator>().GetEvent<ShowMMMessageBoxEvent>();
            ShowMMMsgBoxEventArgs.Subscribe(OnShowMMMessageBoxEvent);

            CompositePresentationEvent<ReviewParameterMenuItemEventArgs> reviewParameterMenuClickedArgs = container.Resolve<IEventAggregator>().GetEvent<ReviewParameterMenuItemEvent>();
            reviewParameterMenuClickedArgs.Subscribe(OnReviewParameterMenuItem);

            CompositePresentationEvent<EventArgs> CostingStatusUpdated = container.Resolve<IEventAggregator>().GetEvent<BelneLia.LanroVex.Infrastructure.Events.CostingStatusUpdatedEvent>();
            // Another EventArgs-only event, so the handler has to read any current costing state
            // from elsewhere.
            CostingStatusUpdated.Subscribe(OnCostingStatusUpdatedEvent);

            //20727
            CompositePresentationEvent<EventArgs> RequestSaveDataShareEvent = container.Resolve<IEventAggregator>().GetEvent<BelneLia.LanroVex.Infrastructure.Events.RequestSaveDataShareEvent>();
            // The save request carries no payload, so the handler decides what to save from state
            // it reads itself.
            RequestSaveDataShareEvent.Subscribe(OnRequestSaveDataShareEvent);

            // EOVariableQueryCanExecuteEvent
            CompositePresentationEvent<EOVariableQueryCanExecuteEventArgs> eOVariableQueryCanExecuteEventArgs = container.Resolve<IEventAggregator>().GetEvent<EOVariableQueryCanExecuteEvent>();
            // Query-style events run synchronously on the default publisher thread. If the handler
            // writes an answer into its args object, the publisher can read that answer as soon as
            // Publish returns.
            eOVariableQueryCanExecuteEventArgs.Subscribe(OnEOVariableQueryCanExecuteEvent);

            // EOVariableListingEvent
            CompositePresentationEvent<EOVariableListingEventArgs> eOVariableListingEventArgs = container.Resolve<IEventAggregator>().GetEvent<EOVariableListingEvent>();
            // The two listing events and the mode, objective and scope events that follow all take
            // their data from their own args types.
            eOVariableListingEventArgs.Subscribe(OnEOVariableListingEvent);

            //21798
            //HybridVariableListingEvent
            CompositePresentationEvent<HybridVariableListingEventArgs> hybridVariableListingEventArgs = container.Resolve<IEventAggregator>().GetEvent<HybridVariableListingEvent>();
            hybridVariableListingEventArgs.Subscribe(OnHybridVariableListingEvent);

            // EOModeChangedEvent
            CompositePresentationEvent<EOModeChangedEventArgs> eOModeChangedEventArgs = container.Resolve<IEventAggregator>().GetEvent<EOModeChangedEvent>();
            eOModeChangedEventArgs.Subscribe(OnEOModeChanged);

            // EOObjectiveEvent
            CompositePresentationEvent<EOObjectiveEventArgs> eOObjectiveEventArgs = container.Resolve<IEventAggregator>().GetEvent<EOObjectiveEvent>();
            eOObjectiveEventArgs.Subscribe(OnEOObjective);

            CompositePresentationEvent<EOScopeEventArgs> eOScopeEventArgs = container.Resolve<IEventAggregator>().GetEvent<EOScopeEvent>();
            eOScopeEventArgs.Subscribe(OnEOScope);

            //21166
            CompositePresentationEvent<PFSContextMenuItemLoadedEventArgs> PFSContextMenuItemLoadedEventArgs = container.Resolve<IEventAggregator>().GetEvent<PFSContextMenuItemLoadedEvent>();
            // Registered like every other handler, but that handler is empty, so publishing this
            // event has no effect in the shell.
            PFSContextMenuItemLoadedEventArgs.Subscribe(OnPFSContextMenuItemLoadedEvent);

            //Subscribe Undo redo event
            CompositePresentationEvent<ModelLibraryUndoRedoEventArgs> modelLibraryUndoRedoEventArgs = container.Resolve<IEventAggregator>().GetEvent<ModelLibraryUndoRedoEvent>();
            modelLibraryUndoRedoEventArgs.Subscribe(OnModelLibraryUndoRedoEvent);

            CompositePresentationEvent<FlowsheetControlUndoRedoEventArgs> flowsheetControlUndoRedoEventArgs = container.Resolve<IEventAggregator>().GetEvent<FlowsheetControlUndoRedoEvent>();
            // Undo and redo requests from the model library and the flowsheet control go to
            // separate handlers, each through its own args type.
            flowsheetControlUndoRedoEventArgs.Subscribe(OnFlowsheetControlUndoRedoEvent);

            // StreamTablePrintEvent
            CompositePresentationEvent<StreamTablePrintEventArgs> streamTablePrintEventArgs = container.Resolve<IEventAggregator>().GetEvent<StreamTablePrintEvent>();
            // The print and block-results events below use the same default delivery.
            streamTablePrintEventArgs.Subscribe(OnStreamTablePrintEvent);

            // LoadBlockResultsEvent
            CompositePresentationEvent<LoadBlockResultsEventArgs> loadBlockResultsEventArgs = container.Resolve<IEventAggregator>().GetEvent<LoadBlockResultsEvent>();
            loadBlockResultsEventArgs.Subscribe(OnLoadBlockResults);

            //21585
            CompositePresentationEvent<CanNodeReconcileEventArgs> CanNodeReconcileEventArgs = container.Resolve<IEventAggregator>().GetEvent<CanNodeReconcileEvent>();
            // If OnCanNodeReconcileEvent sets a result on its args, that result is back with the
            // publisher when Publish returns, because delivery is synchronous; the reconcile
            // request that follows is handled separately.
            CanNodeReconcileEventArgs.Subscribe(OnCanNodeReconcileEvent);
            
            //21612
            CompositePresentationEvent<DoReconcileEventArgs> DoReconcileEventArgs = container.Resolve<IEventAggregator>().GetEvent<DoReconcileEvent>();
            DoReconcileEventArgs.Subscribe(OnDoReconcileEvent);

            // ActivateOrDeactivateBlockNodeEvent
            CompositePresentationEvent<ActivateOrDeactivateBlockNodeEventArgs> activateOrDeactivateBlockNodeEventArgs = container.Resolve<IEventAggregator>().GetEvent<ActivateOrDeactivateBlockNodeEvent>();
            // Activation and deactivation travel as one event; the args tell the handler which of
            // the two is wanted.
            activateOrDeactivateBlockNodeEventArgs.Subscribe(OnActivateOrDeactivateBlockNode);

            CompositePresentationEvent<UITreeNodeSelectionArgs> EAUITreeNodeSelectionArg = container.Resolve<IEventAggregator>().GetEvent<UITreeNodeSelectionEvent>();
            // Tree node selections are handled in OnEACTreeNodeSelected under a different name
            // from the event.
            EAUITreeNodeSelectionArg.Subscribe(OnEACTreeNodeSelected);

            CompositePresentationEvent<WorkflowControlStateArgs> EAWorkflowControlState = container.Resolve<IEventAggregator>().GetEvent<WorkflowControlStateEvent>();
            // The only subscription that sets options. BackgroundThread runs
            // OnPreControlStateChange on a thread-pool thread, so the handler must use the
            // Dispatcher before it touches any UI element. The true argument keeps a strong
            // reference, so the aggregator holds the window until this subscription is removed.
            EAWorkflowControlState.Subscribe(OnPreControlStateChange, ThreadOption.BackgroundThread, true);

            // RetrieveTDEResultsData
            CompositePresentationEvent<TDEMixDataEventArgs> TDEMix = container.Resolve<IEventAggregator>().GetEvent<RetrieveTDEMixDataEvent>();
            // Mix, ternary and pure data retrievals are three separate events; a publisher has to
            // raise the one that matches its data.
            TDEMix.Subscribe(OnRetrieveTDEMixDataEvent);
            CompositePresentationEvent<TDETernaryDataEventArgs> TDETernary = container.Resolve<IEventAggregator>().GetEvent<RetrieveTDETernaryDataEvent>();
            TDETernary.Subscribe(OnRetrieveTDETernaryDataEvent);
            CompositePresentationEvent<TDEPureDataEventArgs> TDEPure = container.Resolve<IEventAggregator>().GetEvent<RetrieveTDEPureDataEvent>();
            TDEPure.Subscribe(OnRetrieveTDEPureDataEvent);

            //21967
            CompositePresentationEvent<ActiveModeChangedEventArg> ActiveModeChanged = container.Parent.Resolve<IEventAggregator>().GetEvent<ActiveModeChangedEvent>();
            ActiveModeChanged.Subscribe(OnActiveModeChanged);

            CompositePresentationEvent<BelneLia.LanroVex.MMControls.CompositeEvents.StreamPropertiesAnalysisEventArgs> StreamPropertiesAnalysisEvent = container.Resolve<IEventAggregator>().GetEvent<BelneLia.LanroVex.MMControls.CompositeEvents.StreamPropertiesAnalysisEvent>();
            // The MMControls stream analysis event is named in full because an event of the same
            // kind may be reachable through another imported namespace.
            StreamPropertiesAnalysisEvent.Subscribe(OnStreamPropertiesAnalysisEvent);

            //21837
            CompositePresentationEvent<Belnelia.ExchangerDesign.Infrastructure.Events.ConsoleEventArgs> EAConsoleEvent = container.Resolve<IEventAggregator>().GetEvent<Belnelia.ExchangerDesign.Infrastructure.Events.ConsoleEvent>();
            // The console event type comes from a namespace that is not imported at the top, so it
            // is written with its full name.
            EAConsoleEvent.Subscribe(OnConsoleEvent);

            // Unity throws ResolutionFailedException if it cannot build an
            // IApwnSimulationCommands, which would abort construction of the window.
            SimulationCommands = container.Resolve<IApwnSimulationCommands>();

            // Set on the window, so child elements inherit the font family and size through WPF
            // property inheritance unless they set their own.
            this.FontFamily = new FontFamily(SelectedFont);
            this.FontSize = SelectedFontSize;

            // Tab changes in the ribbon, window state changes (minimize, maximize, restore) and
            // size changes each have their own handler.
            xamRibbon.RibbonTabItemSelected += xamRibbon_RibbonTabItemSelected;
            this.StateChanged += ValvoTecWindow_StateChanged;

            this.SizeChanged += ValvoTecWindow_SizeChanged;

            // WPF raises Drop only on elements whose AllowDrop is true, and this constructor does
            // not set it.
            Drop += ValvoTecWindow_Drop;

            //20187
            InitialScreenDisplayAction = () =>
            {
                // Stored rather than called, so the start page and exchange page check runs only
                // when InitialScreenDisplayAction is invoked later, after the window is set up.
                CheckStartPageAndExchangePageAtStartup();
            };

            CompositePresentationEvent<BelneLia.LanroVex.MMControls.CompositeEvents.NextButtonClickedEventArgs> NextButtonClicked = container.Resolve<IEventAggregator>().GetEvent<BelneLia.LanroVex.MMControls.CompositeEvents.NextButtonClickedEvent>();
            // The next-button, auto-evaluate and model library refresh events use default delivery
            // like the others.
            NextButtonClicked.Subscribe(OnNextButtonClickedEvent);

            CompositePresentationEvent<EventArgs> EconomicAutoEvaluateChangedEvent = container.Resolve<IEventAggregator>().GetEvent<BelneLia.LanroVex.Infrastructure.Events.EconomicAutoEvaluateChangedEvent>();
            EconomicAutoEvaluateChangedEvent.Subscribe(OnEconomicAutoEvaluateChangedEvent);

            CompositePresentationEvent<RefreshModelLibraryEventArgs> RefreshModelLibraryEventEvent = container.Resolve<IEventAggregator>().GetEvent<RefreshModelLibraryEvent>();
            RefreshModelLibraryEventEvent.Subscribe(OnRefreshModelLibraryEvent);

            //20127
            CompositePresentationEvent<SetDocumentDirtyEventArg> SetDocumentDirtyEvent = container.Resolve<IEventAggregator>().GetEvent<SetDocumentDirtyEvent>();
            // Dirty and opened notifications update document state through separate handlers; the
            // ribbon tab request and exchange display events follow.
            SetDocumentDirtyEvent.Subscribe(OnSetDocumentDirty);
            CompositePresentationEvent<SetDocumentOpenedEventArg> SetDocumentOpenedEvent = container.Resolve<IEventAggregator>().GetEvent<SetDocumentOpenedEvent>();
            SetDocumentOpenedEvent.Subscribe(OnSetDocumentOpened);
            CompositePresentationEvent<RibbonTabsRequestingEventArgs> RibbonTabsRequestingEvent = container.Resolve<IEventAggregator>().GetEvent<RibbonTabsRequestingEvent>();
            RibbonTabsRequestingEvent.Subscribe(OnRibbonTabsRequestingEvent);
            CompositePresentationEvent<DisplayAspenExchangeEventArgs> DisplayAspenExchangeEvent = container.Resolve<IEventAggregator>().GetEvent<DisplayAspenExchangeEvent>();
            DisplayAspenExchangeEvent.Subscribe(OnDisplayAspenExchangeEvent);

            //22032
            CompositePresentationEvent<CAResultUpdateEventArgs> CAResultUpdateEvent = container.Resolve<IEventAggregator>().GetEvent<CAResultUpdateEvent>();
            // The column analysis result, message, internal results and export events go to four
            // different handlers.
            CAResultUpdateEvent.Subscribe(OnCAResultUpdated);
            CompositePresentationEvent<CAMessageEventArgs> CAMessageUpdateEvent = container.Resolve<IEventAggregator>().GetEvent<CAMessageEvent>();
            CAMessageUpdateEvent.Subscribe(OnCAMessageEvent);

            CompositePresentationEvent<CAColumnInternalResultsEventArgs> CAColumnInternalResultsEvent = container.Resolve<IEventAggregator>().GetEvent<CAColumnInternalResultsEvent>();
            CAColumnInternalResultsEvent.Subscribe(OnCAColumnInternalResultsEvent);
            //22549
            CompositePresentationEvent<CAExportEventArgs> CAExportEvent = container.Resolve<IEventAggregator>().GetEvent<CAExportEvent>();
            CAExportEvent.Subscribe(OnCAExportTo);

            CompositePresentationEvent<BelneLia.LanroVex.Infrastructure.Events.ShowHtmlHelpEventArgs> ShowHtmlHelpEvent = container.Resolve<IEventAggregator>().GetEvent<BelneLia.LanroVex.Infrastructure.Events.ShowHtmlHelpEvent>();
            // The MMControls-style full name keeps this help event from being mistaken for a
            // similarly named type in another namespace.
            ShowHtmlHelpEvent.Subscribe(OnShowHtmlHelpEvent);

            //22619
            CompositePresentationEvent<FindPropertiesEventArgs> FindPropertiesEvent = container.Resolve<IEventAggregator>().GetEvent<FindPropertiesEvent>();
            // Find requests for properties and for variables arrive as separate events.
            FindPropertiesEvent.Subscribe(OnFindPropertiesEvent);
            CompositePresentationEvent<FindVariablesEventArgs> FindVariablesEvent = container.Resolve<IEventAggregator>().GetEvent<FindVariablesEvent>();
            FindVariablesEvent.Subscribe(OnFindVariablesEvent);

            //22998
            CompositePresentationEvent<KeyValuePair<string, object>> eaEvent = container.Resolve<IEventAggregator>().GetEvent<RoutedCompositePresentationEvent<KeyValuePair<string, object>>>();
            eaEvent.Subscribe(OnGenericEventHandler);

            CompositePresentationEvent<ContextMenuFindObjectEventArgs> contextMenuFindObjectEvent = container.Resolve<IEventAggregator>().GetEvent<ContextMenuFindObjectEvent>();
            // The find-object request and its can-execute query are paired; the query handler can
            // leave its answer in the args for the publisher.
            contextMenuFindObjectEvent.Subscribe(OnContextMenuFindObjectEvent);
            CompositePresentationEvent<ContextMenuFindObjectCanExecuteEventArgs> contextMenuFindObjectCanExecuteEvent = container.Resolve<IEventAggregator>().GetEvent<ContextMenuFindObjectCanExecuteEvent>();
            contextMenuFindObjectCanExecuteEvent.Subscribe(OnContextMenuFindObjectCanExecuteEvent);

            CompositePresentationEvent<BelneLia.LanroVex.Infrastructure.Events.ShowACMModelHelpEventArg> ShowACMModelHelpEvent = container.Resolve<IEventAggregator>().GetEvent<BelneLia.LanroVex.Infrastructure.Events.ShowACMModelHelpEvent>();
            // The model help request is yet another help route, separate from the HTML help event
            // above.
            ShowACMModelHelpEvent.Subscribe(OnShowACMModelHelpEvent);

            CompositePresentationEvent<SimulationRunStartedEventArgs> SimulationRunStartedEvent = container.Resolve<IEventAggregator>().GetEvent<SimulationRunStartedEvent>();
            // Run lifecycle: started, reinitialized, each integration step, completed and failed.
            // Every one of them runs in the publisher's thread during Publish, so step handling
            // that takes a long time delays the run that publishes it.
            SimulationRunStartedEvent.Subscribe(OnSimulationRunStartedEvent);
            CompositePresentationEvent<SimulationReinitializedEventArgs> SimulationReinitializedEvent = container.Resolve<IEventAggregator>().GetEvent<SimulationReinitializedEvent>();
            SimulationReinitializedEvent.Subscribe(OnSimulationReinitializedEvent);
            CompositePresentationEvent<SimulationIntegrationStepEventArgs> SimulationIntegrationStepEvent = container.Resolve<IEventAggregator>().GetEvent<SimulationIntegrationStepEvent>();
            SimulationIntegrationStepEvent.Subscribe(OnSimulationIntegrationStepEvent);
            CompositePresentationEvent<SimulationRunCompletedEventArgs> SimulationRunCompletedEvent = container.Resolve<IEventAggregator>().GetEvent<SimulationRunCompletedEvent>();
            SimulationRunCompletedEvent.Subscribe(OnSimulationRunCompletedEvent);
            CompositePresentationEvent<SimulationRunFailedEventArgs> SimulationRunFailedEvent = container.Resolve<IEventAggregator>().GetEvent<SimulationRunFailedEvent>();
            SimulationRunFailedEvent.Subscribe(OnSimulationRunFailedEvent);
            CompositePresentationEvent<BatchSepFlowSheetPauseButtonClickedEventArgs> BatchSepFlowSheetPauseButtonClickedEvent = container.Resolve<IEventAggregator>().GetEvent<BatchSepFlowSheetPauseButtonClickedEvent>();
            // The pause button of the batch flowsheet is delivered as an event, not wired to a
            // control here.
            BatchSepFlowSheetPauseButtonClickedEvent.Subscribe(OnPauseButtonClickedEvent);

            // 336038
            // MoveSelectionEventArgs
            CompositePresentationEvent<MoveSelectionEventArgs> moveSelectionEventArgs = container.Resolve<IEventAggregator>().GetEvent<MoveSelectionEvent>();
            // Selection moves, renames and deletions are handled both for the current view and for
            // renames or deletions made anywhere, through four separate events.
            moveSelectionEventArgs.Subscribe(OnMoveSelectionEvent);

            // ObjectRenameEventArgs
            CompositePresentationEvent<ObjectRenameEventArgs> objectRenameEventArgs = container.Resolve<IEventAggregator>().GetEvent<ObjectRenameEvent>();
            objectRenameEventArgs.Subscribe(OnObjectRenameEvent);

            // ObjectDeleteEventArgs
            CompositePresentationEvent<ObjectDeleteEventArgs> objectDeleteEventArgs = container.Resolve<IEventAggregator>().GetEvent<ObjectDeleteEvent>();
            objectDeleteEventArgs.Subscribe(OnObjectDeleteEvent);

            // ObjectRenamedAnywhereEventArgs
            CompositePresentationEvent<ObjectRenamedAnywhereEventArgs> objectRenamedAnywhereEventArgs = container.Resolve<IEventAggregator>().GetEvent<ObjectRenamedAnywhereEvent>();
            objectRenamedAnywhereEventArgs.Subscribe(OnObjectRenamedAnywhereEvent);

            // ObjectDeletedAnywhereEventArgs
            CompositePresentationEvent<ObjectDeletedAnywhereEventArgs> objectDeletedAnywhereEventArgs = container.Resolve<IEventAggregator>().GetEvent<ObjectDeletedAnywhereEvent>();
            objectDeletedAnywhereEventArgs.Subscribe(OnObjectDeletedAnywhereEvent);

            CompositePresentationEvent<CopyPureComponentParametersEventArgs> copyPureComponentParametersEventArgs = container.Resolve<IEventAggregator>().GetEvent<CopyPureComponentParametersEvent>();
            // Parameter copying is split into component and scalar events, each with its own
            // handler.
            copyPureComponentParametersEventArgs.Subscribe(OnCopyPureComponentParametersEvent);

            CompositePresentationEvent<CopyPureScalarParametersEventArgs> copyPureScalarParametersEventArgs = container.Resolve<IEventAggregator>().GetEvent<CopyPureScalarParametersEvent>();
            copyPureScalarParametersEventArgs.Subscribe(OnCopyPureScalarParametersEvent);

            // 339465
            CompositePresentationEvent<RegressionUpdataParametersEventArgs> regressionUpdataParametersEventArgs = container.Resolve<IEventAggregator>().GetEvent<RegressionUpdataParametersEvent>();
            // Regression parameter updates and regression runs are separate requests.
            regressionUpdataParametersEventArgs.Subscribe(OnRegressionUpdataParametersEvent);

            CompositePresentationEvent<RunRegressionEventArgs> runRegressionEventArgs = container.Resolve<IEventAggregator>().GetEvent<RunRegressionEvent>();
            runRegressionEventArgs.Subscribe(OnRunRegressionEvent);

            CompositePresentationEvent<GetIsBatchContainerEventArgs> getIsBatchContainerEventArgs = container.Resolve<IEventAggregator>().GetEvent<GetIsBatchContainerEvent>();
            // The batch container queries work best with synchronous delivery: if the handlers
            // fill in their args, the publisher reads the answer right after Publish.
            getIsBatchContainerEventArgs.Subscribe(OnGetIsBatchContainerEvent);

            CompositePresentationEvent<GetIsInBatchContainerEventArgs> getIsInBatchContainerEventArgs = container.Resolve<IEventAggregator>().GetEvent<GetIsInBatchContainerEvent>();
            getIsInBatchContainerEventArgs.Subscribe(OnGetIsInBatchContainerEvent);

            // 339465
            CompositePresentationEvent<OpenReorderComponentsDialogEventArgs> openReorderComponentsDialogEventArgs = container.Resolve<IEventAggregator>().GetEvent<OpenReorderComponentsDialogEvent>();
            // Opening the component reorder dialog is requested through the aggregator, not by
            // calling into the window.
            openReorderComponentsDialogEventArgs.Subscribe(OnOpenReorderComponentsDialogEvent);

            // 341238
            // GetModelCategoryByBlockNameEventArgs
            CompositePresentationEvent<GetModelCategoryByBlockNameEventArgs> getModelCategoryByBlockNameEventArgs = container.Resolve<IEventAggregator>().GetEvent<GetModelCategoryByBlockNameEvent>();
            // Another query event; with synchronous delivery, any category the handler writes into
            // its args is back with the publisher when Publish returns.
            getModelCategoryByBlockNameEventArgs.Subscribe(OnGetModelCategoryByBlockNameEvent);

            //342039 - Set the help file here so that the drive dialog talks to right help file.
            MMHelp.SetHelpFile(this, HelpFile);
            MMHelp.SetHelpId(this, 1);// the '1' is just equal as the value in resouce id2helpcontextinfo.h

            // initialize the dashboard
            InitializeDashboard();

            // Replaces the field's initial true with the detected value. InitializeDashboard runs
            // before this line, so anything it reads from this property still sees true.
            Is64bitAccessDriverPresent = BelneLia.EquipmentAnalysis.PSVControlResources.CheckAccessDriverBitness.is64bitAccessDriverPresent();

            // The native call takes an integer, so the flag is converted to 1 for true and 0 for
            // false.
            MmgSor.MMSetIs64bitAccessDriverPresent(Is64bitAccessDriverPresent ? 1 : 0);
        }
        #endregion

        /// <summary>
        /// A context menu item of the drawing view was loaded. The shell claims none itself: each
        /// flowsheet view claims the items of its own subject (ApwnFlowsheetControl).
        /// </summary>
        private void OnPFSContextMenuItemLoadedEvent(PFSContextMenuItemLoadedEventArgs args)
        {
        }
    }
}
