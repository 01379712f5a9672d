/*
 * Hosts a form's content inside a document tab and keeps the tab header in step with a main title
 * and the active page's sub-screen title. The content is either an MMTabTemplate holding several
 * MMTabPages or a single MMTabPage, and ActivePage, Pages and ActivatePage hide that difference
 * from callers. The constructor subscribes to auto-update and add-curve events, binds the plot
 * commands and listens for tab selection changes. On each change it rebinds the sub-title, fills
 * the page's contextual ribbon tabs and restores shell settings. NumberofBuiltInPlots turns the
 * rule text in sPlotWzRule into plot wizard managers, collects their plot types in _plotTypes, and
 * then removes duplicates and applies the active page's filter before counting.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Reflection;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Infragistics.Windows.Ribbon;
using ValvoTec.Infrastructure;
using ValvoTec.Images;  
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.AspenCxs;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.MMControls.Plotting;
using Belnelia.EnergyAnalysis.Integration;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Events;
using System.Runtime.InteropServices;
using BelneLia.Engineering.GridControls.Internal;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using BelneLia.LanroVex.UnmanagedWrapper;
using System.Windows.Documents;
using BelneLia.WpfControls.Engineering;
using Infragistics.Controls.Editors;
using BelneLia.LanroVex.Happ;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using LanroVex.Modules.ApwnBrowser;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    /// <summary>
    ///   Interaction logic for ApwnFormContentHost.xaml
    /// </summary>
    public partial class ApwnFormContentHost : ApwnDocumentControl, IRibbonEmbeddable, IFormedScreenInfo, IAdbTopProvider, ITabPageScreen, IUnityContainerHost, ISimulatorStatusReceiver
    {
        private bool _unLoadHandler = false;
        private CxvParameterCollection _savedParameters;
        private bool _invalidateBuildPlottingRibbonFlag = false;
        private static int _plotWizardPaneNameIndex = 0;
        private bool _updateQueued = false;
        private CxsBatchRequestData requestsSinceLastCacheUpdate = null;

        public string MainTitle
        {
            get { return (string)GetValue(MainTitleProperty); }
            set { SetValue(MainTitleProperty, value); }
        }

        public string SubTitle
        {
            get { return (string)GetValue(SubTitleProperty); }
            set { SetValue(SubTitleProperty, value); }
        }

        /// <summary>
        /// Change callback for MainTitle. The cast expects d to be an ApwnFormContentHost; any
        /// other type gives a null reference here.
        /// </summary>
        private static void OnMainTitlePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ApwnFormContentHost).UpdateScreenTitle();
        }

        private static void OnSubTitlePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ApwnFormContentHost).UpdateScreenTitle();
        }

        /// <summary>
        /// Builds Header from both titles. For example, MainTitle "Feed" with SubTitle "Results"
        /// gives "Feed (Results)", and a blank SubTitle gives just "Feed". When both are blank,
        /// MainTitle is used as it is, which may be null or whitespace.
        /// </summary>
        private void UpdateScreenTitle()
        {
            string newTitle = null;
            if (string.IsNullOrWhiteSpace(SubTitle))
            {
                newTitle = MainTitle;
            }
            else if (string.IsNullOrWhiteSpace(MainTitle))
            {
                newTitle = SubTitle;
            }
            else
            {
                newTitle = String.Format("{0} ({1})", MainTitle, SubTitle);
            }

            Header = newTitle;
        }

        /// <summary>
        /// Binds SubTitle one-way to the active page's SubScreenTitle, so the header follows later
        /// title changes on that page. SetBinding replaces any earlier binding. When there is no
        /// active page, the previous binding stays in place.
        /// </summary>
        private void BindSubScreenTitle()
        {
            if (ActivePage != null)
            {
                this.SetBinding(SubTitleProperty, new Binding
                {
                    Source = ActivePage,
                    Path = new PropertyPath(BelneLia.LanroVex.MMControls.MMTabPage.SubScreenTitleProperty),
                    Mode = BindingMode.OneWay
                });
            }
        }

        public static string FactoryKey
        {
            get { return ScreenFactoryKeys.ApwnFormContentFactory; }
        }

        /// <summary>
        /// The timing block opened here is closed by the EndTimingBlock call at the end of the
        /// constructor, so any early exit added in between would leave the block open.
        /// </summary>
        public ApwnFormContentHost(IUnityContainer container)
        {
            TimingDebugger.RegisterTimingReportKey(this);
            TimingDebugger.BeingTimingBlock("ApwnFormContentHost.Constructor");
            InitializeComponent();
            UnityContainer = container;
            Loaded += ApwnFormContentHost_Loaded;
            if (container != null)
            {
                // Keeps IsAutoUpdateChecked in step with the auto-update toggle. The same handler
                // is attached again below for the second event type.
                container.Resolve<IEventAggregator>().GetEvent<AutoUpdateEvent>().Subscribe(x =>
                {
                    IsAutoUpdateChecked = x.IsAutoUpdateChecked;
                });
            }
            if (container != null)
            {
                container.Resolve<IEventAggregator>().GetEvent<AutoUpdateEventT>().Subscribe(x =>
                {
                    IsAutoUpdateChecked = x.IsAutoUpdateChecked;
                });
            }

            // Sends the four plot commands to their Executed and CanExecute handlers. These are
            // bound on this host, so commands raised by controls inside the content reach them as
            // they bubble up.
            CommandBindings.Add(new CommandBinding(PlotCommands.DisplayPlot, DisplayPlot_Executed, DisplayPlot_CanExecute));

            CommandBindings.Add(new CommandBinding(PlotCommands.SetDependentVariable,
               SetDependentVariable_Executed, SetDependentVariable_CanExecute));

            CommandBindings.Add(new CommandBinding(PlotCommands.SetIndependentVariable,
                    SetIndependentVariable_Executed, SetIndependentVariable_CanExecute));

            CommandBindings.Add(new CommandBinding(PlotCommands.SetParametricVariable,
                    SetParametricVariable_Executed, SetParametricVariable_CanExecute));
            container.Resolve<IEventAggregator>().GetEvent<UpdateAddCurveEvent>().Subscribe(OnUpdateAddCurve);

            // Folder for the shared plot wizard files, placed under ApwnApplication.CommonXeq.
            _commonPlotWizardDirectory = Path.Combine(ApwnApplication.CommonXeq, "WpfPlotWizards");
            TargetEmbeddedRibbonTab = "Home";
            SetShortcutFunction();
            // Uses AddHandler so selection changes from any MMTabStrip inside the content reach
            // this host as routed events.
            AddHandler(MMTabStrip.SelectedTabItemChangedEvent, new RoutedEventHandler(MMTabStrip_SelectedTabItemChangedEvent));
            TimingDebugger.EndTimingBlock();
        }

        private bool bResulFormNeedsUpdating = true;
        /// <summary>
        /// Overwritten by both the AutoUpdateEvent and AutoUpdateEventT subscriptions made in the
        /// constructor, so whichever event is published last decides the value.
        /// </summary>
        private bool IsAutoUpdateChecked = true;
        bool _hasResults = true;
        bool _inputComplete = true;
        bool _bCanUpdate = true;
        bool _showPlotAsFloat = false;
        /// <summary>
        /// Holds the built-in plot type names. NumberofBuiltInPlots fills this list and
        /// FilterBuiltInPlotTypes replaces it with a filtered, duplicate-free copy, so other code
        /// should not keep a reference to the old list.
        /// </summary>
        List<string> _plotTypes = new List<string>();
        private string _sProfilePlot = "ProfilePlot";
        private string _sTimePlot = "TimePlot";


        private ApwnFormPlottingRibbon _ribbon = new ApwnFormPlottingRibbon();
        private GalleryTool _AddCurveGallery = new GalleryTool();
        private ObservableCollection<GalleryItem> PlotList = new ObservableCollection<GalleryItem>();
        /// <summary>
        /// Index-matched with _images: entry i here is shown with image i. There are two entries,
        /// the same number NumberofAdhocPlots returns when ad hoc plots are offered.
        /// </summary>
        private string[] _adhocPlotTypes = { "Custom", "Parametric" };
        private ImageSource[] _images = { ImageResources.CustomPlot, ImageResources.ParametricPlot };
        private ImageSource[] _ACMimages = { ImageResources.PlotIcons2DPNG, ImageResources.PlotIcons3DPNG };

        private readonly List<RibbonGroup> _embeddedRibbonGroups = new List<RibbonGroup>();
        private IApwnDocument _document = null;
        private ShowFormEventArgs _eventArgs;
        /// <summary>
        /// When this is null, the gallery-skip setting cannot be read and NumberofAdhocPlots
        /// returns 0.
        /// </summary>
        private IUnityContainer _formContainer;
        private Dictionary<KeyGesture, RoutedEventHandler> m_dicGests = new Dictionary<KeyGesture, RoutedEventHandler>();
        private bool _isResultsOnly;
        private bool _bParametricDataSelected = false;
        private bool _ACMPlotType = false;
        private bool _SensitivitySurfacePlotType = false;
        private bool _bNeverDisabledTabs;

        // MM-35151: Fields related to restoring common shell page settings
        private readonly List<string> _pageComonShellSettingsToRestore = new List<string>();

        // MM-90725: Fields related to restoring common shell contextual tabs
        private readonly List<string> _cachedPageContextualTabs = new List<string>();


        private ICxsDataWatch _statusWatch;
        /// <summary>
        /// Reused across calls to NumberofBuiltInPlots. It is resolved again only when it is null
        /// or isChangedRule is set, and its concrete type name chooses the batch-specific handling.
        /// </summary>
        private IRibbonPlotWizardMgr _curRibbonMgr = null;

        private IRibbonAdhocPlotMgr _curRibbonAdhocPlotMgr = null;
        private IRibbonAdsAdhocPlotMgr _curRibbonAdsAdhocPlotMgr = null;
        private string _scurPlotwizardPath = "";
        private string _sCurrentnodeType = "";
        private string _wizardPlotProgId = "";
        private string _XVarPath = "";
        private string _YVarPath = "";
        private string _VarPaths = "";
        private string _YVarsUOM = "";
        CxsNode _curCxsNode = null;
        /// <summary>
        /// For BatchOp, the path to run data's Sim node (.Sim.Input for BatchSection0001000X or .Sim.FLOWSHEET for BatchChopF0001 or BatchFilterF0001).
        /// For DryerBatch, this is the path to the run data's Sim node (Top.appModelV8.IOData.Data.Blocks.BATCH...XX.Sim.Input).
        /// </summary>
        private string _scurcxsPath = "";
        private object _curoHnode = null;
        private string _commonPlotWizardDirectory;
        private Collection<string> _ACMPlotList;
        private Collection<int> _ACMPDimPlotList;
        private string _sCurrentNodeName;
        private XmlDocument _xmlACMPlotForms;
        /// <summary>
        /// Rule text parsed by ApwnPlotwizardRule.FromString on every call to NumberofBuiltInPlots.
        /// Whether its ProgId list is empty decides which of the two counting branches runs.
        /// </summary>
        private string sPlotWzRule;
        private string lastPlotWzRule;
        private bool isChangedRule;
        private ApwnPlotwizardRule _plotWizardRule;
        /// <summary>
        /// One list of supported types per non-null manager, in the order of _plotwizardMgrList.
        /// The list is cleared and refilled on each multi-manager count.
        /// </summary>
        private List<List<string>> supportedTypeListByManager;

        const string ContentContextualRibbonTag = "__Internal_ContentContextualRibbonTag__";
        ObservableCollection<string> _acivePageContextualTabs;

        #region private

        /// <summary>
        /// Page change handling runs first, so the new active page is already bound and has its
        /// contextual tabs before the common shell settings are restored.
        /// </summary>
        private void MMTabStrip_SelectedTabItemChangedEvent(object sender, RoutedEventArgs e)
        {
            OnActivePageChanged();
            TryRestoreCommonShellSettingsPages();
        }
        /// <summary>
        /// Gets the current MMTabPage. Useful for setting titles.
        /// </summary>
        public MMTabPage ActivePage
        {
            // Returns the template's active page, the content itself when it is a bare MMTabPage,
            // and null for any other content or no content.
            get
            {
                MMTabTemplate mmTab = Content as MMTabTemplate;
                if (mmTab != null)
                {
                    return mmTab.ActiveTabPage;
                }
                else if (Content is MMTabPage)
                {
                    return Content as MMTabPage;
                }
                return null;
            }
        }

        /// <summary>
        /// Optional, gets the collection of MMTabPages in this document. May be empty.
        /// </summary>
        public IEnumerable<MMTabPage> Pages
        {
            // An iterator, so Content is read when the result is enumerated, not when the property
            // is read. It yields nothing when the content is neither a template nor a page.
            get
            {
                if (Content != null)
                {
                    if (Content is MMTabTemplate)
                    {
                        foreach (MMTabPage page in ((MMTabTemplate)Content).Pages)
                        {
                            yield return page;
                        }
                    }
                    else if (Content is MMTabPage)
                    {
                        yield return Content as MMTabPage;
                    }
                }
            }
        }

        /// <summary>
        /// Optional. Having this provides support for DataTransfer facilities.
        /// </summary>
        /// <param name="page"></param>
        /// <returns>True if page is the Active Page</returns>
        public bool ActivatePage(MMTabPage page)
        {
            // A template decides for itself. With a single bare page, this returns true only when
            // that same page is passed in, and it does not change anything.
            MMTabTemplate mmTab = Content as MMTabTemplate;
            if (mmTab != null)
            {
                return mmTab.ActivatePage(page);
            }
            else if (Content is MMTabPage && (Content as MMTabPage) == page)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Summary of ActivePageChanged listener. Adjust Title.
        /// </summary>
        protected virtual void OnActivePageChanged()
        {
            // Find out the title of the tab that the user has selected. Update the title.
            MMTabPage mmTabPage = ActivePage;
            // With no active page, the binding and contextual tabs are left as they were, but the
            // zoom state is still refreshed.
            if (mmTabPage != null)
            {
                // Set the subscreen title to the tab's title.
                BindSubScreenTitle();

                // Populate any ribbon tabs that are required for this page.
                PopulateRequiredContextualTabs(mmTabPage);
            }

            RefreshZoomEnabled();
        }

        // MM-24325: Ensure that user can configure menu item to add new curves
        public void OnUpdateAddCurve(EventArgs args)
        {
            // Queues the add-curve update on this control's dispatcher at Input priority instead
            // of running it inline, so it runs on the UI thread after the current dispatcher work.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                UppdateAddCurveFn();
            }), System.Windows.Threading.DispatcherPriority.Input);
        }

        List<IRibbonPlotWizardMgr> _plotwizardMgrList = new List<IRibbonPlotWizardMgr>();
        /// <summary>
        /// Returns how many built-in plot types the gallery should show, and leaves those types in
        /// _plotTypes and the resolved managers in _curRibbonMgr or _plotwizardMgrList. It returns
        /// 0 when the gallery-skip setting is nonzero, when no wizard node resolves, or when the
        /// rule is null.
        /// </summary>
        public int NumberofBuiltInPlots()
        {
            int plotCount = 0;

            //$0032131: Check to disable Plot wizard Gallery previews
            CxsCase cxsCase = null;
            if (_formContainer != null)
            {
                cxsCase = _formContainer.TryResolve<CxsCase>();
            }
            if (cxsCase != null)
            {
                // A missing or non-integer setting gives a null int?, so the gallery stays
                // enabled. Any nonzero value stops the method before any manager is resolved.
                int? showPlots = cxsCase.BatchGet("Top.appModelV8.Settings.SkipRibbonPlotWzdGallery", "value") as int?;
                if (showPlots.HasValue && showPlots.HasValue && showPlots.Value != 0)
                {
                    return plotCount;
                }
            }

            _plotWizardRule = ApwnPlotwizardRule.FromString(sPlotWzRule);
            // A rule with no ProgIds takes the single-manager path using _wizardPlotProgId. A null
            // rule falls to the else branch, which then finds no managers and returns 0.
            if (_plotWizardRule != null && _plotWizardRule.ProgId.Count <= 0)
            {
                try
                {
                    //Resolve IRibbonPlotWizardMgr for this wizard
                    _curRibbonMgr = PlotWizardsManager.ResolvePlotWizardMgr(UnityContainer, _wizardPlotProgId);
                }
                catch { }

                // A failed resolution above is swallowed and leaves _curRibbonMgr at its previous
                // value, which may be non-null from an earlier call.
                if (_curRibbonMgr != null)
                {
                    //Resolve HNode for _scurPlotwizardPath
                    _curoHnode = _document.Case.InvokeAction("Top.appModelV8.Custom Actions", "HappNode", _scurPlotwizardPath);
                    // a new HNode

                    if (_curoHnode != null)
                    {
                        //Create CHWizardPlot object and call SetContext
                        object hWizPlotIn = new CHWizardPlot();
                        if (_curRibbonMgr != null)
                        {
                            _curRibbonMgr.SetContext(_curoHnode, ref hWizPlotIn);
                        }

                        try
                        {
                            // The manager fills _plotTypes by reference. Errors are swallowed, so
                            // the count then reflects whatever the list holds.
                            _curRibbonMgr.SupportedPlotTypes(ref _plotTypes);
                        }
                        catch (System.Exception e)
                        {
                        }

                        // Only the batch separation manager, matched by full type name, gets the
                        // reaction and configuration pruning below.
                        bool skipPlotType = false;
                        //Remove Reaction Rates and some profile plots for entering POT in CSTR.
                        if (_curRibbonMgr != null &&
                            _curRibbonMgr.GetType().FullName == "WpfPLBatchSep.RibbonPlotWizardMgr")
                        {
                            skipPlotType = true;
                        }

                        if (skipPlotType)
                        {
                            {
                                CxsDataProvider dp = UnityContainer.Resolve<CxsDataProvider>();
                                string path = _scurcxsPath + ".Input.REAC_MODEL";
                                string sReacModel = CxsConverter.ValueToString(dp.BatchGet(path));
                                string path2 = _scurcxsPath + ".Input.REAC_LOC";
                                string sReacLoc = CxsConverter.ValueToString(dp.BatchGet(path2));
                                // The values are read from the input subtree under _scurcxsPath.
                                // CONFIG is trimmed and upper-cased, so " pot" also counts as POT.
                                sReacModel = sReacModel.Trim();

                                string path3 = _scurcxsPath + ".Input.CONFIG";
                                string sConfig = CxsConverter.ValueToString(dp.BatchGet(path3));
                                sConfig = sConfig.Trim();
                                sConfig = sConfig.ToUpper();

                                // With no reaction model set, the pot reaction rate plot is
                                // dropped.
                                if (string.IsNullOrEmpty(sReacModel))
                                {
                                    _plotTypes.Remove("Pot Reaction Rates");
                                }

                                // A POT configuration drops the five profile and receiver plots.
                                // Remove does nothing for names that are not in the list.
                                if (!string.IsNullOrEmpty(sConfig) && sConfig == "POT")
                                {
                                    _plotTypes.Remove("Temperature Profile");
                                    _plotTypes.Remove("Pressure Profile");
                                    _plotTypes.Remove("Receiver Composition");
                                    _plotTypes.Remove("Composition Profile");
                                    _plotTypes.Remove("Receiver Holdup");
                                }
                            }
                        }

                        // Filtering runs before the count, so plotCount matches the deduplicated
                        // list the page allows.
                        FilterBuiltInPlotTypes();

                        plotCount = _plotTypes.Count;
                    }
                }
            }
            else
            {
                // The manager list is rebuilt on every call. ProgIds that fail to resolve are
                // skipped, so the list can be shorter than the rule's ProgId list.
                _plotwizardMgrList.Clear();
                _plotWizardRule = ApwnPlotwizardRule.FromString(sPlotWzRule);
                if (_plotWizardRule != null)
                {
                    foreach (string progId in _plotWizardRule.ProgId)
                    {
                        try
                        {
                            IRibbonPlotWizardMgr ribbonPlotWizardMgr = PlotWizardsManager.ResolvePlotWizardMgr(UnityContainer, progId);
                            _plotwizardMgrList.Add(ribbonPlotWizardMgr);
                        }
                        catch (System.Exception e)
                        {
                        }
                    }
                }


                // The wizard node comes from the rule's ContextPath, not from _scurPlotwizardPath,
                // and every manager in the loop gets the same node.
                if (_plotwizardMgrList.Count > 0)
                {
                    //Resolve HNode for _scurPlotwizardPath
                    _curoHnode = _document.Case.InvokeAction("Top.appModelV8.Custom Actions", "HappNode", _plotWizardRule.ContextPath);
                    // a new HNode

                    if (_curoHnode != null)
                    {
                        if (supportedTypeListByManager == null)
                        {
                            supportedTypeListByManager = new List<List<string>>();
                        }
                        else
                        {
                            supportedTypeListByManager.Clear();
                        }
                        for (int i = 0; i < _plotwizardMgrList.Count; i++)
                        {
                            IRibbonPlotWizardMgr mgr = _plotwizardMgrList[i];
                            //Create CHWizardPlot object and call SetContext
                            if (mgr != null)
                            {
                                object hWizPlotIn = new CHWizardPlot();
                                // Each manager gets its own new CHWizardPlot context object.
                                mgr.SetContext(_curoHnode, ref hWizPlotIn);

                                // _curRibbonMgr is only used to pick the batch handling below, and
                                // that choice applies to every manager in the loop.
                                if ((_curRibbonMgr == null) || isChangedRule)
                                {
                                    //Resolve IRibbonPlotWizardMgr for this wizard
                                    _curRibbonMgr = PlotWizardsManager.ResolvePlotWizardMgr(UnityContainer, _wizardPlotProgId);
                                }
                                bool entBatchOp = false;
                                bool dryerBatch = false;
                                if (_curRibbonMgr != null)
                                {
                                    // Exact full type names select the batch handling. Any other
                                    // manager type leaves both flags false.
                                    string mgrTypeName = _curRibbonMgr.GetType().FullName;
                                    switch (mgrTypeName)
                                    {
                                        case "WpfPLBatchOp.RibbonPlotWizardMgr":
                                            entBatchOp = true;
                                            break;
                                        case "WpfPLDryerBatch.RibbonPlotWizardMgr":
                                            dryerBatch = true;
                                            break;
                                        default:
                                            break;
                                    }
                                }

                                // The node preparation is called before this manager is asked for
                                // its plot types.
                                if (entBatchOp)
                                {
                                    EnsureCxsNodeForBatchOpPlots(mgr);
                                }
                                if (dryerBatch)
                                {
                                    EnsureCxsNodeForDryerBatch(mgr);
                                }

                                List<string> supportedType = new List<string>();
                                mgr.SupportedPlotTypes(ref supportedType);
                                supportedTypeListByManager.Add(supportedType);

                                // Types from all managers are added to _plotTypes, duplicates
                                // included. FilterBuiltInPlotTypes removes the duplicates
                                // afterwards.
                                foreach (string t in supportedType)
                                {
                                    _plotTypes.Add(t);
                                }
                            }
                        }
                        FilterBuiltInPlotTypes();
                        plotCount = _plotTypes.Count;
                    }
                }
            }
            return plotCount;
        }

        /// <summary>
        /// Remove plot types that are registered for filter from built-in plot types in the current page.
        /// </summary>
        private void FilterBuiltInPlotTypes()
        {
            // With no active page, _plotTypes is left unchanged, duplicates included.
            MMTabPage page = ActivePage;
            if (page != null)
            {
                // Remove duplicate items from the list to prevent issues with calling Dictionary.Add in FilterBuiltInPlotTypes
                List<string> builtinPlotTypes = new List<string>();
                // Removes duplicates in first-seen order. For example, ["Temp", "Press", "Temp"]
                // becomes ["Temp", "Press"] before the page sees it.
                foreach (string plotType in _plotTypes)
                {
                    if (!builtinPlotTypes.Contains(plotType))
                    {
                        builtinPlotTypes.Add(plotType);
                    }
                }

                var filteredBuiltInPlotTypes = page.FilterBuiltInPlotTypes(builtinPlotTypes);
                // The page's result is copied into a new list with duplicates removed again,
                // keeping the page's order.
                _plotTypes = new List<string>();
                foreach (string plotType in filteredBuiltInPlotTypes)
                {
                    if (!_plotTypes.Contains(plotType))
                    {
                        _plotTypes.Add(plotType);
                    }
                }
            }
        }

        /// <summary>
        /// Returns 2 only when the form container is set, the content is a template with data to
        /// plot, and the wizard path does not start with the properties-data prefix. Otherwise it
        /// returns 0.
        /// </summary>
        public int NumberofAdhocPlots()
        {
            int plotCount = 0;

            //MM-18302:Remove the AdHoc Plotting from Plots Ribbon tab.
            if (_formContainer != null)
            {
                MMTabTemplate mmTab = Content as MMTabTemplate;
                if (mmTab != null)
                {
                    if (mmTab.HasDataToDisplayPlot)
                    {
                        if (!_scurPlotwizardPath.StartsWith("Top.appModelV8.Properties.Data"))
                        {
                            plotCount = 2;
                        }
                    }
                }
            }

            return plotCount;
        }

        /// <summary>
        /// imgBmp must be a System.Drawing.Bitmap; any other Image makes the cast null and Save
        /// then throws. The BMP bytes are copied into a second stream that becomes the
        /// BitmapImage's source.
        /// </summary>
        public System.Windows.Media.Imaging.BitmapSource ConvertImagetoBitmapSource(
            System.Drawing.Image imgBmp)
        {
            MemoryStream memory = new MemoryStream();
            (imgBmp as System.Drawing.Bitmap).Save(memory, System.Drawing.Imaging.ImageFormat.Bmp);
            BitmapImage bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            bitmapImage.StreamSource = new MemoryStream(memory.ToArray());
            bitmapImage.EndInit();
            return bitmapImage;
        }

        /// <summary>
        /// Appends the separator to the end of the first group on the first tab. The ribbon must
        /// already have at least one tab with at least one group, or the indexing throws.
        /// </summary>
        private void AddSeparatorToolAfterAdhocPlotItem(XamRibbon targetRibbon)
        {
            RibbonGroup sp = targetRibbon.Tabs[0].RibbonGroups[0];
            SeparatorTool sr = new SeparatorTool();
            sp.Items.Add(sr);
        }

        #endregion
    }
}
