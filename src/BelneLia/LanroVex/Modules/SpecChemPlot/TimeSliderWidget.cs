/*
 * A WPF control that draws a small overview plot of the chosen variables and lets the user drag a
 * highlighted window over it to pick a range of x values. The plot gets its x and y values on
 * demand by raising XAxisDataQueried and YAxisDataQueried, so the host supplies the data. Changes
 * to PlotRecordsCount, MinPlotWindowSize or the control's size rebuild the tick labels and move
 * the window panel. Dragging the left, right or middle button goes through MouseDragHelper, which
 * turns pixel positions into values and writes TimeWindow. The TimeWindow callback then moves the
 * panel and raises TimeWindowChanged. Every position-to-value mapping uses the plot's extent range
 * and the width of gridBackground, so both must be valid before anything moves.
 */
namespace BelneLia.LanroVex.Modules.SpecChemPlot
{
    #region using directives

    using BelneLia.LanroVex.Localization;
    using BelneLia.LanroVex.MMControls.Plotting;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Media;

    #endregion using directives

    ///
    /// Interaction logic for TimeSliderWidget.xaml
    ///
    public partial class TimeSliderWidget : UserControl
    {
        #region Dependency Properties

        public static readonly DependencyProperty SliderButtonWidthProperty =
            DependencyProperty.Register(
                "SliderButtonWidth",
                typeof(double),
                typeof(TimeSliderWidget),
                new PropertyMetadata(6.0));

        public static readonly DependencyProperty SliderBorderSizeProperty =
            DependencyProperty.Register(
                "SliderBorderSize",
                typeof(double),
                typeof(TimeSliderWidget),
                new PropertyMetadata(1.0));

        public static readonly DependencyProperty SliderBorderBrushProperty =
            DependencyProperty.Register(
                "SliderBorderBrush",
                typeof(Brush),
                typeof(TimeSliderWidget),
                new PropertyMetadata(Brushes.LightBlue));

        /// <summary>
        /// The metadata gives only a callback, so the default is 0, which keeps the window panel
        /// hidden until the host sets a count above 1. WPF calls OnPlotRecordsCountChanged only
        /// when the value actually changes.
        /// </summary>
        public static readonly DependencyProperty PlotRecordsCountProperty =
            DependencyProperty.Register(
                "PlotRecordsCount",
                typeof(int),
                typeof(TimeSliderWidget),
                new PropertyMetadata(OnPlotRecordsCountPropertyChanged));

        /// <summary>
        /// Holds the selected range in data (x) units, not pixels, and defaults to null. Drags
        /// replace it with a new range object, and the callback moves the panel and raises
        /// TimeWindowChanged.
        /// </summary>
        public static readonly DependencyProperty TimeWindowProperty =
            DependencyProperty.Register(
                "TimeWindow",
                typeof(SpecPlotValueRange),
                typeof(TimeSliderWidget),
                new PropertyMetadata(OnTimeWindowPropertyChanged));

        /// <summary>
        /// Passed to TimeSliderLabelHelper.CalculateSliderLabels as the minimum pixel width per
        /// tick label, so a larger value yields fewer labels.
        /// </summary>
        public static readonly DependencyProperty MinLabelWidthProperty =
            DependencyProperty.Register(
                "MinLabelWidth",
                typeof(double),
                typeof(TimeSliderWidget),
                new PropertyMetadata(80.0));

        /// <summary>
        /// Defaults to 0.0. The callback copies the value into the plot data's MinWindowSize and
        /// redoes the layout.
        /// </summary>
        public static readonly DependencyProperty MinPlotWindowSizeProperty =
            DependencyProperty.Register(
                "MinPlotWindowSize",
                typeof(double),
                typeof(TimeSliderWidget),
                new FrameworkPropertyMetadata(OnMinPlotWindowSizePropertyChanged));

        /// <summary>
        /// Written only by UpdateTotalTimeText in the form "caption: time unit", and set to null
        /// when there are no records.
        /// </summary>
        public static readonly DependencyProperty TotalTimeTextProperty =
            DependencyProperty.Register(
                "TotalTimeText",
                typeof(string),
                typeof(TimeSliderWidget));

