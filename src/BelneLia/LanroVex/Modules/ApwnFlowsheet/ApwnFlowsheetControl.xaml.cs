/*
 * Sets up the document screen that shows a process flowsheet, which an ActiveX drawing control
 * renders inside a Windows Forms host. CreateScreen resolves the control from the Unity container
 * and rejects restored layouts whose subject no longer names a hierarchy or batch process block.
 * It then calls InitializeScreen, which sets the header and the run class. While _bUsingNewPFS is
 * false, InitializeScreen also creates and hosts the control, feeds it symbols, the root model and
 * the document pointer, loads its drawing, and wires its events. Shared setup runs last for both
 * paths: display flags, results-display options, section list and event-aggregator subscriptions.
 * Focus handling hands any pending help context to the screen when the hosted control gains focus.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection; 
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using BelneLia.AspenCxs;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.UnmanagedWrapper;
using AxPFSCtrlLib; 
using Microsoft.Practices.Composite.Presentation;
using Microsoft.Practices.Composite.Presentation.Commands;
using Microsoft.Practices.Composite.Events;
using Infragistics;
using Infragistics.Windows.Ribbon;
using BelneLia.Visualisation.CommonShell;
using System.Windows.Interop;
using Microsoft.Practices.Unity;
using System.Reflection.Emit;
using System.Reflection;
using BelneLia.LanroVex.MMForms.CustomForms;
using BelneLia.LanroVex; 
using BelneLia.LanroVex.Aosapfs; 
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.Engineering.FlowsheetOverlay;


namespace BelneLia.LanroVex.Modules.ApwnFlowsheet
{
    /// <summary>
    /// Interaction logic for ApwnFlowsheetControl.xaml
    /// </summary> 
    public partial class ApwnFlowsheetControl : ApwnDocumentControl, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Reference zoom scale; on a restored layout it is divided by the current Zoom to get the
        /// factor passed to ZoomToScale.
        /// </summary>
        protected double DefaultScaleLevel = 1.0;
        /// <summary>
        /// With a default of 1.0, these limits allow 20 times smaller (0.05) and 20 times larger
        /// (20.0) than the default.
        /// </summary>
        protected double MinimumScaleLevel = 0.05;
        protected double MaximumScaleLevel = 20.0;
        private const uint AOSAEC_SET_MODELTYPE = 0x50000001;
        private string _subject;
        private IAModel _hierRootModel;
        private bool _bFlowsheetIsBatch;
        private string m_strRecordMoveToHierarchy;
        private int miRibFontSize;
        protected int iMinFontSizeR1 = 1;
        protected int iMaxFontSizeR30 = 30;
        private const int ID_STREAM_BREAK = 37054;
        private const int ID_CHANGESTREAMCLASS = 37012;
        private const int ID_MODEL_RECONCILE = 37013;
        private const int ID_GROUP_RECONCILE = 37014;
        private const int ID_CHANGESECTION = 56074;
        private const int ID_INSERT_BLOCK = 37057;
        private const int ID_EXPROT_FILE_WIZARD = 37021;
        private const int ID_GROUP_ALIGNBLOCKS = 56066;
        private const int ID_MODEL_ENABLE = 37015;
        private const int ID_STREAM_SPLICE = 37055;
        private const int ID_DATA_EXPAND = 56053;
        private const int ID_VIEW_OLE = 56002;
        private const int ID_VIEW_GLOBALDATA = 56006;
        private const int ID_VIEW_ANNOTATION = 56003;
        private const int ID_VIEW_ID = 56129;
        private const int ID_PFS_PRINT = 56080;
        private const int ID_PFS_PRINT_PREVIEW = 56081;
        private const int ID_PFS_PAGE_SETUP = 56082;
        private const int ID_SHOW_ALL_CHECK = 56001;
        private const int ID_EDIT_PASTE = 57637;
        private const int ID_PFS_ROTATERIGHT = 56027;
        private const int ID_PFS_ROTATELEFT = 56028;
        private const int ID_PFS_FLIPX = 56029;
        private const int ID_PFS_FLIPY = 56030;
        private const int ID_CO_EDIT_MODEL = 37016;
        /// <summary>
        /// WM_USER is the Win32 base for private window messages; the WM_APWNAPP values below lie
        /// above it, e.g. 1265 is WM_USER + 241.
        /// </summary>
        private const int WM_USER = 1024;
        private const int WM_APWNAPP_PFSCLOSE = 1265;
        private const int WM_APWNAPP_PFSREDRAW = 1266;
        private const int WM_APWNAPP_PFSREFRESHBLOCK = 1274;
        private const int WM_APWNAPP_PFSRENAME = 1275;
        private const int RWN_ENABLEBLOCK = 1358;
        private const int HAPFSBEGINIMPORT = 18;
        private const int HAPFSENDIMPORT = 19;
        private const int HAPFSREDRAW = 31;
        private const int HINT_PFS_REDRAW = 106;
        private const int HINT_PFS_BEGINIMPORT = 109;
        private const int HINT_PFS_ENDIMPORT = 110;
        protected int _loadedTimes;
        /// <summary>
        /// Receives the WindowsFormsHost in InitializeScreen, so the overlay sits on top of the
        /// hosted drawing control.
        /// </summary>
        public FlowSheetTransparentOverlay overlay_container;
        private bool useWaitCursor;
        private bool m_bPSVStreamSynchronizedThroughPFSLoading;
        private short m_siTextColor;
        private string m_strSingleSelectedModelTypeName;
        private bool isItemSelected;
        private bool _animateFlag;
        private bool m_bPfsDisposing;
        private AxPfsctrl m_pfsctrl;
        private bool primaryVerbDC;
        private ICommand mi_streamResultsDialogBoxLauncher;
        private ICommand m_IAddBookmarkCommand;
        private ICommand m_IRecallBookmarkCommand;
        private ICommand m_IDeleteBookmarkCommand;
        /// <summary>
        /// Created with the instance, so bindings to the bookmark recall and delete lists never see
        /// null, only an empty list.
        /// </summary>
        private ObservableCollection<ButtonTool> m_olRecallBookmarkItems = new ObservableCollection<ButtonTool>();
        private ObservableCollection<ButtonTool> m_olDeleteBookmarkItems = new ObservableCollection<ButtonTool>();
        private ICommand _openModelLibraryCommand;
        private ICommand _pfsDrawTextCommand;
        private ICommand _pfsDrawLineCommand;
        private ICommand _pfsDrawBoxCommand;
        private ICommand _pfsDrawPolygonCommand;
        private ICommand _pfsDrawPolylineCommand;
        private ICommand _pfsDrawEllipseCommand;
        private ICommand _pfsDrawHellipsensCommand;
        private ICommand _pfsDrawArrowCommand;
        private ICommand _pfsDrawDoubleArrowCommand;
        private ICommand _pfsSetFontBoldCommand;
        private ICommand _pfsSetFontItalicCommand;
        private ICommand _pfsSetFontUnderScoreCommand;
        private ICommand _pfsSetAlignLeftCommand;
        private ICommand _pfsSetAlignCenterCommand;
        private ICommand _pfsSetAlignRightCommand;
        private int m_iLineType;
        private int m_iLineWeight;
        private int m_iLineColor;
        private int m_iColorFill;
        private int m_iFilled;
        private int m_iOutline;
        private int m_iUseDefault;
        private bool m_bDrawItemsSelected;
        private bool m_bStreamsSelected;
        private ICommand _pfsRotateCommand;
        private ICommand _pfsFLIPXCommand;
        private ICommand _pfsFLIPYCommand;
        private DelegateCommand<object> _showScalerCommand;
        private DelegateCommand<object> _snapCommand;
        private DelegateCommand<object> _gridCommand;
        protected bool m_bGridResolutionChangedFromOptionDialog;
        private DelegateCommand<object> _openStreamGroupsCommand;
        private DelegateCommand<object> _selectModeCommand;
        /// <summary>The grid sizes, in the order the flowsheet options page lists them (its grid size index).</summary>
        protected Collection<double> m_colGridSize = new Collection<double> { 1, 0.5, 0.2, 0.1, 0.05, 0.025, 0.0125 };
        private ICommand _pfsSetTemperatureOptionCommand;
        private int m_iGlobalShowCalcError;
        private int m_iGlobalShowCalcWarning;
        private int m_iGlobalShowDisabled;
        private ICommand m_IPfsGlobalShowCalcErrorCommand;
        private ICommand m_IPfsGlobalShowCalcWarningCommand;
        private ICommand m_IPfsGlobalShowDisabledCommand;
        private ICommand _pfsSetPressureOptionCommand;
        private ICommand _pfsSetVaporFractionOptionCommand;
        private ICommand _pfsSetMassFlowRateOptionCommand;
        private ICommand _pfsSetMoleFlowRateOptionCommand;
        private ICommand _pfsSetVolumeFlowRateOptionCommand;
        private ICommand _pfsSet3DIconsOptionCommand;
        private ICommand _pfsSetDutyPowerOptionCommand;
        private ICommand _pfsSetNewObjectCommand;
        private ICommand _pfsSetTimeStampCommand;
        private ICommand _copyCommand;
        private ICommand _copySpecialCommand;
        private DelegateCommand<object> _panCommand;
        private List<string> _sectionList;
        private string _curSection;
        public ProcessTypeErrorWindow ptew = ProcessTypeErrorWindow.GetInstance();
        private ICommand _pageBreakCommand;
        private ICommand _resetPageBreakCommand;
        /// <summary>
        /// Maps a key gesture to the handler it runs; as a dictionary it keeps at most one handler
        /// per gesture.
        /// </summary>
        private Dictionary<KeyGesture, RoutedEventHandler> m_dicGests = new Dictionary<KeyGesture, RoutedEventHandler>();
        private bool m_bExecutePfsMission;
        private ICommand m_IPfsFlowsheetStreamBreakCommand;
        private ICommand m_IPfsFlowsheetStreamReconnectSourceCommand;
        private ICommand m_IPfsFlowsheetStreamReconnectDestinationCommand;
        private ICommand m_IPfsFlowsheetStreamInsertCommand;
        private ICommand m_IPfsFlowsheetStreamJoinCommand;
        private ICommand m_IPfsFlowSheetFindObjectCommand;
        private ICommand m_IPfsFlowsheetStreamAlignCommand;
        private ICommand m_IPfsFlowsheetStreamRerouteCommand;
        private ICommand m_IPfsFlowsheetStreamReconnectCommand;
        private ICommand m_IPfsHierarchyViewParentCommand;
        private ICommand m_IPfsHierarchyViewChildCommand;
        private ICommand m_IPfsHierarchyMoveSelectionCommand;
        private ICommand m_IPfsHierarchyImportCommand;
        private ICommand m_IPfsHierarchyExportCommand;
        private ICommand m_IPfsSendToBackCommand;
        private ICommand m_IPfsBringToFrontCommand;
        private ICommand _currentSelectionOnlyCommand;
        private ICommand _FlowSheetLockPropertyCommand;
        public const uint IDS_STREAM_TYPE_MATERIAL = 276;
        public const uint IDS_BLOCKLIB_CATEGORYTYPE_STREAM = 1896;
        public const uint IDS_BLOCKLIB_CATEGORYTYPE_PRESSURE_CHANGE = 1902;
        public const uint IDS_BLOCKLIB_CATEGORYTYPE_MAINPULATOR = 1903;
        private bool m_bFontSizeCanChange;

        /// <summary>
        ///   Gets or sets the active mode of the document
        /// </summary>
        public ProblemModes DocumentActiveMode
        {
            // Backed by a dependency property, so bindings and property-change callbacks see the
            // value set during InitializeScreen.
            get { return (ProblemModes)GetValue(DocumentActiveModeProperty); }
            set { SetValue(DocumentActiveModeProperty, value); }
        }

        /// <summary>
        /// 	To create and initialize flowsheet screen control 
        /// </summary>
        /// <param name="container">UnityContainer</param>
        /// <param name="screenSubject">Opaque type of the subject instance</param>
        /// <param name="screenState">Opaque type of the restored state.</param>
        /// <returns>
        /// The initialized screen, or null if a screen restored from a saved layout 
        /// no longer refers to a hierarchy or batch process block.
        /// </returns>
        public static ScreenContentControl CreateScreen(IUnityContainer container, 
            ScreenSubject screenSubject, ScreenState screenState)
        {
            // Resolving through the container rather than with new lets Unity inject the control's
            // dependencies.
            ApwnFlowsheetControl screen = container.Resolve<ApwnFlowsheetControl>();

 
            // A stale restored layout entry yields null before InitializeScreen runs, so no
            // ActiveX control or event wiring is created for it.
            if(screen.IsInvalidScreen(screenSubject,screenState))
            {
                return null;
            }

            screen.InitializeScreen(container, screenSubject, screenState);

            return screen;
        }

        /// <summary>
        /// While false, the ActiveX control path is used; every use of host and pfs below sits
        /// inside a !_bUsingNewPFS check, so host stays null otherwise without being touched.
        /// </summary>
        protected Boolean _bUsingNewPFS = false;
        public override void InitializeScreen(IUnityContainer container, 
            ScreenSubject screenSubjectOpaque, 
            ScreenState screenStateOpaque)
        {
            // Requires a StringScreenSubject; any other subject type makes this cast yield null,
            // and reading subject on the next line then throws.
            StringScreenSubject screenSubject = screenSubjectOpaque as StringScreenSubject;
            this.FlowsheetSubject = screenSubject.subject;

            // A non-empty subject is a block path and is shown in the header; an empty one means
            // the top-level flowsheet.
            if (!string.IsNullOrEmpty(this.FlowsheetSubject))
            {
                Header = ApwnResources.Flowsheet + " - " + screenSubject.subject;

            }
            else
            {
                Header = ApwnResources.Main_Flowsheet;
            }

            System.Windows.Forms.Integration.WindowsFormsHost host = null;
            if(!_bUsingNewPFS)
            {
                // The Loaded handler is attached only on the ActiveX path.
                this.Loaded += this.ApwnFlowsheetControl_Loaded;

                host = new System.Windows.Forms.Integration.WindowsFormsHost();
                this.pfs = new AxPfsctrl();
                this.pfs.AllowDrop = true;
                // PreviewKeyDown tunnels, so it reaches the host before the hosted control; only
                // the five listed keys are intercepted, and all other keys pass through untouched.
                host.PreviewKeyDown += (object o, KeyEventArgs e) =>
                    {
                        // Move block by arrow key(up, down, left, right)
                        // KeyPressed event of activex control has not handled the the four arrow key well.
                        // Handle it specially here.
                        if (e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.Left || e.Key == Key.Right ||
                            e.Key == Key.Apps) // the context menu key in the keyboard
                        {
                            // Marking the event handled stops WPF from also acting on the key,
                            // such as moving focus on an arrow key.
                            e.Handled = true;
                            // Only stays 0 if no case matches, which cannot happen because the
                            // enclosing if admits just these five keys.
                            int keyCodes = 0;

                            switch (e.Key)
                            {
                                case Key.Left:
                                    keyCodes = 0x25; //37; // VK_LEFT
                                    break;
                                case Key.Up:
                                    keyCodes = 0x26; //38;   // VK_UP
                                    break;
                                case Key.Right:
                                    keyCodes = 0x27; //39;   // VK_RIGHT
                                    break;
                                case Key.Down:
                                    keyCodes = 0x28; //40;   // VK_DOWN
                                    break;
                                case Key.Apps:
                                    keyCodes = 0x5D;  //93; // VK_APPS
                                    break;
                            }

                            // Passes the translated Win32 virtual-key code to the control's own
                            // key handling.
                            pfs.KeyDown(keyCodes, 1, 0);
                        }
                    };

            }
            
            Nullable<ulong> documentPtr = null;
            try
            {
                // The "as Nullable<ulong>" cast yields null for any result that is not a ulong,
                // and exceptions are swallowed by the empty catch.
                documentPtr = this.Document.Case.InvokeAction(
                    "Top.appModelV8.Custom Actions",
                    "GetOleDocument",
                    new object[] { "" }) as Nullable<ulong>;
            }
            catch (System.Exception Ex)
            {
            }

            // Only a sub-flowsheet (non-empty subject) forces the run class to FLOWSHEET, and only
            // when it differs; a failed write is ignored and setup continues.
            if (!string.IsNullOrEmpty(this.FlowsheetSubject) && CxsConverter.ValueToString(Document.Case.BatchGet("Top.appModelV8.Setup.Main.Input.RUN_CLASS", "value")) != "FLOWSHEET")
            {
                try
                {
                    Document.Case.BatchSet("Top.appModelV8.Setup.Main.Input.RUN_CLASS", "value",
                                  null, "FLOWSHEET");
                }
                catch (System.Exception Ex)
                {
                }
            }

            //Need to update streams style after run event
            ApwnDocument apwnDoc = this.Document as ApwnDocument;
            // Only an ApwnDocument gets its stream styles refreshed; any other document type skips
            // this step.
            if (apwnDoc != null)
            {
                apwnDoc.UpdateStreamsStyleAfterRunEvent();
            }

            if(!_bUsingNewPFS)
            {
                // The host is added to the visual tree and handed to the overlay before
                // CreateControl, so the control has a parent when it is created.
                host.Child = pfs;
                host.AllowDrop = true;
                this.panel.Children.Add(host);

                this.overlay_container.Flowsheet = host;
                // Forces the ActiveX control to be created now, so that the SetSymbol,
                // SetRootModel and event calls below act on a live control.
                this.pfs.CreateControl();
                
                // RUNID is the case file name minus its last extension, e.g. "plant.v2.bkp" has
                // its last dot at index 8 and becomes "plant.v2"; a name with no dot is used as
                // is.
                String runID = string.Empty;
                runID = this.Document.Case.CaseFileName;
                if (runID.Contains("."))
                {
                    int index = 0;
                    index = runID.LastIndexOf(".");
                    runID = runID.Substring(0, index);
                }
                this.pfs.SetSymbol("RUNID", runID);

                // Falls back to "Unknown" when no user name is available.
                this.pfs.SetSymbol("USER", Environment.UserName == null ? "Unknown" : Environment.UserName);
                this.pfs.SetSymbol("VERSION", "LanroVex " + ApwnApplication.ApwnApplication.InternalVersionString);

                // The root model goes to the control as a plain object, the same reference used
                // for the view update hint.
                var viewModel = this.RootIAModel;
                object v = viewModel;
                this.pfs.SetRootModel(v);
                this.pfs.SetDocumentPtr(documentPtr.GetValueOrDefault(0)); // comPointer
                this.pfs.OnViewUpdate(107, v);

                this.pfs.LoadingWPFForm += new _DPfsctrlEvents_LoadingWPFFormEventHandler(pfs_LoadingWPFForm);
                DocumentActiveMode = this.ActiveDocument.ActiveMode;

                // PSV mode switches the control into that mode and requests the safety contextual
                // ribbon tab for this screen.
                if (DocumentActiveMode == ProblemModes.PSVMODE)
                {
                    this.pfs.SetPSVMode(true);
                    this.RequiredContextualTabs.Add("CTGSafetyABE");
                }

                // Runs before the drawing is loaded, so the preset model type is in place when the
                // load runs.
                PresetPSVModelType();
                // The result counts as success only when it is a boxed true; false, null or a
                // non-Boolean result all take the fallback load path.
                Boolean? successPFSFromDoc = Document.Case.InvokeAction("Top.appModelV8.Custom Actions",
                                        "LoadPFSFromDoc",
                                        new object[] { FlowsheetSubject }) as Boolean?;
                       
                if (successPFSFromDoc != true)
                {
                    MMPFSHelper.LoadHierarchyModelPFSVData(this.pfs, FlowsheetSubject);
                    //Now that the PFS  has been loaded, we need to restore the Embedding
                    Document.Case.InvokeAction("Top.appModelV8.Custom Actions",
                                        "RestorePFSEmbedding",
                                        new object[] { FlowsheetSubject });
                }

                // Set after loading, so the flag records that PSV graphics were restored during
                // this initialization.
                if (DocumentActiveMode == ProblemModes.PSVMODE)
                {
                    m_bRestoredPSVGraphics = true;
                }
                
                this.pfs.PfsToolbar(false);

                // Register events:
                this.pfs.DoOleVerb += new _DPfsctrlEvents_DoOleVerbEventHandler(pfs_DoOleVerb);
                this.pfs.ManageViewChanged += new EventHandler(pfs_ManageViewChanged);
                this.pfs.OnZoomChanged += new _DPfsctrlEvents_OnZoomChangedEventHandler(pfs_OnZoomChanged);
                this.pfs.OnCancelInsertMode += new EventHandler(pfs_OnCancelInsertMode);
                this.pfs.UpdateSettings += new _DPfsctrlEvents_UpdateSettingsEventHandler(pfs_UpdateSettings);
                this.pfs.OnSelect += new _DPfsctrlEvents_OnSelectEventHandler(pfs_OnSelect);
                this.pfs.Modified += new EventHandler(pfs_Modified);
                this.pfs.OnDoubleClick += new _DPfsctrlEvents_OnDoubleClickEventHandler(pfs_OnDoubleClick);
                this.pfs.OnCancelLibBarHalfStreamInsertMode += new EventHandler(pfs_OnCancelLibBarHalfStreamInsertMode);
                this.pfs.OnFIlePrint += new EventHandler(pfs_OnFIlePrint);
                this.pfs.UndoRedoChanged += new EventHandler(pfs_UndoRedoChanged);
                this.pfs.GetObjectDescriptionText += new _DPfsctrlEvents_GetObjectDescriptionTextEventHandler(pfs_GetObjectDescriptionText);
                this.pfs.BlockVisibleChanging += new _DPfsctrlEvents_BlockVisibleChangingEventHandler(pfs_BlockVisibleChanging);
                this.pfs.OnDropFiles += new _DPfsctrlEvents_OnDropFilesEventHandler(pfs_OnDropFiles);
                this.pfs.UpdateFlipRotateStatus += new EventHandler(pfs_UpdateFlipRotateStatus);

                // Rename and delete notifications are attached through the m_pfsctrl field, unlike
                // the other handlers, which go through pfs.
                this.m_pfsctrl.RenameBlockObject += new _DPfsctrlEvents_RenameBlockObjectEventHandler(pfs_OnBlockObjectRename);
                this.m_pfsctrl.DeleteBlockObject += new _DPfsctrlEvents_DeleteBlockObjectEventHandler(pfs_OnBlockObjectDelete);

                this.pfs.BeginInsertPSVBlock += new EventHandler(pfs_BeginInsertPSVBlock);
                this.pfs.FinishInsertPSVBlock += new EventHandler(pfs_FinishInsertPSVBlock);
                this.pfs.PSVAttachedPSVToStream += new _DPfsctrlEvents_PSVAttachedPSVToStreamEventHandler(pfs_PSVAttachedPSVToStream);
                this.pfs.GetStreamPSVName += new _DPfsctrlEvents_GetStreamPSVNameEventHandler(pfs_GetStreamPSVName);
                this.pfs.OnDeletePSVBlock += new _DPfsctrlEvents_OnDeletePSVBlockEventHandler(pfs_OnDeletePSVBlock);
                this.pfs.OnAddPSVBlock += new _DPfsctrlEvents_OnAddPSVBlockEventHandler(pfs_OnAddPSVBlock);
                this.pfs.OnGetPSVBlockDescription += new _DPfsctrlEvents_OnGetPSVBlockDescriptionEventHandler(pfs_OnGetPSVBlockDescription);
                this.pfs.OnRequestPSVBlockType += new _DPfsctrlEvents_OnRequestPSVBlockTypeEventHandler(pfs_OnRequestPSVBlockType);
                this.pfs.OnPSVBlockExchangeType += new _DPfsctrlEvents_OnPSVBlockExchangeTypeEventHandler(pfs_OnPSVBlockExchangeType);
                this.pfs.OnGetPSVBlockErrorLevel += new _DPfsctrlEvents_OnGetPSVBlockErrorLevelEventHandler(pfs_OnGetPSVBlockErrorLevel);

                this.pfs.CreateBlock += new _DPfsctrlEvents_CreateBlockEventHandler(pfs_CreateBlock);

                this.pfs.OnEditStreamSummaryForm += new _DPfsctrlEvents_OnEditStreamSummaryFormEventHandler(pfs_OnEditStreamSummaryForm);

                // Lets the screen react when the hosted control takes Win32 focus, which WPF focus
                // tracking does not see on its own.
                pfs.GotFocus += new System.EventHandler(this.pfs_GotFocus);

                // Starting font style, size and name lists, and select mode are read back from the
                // control once it has loaded, so the screen's properties match the drawing.
                FontBold = this.pfs.GetFontBold();
                FontItalic = this.pfs.GetFontItalic();
                FontUnderScore = this.pfs.GetFontUnderScore();

                this.CreateFontSizeList();
                this.CreateFontNameList();

                IsSelectMode = this.pfs.GetSelectMode();
                SelectModelInFlowsheetInitialization();
            }

            // These display flags are enabled on both the ActiveX and the new path.
            IsEnableDisplayAids = true;
            IsEnablePan = true;
            IsEnablePageBreakCommand = true;
            IsEnableDisplayModelLibrary = true;

            InitializeResultsDisplaySettings();

            GetInitialShowStatus();

            LoadSectionList();


            // Resolved from the screen's own UnityContainer property, not the container parameter.
            var eventAggregator = this.UnityContainer.Resolve<IEventAggregator>();



            // Subscriptions come after the control is built and loaded, so handlers that touch pfs
            // have a control to use; the Composite Subscribe overload used here holds the
            // subscriber by weak reference by default.
            eventAggregator.GetEvent<NavigatorPanelTreeSelectedChangedEvent>().Subscribe(OnNavigatorPaneTreeSelectedChanged);
            eventAggregator.GetEvent<StreamResultsEvent>().Subscribe(UpdateStreamResultsEvent);
            eventAggregator.GetEvent<UpdatedSelectedPFSObjectEvent>().Subscribe(OnUpdatedSelectedPFSObjectEvent);
            eventAggregator.GetEvent<UpdateACMModelDOFEvent>().Subscribe(OnUpdatedACMModelDOFEvent);
            // The base initialization runs last, after this screen's control and state are set up.
            base.InitializeScreen(container, screenSubjectOpaque, screenStateOpaque);

            // Zoom scale maintain to the default scale level after restoring from the saved layout
            if (!_bUsingNewPFS && screenStateOpaque != null && screenStateOpaque.IsRestoreFromSavedLayout)
            {
                // Worked example: a restored Zoom of 2.0 gives 1.0 / 2.0 = 0.5 as the scale factor
                // passed to ZoomToScale.
                pfs.ZoomToScale((float)(DefaultScaleLevel / this.Zoom));
                // Runs again at Input priority with the Zoom captured now as z; if Zoom has
                // changed by then, the factor is recomputed from z, not from the new Zoom.
                this.Dispatcher.BeginInvoke(new Action<double>((double z) =>
                {
                    if (this.Zoom != z)
                    {
                        pfs.ZoomToScale((float)(DefaultScaleLevel / z));
                    }
                }), DispatcherPriority.Input, Zoom);
                          
            }
        }

        /// <summary>
        /// Reads each results-display option's starting value into its matching property; called
        /// once from InitializeScreen, before GetInitialShowStatus and LoadSectionList.
        /// </summary>
        private void InitializeResultsDisplaySettings()
        {
            // Initializes the Show Temperature menu item for the Results Display Settings
            Temperature = GetInitialTemperature();

            // Initializes the Show Icons as 3D menu item for the Results Display Settings
            IconsWith3D = GetInitial3DIcon();

            // Initializes the Show Duty Power menu item for the Results Display Settings
            DutyPower = GetInitialDutyPower();

            // Initializes the Show Vapor Fraction menu item for the Results Display Settings
            VaporFraction = GetInitialVaporFraction();

            // Initializes the Show Pressure menu item for the Results Display Settings
            Pressure = GetInitialPressure();

            // Initializes the Mass Flow Rate menu item for the Results Display Settings
            MassFlowRate = GetInitialMassFlowRateOption();

            // Initializes the Mole Flow Rate menu item for the Results Display Settings
            MoleFlowRate = GetInitialMoleFlowRateOption();

            // Initializes the Volume Flow Rate menu item for the Results Display Settings
            VolumeFlowRate = GetInitialVolumeFlowRateOption();
        }

        /// <summary>
        /// Takes WPF focus only when this screen is neither active nor already holding keyboard
        /// focus, which avoids refocusing on every click inside the control.
        /// </summary>
        void pfs_GotFocus(object sender, EventArgs e)
        {
            if (!this.IsActive && !this.IsKeyboardFocusWithin)
            {
                base.Focus();
            }
            //Status bar help setup whenever the flowsheet display gains focus
            if (savedHelpFile != null)
            {
                MMHelp.SetHelpFile(this, savedHelpFile);
                MMHelp.SetHelpId(this, savedHelpId);
                savedHelpFile = null;
            }
        }

        /// <summary>
        /// Pending help context that is applied and cleared the next time the hosted control gains
        /// focus.
        /// </summary>
        private Nullable<int> savedHelpId;
        private string savedHelpFile;
        protected Boolean m_bZoomByPFS = false;
        
        /// <summary>
        /// Returns true (invalid) only for a saved-layout restore whose non-empty subject fails the
        /// lookup, has an empty type, or has a type other than Hierarchy or BatchProcess, compared
        /// case-insensitively; every other case returns false.
        /// </summary>
        private bool IsInvalidScreen(ScreenSubject screenSubject, ScreenState screenState)
        {
            if(screenState != null && screenState.IsRestoreFromSavedLayout)
            {
                StringScreenSubject subject = screenSubject as StringScreenSubject;
                if(subject != null && !string.IsNullOrEmpty(subject.subject))
                {
                    // Each dotted segment is a nested block, e.g. "H1.H2.B3" becomes
                    // "Top.appModelV8.Blocks.H1.Data.Blocks.H2.Data.Blocks.B3"; a single name "B3"
                    // gives "Top.appModelV8.Blocks.B3".
                    string[] list = subject.subject.Split('.');
                    string name = list.Last();
                    string id = "Top.appModelV8.Blocks.";
                    for(int i = 0; i < list.Count()-1; i++)
                    {
                        id += list[i] + ".Data.Blocks.";
                    }
                    id += name;

                    string typeName;
                    try
                    {
                        typeName = CxsConverter.ValueToString(Document.Case.BatchGet(id, "type"));
                    }
                    catch(Exception e)
                    {
                        // A failed lookup is logged without being shown and treated as a missing
                        // block, so the screen is dropped instead of failing the layout restore.
                        ExceptionHelper.Log(e, this.UnityContainer, SystemEnvironment.ApplicationName, 
                            "ApwnFlowsheetControl.IsValidScreen",false);

                        return true;
                    }

                    if(string.IsNullOrEmpty(typeName))
                    {
                        return true;
                    }

                    if(string.Compare(typeName,"Hierarchy",true) != 0 && 
                        string.Compare(typeName,"BatchProcess",true) != 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private bool _noSave;
        /// <summary>
        /// Set to true in InitializeScreen once the drawing has loaded in PSV mode.
        /// </summary>
        private Boolean m_bRestoredPSVGraphics = false;
    }
}
