using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Xml;
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.Happ;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.LanroVex.MMControls.Plotting;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.Visualisation.CommonShell;
using Infragistics.Windows.Ribbon;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using System.Windows.Forms.Integration;
using BelneLia.Adb.Interfaces;
using BelneLia.Adb.AdsAccessor;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    public partial class ApwnPfsPlotHost : ApwnDocumentControl, IDisposable, INotifyPropertyChanged, IPlotInfoExportable
    #region Properties and Events

    {
        #region Dependency Properties

        /// <summary>
        /// Backs the ViewModel property below. The change callback OnViewModelPropertyChanged
        /// copies each new value into DataContext, so the XAML bindings follow whatever view model
        /// is set, including the one Unity injects through the [Dependency] attribute when the host
        /// is resolved.
        /// </summary>
        public static DependencyProperty ViewModelProperty =
            DependencyProperty.Register(
                "ViewModel",
                typeof(ApwnPfsPlotHost_ViewModel),
                typeof(ApwnPfsPlotHost),
                new FrameworkPropertyMetadata(null, OnViewModelPropertyChanged));

        #endregion
        #endregion

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the given name; the null test skips the call when no handler
        /// is attached.
        /// </summary>
        private void FirePropertyChangedEvent(string propName)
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
        #endregion
        /// <summary>
        /// Finds the plot's contextual tab group on the ribbon of the shell's active window by its
        /// key, the same key the constructor puts into RequiredContextualTabs. Returns null when
        /// there is no container, shell application, active window or ribbon, when no group has
        /// that key, or when the group found is not a PlotContextualRibbonGroup;
        /// UpdateContextualRibbonGroup then does nothing.
        /// </summary>
        private PlotContextualRibbonGroup ContextualRibbonGroup
        {
            get
            {
                if (UnityContainer != null)
                {
                    var shellApp = UnityContainer.Resolve<IShellApplication>();
                    if (shellApp != null && shellApp.ActiveWindow != null)
                    {
                        var ribbon = (shellApp.ActiveWindow as CommonShellWindow).Ribbon;
                        if (ribbon != null)
                            return ribbon.ContextualTabGroups.FirstOrDefault(x =>
                                    string.Equals(x.Key, "PlotContextualRibbonGroup", StringComparison.InvariantCulture))
                                       as PlotContextualRibbonGroup;
                    }
                };
                return null;
            }
        }

        /// <summary>
        /// Resolves the host through Unity, so the constructor receives the container and document
        /// and the ViewModel is injected, then runs InitializeScreen before handing the screen
        /// back; the rest of the setup waits for the Loaded handler.
        /// </summary>
        public static ScreenContentControl CreateScreen(IUnityContainer container, ScreenSubject screenSubject, ScreenState screenState)
        {
            var plotHost = container.Resolve<ApwnPfsPlotHost>();
            plotHost.InitializeScreen(container, screenSubject, screenState);
            return plotHost;
        }

        /// <summary>
        /// Takes the container, document and title, puts the plot control into plotHost, forwards
        /// navigation keys to it, restores plot values from a saved screen state, and hooks up the
        /// format ribbon and file drops. The subject must be an ApwnPfsPlotScreenSubject: the cast
        /// yields null for any other type, and reading Title then throws.
        /// </summary>
        public override void InitializeScreen(IUnityContainer container, ScreenSubject screenSubjectOpaque, ScreenState screenStateOpaque)
        {
            UnityContainer = container;
            _document = UnityContainer.Resolve<IApwnDocument>();
            ApwnPfsPlotScreenSubject subject = screenSubjectOpaque as ApwnPfsPlotScreenSubject;
            base.Header = subject.Title;
            plotHost.Child = this._plot;
            // Creates the plot control now, so the property sets, key forwarding and data loads
            // that follow reach an existing control.
            this._plot.CreateControl();
            // Arrow and Apps keys are caught in WPF's preview phase and replayed on the plot
            // control as Win32 virtual-key codes, the mapping in winuser.h; every other key passes
            // through to WPF untouched.
            this.plotHost.PreviewKeyDown += new System.Windows.Input.KeyEventHandler((keySender, keyArgs) =>
                {
                    if ((keyArgs.Key == Key.Up) || (keyArgs.Key == Key.Down) || (keyArgs.Key == Key.Left) || (keyArgs.Key == Key.Right) || (keyArgs.Key == Key.Apps))
                    {
                        // Marking the key handled stops WPF from also acting on it, for example
                        // moving keyboard focus away from the plot with an arrow key.
                        keyArgs.Handled = true;

                        // Example: Key.Up becomes 38 and Key.Apps becomes 93. The default case
                        // cannot be reached, because the test above only lets the five mapped keys
                        // in.
                        int virtualKey = 0;
                        switch (keyArgs.Key)
                        {
                            case Key.Left:
                                virtualKey = 37;
                                break;
                            case Key.Up:
                                virtualKey = 38;
                                break;
                            case Key.Right:
                                virtualKey = 39;
                                break;
                            case Key.Down:
                                virtualKey = 40;
                                break;
                            case Key.Apps:
                                virtualKey = 93;
                                break;
                            default:
                                break;
                        }
                        // Sends the code to the control as a key press; the second and third
                        // arguments are always the fixed values shown.
                        _plot.KeyDown(virtualKey, 1, 0);
                    }
                });

            // A state object exists only when the screen is reopened from saved state; otherwise
            // the cast gives null and this block is skipped. Either text field may be empty or
            // fail to parse, and then the matching field keeps its current value.
            ApwnPfsPlotScreenState state = screenStateOpaque as ApwnPfsPlotScreenState;
            if (state != null)
            {
                if (!string.IsNullOrEmpty(state.CurrentPlotValueInText))
                {
                    PlotValue restoredValue = PlotValue.TryParse(state.CurrentPlotValueInText);
                    if (restoredValue != null)
                    {
                        _plotValue = restoredValue;
                        // Pushes the restored value into the ad hoc plot model too, so later reads
                        // of its PlotValue, for example at the end of UpdatePlotData, start from
                        // the restored data; the null-conditional skips subjects that have no
                        // model.
                        subject.AHPlot?.ForceUpdatePlotValue(restoredValue);
                    }
                }
                if (!string.IsNullOrEmpty(state.AdditinalPlotValuesInText))
                {
                    IEnumerable<IPlotValue> additionalValues = ApwnPfsPlotScreenState.TryParsePlotValues(state.AdditinalPlotValuesInText);
                    if (additionalValues != null)
                    {
                        // Replaces the empty list made in the constructor with the parsed values,
                        // which CopyDatatoPlotComponentFn later appends after the primary curves.
                        _additionalPlots = new List<IPlotValue>(additionalValues);
                    }
                }
                // Runs whenever a state object exists, even if neither value parsed. With
                // _plotValue still null, it falls back to the variable-path build, and only when
                // both paths are set.
                CopyDatatoPlotComponent();
            }
            // A subject without persisted XML but with a display value uses a clone of that value,
            // even over a value just restored from state. CopyDatatoPlotComponentFn later writes
            // case settings into _plotValue, which here is the clone.
            if (subject.PersistXML == null && subject.DisplayPlotArgs.PlotValue != null)
            {
                _plotValue = subject.DisplayPlotArgs.PlotValue.Clone();
                CopyDatatoPlotComponent();
            }
            // Binds the normal format ribbon to this control and shows it in the contextual group;
            // the Loaded handler switches to the orphan ribbon when the subject is an orphan.
            _formatRibbon.SetPlotToFormat(this._plot);
            // Files dropped onto the control are republished application-wide by
            // _plot_OnDropFiles.
            this._plot.OnDropFiles += new AxPFSPlotLib._DPfsplotEvents_OnDropFilesEventHandler(_plot_OnDropFiles);
            UpdateContextualRibbonGroup(_formatRibbon);
            base.InitializeScreen(container, screenSubjectOpaque, screenStateOpaque);
        }

        /// <summary>
        /// The control reports dropped files as one newline-separated string in varFiles; it is
        /// split on the newline and published as a FileDropEvent. Example: the text a, newline, b
        /// publishes the two names a and b. A null event or an empty string publishes nothing.
        /// </summary>
        private void _plot_OnDropFiles(object sender, AxPFSPlotLib._DPfsplotEvents_OnDropFilesEvent e)
        {
            if (e == null)
            {
                return;
            }
            string files = e.varFiles;
            if (string.IsNullOrEmpty(files))
            {
                return;
            }
            string[] dropFiles = files.Split('\n');
            UnityContainer.Resolve<IEventAggregator>().GetEvent<FileDropEvent>().Publish(new FileDropEventArg() { DropFiles = dropFiles });
        }

        /// <summary>
        /// Two ribbons exist so that an orphaned plot, one whose node the case no longer returns,
        /// can show a different tab from a normal plot. _plot_GotFocus, the Loaded handler and
        /// MainRedrawPlot choose between them by _bOrphan.
        /// </summary>
        private readonly PlotFormatRibbon _formatRibbon = new PlotFormatRibbon();
        private readonly PlotFormatRibbon _OrphanformatRibbon = new PlotFormatRibbon();
        /// <summary>
        /// Menu command identifiers handed to the control's InvokeMenuItem by the print methods
        /// below.
        /// </summary>
        private const int ID_PLOT_PRINT = 0x801F;
        private const int ID_PLOT_PRINT_PREVIEW = 0x8020;
        private const int ID_PLOT_PRINT_SETUP = 0x8021;
        /// <summary>
        /// The plot control. Dispose sets it to null, and MainRedrawPlot, AddPfsPlotMsgs and
        /// RemovePfsPlotMsgs check for that before touching it.
        /// </summary>
        public AxPFSPlotLib.AxPfsplot _plot;
        /// <summary>
        /// The primary data model. When it is null, CopyDatatoPlotComponent builds the plot from
        /// _sXVarPath and _sVarPaths instead; SaveState stores its text form.
        /// </summary>
        private IPlotValue _plotValue;
        /// <summary>
        /// Extra data sets drawn after the primary curves. CopyDatatoPlotComponentFn appends them
        /// on every rebuild, RedrawPlotAdd appends them once and then empties the list, and
        /// SaveState stores them.
        /// </summary>
        public List<IPlotValue> _additionalPlots;
        private IApwnDocument _document;
        /// <summary>
        /// Node name and type copied from the subject in the Loaded handler. GetACMPlotData expands
        /// masks against _sCurrentNodeName, and CopyDataLivePlot passes the type to it.
        /// </summary>
        private string _sCurrentNodeName;
        private string _sCurrentnodeType;
        /// <summary>
        /// Paths of the X variable and of the Y variable; the Loaded handler sets the Y path to
        /// empty.
        /// </summary>
        private string _sXVarPath, _sYVarPath;
        /// <summary>
        /// A '$'-separated list of variable paths, each of which may contain a '*' mask that
        /// GetACMPlotData expands.
        /// </summary>
        private string _sVarPaths;
        /// <summary>
        /// The unit last applied to the X label and the '?'-separated units last applied to the Y
        /// legends. CopyDataLivePlot compares them with the fresh units, and SaveState writes them
        /// to the subject.
        /// </summary>
        public string _sXVarUOM, _sYVarsUOM;
        private string _plotID;
        private string _PersistXML;
        /// <summary>
        /// True while the Loaded handler does its first full setup. plot_OnModified,
        /// plot_OnLivePlot and MainRedrawPlot ignore calls while it is set, and
        /// CopyDatatoPlotComponent detaches the plot handlers.
        /// </summary>
        public bool _bIsLoading;
        /// <summary>
        /// Set at the end of the first full Loaded pass; after that, Loaded and focus events only
        /// refresh the ribbon.
        /// </summary>
        private bool _bLoaded;
        /// <summary>
        /// Set by message 118 and cleared by message 109 in ProcessMessage; while it is set, every
        /// other message code is dropped.
        /// </summary>
        private bool bInReinit = false;
        public List<string> _varUnits;
        /// <summary>
        /// Set when the user edits the plot, so that MainRedrawPlot redraws with
        /// RedrawPlotButKeepUserChanges instead of RedrawPlot. SaveState writes it to the subject
        /// and the Loaded handler reads it back.
        /// </summary>
        private bool _plotHasBeenModifiedbyUser;
        /// <summary>
        /// Zoom slider bounds and step, given to the base class in the constructor. SetPlotZoom
        /// clamps the control's zoom level to the same range, so 0.5 becomes 1 and 80 becomes 64.
        /// </summary>
        private const double mdSliderMin = 1.0;
        private const double mdSliderMax = 64.0;
        private const double mdLargeSliderStep = 0.5;
        /// <summary>
        /// The subject's ad hoc plot model. UpdatePlotData rewrites its variable lists from the
        /// case and then takes its PlotValue as the new _plotValue.
        /// </summary>
        private IAdhocPlot _AdhocPlot;
        /// <summary>
        /// Whether live updating may be used at all; once it is false, the Loaded handler and
        /// CheckSetLivePlot also force _bLivePlot off.
        /// </summary>
        private bool _bLivePlotSupported = true;
        /// <summary>
        /// Live-data source created by InitHappMsg; RemoveSubscribedMsgs detaches and disposes it.
        /// </summary>
        private HappLS _eventAttachedHappLS;
        /// <summary>
        /// Node returned for the subject's plot path by the case's custom action; a null node turns
        /// live plotting off.
        /// </summary>
        private IHNode _happNode;
        private string _plotPath;
        /// <summary>
        /// Whether the plot follows case updates; MainRedrawPlot does nothing while it is false.
        /// </summary>
        private bool _bLivePlot;
        /// <summary>
        /// Set when the plot has lost its node; MainRedrawPlot then stops redrawing, and the orphan
        /// ribbon is shown.
        /// </summary>
        private bool _bOrphan;
        /// <summary>
        /// Selects the accessor-tree branch of UpdatePlotData only when it is exactly true; false
        /// and null both take the path-based branch.
        /// </summary>
        private bool? _isAdsPlot = false;
        public ArrayList _arrayAdditionalPlots;
        /// <summary>
        /// Variable descriptor lists copied from the subject by the Loaded handler. UpdatePlotData
        /// refreshes their values and, when the case's child count differs, replaces or refills
        /// them.
        /// </summary>
        private PlotVariableDescriptorCollection _IndependentVariableList;
        private PlotVariableDescriptorCollectionCollection _DependentVariableLists;
        private PlotVariableDescriptorCollection _ParametricVariableList;
        private DependentVariableParentCollection _DependentVariableParent;
        #region Constructors

        /// <summary>
        /// Creates the plot control and wires every subscription the host needs before any screen
        /// data exists: case messages, zoom, focus, the screen-closed, context-menu, update-all and
        /// object-delete events, and the zoom command.
        /// </summary>
        public ApwnPfsPlotHost(IUnityContainer container, IApwnDocument doc)
        {
            InitializeComponent();

            this._plot = new AxPFSPlotLib.AxPfsplot();

            UnityContainer = container;
            if (_formatRibbon != null)
            {
                _formatRibbon.Container = container;
            }
            if (_OrphanformatRibbon != null)
            {
                _OrphanformatRibbon.Container = container;
            }
            // The case's Message event carries object-manipulation messages into cxsCase_Message;
            // RemoveSubscribedMsgs detaches it again.
            CxsCase cxsCase = container.Resolve<CxsCase>();
            if (cxsCase != null)
            {
                cxsCase.Message += cxsCase_Message;
            }
            // After each zoom, plot_ZoomDone reads the control's level back into Zoom.
            this._plot.ZoomDone += new AxPFSPlotLib._DPfsplotEvents_ZoomDoneEventHandler(this.plot_ZoomDone);
            _additionalPlots = new List<IPlotValue>();
            // Most of the setup waits for Loaded, where the screen subject is read.
            this.Loaded += new RoutedEventHandler(ApwnPfsPlotHost_Loaded);
            //Need to listen to this. Otherwise, the cmdbar is always updated with the last view
            this.PreviewGotKeyboardFocus += new KeyboardFocusChangedEventHandler(_plot_GotFocus);

            // The same handler serves WPF's PreviewGotKeyboardFocus and the control's own
            // GotFocus; its EventArgs parameter accepts both event argument types.
            this._plot.GotFocus += new EventHandler(_plot_GotFocus);
            // OnScreenClosed disposes this host when the closed screen is this one; Dispose
            // removes this subscription and the context-menu subscription.
            UnityContainer.Resolve<IEventAggregator>().GetEvent<ScreenClosedEvent>().Subscribe(this.OnScreenClosed);
            ZoomToFitCommand = new ApwnCommand(ExecuteZoomToFullCommand);
            UnityContainer.Resolve<IEventAggregator>().GetEvent<PFSContextMenuShowEvent>().Subscribe(this.OnShowContextMenu);
            // UpdateAllEvent closes the screen when its node is gone, and ObjectDeleteEvent closes
            // it when it is an orphan.
            UnityContainer.Resolve<IEventAggregator>().GetEvent<UpdateAllEvent>().Subscribe(OnUpdateAllEvent);
            UnityContainer.Resolve<IEventAggregator>().GetEvent<ObjectDeleteEvent>().Subscribe(OnObjectDeleteEvent);
            this.ZoomMinimum = mdSliderMin;
            this.ZoomMaximum = mdSliderMax;
            this.ZoomSmallChange = mdLargeSliderStep;
            this.ZoomLargeChange = mdLargeSliderStep;
            _bLoaded = false;

            // The list is cleared first, so the plot group, the key ContextualRibbonGroup looks
            // up, is the only contextual group this screen asks for.
            RequiredContextualTabs.Clear();
            RequiredContextualTabs.Add("PlotContextualRibbonGroup");
        }
        #endregion

        /// <summary>
        /// Closes this screen when the subject has a plot path and IsMainNodeExisting no longer
        /// finds a node there; a subject without a path stays open. The close only happens when the
        /// application's active window is a ValvoTecWindow.
        /// </summary>
        private void OnUpdateAllEvent(UpdateAllEventArgs args)
        {
            ApwnPfsPlotScreenSubject subject = ScreenSubject as ApwnPfsPlotScreenSubject;
            if (subject != null && !string.IsNullOrEmpty(subject.PlotPath) && !IsMainNodeExisting(UnityContainer, subject.PlotPath))
            {
                var sWin = (_document.Application as ApwnApplication).ActiveWindow as ValvoTec.ValvoTecWindow;
                if (sWin != null)
                {
                    sWin.CloseScreen(this);
                }
            }
        }

        /// <summary>
        /// Closes an orphaned plot that has a plot ID whenever any object is deleted. The event
        /// arguments are not read, so which object was deleted does not matter. Plots that are not
        /// orphaned are left open.
        /// </summary>
        private void OnObjectDeleteEvent(ObjectDeleteEventArgs args)
        {
            ApwnPfsPlotScreenSubject subject = ScreenSubject as ApwnPfsPlotScreenSubject;
            if (subject != null && !string.IsNullOrEmpty(subject.PlotID) && _bOrphan)
            {
                var sWin = (_document.Application as ApwnApplication).ActiveWindow as ValvoTec.ValvoTecWindow;
                if (sWin != null)
                {
                    sWin.CloseScreen(this);
                }
            }
        }

        /// <summary>
        /// We must update the ribbon group when the cmdbar select an item
        /// but this plot was inactivated due to we already select another plot view.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void _plot_GotFocus(object sender, EventArgs e)
        {
            // Before the first full Loaded pass the ribbon is left alone; after it, each focus
            // gain shows the normal or the orphan ribbon to match _bOrphan.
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
            }
        }

        /// <summary>
        /// Focusing plotHost raises PreviewGotKeyboardFocus on this control, which runs
        /// _plot_GotFocus and brings this host's ribbon back.
        /// </summary>
        private void OnShowContextMenu(PFSContextMenuShowEventArgs e)
        {
            //Need to listen to this. Otherwise, the cmdbar is always updated with the last view
            this.plotHost.Focus();
        }
        /// <summary>
        /// The first time it runs, reads the screen subject into fields, looks up the node for live
        /// updates, loads the plot from persisted XML or from the current data, and sets the ribbon
        /// and live state. Later Loaded events, such as when the tab is shown again, only refresh
        /// the ribbon.
        /// </summary>
        void ApwnPfsPlotHost_Loaded(object sender, RoutedEventArgs e)
        {
            // Already set up, so only the ribbon needs refreshing.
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
            // The loading flag suppresses the plot's Modified and OnLivePlot handlers and
            // MainRedrawPlot until the end of this method. The user-modified flag starts false and
            // is overwritten below if the subject carries a value.
            this._bIsLoading = true;
            this._plotHasBeenModifiedbyUser = false;
            ApwnPfsPlotScreenSubject subject = ScreenSubject as ApwnPfsPlotScreenSubject;
            ArrayList plotData = subject.PlotData;
            // With no stored data and a plot path, the node is looked up through the case's custom
            // action; a null result, or one that is not an IHNode, makes InitHappMsg turn live
            // plotting off. Stored data or a missing path turns support off, unless the subject's
            // LivePlotSupport sets it again below.
            if (plotData == null && subject.PlotPath != null)
            {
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
            // The Y path is always cleared, so GetACMPlotData finds no '*' in it and its Y-mask
            // branch does nothing.
            _sYVarPath = "";
            _sVarPaths = subject.VarPaths;
            _sXVarUOM = subject.XVarUOM;
            _sYVarsUOM = subject.YVarsUOM;
            base.Header = subject.Title;
            _plotID = subject.PlotID;
            _plotPath = subject.PlotPath;
            _AdhocPlot = subject.AHPlot;
            this._IndependentVariableList = subject.IndependentVariableList;
            this._DependentVariableLists = subject.DependentVariableLists;
            this._ParametricVariableList = subject.ParametricVariableList;
            this._DependentVariableParent = subject.DependentVariableParent;
            this._isAdsPlot = subject.isAdsPlot;
            // Each nullable subject flag overrides the default only when it has a value.
            if (subject.LivePlotSupport != null)
            {
                _bLivePlotSupported = (Boolean)subject.LivePlotSupport;
            }
            if (subject.UserModified != null)
            {
                _plotHasBeenModifiedbyUser = (Boolean)subject.UserModified;
            }
            // By default the plot is live only when the subject has no stored data. Trace: stored
            // data gives false. No stored data but no plot path gives true here, but support was
            // turned off above unless the subject set it again, and the check after CanLivePlot
            // then turns live off.
            _bLivePlot = (plotData == null);
            if (subject.LivePlot != null)
            {
                _bLivePlot = (Boolean)subject.LivePlot;
            }
            _bOrphan = false;
            if (subject.Orphan != null)
            {
                _bOrphan = (Boolean)subject.Orphan;
            }

            _PersistXML = subject.PersistXML;
            // An orphan without saved XML has nothing to show. Returning here leaves the control
            // unattached, _bIsLoading true and _bLoaded false, so the handlers that test
            // _bIsLoading ignore events and the next Loaded runs this setup again.
            if (_bOrphan && string.IsNullOrEmpty(_PersistXML))
            {
                return;
            }
            XmlDocument xmlDoc = new XmlDocument();

            if (!string.IsNullOrEmpty(_PersistXML))
            {
                // Malformed saved XML makes LoadXml throw an XmlException, which this handler does
                // not catch.
                xmlDoc.LoadXml(_PersistXML);
            }
            // Attaches and creates the control before any settings or data are loaded into it.
            plotHost.Child = this._plot;
            this._plot.CreateControl();
            //
            // Add shortcut key implementation: At this moment only support Keyboarb Keys(up. down, left, right, Apps)
            // Special Key, Letters and Digita keys are not implemented
            //
            this.plotHost.PreviewKeyDown += new System.Windows.Input.KeyEventHandler((objSender, objArgs) =>
                {
                    if ((objArgs.Key == Key.Up) || (objArgs.Key == Key.Down) || (objArgs.Key == Key.Left) || (objArgs.Key == Key.Right) || (objArgs.Key == Key.Apps))
                    {
                        objArgs.Handled = true;

                        //
                        // From winuser.h
                        //
                        int key = 0;
                        switch (objArgs.Key)
                        {
                            case Key.Left:
                                key = 37;
                                break;
                            case Key.Up:
                                key = 38;
                                break;
                            case Key.Right:
                                key = 39;
                                break;
                            case Key.Down:
                                key = 40;
                                break;
                            case Key.Apps:
                                key = 93;
                                break;
                            default:
                                break;
                        }
                        _plot.KeyDown(key, 1, 0);
                    }
                });

            // Saved XML restores the control as it was saved, settings before data. Without saved
            // XML, the control is built from _plotValue, or from the variable paths when there is
            // no value.
            if (!string.IsNullOrEmpty(_PersistXML))
            {
                LoadPlotSetting(xmlDoc, ref _plot);
                LoadPlotData(xmlDoc, ref _plot);
            }
            else
            {
                CopyDatatoPlotComponent();
            }
            // InitializeScreen already showed the normal ribbon, so only the orphan case has to
            // show its ribbon here.
            if (!_bOrphan)
            {
                _formatRibbon.SetPlotToFormat(this._plot);
            }
            else
            {
                _OrphanformatRibbon.SetPlotToFormat(this._plot);
                UpdateContextualRibbonGroup(_OrphanformatRibbon);
            }

            // CanLivePlot tells the control whether live mode may be offered. An unsupported plot
            // is forced out of live mode before SetPlotIsLive, so the control and _bLivePlot
            // agree.
            this._plot.CanLivePlot = _bLivePlotSupported;
            if (!_bLivePlotSupported)
            {
                _bLivePlot = false;
            }
            this._plot.SetPlotIsLive(_bLivePlot);

            // With saved XML the control shows the saved points, but _plotValue is taken from the
            // ad hoc plot model; SaveState, XAxisTitle and later rebuilds then read that value.
            if (!string.IsNullOrEmpty(_PersistXML) && _AdhocPlot != null)
            {
                _plotValue = _AdhocPlot.PlotValue;
            }
            // The flags are cleared only after Refresh, so any Modified or OnLivePlot event raised
            // while refreshing is still ignored.
            _plot.Refresh();
            _bLoaded = true;
            this._bIsLoading = false;
        }

        /// <summary>
        /// Writes the exception's message, source and stack trace to the logger with the Exception
        /// category and High priority. A message box naming the log file is shown only when the
        /// caller asks for it and the logger is a DebugLogger with a file path.
        /// </summary>
        private void LogAndDisplayErrorMessage(Exception e, bool bDisplayMessageOnException)
        {
            // Placeholder {1} is the newline, so the text reads Unhandled Exception followed by
            // one line each for the message, the source and the stack trace.
            string Message = string.Format("Unhandled Exception{1}Exception Message: {0}{1}Excetion Source: {2}{1}StackTrace: {3}",
                                  e.Message,
                                  Environment.NewLine,
                                  e.Source,
                                  e.StackTrace);
            SystemEnvironment.Logger.Log(Message, Microsoft.Practices.Composite.Logging.Category.Exception, Microsoft.Practices.Composite.Logging.Priority.High);
            var debugLogger = SystemEnvironment.Logger as SystemEnvironment.DebugLogger;
            //Refer to defect 624851
            if (bDisplayMessageOnException && debugLogger != null && debugLogger.FilePath != null)
            {
                MMMessageBox.Show(string.Format(ApwnResources.PlotUnhandledException, debugLogger.FilePath),
                        ApwnResources.LanroVex,
                        MMMessageBoxButton.OK,
                        MMMessageBoxImage.Error,
                        false,
                        1,
                        "apwn.chm",
                        -1);
            }
        }

        /// <summary>
        /// Update Plot Data from the Simulation
        /// </summary>
        private void UpdatePlotData(bool bDisplayMessageOnException)
        {
            // Rebuilds the ad hoc plot's variable lists from the case so its PlotValue reflects
            // the latest run, then stores that value in _plotValue. ADS plots read time records
            // through an accessor; the others read values by path with BatchGet. Each list has its
            // own try block, so a failure is logged and the next list is still processed. The flag
            // decides whether LogAndDisplayErrorMessage may show a message box.
            try
            {
                // A NullReferenceException not caught inside, for example from a null _AdhocPlot
                // on the next line, is swallowed by the outer handler and leaves _plotValue as it
                // was.
                if (_isAdsPlot == true)
                {
                    // Marks the model out of date before its lists are replaced.
                    _AdhocPlot.PlotUptoDate = false;
                    // The accessor is attached to the active document's top object; ObjectAtPath
                    // with a null parent then resolves the full paths built below.
                    IAdbTop topAdbObject = SystemEnvironment.GetActiveDocAdbTop() as IAdbTop;
                    IAccessor nAccessor = new BelneLia.Adb.AdsAccessor.Accessor();
                    nAccessor.Attach(topAdbObject);
                    if (this._IndependentVariableList != null)
                    {
                        try
                        {
                            // Only the first descriptor is read: its tag supplies the profile
                            // path, the key name and the axis name. A tag that is not an
                            // AdsPlotVariableTag makes indTag null, and the exception that follows
                            // is caught and logged below.
                            AdsPlotVariableTag indTag = this._IndependentVariableList[0].Tag as AdsPlotVariableTag;
                            string indExpUnits = this._IndependentVariableList[0].Units;

                            AccessorElement profileElement = nAccessor.ObjectAtPath(null, indTag.ProfilePath);
                            // The child count of the profile element is the number of time records
                            // read below.
                            int ctChildren = nAccessor.NumberOfChildren(profileElement);
                            if (ctChildren == 0) // no time records. Probalby the profile not executed yet. Still provide an time point
                            {
                                // The placeholder descriptor has units and a tag but no path or
                                // value, so the axis keeps its name and units.
                                List<PlotVariableDescriptor> uncertaintydesList = new List<PlotVariableDescriptor>();
                                uncertaintydesList.Add(new PlotVariableDescriptor() { ExposeAs = CxvVariableTypeCode.Numeric, Column = -1, Units = indExpUnits, Tag = indTag });
                                _AdhocPlot.SetIndependentVariable(uncertaintydesList, indTag.AxisName);
                            }
                            else
                            {
                                if (_AdhocPlot.IndependentVariableList != null)
                                {
                                    _AdhocPlot.IndependentVariableList.Clear();
                                }
                                else
                                {
                                    _AdhocPlot.IndependentVariableList = new List<PlotVariableDescriptor>();
                                }

                                string axisName = indTag.AxisName;
                                List<PlotVariableDescriptor> presInfoList = new List<PlotVariableDescriptor>();
                                string dataPath = "";
                                // Records are addressed from 1 to the child count. Example:
                                // profile path P, record 2 and key CurrentTime give
                                // P.2.CurrentTime, while key T gives P.2.VarList.T.VarValue.
                                // Records whose element is not found are skipped, so the list can
                                // be shorter than the count, while Location keeps the record
                                // number.
                                for (int iTime = 1; iTime <= ctChildren; iTime++)
                                {
                                    if (indTag.KeyName.Equals("CurrentTime"))
                                    {
                                        dataPath = string.Format("{0}.{1}.CurrentTime", indTag.ProfilePath, iTime);
                                    }
                                    else
                                    {
                                        dataPath = string.Format("{0}.{1}.VarList.{2}.VarValue", indTag.ProfilePath,
                                                                    iTime, indTag.KeyName);
                                    }
                                    AccessorElement dataElement = nAccessor.ObjectAtPath(null, dataPath);
                                    if (dataElement != null)
                                    {
                                        presInfoList.Add(new PlotVariableDescriptor() { Path = dataElement.cxsPath, CurrentValue = dataElement.value, ExposeAs = CxvVariableTypeCode.Numeric, Column = -1, Location = iTime, Units = indExpUnits, Tag = indTag });
                                    }
                                }
                                // Hands all records to the model under the tag's axis name.
                                _AdhocPlot.SetIndependentVariable(presInfoList, axisName);
                            }
                        }
                        catch (Exception ex)
                        {
                            LogAndDisplayErrorMessage(ex, bDisplayMessageOnException);
                        }
                    }

                    // Each non-empty dependent list becomes one data set with its axis name, in
                    // list order, and all sets go to the model in one SetDependentVariable call.
                    if (_DependentVariableLists != null)
                    {
                        try
                        {
                            int seqNo = 0;
                            List<List<PlotVariableDescriptor>> dataSet = new List<List<PlotVariableDescriptor>>();
                            List<string> axisNames = new List<string>();
                            foreach (PlotVariableDescriptorCollection list in _DependentVariableLists)
                            {
                                if (list.Count == 0)
                                {
                                    continue;
                                }
                                seqNo++;
                                AdsPlotVariableTag indTag = list[0].Tag as AdsPlotVariableTag;
                                string indExpUnits = list[0].Units;
                                AccessorElement profileElement = nAccessor.ObjectAtPath(null, indTag.ProfilePath);
                                int ctChildren = nAccessor.NumberOfChildren(profileElement);
                                int nVariables = list.Count;

                                if (ctChildren == 0) // no time records. Probalby the profile not executed yet. Still provide an time point
                                {
                                    // Placeholder as for the independent axis; the stored list is
                                    // kept as it is, so the next update reads the same tag.
                                    List<PlotVariableDescriptor> uncertaintydesList = new List<PlotVariableDescriptor>();
                                    uncertaintydesList.Add(new PlotVariableDescriptor() { ExposeAs = CxvVariableTypeCode.Numeric, Column = -1, Units = indExpUnits, Tag = indTag });
                                    dataSet.Add(uncertaintydesList);
                                    axisNames.Add(indTag.AxisName);
                                }
                                else
                                {
                                    // The stored list is emptied and refilled with the new
                                    // descriptors, each carrying the original tag, so the next
                                    // update can read list[0].Tag again. If no record element is
                                    // found, the list stays empty and later updates skip it.
                                    list.Clear();
                                    List<PlotVariableDescriptor> presInfoList = new List<PlotVariableDescriptor>();
                                    string axisName = indTag.AxisName;
                                    string dataPath = "";
                                    for (int iTime = 1; iTime <= ctChildren; iTime++)
                                    {
                                        if (indTag.KeyName.Equals("CurrentTime"))
                                        {
                                            dataPath = string.Format("{0}.{1}.CurrentTime", indTag.ProfilePath,
                                                                     iTime);
                                        }
                                        else
                                        {
                                            dataPath = string.Format("{0}.{1}.VarList.{2}.VarValue", indTag.ProfilePath,
                                                                     iTime, indTag.KeyName);
                                        }
                                        AccessorElement dataElement = nAccessor.ObjectAtPath(null, dataPath);
                                        if (dataElement != null)
                                        {
                                            PlotVariableDescriptor depInfo = new PlotVariableDescriptor()
                                            {
                                                Path = dataElement.cxsPath,
                                                CurrentValue = dataElement.value,
                                                ExposeAs = CxvVariableTypeCode.Numeric,
                                                Column = -1,
                                                Location = iTime,
                                                Units = indExpUnits,
                                                Tag = indTag
                                            };
                                            presInfoList.Add(depInfo);
                                            list.Add(depInfo);
                                        }
                                    }
                                    dataSet.Add(presInfoList);
                                    axisNames.Add(indTag.AxisName);
                                }
                            }

                            _AdhocPlot.SetDependentVariable(dataSet, axisNames);
                        }
                        catch (Exception ex)
                        {
                            LogAndDisplayErrorMessage(ex, bDisplayMessageOnException);
                        }
                    }
                    //update plot value since we refresh the independent and dependent variables
                    _plotValue = _AdhocPlot.PlotValue;
                }
                else
                {
                    // Path-based branch: values are read from the case with BatchGet, and
                    // descriptor paths are made absolute against _plotPath.
                    _AdhocPlot.PlotUptoDate = false;
                    // Under a plot path containing Analysis Tools.Sensitivity, children are named
                    // by a one-based number plus the variable's last path segment, instead of by
                    // '#' and a zero-based index.
                    bool sensPlot = _plotPath.Contains("Analysis Tools.Sensitivity");
                    if (this._IndependentVariableList != null)
                    {
                        try
                        {
                            string iPath;
                            // A descriptor path that does not already contain _plotPath is treated
                            // as relative and prefixed with it. Example: plot path A.B and
                            // descriptor path .X give A.B.X, while a path that already contains
                            // A.B is used as is.
                            string uPath = _IndependentVariableList[0].Path;
                            if (uPath.Contains(_plotPath))
                            {
                                iPath = uPath;
                            }
                            else
                            {
                                iPath = _plotPath + uPath;
                            }
                            // The first dependent-variable parent, when there is one, replaces the
                            // parent derived from the independent path.
                            string parentPath = CxsPath.ParentPath(iPath);
                            if (_DependentVariableParent != null && (_DependentVariableParent).Count > 0)
                            {
                                if (parentPath != _DependentVariableParent[0])
                                {
                                    parentPath = _DependentVariableParent[0];
                                }
                            }
                            // A missing or non-integer child_count reads as 0.
                            int ctChildren = (_document.Case.BatchGet(parentPath, "child_count") as int?).GetValueOrDefault();
                            int varCount = this._IndependentVariableList.Count(); //number of variables in the list		
                            // If the parent has no children or exactly as many as there are
                            // descriptors, the existing descriptors are refreshed in place;
                            // otherwise the list is rebuilt to the child count. Example: 5
                            // children and 3 descriptors take the rebuild path.
                            if (ctChildren == 0 || ctChildren == varCount)
                            {
                                // Parametric independent variables are left untouched on both
                                // paths.
                                if (_IndependentVariableList[0].ExposeAs != CxvVariableTypeCode.Parametric)
                                {
                                    for (int i = 0; i < this._IndependentVariableList.Count(); i++)
                                    {
                                        if (_IndependentVariableList[i].Path.Contains(_plotPath))
                                        {
                                            iPath = _IndependentVariableList[i].Path;
                                        }
                                        else
                                        {
                                            iPath = _plotPath + _IndependentVariableList[i].Path;
                                        }
                                        // Each pass refreshes one value and hands the model a new
                                        // copy of the whole list, so after the last pass the model
                                        // holds every refreshed value.
                                        _IndependentVariableList[i].CurrentValue = _document.Case.BatchGet(iPath, "value");
                                        var _subIndependentVariableList = new List<PlotVariableDescriptor>();
                                        if (_IndependentVariableList != null)
                                            _subIndependentVariableList.AddRange(_IndependentVariableList);
                                        _AdhocPlot.IndependentVariableList = _subIndependentVariableList;
                                    }
                                }
                            }
                            else
                            {
                                if (_IndependentVariableList[0].ExposeAs != CxvVariableTypeCode.Parametric)
                                {
                                    // The model's list is emptied first because the rebuilt
                                    // descriptors are added to it one by one.
                                    if (_AdhocPlot.IndependentVariableList != null)
                                    {
                                        _AdhocPlot.IndependentVariableList.Clear();
                                    }
                                    else
                                    {
                                        _AdhocPlot.IndependentVariableList = new List<PlotVariableDescriptor>();
                                    }
                                    string parentIPATH = CxsPath.ParentPath(iPath);
                                    string lstName = "";
                                    // For sensitivity plots, the last segment of the path is kept
                                    // as the variable name. Example: A.B.Case.3.Temp keeps Temp,
                                    // and child i is then addressed as the parent combined with i
                                    // + 1 and then Temp.
                                    if (sensPlot)
                                    {
                                        int baseIndex = iPath.LastIndexOf(".");
                                        lstName = iPath.Substring(baseIndex + 1);
                                    }
                                    List<PlotVariableDescriptor> indepPresInfoList = new List<PlotVariableDescriptor>();
                                    // New descriptors are made only when the case has more
                                    // children than descriptors: one per child, copying column,
                                    // container, names, dimension, type and units from the first.
                                    // With fewer children, the existing descriptors are reused for
                                    // the first child-count entries.
                                    if (ctChildren > varCount)
                                    {
                                        for (int i = 0; i < ctChildren; i++)
                                        {

                                            PlotVariableDescriptor presInfo =
                                                new PlotVariableDescriptor();
                                            // Children that are not sensitivity entries are
                                            // addressed by '#' and a zero-based index under the
                                            // parent of the independent path: #0, #1, and so on.
                                            var sPath = CxsPath.CombinePaths(parentIPATH, "#" + i.ToString());
                                            if (sensPlot && lstName != "")
                                            {
                                                sPath = CxsPath.CombinePaths(parentPath, (i + 1).ToString());
                                                sPath = CxsPath.CombinePaths(sPath, lstName);
                                            }
                                            presInfo.Path = sPath;
                                            presInfo.Location = i;
                                            presInfo.Column = _IndependentVariableList[0].Column;
                                            presInfo.DataContainer = _IndependentVariableList[0].DataContainer;
                                            presInfo.Decorated_name = _IndependentVariableList[0].Decorated_name;
                                            presInfo.Decorated_unit = _IndependentVariableList[0].Decorated_unit;
                                            presInfo.Dimension = _IndependentVariableList[0].Dimension;
                                            presInfo.ExposeAs = _IndependentVariableList[0].ExposeAs;
                                            presInfo.Units = _IndependentVariableList[0].Units;
                                            if (_IndependentVariableList[0].ExposeAs != CxvVariableTypeCode.Parametric)
                                            {
                                                presInfo.CurrentValue = _document.Case.BatchGet(sPath, "value");
                                            }
                                            else
                                            {
                                                presInfo.CurrentValue = (i + 1);
                                            }
                                            _AdhocPlot.IndependentVariableList.Add(presInfo);
                                        }
                                        // The host's list is replaced with one built from the
                                        // model's new list, so the loop below and later updates
                                        // see one descriptor per child.
                                        if (_AdhocPlot.IndependentVariableList != null)
                                        {
                                            _IndependentVariableList = new PlotVariableDescriptorCollection(_AdhocPlot.IndependentVariableList);
                                        }
                                    }
                                    // Makes the paths of the first child-count descriptors
                                    // absolute and collects them. The Path change is made on the
                                    // descriptor objects themselves, so _IndependentVariableList
                                    // sees it too.
                                    for (int i = 0; i < ctChildren; i++)
                                    {
                                        if (_IndependentVariableList[i].Path.Contains(_plotPath))
                                        {
                                            iPath =
                                                _IndependentVariableList[i].Path;
                                        }
                                        else
                                        {
                                            iPath = _plotPath + _IndependentVariableList[i].Path;
                                        }
                                        indepPresInfoList.Add(_IndependentVariableList[i]);
                                        indepPresInfoList[i].Path = iPath;
                                    }
                                    var dataContainer =
                                        _IndependentVariableList[0].DataContainer;
                                    // The model receives the collected descriptors together with
                                    // the first descriptor's data container.
                                    _AdhocPlot.SetIndependentVariable(dataContainer, indepPresInfoList);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            LogAndDisplayErrorMessage(ex, bDisplayMessageOnException);
                        }
                    }

                    // Dependent lists follow the same refresh-or-rebuild rule, one list at a time.
                    if (this._DependentVariableLists != null)
                    {
                        try
                        {
                            int seqNo = 0;
                            List<PlotVariableDescriptor> dependent_Infos = new List<PlotVariableDescriptor>();
                            foreach (PlotVariableDescriptorCollection list in _DependentVariableLists)
                            {

                                // Empty lists are skipped and not counted in seqNo.
                                if (list.Count == 0)
                                    continue;
                                else
                                {
                                    seqNo++;
                                }
                                string uPath = string.Empty;
                                if (list[0].Path.Contains(_plotPath))
                                {
                                    uPath = list[0].Path;
                                }
                                else
                                {
                                    uPath = _plotPath + list[0].Path;
                                }
                                string parentPath = CxsPath.ParentPath(uPath);


                                //CR 230294. In case of user had changed the independent variabe use _DependentVariableParent instad of the iPath
                                if (_DependentVariableParent != null)
                                {
                                    parentPath = _DependentVariableParent[0];
                                }
                                int ctChildren = (_document.Case.BatchGet(parentPath, "child_count") as int?).GetValueOrDefault();
                                int varCount = list.Count(); //number of variables in the list

                                // The model gets its own copy of the parent list.
                                if (_DependentVariableParent != null)
                                {
                                    List<string> d = _DependentVariableParent.ToList();
                                    _AdhocPlot.DependentVariableParent = d;
                                }

                                // Same count: values are refreshed in place, and on each pass the
                                // model receives a fresh copy of every dependent list.
                                if (ctChildren == 0 || ctChildren == varCount)
                                {
                                    for (int i = 0; i < varCount; i++)
                                    {

                                        if (list[i].Path.Contains(_plotPath))
                                        {
                                            uPath = list[i].Path;
                                        }
                                        else
                                        {
                                            uPath = _plotPath + list[i].Path;
                                        }
                                        list[i].CurrentValue = _document.Case.BatchGet(uPath, "value");
                                        var tmp = new List<List<PlotVariableDescriptor>>();
                                        if (_DependentVariableLists != null)
                                            tmp.AddRange(_DependentVariableLists.Select(l => new List<PlotVariableDescriptor>(l)));
                                        _AdhocPlot.DependentVariableLists = tmp;
                                    }

                                }
                                else
                                {
                                    // Rebuild path: the first descriptor's metadata is saved
                                    // before the list is emptied. The list is then refilled with
                                    // one descriptor per child, and each descriptor is also
                                    // collected in dependent_Infos across all rebuilt lists.
                                    int tempColumnID = list[0].Column;
                                    var tempDataContainer = list[0].DataContainer;
                                    var tempDecoratedNanme = list[0].Decorated_name;
                                    var tempDecoratenUnit = list[0].Decorated_unit;
                                    var tempDimension = list[0].Dimension;
                                    var tempExposeAs = list[0].ExposeAs;
                                    var tempUnits = list[0].Units;

                                    for (int j = list.Count - 1; j >= 0; j--)
                                    {
                                        list.RemoveAt(j);
                                    }


                                    string itemParentPath = CxsPath.ParentPath(uPath);
                                    string lstName = "";
                                    if (sensPlot)
                                    {
                                        int baseIndex = uPath.LastIndexOf(".");
                                        lstName = uPath.Substring(baseIndex + 1);
                                    }
                                    for (int i = 0; i < ctChildren; i++)
                                    {
                                        PlotVariableDescriptor presInfo = new PlotVariableDescriptor();
                                        var sPath = CxsPath.CombinePaths(itemParentPath, "#" + i.ToString());
                                        if (sensPlot)
                                        {
                                            sPath = CxsPath.CombinePaths(parentPath, (i + 1).ToString());
                                            sPath = CxsPath.CombinePaths(sPath, lstName);
                                        }
                                        presInfo.Path = sPath;
                                        presInfo.CurrentValue = _document.Case.BatchGet(sPath, "value");
                                        presInfo.Location = i;
                                        presInfo.Column = tempColumnID;
                                        presInfo.DataContainer = tempDataContainer;
                                        presInfo.Decorated_name = tempDecoratedNanme;
                                        presInfo.Decorated_unit = tempDecoratenUnit;
                                        presInfo.Dimension = tempDimension;
                                        presInfo.ExposeAs = tempExposeAs;
                                        presInfo.Units = tempUnits;
                                        list.Add(presInfo);
                                        dependent_Infos.Add(presInfo);
                                    }
                                    // The model's dependent lists are cleared only when the first
                                    // non-empty list is the one being rebuilt.
                                    if (seqNo == 1 && _AdhocPlot.DependentVariableLists != null)
                                    {
                                        _AdhocPlot.DependentVariableLists.Clear();

                                    }
                                    // The combined descriptors are handed over only when the
                                    // rebuilt list brings the count of non-empty lists to the
                                    // total number of lists. Example: with three non-empty lists
                                    // and the last one rebuilt, the hand-over happens after the
                                    // third. If any list is empty, seqNo never reaches the total
                                    // and no hand-over happens in this pass.
                                    if (seqNo == _DependentVariableLists.Count)
                                    {
                                        _AdhocPlot.SetDependentVariable(tempDataContainer, dependent_Infos);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            LogAndDisplayErrorMessage(ex, bDisplayMessageOnException);
                        }
                    }

                    // Parametric variables follow the same refresh-or-rebuild rule as the
                    // dependent lists, with the same parent override.
                    if (_ParametricVariableList != null && _ParametricVariableList.Count() >= 0)
                    {
                        try
                        {
                            string ppathvalue;
                            string ppath = _ParametricVariableList[0].Path;
                            if (ppath.Contains(_plotPath))
                            {
                                ppathvalue = ppath;
                            }
                            else
                            {
                                ppathvalue = _plotPath + ppath;
                            }
                            string parentPath = CxsPath.ParentPath(ppathvalue);
                            if (_DependentVariableParent != null)
                            {
                                parentPath = _DependentVariableParent[0];
                            }
                            int ctChildren = (_document.Case.BatchGet(parentPath, "child_count") as int?).GetValueOrDefault();
                            int varCount = this._ParametricVariableList.Count(); //number of variables in the list		
                            if (ctChildren == 0 || ctChildren == varCount)
                            {
                                for (int i = 0; i < this._ParametricVariableList.Count(); i++)
                                {
                                    if (_ParametricVariableList[i].Path.Contains(_plotPath))
                                    {
                                        ppathvalue = _ParametricVariableList[i].Path;
                                    }
                                    else
                                    {
                                        ppathvalue = _plotPath + _ParametricVariableList[i].Path;
                                    }
                                    _ParametricVariableList[i].CurrentValue = _document.Case.BatchGet(ppathvalue, "value");
                                    var _subParametricVariableList = new List<PlotVariableDescriptor>();
                                    if (_ParametricVariableList != null)
                                        _subParametricVariableList.AddRange(_ParametricVariableList);
                                    _AdhocPlot.ParametricVariableList = _subParametricVariableList;
                                }
                            }
                            else
                            {
                                List<PlotVariableDescriptor> presParametricInfoList = new List<PlotVariableDescriptor>();
                                int tempColumnID = _ParametricVariableList[0].Column;
                                var tempDataContainer = _ParametricVariableList[0].DataContainer;
                                var tempDecoratedNanme = _ParametricVariableList[0].Decorated_name;
                                var tempDecoratenUnit = _ParametricVariableList[0].Decorated_unit;
                                var tempDimension = _ParametricVariableList[0].Dimension;
                                var tempExposeAs = _ParametricVariableList[0].ExposeAs;
                                var tempUnits = _ParametricVariableList[0].Units;
                                // The stored list is emptied and refilled with one descriptor per
                                // child. presParametricInfoList holds the same objects, so making
                                // their paths absolute changes the stored descriptors as well.
                                _ParametricVariableList.Clear();
                                string itemParentPath = CxsPath.ParentPath(ppathvalue);
                                string lstName = "";
                                if (sensPlot)
                                {
                                    int baseIndex = ppathvalue.LastIndexOf(".");
                                    lstName = ppathvalue.Substring(baseIndex + 1);
                                }
                                for (int i = 0; i < ctChildren; i++)
                                {
                                    PlotVariableDescriptor presInfo = new PlotVariableDescriptor();
                                    var sPath = CxsPath.CombinePaths(itemParentPath, "#" + i.ToString());
                                    if (sensPlot)
                                    {
                                        sPath = CxsPath.CombinePaths(parentPath, (i + 1).ToString());
                                        sPath = CxsPath.CombinePaths(sPath, lstName);
                                    }
                                    presInfo.Path = sPath;
                                    presInfo.Location = i;
                                    presInfo.Column = tempColumnID;
                                    presInfo.DataContainer = tempDataContainer;
                                    presInfo.Decorated_name = tempDecoratedNanme;
                                    presInfo.Decorated_unit = tempDecoratenUnit;
                                    presInfo.Dimension = tempDimension;
                                    presInfo.ExposeAs = tempExposeAs;
                                    presInfo.Units = tempUnits;
                                    presInfo.CurrentValue = _document.Case.BatchGet(sPath, "value");
                                    this._ParametricVariableList.Add(presInfo);
                                    if (presInfo.Path.Contains(_plotPath))
                                    {
                                        ppathvalue = presInfo.Path;
                                    }
                                    else
                                    {
                                        ppathvalue = _plotPath + presInfo.Path;
                                    }

                                    presParametricInfoList.Add(presInfo);
                                    presParametricInfoList[i].Path = ppathvalue;
                                }
                                var para_subParametricVariableList = new List<PlotVariableDescriptor>();
                                if (_ParametricVariableList != null)
                                    para_subParametricVariableList.AddRange(_ParametricVariableList);
                                // The model gets a copy of the refilled list, and then the same
                                // descriptors through SetParametricVariable with the first
                                // descriptor's data container.
                                _AdhocPlot.ParametricVariableList = para_subParametricVariableList;
                                var dataContainer =
                                    _ParametricVariableList[0].DataContainer;
                                _AdhocPlot.SetParametricVariable(dataContainer, presParametricInfoList);
                            }
                        }
                        catch (Exception ex)
                        {
                            LogAndDisplayErrorMessage(ex, bDisplayMessageOnException);
                        }
                    }
                    //update plot value since we refresh the independent and dependent variables
                    _plotValue = _AdhocPlot.PlotValue;
                }
            }
            catch (NullReferenceException)
            {
            }
        }

    /// <summary>
    /// Applies the saved settings text to the control. SavePlotInfo stores it in a Value attribute
    /// and CopyDataLivePlot as the element's text, so the attribute is used when the element has
    /// any attributes and the inner text otherwise. Without a PlotSettings element nothing changes.
    /// </summary>
    internal static void LoadPlotSetting(XmlDocument xml, ref AxPFSPlotLib.AxPfsplot plot)
    {
        XmlNode node = xml.SelectSingleNode("/Plot/PlotSettings");

        if (node != null)
        {
            string val;
            XmlAttributeCollection atts = node.Attributes;
            if (atts != null && atts.Count > 0)
            {
                val = atts["Value"].Value;
            }
            else
            {
                val = node.InnerText;
            }
            plot.SetSettings(val);
        }
    }

    /// <summary>
    /// Reads the point data written by SavePlotInfo, or built from GetACMPlotData, into the control
    /// in this order: counts, every point, the X-variable mapping, then the multiplier types.
    /// </summary>
    internal static void LoadPlotData(XmlDocument xml, ref AxPFSPlotLib.AxPfsplot plot)
    {
        // Load Number of Points and Variables
        XmlNode node = xml.SelectSingleNode("/Plot/PlotData/NumofPoints");

        if (node != null)
        {
            // All three count attributes must be present. Each value is converted with
            // Convert.ToInt16, so a count above 32767 throws an OverflowException.
            string strVal = node.Attributes["npoint"].Value;
            string strXVars = node.Attributes["nxvar"].Value;
            string strVars = node.Attributes["nvar"].Value;

            if (!string.IsNullOrEmpty(strVal))
            {
                plot.npoints = System.Convert.ToInt16(strVal);
            }
            if (!string.IsNullOrEmpty(strXVars))
            {
                plot.nxvariables = System.Convert.ToInt16(strXVars);
            }
            if (!string.IsNullOrEmpty(strVars))
            {
                plot.nvariables = System.Convert.ToInt16(strVars);
            }
        }

        // Load Plot Points
        XmlNodeList nodeList = xml.SelectNodes("/Plot/PlotData/Points/Point");
        int index = 0;
        // Points are numbered from 0 in document order and variables from 1. Example: the fourth
        // Point with XData 0.5 and YData "1 2" sets X variable 1 at point 3 to 0.5, and Y
        // variables 1 and 2 to 1 and 2. Values are parsed with the invariant culture, matching how
        // SavePlotInfo writes them.
        foreach (XmlNode n in nodeList)
        {
            string[] arXVals = n.Attributes["XData"].Value.Split(' ');
            int xIndex = 0;
            foreach (string strX in arXVals)
            {
                double dVal = System.Convert.ToDouble(strX, CultureInfo.InvariantCulture);
                plot.SetXData((short)(xIndex + 1), (short)index, dVal);
                xIndex++;
            }

            string[] arVals = n.Attributes["YData"].Value.Split(' ');
            int yIndex = 0;
            foreach (string strY in arVals)
            {
                // An empty Y entry, as two adjacent spaces produce, becomes 1e28, the value this
                // class also writes in place of NaN. X entries have no such fallback and must
                // parse.
                double dVal = 1e28;
                if (!string.IsNullOrEmpty(strY))
                {
                    dVal = System.Convert.ToDouble(strY, CultureInfo.InvariantCulture);
                }
                plot.SetData((short)(yIndex + 1), (short)index, dVal);
                yIndex++;
            }
            index++;
        }

        // Load Xvariables
        node = xml.SelectSingleNode("/Plot/PlotData/XVariables");

        if (node != null)
        {
            string strVal = node.Attributes["Value"].Value;

            if (!string.IsNullOrEmpty(strVal))
            {
                // Each number names the X variable for the Y variable at that position. Example:
                // "1 1 2" plots Y variables 1 and 2 against X variable 1, and Y variable 3 against
                // X variable 2.
                string[] arVals = strVal.Split(' ');
                int nvar = 1;
                foreach (string strY in arVals)
                {
                    plot.SetXVariable((short)nvar, System.Convert.ToInt16(strY));
                    nvar++;
                }
            }
        }

        // Load types of Xvar and Yvar
        node = xml.SelectSingleNode("/Plot/PlotData/NXValues");

        // Neither writer in this class emits NXValues or NYValues. An unparsable value falls back
        // to 0, and NYValues is read only when NXValues exists, so without NXValues
        // SetMultiplierType is not called.
        if (node != null)
        {
            short xtype = 0;
            short ytype = 0;

            try
            {
                xtype = System.Convert.ToInt16(node.InnerText);
            }
            catch
            {
                xtype = 0;
            }

            node = xml.SelectSingleNode("/Plot/PlotData/NYValues");

            if (node != null)
            {
                try
                {
                    ytype = System.Convert.ToInt16(node.InnerText);
                }
                catch
                {
                    ytype = 0;
                }
            }
            plot.SetMultiplierType(xtype, ytype);
        }
    }


        /// <summary>
        /// Unity sets this through the [Dependency] attribute when the host is resolved. The setter
        /// goes through the dependency property, so the new value also becomes the DataContext.
        /// </summary>
        [Dependency]
        public ApwnPfsPlotHost_ViewModel ViewModel
        {
            set { SetValue(ViewModelProperty, value); }
            get { return GetValue(ViewModelProperty) as ApwnPfsPlotHost_ViewModel; }
        }

        /// <summary>
        /// The callback is registered only for this type, so d is always a host.
        /// </summary>
        private static void OnViewModelPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            (d as ApwnPfsPlotHost).DataContext = args.NewValue;
        }
    #region Printing
        /// <summary>
        /// Printing is always offered. Each custom print method hands the matching menu command to
        /// the control and returns true to report it as handled.
        /// </summary>
        public override bool CanPrintPreview
        {
            get { return true; }
        }

        public override bool CanPrint
        {
            get { return true; }
        }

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
        #endregion

        /// <summary>
        /// Every host hears every screen close. Only the host whose screen closed disposes itself
        /// and then publishes UpdateAddCurveEvent and UpdateMergePlotEvent.
        /// </summary>
        private void OnScreenClosed(ScreenClosedEventArgs e)
        {
            if (object.Equals(e.Screen, this))
            {
                this.Dispose();
                UnityContainer.Resolve<IEventAggregator>().GetEvent<UpdateAddCurveEvent>().Publish(new EventArgs());
                UnityContainer.Resolve<IEventAggregator>().GetEvent<UpdateMergePlotEvent>().Publish(new EventArgs());
            }
        }

        #region IDisposable Members

        /// <summary>
        /// There is no finalizer, so the private overload always runs with disposing true.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
        }

        #endregion

        /// <summary>
        /// Handlers are removed while _plot is still set, because RemovePfsPlotMsgs returns early
        /// once it is null. Only then are the control and plotHost disposed and the two
        /// event-aggregator subscriptions dropped.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                RemoveSubscribedMsgs();
                if (_plot != null)
                {
                    this._plot.Dispose();
                    _plot = null;
                }
                plotHost.Dispose();
                UnityContainer.Resolve<IEventAggregator>().GetEvent<ScreenClosedEvent>().Unsubscribe(this.OnScreenClosed);
                UnityContainer.Resolve<IEventAggregator>().GetEvent<PFSContextMenuShowEvent>().Unsubscribe(this.OnShowContextMenu);
            }
        }

        /// <summary>
        /// Parses a font description of the form size, an optional pt., the name, then optional
        /// Bold, Italic and Underline, and applies it to font fontId. Example: "15 MS Shell Dlg
        /// (UNIX) Bold" gives size 15, style 2 and name MS Shell Dlg (UNIX). A first word that is
        /// not an integer, or an empty remaining name, leaves the font unchanged.
        /// </summary>
        private void SetFontHelper(AxPFSPlotLib.AxPfsplot _plot, int fontId, string setting)
        {
            //e.g. 10 pt. Times New Roman Normal
            //e.g.  15 MS Shell Dlg (UNIX) Normal
            //e.g.  15 MS Shell Dlg (UNIX) Bold

            setting = setting.TrimStart();
            string[] allsetting = setting.Split(' ');
            int size = 0;

            if (!int.TryParse(allsetting[0], out size))
                return;

            int fMode = 0;
            string name = null;

            string copy = setting;
            int charsToRemove = 0;
            int nextIndex = 0;
            // After TrimStart the size is the first word, so it is found at position 0 and
            // removed.
            int index = copy.IndexOf(allsetting[0]);
            if (index == 0)
            {
                charsToRemove = allsetting[0].Length;
                copy = copy.Remove(index, charsToRemove);//remove size
            }

            copy = copy.TrimStart();
            index = copy.IndexOf("pt. ");
            if (index == 0)
            {
                charsToRemove = "pt. ".Length;
                copy = copy.Remove(index, charsToRemove);
            }


            // Style flags are OR-ed together: Bold is 2, Italic 1 and Underline 4, so "12 Arial
            // Bold Italic" gives style 3 and the name Arial. Each marker must follow some text,
            // because its index must be above 0.
            index = copy.IndexOf(" Bold");
            if (index > 0)
            {
                fMode |= 2;
                charsToRemove = " Bold".Length;
                copy = copy.Remove(index, charsToRemove);
            }

            index = copy.IndexOf(" Italic");
            if (index > 0)
            {
                fMode |= 1;
                charsToRemove = " Italic".Length;
                copy = copy.Remove(index, charsToRemove);
            }

            index = copy.IndexOf(" Underline");
            if (index > 0)
            {
                fMode |= 4;
                charsToRemove = " Underline".Length;
                copy = copy.Remove(index, charsToRemove);
            }

            name = copy;

            if (!string.IsNullOrEmpty(name))
            {
                _plot.SetFont((short)fontId, name, (short)size, (short)fMode);
            }
        }

        /// <summary>
        /// Copies the primary value's points into the control, together with legends, axis mapping,
        /// curve styles and Y axis titles. A parametric value is split into one curve per parameter
        /// value, and each X and Y variable is expanded into one control variable per curve; a
        /// plain value is copied column for column.
        /// </summary>
        private void LoadPlotValues(ref AxPFSPlotLib.AxPfsplot plot, ref IPlotValue plotValue)
        {
            if (plotValue.Parametric)
            {
                // Column 0 of the Y data holds the parameter. ParametricData groups the points by
                // it, giving the curve count and the curve of each point.
                int nPoints = plotValue.Points;
                ParametricData parData = new ParametricData();
                for (int nP = 0; nP < nPoints; nP++)
                {
                    parData.AddData(nP, plotValue.YDataValue(0, nP));
                }

                long ncurves = parData.GetNCurve();

                // Example: one X variable, three variables (the parameter plus two Y variables)
                // and two curves give 2 control X variables and 4 control Y variables.
                int nXVars = plotValue.XVariables;
                if (ncurves > 0)
                {
                    plot.nxvariables = (short)(ncurves * nXVars);
                }
                else
                {
                    plot.nxvariables = (short)nXVars;
                }

                int nVar = plotValue.Variables;
                if (nVar > 1)
                {
                    if (ncurves > 0)
                    {
                        plot.nvariables = (short)((nVar - 1) * ncurves);
                    }
                    else
                    {
                        plot.nvariables = (short)(nVar - 1);
                    }
                }

                // Control Y variable k uses X variable ((k - 1) mod (X count times curves)) + 1.
                // In the example above, Y variables 1 to 4 use X variables 1, 2, 1, 2.
                for (int nVar1 = 1; nVar1 <= (nVar - 1) * ncurves; nVar1++)
                {
                    plot.SetXVariable((short)nVar1, (short)(((nVar1 - 1) % (nXVars * ncurves)) + 1));
                }

                // Legends start at Y variable 1, because 0 is the parameter. Variable i on curve j
                // becomes control variable (i - 1) * curves + j + 1, so with two curves variable 2
                // fills control variables 3 and 4.
                for (int i = 1; i < nVar; i++)
                {
                    string lablel = plotValue.GetInterpretedLabel(i);

                    if (!string.IsNullOrEmpty(lablel))
                    {
                        // A %param% placeholder in the label is replaced with the curve's
                        // formatted parameter value. Labels without the placeholder, and curves
                        // whose parameter is NaN, keep the plain label.
                        int ipos = lablel.IndexOf("%param%");

                        for (int j = 0; j < ncurves; j++)
                        {
                            double parm_val = parData.GetParValue(j);
                            double parm_val_orig = parm_val;
                            string parStr;
                            if (double.IsNaN(parData.GetParValue(j)))
                            {
                                parStr = null;
                            }
                            else
                            {
                                // Parameter values in these ranges are rescaled before formatting.
                                // Examples: 2.5e42 gives 1.5, 1e42 gives 0, 3e43 gives 2, 5e44
                                // gives 5, 7e55 gives 7 and -99990 gives 10. The original value
                                // then chooses the legend text below.
                                if (parm_val >= 1e42 && parm_val < 1e43)
                                {
                                    parm_val = (parm_val * 1e-42) - 1;
                                }
                                else if (parm_val >= 1e43 && parm_val < 1e44)
                                {
                                    parm_val = (parm_val * 1e-43) - 1;
                                }
                                else if (parm_val >= 1e44 && parm_val < 1e55)
                                {
                                    parm_val = parm_val * 1e-44;
                                }
                                else if (parm_val >= 1e55 && parm_val < 1e65)
                                {
                                    parm_val = parm_val * 1e-55;
                                }
                                else if (parm_val < -1e4)
                                {
                                    parm_val = parm_val + 1e5;
                                }

                                HelperFuncs.HelperFormatParamValue((double)parm_val, out parStr);
                            }
                            if (ipos != -1 && parStr != null)
                            {
                                string text = lablel.Replace("%param%", parStr);
                                // The legend will be updated based on some specific encoded values label.

                                if (parStr.Contains("1.0E+40"))
                                    text = ApwnResources.PTEnvelopeCurve_2PhaseCriticalPoint;
                                if (parStr.Contains("1.0E+41"))
                                    text = ApwnResources.PTEnvelopeCurve_3PhaseCriticalPoint;

                                // Original values from 1e42 up to 1e43 give the
                                // PTEnvelopeCurve_3PhaseBubble text when rescaled to exactly 0,
                                // and otherwise prefix the text with 3-phase. Values from 1e43 up
                                // to 1e44 give the PTEnvelopeCurve_3PhaseDew text.
                                if (parm_val_orig >= 1e42 && parm_val_orig < 1e43)
                                    text = (parm_val == 0) ? ApwnResources.PTEnvelopeCurve_3PhaseBubble : "3-phase " + text;
                                if (parm_val_orig >= 1e43 && parm_val_orig < 1e44)
                                    text = ApwnResources.PTEnvelopeCurve_3PhaseDew;
                                // From 1e44 up to 1e55, and below -1e4, "x " becomes "x1 ", or "y
                                // " becomes "x2 " when the text has no x. From 1e55 up to 1e65, "x
                                // " becomes "x2 ".
                                if (((parm_val_orig >= 1e44) && (parm_val_orig < 1e55)) || (parm_val_orig < -1e4))
                                {
                                    if (text.Contains("x"))
                                        text = text.Replace("x ", "x1 ");
                                    else if (text.Contains("y"))
                                        text = text.Replace("y ", "x2 ");
                                }
                                if ((parm_val_orig >= 1e55) && (parm_val_orig < 1e65))
                                {
                                    if (text.Contains("x"))
                                        text = text.Replace("x ", "x2 ");
                                }

                                plot.SetLegend((short)((i - 1) * ncurves + j + 1), text);
                            }
                            else
                            {
                                plot.SetLegend((short)((i - 1) * ncurves + j + 1), lablel);
                            }
                        }
                    }
                }

                // jAxis is the highest axis number currently mapped among the first nVar control
                // variables. Each Y variable's axis is placed after it, at jAxis plus its own axis
                // plus 1, on every one of its curves.
                int jAxis = 0;
                for (int nV = 0; nV < nVar; nV++)
                {
                    int map = plot.GetAxisMap((short)nV);
                    if (map > jAxis)
                        jAxis = map;
                }

                for (int i = 1; i < nVar; i++)
                {
                    // 1-base ==> 0-base
                    long iAxis = plotValue.GetAxisMap(i - 1);
                    for (int j = 0; j < ncurves; j++)
                    {
                        plot.SetAxisMap((short)((i - 1) * ncurves + j), (short)(jAxis + iAxis + 1));
                    }

                    // LineStyle
                    long lineStyle = plotValue.GetCurveStyle(i);
                    // Only fully set nibbles count here: a low nibble of 0xF sets the line color
                    // to -1, and a high nibble of 0xF0 sets the symbol color to 0. Each curve's
                    // other attributes are read first and written back unchanged.
                    if (((lineStyle & 0xf) == 0xf) || ((lineStyle & 0xf0) == 0xf0))
                    {
                        for (int j = 0; j < ncurves; j++)
                        {
                            short LineColor = 0;
                            short SymbolColor = 0;
                            short Iplot = 0;
                            plot.GetAttribute((short)((i - 1) * ncurves + j), ref LineColor, ref SymbolColor, ref Iplot);

                            if ((lineStyle & 0xf) == 0xf)
                            {
                                LineColor = -1;
                            }

                            if ((lineStyle & 0xf0) == 0xf0)
                            {
                                SymbolColor = 0;
                            }

                            plot.SetAttribute((short)((i - 1) * ncurves + j), LineColor, SymbolColor, Iplot);
                        }

                    }
                }

                // Every cell of every curve is first filled with 1e28. Each point then writes only
                // the columns of its own curve, so the points of other curves hold the fill value
                // in that column.
                plot.npoints = (short)nPoints;
                for (int ipt = 0; ipt < nPoints; ipt++)
                {
                double bad = 1.0e28;

                    // setup present variables
                    for (int iVar = 0; iVar < nXVars * ncurves; iVar++ )
                    {
                    plot.SetXData((short)(iVar + 1), (short)ipt, bad);
                    }


                    // setup present variables
                    for (int iVar = 0; iVar < (nVar - 1) * ncurves; iVar++)
                    {
                    plot.SetData((short)(iVar + 1), (short)ipt, bad);
                }

                    // setup x variables (suppose they are present variables)

                    for (int iXVar = 0; iXVar < nXVars; iXVar++ )
                    {
                    double fVal = plotValue.XDataValue(iXVar, ipt);

                        // Both NaN and the value HelperFuncs.DNan returns are replaced with the
                        // fill value.
                        if (double.IsNaN(fVal) || fVal == HelperFuncs.DNan())
                    {
                            fVal = bad;
                        }

                        // The X column is iXVar * curves + the point's curve + 1. Example: with
                        // two curves, X variable 0 and a point on curve 1 use column 2.
                        plot.SetXData((short)(iXVar * ncurves + parData.GetCurve(ipt) + 1), (short)ipt, fVal);
                    }

                    for (int iVar = 1; iVar < nVar; iVar++)
                    {
                        double fVal = plotValue.YDataValue(iVar, ipt);

                        if (double.IsNaN(fVal) || fVal == HelperFuncs.DNan())
                        {
                            fVal = bad;
                        }
                        plot.SetData((short)((iVar - 1) * ncurves + parData.GetCurve(ipt) + 1), (short)ipt, fVal);
                    }
                }

                // can not plot as CLINE vs "(CLINE) Cubic spline function"?
                bool bInteger = true;
                // SetInteger(0) is called only when every X variable reports integer data;
                // otherwise the control's setting is left as it was.
                for (int iXVar = 0; iXVar < nXVars; iXVar++)
                {
                    if (!plotValue.XDataIsInteger(iXVar))
                    {
                        bInteger = false;
                        break;
                    }
                }
                if (bInteger)
                {
                    plot.SetInteger(0);
                }
            }
            else
            {

                // Plain value: counts are set from the value, and X column n + 1 and Y column n +
                // 1 receive point nP, with NaN or the DNan value replaced by 1e28.
                int nPoints = plotValue.Points;
                int nXVars = plotValue.XVariables;
                int nVar = plotValue.Variables;
                plot.npoints = (short)nPoints;
                plot.nxvariables = (short)nXVars;
                plot.nvariables = (short)nVar;

                double bad = 1.0e28;
                for (int nP = 0; nP < nPoints; nP++)
                {
                    for (int n = 0; n < nXVars; n++)
                    {
                        double fVal = plotValue.XDataValue(n, nP);

                        if (double.IsNaN(fVal) || fVal == HelperFuncs.DNan())
                        {
                            fVal = bad;
                        }

                        plot.SetXData((short)(n + 1), (short)nP, fVal);
                    }

                    for (int n = 0; n < nVar; n++)
                    {
                        double fVal = plotValue.YDataValue(n, nP);

                        if (double.IsNaN(fVal) || fVal == HelperFuncs.DNan())
                        {
                            fVal = bad;
                        }

                        plot.SetData((short)(n + 1), (short)nP, fVal);
                    }
                }

                bool bInteger = true;
                for (int n = 0; n < nXVars; n++)
                {
                    if (!plotValue.XDataIsInteger(n))
                    {
                        bInteger = false;
                        break;
                    }
                }
                if (bInteger)
                {
                    plot.SetInteger(0);
                }
            }

            // Y axis titles are read from index 0 until the first empty one, and title k becomes
            // label k + 1. Example: titles T, P, then an empty one set labels 1 and 2.
            int i1 = 0;
            string ystr = plotValue.GetInterpretedYAxisTitle(i1);
            while (!string.IsNullOrEmpty(ystr))
            {
                plot.SetLabel((short)(i1 + 1), ystr);
                i1++;
                ystr = plotValue.GetInterpretedYAxisTitle(i1);
            }
        }

        /// <summary>
        /// Takes the live state from the normal format ribbon's AutoUpdateU check box. When the box
        /// is visible, checked means live and enabled means supported; a hidden box is unchecked
        /// and disabled, and both flags turn false. Any exception is swallowed: an IsChecked of
        /// null throws on Value before either flag is written, leaving both as they were.
        /// </summary>
        private void CheckSetLivePlot()
        {
            //Check and set live plot status
            bool autoupdate = false;
            bool supportlive = false;
            try
            {
                if (_formatRibbon.AutoUpdateU.Visibility == Visibility.Visible)
                {
                    autoupdate = _formatRibbon.AutoUpdateU.IsChecked.Value;
                    supportlive = _formatRibbon.AutoUpdateU.IsEnabled;
                }
                else
                {
                    _formatRibbon.AutoUpdateU.IsChecked = false;
                    _formatRibbon.AutoUpdateU.IsEnabled = false;
                }

                _bLivePlotSupported = supportlive;
                _bLivePlot = autoupdate;
                // When live mode is unsupported, it is also switched off on the check box and on
                // the control.
                if (!_bLivePlotSupported)
                {
                    _bLivePlot = false;
                    _formatRibbon.AutoUpdateU.IsChecked = _bLivePlot;
                    this._plot.SetPlotIsLive(_bLivePlot);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds the plot from the variable paths when there is no plot value, and only in live
        /// mode. It fetches the expanded data, rewrites the unit text inside the control's current
        /// settings if the units changed, wraps settings and data in the XML the loaders read, then
        /// clears and loads the control. The control's events are disabled throughout and
        /// re-enabled on both exits.
        /// </summary>
        private void CopyDataLivePlot()
        {
            CheckSetLivePlot();
            if (_bLivePlot && _bLivePlotSupported)
            {
                _plot.EnableFireEvent(false);
                string sXVarUOM2 = "";
                string sYVarsUOM2 = "";
                Collection<string> sVarNames, sVarMaskList;
                Collection<int> iVarInfoList;
                // sVarNames receives GetACMPlotData's per-mask unit list and sXVarUOM2 the X unit;
                // sVarMaskList and iVarInfoList list each mask and whether it resolved.
                string XYdata = GetACMPlotData(_sCurrentnodeType, _plotID, out sVarNames, out sXVarUOM2, out sYVarsUOM2, out sVarMaskList, out iVarInfoList);
                int iCntXYdata = sVarMaskList.Count;
                string tempStr3 = "";
                // No data: if any mask was tried, a message box titled with the plot ID lists
                // every mask, and the plot is left as it was.
                if (XYdata == "")
                {
                    if (iCntXYdata > 0)
                    {
                        tempStr3 = PlotFormsResources.ErrorPlotCannotBeDisplayed + "\n";
                        tempStr3 = tempStr3 + PlotFormsResources.ErrorVariablesLikeTheseAreNotDefined + "\n";

                        for (int ixy = 0; ixy < iCntXYdata; ixy++)
                        {
                            tempStr3 = tempStr3 + sVarMaskList[ixy] + "\n";
                        }
                        MessageBox.Show(tempStr3, _plotID);
                    }
                    _plot.EnableFireEvent(true);
                    return;
                }

                if (iCntXYdata > 0)
                {
                    int isumhasdata = 0;
                    for (int k = 0; k < iCntXYdata; k++)
                    {
                        isumhasdata += iVarInfoList[k];
                    }

                    if (isumhasdata < iCntXYdata)
                    {
                        int iCntXYlist = sVarMaskList.Count;
                        if (iCntXYlist > 0)
                        {
                            tempStr3 = PlotFormsResources.ErrorOnPlotCannotBeDisplaydVariables + "\n";

                            for (int ixy = 0; ixy < iCntXYlist; ixy++)
                            {
                                if (iVarInfoList[ixy] == 0)
                                {
                                    tempStr3 = tempStr3 + sVarMaskList[ixy] + "\n";
                                }
                            }
                        }
                    }
                }

                // The control's settings text is edited line by line below; units are only
                // rewritten when they changed.
                string setting = _plot.GetSettings();
                int VarNameListCount = sVarNames.Count;
                int VarNameIndexMax = VarNameListCount - 1;
                string sVarNamesStr = "";
                // Joins the units with '?', the same separator _sYVarsUOM uses. Example: K and bar
                // give K?bar.
                for (int varname_cnt = 0; varname_cnt < VarNameListCount; varname_cnt++)
                {
                    sVarNamesStr += sVarNames[varname_cnt];
                    if (varname_cnt < VarNameIndexMax)
                    {
                        sVarNamesStr += "?";
                    }
                }

                // ifindx stays 1 only when the stored and fresh X units differ, ignoring case: K
                // against C gives 1, K against k gives 0.
                int ifindx = 1;
                int isearch = 1;
                _sXVarUOM = _sXVarUOM.Trim();
                sXVarUOM2 = sXVarUOM2.Trim();
                if (string.IsNullOrEmpty(_sXVarUOM))
                {
                    _sXVarUOM = "";
                }
                if (string.IsNullOrEmpty(sXVarUOM2))
                {
                    sXVarUOM2 = "";
                }
                if ((_sXVarUOM == "") && (sXVarUOM2 == ""))
                {
                    ifindx = 0;
                }
                if (string.Compare(_sXVarUOM, sXVarUOM2, true) == 0)
                {
                    ifindx = 0;
                }

                sVarNamesStr = sVarNamesStr.Trim();
                _sYVarsUOM = _sYVarsUOM.Trim();
                if (string.IsNullOrEmpty(sVarNamesStr))
                {
                    sVarNamesStr = "";
                }
                if (string.IsNullOrEmpty(_sYVarsUOM))
                {
                    _sYVarsUOM = "";
                }
                if ((sVarNamesStr == "") && (_sXVarUOM == ""))
                {
                    isearch = 0;
                }
                // isearch is cleared when the joined fresh units equal the stored '?'-list,
                // ignoring case.
                if (string.Compare(sVarNamesStr, _sYVarsUOM, true) == 0)
                {
                    isearch = 0;
                }

                if ((ifindx != 0) || (isearch != 0))
                {
                    string[] datalist = setting.Split('\n');
                    int cntdatalist = datalist.Length;

                    string sTempStr3;
                    if (ifindx != 0)
                    {
                        // Finds the first settings line containing Xlab: and swaps the old unit
                        // for the new one. The match includes the trailing carriage return, so
                        // each line is expected to end in '\r' before the newline split. Example:
                        // Time K then '\r' becomes Time C then '\r'. With no old unit, only the
                        // '\r' is matched, and the new unit gets four leading spaces.
                        int line_idx = -1;
                        sTempStr3 = "Xlab:";
                        for (int idata = 0; idata < cntdatalist; idata++)
                        {
                            if (datalist[idata].Contains(sTempStr3))
                            {
                                line_idx = idata;
                                break;
                            }
                        }

                        if ((_sXVarUOM != "") || (sXVarUOM2 != ""))
                        {
                            if (string.Compare(_sXVarUOM, sXVarUOM2, true) != 0)
                            {
                                string sOLD = _sXVarUOM + "\r";
                                string sNEW = sXVarUOM2 + "\r";

                                if (_sXVarUOM == "")
                                {
                                    sNEW = "    " + sNEW;
                                }

                                datalist[line_idx] = datalist[line_idx].Replace(sOLD, sNEW);
                            }
                        }

                        // The same swap is made on the first line containing XLabel:, and the
                        // fresh X unit is then remembered.
                        int line_idx2 = -1;
                        sTempStr3 = "XLabel:";
                        for (int idata = 0; idata < cntdatalist; idata++)
                        {
                            if (datalist[idata].Contains(sTempStr3))
                            {
                                line_idx2 = idata;
                                break;
                            }
                        }
                        if ((_sXVarUOM != "") || (sXVarUOM2 != ""))
                        {
                            if (string.Compare(_sXVarUOM, sXVarUOM2, true) != 0)
                            {
                                string sOLD = _sXVarUOM + "\r";
                                string sNEW = sXVarUOM2 + "\r";

                                if (_sXVarUOM == "")
                                {
                                    sNEW = "    " + sNEW;
                                }

                                datalist[line_idx2] = datalist[line_idx2].Replace(sOLD, sNEW);
                            }
                        }
                        _sXVarUOM = sXVarUOM2;
                    }

                    // Maps each variable number, from 0 up to the unit count, to the first line
                    // containing Var: and that number. Each search starts at the previous match,
                    // so the blocks are found in order.
                    if (isearch != 0)
                    {
                        int len = 0;
                        Dictionary<int, int> searchidxlist = new Dictionary<int, int>();
                        UInt16 iseek = 0;
                        int varname_idx_max = sVarNames.Count + 1;
                        for (UInt16 i = System.Convert.ToUInt16(iseek); i < varname_idx_max; i++)
                        {
                            iseek = i;
                            sTempStr3 = "Var:" + iseek.ToString();
                            for (int idata = len; idata < cntdatalist; idata++)
                            {
                                if (datalist[idata].Contains(sTempStr3))
                                {
                                    searchidxlist.Add(iseek, idata);
                                    len = idata;
                                    break;
                                }
                            }
                        }

                        Collection<string> YVAR_UOMlist = new Collection<string>();
                        // The stored units, split on '?', give the old text for each variable.
                        string[] cuom = _sYVarsUOM.Split('?');
                        int cntuoms = cuom.Length;
                        for (int i = 0; i < cntuoms; i++)
                        {
                            YVAR_UOMlist.Add(cuom[i]);
                        }

                        int locatstr1 = 0;
                        int locatstr2 = 0;
                        int Matchcase = sVarNames.Count;
                        sTempStr3 = "Legend:";
                        int iseqvarPrev = 0;
                        string varnameitem = "";
                        string uomitem = "";
                        // For each variable with a Var: line, the first Legend: line before the
                        // next variable's Var: line, or before the last line, gets its old unit
                        // replaced by the fresh one. Example: Var:1 in entry 10 and Var:2 in entry
                        // 20 search entries 10 to 19. Units that are equal ignoring case, or both
                        // empty, leave the line alone.
                        for (int iVariable = 0; iVariable < Matchcase; iVariable++)
                        {
                            if (searchidxlist.TryGetValue(iVariable + 1, out locatstr1))
                            {
                                iseqvarPrev = iVariable + 2;
                                if (!searchidxlist.TryGetValue(iseqvarPrev, out locatstr2))
                                {
                                    locatstr2 = cntdatalist - 1;
                                }

                                varnameitem = YVAR_UOMlist[iVariable];
                                uomitem = sVarNames[iVariable];
                                varnameitem = varnameitem.Trim();
                                uomitem = uomitem.Trim();
                                if (string.IsNullOrEmpty(varnameitem))
                                {
                                    varnameitem = "";
                                }
                                if (string.IsNullOrEmpty(uomitem))
                                {
                                    uomitem = "";
                                }

                                for (int idata1 = locatstr1; idata1 < locatstr2; idata1++)
                                {
                                    if (datalist[idata1].Contains(sTempStr3))
                                    {
                                        if ((varnameitem == "") && (uomitem == ""))
                                        {
                                            break;
                                        }
                                        if (string.Compare(varnameitem, uomitem, true) == 0)
                                        {
                                            break;
                                        }

                                        string sOLD = varnameitem + "\r";
                                        uomitem = uomitem + "\r";

                                        if (varnameitem == "")
                                        {
                                            uomitem = "    " + uomitem;
                                        }

                                        datalist[idata1] = datalist[idata1].Replace(sOLD, uomitem);

                                        break;
                                    }
                                }
                            }
                        }
                        // The fresh joined units become the stored units.
                        _sYVarsUOM = sVarNamesStr;
                    }

                    // The lines are joined again with the newline, which adds one after the last
                    // line as well.
                    setting = "";
                    for (int icnt = 0; icnt < cntdatalist; icnt++)
                    {
                        setting = setting + datalist[icnt] + "\n";
                    }
                }

                // Escaping keeps the settings text valid as element content, and LoadXml turns it
                // back. Because the element has no attributes, LoadPlotSetting uses its inner
                // text.
                string strplotdata = "<Plot><PlotSettings>\n" + System.Security.SecurityElement.Escape(setting) + "</PlotSettings>";
                strplotdata = strplotdata + "<PlotData>\n" + XYdata + "</PlotData></Plot>";

                _plot.Clear();
                XmlDocument xmlDoc = new XmlDocument();
                if (!string.IsNullOrEmpty(strplotdata))
                {
                    xmlDoc.LoadXml(strplotdata);
                }
                LoadPlotSetting(xmlDoc, ref _plot);
                LoadPlotData(xmlDoc, ref _plot);
                _plot.EnableFireEvent(true);
            }
        }

    /// <summary>
    /// Fills the control from _plotValue, or from the variable paths when there is no value and
    /// both _sXVarPath and _sVarPaths are set. In live or loading state, the Modified and
    /// OnLivePlot handlers are detached first; AddPfsPlotMsgs attaches them after the copy.
    /// </summary>
    private void CopyDatatoPlotComponent()
    {
        if (_plotValue == null)
        {
            if (!string.IsNullOrEmpty(_sXVarPath) && !string.IsNullOrEmpty(_sVarPaths))
            {
                CopyDataLivePlot();
            }
            return;
        }

        if (_bLivePlot || _bIsLoading)
        {
            RemovePfsPlotMsgs();
        }

        CopyDatatoPlotComponentFn(ref _plot, ref _plotValue);
        AddPfsPlotMsgs();
    }

    /// <summary>
    /// Rebuilds the control from a plot value. It clears the control, applies five font settings
    /// and four plot settings read from the case, copies the value's display options and labels,
    /// maps variables to axes for plain values, loads the data through LoadPlotValues, and finally
    /// appends each additional plot. ViewModel must be set, since both setting reads go through its
    /// CreateCxsWatch.
    /// </summary>
    private void CopyDatatoPlotComponentFn(ref AxPFSPlotLib.AxPfsplot plot, ref IPlotValue plotValue)
    {
        if (plotValue == null)
        {
            return;
        }

        plot.PlotType = (short)plotValue.PlotType;

        #region Fonts

        //Get Fonts from Settings
        ICxsDataWatch proxy = ViewModel.CreateCxsWatch();
        plot.Clear();

        //Add watchers for fonts
        proxy.AddWatch("Top.appModelV8.Settings.plottitlefont", "value");
        proxy.AddWatch("Top.appModelV8.Settings.plotlabelfont", "value");
        proxy.AddWatch("Top.appModelV8.Settings.plotscalefont", "value");
        proxy.AddWatch("Top.appModelV8.Settings.plotlegendfont", "value");
        proxy.AddWatch("Top.appModelV8.Settings.plottextfont", "value");

        object[] fontSettings;
        fontSettings = proxy.Values;
        proxy.Unload();


        if (fontSettings != null)
        {
            for (int i = 0; i < fontSettings.Count(); i++)
            {
                // Settings that are null or DBNull are skipped and leave that font as the control
                // has it.
                if (fontSettings[i] != null && fontSettings[i].GetType() != typeof(DBNull))
                {
                    SetFontHelper(plot, i, CxsConverter.ValueToString(fontSettings[i]));
                }
            }
        }

        #endregion

        #region Settings

        ICxsDataWatch proxy2 = ViewModel.CreateCxsWatch();

        //Add watchers for settings
        proxy2.AddWatch("Top.appModelV8.Settings.gridstyle", "value");
        proxy2.AddWatch("Top.appModelV8.Settings.linestyle", "value");
        proxy2.AddWatch("Top.appModelV8.Settings.plotmarkersize", "value");
        proxy2.AddWatch("Top.appModelV8.Settings.showlegend", "value");

        object[] plotValueSettings;
        plotValueSettings = proxy2.Values;
        proxy2.Unload();

        // The case's grid style, line style, marker size and legend setting are written into
        // plotValue itself before it is copied to the control. A null result from ValueToBoolean
        // counts as true.
        if (plotValueSettings != null)
        {
            if (plotValueSettings[0] != null && plotValueSettings[0].GetType() != typeof(DBNull))
            {
                plotValue.GridType = (GridType)CxsConverter.ValueToInt32(plotValueSettings[0]).Value;
            }
            if (plotValueSettings[1] != null && plotValueSettings[1].GetType() != typeof(DBNull))
            {
                plotValue.LineStyle = (LineStyle)CxsConverter.ValueToInt32(plotValueSettings[1]).Value;
            }
            if (plotValueSettings[2] != null && plotValueSettings[2].GetType() != typeof(DBNull))
            {
                plotValue.MarkerSize = (short)CxsConverter.ValueToInt32(plotValueSettings[2]).Value;
            }
            if (plotValueSettings[3] != null && plotValueSettings[3].GetType() != typeof(DBNull))
            {
                plotValue.ShowLegend = CxsConverter.ValueToBoolean(plotValueSettings[3]) ?? true;
            }
        }

        #endregion

        plot.Flipped = plotValue.SwapAxis;
        plot.ReverseXAxis = plotValue.ReverseXAxis;
        plot.AddTimeStamp = plotValue.AddTimeStamp;
        plot.ShowLegend = plotValue.ShowLegend;
        plot.GridType = (short)plotValue.GridType;
        plot.ZeroLine = plotValue.ShowZeroLine;
        // A marker size of 0 leaves the control's size unchanged.
        if (plotValue.MarkerSize != 0)
        {
            plot.MarkerSize = (short)plotValue.MarkerSize;
        }
        plot.SquarePlot = plotValue.SquarePlot;
        plot.DiagonalLine = plotValue.ShowDiagonalLine;
        plot.DisplayType = (short)plotValue.LineStyle;

        plot.Title = base.Header;

        // The title is the header cut at its last '-'. Example: Feed - P1 - Plot becomes Feed - P1
        // followed by a space; a header without '-' is used whole.
        int indexOfBar = base.Header.LastIndexOf('-');
        if (indexOfBar != -1)
        {
            plot.Title = plot.Title.Remove(indexOfBar);
        }

        if (!string.IsNullOrEmpty(plotValue.InterpretedXAxisTitle))
        {
            plot.xlabel = plotValue.InterpretedXAxisTitle;
        }

        if (!string.IsNullOrEmpty(plotValue.InterpretedZAxisTitle))
        {
            // The Z axis title goes to label 2.
            plot.SetLabel((short)2, plotValue.InterpretedZAxisTitle);
        }

        plot.Parametric = plotValue.Parametric;

        plot.MultiYaxis = true;

        // Plain values get their counts, X mapping, legends, scales, curve styles and axis map
        // here; LoadPlotValues does the parametric equivalent itself.
        if (!plotValue.Parametric)
        {
            plot.nxvariables = (short)plotValue.XVariables;
            plot.nvariables = (short)plotValue.Variables;

            // Y variable i + 1 uses X variable i + 1 until the X variables run out, and the last X
            // variable after that. Example: 2 X and 4 Y variables give 1, 2, 2, 2.
            for (int i = 0; i < plotValue.Variables; i++)
            {
                plot.SetXVariable((short)(i + 1), (short)(i >= plotValue.XVariables ? plotValue.XVariables : i + 1));
            }

            for (int i = 0; i < plotValue.Variables; i++)
            {
                string lablel = plotValue.GetInterpretedLabel(i);

                if (!string.IsNullOrEmpty(lablel))
                {
                    plot.SetLegend((short)(i + 1), lablel);
                }
            }

            // GetAxisScale(0) goes to control scale 0 here, and again to scale 1 in the loop
            // below, where variable i's scale goes to i + 1. A scale of 0 leaves the control's
            // scale as it is.
            if (plotValue.GetAxisScale(0) != 0)
            {
                plot.SetScale(0, (short)plotValue.GetAxisScale(0));
            }

            // A plot-wide line style of 0 gives every curve style 0xF0, and 1 gives 0xF; other
            // styles keep each curve's own style. Below, any bit in the low nibble sets the line
            // color to -1, and any bit in the high nibble sets the symbol color to 0.
            long lineStyle = (int)plotValue.LineStyle;
            for (int i = 0; i < plotValue.Variables; i++)
            {
                if (lineStyle == 0)//no lines
                {
                    plotValue.SetCurveStyle(i, 0xF0);
                }

                if (lineStyle == 1)//Lines only
                {
                    plotValue.SetCurveStyle(i, 0xF);
                }
            }

            for (int i = 0; i < plotValue.Variables; i++)
            {
                // Axis numbers are stored from 0 in the value and from 1 in the control.
                plot.SetAxisMap((short)i, (short)(plotValue.GetAxisMap(i) + 1));

                int lineStyleInfo = plotValue.GetCurveStyle(i);
                if ((lineStyleInfo & 0xff) != 0)
                {
                    short LineColor = 0;
                    short SymbolColor = 0;
                    short Iplot = 0;
                    plot.GetAttribute((short)i, ref LineColor, ref SymbolColor, ref Iplot);

                    if ((lineStyleInfo & 0xf) != 0)
                    {
                        LineColor = -1;
                    }

                    if ((lineStyleInfo & 0xf0) != 0)
                    {
                        SymbolColor = 0;
                    }

                    plot.SetAttribute((short)i, LineColor, SymbolColor, Iplot);

                }
                if (plotValue.GetAxisScale(i) != 0)
                {
                    plot.SetScale((short)(i + 1), (short)plotValue.GetAxisScale(i));
                }
            }
        }

        // Data, and for parametric values also the mapping and legends, are loaded last; each
        // non-null additional plot is then appended after them.
        LoadPlotValues(ref plot, ref plotValue);

        for (int i = 0; i < this._additionalPlots.Count; i++)
        {
            IPlotValue pPlotVal = this._additionalPlots[i];
            if (pPlotVal != null)
            {
                this.AddPlotVal(pPlotVal);
            }
        }
    }

    /// <summary>
    /// Appends one data set after the columns already in the control: its X variables follow the
    /// existing X count, its Y variables follow the existing Y count, and its axes go after the
    /// highest axis already used. Example: with 1 X and 2 Y present, a plain value with 1 X and 2 Y
    /// makes 2 X and 4 Y, and Y variables 3 and 4 use X variable 2.
    /// </summary>
    public void AddPlotVal(IPlotValue pPlotVal)
    {
        if (pPlotVal == null)
        {
            return;
        }

        short i;
        long x_start = _plot.nxvariables;
        long y_start = _plot.nvariables;

        long jAxis = 0;
        for (i = 0; i < y_start; i++)
        {
            short map = _plot.GetAxisMap(i);
            if (map > jAxis)
                jAxis = map;
        }

        // Parametric values are laid out entirely by RefreshAddPlotVal.
        if (pPlotVal.Parametric == false)
        {
            long x = pPlotVal.XVariables;
            if (x > 0)
            {
                _plot.nxvariables = (short)(x_start + x);
            }
            long y = pPlotVal.Variables;
            if (y > 0)
            {
                _plot.nvariables = (short)(y_start + y);
            }

        for (i = 0; i < y; i++)
        {
                // Same rule as for the primary value, shifted by the existing counts: (i >= x ? x
                // : i + 1) + x_start.
                _plot.SetXVariable((short)(y_start + i + 1), (short)(((i >= x) ? x : i + 1) + x_start));
            }

        for (i = 0; i < y; i++)
            {
                string legend = pPlotVal.GetInterpretedLabel(i);
                if (!string.IsNullOrEmpty(legend))
            {
                    _plot.SetLegend((short)(y_start + i + 1), legend);
                }
            }

        for (i = 0; i < y; i++)
            {
                long iAxis = pPlotVal.GetAxisMap(i);
                // Axis maps are 0-based, so the new variables start at index y_start; legends are
                // 1-based and start at y_start + 1.
                _plot.SetAxisMap((short)(y_start + i), (short)(jAxis + iAxis + 1));
                long lineStyle = pPlotVal.GetCurveStyle(i);

                // Only positive styles are examined, and only fully set nibbles change the line or
                // symbol color.
                if (lineStyle > 0)
                {
                    if (((lineStyle & 0xf) == 0xf) || ((lineStyle & 0xf0) == 0xf0))
                    {
                        short LineColor = 0;
                        short SymbolColor = 0;
                        short Iplot = 0;
                        _plot.GetAttribute((short)(y_start + i), ref LineColor, ref SymbolColor, ref Iplot);

                        if ((lineStyle & 0xf) == 0xf)
                        {
                            LineColor = -1;
                        }

                        if ((lineStyle & 0xf0) == 0xf0)
                        {
                            SymbolColor = 0;
                        }

                        _plot.SetAttribute((short)(y_start + i), LineColor, SymbolColor, Iplot);
                    }
                }
            }
            RefreshAddPlotVal(_plot, pPlotVal, x_start, y_start);
        }
        else
        {
            RefreshAddPlotVal(_plot, pPlotVal, x_start, y_start);
        }


        // The value's Y axis titles go to labels jAxis + 1 onward. A failed SetLabel is ignored,
        // and the next title is still tried.
        short ielem1 = 0;
        string ystr = pPlotVal.GetInterpretedYAxisTitle(ielem1);
        while (!string.IsNullOrEmpty(ystr))
        {
            try
            {
                ielem1++;
                _plot.SetLabel((short)(ielem1 + jAxis), ystr);
            }
            catch (Exception)
            {
            }
            ystr = pPlotVal.GetInterpretedYAxisTitle(ielem1);
        }
    }

    /// <summary>
    /// Writes an added data set's points into the control, in the columns after x_start and
    /// y_start. The point count grows to the larger of the old and new counts, and the new columns
    /// are first filled with 1e28 for every point. Example: 10 old points and 6 new give 10 rows,
    /// and rows 6 to 9 of the new columns stay 1e28.
    /// </summary>
    public static void RefreshAddPlotVal(AxPFSPlotLib.AxPfsplot _plot, IPlotValue pPlotVal, long x_start, long y_start)
    {
        double bad = 1.0e28;
        long iX_Var = x_start;
        long iY_Var = y_start;

        long old_npoints = _plot.npoints;
        long new_npoints = pPlotVal.Points;
        long tt_npoints = Math.Max(old_npoints, new_npoints);
        _plot.npoints = (short)tt_npoints;

        long nXVars = pPlotVal.XVariables;
        long nVar = pPlotVal.Variables;

        _plot.nxvariables = (short)(iX_Var + nXVars);
        _plot.nvariables = (short)(iY_Var + nVar);

        // When the line styles differ, the whole control is switched to display type 2.
        if (_plot.DisplayType != (short)pPlotVal.LineStyle)
        {
            _plot.DisplayType = (short)2;//BOTH
        }

        if (!pPlotVal.Parametric)
        {
            for (int i = 0; i < tt_npoints; i++)
            {
                for (int j = 0; j < nXVars; j++)
                {
                    _plot.SetXData((short)(iX_Var + j + 1), (short)i, bad);
                }
                for (int j = 0; j < nVar; j++)
                {
                    _plot.SetData((short)(iY_Var + j + 1), (short)i, bad);
                }
            }

            for (int i = 0; i < new_npoints; i++)
            {
                for (int j = 0; j < nXVars; j++)
                {
                    double fVal = pPlotVal.XDataValue(j, i);

                    if (double.IsNaN(fVal))
                    {
                        fVal = bad;
                    }

                    _plot.SetXData((short)(iX_Var + j + 1), (short)i, fVal);
                }

                for (int j = 0; j < nVar; j++)
                {
                    double fVal = pPlotVal.YDataValue(j, i);

                    if (double.IsNaN(fVal))
                    {
                        fVal = bad;
                    }
                _plot.SetData((short)(iY_Var + j + 1), (short)i, fVal);
            }
        }
        }
        else
        {
            // Parametric layout as in LoadPlotValues, offset by the existing counts: curves come
            // from Y column 0, each X and Y variable takes one column per curve, and legends and
            // parameter text follow the same rules.
            ParametricData parData = new ParametricData();
            for (int iP = 0; iP < new_npoints; iP++)
            {
                double fVal = pPlotVal.YDataValue(0, iP);
                parData.AddData(iP, fVal);
            }

            long ncurves = parData.GetNCurve();
            if (nXVars > 0)
            {
                if (ncurves > 0)
                {
                    _plot.nxvariables = (short)(iX_Var + nXVars * ncurves);
                }
                else
                {
                    _plot.nxvariables = (short)(iX_Var + nXVars);
                }
            }

            if (nVar > 1)
            {
                if (ncurves > 0)
                {
                    _plot.nvariables = (short)(iY_Var + (nVar - 1) * ncurves);
        }
                else
                {
                    _plot.nvariables = (short)(iY_Var + nVar);
                }
            }

            for (int iVar = 1; iVar <= (nVar - 1) * ncurves; iVar++)
            {
                // Example: with iX_Var 1, iY_Var 2, one X variable and two curves, the added Y
                // variables 3 and 4 use X variables 2 and 3.
                _plot.SetXVariable((short)(iVar + iY_Var), (short)(((iVar - 1) % (nXVars * ncurves)) + 1 + iX_Var));
            }

            for (int i = 1; i < nVar; i++)
            {
                string lablel = pPlotVal.GetLabel(i);

                if (!string.IsNullOrEmpty(lablel))
                {
                    int ipos = lablel.IndexOf("%param%");

                    for (int j = 0; j < ncurves; j++)
                    {
                        double parm_val = parData.GetParValue(j); 
                        double parm_val_orig = parm_val;
                        string parStr;
                        if (double.IsNaN(parData.GetParValue(j)))
                        {
                            parStr = null;
                        }
                        else
                        {
                            if (parm_val >= 1e42 && parm_val < 1e43)
                            {
                                parm_val = (parm_val * 1e-42) - 1;
                            }
                            else if (parm_val >= 1e43 && parm_val < 1e44)
                            {
                                parm_val = (parm_val * 1e-43) - 1;
                            }
                            else if (parm_val >= 1e44 && parm_val < 1e55)
                            {
                                parm_val = parm_val * 1e-44;
                            }
                            else if (parm_val >= 1e55 && parm_val < 1e65)
                            {
                                parm_val = parm_val * 1e-55;
                            }
                            else if (parm_val < -1e4)
                            {
                                parm_val = parm_val + 1e5;
                            }

                            HelperFuncs.HelperFormatParamValue((double)parm_val, out parStr);
                        }
                        if (ipos != -1 && parStr != null)
                        {
                            string text = lablel.Replace("%param%", parStr);
                            // The legend will be updated based on some specific encoded values label.

                            if (parStr.Contains("1.0E+40"))
                                text = ApwnResources.PTEnvelopeCurve_2PhaseCriticalPoint;
                            if (parStr.Contains("1.0E+41"))
                                text = ApwnResources.PTEnvelopeCurve_3PhaseCriticalPoint;

                            if (parm_val_orig >= 1e42 && parm_val_orig < 1e43)
                                text = (parm_val == 0) ? ApwnResources.PTEnvelopeCurve_3PhaseBubble : "3-phase " + text;
                            if (parm_val_orig >= 1e43 && parm_val_orig < 1e44)
                                text = ApwnResources.PTEnvelopeCurve_3PhaseDew;
                            if (((parm_val_orig >= 1e44)
                                    && (parm_val_orig < 1e55)) || (parm_val_orig < -1e4))
                            {
                                if (text.Contains("x"))
                                    text = text.Replace("x ", "x1 ");
                                else if (text.Contains("y"))
                                    text = text.Replace("y ", "x2 ");
                            }
                            if ((parm_val_orig >= 1e55)
                                    && (parm_val_orig < 1e65))
                            {
                                if (text.Contains("x"))
                                    text = text.Replace("x ", "x2 ");
                            }

                            _plot.SetLegend((short)((i - 1) * ncurves + j + 1 + iY_Var), text);
                        }
                        else
                        {
                            _plot.SetLegend((short)((i - 1) * ncurves + j + 1 + iY_Var), lablel);
                        }
                    }
                }
            }

        // jAxis is the highest axis number among the variables that were present before this data
        // set.
        long jAxis = 0;
        for (int nV = 0; nV < iY_Var; nV++)
        {
            int map = _plot.GetAxisMap((short)nV);
            if (map > jAxis)
                jAxis = map;
        }

            for (int i = 1; i < nVar; i++)
            {
                long iAxis = pPlotVal.GetAxisMap(i);
                for (int j = 0; j < ncurves; j++)
                {
                    _plot.SetAxisMap((short)((i - 1) * ncurves + j + iY_Var), (short)(jAxis + iAxis + 1));
                }

                long lineStyle = pPlotVal.GetCurveStyle(i);
                if (((lineStyle & 0xf) == 0xf) || ((lineStyle & 0xf0) == 0xf0))
                {
                    for (int j = 0; j < ncurves; j++)
                    {
                        short LineColor = 0;
                        short SymbolColor = 0;
                        short Iplot = 0;
                        _plot.GetAttribute((short)((i - 1) * ncurves + j + iY_Var), ref LineColor, ref SymbolColor, ref Iplot);

                        if ((lineStyle & 0xf) == 0xf)
                        {
                            LineColor = -1;
                        }

                        if ((lineStyle & 0xf0) == 0xf0)
                        {
                            SymbolColor = 0;
                        }

                        _plot.SetAttribute((short)((i - 1) * ncurves + j + iY_Var), LineColor, SymbolColor, Iplot);
                    }
                }

            }

            // Pads every row of the new columns with the fill value before the real points are
            // written.
            for (int iP = 0; iP < Math.Max(old_npoints, new_npoints); iP++)
            {
                for (int j = 0; j < nXVars * ncurves; j++)
                {
                    _plot.SetXData((short)(iX_Var + j + 1), (short)(iP), bad);
                }
                for (int j = 0; j < (nVar - 1) * ncurves; j++)
                {
                    _plot.SetData((short)(iY_Var + j + 1), (short)(iP), bad);
                }
            }
            for (int iP = 0; iP < new_npoints; iP++)
            {
                for (int iXVar = 0; iXVar < nXVars; iXVar++)
                {
                    double fVal = pPlotVal.XDataValue(iXVar, iP);
                    if (Double.IsNaN(fVal))
                    {
                        fVal = bad;
                    }

                    // Example: iX_Var 2, two curves, X variable 0 and a point on curve 1 write
                    // column 2 + 0 + 1 + 1 = 4.
                    _plot.SetXData((short)(iX_Var + iXVar * ncurves + parData.GetCurve(iP) + 1), (short)iP, fVal);
                }

                for (int iVar = 1; iVar < nVar; iVar++)
                {
                    double fVal = pPlotVal.YDataValue(iVar, iP);
                    if (Double.IsNaN(fVal))
                    {
                        fVal = bad;
                    }

                    _plot.SetData((short)((iVar - 1) * ncurves + parData.GetCurve(iP) + 1 + iY_Var), (short)iP, fVal);
                }
            }
        }
    }

    #region Synchronous Recalc
    /// <summary>
    /// This is done to handle rare cases such as when hand calculator is open and we do a graph trace
    /// since the synchronized post occurs after the trace occurs and the trace uses the hand calculator
    /// to do calculations it has to wait for this post to be processed before it can continue
    /// If you a long response time on this code it will slow down the hand calculator trace.
    /// </summary>
    /// <param name="nArg"></param>
    public void MainRedrawPlot(int nArg)
    {
        // Nothing is redrawn while the plot is not live, is loading, is orphaned or has been
        // disposed. Otherwise the node is looked up again. When the node is gone, the plot becomes
        // an orphan, loses live mode and shows the orphan ribbon, and later messages no longer
        // redraw it.
        if (_bLivePlot == false || _bIsLoading || _bOrphan || this._plot == null)
        {
            return;
        }
        ApwnPfsPlotScreenSubject subject = ScreenSubject as ApwnPfsPlotScreenSubject;
        IHNode happNode = null;
        if (subject.PlotPath != null)
        {
            happNode = _document.Case.InvokeAction("Top.appModelV8.Custom Actions", "HappNode", new object[] { subject.PlotPath }) as IHNode;
        }

        if (happNode == null)
        {
            _bLivePlot = false;
            _OrphanformatRibbon.SetPlotToFormat(this._plot);
            UpdateContextualRibbonGroup(_OrphanformatRibbon);
            _bOrphan = true;
            return;
        }

        // Message 103 only runs the node check above.
        if (nArg == 103)
        {
            return;
        }

        // For message 117, the result of MmgSor.MMinqcmp decides: 0 or 1 skips the redraw, and
        // other values continue.
        if (nArg == 117)
        {
            int iloc = MmgSor.MMinqcmp();
            if (this._bLivePlot == true)
            {
                if ((iloc == 0) || (iloc == 1))
                {
                    return;
                }
            }

            if ((this._bLivePlot == false) && (iloc == 0))
            {
                return;
            }
        }
        // Values are refreshed without message boxes. The plot is then redrawn keeping the user's
        // formatting if the user has edited it, or rebuilt from scratch otherwise.
        this.UpdatePlotData(false);

	    if (this._plotHasBeenModifiedbyUser)
	    {
		    this.RedrawPlotButKeepUserChanges();
	    }
	    else
        {
            this.RedrawPlot();
        }
    }

    /// <summary>
    /// Redraws with new data but the user's formatting. The current settings text is saved, the
    /// control is rebuilt from _plotValue, and its new data is written to XML with SavePlotInfo.
    /// The control is then cleared and given the saved settings and the new data. The user-modified
    /// flag is set back to its value on entry, whatever the rebuild did to it.
    /// </summary>
    public void RedrawPlotButKeepUserChanges()
    {
        bool plotHasBeenModifiedbyUser = this._plotHasBeenModifiedbyUser;
        string settings = this._plot.GetSettings();
        this.CopyDatatoPlotComponent();

        //write changes to plot xml
        StringBuilder sb = new StringBuilder();
        XmlWriterSettings settings2 = new XmlWriterSettings { Indent = true };
        string xml;
        using (StringWriter sw = new StringWriter(sb))
        {
            using (XmlWriter writer = XmlWriter.Create(sw, settings2))
            {
                this.SavePlotInfo(writer, this._plot);
                writer.Flush();
                xml = sw.ToString();
            }
        }
        if (!string.IsNullOrEmpty(xml))
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(xml);
            // The control's events are disabled around the clear and reload.
            this._plot.EnableFireEvent(false);
            this._plot.Clear();
            this._plot.SetSettings(settings);
            LoadPlotData(xmlDoc, ref this._plot);
            this._plot.EnableFireEvent(true);
        }

        this._plotHasBeenModifiedbyUser = plotHasBeenModifiedbyUser;
        _plot.Refresh();
    }


        /// <summary>
        /// Returns the current primary value, which may be null.
        /// </summary>
        public IPlotValue Get__plotValue()
        {
            return _plotValue;
        }

    /// <summary>
    /// Adds every pending additional plot to the control once, then empties the list. Adding
    /// switches live mode off on the control and in the flags, and hides the AutoUpdateU box;
    /// CheckSetLivePlot reads a hidden box as unsupported, so later checks keep live mode off. The
    /// plot counts as user-modified, and the document is marked dirty.
    /// </summary>
    public void RedrawPlotAdd()
    {
        if (this._additionalPlots == null)
        {
            return;
        }
        if (this._additionalPlots.Count > 0)
        {
            this._bLivePlot = false;
            this._bLivePlotSupported = false;
            this._plot.SetPlotIsLive(false);
            this._plot.CanLivePlot = false;
            this._formatRibbon.AutoUpdateU.Visibility = Visibility.Hidden;

            for (int i = 0; i < this._additionalPlots.Count; i++)
            {
                IPlotValue pPlotVal = this._additionalPlots[i];
                if (pPlotVal != null)
                {
                    this.AddPlotVal(pPlotVal);
                }
            }
            _plot.Refresh();
            _plot.Redraw();
            _plotHasBeenModifiedbyUser = true;
            SetDocModified();
            if (_AdhocPlot != null)
            {
                _AdhocPlot.ClearVariableLists();
            }
            this._additionalPlots.Clear();
        }
    }

    /// <summary>
    /// Full rebuild from _plotValue. The user-modified flag is reset because the rebuild replaces
    /// the user's formatting, and the ad hoc plot's variable lists are cleared afterwards.
    /// </summary>
    public void RedrawPlot()
    {
        CopyDatatoPlotComponent();
        _plot.Refresh();
        _plot.Redraw();
        _plotHasBeenModifiedbyUser = false;
        if (_AdhocPlot != null)
        {
            _AdhocPlot.ClearVariableLists();
        }

    }
    #endregion Synchronous Recalc

        /// <summary>
        /// Stores the control's contents as XML in the subject's PersistXML, so a reopened screen
        /// takes the saved-XML path in the Loaded handler; the live, orphan and user-modified flags
        /// and the units are stored too. CheckSetLivePlot runs first, so the flags match the
        /// ribbon's check box. The returned state carries the zoom and the text forms of the
        /// primary and additional values, which InitializeScreen parses back. Without a control,
        /// the subject is left unchanged.
        /// </summary>
        public override ScreenState SaveState()
        {
            if (_plot != null)
            {
                XmlWriterSettings settings = new XmlWriterSettings { Indent = true };
                ApwnPfsPlotScreenSubject subject;
                using (StringWriter sw = new StringWriter())
                {
                    using (XmlWriter writer = XmlWriter.Create(sw, settings))
                    {
                        SavePlotInfo(writer, _plot);
                        writer.Flush();
                    }
                    subject = ScreenSubject as ApwnPfsPlotScreenSubject;
                    subject.PersistXML = sw.ToString();
                }
                CheckSetLivePlot();
                subject.LivePlot = _bLivePlot;
                subject.Orphan = _bOrphan;
                subject.UserModified = _plotHasBeenModifiedbyUser;
                subject.LivePlotSupport = _bLivePlotSupported;
                subject.XVarUOM = _sXVarUOM;
                subject.YVarsUOM = _sYVarsUOM;
            }
            ApwnPfsPlotScreenState state = new ApwnPfsPlotScreenState() { Zoom = Zoom };
            if (_plotValue != null)
            {
                state.CurrentPlotValueInText = _plotValue.Save();
            }
            if (_additionalPlots != null)
            {
                state.AdditinalPlotValuesInText = ApwnPfsPlotScreenState.SavePlotValues(_additionalPlots);
            }
            return state;
        }

        /// <summary>
        /// Writes the XML that LoadPlotSetting and LoadPlotData read back: the settings text as a
        /// Value attribute, the three counts, one Point per point with its X and Y values
        /// space-separated in the invariant culture, and the X variable of each Y variable.
        /// Example: one point with X 0 and Y values 1 and 2 gives XData "0" and YData "1 2".
        /// </summary>
        private void SavePlotInfo(XmlWriter writer, AxPFSPlotLib.AxPfsplot plot)
        {
            writer.WriteStartDocument();
            writer.WriteStartElement("Plot");

            string settings = _plot.GetSettings();
            writer.WriteStartElement("PlotSettings");
            writer.WriteAttributeString("Value", settings);
            writer.WriteEndElement();

            writer.WriteStartElement("PlotData");
            double value = 0;
            long nPoints = _plot.npoints;
            long nXVars = _plot.nxvariables;
            long nVars = _plot.nvariables;

            writer.WriteStartElement("NumofPoints");
            writer.WriteAttributeString("npoint", nPoints.ToString());
            writer.WriteAttributeString("nxvar", nXVars.ToString());
            writer.WriteAttributeString("nvar", nVars.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement("Points");
            for (long iPoint = 0; iPoint < nPoints; iPoint++)
            {
                writer.WriteStartElement("Point");
                string data = string.Empty;
                for (long iVar = 0; iVar < nXVars; iVar++)
                {
                    _plot.GetXData((short)(iVar + 1), (short)iPoint, ref value);
                    if (iVar == 0)
                    {
                        data = value.ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        data = data + " " + value.ToString(CultureInfo.InvariantCulture);
                    }
                }
                writer.WriteAttributeString("XData", data);

                data = string.Empty;
                for (long iVar = 0; iVar < nVars; iVar++)
                {
                    _plot.GetData((short)(iVar + 1), (short)iPoint, ref value);
                    if (iVar == 0)
                    {
                        data = value.ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        data = data + " " + value.ToString(CultureInfo.InvariantCulture);
                    }
                }
                writer.WriteAttributeString("YData", data);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteStartElement("XVariables");
            string xVariables = string.Empty;
            for (long iVar = 1; iVar <= nVars; iVar++)
            {
                long xVariable = _plot.GetXVariable((short)iVar);
                if (iVar == 1)
                {
                    xVariables = xVariable.ToString();
                }
                else
                {
                    xVariables = xVariables + " " + xVariable.ToString();
                }
            }
            writer.WriteAttributeString("Value", xVariables);
            writer.WriteEndElement();

            writer.WriteEndElement();
            writer.WriteEndDocument();
        }

    #region Live Recalc
        /// <summary>
        /// Ignored while loading. Otherwise the plot counts as user-modified, so MainRedrawPlot
        /// keeps the formatting, and the document-dirty event is published.
        /// </summary>
        public void plot_OnModified(object sender, EventArgs e)
        {
            if (this._bIsLoading == true)
            {
                return;
            }
            _plotHasBeenModifiedbyUser = true;
            SetDocModified();
        }

        /// <summary>
        /// Follows the control's own live toggle, except while loading.
        /// </summary>
        public void plot_OnLivePlot(object sender, AxPFSPlotLib._DPfsplotEvents_OnLivePlotEvent e)
        {
            if (this._bIsLoading == true)
            {
                return;
            }
            this._bLivePlot = e.@set;
         }

        /// <summary>
        /// Attaches the Modified and OnLivePlot handlers. RemovePfsPlotMsgs detaches them, which
        /// works with new delegate instances because delegates to the same method and target
        /// compare equal.
        /// </summary>
        public void AddPfsPlotMsgs()
        {
            if (this._plot == null)
            {
                return;
            }
            this._plot.Modified += new EventHandler(plot_OnModified);
            this._plot.OnLivePlot += new AxPFSPlotLib._DPfsplotEvents_OnLivePlotEventHandler(plot_OnLivePlot);
        }

        public void RemovePfsPlotMsgs()
        {
            if (this._plot == null)
            {
                return;
            }
            this._plot.Modified -= new EventHandler(plot_OnModified);
            this._plot.OnLivePlot -= new AxPFSPlotLib._DPfsplotEvents_OnLivePlotEventHandler(plot_OnLivePlot);
        }

        /// <summary>
        /// The node's messages reach the host through the case's Message handler added in the
        /// constructor, and the engine's update messages through the live-data source attached here.
        /// A plot whose node the case does not know cannot follow runs.
        /// </summary>
        private void InitHappMsg()
        {
            // With no node, live plotting is turned off. With a node, the live-data source is
            // created only once, so repeated calls do not attach the handler twice.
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
            // The source is disposed and cleared, so a later InitHappMsg would create a new one.
            if (_eventAttachedHappLS != null)
            {
                _eventAttachedHappLS.OnUpdateMessage -= happLs_OnUpdateMessage;
                _eventAttachedHappLS.Dispose();
                _eventAttachedHappLS = null;
            }
            CxsCase cxsCase = UnityContainer.Resolve<CxsCase>();
            if (cxsCase != null)
            {
                cxsCase.Message -= cxsCase_Message;
            }
            RemovePfsPlotMsgs();
        }

        /// <summary>
        /// Publishes SetDocumentDirtyEvent with DirtyFlag false and this class's name as the
        /// source.
        /// </summary>
        private void SetDocModified()
        {
            UnityContainer.Resolve<IEventAggregator>().GetEvent<SetDocumentDirtyEvent>().Publish(new SetDocumentDirtyEventArg() { DirtyFlag = false, Source = "ApwnPfsPlotHost" });
        }

        /// <summary>
        /// Only object-manipulation messages are examined, and the first one whose number is not
        /// 1005 ends the whole batch. A 1005 message passes its first data item, converted to int,
        /// to ProcessMessage as the code; a message with no data passes 0, which ProcessMessage
        /// ignores. Example: a 1005 message with data 117 calls ProcessMessage(117).
        /// </summary>
        private void cxsCase_Message(object sender, CxsMessageEventArgs e)
        {
            foreach (CxsMessage message in e.Messages)
            {
                int messageNumber = 0;
                
                if (message.MessageType == CxsMessageType.ObjectManipulation)
                {
                    int nMsg = message.Number;
                    if (nMsg != 1005)
                    {
                        return;
                    }

                    if (message.MessageDataCount > 0)
                    {
                        messageNumber = Convert.ToInt32(message.MessageData[0]);
                    }

                    ProcessMessage(messageNumber, string.Empty);
                }
            }
        }

        /// <summary>
        /// Live-data update messages reach the same ProcessMessage as case messages.
        /// </summary>
        private void happLs_OnUpdateMessage(int msg_code, string msg_hint, object msg_object, int source_handle)
        {
            ProcessMessage(msg_code, msg_hint);
        }

        /// <summary>
        /// Message 118 starts a re-initialisation during which every code except 109 is dropped;
        /// 109 redraws and ends it, and 103, 117 and 201 redraw. Example: the sequence 118, 117,
        /// 109 gives one redraw, for 109. Redraw calls made from another thread are sent to this
        /// control's dispatcher with Invoke, which waits until MainRedrawPlot has run.
        /// </summary>
        private void ProcessMessage(int msg_code, string msg_hint)
        {
            if (this.bInReinit == true)
            {
                if (msg_code != 109)
                    return;
            }
            switch (msg_code)
            {
                case 109:
                    if (Dispatcher != System.Windows.Threading.Dispatcher.CurrentDispatcher)
                        {
                            int iloc = msg_code;
                            Dispatcher.Invoke(new Action<int>(this.MainRedrawPlot), System.Windows.Threading.DispatcherPriority.Normal, iloc);
                        }
                        else
                        {
                            this.MainRedrawPlot(msg_code);
                    }
                    this.bInReinit = false;
                    break;
                case 118:
                    this.bInReinit = true;
                    break;

                case 103:
                case 117:
                case 201:
                    if (Dispatcher != System.Windows.Threading.Dispatcher.CurrentDispatcher)
                    {
                        int iloc = msg_code;
                        Dispatcher.Invoke(new Action<int>(this.MainRedrawPlot), System.Windows.Threading.DispatcherPriority.Normal, iloc);
                    }
                    else
                    {
                        this.MainRedrawPlot(msg_code);
                    }
                    break;
                case 207: //"Summary"
                    {
                        string title = "AdhocPlot";
                        if (_happNode != null)
                        {
                            var title_obj = _happNode.get_AttributeValue((int)IEAttrType.NATTRprompt, null);
                            if (title_obj != null)
                            {
                                title = (string)title_obj;
                            }
                        }

                        if (_happNode != null)
                        {
                            var name_obj = _happNode.get_AttributeValue((int)IEAttrType.NATTRsname, null);
                            if (name_obj != null)
                            {
                                title = title + " (" + (string)name_obj + ")";
                            }
                        }
                        title = title + " - " + _plotID + " - " + ApwnResources.Plot;
                    }
                    break;
                default:
                    break;
            }
        }

        #endregion Live Recalc

        #region Zoom


        /// <summary>
        /// Zoom in, zoom out and zoom to fit each pass their own fixed code to the control's Zoom,
        /// and all three are always enabled.
        /// </summary>
        protected override void ExecuteZoomInCommand()
        {
            _plot.Zoom(1);
        }

        protected override bool CanExecuteZoomInCommand()
        {
            return true;
        }

        protected override void ExecuteZoomOutCommand()
        {
            _plot.Zoom(2);
        }

        protected override bool CanExecuteZoomOutCommand()
        {
            return true;
        }

        private void ExecuteZoomToFullCommand()
        {
            _plot.Zoom(3);
        }

        /// <summary>
        /// Copies the control's zoom level into Zoom, clamped to the slider range: 0.5 becomes 1
        /// and 80 becomes 64.
        /// </summary>
        private void SetPlotZoom()
        {
            double zoom = this._plot.ZoomLevel;
            if (zoom <= mdSliderMin)
                zoom = mdSliderMin;
            if (zoom >= mdSliderMax)
                zoom = mdSliderMax;

            Zoom = zoom;
        }

        /// <summary>
        /// The level is read back from the control rather than taken from the event.
        /// </summary>
        public void plot_ZoomDone(object sender, AxPFSPlotLib._DPfsplotEvents_ZoomDoneEvent e)
        {
            double val = e.fZoomVal;
            SetPlotZoom();
        }

        /// <summary>
        /// Percentages offered by the zoom dialog, largest first.
        /// </summary>
        public override IEnumerable<int> ListZoomDialogPercentages()
        {
            return new List<int> { 1600, 800, 400, 200, 100 };
        }

        /// <summary>
        /// The control is given the new level before the base class handles the change.
        /// </summary>
        protected override void OnZoomChanged(double oldValue, double newValue)
        {
            _plot.ZoomLevel = newValue;
            base.OnZoomChanged(oldValue, newValue);
        }

        #endregion Zoom

        #region IPlotInfoExportable Members

        /// <summary>
        /// Empty when there is no primary value.
        /// </summary>
        public string XAxisTitle 
        {
            get
            {
                string title = string.Empty;
                if (_plotValue != null)
                {
                    title = _plotValue.XAxisTitle;
                }
                return title;
            }
        }

        /// <summary>
        /// Uses the X axis title, then falls back to the first independent descriptor's decorated
        /// name, and returns null when there is neither.
        /// </summary>
        public string IndependentVarName 
        {
            get
            {
                if (!string.IsNullOrEmpty(XAxisTitle))
                    return XAxisTitle;

                if (this._IndependentVariableList != null)
                {
                    foreach (var n in this._IndependentVariableList)
                    {
                        return n.Decorated_name;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Returns the same XML that SaveState stores, without changing the subject.
        /// </summary>
        public string ExportPlotInfo()
        {
            XmlWriterSettings settings = new XmlWriterSettings { Indent = true };
            using (StringWriter sw = new StringWriter())
            {
                using (XmlWriter writer = XmlWriter.Create(sw, settings))
                {
                    SavePlotInfo(writer, this._plot);
                    writer.Flush();
                }
                return sw.ToString();
            }
        }
        #endregion

        /// <summary>
        /// The group belongs to the active window's ribbon, not to this host, so its tabs are
        /// replaced rather than added to. It shows only the ribbons from the last call, with the
        /// first one selected, and nothing happens when the group cannot be found.
        /// </summary>
        private void UpdateContextualRibbonGroup(params RibbonTabItem[] items)
        {
            var plotRibbon = ContextualRibbonGroup;
            if (plotRibbon != null)
            {
                plotRibbon.Tabs.Clear();
                if (items != null)
                {
                    foreach (RibbonTabItem item in items)
                    {
                        plotRibbon.Tabs.Add(item);
                    }
                }
                if (plotRibbon.Tabs.Count > 0)
                {
                    plotRibbon.Tabs[0].IsSelected = true;
                }
            }
        }

    /// <summary>
    /// Expands each '*' mask in _sVarPaths against the current node and returns Points XML for
    /// LoadPlotData, with one Y column per mask. It also reports each mask's unit, the X and Y
    /// units, every mask tried and whether it resolved. A mask containing *,* makes the whole
    /// result empty.
    /// </summary>
    private string GetACMPlotData(string sNodeType, string sPlotName, out Collection<string> sYVarUOMList, out string sXUOM, out string sYUOM, out Collection<string> sVarMaskList, out Collection<int> iVarInfoList)
    {
        Collection<string> sVarNames = new Collection<string>();
        Collection<string> sMaskVarList = new Collection<string>();

        sYVarUOMList = new Collection<string>();
        sXUOM = "";
        sYUOM = "";
        sVarMaskList = new Collection<string>();
        iVarInfoList = new Collection<int>();

        Collection<string> arVarList = new Collection<string>();

        string sXVarPath = _sXVarPath;
        string sYVarPath = _sYVarPath;

        // Example: A.*.T$B.*.P gives two masks.
        string[] arSubstrings = _sVarPaths.Split('$');
        int nStrings = arSubstrings.Length;
        for (int i1 = 0; i1 < nStrings; i1++)
        {
            string strVal = arSubstrings[i1];
            arVarList.Add(strVal);
        }

        Collection<string> xVars = new Collection<string>();
        Collection<string> yVars = new Collection<string>();

        string XBlkparam_checker = string.Empty;
        string YBlkparam_checker = string.Empty;

        // A masked X path is resolved as block parameters first, and as block variables when that
        // gives nothing. The values become X labels, and the last part gives the X unit.
        if (sXVarPath.IndexOf("*") >= 0)
        {
            XBlkparam_checker = EOVariableUtils.GetEOBlockParameters(_sCurrentNodeName, sXVarPath);
            if (string.IsNullOrEmpty(XBlkparam_checker))
            {
                XBlkparam_checker = EOVariableUtils.GetEOBlockVariables(_sCurrentNodeName, sXVarPath);
            }
        }
        // The Loaded handler clears the Y path, so this branch finds no '*' there.
        if (sYVarPath.IndexOf("*") >= 0)
        {
            YBlkparam_checker = EOVariableUtils.GetEOBlockParameters(_sCurrentNodeName, sYVarPath);
            if (string.IsNullOrEmpty(XBlkparam_checker))
            {
                YBlkparam_checker = EOVariableUtils.GetEOBlockVariables(_sCurrentNodeName, sYVarPath);
            }
        }

        if (!string.IsNullOrEmpty(XBlkparam_checker))
        {
            // The resolved text is split on '='. Each part after the first starts with a value
            // ended by a newline, and the second line of the last part is the unit, with '*'
            // meaning none. Example: a=1.5, newline, b=2.0, newline, K gives values 1.5 and 2.0
            // and unit K.
            string[] arrStr = XBlkparam_checker.Split('=');
            int numItems = arrStr.Length;
            string[] dataStr3 = arrStr[numItems - 1].Split('\n');
            if (dataStr3.Length > 1)
            {
                sXUOM = dataStr3[1];
                sXUOM = sXUOM.Trim();
                if (sXUOM == "*")
                {
                    sXUOM = "";
                }
            }
            else
            {
                sXUOM = "";
            }

            {
                int g;
                string blkVal = "";
                for (int i = 1; i < numItems; i++)
                {
                    g = arrStr[i].IndexOf('\n');
                    blkVal = arrStr[i].Substring(0, g);
                    blkVal = blkVal.Trim();
                    xVars.Add(blkVal);
                }
            }
        }

        if (!string.IsNullOrEmpty(YBlkparam_checker))
        {
            // Same parsing as for the X path.
            string[] arrStr = YBlkparam_checker.Split('=');
            int numItems = arrStr.Length;
            string[] dataStr3 = arrStr[numItems - 1].Split('\n');
            if (dataStr3.Length > 1)
            {
                sYUOM = dataStr3[1];
                sYUOM = sYUOM.Trim();
                if (sYUOM == "*")
                {
                    sYUOM = "";
                }
            }
            else
            {
                sYUOM = "";
            }

            {
                int g;
                string blkVal = "";
                for (int i = 1; i < numItems; i++)
                {
                    g = arrStr[i].IndexOf('\n');
                    blkVal = arrStr[i].Substring(0, g);
                    blkVal = blkVal.Trim();
                    yVars.Add(blkVal);
                }
            }
        }

        {
            int i;
            string strVal;
            int k;
            bool isSens = false;
            int isv = 0;

            ArrayList respathlist = new ArrayList();
            ArrayList blk_synlist = new ArrayList();

            for (i = 0; i < arVarList.Count; i++)
            {
                strVal = arVarList[i];
                //cxpt-35227: EOVariableUtils.string.GetXValueString() has problem when index contains double quote
                strVal = strVal.Replace("\"", null);

                //cxpt-35277: Variable with mask "*,*"
                k = strVal.IndexOf("*,*");
                // A *,* mask marks the plot as sensitivity data; otherwise the first '*' is the
                // mask position.
                if (k >= 0)
                {
                    isSens = true;
                }
                else
                {
                    k = strVal.IndexOf('*');
                }

                if (k >= 0)
                {
                    Collection<string> xDataList = new Collection<string>();
                    Collection<string> yDataList = new Collection<string>();

                    // Every mask is listed, and iVarInfoList gets 1 when the mask resolved to
                    // block variables or parameters and 0 when it did not.
                    sVarMaskList.Add(strVal);
                    string blockvariables = EOVariableUtils.GetEOBlockVariables(_sCurrentNodeName, strVal);
                    if (string.IsNullOrEmpty(blockvariables))
                    {
                        blockvariables = EOVariableUtils.GetEOBlockParameters(_sCurrentNodeName, strVal);
                    }

                    if (!string.IsNullOrEmpty(blockvariables))
                    {
                        iVarInfoList.Add(1);
                    }
                    else
                    {
                        iVarInfoList.Add(0);
                    }

                    //To make our life easier, for sensitivity plots, we will be only providing non-sensitive stream information...
                    if (!isSens)
                    {
                        // Each value becomes one point of this mask's Y column, and the mask with
                        // '*' replaced by the zero-based position becomes that point's X path.
                        // Example: mask B.*.P with two values gives B.0.P and B.1.P. A mask that
                        // did not resolve has no '=' and adds nothing.
                        string[] dataXYstr;
                        dataXYstr = blockvariables.Split('=');

                        int numItems = dataXYstr.Length;
                        if (numItems >= 2)
                        {
                            string[] axisInf = dataXYstr[numItems - 1].Split('\n');
                            int numAxis = axisInf.Length;
                            string varUOM = "";

                            if (numAxis > 1)
                            {
                                varUOM = axisInf[1];
                                varUOM = varUOM.Trim();
                                if (varUOM == "*")
                                {
                                    varUOM = "";
                                }
                            }
                            else
                            {
                                varUOM = "";
                            }

                            int j;
                            string strB = "";
                            string tmp3 = "";
                            int ksearch = 0;
                            for (int i1 = 1; i1 < numItems; i1++)
                            {
                                tmp3 = strVal;
                                ksearch = i1 - 1;
                                tmp3 = tmp3.Replace("*", ksearch.ToString());

                                j = dataXYstr[i1].IndexOf('\n');
                                strB = dataXYstr[i1].Substring(0, j);
                                strB = strB.Trim();

                                yDataList.Add(strB);
                                xDataList.Add(tmp3);
                            }

                            // The mask's unit, X paths and values are added together, so position
                            // s refers to the same mask in all three lists.
                            sYVarUOMList.Add(varUOM);
                            respathlist.Add(xDataList);
                            blk_synlist.Add(yDataList);
                        }
                    }
                }
            }

            string XYdata = string.Empty;

            if (isSens)
            {
                XYdata = "";
            }
            else
            {
                try
                {
                    // The first mask sets the number of points, and each mask adds one Y column.
                    // With no expanded mask, respathlist[0] throws, the catch logs it, and the
                    // result stays empty.
                    int numsets = respathlist.Count;
                    isv = ((Collection<string>)(respathlist[0])).Count;
                    XYdata = "";
                    for (int num = 0; num < ((Collection<string>)(respathlist[0])).Count; num++)
                    {
                        XYdata += "<Point XData=\"";

                        // X names from a masked X path are used only when there are exactly as
                        // many as there are points; otherwise each point's X value is its index.
                        if (xVars.Count == ((Collection<string>)(respathlist[0])).Count)
                        {
                            XYdata += System.Security.SecurityElement.Escape(xVars[num]);
                        }
                        else
                        {
                            XYdata += num.ToString();
                        }
                        XYdata += "\" YData=\"";

                        for (int s = 0; s < numsets; s++)
                        {
                            // One value per mask at this point. A mask with fewer values than the
                            // first throws here, and the handler below logs it and returns an
                            // empty result.
                            XYdata += System.Security.SecurityElement.Escape(((Collection<string>)(blk_synlist[s]))[num]);

                            if (s < numsets - 1)
                            {
                                XYdata += " ";
                            }
                        }
                        XYdata += "\" />\n";
                    }

                    // Example: two masks of two points give NumofPoints with npoint 2, nxvar 1 and
                    // nvar 2, Points such as XData 0 and YData "1.5 7", and an XVariables Value of
                    // 1.
                    XYdata = "<NumofPoints npoint=\"" + isv.ToString() + "\" nxvar=\"1\" nvar=\"" + numsets.ToString() + "\" />\n<Points>\n" + XYdata;
                    XYdata += "</Points>\n<XVariables Value=\"1\" />\n";
                }
                catch (Exception ex)
                {
                    LogAndDisplayErrorMessage(ex, false);
                    XYdata = "";
                }
            }
            return XYdata;
        }
    }
    }
}