        /// <summary>
        /// No callback is registered, so a new unit shows in TotalTimeText only after the next
        /// UpdateLabels or UpdateTotalTimeText run.
        /// </summary>
        public static readonly DependencyProperty DisplayedTimeUnitProperty =
            DependencyProperty.Register(
                "DisplayedTimeUnit",
                typeof(string),
                typeof(TimeSliderWidget));

        #endregion Dependency Properties

        #region Constructor

        /// <summary>
        /// InitializeComponent must run first, because the slider buttons and plotControl it
        /// creates are used right after. Each of the three buttons gets a down, move and up
        /// handler, and only the alignment value passed on mouse down tells the drag helper which
        /// button is moving.
        /// </summary>
        public TimeSliderWidget()
        {
            InitializeComponent();
            this.Variables = new ObservableCollection<SpecChemPlotVariable>();
            this.Variables.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(Variables_CollectionChanged);
            this.leftSliderButton.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(leftSliderButton_PreviewMouseLeftButtonDown);
            this.leftSliderButton.PreviewMouseMove += new MouseEventHandler(leftSliderButton_PreviewMouseMove);
            this.leftSliderButton.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(leftSliderButton_PreviewMouseLeftButtonUp);
            this.rightSliderButton.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(rightSliderButton_PreviewMouseLeftButtonDown);
            this.rightSliderButton.PreviewMouseMove += new MouseEventHandler(rightSliderButton_PreviewMouseMove);
            this.rightSliderButton.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(rightSliderButton_PreviewMouseLeftButtonUp);
            this.middleSliderButton.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(middleSliderButton_PreviewMouseLeftButtonDown);
            this.middleSliderButton.PreviewMouseMove += new MouseEventHandler(middleSliderButton_PreviewMouseMove);
            this.middleSliderButton.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(middleSliderButton_PreviewMouseLeftButtonUp);
            InitializePlotControl();
        }

        #endregion Constructor

        #region MouseDragHelper

        /// <summary>
        /// Its state is static, so one drag is tracked at a time for all widgets, and a non-null
        /// _parentWidget marks a drag in progress. Mouse down records the pointer x and the panel's
        /// original edges. Each later move recomputes the window from those originals plus the
        /// total offset since mouse down, so movement is not summed step by step and no drift
        /// builds up.
        /// </summary>
        private static class MouseDragHelper
        {
            /// <summary>
            /// Null when no drag is active. DoMouseMove and DoMouseUp then do nothing.
            /// </summary>
            private static TimeSliderWidget _parentWidget;
            /// <summary>
            /// Left moves only the left edge, Right moves only the right edge, and any other value
            /// shifts the whole window.
            /// </summary>
            private static HorizontalAlignment _targetButtonType;
            /// <summary>
            /// Pointer x at mouse down, in gridBackground coordinates and already clamped to its
            /// width.
            /// </summary>
            private static double _downPosition;
            /// <summary>
            /// Panel geometry taken at mouse down. The left edge is read from Margin.Left because
            /// UpdateWindowPanel positions the panel through its left margin.
            /// </summary>
            private static double _originalPanelLeft, _originalPanelRight, _originalPanelWidth;

            private static FrameworkElement LeftButton { get { return _parentWidget.leftSliderButton; } }
            private static FrameworkElement RightButton { get { return _parentWidget.rightSliderButton; } }
            private static FrameworkElement MiddleButton { get { return _parentWidget.middleSliderButton; } }
            private static FrameworkElement TimeWindowPanel { get { return _parentWidget.gridWindow; } }
            /// <summary>
            /// Every x position is measured against gridBackground, and its ActualWidth is the full
            /// pixel scale for value conversion.
            /// </summary>
            private static FrameworkElement Coordinator { get { return _parentWidget.gridBackground; } }

            private static FrameworkElement TargetButton
            {
                get
                {
                    if (_targetButtonType == HorizontalAlignment.Left)
                    {
                        return LeftButton;
                    }
                    else if (_targetButtonType == HorizontalAlignment.Right)
                    {
                        return RightButton;
                    }
                    else
                    {
                        return MiddleButton;
                    }
                }
            }

            /// <summary>
            /// Smallest panel width an edge drag may leave. With two 6 px buttons, the edges must
            /// stay more than 12 px apart.
            /// </summary>
            private static double SliderButtonsMargin { get { return LeftButton.ActualWidth + RightButton.ActualWidth; } }

