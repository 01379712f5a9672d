/*
 * Hosts the AxPfsplot control inside plotHost on a WPF document screen. The plot is filled from an
 * in-memory plot value, from persisted XML, or from EO block variables looked up by name pattern,
 * and it is kept current while a simulation runs. CreateScreen resolves the host, so Unity injects
 * ViewModel, and then calls InitializeScreen; the first Loaded event reads the screen subject's
 * saved state and either restores its XML or copies fresh data. Case messages and engine update
 * messages reach ProcessMessage and cxsCase_Message, which redraw the plot on solver events or
 * append time points for variables dropped onto it. SaveState and ExportPlotInfo serialize through
 * SavePlotInfo into the XML shape that LoadPlotSetting and LoadPlotData read back, and the flags
 * _bIsLoading, _bLivePlot, _bOrphan and _plotHasBeenModifiedbyUser decide which handlers and
 * redraws act.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml;

using BelneLia.LanroVex.Happ;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.LanroVex.MMControls.Plotting;
using BelneLia.LanroVex.UnmanagedWrapper;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Modularity;
using Infragistics.Windows.Ribbon;
using Microsoft.Practices.Composite.Logging;
using Microsoft.Practices.Composite.Events;
using BelneLia.Visualisation.CommonShell;
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    /// <summary>
    /// Interaction logic for ApwnPfsTimePlotHost.xaml
    /// </summary>
public partial class ApwnPfsTimePlotHost : ApwnDocumentControl, IDisposable, INotifyPropertyChanged, IPlotInfoExportable
{
    /// <summary>
    /// Used by DoCustomPrint, DoCustomPrintPreview and DoCustomPrintSetup, which pass them to
    /// _plot.InvokeMenuItem and then report success whatever the plot does.
    /// </summary>
    const int ID_PLOT_PRINT = 32799; //ID for Print Action on PFSPlot Control
    const int ID_PLOT_PRINT_PREVIEW = 32800; //ID for PrintPreview Action on PFSPlot Control
    const int ID_PLOT_PRINT_SETUP = 32801; //ID for Print Setup Action on PFSPlot Control

    /// <summary>
    /// Assigned only in InitializeScreen; the drop-text handler and GetSeriesDataPointEO resolve
    /// paths through it, so both depend on InitializeScreen having run.
    /// </summary>
    private BelneLia.AspenCxs.CxsCase _cxsCase;
    /// <summary>
    /// Prefix that marks a path relative to the EO flowsheet; ParseInitialPath strips it and
    /// resolves the rest into a full case path.
    /// </summary>
    private const string EOFlowsheetSegmentInPath = "!EO Flowsheet!";

    /// <summary>
    /// Static counters shared by all plot hosts. InitializeScreen increments one of them for each
    /// new screen and appends the value to the header, so successive screens get distinct tab
    /// names.
    /// </summary>
    public static int iTabIndex = 0;
    public static int iTabIndexH = 0;

    /// <summary>
    /// The plot control, created in the constructor and set to null by Dispose; MainRedrawPlot
    /// checks for null so redraw requests after disposal return early.
    /// </summary>
    public AxPFSPlotLib.AxPfsplot _plot;
    /// <summary>
    /// In-memory data source. When it is set, CopyDatatoPlotComponent copies from it; otherwise it
    /// falls back to the EO live-data path. It holds a clone of the display arguments' value from
    /// InitializeScreen, or the ad hoc plot's value when the plot is restored from XML.
    /// </summary>
    private IPlotValue _plotValue;
    /// <summary>
    /// Curves queued to be appended after the main plot. RedrawPlotAdd appends and then clears
    /// them, and CopyDatatoPlotComponentFn appends whatever is still queued each time it runs.
    /// </summary>
    public List<IPlotValue> _additionalPlots;
    private IApwnDocument _document;

    /// <summary>
    /// Node, variable-path and unit fields copied from the screen subject by the Loaded handler;
    /// GetACMPlotData and CopyDataLivePlot use them to query the EO block. _sVarPaths holds
    /// '$'-separated Y variable patterns, and _sYVarPath starts empty.
    /// </summary>
    private string _sCurrentNodeName;
    private string _sCurrentnodeType;
    private string _sXVarPath;
    private string _sYVarPath;
    private string _sVarPaths;
    /// <summary>
    /// _sXVarUOM is the X unit currently written into the plot settings, and _sYVarsUOM holds the Y
    /// units joined with '?'. CopyDataLivePlot compares them with the fresh units to decide which
    /// settings lines to rewrite, then stores the new ones, and SaveState writes both back to the
    /// subject.
    /// </summary>
    public string _sXVarUOM;
    public string _sYVarsUOM;
    /// <summary>
    /// Plot name passed to GetACMPlotData and shown as the message-box caption; OnObjectDeleteEvent
    /// closes an orphaned screen only when the subject has one.
    /// </summary>
    private string _plotID;

    /// <summary>
    /// Serialized plot taken from the subject; when it is present the Loaded handler restores the
    /// plot from it instead of copying fresh data.
    /// </summary>
    private string _PersistXML;
    // when this flag is true, we will not redraw the plot, we will just update the user components and redraw the plot grid
    public bool _bIsLoading;
    /// <summary>
    /// _bLoaded becomes true only at the end of the first complete Loaded pass; until then focus
    /// changes leave the ribbon alone and later Loaded events repeat the load. bInReinit is set by
    /// message 118 and cleared by 109, and while it is set ProcessMessage ignores every other code.
    /// </summary>
    private bool _bLoaded;
    private bool bInReinit;

    public List<string> _varUnits;

    /// <summary>
    /// Two separate format tabs: _formatRibbon serves a plot still tied to its node, and
    /// _OrphanformatRibbon serves one whose node is gone. _bOrphan chooses between them on focus
    /// and on load.
    /// </summary>
    private readonly TimePlotFormatRibbon _formatRibbon = new TimePlotFormatRibbon();
    private readonly TimePlotFormatRibbon _OrphanformatRibbon = new TimePlotFormatRibbon();

    // When this flag is true, the user has made some kind of modification to the plot, so when the ADHOC plot wants
    // to redraw itself, we need to re-set the plot's data to match the backing data, but then also reset any
    // custom changes. So I'm keeping track of that here.
    private bool _plotHasBeenModifiedbyUser;
    /// <summary>
    /// Taken from the subject. RedrawPlot and RedrawPlotAdd clear its variable lists after drawing,
    /// and the Loaded handler takes its PlotValue as the data source when restoring from XML.
    /// </summary>
    private IAdhocPlot _AdhocPlot;

    /// <summary>
    /// Zoom slider bounds, copied into ZoomMinimum and ZoomMaximum by the constructor; SetPlotZoom
    /// clamps the plot's own zoom level to this range.
    /// </summary>
    double mdSliderMin = 1; // value retrieved from setting could be > 1
    double mdSliderMax = 64; // 64 * 100% = 6400%
    /// <summary>
    /// Used for both the small and the large slider step.
    /// </summary>
    double mdLargeSliderStep = 0.5;

    /// <summary>
    /// Live-data source created once by InitHappMsg. Its OnUpdateMessage handler feeds
    /// ProcessMessage, and RemoveSubscribedMsgs detaches and disposes it.
    /// </summary>
    private HappLS _eventAttachedHappLS;

    /// <summary>
    /// Node returned by the case's HappNode custom action for the plot path; when it is null, live
    /// plotting is switched off.
    /// </summary>
    private IHNode _happNode = null;

    private string _plotPath;

    /// <summary>
    /// _bLivePlot means the plot redraws on solver messages. _bOrphan means the plot's node no
    /// longer exists, so redraws stop and the orphan format tab is used; MainRedrawPlot sets it
    /// when the node lookup fails.
    /// </summary>
    private bool _bLivePlot = false;
    private bool _bOrphan = false;
    /// <summary>
    /// Read from the subject on load and written back to it by SaveState.
    /// </summary>
    public ArrayList _arrayAdditionalPlots;

    private PlotVariableDescriptorCollection _IndependentVariableList;
    private PlotVariableDescriptorCollectionCollection _DependentVariableLists;
    private PlotVariableDescriptorCollection _ParametricVariableList;
    private DependentVariableParentCollection _DependentVariableParent;

    /// <summary>
    /// Counts integration-step messages since the last reset; cxsCase_Message increments it and
    /// sets it back to zero on engine messages and at the end of synchronization.
    /// </summary>
    public int iRefresh = 0;
    /// <summary>
    /// Variable paths dropped onto the plot, in drop order and unique ignoring case. Each path
    /// containing "cxs:" or "!EO" adds one entry to both _graph2DYVarsPathList and
    /// _graph2DYVarsNameList, so index i in all three lists refers to the same variable, and
    /// RefreshTimePlotAfterStep adds that variable's points to series i + 1.
    /// </summary>
    private List<string> _sCxsPathList = new List<string>();
    private List<string> _YCurrentNodeNameList = new List<string>();
    private List<string> _YPlotVarsList = new List<string>();
    /// <summary>
    /// For a cxs: path the path list stores the block name and the name list the engine variable
    /// name. For an !EO path the path list stores the resolved variable path and the name list the
    /// resolved CURRENTTIME path of the same block.
    /// </summary>
    private List<string> _graph2DYVarsPathList = new List<string>();
    private List<string> _graph2DYVarsNameList = new List<string>();

    //---XML---//
    string[] sp = { "\r", "\n" };

    //---LiveUpdate---//
    bool _bLivePlotSupported = true;

    //---Begin Constructor Logic---//
    public ApwnPfsTimePlotHost(IUnityContainer container, IApwnDocument doc)
    {
        InitializeComponent();

        // The control is only created here; it gets its parent plotHost and its window handle in
        // InitializeScreen and in the Loaded handler, through CreateControl.
        _plot = new AxPFSPlotLib.AxPfsplot();
        _plot.AllowDrop = true;
        base.UnityContainer = container;

        if (_formatRibbon != null)
        {
            _formatRibbon.Container = container;
        }
        if (_OrphanformatRibbon != null)
        {
            _OrphanformatRibbon.Container = container;
        }

        // Subscribes to the container's CxsCase messages; RemoveSubscribedMsgs resolves the case
        // again to detach, so both rely on the container returning the same instance.
        var cxsCase = container.Resolve<CxsCase>();
        if (cxsCase != null)
        {
            cxsCase.Message += cxsCase_Message;
        }

        // ZoomDone lets SetPlotZoom carry zoom changes made inside the plot back into the slider.
        _plot.ZoomDone += new AxPFSPlotLib._DPfsplotEvents_ZoomDoneEventHandler(plot_ZoomDone);
        _additionalPlots = new List<IPlotValue>();

        //---Begin WPF EventHandler(s)
        Loaded += ApwnPfsTimePlotHost_Loaded;
        // Both WPF keyboard focus on the host and WinForms focus on the plot bring the matching
        // format tab forward through _plot_GotFocus.
        PreviewGotKeyboardFocus += _plot_GotFocus;
        _plot.GotFocus += _plot_GotFocus;

        // The screen disposes itself when it gets closed.
        container.Resolve<IEventAggregator>()
            .GetEvent<ScreenClosedEvent>().Subscribe(OnScreenClosed);
        // Zoom-to-fit runs ExecuteZoomToFullCommand; zoom in and zoom out are base-class overrides
        // further down.
        ZoomToFitCommand = new ApwnCommand(ExecuteZoomToFullCommand);

        container.Resolve<IEventAggregator>()
            .GetEvent<PFSContextMenuShowEvent>().Subscribe(OnShowContextMenu);

        // These events handle the removal of this screen when a node has been deleted.
        container.Resolve<IEventAggregator>()
            .GetEvent<UpdateAllEvent>().Subscribe(OnUpdateAllEvent);
        container.Resolve<IEventAggregator>()
            .GetEvent<ObjectDeleteEvent>().Subscribe(OnObjectDeleteEvent);
        //Setup Slider.
        ZoomMinimum = mdSliderMin;
        ZoomMaximum = mdSliderMax;
        ZoomSmallChange = mdLargeSliderStep;
        ZoomLargeChange = mdLargeSliderStep;
        //---End WPF EventHandler(s)

        _bLoaded = false;

        // Declares that this screen needs the PlotContextualRibbonGroup contextual group;
        // UpdateContextualRibbonGroup later fills that group's tabs.
        RequiredContextualTabs.Clear();
        RequiredContextualTabs.Add("PlotContextualRibbonGroup");
    }
    //---End Constructor Logic---//

    private void OnUpdateAllEvent(UpdateAllEventArgs args)
    {
        // After a global update, the screen closes only when its subject has a plot path and
        // IsMainNodeExisting reports that node gone; screens without a path stay open.
        var subject = ScreenSubject as ApwnPfsTimePlotScreenSubject;
        if (subject != null && !string.IsNullOrEmpty(subject.PlotPath)
            && !ApwnDocumentControl.IsMainNodeExisting(UnityContainer, subject.PlotPath))
        {
            // Needs _document, which InitializeScreen sets. When the active window is not a
            // ValvoTecWindow, the screen stays open.
            var shellWindow = (_document.Application as ApwnApplication).ActiveWindow as ValvoTec.ValvoTecWindow;
            if (shellWindow != null)
            {
                shellWindow.CloseScreen(this);
            }
        }
    }

    private void OnObjectDeleteEvent(ObjectDeleteEventArgs args)
    {
        // Any object deletion closes this screen when it has a plot ID and is already orphaned;
        // the deleted object itself is not checked.
        var subject = ScreenSubject as ApwnPfsTimePlotScreenSubject;
        if (subject != null && !string.IsNullOrEmpty(subject.PlotID) && _bOrphan)
        {
            var shellWindow = (_document.Application as ApwnApplication).ActiveWindow as ValvoTec.ValvoTecWindow;
            if (shellWindow != null)
            {
                shellWindow.CloseScreen(this);
            }
        }
    }

    private void _plot_GotFocus(object sender, EventArgs e)
    {
        // Focus events that arrive before the first complete load are ignored, so the ribbon is
        // not switched for a plot that has not been built yet.
        if (!_bLoaded)
        {
            return;
        }
        if (!_bOrphan)
        {
            UpdateContextualRibbonGroup(_formatRibbon);
        }
        else
        {
            UpdateContextualRibbonGroup(_OrphanformatRibbon);
        }
    }

    private void OnShowContextMenu(PFSContextMenuShowEventArgs e)
    {
        // Gives the WinForms host keyboard focus whenever a PFS context menu is about to show.
        plotHost.Focus();
    }

    /// <summary>
    /// Runs on every Loaded event but does the full setup only once. It copies the subject's state
    /// into fields, decides live and orphan status, then either restores persisted XML or copies
    /// fresh data into the plot.
    /// </summary>
    private void ApwnPfsTimePlotHost_Loaded(object sender, RoutedEventArgs e)
    {
        // Later Loaded events, such as when the tab is shown again, only restore the right format
        // tab.
        if (_bLoaded)
        {
            if (!_bOrphan)
            {
                UpdateContextualRibbonGroup(_formatRibbon);
            }
            else
            {
                UpdateContextualRibbonGroup(_OrphanformatRibbon);
            }
            return;
        }

        // _bIsLoading stays true until the end. This makes plot_OnModified and plot_OnLivePlot
        // ignore changes made while the plot is being filled, and makes CopyDatatoPlotComponent
        // detach the plot handlers during the copy.
        _bIsLoading = true;
        _plotHasBeenModifiedbyUser = false;
        var subject = ScreenSubject as ApwnPfsTimePlotScreenSubject;
        // The subject must be an ApwnPfsTimePlotScreenSubject. Its PlotData chooses the source:
        // null with a plot path means a live plot bound to a node, and anything else means static
        // data without live support.
        ArrayList plotData = subject.PlotData;
        _arrayAdditionalPlots = subject.AdditionalPlots;
        if (_arrayAdditionalPlots == null)
        {
            _arrayAdditionalPlots = new ArrayList();
        }

        if (plotData == null && !string.IsNullOrEmpty(subject.PlotPath))
        {
            // Looks the node up through the case's HappNode custom action; InitHappMsg then turns
            // live plotting off if the lookup returned null.
            _happNode = _document.Case.InvokeAction("Top.appModelV8.Custom Actions", "HappNode", new object[] { subject.PlotPath }) as IHNode;
            InitHappMsg();
        }
        else
        {
            _bLivePlotSupported = false;
            _bLivePlot = false;
        }

        _sCurrentNodeName = subject.CurrentNodeName;
        _sCurrentnodeType = subject.CurrentnodeType;
        _sXVarPath = subject.XVarPath;
        _sYVarPath = "";
        _sVarPaths = subject.VarPaths;
        _sXVarUOM = subject.XVarUOM;
        _sYVarsUOM = subject.YVarsUOM;

        // Repeats InitializeScreen's numbering without incrementing, reading the shared counters
        // as they are now, so plots opened in between change the number.
        if (subject.Title.IndexOf("Time Plot") > 0)
        {
            Header = subject.Title + iTabIndex.ToString();
        }
        else
        {
            Header = subject.Title + " " + iTabIndexH.ToString();
        }

        _plotID = subject.PlotID;
        _plotPath = subject.PlotPath;
        _AdhocPlot = subject.AHPlot;
        if (subject.LivePlotSupport.HasValue)
        {
            _bLivePlotSupported = subject.LivePlotSupport.Value;
        }
        if (subject.UserModified.HasValue)
        {
            _plotHasBeenModifiedbyUser = subject.UserModified.Value;
        }
        // Live by default exactly when there is no static plot data; a saved LivePlot value
        // overrides that.
        _bLivePlot = plotData == null;
        if (subject.LivePlot.HasValue)
        {
            _bLivePlot = subject.LivePlot.Value;
        }
        _bOrphan = false;
        if (subject.Orphan.HasValue)
        {
            _bOrphan = subject.Orphan.Value;
        }

        _PersistXML = subject.PersistXML;
        // An orphan with nothing persisted has nothing to show. The method returns before the
        // control is created and _bLoaded stays false, so the next Loaded event repeats this pass.
        if (_bOrphan && string.IsNullOrEmpty(_PersistXML))
        {
            return;
        }

        // LoadXml throws XmlException on malformed persisted text, and that exception is not
        // caught in this handler.
        var xmlDoc = new XmlDocument();
        if (!string.IsNullOrEmpty(_PersistXML))
        {
            xmlDoc.LoadXml(_PersistXML);
        }

        // Parents the control to plotHost and creates its window before any settings or data
        // calls, then forwards arrow and Apps keys to it.
        plotHost.Child = _plot;
        _plot.CreateControl();
        plotHost.PreviewKeyDown += OnPlotHostPreviewKeyDown;

        if (!string.IsNullOrEmpty(_PersistXML))
        {
            // Settings are applied before data, the same order in which SavePlotInfo writes them.
            LoadPlotSetting(xmlDoc, ref _plot);
            LoadPlotData(xmlDoc, ref _plot);
        }
        else
        {
            CopyDatatoPlotComponent();
        }

        // The format tab is bound to the plot here. Only the orphan tab is pushed to the ribbon
        // now; the normal one appears on focus.
        if (!_bOrphan)
        {
            _formatRibbon.SetPlotToFormat(_plot);
        }
        else
        {
            _OrphanformatRibbon.SetPlotToFormat(_plot);
            UpdateContextualRibbonGroup(_OrphanformatRibbon);
        }

        // CanLivePlot reflects support, and a plot that cannot go live is forced off before
        // SetPlotIsLive.
        _plot.CanLivePlot = _bLivePlotSupported;
        if (!_bLivePlotSupported)
        {
            _bLivePlot = false;
        }
        _plot.SetPlotIsLive(_bLivePlot);

        // When restoring from XML, later redraws copy from the ad hoc plot's value. Without XML,
        // _plotValue keeps whatever InitializeScreen cloned.
        if (!string.IsNullOrEmpty(_PersistXML) && _AdhocPlot != null)
        {
            _plotValue = _AdhocPlot.PlotValue;
        }

        // Both flags flip only after the final refresh, so change events raised while loading do
        // not mark the document or the plot as modified.
        _plot.Refresh();
        _bLoaded = true;
        _bIsLoading = false;
    }

    /// <summary>
    /// Translates WPF arrow and Apps keys into Windows virtual-key codes (37 left, 38 up, 39 right,
    /// 40 down) and hands them to the plot's KeyDown; other keys pass through unhandled.
    /// </summary>
    private void OnPlotHostPreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
    {
        int mappedKey;
        switch (e.Key)
        {
            case Key.Left:
                mappedKey = 37;
                break;
            case Key.Up:
                mappedKey = 38;
                break;
            case Key.Right:
                mappedKey = 39;
                break;
            case Key.Down:
                mappedKey = 40;
                break;
            case Key.Apps:
                mappedKey = 93; //VK_APPS
                break;
            default:
                return;
        }
        // Keep the host from moving focus on arrow keys; the plot handles them.
        e.Handled = true;
        _plot.KeyDown(mappedKey, 1, 0);
    }

    /// <summary>
    /// Appends one time point per dropped variable to series i + 1, reading the current simulation
    /// time and value without units. It runs only when the path and name lists have the same
    /// non-zero length. The whole pass stops at the first entry whose path has both or neither of
    /// the cxs: and !EO markers.
    /// </summary>
    private void RefreshTimePlotAfterStep()
    {
        // These locals are reused across iterations, but both getters reset dTime and dValue to
        // NaN first, so a failed lookup never reuses the previous variable's value.
        string sVarPathT = "";
        string sVarNameT = "";
        double dTime = double.NaN;
        double dValue = double.NaN;
        string sTimeUOM = "";
        string sVarUOM = "";
        string sBlockNameEO = "";

        int size1 = _graph2DYVarsPathList.Count;
        int size2 = _graph2DYVarsNameList.Count;
        if (size1 == size2 && size1 > 0)
        {
            for (int i = 0; i < size1; i++)
            {
                string sCxsPath = _sCxsPathList[i];
                // The path kind picks the lookup: cxs: without !EO reads block variables as text,
                // and !EO without cxs: resolves case nodes.
                int iCxsV = sCxsPath.IndexOf("!EO", StringComparison.OrdinalIgnoreCase);
                int iCxsBlock = sCxsPath.IndexOf("cxs:", StringComparison.OrdinalIgnoreCase); //could be cxs:114...
                sVarPathT = _graph2DYVarsPathList[i];
                sVarNameT = _graph2DYVarsNameList[i];
                if (iCxsV < 0 && iCxsBlock >= 0)
                {
                    GetSeriesDataPoint(ref sVarPathT, ref sVarNameT, ref dTime, ref dValue, ref sTimeUOM, ref sVarUOM, false);
                } else if (iCxsV >= 0 && iCxsBlock < 0)
                {
                    GetSeriesDataPointEO(ref sVarPathT, ref sVarNameT, ref dTime, ref dValue, ref sTimeUOM, ref sVarUOM, ref sBlockNameEO, false);
                } else
                {
                    return; //exit
                }
                // A failed lookup leaves NaN, and that series simply gets no point for this step.
                if (!double.IsNaN(dTime) && !double.IsNaN(dValue))
                {
                    _plot.AddTimeData((short)(i + 1), dTime, dValue);
                }
            }
        }
    }

    /// <summary>
    /// Clears the time data of each dropped variable, rewinds the time axis to 0, resets iRefresh
    /// and rescales; with empty or unequal lists nothing happens.
    /// </summary>
    private void ClearTimePlotDataAtStart()
    {
        int size1 = _graph2DYVarsPathList.Count;
        int size2 = _graph2DYVarsNameList.Count;
        if (size1 == size2 && size1 > 0)
        {
            for (int i = 0; i < size1; i++)
            {
                _plot.ClearTimeData((short)i);
            }
            _plot.RewindTimeData(0.0);
            iRefresh = 0;
            _plot.UpdateAxis();
        }
    }

    /// <summary>
    /// Reads one time/value pair for an EO variable. sVarNameT is the path of the block's
    /// CURRENTTIME variable and sVarPathT the variable itself; both go through ParseInitialPath and
    /// are resolved as case nodes. All outputs are reset first, so any failure leaves NaN values
    /// and empty strings. With bfUOM set, it also returns both units and a legend name.
    /// </summary>
    private void GetSeriesDataPointEO(ref string sVarPathT, ref string sVarNameT, ref double dTime,
                                      ref double dValue, ref string sTimeUOM, ref string sVarUOM, ref string sBlockNameEO, bool bfUOM)
    {
        dTime = double.NaN;
        dValue = double.NaN;
        sTimeUOM = "";
        sVarUOM = "";
        sBlockNameEO = "";

        CxsNode cxsVarNameNode = null;
        CxsNode cxsVarPathNode = null;
        try
        {
            cxsVarNameNode = _cxsCase.ResolveNode(ParseInitialPath(_cxsCase, sVarNameT));
            cxsVarPathNode = _cxsCase.ResolveNode(ParseInitialPath(_cxsCase, sVarPathT));
        }
        catch (Exception)
        {
            return; //return if can't do CxsCase::ResolveNode for either var name or label/value
        }

        if (cxsVarNameNode == null || cxsVarPathNode == null)
        {
            return;
        }

        // The unboxing casts need both node values to be boxed doubles.
        dTime = (double)cxsVarNameNode.Value;
        dValue = (double)cxsVarPathNode.Value;

        if (bfUOM)
        {
            // Example: a parent path ending in "Blocks.B1.Variables" gives "B1", and the label is
            // appended to make "B1.<label>". With nested blocks the result keeps the inner
            // ".Blocks." segments, because the cut starts at the first "Blocks.".
            string sBlockPath = cxsVarPathNode.ParentPath;
            int iStart = sBlockPath.IndexOf("Blocks.", StringComparison.OrdinalIgnoreCase) + "Blocks.".Length;
            int iEnd = sBlockPath.LastIndexOf(".Variables", StringComparison.OrdinalIgnoreCase);
            if (iEnd - iStart > 0)
            {
                sBlockNameEO = sBlockPath.Substring(iStart, iEnd - iStart);
                sBlockNameEO = sBlockNameEO + "." + cxsVarPathNode.Label;
            }
            sTimeUOM = cxsVarNameNode.Units;
            sVarUOM = cxsVarPathNode.Units;
        }
    }
    
    private void GetSeriesDataPoint(ref string sVarPath, ref string sVarName, ref double dTime,
                                    ref double dValue, ref string sTimeUOM, ref string sVarUOM,
                                    bool bfUOM)
    {
        dTime = double.NaN;
        dValue = double.NaN;
        sTimeUOM = "";
        sVarUOM = "";

        //First make sure the path and name are Non-Empty.
        if(string.IsNullOrEmpty(sVarPath) || string.IsNullOrEmpty(sVarName))
        {
            return;
        }

        //Get the Current Time for X Axis
        string sCurrTimeVar = EOVariableUtils.GetEOBlockVariables(sVarPath, "CURRENTTIME");
        double? dSimTime;
        dSimTime = null;
        if (!string.IsNullOrEmpty(sCurrTimeVar))
        {
            // RemoveEmptyEntries drops blank lines, so a trailing newline is not taken as a unit
            // line.
            string[] sTimeLines = sCurrTimeVar.Split(new[] { "\n" }, StringSplitOptions.RemoveEmptyEntries );
            if (sTimeLines != null)
            {
                int sTimeCount = sTimeLines.Length;
                if (sTimeCount > 0)
                {
                    string sTimeVar = sTimeLines[0];
                    // Only the first line is inspected; a reply whose first line is not the
                    // CURRENTTIME assignment is treated as having no time.
                    if (sTimeVar.StartsWith("CURRENTTIME="))
                    {
                        int iEqualSign = sTimeVar.IndexOf("=");
                        // ValueToDouble returns a nullable, and a null result ends the lookup.
                        dSimTime = CxsConverter.ValueToDouble(sTimeVar.Substring(iEqualSign + 1));
                        if (!dSimTime.HasValue)
                        {
                            return;
                        }
                        dTime = dSimTime.Value;
                        // Try to get units
                        if (bfUOM && sTimeCount > 1)
                        {
                            sTimeUOM = sTimeLines[1];
                            if (sTimeUOM == "*")
                            {
                                sTimeUOM = "";
                            }
                        }
                    }
                    else
                    {
                        return; //no current time var, return
                    }
                }
                else
                {
                    return; //no current time values info, return
                }
            }
            else
            {
                return; //no current time var info, return
            }
        }
        else
        {
            return; //no current time info, return
        }

        //Get the variable data.
        string sVarVar = EOVariableUtils.GetEOBlockVariables(sVarPath, sVarName);
        double? dSimVar;
        dSimVar = null;
        if (!string.IsNullOrEmpty(sVarVar))
        {
            string[] sVarLines = sVarVar.Split(new[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
            if (sVarLines != null)
            {
                int sVarCount = sVarLines.Length;
                if (sVarCount > 0)
                {
                    string sVarValue = sVarLines[0];
                    // The prefix must be the exact requested name followed by '=', and StartsWith
                    // compares it case-sensitively using the current culture.
                    if (sVarValue.StartsWith(sVarName + "="))
                    {
                        int iValEqualSign = sVarValue.IndexOf("=");
                        dSimVar = CxsConverter.ValueToDouble(sVarValue.Substring(iValEqualSign + 1));
                        if (!dSimVar.HasValue)
                        {
                            return;
                        }
                        dValue = dSimVar.Value;
                        // Try to get units
                        if (bfUOM && sVarCount > 1)
                        {
                            sVarUOM = sVarLines[1];
                            if (sVarUOM == "*")
                            {
                                sVarUOM = "";
                                return;
                            }
                        }
                    }
                    else
                    {
                        return; // no variable data
                    }
                }
                else
                {
                    return; // no variable data
                }
            }
            else
            {
                return; // no variable data
            }
        } else
        {
            return; //no data, return
        }
    }

    /// <summary>
    /// Turns a file drop on the plot into a FileDropEvent carrying the paths split on '\n'. An
    /// empty last entry remains if the list ends with a newline, because no split options are
    /// given.
    /// </summary>
    private void _plot_OnDropFiles(object sender, AxPFSPlotLib._DPfsplotEvents_OnDropFilesEvent e)
    {
        if (e == null)
        {
            return;
        }
        string varFiles = e.varFiles;
        if (string.IsNullOrEmpty(varFiles))
        {
            return;
        }
        string[] strPaths = varFiles.Split(new char[] { '\n' });
        var eventAggregator = this.UnityContainer.Resolve<IEventAggregator>();
        eventAggregator.GetEvent<BelneLia.LanroVex.Infrastructure.Events.FileDropEvent>().Publish(new BelneLia.LanroVex.Infrastructure.Events.FileDropEventArg { DropFiles = strPaths });
    }  // _plot_OnDropFiles
    /// <summary>
    /// Attaches the plot's change, live-toggle and drop-text handlers. OnDropText is detached
    /// first, so repeated calls leave a single drop handler. RemovePfsPlotMsgs is the counterpart,
    /// and CopyDatatoPlotComponent pairs the two around a data copy.
    /// </summary>
    public void AddPfsPlotMsgs()
    {
        if (_plot == null)
        {
            return;
        }
        _plot.Modified += plot_OnModified;
        _plot.OnLivePlot += plot_OnLivePlot;
        _plot.OnDropText -= _plot_OnDropText;
        _plot.OnDropText += _plot_OnDropText;
    }
    public void RemovePfsPlotMsgs()
    {
        if (_plot == null)
        {
            return;
        }
        _plot.Modified -= plot_OnModified;
        _plot.OnLivePlot -= plot_OnLivePlot;
        _plot.OnDropText -= _plot_OnDropText;
    }
    /// <summary>
    /// The node's messages reach the host through the case's Message handler added in the
    /// constructor, and the engine's update messages through the live-data source attached here.
    /// A plot whose node the case does not know cannot follow runs.
    /// </summary>
    private void InitHappMsg()
    {
        // Without a node, live plotting is turned off. Otherwise the live-data source is created
        // only on the first call, so calling again attaches no second handler.
        if (_happNode == null)
        {
            _bLivePlotSupported = false;
            _bLivePlot = false;
        }
        else if (_eventAttachedHappLS == null)
        {
            _eventAttachedHappLS = new HappLS();
            _eventAttachedHappLS.OnUpdateMessage += happLs_OnUpdateMessage;
        }
    }
    /// <summary>Removes the live-data source's handler, the case's Message handler and the plot's handlers.</summary>
    public void RemoveSubscribedMsgs()
    {
        // The source is set to null after disposal, so a second call skips this step.
        if (_eventAttachedHappLS != null)
        {
            _eventAttachedHappLS.OnUpdateMessage -= happLs_OnUpdateMessage;
            _eventAttachedHappLS.Dispose();
            _eventAttachedHappLS = null;
        }
        // Resolves the case again to detach the handler added in the constructor.
        CxsCase cxsCase = UnityContainer.Resolve<CxsCase>();
        if (cxsCase != null)
        {
            cxsCase.Message -= cxsCase_Message;
        }
        RemovePfsPlotMsgs();
    }
    /// <summary>
    /// Outside loading, a change reported by the plot marks it as user-modified and publishes the
    /// document-dirty event. The flag makes MainRedrawPlot keep the user's formatting on the next
    /// solver redraw.
    /// </summary>
    public void plot_OnModified(object sender, EventArgs e)
    {
        if (this._bIsLoading)
        {
            return;
        }
        // When loading, we don't need to dirty the document.
        this._plotHasBeenModifiedbyUser = true;
        this.SetDocModified();
    }
    /// <summary>
    /// Records the live toggle made on the plot itself; MainRedrawPlot checks _bLivePlot before
    /// each redraw.
    /// </summary>
    public void plot_OnLivePlot(object sender, AxPFSPlotLib._DPfsplotEvents_OnLivePlotEvent e)
    {

        if (this._bIsLoading)
        {
            return;
        }
        this._bLivePlot = e.set;
    }
    /// <summary>
    /// Publishes SetDocumentDirtyEvent with DirtyFlag false and this class's name as Source; how
    /// the document reacts is up to the subscriber.
    /// </summary>
    private void SetDocModified()
    {
        var eventAggregator = this.UnityContainer.Resolve<IEventAggregator>();
        eventAggregator.GetEvent<SetDocumentDirtyEvent>().Publish(new SetDocumentDirtyEventArg
        {
            DirtyFlag = false,
            Source = "ApwnPfsTimePlotHost"
        });
    }
    /// <summary>
    /// Handles text dropped onto the plot background (objectID -1). It pulls variable paths out of
    /// the dropped grid XML, appends the new ones to _sCxsPathList, derives their lookup keys, and
    /// adds one series per new variable with its first time point; cxsCase_Message later extends
    /// these series step by step.
    /// </summary>
    private void _plot_OnDropText(object sender, AxPFSPlotLib._DPfsplotEvents_OnDropTextEvent e)
    {
        if (e != null && e.objectID == -1)
        {
            string strXML = e.text;
            string strPath = null;
            if (!string.IsNullOrEmpty(strXML))
            {
                //get rid of tabs and sp;
                strPath = strXML.Trim();
                // Keeps only the span from the first '<' to the last '>'. The cut is made only
                // when '<' is not at position 0, so "x<a/>" becomes "<a/>", while text after the
                // last '>' stays when the string starts with '<'.
                int iStart = strPath.IndexOf("<", StringComparison.OrdinalIgnoreCase);
                int iEnd = strPath.LastIndexOf(">", StringComparison.OrdinalIgnoreCase);
                if (iStart > 0 && iEnd > 0 && iEnd - iStart > 0)
                {
                    strPath = strPath.Substring(iStart, iEnd - iStart + 1);
                }

                if (!string.IsNullOrEmpty(strPath))
                {
                    // Lines are split on both \r and \n with empty entries dropped, so \r\n pairs
                    // yield no blank lines, and every line is trimmed before matching.
                    string[] sList = strPath.Split(sp, StringSplitOptions.RemoveEmptyEntries);
                    int iSize = sList.Length;
                    string sTmp = "";
                    string sLine = "";
                    int iFound = 0;
                    int iIndex1 = 0;
                    int iIndex2 = 0;
                    List<string> tmpList = new List<string>();
                    bool flagGrid = false;
                    for (int i = 0; i < iSize; i++)
                    {
                        sTmp = sList[i].Trim();
                        // Variable attributes count only after a "<Format>Grid</Format>" line has
                        // been seen. The flag is never reset, so later blocks in the same drop are
                        // accepted too.
                        if (!flagGrid && string.Compare(sTmp, "<Format>Grid</Format>", true) == 0)
                        {
                            flagGrid = true;
                        }
                        if (flagGrid && string.Compare(sTmp, "<Attribute>Variable</Attribute>", true) == 0)
                        {
                            // The path must be on the very next line as "<Path>...</Path>",
                            // starting at column 0 after trimming. Example:
                            // "<Path>cxs:1.Blocks.B1.Engine.Variables.T</Path>" yields the text
                            // between the tags. Paths that mention CURRENTTIME anywhere are
                            // skipped.
                            iFound = i + 1; //next line should be the variable path
                            if (iFound < iSize)
                            {
                                sLine = sList[iFound].Trim();
                                iIndex1 = sLine.IndexOf("<Path>", StringComparison.OrdinalIgnoreCase);
                                iIndex2 = sLine.LastIndexOf("</Path>", StringComparison.OrdinalIgnoreCase);
                                if (iIndex1 == 0 && iIndex2 > 0)
                                {
                                    iIndex1 = iIndex1 + "<Path>".Length;
                                    if (iIndex2 - iIndex1 > 0)
                                    {
                                        sLine = sLine.Substring(iIndex1, iIndex2 - iIndex1);
                                        sLine = sLine.Trim();
                                        sTmp = "";
                                        if((iIndex2 = sLine.LastIndexOf("CURRENTTIME", StringComparison.OrdinalIgnoreCase)) == -1)
                                        {
                                            tmpList.Add(sLine);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    int tmpSize = tmpList.Count;
                    if(tmpSize > 0)
                    {
                        // Merges into _sCxsPathList ignoring case. startN grows as items are
                        // added, so a path repeated within the same drop is added only once.
                        int oldSize = _sCxsPathList.Count;
                        int startN = oldSize;
                        bool flagFound = false;
                        // First time
                        if (oldSize == 0)
                        {
                            for (int i = 0; i < tmpSize; i++)
                            {
                                _sCxsPathList.Add(tmpList[i]);
                            }
                        } else
                        {
                            // Later, may be incremental, need to check for duplicate
                            for (int i = 0; i < tmpSize; i++)
                            {
                                flagFound = false;
                                for (int j = 0; j < startN; j++)
                                {
                                    if (string.Compare(tmpList[i], _sCxsPathList[j], true) == 0)
                                    {
                                        flagFound = true;
                                        break;
                                    }
                                }
                                if (!flagFound)
                                {
                                    _sCxsPathList.Add(tmpList[i]);
                                }
                                startN = _sCxsPathList.Count;
                            }
                        }
                        // Entries from oldSize to newSize are the ones this drop added; only they
                        // get lookup keys and series.
                        int newSize = _sCxsPathList.Count;
                        //
                        if (oldSize < newSize)
                        {
                            string sOneVar = "";
                            string sBlock = "";
                            iStart = 0;
                            iEnd = 0;
                            for (int i = oldSize; i < newSize; i++)
                            {
                                sOneVar = _sCxsPathList[i];
                                sOneVar = sOneVar.Trim();
                                // For a cxs: path, the block name is the text between ".Blocks."
                                // and the last ".Engine.", and the variable name is everything
                                // after ".Engine.Variables." with quotes removed. Example:
                                // cxs:1.Blocks.B1.Engine.Variables."T" gives block "B1" and name
                                // "T". An unmatched block marker adds an empty block name.
                                if (sOneVar.IndexOf("cxs:", StringComparison.OrdinalIgnoreCase) != -1)
                                {
                                    iStart = sOneVar.IndexOf(".Blocks.", StringComparison.OrdinalIgnoreCase);
                                    iEnd = sOneVar.LastIndexOf(".Engine.", StringComparison.OrdinalIgnoreCase);
                                    if (iStart > 0 && iEnd > 0)
                                    {
                                        iStart = iStart + ".Blocks.".Length;
                                        if (iEnd - iStart > 0)
                                        {
                                            sBlock = sOneVar.Substring(iStart, iEnd - iStart);
                                            sBlock = sBlock.Trim();
                                            _graph2DYVarsPathList.Add(sBlock);
                                        }
                                        else
                                        {
                                            _graph2DYVarsPathList.Add("");
                                        }
                                    }
                                    else
                                    {
                                        _graph2DYVarsPathList.Add("");
                                    }
                                    iStart = sOneVar.IndexOf(".Engine.Variables.", StringComparison.OrdinalIgnoreCase) + ".Engine.Variables.".Length;
                                    iEnd = sOneVar.Length;
                                    if (iEnd - iStart > 0)
                                    {
                                        sBlock = sOneVar.Substring(iStart, iEnd - iStart);
                                        sBlock = sBlock.Replace("\"", "");
                                        sBlock = sBlock.Trim();
                                        _graph2DYVarsNameList.Add(sBlock);
                                    }
                                    else
                                    {
                                        _graph2DYVarsNameList.Add("");
                                    }
                                }
                                else if (sOneVar.IndexOf("!EO", StringComparison.OrdinalIgnoreCase) != -1)
                                {
                                    string sOneNameNoVar = sOneVar;
                                    iStart = sOneNameNoVar.LastIndexOf(".", StringComparison.OrdinalIgnoreCase);
                                    iStart = iStart + 1;
                                    sOneNameNoVar = sOneNameNoVar.Substring(0, iStart);
                                    sOneNameNoVar = sOneNameNoVar + "CURRENTTIME";
                                    string sNameCp = ParseInitialPath(_cxsCase, sOneNameNoVar);
                                    string sPathCp = ParseInitialPath(_cxsCase, sOneVar);
                                    _graph2DYVarsPathList.Add(sPathCp);
                                    _graph2DYVarsNameList.Add(sNameCp);
                                }
                            }


                            string sVarPathT = "";
                            string sVarNameT = "";
                            double dTime = double.NaN;
                            double dValue = double.NaN;
                            string sTimeUOM = "";
                            string sVarUOM = "";
                            string sBlockNameEO = "";
                            // Second pass over the new entries, giving each a first point with
                            // units, a legend and its own Y axis. As in RefreshTimePlotAfterStep,
                            // an entry with both or neither marker ends the whole handler, leaving
                            // later entries without series.
                            for (int i = oldSize; i < newSize; i++)
                            {
                                string st = _sCxsPathList[i];
                                int iCxsV = st.IndexOf("!EO", StringComparison.OrdinalIgnoreCase);
                                int iCxsBlock = st.IndexOf("cxs:", StringComparison.OrdinalIgnoreCase); //could be cxs:114...
                                sVarPathT = _graph2DYVarsPathList[i];
                                sVarNameT = _graph2DYVarsNameList[i];
                                if (iCxsV < 0 && iCxsBlock >= 0)
                                {
                                    GetSeriesDataPoint(ref sVarPathT, ref sVarNameT, ref dTime, ref dValue, ref sTimeUOM, ref sVarUOM, true);
                                }
                                else if (iCxsV >= 0 && iCxsBlock < 0)
                                {
                                    GetSeriesDataPointEO(ref sVarPathT, ref sVarNameT, ref dTime, ref dValue, ref sTimeUOM, ref sVarUOM, ref sBlockNameEO, true);
                                }
                                else
                                {
                                    return; //exit
                                }
                                /*
                                 * When adding a new variable, if it's the first one, set the lable to Current Time etc.
                                 */
                                string sOldLabel;
                                // The X label is checked only when list index 0 is being added. If
                                // that label mentions Time, it becomes "CurrentTime" plus the time
                                // unit, and multiple Y axes are turned on.
                                if (i == 0)
                                {
                                    sOldLabel = _plot.GetLabel(0);
                                    sOldLabel.Trim();
                                    iStart = sOldLabel.IndexOf("Time", StringComparison.OrdinalIgnoreCase);
                                    if (iStart >= 0)
                                    {
                                        sOldLabel = "CurrentTime  " + sTimeUOM;
                                        _plot.SetLabel(0, sOldLabel);
                                        _plot.MultiYaxis = true;
                                        _plot.AlwaysShowFull = false;
                                    }
                                }

                                // Each new variable adds one series, with n as the new count.
                                // SetVariable uses n - 1, SetLegend and SetLabel use n, and series
                                // n - 1 is mapped to axis n, so every dropped variable gets its
                                // own Y axis. The legend is "block.name  unit" for cxs: paths and
                                // "block.label  unit" for EO paths. Example: on a plot with 0
                                // variables, the first drop gives variable 0, legend 1, label 1
                                // and axis 1.
                                _plot.nvariables = (short)(_plot.nvariables + 1);
                                if (iCxsV < 0 && iCxsBlock >= 0)
                                {
                                    sBlockNameEO = sVarPathT + "." + sVarNameT + "  " + sVarUOM;
                                }
                                else if (iCxsV >= 0 && iCxsBlock < 0)
                                {
                                    sBlockNameEO = sBlockNameEO + "  " + sVarUOM;
                                }
                                else
                                {
                                    sBlockNameEO = "";
                                }
                                _plot.SetVariable((short)(_plot.nvariables - 1), sBlockNameEO);
                                _plot.SetLegend(_plot.nvariables, sBlockNameEO);
                                _plot.SetLabel(_plot.nvariables, sBlockNameEO);
                                _plot.SetAxisMap((short)(_plot.nvariables - 1), _plot.nvariables);

                                // The first point is plotted only if both values were read, and
                                // the axis is rescaled right away.
                                if (!double.IsNaN(dTime) && !double.IsNaN(dValue))
                                {
                                    _plot.AddTimeData(_plot.nvariables, dTime, dValue);
                                    _plot.UpdateAxis();
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Turns a path starting with "!EO Flowsheet!" into a case path under "Top.appModel.EO
    /// Flowsheet.appModel"; other paths come back unchanged. It walks the dot-separated segments,
    /// trying each one as a nested block and the rejoined rest as a quoted variable of the current
    /// block, and returns the first variable that verifies. Example: "!EO Flowsheet!B1.T" first
    /// tries ...appModel.Blocks.B1 and ...appModel.Variables."B1.T"; if B1 is a block, the next
    /// step returns ...Blocks.B1.Variables."T" when that verifies.
    /// </summary>
    public static string ParseInitialPath(CxsCase cxsCase, string initialPath)
    {
        if (!initialPath.StartsWith(EOFlowsheetSegmentInPath))
        {
            return initialPath;
        }
        var nameWithoutFlowsheetSegment = initialPath.Substring(EOFlowsheetSegmentInPath.Length);
        var nameSegments = nameWithoutFlowsheetSegment.Split('.');
        var resolvedPath = "Top.appModel.EO Flowsheet.appModel";
        for (var i = 0; i < nameSegments.Length; i++)
        {
            var testPath = resolvedPath + ".Blocks." + nameSegments[i];
            var testVarPath = resolvedPath + ".Variables.\"" + ConcatenateStrings(nameSegments, i) + "\"";
            // Both candidates are checked in one VerifyPaths call. The block wins when both
            // succeed, and a segment matching neither is skipped without changing resolvedPath.
            var results = cxsCase.VerifyPaths(new[] { testPath, testVarPath });
            if (results[0] == CxsVerificationResult.Success)
                resolvedPath = testPath;
            else if (results[1] == CxsVerificationResult.Success)
                return testVarPath;
        }
        // If no segment resolved, the input is returned as it was; if only blocks resolved, the
        // deepest block path is returned.
        if (initialPath != "Top.appModel.EO Flowsheet.appModel" && resolvedPath == "Top.appModel.EO Flowsheet.appModel")
        {
            // Nothing was resolved -- the initial path appears to be incorrect/invalid.
            return initialPath;
        }
        return resolvedPath;
    }

    /// <summary>
    /// Joins the segments from startIndex to the end with '.'; for example, ["B1","x","y"] from 1
    /// gives "x.y". A start at or past the end gives an empty string.
    /// </summary>
    private static string ConcatenateStrings(string[] segments, int startIndex)
    {
        var stringBuilder = new StringBuilder();
        for (var i = startIndex; i < segments.Length; i++)
        {
            if (i == startIndex)
            {
                stringBuilder.Append(segments[i]);
            }
            else
            {
                stringBuilder.Append('.').Append(segments[i]);
            }
        }
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Forwards engine update message codes from the live-data source to ProcessMessage.
    /// </summary>
    private void happLs_OnUpdateMessage(int msg_code, string msg_hint, object msg_object, int source_handle)
    {
        ProcessMessage(msg_code, msg_hint);
    }

    /// <summary>
    /// Maps message codes to redraws. Code 118 starts a re-initialization during which every code
    /// except 109 is ignored; 109 redraws and ends it, and 103, 117 and 201 are also passed on to
    /// MainRedrawPlot, which drops 103 and may drop 117. When a message arrives on another thread,
    /// the redraw is marshalled onto the host's dispatcher with a synchronous Invoke.
    /// </summary>
    private void ProcessMessage(int msg_code, string msg_hint)
    {
        if (bInReinit && msg_code != 109)
        {
            return;
        }
        switch (msg_code)
        {
            case 118: // block - re-initialized
                bInReinit = true;
                return;
            case 109: // solve - cpu time
                {
                    // Dispatcher.Invoke blocks the calling thread until the redraw finishes on the
                    // UI thread, so bInReinit is cleared only after it.
                    if (Dispatcher != Dispatcher.CurrentDispatcher)
                    {
                        Dispatcher.Invoke(new Action<int>(MainRedrawPlot), System.Windows.Threading.DispatcherPriority.Normal, msg_code);
                    }
                    else
                    {
                        MainRedrawPlot(msg_code);
                    }
                    bInReinit = false;

                    break;
                }
            case 103: // solve - terminated
            case 117: // solve - convergence failed
            case 201:
                if (Dispatcher != Dispatcher.CurrentDispatcher)
                {
                    Dispatcher.Invoke(new Action<int>(MainRedrawPlot), System.Windows.Threading.DispatcherPriority.Normal, msg_code);
                }
                else
                {
                    MainRedrawPlot(msg_code);
                }
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Logs the exception message, source and stack trace at high priority. A dialog pointing to
    /// the log file appears only when requested and when the logger is a DebugLogger with a file
    /// path; GetACMPlotData calls this with the dialog off.
    /// </summary>
    private void LogAndDisplayErrorMessage(Exception e, bool bDisplayMessageOnException)
    {
        string message = string.Format("Unhandled Exception{1}Exception Message: {0}{1}Excetion Source: {2}{1}StackTrace: {3}", e.Message, Environment.NewLine, e.Source, e.StackTrace);
        SystemEnvironment.Logger.Log(message, Category.Exception, Priority.High);
        SystemEnvironment.DebugLogger debugLogger = SystemEnvironment.Logger as SystemEnvironment.DebugLogger;
        if (bDisplayMessageOnException
            && debugLogger != null
            && debugLogger.FilePath != null)
        {
            MMMessageBox.Show(string.Format(ApwnResources.PlotUnhandledException, debugLogger.FilePath), ApwnResources.LanroVex, MMMessageBoxButton.OK, MMMessageBoxImage.Error);
        }
    }
    private void UpdatePlotData(bool bDisplayMessageOnException)
    {
    }
    /// <summary>
    /// Applies the settings string from /Plot/PlotSettings. SavePlotInfo stores it in a Value
    /// attribute and CopyDataLivePlot writes it as element text, so the attribute is used when the
    /// element has any attributes and the inner text otherwise. Without that element the plot keeps
    /// its current settings.
    /// </summary>
    private void LoadPlotSetting(XmlDocument xml, ref AxPFSPlotLib.AxPfsplot plot)
    {
        var settingNode = xml.SelectSingleNode("/Plot/PlotSettings");
        if (settingNode != null)
        {
            string settingString;
            var settingNodeAttributes = settingNode.Attributes;
            if (settingNodeAttributes != null && settingNodeAttributes.Count > 0)
            {
                settingString = settingNodeAttributes["Value"].Value;
            }
            else
            {
                settingString = settingNode.InnerText;
            }
            plot.SetSettings(settingString);
        }
    }
    /// <summary>
    /// Loads counts, points and the X mapping from /Plot/PlotData in the shape SavePlotInfo writes,
    /// parsing numbers with the current culture as SavePlotInfo formats them. Each Point row fills
    /// X columns from XData and Y series from YData, and an empty Y token becomes 1e28. Example:
    /// YData "1.5  2" splits into "1.5", "" and "2", so series 2 gets 1e28 and series 3 gets 2.
    /// </summary>
    private void LoadPlotData(XmlDocument xml, ref AxPFSPlotLib.AxPfsplot plot)
    {
        var numOfPointsNode = xml.SelectSingleNode("/Plot/PlotData/NumofPoints");
        int i;
        int j;
        if (numOfPointsNode != null)
        {
            // All three attributes must be present; an empty value leaves that count as it was.
            var npointsString = numOfPointsNode.Attributes["npoint"].Value;
            var nxvarsString = numOfPointsNode.Attributes["nxvar"].Value;
            var nvarsString = numOfPointsNode.Attributes["nvar"].Value;

            if (!string.IsNullOrEmpty(npointsString))
            {
                plot.npoints = Convert.ToInt16(npointsString);
            }
            if (!string.IsNullOrEmpty(nxvarsString))
            {
                plot.nxvariables = Convert.ToInt16(nxvarsString);
            }
            if (!string.IsNullOrEmpty(nvarsString))
            {
                plot.nvariables = Convert.ToInt16(nvarsString);
            }
        }
        var pointsNodes = xml.SelectNodes("/Plot/PlotData/Points/Point");
        i = 0;
        foreach (XmlNode pointsNode in pointsNodes)
        {
            var xDataString = pointsNode.Attributes["XData"].Value;
            var xData = xDataString.Split(' ');
            j = 0;
            foreach (var d in xData)
            {
                // X columns and series numbers start at 1, while row numbers start at 0.
                plot.SetXData((short)(j + 1), (short)i, Convert.ToDouble(d));
                j++;
            }
            var yDataString = pointsNode.Attributes["YData"].Value;
            var yData = yDataString.Split(' ');
            j = 0;
            foreach (var d in yData)
            {
                double value = 1e28;
                if (!string.IsNullOrEmpty(d))
                {
                    value = Convert.ToDouble(d); 
                }
                plot.SetData((short)(j + 1), (short)i, value);
                j++;
            }
            i++;
        }
        // XVariables gives, for series 1, 2 and onward, the X column each one uses; "1 1 2" maps
        // series 1 and 2 to X 1 and series 3 to X 2.
        var xVariablesNode = xml.SelectSingleNode("/Plot/PlotData/XVariables");
        if (xVariablesNode != null)
        {
            var xVariablesString = xVariablesNode.Attributes["Value"].Value;
            if (!string.IsNullOrEmpty(xVariablesString))
            {
                var xVariables = xVariablesString.Split(' ');
                i = 1;
                foreach (var xv in xVariables)
                {
                    plot.SetXVariable((short)i, Convert.ToInt16(xv));
                    i++;
                }
            }
        }
        //get parametric plot only has these two.
        var nxValuesNode = xml.SelectSingleNode("/Plot/PlotData/NXValues");
        // SavePlotInfo does not write NXValues or NYValues. When NXValues is present, values that
        // cannot be parsed become 0, and a missing NYValues leaves the Y multiplier type at 0.
        if (nxValuesNode != null)
        {
            short xMultiplierType = 0;
            short yMultiplierType = 0;

            try
            {
                xMultiplierType = Convert.ToInt16(nxValuesNode.InnerText);
            }
            catch
            {
                xMultiplierType = 0;
            }
            var nyValuesNode = xml.SelectSingleNode("/Plot/PlotData/NYValues");
            if (nyValuesNode != null)
            {
                try
                {
                    yMultiplierType = Convert.ToInt16(nyValuesNode.InnerText);
                }
                catch {
                    yMultiplierType = 0;
                }
            }
            plot.SetMultiplierType(xMultiplierType, yMultiplierType);
        }
    }
    /// <summary>
    /// Set by Unity property injection when CreateScreen resolves the host. The change callback
    /// makes it the DataContext, and CopyDatatoPlotComponentFn casts it to CxvViewModel to create
    /// case watches.
    /// </summary>
    [Microsoft.Practices.Unity.Dependency]
    public ApwnPfsTimePlotHost_ViewModel ViewModel
    {
        get { return GetValue(ViewModelProperty) as ApwnPfsTimePlotHost_ViewModel; }
        set { SetValue(ViewModelProperty, value); }
    }

    public static DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel", typeof (ApwnPfsTimePlotHost_ViewModel), typeof (ApwnPfsTimePlotHost),  new FrameworkPropertyMetadata(null, OnViewModelPropertyChanged) { });
    private static void OnViewModelPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
    {
        ((d as ApwnPfsTimePlotHost)).DataContext = args.NewValue;
    }

    /// <summary>
    /// Printing is always offered and handed to the plot's own menu commands.
    /// </summary>
    public override bool CanPrintPreview { get { return true; } }

    public override bool CanPrint { get { return true; } }

    public override bool DoCustomPrintPreview()
    {
        _plot.InvokeMenuItem(ID_PLOT_PRINT_PREVIEW);
        return true;
    }

    public override bool DoCustomPrint()
    {
        _plot.InvokeMenuItem(ID_PLOT_PRINT);
        return true;
    }

    public override bool DoCustomPrintSetup()
    {
        _plot.InvokeMenuItem(ID_PLOT_PRINT_SETUP);
        return true;
    }

    /// <summary>
    /// Every host receives every ScreenClosedEvent, but only the one whose screen closed disposes
    /// itself; it then publishes UpdateAddCurveEvent and UpdateMergePlotEvent with empty arguments.
    /// </summary>
    private void OnScreenClosed(ScreenClosedEventArgs e)
    {
        if (object.Equals(e.Screen, this))
        {
            Dispose();
            var eventAggregator = UnityContainer.Resolve<IEventAggregator>();
            eventAggregator.GetEvent<UpdateAddCurveEvent>().Publish(new EventArgs());
            eventAggregator.GetEvent<UpdateMergePlotEvent>().Publish(new EventArgs());
        }
    }

    public void Dispose()
    {
        Dispose(true);
    }

    /// <summary>
    /// Detaches the live-data, case and plot handlers, disposes the control and plotHost, and
    /// unsubscribes from screen-closed and context-menu events. _plot is set to null, so later
    /// redraw requests return early.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (disposing)
        {
            RemoveSubscribedMsgs();
            if (_plot != null)
            {
                _plot.Dispose();
                _plot = null;
            }
            plotHost.Dispose();
            var eventAggregator = UnityContainer.Resolve<IEventAggregator>();
            eventAggregator.GetEvent<ScreenClosedEvent>().Unsubscribe(OnScreenClosed);
            eventAggregator.GetEvent<PFSContextMenuShowEvent>().Unsubscribe(OnShowContextMenu);
        }
    }

    /// <summary>
    /// Factory used by the shell. Resolving through the container runs the constructor and injects
    /// ViewModel before InitializeScreen sets up the control and data.
    /// </summary>
    public static ScreenContentControl CreateScreen(IUnityContainer container, ScreenSubject screenSubject, ScreenState screenState)
    {
        var host = container.Resolve<ApwnPfsTimePlotHost>();
        host.InitializeScreen(container, screenSubject, screenState);
        return host;
    }

    /// <summary>
    /// Sets up the document, header, plot control and, for a new plot, its data, then runs
    /// base.InitializeScreen last; the Loaded handler completes restoration from the subject later.
    /// </summary>
    public override void InitializeScreen(IUnityContainer container, ScreenSubject screenSubjectOpaque, ScreenState screenStateOpaque)
    {
        base.UnityContainer = container;
        _document = container.Resolve<IApwnDocument>();
        var subject = screenSubjectOpaque as ApwnPfsTimePlotScreenSubject;

        // Titles with "Time Plot" after their first character use iTabIndex, with no space before
        // the number; all others, including titles that begin with "Time Plot", use iTabIndexH
        // after a space. The counter is incremented before use, so the first such screen is
        // numbered 1.
        if (subject.Title.IndexOf("Time Plot") > 0)
        {
            iTabIndex++;
            Header = subject.Title + iTabIndex.ToString();
        }
        else
        {
            iTabIndexH++;
            Header = subject.Title + " " + iTabIndexH.ToString(); ;
        }

        //Begin WinForm logic
        plotHost.Child = _plot;
        _plot.CreateControl();
        // Forwards the same keys with the same virtual-key codes as OnPlotHostPreviewKeyDown, as
        // an inline handler.
        plotHost.PreviewKeyDown += (o, e) =>
        {
            if (e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Apps)
            {
                /// Set Handeled so that the Host doesn't process up/down/left/right  input by moving focus
                e.Handled = true;

                int mappedKey = 0;
                switch (e.Key)
                {
                    case Key.Left:
                        mappedKey = 37;
                        break;
                    case Key.Up:
                        mappedKey = 38;
                        break;
                    case Key.Right:
                        mappedKey = 39;
                        break;
                    case Key.Down:
                        mappedKey = 40;
                        break;
                    case Key.Apps:
                        mappedKey = 93; //VK_APPS
                        break;
                }
                _plot.KeyDown(mappedKey, 1, 0);
            }
        };

        // Only a new plot without persisted XML copies data here, working from a clone of the
        // display arguments' plot value.
        if (subject.PersistXML == null)
        {
            if (subject.DisplayPlotArgs.PlotValue != null)
            {
                _plotValue = subject.DisplayPlotArgs.PlotValue.Clone();
                CopyDatatoPlotComponent();
            }
        }
        _formatRibbon.SetPlotToFormat(_plot);
        // Detaching before attaching keeps a single drop handler even if AddPfsPlotMsgs already
        // attached one.
        _plot.OnDropText -= _plot_OnDropText;
        _plot.OnDropText += _plot_OnDropText;
        UpdateContextualRibbonGroup(_formatRibbon);
        // Drop handling and EO point lookups use this case, and they can work only after this
        // assignment.
        _cxsCase = container.Resolve<CxsCase>();

        base.InitializeScreen(container, screenSubjectOpaque, screenStateOpaque);
    }

    /// <summary>
    /// Parses a font setting of the form "&lt;size&gt; pt. &lt;name&gt;[ Bold][ Italic][
    /// Underline]" and applies it to font slot fontId, with style bits italic 1, bold 2 and
    /// underline 4. Example: "10 pt. SomeFont Bold Italic" gives size 10, style 3 and name
    /// "SomeFont". A first word that is not an integer, or an empty remaining name, leaves the font
    /// unchanged.
    /// </summary>
    private void SetFontHelper(AxPFSPlotLib.AxPfsplot _plot, int fontId, string setting)
    {
        // TrimStart with an empty array trims leading white space.
        setting = setting.TrimStart(new char[0]);
        string[] components = setting.Split(' ');
        int fontSize = 0;
        if (!int.TryParse(components[0], out fontSize))
        {
            return;
        }

        int fontStyle = 0;
        string fontName = null;

        string currentSetting = setting;

        int totalRemovalLen = 0;
        int IndexToRemove = currentSetting.IndexOf(components[0]);
        if (IndexToRemove == 0)
        {
            totalRemovalLen = components[0].Length; // remove font size
            currentSetting = currentSetting.Remove(IndexToRemove, totalRemovalLen);
        }
        currentSetting = currentSetting.TrimStart(new char[0]);

        IndexToRemove = currentSetting.IndexOf("pt. ");
        if (IndexToRemove == 0)
        {
            totalRemovalLen = "pt. ".Length;
            currentSetting = currentSetting.Remove(IndexToRemove, totalRemovalLen);
        }

        // Style words must come after the name (index above 0) and are removed, so what remains is
        // the font name.
        IndexToRemove = currentSetting.IndexOf(" Bold");
        if (IndexToRemove > 0)
        {
            fontStyle |= 2; // bold
            totalRemovalLen = " Bold".Length;
            currentSetting = currentSetting.Remove(IndexToRemove, totalRemovalLen);
        }
        IndexToRemove = currentSetting.IndexOf(" Italic");
        if (IndexToRemove > 0)
        {
            fontStyle |= 1; // italic
            totalRemovalLen = " Italic".Length;
            currentSetting = currentSetting.Remove(IndexToRemove, totalRemovalLen);
        }
        IndexToRemove = currentSetting.IndexOf(" Underline");
        if (IndexToRemove > 0)
        {
            fontStyle |= 4; // underline
            totalRemovalLen = " Underline".Length;
            currentSetting = currentSetting.Remove(IndexToRemove, totalRemovalLen);
        }

        fontName = currentSetting;
        if (!string.IsNullOrEmpty(fontName))
        {
            _plot.SetFont((short)fontId, fontName, (short)fontSize, (short)fontStyle);
        }
    }

    /// <summary>
    /// Writes plotValue's points into the plot and sets the Y axis titles. Non-parametric data is
    /// copied column for column, and missing values (NaN or HelperFuncs.DNan()) are written as
    /// 1e28. Parametric data uses Y variable 0 as the parameter that splits rows into curves, so
    /// each remaining Y variable becomes ncurve series and each X variable ncurve columns.
    /// </summary>
    private void LoadPlotValues(ref AxPFSPlotLib.AxPfsplot plot, ref IPlotValue plotValue)
    {
        int j, k;
        string label;
        if (plotValue.Parametric)
        {
            int p = (int)plotValue.Points;
            ParametricData pdata = new ParametricData();

            // The parameter is the same for all Y, so the first Y data value is used to build the parameter list.
            for (int i = 0; i < p; i++)
            {
                double d = plotValue.YDataValue(0, i);
                pdata.AddData((long)i, d);
            }

            // Example: if GetNCurve returns 3, with 1 X variable and 3 Y variables (the parameter
            // plus two), the plot gets 3 X columns and (3 - 1) * 3 = 6 series.
            long ncurve = pdata.GetNCurve();

            int xvars = plotValue.XVariables;
            if (ncurve > 0)
            {
                plot.nxvariables = (short)(ncurve * xvars);
            }
            else
            {
                plot.nxvariables = (short)xvars;
            }

            int y_size = plotValue.Variables;
            if (y_size > 1)
            {
                if (ncurve > 0)
                {
                    plot.nvariables = (short)((y_size - 1) * ncurve);
                }
                else
                {
                    plot.nvariables = (short)(y_size - 1);
                }
            }

            // Series i uses X column ((i - 1) mod (xvars * ncurve)) + 1. With xvars 1 and ncurve
            // 3, series 1 to 6 use X 1, 2, 3, 1, 2, 3, so each curve pairs with its own curve's X
            // column.
            for (int i = 1; i <= (y_size - 1) * ncurve; i++)
            {
                plot.SetXVariable((short)i, (short)(((i - 1) % (xvars * ncurve)) + 1));
            }

            // Set Variable Labels
            for (int i = 0; i < y_size - 1; i++)
            {
                string tmp = plotValue.GetInterpretedLabel(i + 1);
                if (!string.IsNullOrEmpty(tmp))
                {
                    // A label containing %param% is repeated for each curve with the formatted
                    // parameter value put in its place; without the token, every curve of the
                    // variable gets the same legend. Legends are numbered i * ncurve + k2 + 1.
                    int prm_idx = tmp.IndexOf("%param%");
                    for (int k2 = 0; k2 < ncurve; k2++)
                    {
                        string s;
                        if (double.IsNaN(pdata.GetParValue(k2)) || pdata.GetParValue(k2) == HelperFuncs.DNan())
                        {
                            s = null;
                        }
                        else
                        {
                            HelperFuncs.HelperFormatParamValue(pdata.GetParValue(k2), out s);
                        }
                        if (prm_idx != -1)
                        {
                            var ns = tmp.Replace("%param%", s);
                            plot.SetLegend((short)(i * ncurve + k2 + 1), ns);
                        }
                        else
                        {
                            plot.SetLegend((short)(i * ncurve + k2 + 1), tmp);
                        }
                    }
                }
            }

            // Set Axis map
            int ymap_size = 0;
            int style;
            for (k = 1; k < y_size; k++)
            {
                // Every curve of Y variable k goes on axis GetAxisMap(k - 1) + 1.
                ymap_size = plotValue.GetAxisMap(k - 1);
                for (int l = 0; l < ncurve; l++)
                {
                    plot.SetAxisMap((short)((k - 1) * ncurve + l), (short)(ymap_size + 1));
                }
                style = plotValue.GetCurveStyle(k);
                // For every curve of the variable, a full low nibble (0x0F) sets the first
                // attribute value to -1 and a full high nibble (0xF0) sets the second to 0; other
                // style values leave the attributes unchanged.
                if ((style & 0x0F) == 15 || (style & 0xF0) == 240)
                {
                    for (int l = 0; l < ncurve; l++)
                    {
                        short lStyle = 0, pColor = 0, index = 0;
                        plot.GetAttribute((short)((k - 1) * ncurve + l), ref lStyle, ref pColor, ref index);

                        if ((style & 0x0F) == 15)
                        {
                            lStyle = (short)-1;
                        }
                        if ((style & 0xF0) == 240)
                        {
                            pColor = 0;
                        }
                        plot.SetAttribute((short)((k - 1) * ncurve + l), lStyle, pColor, index);
                    }
                }
            }

            plot.npoints = (short)p;

            // Every column of row i is first filled with 1e28, and then only the X and Y columns
            // of curve pdata.GetCurve(i) are set, so each row carries data for exactly one curve.
            for (int i = 0; i < p; i++)
            {
                double value = 1e28;
                for (int l = 0; l < xvars * ncurve; l++)
                {
                    plot.SetXData((short)(l + 1), (short)i, value);
                }
                for (int l = 0; l < (y_size - 1) * ncurve; l++)
                {
                    plot.SetData((short)(l + 1), (short)i, value);
                }
                for (j = 0; j < xvars; j++)
                {
                    double xValue = plotValue.XDataValue(j, i);
                    if (double.IsNaN(xValue) || xValue == HelperFuncs.DNan())
                    {
                        xValue = value;
                    }
                    plot.SetXData((short)(j * ncurve + pdata.GetCurve(i) + 1), (short)i, xValue);
                }
                for (k = 1; k < y_size; k++)
                {
                    double yValue = plotValue.YDataValue(k, i);
                    if (double.IsNaN(yValue) || yValue == HelperFuncs.DNan())
                    {
                        yValue = value;
                    }
                    plot.SetData((short)((k - 1) * ncurve + pdata.GetCurve(i) + 1), (short)i, yValue);
                }
            }

            // SetInteger(0) is called only when every X variable reports integer data, which
            // includes the case of no X variables at all.
            bool isInteger = true;
            for (int i = 0; i < xvars; i++)
            {
                if (!plotValue.XDataIsInteger(i))
                {
                    isInteger = false;
                    break;
                }
            }
            if (isInteger)
            {
                plot.SetInteger(0);
            }
        } else
        {
            int npoints = (int)plotValue.Points;
            int nxvars = (int)plotValue.XVariables;
            int nvars = (int)plotValue.Variables;

            // Rows and columns map one to one: X variable j2 goes to X column j2 + 1 and Y
            // variable j2 to series j2 + 1.
            plot.npoints = (short)npoints;
            plot.nxvariables = (short)nxvars;
            plot.nvariables = (short)nvars;

            double value = 1e28;
            for (int arrayIndex = 0; arrayIndex < npoints; arrayIndex++)
            {
                for (int j2 = 0; j2 < nxvars; j2++)
                {
                    double d = plotValue.XDataValue(j2, arrayIndex);
                    if (double.IsNaN(d) || d == HelperFuncs.DNan())
                    {
                        d = value;
                    }
                    plot.SetXData((short)(j2 + 1), (short)arrayIndex, d);
                }
                for (int j2 = 0; j2 < nvars; j2++)
                {
                    double d = plotValue.YDataValue(j2, arrayIndex);
                    if (double.IsNaN(d) || d == HelperFuncs.DNan())
                    {
                        d = value;
                    }
                    plot.SetData((short)(j2 + 1), (short)arrayIndex, d);
                }
            }
            bool isInteger = true;
            for (k = 0; k < nxvars; k++)
            {
                if (!plotValue.XDataIsInteger(k))
                {
                    isInteger = false;
                    break;
                }
            }
            if (isInteger)
            {
                plot.SetInteger(0);
            }
        }
        // Y axis titles are read from index 0 until the first empty one and set as labels 1, 2 and
        // so on; an empty title at index 0 leaves all labels unchanged.
        var i1 = 0;
        label = plotValue.GetInterpretedYAxisTitle(i1);
        while (!string.IsNullOrEmpty(label))
        {
            plot.SetLabel((short)(i1 + 1), label);
            i1++;
            label = plotValue.GetInterpretedYAxisTitle(i1);
        }
    }

    /// <summary>
    /// Takes the live flags from the format tab's auto-update toggle. When the toggle is visible,
    /// support follows its enabled state and live follows its checked state; when hidden, it is
    /// forced off, so live plotting ends. Exceptions are swallowed, keeping whatever was assigned
    /// before the throw.
    /// </summary>
    private void CheckSetLivePlot()
    {
        bool bLP = false;
        bool bEnable = false;

        try
        {

            if (_formatRibbon.AutoUpdateU.Visibility == Visibility.Visible)
            {
                bLP = (bool)_formatRibbon.AutoUpdateU.IsChecked;
                bEnable = _formatRibbon.AutoUpdateU.IsEnabled;
            }
            else
            {
                _formatRibbon.AutoUpdateU.IsChecked = false;
                _formatRibbon.AutoUpdateU.IsEnabled = false;
            }
            _bLivePlotSupported = bEnable;
            _bLivePlot = bLP;
            if (!_bLivePlotSupported)
            {
                _bLivePlot = false;
                _formatRibbon.AutoUpdateU.IsChecked = _bLivePlot;
                _plot.SetPlotIsLive(_bLivePlot);
            }
        }
        catch { }
    }
    /// <summary>
    /// Rebuilds a live plot from the EO block. GetACMPlotData returns the PlotData XML body, the
    /// unit strings in the plot's current settings text are swapped for the new units, and both are
    /// wrapped into a &lt;Plot&gt; document that is loaded after clearing the plot. Plot events
    /// stay off during the rebuild, and nothing happens unless live plotting is on and supported
    /// after CheckSetLivePlot.
    /// </summary>
    private void CopyDataLivePlot()
    {
        CheckSetLivePlot();

        if (_bLivePlot && _bLivePlotSupported)
        {
            _plot.EnableFireEvent(false);

            string sVarXUom = "";
            string sVarYUom = "";
            Collection<string> sVarYUomList;
            Collection<string> sVarMaskList;
            Collection<int> iVarInfoList;
            string p2 = GetACMPlotData(_sCurrentnodeType,   //Plot Model Type
                                       _plotID,             //Plot Name
                                       out sVarYUomList,    //List: Units used in Y Variables
                                       out sVarXUom,        //string: Units used in X Variable
                                       out sVarYUom,        //string: Units used in Y Variables
                                       out sVarMaskList,    //Masked Variables
                                       out iVarInfoList);   //int flag to indicate whether or not the variable exists

            int iSize;
            string temp;
            // An empty body means no data, as for a parametric pattern or a failure. The patterns
            // tried are listed in a message box, events are re-enabled, and the plot is left
            // unchanged.
            if (p2 == "")
            {
                iSize = sVarMaskList.Count;
                if (iSize > 0)
                {
                    temp = PlotFormsResources.ErrorPlotCannotBeDisplayed + "\n";
                    temp = temp + PlotFormsResources.ErrorVariablesLikeTheseAreNotDefined + "\n";
                    for (int i = 0; i < iSize; i++)
                    {
                        temp = temp + sVarMaskList[i] + "\n";
                    }
                    System.Windows.MessageBox.Show(temp, _plotID);
                }
                _plot.EnableFireEvent(true);
                return;
            }

            iSize = iVarInfoList.Count;

            if (iSize > 0)
            {
                int totalCols = 0;
                for (int i = 0; i < iSize; i++)
                {
                    totalCols = totalCols + iVarInfoList[i];
                }
                if (totalCols < iSize)
                {
                    int cntMask = sVarMaskList.Count;
                    if (cntMask > 0)
                    {
                        temp = PlotFormsResources.ErrorOnPlotCannotBeDisplaydVariables + "\n";
                        for (int i = 0; i < cntMask; i++)
                        {
                            if (iVarInfoList[i] == 0)
                            {
                                temp = temp + sVarMaskList[i] + "\n";
                            }
                        }
                    }
                }
            }

            //Get the current settings from the plot (this preserves any user settings we don't care about)
            string settings = _plot.GetSettings();

            //Replace series units with the new ones
            temp = "";
            // New Y units are joined with '?' in series order, the same format as _sYVarsUOM;
            // units "K", "" and "bar" give "K??bar".
            var sYUomListSize = sVarYUomList.Count;
            var sYUomListUB = sYUomListSize - 1;
            for (int i = 0; i < sYUomListSize; i++) {
                temp += sVarYUomList[i];
                if (i < sYUomListUB) {
                  temp += "?";
                }
            }

            //Variables for determining whether or not the X/Y Axis units have changed
            int isXChanged = 1;
            int isYChanged = 1;

            //Get rid of any whitespace surrounding the X/Y Axis units
            _sXVarUOM = _sXVarUOM.Trim();
            sVarXUom = sVarXUom.Trim();

            if (string.IsNullOrEmpty(_sXVarUOM)) {
                _sXVarUOM = "";
            }
            if (string.IsNullOrEmpty(sVarXUom)) {
                sVarXUom = "";
            }
            // X units count as unchanged when both are empty or when they match ignoring case.
            if (_sXVarUOM == "" && sVarXUom == "") {
                isXChanged = 0;
            }
            if (string.Compare(_sXVarUOM, sVarXUom, true) == 0) {
                isXChanged = 0;
            }


            _sYVarsUOM = _sYVarsUOM.Trim();
            temp = temp.Trim();

            if (string.IsNullOrEmpty(_sYVarsUOM)) {
                _sYVarsUOM = "";
            }
            if (string.IsNullOrEmpty(temp)) {
                temp = "";
            }
            if (temp == "" && _sXVarUOM == "") {
                isYChanged = 0;
            }
            // Y units count as unchanged when the joined strings match ignoring case.
            if (string.Compare(_sYVarsUOM, temp, true) == 0) {
                isYChanged = 0;
            }

            //If either X or Y Axis units are changed, we need to go through the process of replacing them
            //with the new ones
            if ((isXChanged != 0) || (isYChanged != 0)) {
                //This process involves spliting the settings starting at each newline character
                string[] settingsArray = settings.Split('\n');
                // The settings text is edited line by line. Each unit sits at the end of its line,
                // just before '\r', and that position is what the replacements match.
                var settingsSize = settingsArray.Length;
                string nextLine = "";
            
                // In the first lines containing "Xlab:" and "XLabel:", the old unit before '\r' is
                // replaced by the new one, so "...  s\r" becomes "...  min\r". When there was no
                // old unit, the bare '\r' is replaced and four spaces go in front of the new unit.
                if (isXChanged != 0) {
                    int iXLabel = -1;
                    nextLine = "Xlab:";
                    for (int i = 0; i < settingsSize; i++) {
                        if (settingsArray[i].Contains(nextLine)) {
                            iXLabel = i;
                            break;
                        }
                    }
                    if (_sXVarUOM != "" || sVarXUom != "") {
                        if (string.Compare(_sXVarUOM, sVarXUom, true) != 0) {
                            string old = _sXVarUOM + "\r";
                            string new_x = sVarXUom + "\r";
                            if (_sXVarUOM == "") {
                                new_x = "    " + new_x;//4 spaces for old ones
                            }
                            settingsArray[iXLabel] = settingsArray[iXLabel].Replace(old, new_x);
                        }
                    }

                    int iXAxisTitle = -1;
                    nextLine = "XLabel:";
                    for (int i = 0; i < settingsSize; i++) {
                        if (settingsArray[i].Contains(nextLine)) {
                            iXAxisTitle = i;
                            break;
                        }
                    }
                    if (_sXVarUOM != "" || sVarXUom != "") {
                        if (string.Compare(_sXVarUOM, sVarXUom, true) != 0) {
                            string old = _sXVarUOM + "\r";
                            string new_x = sVarXUom + "\r";
                            if (_sXVarUOM == "") {
                                new_x = "    " + new_x;//4 spaces for old ones
                            }
                            settingsArray[iXAxisTitle] = settingsArray[iXAxisTitle].Replace(old, new_x);
                        }
                    }
                    // Stored so that the next rebuild compares against the unit now in the
                    // settings.
                    _sXVarUOM = sVarXUom;
                }

            //Check if the Y Axis units have changed
                if (isYChanged != 0) {

                    int cLines = 0;
                    Dictionary<int, int> zHash = new Dictionary<int, int>();
                    int position = 0;
                    int seriesXVarUOMIndex = 0;

                    //Parse the settings to find the locations of Series unit definitions
                    int seriesVarCount = sVarYUomList.Count + 1;
                    for (int i = 0; i < seriesVarCount; i++)
                    {
                        seriesXVarUOMIndex = i;
                        nextLine = "Var:" + seriesXVarUOMIndex;
                        for (position = cLines; position < settingsSize; position++)
                        {
                            if (settingsArray[position].Contains(nextLine))
                            {
                                zHash.Add(seriesXVarUOMIndex, position);
                                cLines = position;
                                break;
                            }
                        }
                    }
                    Collection<string> yVarUOMCollection = new Collection<string>();
                    string[] yUOM = _sYVarsUOM.Split('?');
                    var count = yUOM.Length;
                    for (int i = 0; i < count; i++)
                    {
                        yVarUOMCollection.Add(yUOM[i]);
                    }
                    var iYIndex = 0;
                    var iNextIndex = 0;
                    var iStart = sVarYUomList.Count;
                    nextLine = "Legend:";
                    position = 0;
                    string oldYVarUOM = "";
                    string newYVarUOM = "";
                    // For Y series i + 1, the search runs from its Var line to the next series'
                    // Var line, or to the last line. In that range, the first "Legend:" line gets
                    // the same end-of-line unit replacement as the X labels, using the i-th old
                    // unit from _sYVarsUOM.
                    for (int i = 0; i < iStart; i++)
                    {
                        if (zHash.TryGetValue(i + 1, out iYIndex))
                        {
                            position = i + 2;
                            if (!zHash.TryGetValue(position, out iNextIndex))
                            {
                                iNextIndex = settingsSize - 1;
                            }
                            oldYVarUOM = yVarUOMCollection[i];
                            newYVarUOM = sVarYUomList[i];
                            oldYVarUOM = oldYVarUOM.Trim();
                            newYVarUOM = newYVarUOM.Trim();
                            if (string.IsNullOrEmpty(oldYVarUOM))
                            {
                                oldYVarUOM = "";
                            }
                            if (string.IsNullOrEmpty(newYVarUOM))
                            {
                                newYVarUOM = "";
                            }
                            for (int i2 = iYIndex; i2 < iNextIndex; i2++)
                            {
                                if (settingsArray[i2].Contains(nextLine))
                                {
                                    // Nothing is replaced when both units are empty or when they
                                    // match ignoring case.
                                    if (!(!(oldYVarUOM == "") || !(newYVarUOM == "")) || string.Compare(oldYVarUOM, newYVarUOM, true) == 0)
                                    {
                                        break;
                                    }
                                    string old2 = oldYVarUOM + "\r";
                                    newYVarUOM = newYVarUOM + "\r";
                                    if (oldYVarUOM == "")
                                    {
                                        newYVarUOM = "    " + newYVarUOM;
                                    }
                                    settingsArray[i2] = settingsArray[i2].Replace(old2, newYVarUOM);
                                    break;
                                }
                            }
                        }
                    }
                    _sYVarsUOM = temp;
                }
                // Lines are joined again with '\n', which also adds a trailing newline.
                settings = "";
                for (int i = 0; i < settingsSize; i++)
                {
                    settings = settings + settingsArray[i] + "\n";
                }
            }
            // The settings are XML-escaped into element text, which LoadPlotSetting reads because
            // PlotSettings has no attributes here; p2 already holds NumofPoints, Points and
            // XVariables.
            temp = "<Plot><PlotSettings>\n" + System.Security.SecurityElement.Escape(settings) + "</PlotSettings>";
            temp = temp + "<PlotData>\n" + p2 + "</PlotData></Plot>";
            _plot.Clear();
            XmlDocument v4 = new XmlDocument();
            if (!string.IsNullOrEmpty(temp))
            {
                v4.LoadXml(temp);
            }

            LoadPlotSetting(v4, ref _plot);
            LoadPlotData(v4, ref _plot);
            _plot.EnableFireEvent(true);
        }
    }
    /// <summary>
    /// Picks the data source. An in-memory plot value is copied with CopyDatatoPlotComponentFn;
    /// otherwise a plot with an X path and Y patterns is rebuilt from the EO block by
    /// CopyDataLivePlot. Called from the Loaded handler, InitializeScreen and both redraw methods.
    /// </summary>
    private void CopyDatatoPlotComponent()
    {
        if (_plotValue != null)
        {
            // Remove our hooks while the plot is being filled, so they don't fire on every change.
            if (this._bLivePlot || this._bIsLoading)
            {
                RemovePfsPlotMsgs();
            }
            CopyDatatoPlotComponentFn(ref _plot, ref _plotValue);
            // The handlers are attached after the copy whether or not they were removed first.
            AddPfsPlotMsgs();
        }
        else
        {
            // This is where Time Plot updates go.
            if (!string.IsNullOrEmpty(_sXVarPath) && !string.IsNullOrEmpty(_sVarPaths))
            {
                this.CopyDataLivePlot();
            }

        }
    }
    /// <summary>
    /// Resets the plot from plotValue: plot type, fonts and display settings from the case's
    /// application settings, general flags and title. For non-parametric data it also sets the
    /// series-to-X mapping, legends, axis maps, scales and curve attributes. LoadPlotValues then
    /// writes the points, and queued additional plots are appended. The grid, line-style, marker
    /// and legend settings read from the case are written into plotValue itself before being
    /// applied.
    /// </summary>
    private void CopyDatatoPlotComponentFn(ref AxPFSPlotLib.AxPfsplot plot, ref IPlotValue plotValue)
    {
        if (plotValue == null)
        {
            return;
        }

        plot.PlotType = (short)plotValue.PlotType;

        // The following settings are managed by the application settings.
        var cxsWatch = ((CxvViewModel)ViewModel).CreateCxsWatch();
        plot.Clear();

        cxsWatch.AddWatch("Top.appModelV8.Settings.plottitlefont", "value");
        cxsWatch.AddWatch("Top.appModelV8.Settings.plotlabelfont", "value");
        cxsWatch.AddWatch("Top.appModelV8.Settings.plotscalefont", "value");
        cxsWatch.AddWatch("Top.appModelV8.Settings.plotlegendfont", "value");
        cxsWatch.AddWatch("Top.appModelV8.Settings.plottextfont", "value");

        var fonts = cxsWatch.Values;
        cxsWatch.Unload();

        if (fonts != null)
        {
            // Index i is used as the font slot, matching the order the watches were added: title,
            // label, scale, legend and text for 0 to 4. Null or DBNull entries leave that font
            // unchanged.
            for (int i = 0; i < fonts.Count(); i++)
            {
                if (fonts[i] == null || fonts[i].GetType() == typeof(System.DBNull)) continue;
                SetFontHelper(plot, i, CxsConverter.ValueToString(fonts[i]));
            }
        }

        var cxsWatch2 = ((CxvViewModel)ViewModel).CreateCxsWatch();
        cxsWatch2.AddWatch("Top.appModelV8.Settings.gridstyle", "value");
        cxsWatch2.AddWatch("Top.appModelV8.Settings.linestyle", "value");
        cxsWatch2.AddWatch("Top.appModelV8.Settings.plotmarkersize", "value");
        cxsWatch2.AddWatch("Top.appModelV8.Settings.showlegend", "value");
        var plotmiscsettings = cxsWatch2.Values;
        cxsWatch2.Unload();

        if (plotmiscsettings != null)
        {
            // Indexes 0 to 3 follow the watch order: grid, line style, marker size, show legend. A
            // value that does not convert makes .Value throw, except ShowLegend, which falls back
            // to true.
            if (plotmiscsettings[0] != null && plotmiscsettings[0].GetType() != typeof(System.DBNull))
                plotValue.GridType = (GridType)CxsConverter.ValueToInt32(plotmiscsettings[0]).Value;
            if (plotmiscsettings[1] != null && plotmiscsettings[1].GetType() != typeof(System.DBNull))
                plotValue.LineStyle = (LineStyle)CxsConverter.ValueToInt32(plotmiscsettings[1]).Value;
            if (plotmiscsettings[2] != null && plotmiscsettings[2].GetType() != typeof(System.DBNull))
                plotValue.MarkerSize = CxsConverter.ValueToInt32(plotmiscsettings[2]).Value;
            if (plotmiscsettings[3] != null && plotmiscsettings[3].GetType() != typeof(System.DBNull))
                plotValue.ShowLegend = CxsConverter.ValueToBoolean(plotmiscsettings[3]) ?? true;
        }
        
        // We get the values from the case, so we can set the values on the plot object here.

        plot.Flipped = plotValue.SwapAxis;
        plot.ReverseXAxis = plotValue.ReverseXAxis;
        plot.AddTimeStamp = plotValue.AddTimeStamp;
        plot.ShowLegend = plotValue.ShowLegend;
        plot.GridType = (short)plotValue.GridType;
        plot.ZeroLine = plotValue.ShowZeroLine;
        // A marker size of 0 leaves the plot's marker size unchanged.
        if (plotValue.MarkerSize != 0)
        {
            plot.MarkerSize = (short)plotValue.MarkerSize;
        }
        plot.SquarePlot = plotValue.SquarePlot;
        plot.DiagonalLine = plotValue.ShowDiagonalLine;
        plot.DisplayType = (short)plotValue.LineStyle;
        plot.Title = Header;
        // The title is the header cut at its last '-', so "Results-2" becomes "Results"; a header
        // without '-' is used whole.
        int dashIndex = Header.LastIndexOf('-');
        if (dashIndex != -1)
        {
            plot.Title = plot.Title.Remove(dashIndex);
        }
        if (!string.IsNullOrEmpty(plotValue.InterpretedXAxisTitle))
        {
            plot.xlabel = plotValue.InterpretedXAxisTitle;
        }
        if (!string.IsNullOrEmpty(plotValue.InterpretedZAxisTitle))
        {
            plot.SetLabel((short)2, plotValue.InterpretedZAxisTitle);
        }
        plot.Parametric = plotValue.Parametric;
        plot.MultiYaxis = true;
        if (!plotValue.Parametric)
        {
            plot.nxvariables = (short)plotValue.XVariables;
            plot.nvariables = (short)plotValue.Variables;
            int i = 0;
            for (; i < plotValue.Variables; i++)
            {
                // With XVariables 1 and Variables 3, series 1, 2 and 3 get X variables 1, 1 and 1.
                plot.SetXVariable((short)(i + 1), (short)((i >= plotValue.XVariables) ? plotValue.XVariables : i + 1));
            }
            i = 0;
            for (; i < plotValue.Variables; i++)
            {
                var interpretedLabel = plotValue.GetInterpretedLabel(i);
                if (!string.IsNullOrEmpty(interpretedLabel))
                {
                    plot.SetLegend((short)(i + 1), interpretedLabel);
                }
            }
            // GetAxisScale(0) goes to scale slot 0 here, and the loop below gives series i's scale
            // to slot i + 1; only non-zero scales are applied.
            if (plotValue.GetAxisScale(0) != 0)
            {
                plot.SetScale(0, (short)plotValue.GetAxisScale(0));
            }
            // The plot-wide line style is pushed into each series' curve style: Lines sets 0xF0,
            // Symbols sets 0x0F, and other styles keep the stored value.
            var ct = plotValue.LineStyle;
            for (i = 0; i < plotValue.Variables; i++)
            {
                if (ct == LineStyle.Lines)
                {
                    //Just lines
                    plotValue.SetCurveStyle(i, 0xF0);
                }
                if (ct == LineStyle.Symbols)
                {
                    //Just Symbols
                    plotValue.SetCurveStyle(i, 0x0F);
                }
            }
            for (i = 0; i < plotValue.Variables; i++)
            {
                plot.SetAxisMap((short)i, (short)(plotValue.GetAxisMap(i) + 1));
                int curveStyleFlags1 = plotValue.GetCurveStyle(i);
                // Any style bit changes the attributes here: a low-nibble bit sets the first
                // attribute value to -1, and a high-nibble bit sets the second to 0. With Lines
                // (0xF0), only the second is zeroed.
                if ((curveStyleFlags1 & 255) != 0)
                {
                    short pColor = 0, pType = 0, index = 0;
                    plot.GetAttribute((short)i, ref pColor, ref pType, ref index);

                    if ((curveStyleFlags1 & 0xF) != 0)
                    {
                        pColor = -1;
                    }
                    if ((curveStyleFlags1 & 0xF0) != 0)
                    {
                        pType = 0;
                    }
                    plot.SetAttribute((short)i, (short)pColor, (short)pType, (short)index);
                }
                if (plotValue.GetAxisScale(i) != 0)
                {
                    plot.SetScale((short)(i + 1), (short)plotValue.GetAxisScale(i));
                }
            }
        }
        
        // LoadPlotValues sets the counts again from the data and writes the points; queued
        // additional plots are then appended, each starting after the series already present.
        LoadPlotValues(ref plot, ref plotValue);
        int index1 = 0;
        while (index1 < _additionalPlots.Count)
        {
            var additionalPlot = _additionalPlots[index1];
            if (additionalPlot != null)
            {
                AddPlotVal(additionalPlot);
            }
            index1++;
        }
    }        
    /// <summary>
    /// Appends another plot value's series after the existing ones. New X columns start after
    /// x_start, new series after y_start, and new Y axes after the highest axis already used, so
    /// added curves never share axes with existing ones. Example: with 2 series on axes 1 and 2, a
    /// curve whose own axis map is 0 lands on axis 3, and its Y axis titles become labels 3, 4 and
    /// so on.
    /// </summary>
    public void AddPlotVal(IPlotValue pPlotVal)
    {
        if (pPlotVal == null)
        {
            return;
        }

        var x_start = this._plot.nxvariables;
        var y_start = this._plot.nvariables;
        //
        // Attribute for index starts at 0.  pfs series varaible
        // index starts at 1.
        //
        var yaxis = 0L;  // This tells us the maximum # of all Y Axis for all Y Variables so far.
        // yaxis ends as the highest axis map among the existing series.
        for (short i = 0; i < y_start; ++i)
        {
            var nextYaxis = this._plot.GetAxisMap(i);
            if (nextYaxis > yaxis)
            {
                yaxis = nextYaxis;
            }
        }
        if (!pPlotVal.Parametric)
        {
            //
            var xvars = pPlotVal.XVariables;
            if (xvars > 0)
            {
                this._plot.nxvariables = (short)(x_start + xvars);
            }
            var yvars = pPlotVal.Variables;
            if (yvars > 0)
            {
                this._plot.nvariables = (short)(y_start + yvars);
            }
            for (var i = 0; i < yvars; i++)
            {
                // Series y_start + i + 1 uses X column x_start + i + 1, or the last new X column
                // once i reaches xvars. With x_start 1 and xvars 1, two new series both use X 2.
                this._plot.SetXVariable((short)(y_start + i + 1), ((i >= xvars) ? (short)(xvars + x_start) : (short)(x_start + i + 1)));
            }
            //Legend stuff
            for (var i = 0; i < yvars; i++)
            {
                var interpretedLabel = pPlotVal.GetInterpretedLabel(i);
                if (!string.IsNullOrEmpty(interpretedLabel))
                {
                    this._plot.SetLegend((short) (y_start + i + 1), interpretedLabel);
                }
            }
            //Curve Style
            for (var i = 0; i < yvars; i++)
            {
                var nextAxisMap = pPlotVal.GetAxisMap(i);
                this._plot.SetAxisMap((short)(y_start + i), (short)(yaxis + nextAxisMap + 1));
                var curveStyleFlags = pPlotVal.GetCurveStyle(i);
                // Only a full nibble counts here: 0x0F sets the first attribute value to -1, and
                // 0xF0 sets the second to 0.
                if (curveStyleFlags > 0 && ((curveStyleFlags & 15L) == 15 || (curveStyleFlags & 240L) == 240))
                {
                    short pColor = 0, pType = 0, index = 0;
                    this._plot.GetAttribute((short)(y_start + i), ref pColor, ref pType, ref index);

                    if ((curveStyleFlags & 15) == 15)
                    {
                        pColor = -1;
                    }
                    if ((curveStyleFlags & 240) == 240)
                    {
                        pType = 0;
                    }
                    this._plot.SetAttribute((short)(y_start + i), pColor, pType, index);
                }
            }
            // refresh variables so plot has enough space to fit all data into array
            RefreshAddPlotVal(this._plot, pPlotVal, x_start, y_start);
        } else
        {
            RefreshAddPlotVal(this._plot, pPlotVal, x_start, y_start);
        }
        // set additional labels
        int index1 = 0;
        string label;
        // Each title is stored after index1 is incremented, so title 0 goes to label yaxis + 1. A
        // failing SetLabel skips that title, and the loop moves on to the next index.
        for (label = pPlotVal.GetInterpretedYAxisTitle(index1); !string.IsNullOrEmpty(label); label = pPlotVal.GetInterpretedYAxisTitle(index1))
        {
            try
            {
                ++index1;
                this._plot.SetLabel((short)(index1 + yaxis), label);
            }
            catch (Exception ex)
            {
                continue;
            }
        }
    }
    /// <summary>
    /// Writes an added plot value's data into the columns after x_start and y_start. The point
    /// count becomes the larger of the two plots, every row of the new columns is first filled with
    /// 1e28, and then the first pPlotVal.Points rows get the real values. Example: a 10-point plot
    /// plus a 6-point curve gives 10 rows, with rows 6 to 9 of the new series at 1e28.
    /// </summary>
    public static void RefreshAddPlotVal(AxPFSPlotLib.AxPfsplot _plot, IPlotValue pPlotVal, long x_start, long y_start)
    {
        double value = 1e28;
        long x1_start = x_start;
        long y1_start = y_start;
        long points = _plot.npoints;
        long nextpoints = pPlotVal.Points;
        long p = Math.Max(points, nextpoints);

        var xvars = pPlotVal.XVariables;
        var yvars = pPlotVal.Variables;
        //
        _plot.npoints = (short)p;
        // Counts are widened before any SetXData or SetData call on the new columns.
        _plot.nxvariables = (short)(x1_start + xvars);
        _plot.nvariables = (short)(y1_start + yvars);

        // When the added curve uses another display style, switch the whole plot to a fixed style.
        if(_plot.DisplayType != (short)pPlotVal.LineStyle) {
          _plot.DisplayType = (short)2;
        }
        if (!pPlotVal.Parametric)
        {
            for (int i = 0; i < p; i++)
            {
                for (int j = 0; j < xvars; j++)
                {
                    _plot.SetXData((short)(x1_start + j + 1), (short)i, value);
                }
                for (int k = 0; k < yvars; k++)
                {
                    _plot.SetData((short)(y1_start + k + 1), (short)i, value);
                }
            }
            for (int p2 = 0; p2 < nextpoints; ++p2)
            {
                for (int xList = 0; xList < xvars; ++xList)
                {
                    value = pPlotVal.XDataValue(xList, p2);
                    if (double.IsNaN(value))
                    {
                        value = 1e28;
                    }
                    _plot.SetXData((short)(x1_start + xList + 1), (short)p2, value);
                }
                for (int yList = 0; yList < yvars; ++yList)
                {
                    value = pPlotVal.YDataValue(yList, p2);
                    if (double.IsNaN(value))
                    {
                        value = 1e28;
                    }
                    _plot.SetData((short)(y1_start + yList + 1), (short)p2, value);
                }
            }
        }
        else
        {
            // Parametric added data is split into curves as in LoadPlotValues, with every column
            // index shifted by x_start or y_start.
            ParametricData pdata = new ParametricData();
            for (int i = 0; i < nextpoints; i++)
            {
                value = pPlotVal.YDataValue(0, i);
                pdata.AddData((long)i, value);
            }
            long ncurve = pdata.GetNCurve();
            if (xvars > 0)
            {
                if (ncurve > 0)
                {
                    _plot.nxvariables = (short)(x1_start + xvars * ncurve);
                }
                else
                {
                    _plot.nxvariables = (short)(x1_start + xvars);
                }
            }
            if (yvars > 1)
            {
                if (ncurve > 0)
                {
                    _plot.nvariables = (short)(y1_start + (yvars - 1) * ncurve);
                }
                else
                {
                    _plot.nvariables = (short)(y1_start + yvars);
                }
            }
            for (int i = 1; i <= (yvars - 1) * ncurve; i++)
            {
                // Example: x_start 1, y_start 2, xvars 1, ncurve 2 and 3 Y variables give series 3
                // to 6 using X columns 2, 3, 2, 3.
                _plot.SetXVariable((short)(i + y1_start), (short)(((i - 1) % (xvars * ncurve)) + 1 + x1_start));
            }
            for (int j = 1; j < yvars; j++)
            {
                string tmp = pPlotVal.GetLabel(j);
                if (!string.IsNullOrEmpty(tmp))
                {
                    var tmp_idx = tmp.IndexOf("%param%");
                    for (int k = 0; k < ncurve; k++)
                    {
                        string s;
                        if (double.IsNaN(pdata.GetParValue(k)))
                        {
                            s = null;
                        }
                        else
                        {
                            HelperFuncs.HelperFormatParamValue(pdata.GetParValue(k), out s);
                        }
                        if (tmp_idx != -1)
                        {
                            var ns = tmp.Replace("%param%", s);
                            _plot.SetLegend((short)((j - 1) * ncurve + k + y1_start + 1), ns);
                        }
                        else
                        {
                            _plot.SetLegend((short)((j - 1) * ncurve + k + y1_start + 1), tmp);
                        }
                    }
                }
            }
            var ymap_size = 0L;
            // ymap_size ends as the highest axis already used, so the new curves go on the axes
            // after it.
            for (int j = 0; j < y1_start; j++)
            {
                var size = _plot.GetAxisMap((short)j);
                if (size > ymap_size)
                {
                    ymap_size = size;
                }
            }
            long style;
            for (int j = 1; j < yvars; j++)
            {
                var pMap = pPlotVal.GetAxisMap(j);
                for (int k = 0; k < ncurve; k++)
                {
                    _plot.SetAxisMap((short)((j - 1) * ncurve + k + y1_start), (short)(ymap_size + pMap + 1));
                }
                style = pPlotVal.GetCurveStyle(j);
                if ((style & 15L) == 15 || (style & 240L) == 240)
                {
                    for (int k = 0; k < ncurve; k++)
                    {
                        short lType = 0, pColor = 0, index = 0;
                        _plot.GetAttribute((short)((j - 1) * ncurve + k + y1_start), ref lType, ref pColor, ref index);
                        if ((style & 15L) == 15)
                        {
                            lType = (short)-1;
                        }
                        if ((style & 240L) == 240L)
                        {
                            pColor = 0;
                        }

                        _plot.SetAttribute((short)(((j - 1) * ncurve + k) + y1_start), lType, pColor, index);
                    }
                }
            }
            value = 1e28;
            for (int i = 0; i < Math.Max(points, nextpoints); i++)
            {

                for (int j = 0; j < xvars * ncurve; j++)
                {
                    _plot.SetXData((short)(j + 1 + x1_start), (short)i, value);
                }
                for (int j = 0; j < (yvars - 1) * ncurve; j++)
                {
                    _plot.SetData((short)(j + 1 + y1_start), (short)i, value);
                }
            }

            for (int i = 0; i < nextpoints; i++)
            {
                for (int j = 0; j < xvars; j++)
                {
                    value = pPlotVal.XDataValue(j, i);
                    if (double.IsNaN(value))
                    {
                        value = 1e28;
                    }
                    _plot.SetXData((short)(j * ncurve + pdata.GetCurve(i) + x1_start + 1), (short)i, value);
                }
                for (int j = 1; j < yvars; j++)
                {
                    value = pPlotVal.YDataValue(j, i);
                    if (double.IsNaN(value))
                    {
                        value = 1e28;
                    }
                    _plot.SetData((short)((j - 1) * ncurve + pdata.GetCurve(i) + y1_start + 1), (short)i, value);
                }
            }
        }
    }
    /// <summary>
    /// Entry point for solver-driven redraws. It does nothing unless the plot is live, loaded, not
    /// orphaned and not disposed, and it first checks that the plot's node still exists, making the
    /// plot an orphan if it does not. Code 103 never redraws, and 117 redraws only when
    /// MmgSor.MMinqcmp() is non-zero; otherwise the plot is redrawn, keeping user formatting if the
    /// user has modified it.
    /// </summary>
    public void MainRedrawPlot(int nArg)
    {
        if (!this._bLivePlot || this._bIsLoading || this._bOrphan || this._plot == null)
        {
            return;
        }

        //Check that the node still exists before asking for its information
        ApwnPfsTimePlotScreenSubject subject = ScreenSubject as ApwnPfsTimePlotScreenSubject;
        IHNode plotNode = null;
        // A null plot path counts as a missing node.
        if (subject.PlotPath != null)
        {
            plotNode = this._document.Case.InvokeAction("Top.appModelV8.Custom Actions", "HappNode", new object[] { subject.PlotPath }) as IHNode;
        }

        // A missing node stops live plotting and replaces the normal format tab with the orphan
        // one.
        if (plotNode == null)
        {
            this._bLivePlot = false;
            this._OrphanformatRibbon.SetPlotToFormat(this._plot);
            this.UpdateContextualRibbonGroup(this._OrphanformatRibbon);
            this._bOrphan = true;
            return;
        }

        if (nArg == 103)
        {
            return;
        }

        if (nArg == 117 && MmgSor.MMinqcmp() == 0)
        {
            return;
        }

        this.UpdatePlotData(false);
        if (this._plotHasBeenModifiedbyUser)
        {
            this.RedrawPlotButKeepUserChanges();
            return;
        }
        this.RedrawPlot();
    }
    /// <summary>
    /// Refreshes the data while keeping the user's formatting. The current settings text is saved,
    /// the data is copied again, the result is serialized with SavePlotInfo, and the plot is
    /// cleared, given back the saved settings and reloaded from that data only. Events are off
    /// during the reload, and the user-modified flag is restored to its value on entry.
    /// </summary>
    public void RedrawPlotButKeepUserChanges()
    {
        var flag = _plotHasBeenModifiedbyUser;
        var settings = this._plot.GetSettings();
        CopyDatatoPlotComponent();

        var xwsDoc = new XmlWriterSettings
        {
            Indent = true
        };
        string x3;
        using (var stringWriter = new StringWriter())
        {
            using (var xmlWriter = XmlWriter.Create(stringWriter, xwsDoc))
            {
                this.SavePlotInfo(xmlWriter, _plot);
                xmlWriter.Flush();
            }
            x3 = stringWriter.ToString();
        }
        if (!string.IsNullOrEmpty(x3))
        {
            var xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(x3);
            _plot.EnableFireEvent(false);
            _plot.Clear();
            _plot.SetSettings(settings);
            LoadPlotData(xmlDoc, ref _plot);
            _plot.EnableFireEvent(true);
        }
        _plotHasBeenModifiedbyUser = flag;
        _plot.Refresh();
    }
    public IPlotValue Get__plotValue()
    {
        return _plotValue;
    }

    /// <summary>
    /// Appends all queued additional plots; with an empty queue nothing happens. A plot with merged
    /// curves stops being live: support is withdrawn and the auto-update toggle is hidden, so
    /// CheckSetLivePlot keeps it off afterwards. The result counts as a user change and marks the
    /// document, and the queue and ad hoc variable lists are emptied.
    /// </summary>
    public void RedrawPlotAdd()
    {
        if (_additionalPlots == null)
        {
            return;
        }

        if (_additionalPlots.Count > 0)
        {
            _bLivePlot = false;
            _bLivePlotSupported = false;
            _plot.SetPlotIsLive(false);
            _plot.CanLivePlot = false;
            _formatRibbon.AutoUpdateU.Visibility = Visibility.Hidden;
                    
            for (var index = 0; index < _additionalPlots.Count; ++index)
            {
                var cPlotVal = _additionalPlots[index];
                if (cPlotVal != null)
                {
                    AddPlotVal(cPlotVal);
                }
            }

            this._plot.Refresh();
            this._plot.Redraw();

            this._plotHasBeenModifiedbyUser = true;
            this.SetDocModified();
            if (this._AdhocPlot != null)
            {
                this._AdhocPlot.ClearVariableLists();
            }
            this._additionalPlots.Clear();
        }
    }
    /// <summary>
    /// Full redraw from the data source. Clearing the user-modified flag makes later solver redraws
    /// take this path too, instead of restoring saved settings.
    /// </summary>
    public void RedrawPlot()
    {
        CopyDatatoPlotComponent();

        this._plot.Refresh();
        this._plot.Redraw();

        this._plotHasBeenModifiedbyUser = false;
        if (this._AdhocPlot != null)
        {
            this._AdhocPlot.ClearVariableLists();
        }
    }
    /// <summary>
    /// Stores the plot's XML and the flags the Loaded handler reads back (live, orphan,
    /// user-modified, live support, additional plots, units) in the screen subject before the base
    /// state is taken. CheckSetLivePlot runs before the flags are stored, so the live flags follow
    /// the ribbon toggle. A disposed plot adds nothing here.
    /// </summary>
    public override ScreenState SaveState()
    {
        if (this._plot != null)
        {
            var xwsDoc = new XmlWriterSettings
            {
                Indent = true
            };
            ApwnPfsTimePlotScreenSubject subject;
            using (var stringWriter = new StringWriter())
            {
                using (var xmlWriter = XmlWriter.Create(stringWriter, xwsDoc))
                {
                    this.SavePlotInfo(xmlWriter, this._plot);
                    xmlWriter.Flush();
                }
                subject = ScreenSubject as ApwnPfsTimePlotScreenSubject;
                subject.PersistXML = stringWriter.ToString();
            }
            CheckSetLivePlot();
            subject.LivePlot = _bLivePlot;
            subject.Orphan = _bOrphan;
            subject.UserModified = this._plotHasBeenModifiedbyUser;
            subject.LivePlotSupport = this._bLivePlotSupported;
            subject.AdditionalPlots = _arrayAdditionalPlots;
            subject.XVarUOM = _sXVarUOM;
            subject.YVarsUOM = _sYVarsUOM;
        }
        return base.SaveState();
    }
    /// <summary>
    /// Returns the plot settings and data as XML.
    /// </summary>
    public string ExportPlotInfo()
    {
        // Same serialization as SaveState, but returned instead of stored; WriteStartDocument puts
        // an XML declaration at the start.
        var xwsDoc = new XmlWriterSettings
        {
            Indent = true
        };

        using (var stringWriter = new StringWriter())
        {
            using (var xmlWriter = XmlWriter.Create(stringWriter, xwsDoc))
            {
                SavePlotInfo(xmlWriter, _plot);
                xmlWriter.Flush();
            }
            return stringWriter.ToString();
        }
    }
    /// <summary>
    /// Writes the document that LoadPlotSetting and LoadPlotData read: the settings string as a
    /// Value attribute, the three counts, one Point element per row with space-separated X and Y
    /// values, and the X column of each series. Counts and settings come from the _plot field and
    /// values from plot; every caller passes _plot, so both refer to the same control.
    /// </summary>
    private void SavePlotInfo(XmlWriter writer, AxPFSPlotLib.AxPfsplot plot)
    {
        int i;
        int j;
        double xd = 0.0;
        long npoint = 0;
        long nxvar = 0;
        long nvar = 0;
        writer.WriteStartDocument();
        writer.WriteStartElement("Plot");

        // Save along with other plot stuffs
        var settings = _plot.GetSettings();
        writer.WriteStartElement("PlotSettings");
        writer.WriteAttributeString("Value", settings);
        writer.WriteEndElement();

        // LoadPlotData / SavePlotData
        writer.WriteStartElement("PlotData");

        npoint = _plot.npoints;
        nxvar = _plot.nxvariables;
        nvar = _plot.nvariables;
        writer.WriteStartElement("NumofPoints");
        writer.WriteAttributeString("npoint", npoint.ToString());
        writer.WriteAttributeString("nxvar", nxvar.ToString());
        writer.WriteAttributeString("nvar", nvar.ToString());
        writer.WriteEndElement();

        writer.WriteStartElement("Points");
        for (i = 0; i < npoint; i++)
        {
            writer.WriteStartElement("Point");
            string xdata_buf = string.Empty;
            for (j = 0; j < nxvar; j++)
            {
                // Values are formatted with double.ToString() in the current culture, and
                // LoadPlotData parses them with the same culture.
                plot.GetXData((short)(j + 1), (short)i, ref xd);
                if (j == 0)
                {
                    xdata_buf = xd.ToString();
                }
                else
                {
                    xdata_buf = xdata_buf + " " + xd.ToString();
                }
            }
            writer.WriteAttributeString("XData", xdata_buf);
            xdata_buf = string.Empty;
            for (j = 0; j < nvar; j++)
            {
                plot.GetData((short)(j + 1), (short)i, ref xd);
                if (j == 0)
                {
                    xdata_buf = xd.ToString();
                }
                else
                {
                    xdata_buf = xdata_buf + " " + xd.ToString();
                }
            }
            writer.WriteAttributeString("YData", xdata_buf);
            writer.WriteEndElement();
        }
        writer.WriteEndElement();

        writer.WriteStartElement("XVariables");
        string xvars_buf = string.Empty;
        // One X mapping entry per Y series, series 1 to nvar; three series on X 1, 1, 2 write "1 1
        // 2".
        for (j = 1; j <= nvar; j++)
        {
            var xi = plot.GetXVariable((short)j);
            if (j == 1)
            {
                xvars_buf = xi.ToString();
            }
            else
            {
                xvars_buf = xvars_buf + " " + xi.ToString();
            }
        }
        writer.WriteAttributeString("Value", xvars_buf);
        writer.WriteEndElement();

        writer.WriteEndElement();
        writer.WriteEndDocument();
    }

    /// <summary>
    /// Handles case messages for solver status and for dropped variables. Execution status 1005
    /// forwards its first data value to ProcessMessage; engine messages restart the series of cxs:
    /// variables; output messages add a point on each "Integration step " line and restart the
    /// series when EO synchronization finishes.
    /// </summary>
    private void cxsCase_Message(object sender, CxsMessageEventArgs e)
    {
        foreach (var message in e.Messages)
        {
            int orgStatus = 0;
            if (message.MessageType == CxsMessageType.ExecutionStatus)
            {
                var msgNum = message.Number;
                switch (msgNum)
                {
                    case 1005:
                        break;
                    default:
                        // This returns rather than breaks, so the rest of this batch of messages
                        // is skipped.
                        return;
                }
                if (message.MessageDataCount > 0)
                {
                    // Without message data, code 0 is passed, and ProcessMessage ignores it.
                    orgStatus = Convert.ToInt32(message.MessageData[0]);
                }                
                ProcessMessage(orgStatus, string.Empty);
            }
            else if (message.MessageType == CxsMessageType.Engine)
            {
                //Flag to indicate whether or not we have any cxs var selected for Y axis
                int size = _sCxsPathList.Count;
                // Only cxs: paths without !EO trigger the restart; plots holding only EO variables
                // are left alone on engine messages.
                bool bSelectCxs = false;
                {
                    for (int i = 0; i < size; i++)
                    {
                      string sCxs = _sCxsPathList[i];
                      int iCxsV = sCxs.IndexOf("!EO", StringComparison.OrdinalIgnoreCase);
                      int iCxsBlock = sCxs.IndexOf("cxs:", StringComparison.OrdinalIgnoreCase); //could be cxs:114...
                      if (iCxsV < 0 && iCxsBlock >= 0)
                      {
                        bSelectCxs = true;
                        break;
                      }
                    }
                    // Clearing and then adding the current value leaves each series with a single
                    // point at the current time.
                    if (bSelectCxs)
                    {
                        iRefresh = 0;
                        ClearTimePlotDataAtStart();
                        RefreshTimePlotAfterStep();
                        _plot.UpdateAxis();
                        this.iRefresh = 0;
                    }
                }
            }
            else if (message.MessageType == CxsMessageType.Output)
            {
                if (message.Text.StartsWith("Integration step "))
                {

                    int size = _sCxsPathList.Count;
                    bool bSelectCxs = false;
                    {
                        for (int i = 0; i < size; i++)
                        {
                            string sCxs = _sCxsPathList[i];
                            int iCxsV = sCxs.IndexOf("!EO", StringComparison.OrdinalIgnoreCase);
                            int iCxsBlock = sCxs.IndexOf("cxs:", StringComparison.OrdinalIgnoreCase); //could be cxs:114...
                            if (iCxsV < 0 && iCxsBlock >= 0)
                            {
                                bSelectCxs = true;
                                break;
                            }
                        }

                        // Both branches rescale the same way, so every step appends a point for
                        // every dropped variable, EO or cxs:.
                        iRefresh++;
                        RefreshTimePlotAfterStep();

                        if(bSelectCxs) {
                            _plot.UpdateAxis();
                        } else {
                            _plot.UpdateAxis();
                        }
                    }
                }
                if (message.Text.StartsWith("->Finished EO Synchronization ..."))  //end of step
                {
                    //If the integration step is big there might not be an "Integration step" message,
                    //but there will finally be this one, so the plot is refreshed here too.
                    iRefresh = 0;
                    ClearTimePlotDataAtStart();
                    RefreshTimePlotAfterStep();
                }
            }
        }
    }
    /// <summary>
    /// Adds the current POT.T reading to series 1 at the current time, and does nothing when Data
    /// returns null.
    /// </summary>
    private void RefreshTimePlot()
    {
        PlotData dp = Data;
        if (dp != null)
        {
            _plot.AddTimeData(1, dp.CurrentTime, dp.PotT);
            _plot.UpdateAxis();
        }
    }
    /// <summary>
    /// Reads CURRENTTIME and POT.T of _sCurrentNodeName from the block-variable text and returns
    /// null unless both convert. Unlike GetSeriesDataPoint, the assignment may be on any line; the
    /// first line starting with "NAME=" is used.
    /// </summary>
    public PlotData Data
    {
        get
        {
            string sVar = EOVariableUtils.GetEOBlockVariables(_sCurrentNodeName, "CURRENTTIME");
            double? currentTime = null;
            if (!string.IsNullOrEmpty(sVar))
            {
                //Cut the rows
                var sVarLines = sVar.Split(new[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
                var sCurrentTime = sVarLines.FirstOrDefault(p => p.StartsWith("CURRENTTIME="));
                if (sCurrentTime != null)
                {
                    var sIndex = sCurrentTime.IndexOf("=");
                    currentTime = CxsConverter.ValueToDouble(sCurrentTime.Substring(sIndex + 1));
                }
            }

            if (!currentTime.HasValue)
            {
              return null;
            }

            var svar1 = EOVariableUtils.GetEOBlockVariables(_sCurrentNodeName, "POT.T");
            double? potT = null;
            if (!string.IsNullOrEmpty(svar1))
            {
                var sVarLines = svar1.Split(new[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
                var sPotT = sVarLines.FirstOrDefault(p => p.StartsWith("POT.T="));
                if (sPotT != null)
                {
                    var sIndex = sPotT.IndexOf("=");
                    potT = CxsConverter.ValueToDouble(sPotT.Substring(sIndex + 1));
                }
            }

            return potT.HasValue ? new PlotData { PotT = (double)potT, CurrentTime = (double)currentTime } : null;

        }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    void FirePropertyChangedEvent(string propName)
    {
        if (PropertyChanged != null)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }
    }

    protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
        base.OnPropertyChanged(e);
    }

    /// <summary>
    /// The zoom commands pass 1, 2 and 3 to the plot's Zoom for in, out and fit; zoom in and zoom
    /// out are always enabled.
    /// </summary>
    protected override void ExecuteZoomInCommand()
    {
        this._plot.Zoom((short) 1);
    }

    protected override bool CanExecuteZoomInCommand()
    {
        return true;
    }

    protected override void ExecuteZoomOutCommand()
    {
        this._plot.Zoom((short) 2);
    }

    protected override bool CanExecuteZoomOutCommand()
    {
        return true;
    }

    private void ExecuteZoomToFullCommand()
    {
        this._plot.Zoom((short) 3);
    }
    /// <summary>
    /// Clamps the plot's zoom level to the slider range before setting Zoom, so 80 becomes 64 and
    /// 0.5 becomes 1.
    /// </summary>
    private void SetPlotZoom()
    {
        var zoomValue = _plot.ZoomLevel;
        if (zoomValue <= mdSliderMin)
        {
            zoomValue = mdSliderMin;
        }
        if (zoomValue >= mdSliderMax)
        {
            zoomValue = mdSliderMax;
        }
        Zoom = zoomValue;
    }
    /// <summary>
    /// SetPlotZoom reads the zoom level from the plot rather than from the event.
    /// </summary>
    public void plot_ZoomDone(object sender, AxPFSPlotLib._DPfsplotEvents_ZoomDoneEvent e)
    {
        double zoomValue = (e).fZoomVal;
        SetPlotZoom();
    }

    public override IEnumerable<int> ListZoomDialogPercentages()
    {
        return new List<int>
        {
            1600,
            800,
            400,
            200,
            100
        };
    }

    /// <summary>
    /// Pushes slider changes into the plot before the base class handles them.
    /// </summary>
    protected override void OnZoomChanged(double oldValue, double newValue)
    {
        _plot.ZoomLevel = newValue;
        base.OnZoomChanged(oldValue, newValue);
    }

    /// <summary>
    /// Allows access to the X axis title of the plot value.
    /// </summary>
    public string XAxisTitle
    {
        get
        {
            // Empty when there is no in-memory plot value.
            var xAxisTitle = string.Empty;
            if (_plotValue != null)
            {
                xAxisTitle = _plotValue.XAxisTitle;
            }
            return xAxisTitle;
        }
    }

    /// <summary>
    /// Finds the ribbon's contextual group keyed "PlotContextualRibbonGroup" in the active shell
    /// window; it is null when there is no container, window, ribbon or matching group.
    /// </summary>
    private PlotContextualRibbonGroup ContextualRibbonGroup
    {
        get
        {
            if (UnityContainer != null)
            {
                var shellApplication = UnityContainer.Resolve<IShellApplication>();
                if (shellApplication != null && shellApplication.ActiveWindow != null)
                {
                    var ribbon = (shellApplication.ActiveWindow as CommonShellWindow).Ribbon;
                    if (ribbon != null)
                    {
                        return ribbon.ContextualTabGroups.FirstOrDefault(
                            x => string.Equals(x.Key, "PlotContextualRibbonGroup", StringComparison.InvariantCulture)) as PlotContextualRibbonGroup;
                    }
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Replaces the group's tabs with the given ones and selects the first; when the group cannot
    /// be found, nothing changes.
    /// </summary>
    private void UpdateContextualRibbonGroup(params RibbonTabItem[] items)
    {
        var group = ContextualRibbonGroup;
        if (group == null) return;

        group.Tabs.Clear();

        if (items != null)
        {
            foreach (var item in items)
            {
                group.Tabs.Add(item);
            }
        }

        if (group.Tabs.Count > 0)
        {
            group.Tabs[0].IsSelected = true;
        }
    }

    //--- Pfs Plot data for single plots from a table ------------//
    private string GetACMPlotData(string sNodeType,
                                      string sPlotName,
                                      out System.Collections.ObjectModel.Collection<string> sYVarUOMList,
                                      out string sXUOM,
                                      out string sYUOM,
                                      out System.Collections.ObjectModel.Collection<string> sVarMaskList,
                                      out System.Collections.ObjectModel.Collection<int> iVarInfoList)
        {
            //-------------------Init Local Vars--------------------------------//
            sYVarUOMList = new Collection<string>();
            // Builds the PlotData XML body for a live plot by querying the current EO block. Each
            // '$'-separated Y pattern containing '*' is expanded into its values, the X pattern
            // gives X values and a unit, and the rows become Point elements with one Y column per
            // pattern. The out lists receive the Y unit per pattern, the patterns tried, and 1 or
            // 0 for whether the block answered each one. An empty result means a parametric
            // pattern or a failure.
            sXUOM = "";
            sYUOM = "";
            sVarMaskList = new Collection<string>();
            iVarInfoList = new Collection<int>();

            //-------------------Get List of Variables the user selected-------------//
            Collection<string> sPlotVarsList = new Collection<string>();
            string[] sPlotVars = _sVarPaths.Split('$');
            var iSize = sPlotVars.Length;
            for (var i = 0; i < iSize; i++)
            {
                sPlotVarsList.Add(sPlotVars[i]);
            }

            var sXVarName = _sXVarPath;
            var sCurrentNodeName = _sCurrentNodeName;

            Collection<string> sTempXName = new Collection<string>();
            Collection<string> sTempYName = new Collection<string>();
            string svarXUom = String.Empty;
            string svarYUom = String.Empty;

            // A pattern with '*' is looked up among block parameters first, then among variables.
            if (sXVarName.IndexOf("*") >= 0) {
                svarXUom = EOVariableUtils.GetEOBlockParameters(sCurrentNodeName, sXVarName);
                if (String.IsNullOrEmpty(svarXUom)) {
                    svarXUom = EOVariableUtils.GetEOBlockVariables(sCurrentNodeName, sXVarName);
                }
            }

            if (_sYVarPath.IndexOf("*") >= 0) {
                svarYUom = EOVariableUtils.GetEOBlockParameters(sCurrentNodeName, _sYVarPath);
                if (String.IsNullOrEmpty(svarXUom)) {
                    svarYUom = EOVariableUtils.GetEOBlockVariables(sCurrentNodeName, _sYVarPath);
                }
            }

            //GET X UOM
            if (!String.IsNullOrEmpty(svarXUom)) {
                string[] sXVar = svarXUom.Split(new[] { '=' });
                var iCount = sXVar.Length;
                string sXVarValue = sXVar[iCount - 1];
                string[] xDataLine = sXVarValue.Split(new[] { '\n' });
                if (xDataLine.Length > 1) {
                    sXUOM = xDataLine[1];
                    sXUOM = sXUOM.Trim();
                    if (sXUOM == "*") {
                        sXUOM = "";
                    }
                } else {
                    sXUOM = "";
                }
                //
                string sPlotName2 = "";
                int indexLD;
                for (int i = 1; i < iCount; i++) {

                    indexLD = sXVar[i].IndexOf('\n');
                    sPlotName2 = sXVar[i].Substring(0, indexLD);
                    sPlotName2 = sPlotName2.Trim();
                    sTempXName.Add(sPlotName2);
                }
            }

            //GET Y UOM            
            if (!String.IsNullOrEmpty(svarYUom)) {
                string[] sXVar = svarYUom.Split(new[] { '=' });
                var iCount = sXVar.Length;
                string sXVarValue = sXVar[iCount - 1];
                string[] xDataLine = sXVarValue.Split(new[] { '\n' });
                if (xDataLine.Length > 1) {
                    sYUOM = xDataLine[1];
                    sYUOM = sYUOM.Trim();
                    if (sYUOM == "*") {
                        sYUOM = "";
                    }
                } else {
                    sYUOM = "";
                }

                //
                string sPlotName2 = "";
                int indexLD;
                for (int i = 1; i < iCount; i++) {
                    indexLD = sXVar[i].IndexOf('\n');
                    sPlotName2 = sXVar[i].Substring(0, indexLD);
                    sPlotName2 = sPlotName2.Trim();
                    sTempYName.Add(sPlotName2);
                }
            }

            var useParametric = false;
            Collection<Collection<string>> sNewCName2 = new Collection<Collection<string>>();
            Collection<Collection<string>> sNewCName3 = new Collection<Collection<string>>();

            // Quotes are removed. A "*,*" pattern switches to parametric, which stays on for the
            // remaining patterns and makes the result empty.
            for (int i = 0; i < sPlotVarsList.Count; i++) {
                string sCPName = sPlotVarsList[i];
                sCPName = sCPName.Replace("\"", null);

                int idxParametric = sCPName.IndexOf("*,*");
                if (idxParametric >= 0) {
                    useParametric = true;
                } else {
                    idxParametric = sCPName.IndexOf('*');
                }

                if (idxParametric >= 0) {
                    Collection<string> pPlotNames = new Collection<string>();
                    Collection<string> pPlotNames3 = new Collection<string>();

                    // Every '*' pattern is recorded in sVarMaskList with a matching 1 or 0 in
                    // iVarInfoList, in the same order, so CopyDataLivePlot can list the patterns
                    // the block did not answer.
                    sVarMaskList.Add(sCPName);

                    string svarXY = EOVariableUtils.GetEOBlockVariables(_sCurrentNodeName, sCPName);
                    if (String.IsNullOrEmpty(svarXY)) {
                        svarXY = EOVariableUtils.GetEOBlockParameters(_sCurrentNodeName, sCPName);
                    }

                    if (!string.IsNullOrEmpty(svarXY)) {
                        iVarInfoList.Add(1);
                    } else {
                        iVarInfoList.Add(0);
                    }

                    // For entry j, the generated name replaces every '*' with j - 1, so "T(*)"
                    // with two entries gives "T(0)" and "T(1)". Only the count of these names is
                    // used below, as the number of points, while sNewCName3 keeps the values.
                    if (!useParametric) {
                        string sBlockNameV = "";
                        string[] sXVar = svarXY.Split(new[] { '=' });
                        int iCount = (sXVar.Length);

                        if (iCount >= 2) {
                            string sXVarValue = sXVar[iCount - 1];
                            string[] xDataLine = sXVarValue.Split(new[] { '\n' });
                            if (xDataLine.Length > 1) {
                                sBlockNameV = xDataLine[1];
                                sBlockNameV = sBlockNameV.Trim();
                                if (sBlockNameV == "*") {
                                    sBlockNameV = "";
                                }
                            } else {
                                sBlockNameV = "";
                            }

                            string sPlotName2 = "";
                            string sPlotName3 = "";
                            int indexLD = 0;
                            for (int j = 1; j < iCount; j++) {
                                sPlotName3 = sCPName;
                                indexLD = j - 1;
                                sPlotName3 = sPlotName3.Replace("*", indexLD.ToString());

                                indexLD = sXVar[j].IndexOf('\n');
                                sPlotName2 = sXVar[j].Substring(0, indexLD);
                                sPlotName2 = sPlotName2.Trim();
                                pPlotNames3.Add(sPlotName2);
                                pPlotNames.Add(sPlotName3);
                            }
                            // A unit, a name list and a value list are added per pattern only when
                            // the reply contained at least one '='; patterns without data still
                            // count in the two tracking lists.
                            sYVarUOMList.Add(sBlockNameV);
                            sNewCName2.Add(pPlotNames);
                            sNewCName3.Add(pPlotNames3);
                        }
                    }
                }
            }

            string sDataPoint = string.Empty;
            if (useParametric == true) {
                sDataPoint = "";
            } else {
                try
                {
                    // Row count comes from the first pattern's entries. X is the X variable's
                    // value when there are exactly that many X values, and the row index
                    // otherwise; each Y column takes entry i of one pattern. Example: patterns
                    // with values [1,2] and [5,6] and no X give XData "0" YData "1 5", then XData
                    // "1" YData "2 6", with nvar 2.
                    int sYNameSize = sNewCName2.Count;

                    int sDataSize = 0;
                    sDataSize = sNewCName2[0].Count;
                    sDataPoint = "";
                    for (int i = 0; i < sNewCName2[0].Count; i++) {
                        sDataPoint += "<Point XData=\"";
                        if (sTempXName.Count == sNewCName2[0].Count) {
                            sDataPoint += sTempXName[i];
                        } else {
                            sDataPoint += i.ToString();
                        }

                        sDataPoint += "\" YData=\"";
                        for (int j = 0; j < sYNameSize; j++) {
                            sDataPoint += sNewCName3[j][i];
                            if (j < sYNameSize - 1) {
                                sDataPoint += " ";
                            }
                        }

                        sDataPoint += "\" />\n";
                    }
                    // The header names one X variable and one Y series per pattern, and XVariables
                    // lists a single 1, so LoadPlotData sets an explicit X mapping only for series
                    // 1.
                    sDataPoint = "<NumofPoints npoint=\"" + sDataSize.ToString() + "\" nxvar=\"1\" nvar=\"" + sYNameSize.ToString() + "\" />\n" +
                        "<Points>" + "\n" + sDataPoint;
                    sDataPoint += "</Points>\n" + "<XVariables Value=\"1\" />" + "\n" + "";
            }
                catch (System.Exception ex)
                {
                    // Failures, such as an empty pattern list making sNewCName2[0] throw, are
                    // logged without a dialog and produce an empty body.
                    LogAndDisplayErrorMessage(ex, false);
                    sDataPoint = "";
                }
            }
            return sDataPoint;
        }

    /// <summary>
    /// Time/value pair produced by the Data property for RefreshTimePlot.
    /// </summary>
    public class PlotData
    {
        public double CurrentTime { get; set; }

        public double PotT { get; set; }
    }
  }
}
