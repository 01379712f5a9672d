/*
 * Hosts a SpecPlotControl with a TimeSliderWidget docked below it and feeds the plot from one of
 * two sources chosen by Mode: the strip chart's variables, or the y-axis vectors of the profile
 * plot data. Adding, removing or clearing variables keeps the slider's own variable list in step
 * and rebuilds every plotted series; in profile mode the rebuild goes to
 * UpdateProfilePlotDataSeries instead. Each rebuild ends in InvalidateData, which can defer an
 * unforced refresh while the host window is dragged. Rename, delete and move events rewrite or
 * drop variable paths. Initialize supplies the container; without it renames are ignored and times
 * stay in seconds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.MMControls.Plotting;
using Microsoft.Practices.Composite.UnityExtensions;
using Microsoft.Practices.Unity;

namespace BelneLia.LanroVex.Modules.SpecChemPlot
{
    /// <summary>
    /// The plot of a spec chem plot screen: a strip chart of variables over time, with a time
    /// slider below it, or a profile plot of the vectors of a profile content.
    /// </summary>
    public class SpecChemPlotControl : UserControl
    {
        /// <summary>
        /// Quantity class number handed to the units provider in ConvertToDisplayTime, both to look
        /// up the default display units and to convert from SI.
        /// </summary>
        private const int TimeQuantityClass = 24;

        internal readonly SpecPlotControl plotControl;
        private readonly TimeSliderWidget _timeSlider;
        /// <summary>
        /// Strip chart variables; every change to this collection raises CurvesCollectionChanged
        /// through the handler set in the constructor, and the add, remove and clear methods mirror
        /// each change into the slider's Variables list.
        /// </summary>
        private readonly ObservableCollection<SpecChemPlotVariable> _variables = new ObservableCollection<SpecChemPlotVariable>();
        /// <summary>
        /// One generator for the life of the control, given the colours already in use each time it
        /// picks a colour for a new curve.
        /// </summary>
        private readonly SpecPlotColorGenerator _colorGenerator = new SpecPlotColorGenerator();
        private readonly PlotWindowDraggingMonitor _draggingMonitor;
        /// <summary>
        /// Only used in profile mode; the ProfilePlotData setter keeps the YAxisVectorsChanged
        /// handler attached to the current value only.
        /// </summary>
        private SpecChemProfilePlotData _profilePlotData;

        public SpecChemPlotControl()
        {
            plotControl = new SpecPlotControl();
            _timeSlider = new TimeSliderWidget { Height = 60 };
            _timeSlider.TimeWindowChanged += TimeSlider_TimeWindowChanged;
            var panel = new DockPanel();
            // The slider is added first and docked to the bottom, so the plot, added last, fills
            // the remaining space under DockPanel's default LastChildFill.
            DockPanel.SetDock(_timeSlider, Dock.Bottom);
            panel.Children.Add(_timeSlider);
            panel.Children.Add(plotControl);
            Content = panel;

            ChartUpdateBehavior = new RuntimeChartUpdateBehavior(this);
            plotControl.DefaultContextMenuOpening += (sender, args) => ContextMenuHelper.OnDefaultContextMenuOpening(args);
            // InvalidateData asks this monitor whether the window is moving; the monitor is told
            // once the plot has loaded.
            _draggingMonitor = new PlotWindowDraggingMonitor(this);
            Loaded += (sender, args) => _draggingMonitor.OnPlotLoaded();
            _variables.CollectionChanged += (sender, args) => OnCurvesCollectionChanged();
        }

        #region Properties

        public IUnityContainer UnityContainer { get; private set; }

        public RuntimeChartUpdateBehavior ChartUpdateBehavior { get; private set; }

        private SpecChemPlotContextMenuHelper _contextMenuHelper;

        /// <summary>The commands of the plot's context menu, made on first use.</summary>
        public SpecChemPlotContextMenuHelper ContextMenuHelper
        {
            get { return _contextMenuHelper ?? (_contextMenuHelper = new SpecChemPlotContextMenuHelper(this)); }
        }

        public SpecChemPlotMode Mode
        {
            get { return (SpecChemPlotMode)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }

        public string UniqueId
        {
            get { return (string)GetValue(UniqueIdProperty); }
            set { SetValue(UniqueIdProperty, value); }
        }

        public string NodePath { get; set; }

        public string HierarchyContext { get; set; }

        public bool IsBatchSep { get; set; }

        public bool IsBuiltInBatchSepPlot { get; set; }

        public bool IsPreDefinedPlot { get; set; }

        public bool IsPreDefinedControllersPlot { get; set; }

        public bool IsPlotRecordUnSaved
        {
            get { return (bool)GetValue(IsPlotRecordUnSavedProperty); }
            set { SetValue(IsPlotRecordUnSavedProperty, value); }
        }

        public bool ShowTitle
        {
            get { return (bool)GetValue(ShowTitleProperty); }
            set { SetValue(ShowTitleProperty, value); }
        }

        public bool ShowLegend
        {
            get { return (bool)GetValue(ShowLegendProperty); }
            set { SetValue(ShowLegendProperty, value); }
        }

        public bool ShowHorizontalGridLines
        {
            get { return (bool)GetValue(ShowHorizontalGridLinesProperty); }
            set { SetValue(ShowHorizontalGridLinesProperty, value); }
        }

        public bool ShowVerticalGridLines
        {
            get { return (bool)GetValue(ShowVerticalGridLinesProperty); }
            set { SetValue(ShowVerticalGridLinesProperty, value); }
        }

        public double ZoomFactor
        {
            get { return (double)GetValue(ZoomFactorProperty); }
            set { SetValue(ZoomFactorProperty, value); }
        }

        public double MinimumZoomFactor
        {
            get { return (double)GetValue(MinimumZoomFactorProperty); }
            set { SetValue(MinimumZoomFactorProperty, value); }
        }

        public double MaximumZoomFactor
        {
            get { return (double)GetValue(MaximumZoomFactorProperty); }
            set { SetValue(MaximumZoomFactorProperty, value); }
        }

        public bool IsZoomable
        {
            get { return (bool)GetValue(IsZoomableProperty); }
            set { SetValue(IsZoomableProperty, value); }
        }

        /// <summary>
        /// Whether each axis group gets a Y axis of its own; kept by the plot's attributes.
        /// </summary>
        public bool ShowMultipleYAxes
        {
            // The setter forces a full refresh even when the value is unchanged.
            get { return plotControl.PlotAttributes.ShowMultipleYAxes; }
            set
            {
                plotControl.PlotAttributes.ShowMultipleYAxes = value;
                InvalidateData(true);
            }
        }

        /// <summary>
        /// The plot shows curves (not a table of values).
        /// </summary>
        public bool IsInPlotMode
        {
            get { return plotControl.DisplayMode == SpecPlotDisplayMode.PlotMode; }
        }

        /// <summary>
        /// The data of a profile plot; setting it rebuilds the plotted series.
        /// </summary>
        public SpecChemProfilePlotData ProfilePlotData
        {
            get { return _profilePlotData; }
            set
            {
                // The handler is detached from the old content before the new value is attached,
                // so a replaced profile no longer triggers rebuilds; assigning null, as OnClosed
                // does, only detaches and then, in profile mode, leaves the series cleared.
                if (_profilePlotData != null)
                {
                    _profilePlotData.Content.YAxisVectorsChanged -= ProfileContent_YAxisVectorsChanged;
                }
                _profilePlotData = value;
                if (_profilePlotData != null)
                {
                    _profilePlotData.Content.YAxisVectorsChanged += ProfileContent_YAxisVectorsChanged;
                }
                UpdateProfilePlotDataSeries();
            }
        }

        /// <summary>
        /// The variables of a strip chart.
        /// </summary>
        public IEnumerable<SpecChemPlotVariable> AllVariables
        {
            get { return _variables; }
        }

        /// <summary>
        /// The curves of the current mode, shown or hidden.
        /// </summary>
        public IEnumerable<ISpecChemPlotCurve> AllCurves
        {
            get
            {
                if (Mode == SpecChemPlotMode.ProfilePlot)
                {
                    // Profile mode with no data yields an empty sequence; otherwise a new list
                    // copy of the vectors is returned, so a caller iterating it is not disturbed
                    // by later changes to the source collection.
                    return _profilePlotData == null
                        ? Enumerable.Empty<ISpecChemPlotCurve>()
                        : _profilePlotData.Content.YAxisVectors.Cast<ISpecChemPlotCurve>().ToList();
                }
                return _variables.Cast<ISpecChemPlotCurve>().ToList();
            }
        }

        /// <summary>
        /// The curves that are shown.
        /// </summary>
        public IEnumerable<ISpecChemPlotCurve> DisplayedCurves
        {
            // The filter runs on each read, so the result reflects visibility at that moment.
            get { return AllCurves.Where(curve => curve.IsVisible).ToList(); }
        }

        /// <summary>
        /// The time of the profile shown, in display time units.
        /// </summary>
        public double? CurrentProfilePlotTime
        {
            get { return (double?)GetValue(CurrentProfilePlotTimeProperty); }
            set { SetValue(CurrentProfilePlotTimeProperty, value); }
        }

        /// <summary>
        /// The times a profile can be shown for: the whole time window of the slider.
        /// </summary>
        public SpecPlotValueRange ProfilePlotTimesRange
        {
            // Null while the slider holds no records; otherwise the whole extent of the plot data,
            // not the zoomed time window.
            get { return _timeSlider.PlotRecordsCount > 0 ? plotControl.PlotData.ExtentRange : null; }
        }

        #endregion

        #region Events

        public event EventHandler UniqueIdChanged;

        public event EventHandler IsPlotRecordUnSavedChanged;

        public event EventHandler CurvesCollectionChanged;

        #endregion

        #region Methods

        public void Initialize(IUnityContainer container)
        {
            UnityContainer = container;
            // Variables added before Initialize got the container as it stood then, possibly null,
            // so each is given it here.
            foreach (var variable in _variables)
            {
                variable.UnityContainer = container;
            }
            // Applies slider visibility for the current Mode, because the Mode callback runs only
            // when the value changes from its StripChart default.
            UpdateTimeSliderVisibility();
        }

        public void AddVariable(SpecChemPlotVariable variable)
        {
            // Null and a variable already on the plot are ignored, so the same variable is never
            // listed twice.
            if (variable == null || _variables.Contains(variable))
            {
                return;
            }
            variable.UnityContainer = UnityContainer;
            _variables.Add(variable);
            _timeSlider.Variables.Add(variable);
            // Every add rebuilds all series, not just the new one.
            RefreshPlottingCurves();
        }

        /// <summary>
        /// Takes a variable off the plot; marks the plot unsaved when asked to.
        /// </summary>
        public void RemoveVariable(SpecChemPlotVariable variable, bool markUnsaved)
        {
            // Remove returns false for a variable that is not on the plot, which then leaves the
            // slider, the series and the unsaved flag untouched.
            if (variable == null || !_variables.Remove(variable))
            {
                return;
            }
            _timeSlider.Variables.Remove(variable);
            RefreshPlottingCurves();
            if (markUnsaved)
            {
                IsPlotRecordUnSaved = true;
            }
        }

        public void ClearVariables()
        {
            // Clear raises a single collection change, so CurvesCollectionChanged fires once for
            // the whole list.
            _variables.Clear();
            _timeSlider.Variables.Clear();
            RefreshPlottingCurves();
        }

        /// <summary>
        /// Rebuilds the plotted series from the visible curves of the current mode.
        /// </summary>
        public void RefreshPlottingCurves()
        {
            // In profile mode the variables are not plotted at all; the profile data supplies the
            // series.
            if (Mode == SpecChemPlotMode.ProfilePlot)
            {
                UpdateProfilePlotDataSeries();
                return;
            }
            var seriesCollection = plotControl.PlotData.DataSeriesCollection;
            // The series are rebuilt from scratch, and hidden variables get no series.
            seriesCollection.Clear();
            var usedColors = new List<Color>();
            foreach (var variable in _variables.Where(v => v.IsVisible))
            {
                // A variable without a line colour takes the generator's next colour for both line
                // and symbol, chosen with the colours of the earlier visible variables in this
                // pass; the colour is stored on the variable, so later rebuilds keep it.
                if (variable.CurveFormat.LineColor == null)
                {
                    variable.CurveFormat.LineColor = variable.CurveFormat.SymbolColor = _colorGenerator.Next(usedColors);
                }
                usedColors.Add(variable.CurveFormat.LineColor.Value);
                var series = new SpecPlotDataSeries { Tag = variable, CurveFormat = variable.CurveFormat };
                // Name and axis group bind to the variable, range and axis type to its
                // YAxisAttribute, all one-way by the helper's default, so later changes there
                // reach the series without another rebuild.
                series.SetBinding(SpecPlotDataSeries.NameProperty, variable, SpecChemPlotVariableBase.ResolvedDisplayNameProperty.Name);
                series.SetBinding(SpecPlotDataSeries.AxisGroupProperty, variable, SpecChemPlotVariable.ResolvedAxisGroupProperty.Name);
                series.SetBinding(SpecPlotDataSeries.AutoAdjustRangeProperty, variable.YAxisAttribute, SpecChemPlotYAxisAttributes.AutoAdjustYAxisRangeProperty.Name);
                series.SetBinding(SpecPlotDataSeries.YAxisRangeProperty, variable.YAxisAttribute, SpecChemPlotYAxisAttributes.YAxisRangeProperty.Name);
                series.SetBinding(SpecPlotDataSeries.AxisTypeProperty, variable.YAxisAttribute, SpecChemPlotYAxisAttributes.AxisTypeProperty.Name);
                seriesCollection.Add(series);
            }
            InvalidateData(true);
        }

        /// <summary>
        /// Rebuilds the plotted series from the profile plot data.
        /// </summary>
        public void UpdateProfilePlotDataSeries()
        {
            // Outside profile mode this does nothing, so change events from a profile content
            // cannot clear a strip chart's series.
            if (Mode != SpecChemPlotMode.ProfilePlot)
            {
                return;
            }
            var seriesCollection = plotControl.PlotData.DataSeriesCollection;
            seriesCollection.Clear();
            if (_profilePlotData != null)
            {
                // The plot's record count becomes the number of X axis points of the profile.
                plotControl.PlotData.RecordsCount = _profilePlotData.XAxisPointsNumber;
                plotControl.PlotData.YAxisTitle = _profilePlotData.ResolvedYAxisName;
                // Colours already fixed on vectors are collected first and handed to
                // CreateDataSeries together with the generator for colouring the rest.
                var usedColors = _profilePlotData.Content.YAxisVectors
                    .Where(v => v.CurveFormat.LineColor != null)
                    .Select(v => v.CurveFormat.LineColor.Value)
                    .ToList();
                foreach (var series in _profilePlotData.CreateDataSeries(_colorGenerator, usedColors))
                {
                    seriesCollection.Add(series);
                }
            }
            // Raised here by hand, because profile vectors do not pass through the variables
            // collection whose event raises it otherwise.
            OnCurvesCollectionChanged();
            InvalidateData(true);
        }

        /// <summary>
        /// Points the variables of a batch separation plot at the record that UniqueId names.
        /// </summary>
        public void UpdateCxsPathUsingUniqueId()
        {
            if (string.IsNullOrWhiteSpace(UniqueId))
            {
                return;
            }
            string recordPath = CxsPathHelper.GetBatchSepHierarchyPath(UniqueId);
            foreach (var variable in _variables)
            {
                // A variable is repointed only when it has a defined variable ID and the record
                // path is not blank; the others keep their CxsPath, and the record path is joined
                // with the ID before the prefix is ensured.
                if (!string.IsNullOrWhiteSpace(variable.DefinedVariableId) && !string.IsNullOrWhiteSpace(recordPath))
                {
                    variable.CxsPath = CxsPathHelper.EnsurePrefix(CxsPathHelper.JoinPath(recordPath, variable.DefinedVariableId));
                }
            }
            RefreshPlottingCurves();
        }

        /// <summary>
        /// Refreshes the plotted values. While the host window is being dragged the refresh waits
        /// until the move ends, unless forced.
        /// </summary>
        public void InvalidateData(bool force)
        {
            // An unforced refresh during a drag only sets IsDataInvalidFlag and returns; every
            // call in this class passes true, so only outside callers are deferred.
            if (!force && _draggingMonitor.IsMoving)
            {
                _draggingMonitor.IsDataInvalidFlag = true;
                return;
            }
            // Both the plot and the slider are refreshed, since each shows the same variables.
            plotControl.PlotData.InvalidateData();
            _timeSlider.InvalidateData();
        }

        public void OnClosed()
        {
            // Setting ProfilePlotData to null also detaches the handler from the profile content.
            ClearVariables();
            ProfilePlotData = null;
        }

        public void OnObjectRenameEvent(ObjectRenameEventArgs args)
        {
            // Without a container the rename is ignored for the profile content and the variables
            // alike.
            if (args == null || UnityContainer == null)
            {
                return;
            }
            if (_profilePlotData != null)
            {
                _profilePlotData.Content.OnObjectRenamed(UnityContainer, args.OldName, args.NewName);
            }
            foreach (var variable in _variables)
            {
                variable.CxsPath = RenamePath(variable.CxsPath, args.OldName, args.NewName);
            }
        }

        public void OnObjectDeleteEvent(ObjectDeleteEventArgs args)
        {
            if (args == null)
            {
                return;
            }
            // ToList takes a snapshot so RemoveVariable can change the collection during the loop;
            // removals caused by deletes do not mark the plot unsaved.
            foreach (var variable in _variables.Where(v => !v.IsOwnerRecordStillExisting()).ToList())
            {
                RemoveVariable(variable, false);
            }
            if (_profilePlotData != null && UnityContainer != null)
            {
                _profilePlotData.Content.CheckChanges(UnityContainer);
            }
        }

        public void OnMoveSelectionEvent(MoveSelectionEventArgs args)
        {
            if (args == null || args.MovedBlocks == null)
            {
                return;
            }
            // Each moved block is renamed from its simple name to that name under the target
            // hierarchy; for example simple name B1 with target H1 gives the rename B1 to H1.B1,
            // and an empty target keeps B1.
            foreach (string oldNodePath in args.MovedBlocks.Keys.Where(p => !string.IsNullOrWhiteSpace(p)).ToList())
            {
                string oldSimpleName = CxsPathHelper.GetPlotNodeSimplePath(oldNodePath);
                string newNodePath = string.IsNullOrEmpty(args.TargetHierarchy) ? oldSimpleName : args.TargetHierarchy + "." + oldSimpleName;
                OnObjectRenameEvent(new ObjectRenameEventArgs("BrowserNode", oldSimpleName, newNodePath, null));
            }
        }

        /// <summary>
        /// Converts a time in seconds to the display time unit.
        /// </summary>
        public double ConvertToDisplayTime(double seconds)
        {
            // Without a container or a registered provider the seconds are returned unchanged, and
            // a null conversion result falls back to seconds as well.
            var provider = UnityContainer == null ? null : UnityContainer.TryResolve<IAdbUnitsProvider>();
            if (provider == null)
            {
                return seconds;
            }
            var units = provider.GetDefaultDisplayUnits(TimeQuantityClass);
            return provider.ConvertFromSI(TimeQuantityClass, seconds, units) ?? seconds;
        }

        private static string RenamePath(string path, string oldName, string newName)
        {
            if (string.IsNullOrWhiteSpace(path) || string.IsNullOrWhiteSpace(oldName) || string.IsNullOrWhiteSpace(newName))
            {
                return path;
            }
            // Only the first occurrence with a dot on each side is replaced, compared ignoring
            // case; for example "A.B1.C" with old "b1" and new "X" finds index 1 and gives "A" +
            // ".X." + "C", that is "A.X.C", while a name at the very start or end of the path
            // lacks one of its dots and is left as it is.
            var oldSegment = "." + oldName + ".";
            var index = path.IndexOf(oldSegment, StringComparison.InvariantCultureIgnoreCase);
            if (index < 0)
            {
                return path;
            }
            return path.Substring(0, index) + "." + newName + "." + path.Substring(index + oldSegment.Length);
        }

        /// <summary>
        /// The time slider belongs to the strip chart only.
        /// </summary>
        private void UpdateTimeSliderVisibility()
        {
            _timeSlider.Visibility = Mode == SpecChemPlotMode.StripChart ? Visibility.Visible : Visibility.Collapsed;
        }

        private void OnCurvesCollectionChanged()
        {
            CurvesCollectionChanged?.Invoke(this, EventArgs.Empty);
        }

        private void ProfileContent_YAxisVectorsChanged(object sender, EventArgs e)
        {
            UpdateProfilePlotDataSeries();
        }

        private void TimeSlider_TimeWindowChanged(object sender, TimeSliderTimeWindowChangedEventArgs e)
        {
            // A null or invalid window is ignored, so the plot keeps its previous zoom range.
            if (e.NewTimeWindow != null && e.NewTimeWindow.IsValid)
            {
                plotControl.PlotData.ZoomRange = e.NewTimeWindow;
            }
        }

        #endregion

        #region Dependency properties

        /// <summary>
        /// A change of Mode only updates slider visibility; this callback does not rebuild the
        /// series.
        /// </summary>
        public static readonly DependencyProperty ModeProperty =
            DependencyProperty.Register("Mode", typeof(SpecChemPlotMode), typeof(SpecChemPlotControl),
                new PropertyMetadata(SpecChemPlotMode.StripChart, (d, e) => ((SpecChemPlotControl)d).UpdateTimeSliderVisibility()));

        /// <summary>
        /// Raises UniqueIdChanged with the control as sender on each change of value; it does not
        /// call UpdateCxsPathUsingUniqueId itself.
        /// </summary>
        public static readonly DependencyProperty UniqueIdProperty =
            DependencyProperty.Register("UniqueId", typeof(string), typeof(SpecChemPlotControl),
                new PropertyMetadata((d, e) => ((SpecChemPlotControl)d).UniqueIdChanged?.Invoke(d, EventArgs.Empty)));

        /// <summary>
        /// Raises IsPlotRecordUnSavedChanged only when the flag actually changes, so setting true
        /// twice notifies once.
        /// </summary>
        public static readonly DependencyProperty IsPlotRecordUnSavedProperty =
            DependencyProperty.Register("IsPlotRecordUnSaved", typeof(bool), typeof(SpecChemPlotControl),
                new PropertyMetadata(false, (d, e) => ((SpecChemPlotControl)d).IsPlotRecordUnSavedChanged?.Invoke(d, EventArgs.Empty)));

        public static readonly DependencyProperty ShowTitleProperty =
            DependencyProperty.Register("ShowTitle", typeof(bool), typeof(SpecChemPlotControl), new PropertyMetadata(true));

        public static readonly DependencyProperty ShowLegendProperty =
            DependencyProperty.Register("ShowLegend", typeof(bool), typeof(SpecChemPlotControl), new PropertyMetadata(true));

        public static readonly DependencyProperty ShowHorizontalGridLinesProperty =
            DependencyProperty.Register("ShowHorizontalGridLines", typeof(bool), typeof(SpecChemPlotControl), new PropertyMetadata(true));

        public static readonly DependencyProperty ShowVerticalGridLinesProperty =
            DependencyProperty.Register("ShowVerticalGridLines", typeof(bool), typeof(SpecChemPlotControl), new PropertyMetadata(true));

        /// <summary>
        /// The defaults are zoom 1 with bounds 0.25 and 4; these are three separate values, and
        /// nothing registered here ties one to the others.
        /// </summary>
        public static readonly DependencyProperty ZoomFactorProperty =
            DependencyProperty.Register("ZoomFactor", typeof(double), typeof(SpecChemPlotControl), new PropertyMetadata(1.0));

        public static readonly DependencyProperty MinimumZoomFactorProperty =
            DependencyProperty.Register("MinimumZoomFactor", typeof(double), typeof(SpecChemPlotControl), new PropertyMetadata(0.25));

        public static readonly DependencyProperty MaximumZoomFactorProperty =
            DependencyProperty.Register("MaximumZoomFactor", typeof(double), typeof(SpecChemPlotControl), new PropertyMetadata(4.0));

        public static readonly DependencyProperty IsZoomableProperty =
            DependencyProperty.Register("IsZoomable", typeof(bool), typeof(SpecChemPlotControl), new PropertyMetadata(true));

        /// <summary>
        /// Registered without metadata, so the default is null, meaning no profile time chosen yet.
        /// </summary>
        public static readonly DependencyProperty CurrentProfilePlotTimeProperty =
            DependencyProperty.Register("CurrentProfilePlotTime", typeof(double?), typeof(SpecChemPlotControl));

        #endregion

    }
}