            /// <summary>
            /// Capturing the mouse on the pressed button keeps its preview move and up events
            /// arriving while the pointer is outside the button. Those events are what drive
            /// DoMouseMove and DoMouseUp.
            /// </summary>
            public static void DoMouseDown(TimeSliderWidget parentWidget, HorizontalAlignment targetButtonType)
            {
                _parentWidget = parentWidget;
                _targetButtonType = targetButtonType;
                _downPosition = GetMousePosition();
                _originalPanelLeft = TimeWindowPanel.Margin.Left;
                _originalPanelWidth = TimeWindowPanel.ActualWidth;
                _originalPanelRight = _originalPanelLeft + _originalPanelWidth;
                TargetButton.CaptureMouse();
            }

            /// <summary>
            /// Preview move events fire whenever the pointer crosses a button, even with no button
            /// pressed. The null check ignores those.
            /// </summary>
            public static void DoMouseMove()
            {
                if (_parentWidget != null)
                {
                    MoveToNewPosition();
                }
            }

            /// <summary>
            /// Applies the final position once more, releases capture and clears _parentWidget to
            /// end the drag.
            /// </summary>
            public static void DoMouseUp()
            {
                if (_parentWidget != null)
                {
                    MoveToNewPosition();
                    if (TargetButton.IsMouseCaptured)
                    {
                        TargetButton.ReleaseMouseCapture();
                    }
                    _parentWidget = null;
                }
            }

            /// <summary>
            /// With the panel at 100..300 and a 12 px button margin, dragging the left button by
            /// -30 gives 70..300. An offset of +195 gives 295, and since 300 is not greater than
            /// 307 nothing is written, so the window stays at its last accepted size. In a middle
            /// drag on a 500 px background with a 200 px panel, an offset of +250 gives 350, which
            /// is clamped to 300, so the window becomes 300..500.
            /// </summary>
            private static void MoveToNewPosition()
            {
                double offset = GetMousePosition() - _downPosition;
                if (_targetButtonType == HorizontalAlignment.Left)
                {
                    double newValue = _originalPanelLeft + offset;
                    if (_originalPanelRight > newValue + SliderButtonsMargin)
                    {
                        UpdateTimeWindow(newValue, _originalPanelRight);
                    }
                }
                else if (_targetButtonType == HorizontalAlignment.Right)
                {
                    double newValue = _originalPanelRight + offset;
                    if (newValue > _originalPanelLeft + SliderButtonsMargin)
                    {
                        UpdateTimeWindow(_originalPanelLeft, newValue);
                    }
                }
                else
                {
                    double newValue = _originalPanelLeft + offset;
                    if (newValue < 0)
                    {
                        newValue = 0;
                    }
                    if (newValue > Coordinator.ActualWidth - _originalPanelWidth)
                    {
                        newValue = Coordinator.ActualWidth - _originalPanelWidth;
                    }
                    UpdateTimeWindow(newValue, newValue + _originalPanelWidth);
                }
            }

            /// <summary>
            /// Only TimeWindow is assigned here. Its property callback moves the panel and raises
            /// TimeWindowChanged, so the panel follows the drag through the property.
            /// </summary>
            private static void UpdateTimeWindow(double leftPosition, double rightPosition)
            {
                double leftValue = _parentWidget.PositionToValue(leftPosition);
                double rightValue = _parentWidget.PositionToValue(rightPosition);
                _parentWidget.TimeWindow = new SpecPlotValueRange(leftValue, rightValue);
            }

            /// <summary>
            /// Clamps the pointer into [0, ActualWidth], so dragging past either end acts as if the
            /// pointer stopped at that edge.
            /// </summary>
            private static double GetMousePosition()
            {
                double position = Mouse.GetPosition(Coordinator).X;
                if (position < 0)
                {
                    position = 0;
                }
                if (position > Coordinator.ActualWidth)
                {
                    position = Coordinator.ActualWidth;
                }
                return position;
            }
        }

        #endregion MouseDragHelper

        #region Properties

        public double SliderButtonWidth
        {
            get { return (double)GetValue(SliderButtonWidthProperty); }
            set { SetValue(SliderButtonWidthProperty, value); }
        }

        public double SliderBorderSize
        {
            get { return (double)GetValue(SliderBorderSizeProperty); }
            set { SetValue(SliderBorderSizeProperty, value); }
        }

        public Brush SliderBorderBrush
        {
            get { return (Brush)GetValue(SliderBorderBrushProperty); }
            set { SetValue(SliderBorderBrushProperty, value); }
        }

        public int PlotRecordsCount
        {
            get { return (int)GetValue(PlotRecordsCountProperty); }
            set { SetValue(PlotRecordsCountProperty, value); }
        }

        public double MinLabelWidth
        {
            get { return (double)GetValue(MinLabelWidthProperty); }
            set { SetValue(MinLabelWidthProperty, value); }
        }

        public SpecPlotValueRange TimeWindow
        {
            get { return (SpecPlotValueRange)GetValue(TimeWindowProperty); }
            set { SetValue(TimeWindowProperty, value); }
        }

        public double MinPlotWindowSize
        {
            get { return (double)GetValue(MinPlotWindowSizeProperty); }
            set { SetValue(MinPlotWindowSizeProperty, value); }
        }

        public string TotalTimeText
        {
            get { return (string)GetValue(TotalTimeTextProperty); }
            set { SetValue(TotalTimeTextProperty, value); }
        }

        public string DisplayedTimeUnit
        {
            get { return (string)GetValue(DisplayedTimeUnitProperty); }
            set { SetValue(DisplayedTimeUnitProperty, value); }
        }

        /// <summary>
        /// Created once in the constructor, and the private setter keeps that instance. Adding or
        /// removing items syncs the plot's data series through UpdateDataSeries.
        /// </summary>
        public ObservableCollection<SpecChemPlotVariable> Variables { get; private set; }

        #endregion Properties

        #region Event Handlers

        /// <summary>
        /// The nine handlers below only forward to MouseDragHelper, passing the alignment that
        /// names the pressed button.
        /// </summary>
        private void leftSliderButton_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MouseDragHelper.DoMouseDown(this, HorizontalAlignment.Left);
        }

        private void leftSliderButton_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            MouseDragHelper.DoMouseMove();
        }

        private void leftSliderButton_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MouseDragHelper.DoMouseUp();
        }

        private void rightSliderButton_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MouseDragHelper.DoMouseDown(this, HorizontalAlignment.Right);
        }

        private void rightSliderButton_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            MouseDragHelper.DoMouseMove();
        }

        private void rightSliderButton_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MouseDragHelper.DoMouseUp();
        }

        private void middleSliderButton_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MouseDragHelper.DoMouseDown(this, HorizontalAlignment.Center);
        }

        private void middleSliderButton_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            MouseDragHelper.DoMouseMove();
        }

        private void middleSliderButton_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MouseDragHelper.DoMouseUp();
        }

        #endregion Event Handlers

        #region SliderData

        private void Variables_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            this.UpdateDataSeries();
        }

        /// <summary>
        /// Syncs the plot's series with Variables by matching each series' Tag. The first pass
        /// splits existing series into kept variables and series to drop. Removal happens in a
        /// separate loop so the collection is not changed while it is being enumerated. The last
        /// pass adds a series for each variable that has none yet, and after that the data is
        /// invalidated.
        /// </summary>
        private void UpdateDataSeries()
        {
            List<SpecChemPlotVariable> newSeries = new List<SpecChemPlotVariable>();
            List<SpecPlotDataSeries> removedSeries = new List<SpecPlotDataSeries>();
            foreach (SpecPlotDataSeries dataSeries in this.plotControl.PlotData.DataSeriesCollection)
            {
                SpecChemPlotVariable variable = dataSeries.Tag as SpecChemPlotVariable;
                if (this.Variables.Contains(variable))
                {
                    newSeries.Add(variable);
                }
                else
                {
                    removedSeries.Add(dataSeries);
                }
            }
            foreach (SpecPlotDataSeries variable in removedSeries)
            {
                this.plotControl.PlotData.DataSeriesCollection.Remove(variable);
            }
            foreach (SpecChemPlotVariable variable in this.Variables)
            {
                if (!newSeries.Contains(variable))
                {
                    // One-way bindings copy the line and symbol look from the variable's
                    // CurveFormat, so later style changes on the variable show in this curve.
                    // Nothing is written back.
                    SpecPlotCurveFormat format = new SpecPlotCurveFormat();
                    format.SetBinding(SpecPlotCurveFormat.LineColorProperty, variable.CurveFormat, SpecPlotCurveFormat.LineColorProperty.Name, BindingMode.OneWay, null, null);
                    format.SetBinding(SpecPlotCurveFormat.LineStyleProperty, variable.CurveFormat, SpecPlotCurveFormat.LineStyleProperty.Name, BindingMode.OneWay, null, null);
                    format.SetBinding(SpecPlotCurveFormat.LineWidthProperty, variable.CurveFormat, SpecPlotCurveFormat.LineWidthProperty.Name, BindingMode.OneWay, null, null);
                    format.SetBinding(SpecPlotCurveFormat.SymbolStyleProperty, variable.CurveFormat, SpecPlotCurveFormat.SymbolStyleProperty.Name, BindingMode.OneWay, null, null);
                    format.SetBinding(SpecPlotCurveFormat.SymbolScaleProperty, variable.CurveFormat, SpecPlotCurveFormat.SymbolScaleProperty.Name, BindingMode.OneWay, null, null);
                    format.SetBinding(SpecPlotCurveFormat.SymbolColorProperty, variable.CurveFormat, SpecPlotCurveFormat.SymbolColorProperty.Name, BindingMode.OneWay, null, null);
                    // Tag links the series to its variable. UpdateDataSeries uses it for matching,
                    // and the point query uses it to tell the host which variable to report.
                    SpecPlotDataSeries dataSeries = new SpecPlotDataSeries {
                        Tag = variable,
                        CurveFormat = format
                    };
                    // The series name follows the variable's resolved display name through a
                    // one-way binding.
                    dataSeries.SetBinding(SpecPlotDataSeries.NameProperty, variable, SpecChemPlotVariableBase.ResolvedDisplayNameProperty.Name, BindingMode.OneWay, null, null);
                    this.plotControl.PlotData.DataSeriesCollection.Add(dataSeries);
                }
            }
            InvalidateData();
        }

        /// <summary>
        /// Flush previously calculated data and refresh it later.
        /// It is equivalent to Initialize a SpecPlotControl.
        /// </summary>
        public void InvalidateData()
        {
            // ZoomToFull runs after the flush so the overview shows the whole record range, not an
            // earlier zoom.
            this.plotControl.PlotData.InvalidateData(null, null, false);
            this.plotControl.PlotZoomer.ZoomToFull();
        }

        #endregion SliderData

        #region DisplayLabels

        /// <summary>
        /// True while an UpdateLabels call is queued on the dispatcher.
        /// </summary>
        private bool _invalidateLabelsFlag = false;

        /// <summary>
        /// Invalidate data and redraw labels in this slider.
        /// This method delay the actual update for performance consideration, please be aware
        /// it will not be updated immediately.
        /// </summary>
        public void InvalidateLabels()
        {
            // Many calls made before the dispatcher runs collapse into a single UpdateLabels. The
            // flag is cleared only after that update finishes.
            if (_invalidateLabelsFlag)
            {
                return;
            }
            _invalidateLabelsFlag = true;
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.UpdateLabels();
                _invalidateLabelsFlag = false;
            }));
        }

        /// <summary>
        /// Clear cached plot data for better performance.
        /// </summary>
        public void ClearData()
        {
            this.plotControl.PlotData.ClearValuesInCache();
        }

        /// <summary>
        /// Hides axes, edges, grid lines, ticks, labels and scroll bars so only the curves appear
        /// behind the slider window. It also hooks the plot's data queries, which forward to this
        /// control's events.
        /// </summary>
        private void InitializePlotControl()
        {
            this.plotControl.SuppressDataVirtualization = true;
            SpecPlotAttributes plotAttributes = this.plotControl.PlotAttributes;
            plotAttributes.ShowMultipleYAxes = false;
            plotAttributes.ScrollBarVisibility = ScrollBarVisibility.Hidden;
            plotAttributes.XAxisEdgeColor = plotAttributes.YAxisEdgeColor = System.Windows.Media.Colors.Transparent;
            plotAttributes.ShowXAxisGridLines = plotAttributes.ShowXAxisTicks = plotAttributes.ShowXAxisLabels = false;
            plotAttributes.ShowYAxisGridLines = plotAttributes.ShowYAxisTicks = plotAttributes.ShowYAxisLabels = false;
            this.plotControl.XAxisDataQueried += new EventHandler<SpecPlotXAxisDataQueryEventArgs>(plotControl_XAxisDataQueried);
            this.plotControl.PointDataQueried += new EventHandler<SpecPlotPointDataQueryEventArgs>(plotControl_PointDataQueried);
            this.plotControl.PlotGraphRefreshed += new EventHandler(plotControl_PlotGraphRefreshed);
        }

        #endregion DisplayLabels

        #region Events

        /// <summary>
        /// Raised only from OnTimeWindowChanged, and not when the new range equals the old one.
        /// </summary>
        public event EventHandler<TimeSliderTimeWindowChangedEventArgs> TimeWindowChanged;

        /// <summary>
        /// Handlers supply the x value for the record index in the event args.
        /// </summary>
        public event EventHandler<TimeSliderXAxisDataQueriedEventArgs> XAxisDataQueried;

        /// <summary>
        /// Handlers supply the y value for a given variable, record index and x value.
        /// </summary>
        public event EventHandler<TimeSliderYAxisDataQueriedEventArgs> YAxisDataQueried;

        #endregion Events

        #region Event Handlers

        /// <summary>
        /// Whatever value the handlers leave in args.Value is handed back to the plot, including
        /// the value set at construction when no one subscribes.
        /// </summary>
        private void plotControl_XAxisDataQueried(object sender, SpecPlotXAxisDataQueryEventArgs e)
        {
            TimeSliderXAxisDataQueriedEventArgs args = new TimeSliderXAxisDataQueriedEventArgs(e.RecordIndex);
            this.OnXAxisDataQueried(args);
            e.Value = args.Value;
        }

        private void plotControl_PointDataQueried(object sender, SpecPlotPointDataQueryEventArgs e)
        {
            // The series Tag is cast to the variable. The cast gives null if the Tag holds
            // something else.
            TimeSliderYAxisDataQueriedEventArgs args = new TimeSliderYAxisDataQueriedEventArgs(e.DataSeries.Tag as SpecChemPlotVariable, e.RecordIndex, e.XAxisValue);
            this.OnYAxisDataQueried(args);
            e.Value = args.Value;
        }

        private void plotControl_PlotGraphRefreshed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Virtual so a derived control can answer or intercept queries. The null check skips the
        /// call when no handler is attached.
        /// </summary>
        protected virtual void OnXAxisDataQueried(TimeSliderXAxisDataQueriedEventArgs e)
        {
            if (this.XAxisDataQueried != null)
            {
                this.XAxisDataQueried(this, e);
            }
        }

        protected virtual void OnYAxisDataQueried(TimeSliderYAxisDataQueriedEventArgs e)
        {
            if (this.YAxisDataQueried != null)
            {
                this.YAxisDataQueried(this, e);
            }
        }

        /// <summary>
        /// The window panel is shown only when there are more than 1 records. RecordsCount must be
        /// set before UpdateLabels, because UpdateLabels and UpdateWindowPanel read the plot's
        /// record count and extent range.
        /// </summary>
        protected virtual void OnPlotRecordsCountChanged(int oldValue, int newValue)
        {
            this.gridWindow.Visibility = newValue > 1 ? Visibility.Visible : Visibility.Collapsed;
            this.plotControl.PlotData.RecordsCount = newValue;
            UpdateLabels();
            UpdateWindowPanel(TimeWindow);
            plotControl.PlotZoomer.ZoomToFull();
        }

        /// <summary>
        /// Unlike a record count change, this always shows the window panel and keeps the current
        /// record count. It then flushes the data and redoes labels, panel and zoom.
        /// </summary>
        public void InvalidateTimeSliderPlotData()
        {
            this.gridWindow.Visibility = Visibility.Visible;
            this.plotControl.PlotData.InvalidateData(null, null, false);
            UpdateLabels();
            UpdateWindowPanel(TimeWindow);
            plotControl.PlotZoomer.ZoomToFull();
        }

        /// <summary>
        /// WPF raises the callback whenever a new object is assigned, so equal ranges are filtered
        /// out here to avoid a redundant event during drags. The panel moves before the event, so
        /// handlers see it in place. A null new value leaves the panel as it was but still raises
        /// the event.
        /// </summary>
        protected virtual void OnTimeWindowChanged(SpecPlotValueRange oldValue, SpecPlotValueRange newValue)
        {
            if (oldValue != null && newValue != null && oldValue.Equals(newValue))
            {
                return;
            }
            UpdateWindowPanel(newValue);
            if (this.TimeWindowChanged != null)
            {
                this.TimeWindowChanged(this, new TimeSliderTimeWindowChangedEventArgs(oldValue, newValue));
            }
        }

        /// <summary>
        /// Reads MinPlotWindowSize, which already equals newValue, then redoes labels, panel and
        /// zoom just as a record count change does.
        /// </summary>
        protected virtual void OnMinPlotWindowSizeChanged(double oldValue, double newValue)
        {
            plotControl.PlotData.MinWindowSize = MinPlotWindowSize;
            UpdateLabels();
            UpdateWindowPanel(TimeWindow);
            plotControl.PlotZoomer.ZoomToFull();
        }

        /// <summary>
        /// A new width changes the pixel scale for every value, so the labels and the panel are
        /// recomputed before the base handler runs.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            UpdateLabels();
            UpdateWindowPanel(TimeWindow);
            base.OnRenderSizeChanged(sizeInfo);
        }

        #endregion Event Handlers

        #region Helpers

        /// <summary>
        /// With an invalid extent or no records, all label children are removed and only the total
        /// text is refreshed. Otherwise each computed point gives a label: X is its pixel offset
        /// and Y is the value shown. Existing Label children are reused, and the list is trimmed or
        /// extended to match the count.
        /// </summary>
        private void UpdateLabels()
        {
            SpecPlotValueRange extentRange = plotControl.PlotData.ExtentRange;
            if (!extentRange.IsValid || this.ActualWidth < 0 || plotControl.PlotData.RecordsCount <= 0)
            {
                this.gridBackground.Children.Clear();
                UpdateTotalTimeText();
                return;
            }

            IList<Point> labelPositions = TimeSliderLabelHelper.CalculateSliderLabels(
                extentRange.Left, extentRange.Right, gridBackground.ActualWidth, MinLabelWidth);
            var labelCount = labelPositions.Count;
            while (gridBackground.Children.Count > labelCount)
            {
                this.gridBackground.Children.RemoveAt(gridBackground.Children.Count - 1);
            }
            while (gridBackground.Children.Count < labelCount)
            {
                this.gridBackground.Children.Add(new Label {
                    HorizontalAlignment = HorizontalAlignment.Left,
                    HorizontalContentAlignment = HorizontalAlignment.Left,
                    VerticalAlignment = VerticalAlignment.Stretch,
                    VerticalContentAlignment = VerticalAlignment.Top,
                    BorderBrush = System.Windows.SystemColors.ActiveBorderBrush,
                    Padding = new Thickness(2)
                });
            }
            for (int i = 0; i < labelCount; i++)
            {
                Point point = labelPositions[i];
                // The cast assumes every child of gridBackground is a Label created in this
                // method.
                Label label = this.gridBackground.Children[i] as Label;
                label.Visibility = Visibility.Visible;
                // "g6" keeps at most six significant digits, so 12.3456789 is shown as "12.3457".
                label.Content = point.Y.ToString("g6");
                if (i == labelCount - 1)
                {
                    // Test if the last label exceeds the window
                    TextBlock textBlock = new TextBlock {
                        Text = point.Y.ToString("g6"),
                        FontSize = this.FontSize,
                        FontWeight = this.FontWeight,
                        FontFamily = this.FontFamily,
                        HorizontalAlignment = HorizontalAlignment.Left,
                        VerticalAlignment = VerticalAlignment.Top
                    };
                    // Measuring with unlimited space gives the text's natural width. With
                    // ActualWidth 400 and X 360, only 34 px remain, and wider text hides the
                    // label. Hidden, unlike Collapsed, keeps its layout slot.
                    textBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                    if (textBlock.DesiredSize.Width > this.ActualWidth - point.X - 6) // 6 is the right margin
                    {
                        label.Visibility = Visibility.Hidden;
                    }
                }
                // Labels after the first draw a 1 px left border as a tick line at their offset.
                // The first sits at 0 with no border.
                if (i > 0)
                {
                    label.Margin = new Thickness(point.X, 0, 0, 0);
                    label.BorderThickness = new Thickness(1, 0, 0, 0);
                }
                else
                {
                    label.Margin = new Thickness(0);
                    label.BorderThickness = new Thickness(0);
                }
            }
            UpdateTotalTimeText();
        }

        /// <summary>
        /// Uses the x value of the last record. If that value is 120.5 and the unit is "min", the
        /// text is the resource caption followed by ": 120.5 min".
        /// </summary>
        private void UpdateTotalTimeText()
        {
            if (this.plotControl.PlotData.RecordsCount > 0)
            {
                double time = this.plotControl.PlotData.GetXAxisValue(this.plotControl.PlotData.RecordsCount - 1);
                TotalTimeText = string.Format("{0}: {1} {2}", TormedorResources.SpecChemPlot_ProfilePlot_SliderTime, time.ToString("g6"), DisplayedTimeUnit);
            }
            else
            {
                TotalTimeText = null;
            }
        }

        /// <summary>
        /// A null or invalid range leaves the panel where it is. With values mapped to fractions
        /// 0.2 and 0.6 on a 500 px background, the panel's left margin becomes 100 and its width
        /// 200.
        /// </summary>
        private void UpdateWindowPanel(SpecPlotValueRange range)
        {
            if (range == null || !range.IsValid)
            {
                return;
            }
            double left = ValueToPosition(range.Left);
            double width = ValueToPosition(range.Right) - left;
            this.gridWindow.Width = width;
            this.gridWindow.Margin = new Thickness(left, 0, 0, 0);
        }

        /// <summary>
        /// The fraction from the extent is clamped to [0, 1], so out-of-range values land at an
        /// edge. A fraction of 0.25 on a 400 px background gives 100. The method returns 0 when the
        /// extent is invalid or the width is not positive.
        /// </summary>
        private double ValueToPosition(double value)
        {
            SpecPlotValueRange extentRange = plotControl.PlotData.ExtentRange;
            if (extentRange.IsValid)
            {
                double actualWidth = this.gridBackground.ActualWidth;
                if (actualWidth > 0)
                {
                    double fraction = extentRange.PointToFraction(value);
                    if (fraction > 1)
                    {
                        fraction = 1;
                    }
                    if (fraction < 0)
                    {
                        fraction = 0;
                    }
                    return fraction * actualWidth;
                }
            }
            return 0;
        }

        /// <summary>
        /// The inverse of ValueToPosition. Position 100 on a 400 px background gives fraction 0.25,
        /// which the extent turns back into a value. Positions outside the background are clamped
        /// to its ends, and the method returns 0 when the extent or the width is unusable.
        /// </summary>
        private double PositionToValue(double position)
        {
            SpecPlotValueRange extentRange = plotControl.PlotData.ExtentRange;
            if (extentRange.IsValid)
            {
                double actualWidth = this.gridBackground.ActualWidth;
                if (actualWidth > 0)
                {
                    double fraction = position / actualWidth;
                    if (fraction > 1)
                    {
                        fraction = 1;
                    }
                    if (fraction < 0)
                    {
                        fraction = 0;
                    }
                    return extentRange.FractionToPoint(fraction);
                }
            }
            return 0;
        }

        /// <summary>
        /// These static callbacks forward to the virtual instance methods with typed old and new
        /// values. The cast holds because the properties are registered with TimeSliderWidget as
        /// owner.
        /// </summary>
        private static void OnPlotRecordsCountPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as TimeSliderWidget).OnPlotRecordsCountChanged((int)e.OldValue, (int)e.NewValue);
        }

        private static void OnTimeWindowPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as TimeSliderWidget).OnTimeWindowChanged((SpecPlotValueRange)e.OldValue, (SpecPlotValueRange)e.NewValue);
        }

        private static void OnMinPlotWindowSizePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as TimeSliderWidget).OnMinPlotWindowSizeChanged((double)e.OldValue, (double)e.NewValue);
        }

        #endregion Helpers
    }
}
