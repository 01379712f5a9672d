/*
 * Holds the strip-chart time-axis mode and applies it to the parent plot's zoom range and minimum
 * window size. The mode is fixed timespan, full timeline or fixed time range, kept as three bool
 * dependency properties alongside the span and range numbers. Setting any mode flag to true clears
 * the other two in its change callback and then re-applies the zoom. Changing a span or range
 * number re-applies it only while its own mode is active. Settings round-trip through one XML
 * element: Save writes it, TryParse applies the attributes it finds, and EqualsToSettings compares
 * against one.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Xml.Linq;
using BelneLia.LanroVex.MMControls.Plotting;

// ReSharper disable once CheckNamespace

namespace BelneLia.LanroVex.Modules.SpecChemPlot
{
    public class RuntimeChartUpdateBehavior : DependencyObject
    {
        public static readonly DependencyProperty ShowFixedTimespanProperty = DependencyProperty.Register("ShowFixedTimespan", typeof(bool), typeof(RuntimeChartUpdateBehavior), new PropertyMetadata(false, OnShowFixedTimespanPropertyChanged));

        /// <summary>
        /// Full timeline defaults to true, so a new instance starts in full-timeline mode with the
        /// other two flags false.
        /// </summary>
        public static readonly DependencyProperty ShowFullTimelineProperty = DependencyProperty.Register("ShowFullTimeline", typeof(bool), typeof(RuntimeChartUpdateBehavior), new PropertyMetadata(true, OnShowFullTimelinePropertyChanged));

        public static readonly DependencyProperty ShowFixedTimeRangeProperty = DependencyProperty.Register("ShowFixedTimeRange", typeof(bool), typeof(RuntimeChartUpdateBehavior), new PropertyMetadata(false, OnShowFixedTimeRangePropertyChanged));

        public static readonly DependencyProperty FixedTimeSpanProperty = DependencyProperty.Register("FixedTimeSpan", typeof(double), typeof(RuntimeChartUpdateBehavior), new PropertyMetadata(0.0, OnFixedTimeSpanPropertyChanged, OnPositiveValueCoerced));

        public static readonly DependencyProperty FixedTimeRangeStartProperty = DependencyProperty.Register("FixedTimeRangeStart", typeof(double), typeof(RuntimeChartUpdateBehavior), new PropertyMetadata(0.0, OnFixedTimeRangeStartPropertyChanged, OnPositiveValueCoerced));

        public static readonly DependencyProperty FixedTimeRangeEndProperty = DependencyProperty.Register("FixedTimeRangeEnd", typeof(double), typeof(RuntimeChartUpdateBehavior), new PropertyMetadata(0.0, OnFixedTimeRangeEndPropertyChanged, OnPositiveValueCoerced));

        /// <summary>
        /// No change callback is registered; when true, UpdateParentZoomRange returns at once, so
        /// flags and values can change without moving the parent's zoom.
        /// </summary>
        public static readonly DependencyProperty SuppressUpdateParentProperty = DependencyProperty.Register("SuppressUpdateParent", typeof(bool), typeof(RuntimeChartUpdateBehavior));


        public bool ShowFixedTimespan
        {
            get { return (bool)GetValue(ShowFixedTimespanProperty); }
            set { SetValue(ShowFixedTimespanProperty, value); }
        }

        public bool ShowFullTimeline
        {
            get { return (bool)GetValue(ShowFullTimelineProperty); }
            set { SetValue(ShowFullTimelineProperty, value); }
        }

        public bool ShowFixedTimeRange
        {
            get { return (bool)GetValue(ShowFixedTimeRangeProperty); }
            set { SetValue(ShowFixedTimeRangeProperty, value); }
        }

        public double FixedTimeSpan
        {
            get { return (double)GetValue(FixedTimeSpanProperty); }
            set { SetValue(FixedTimeSpanProperty, value); }
        }

        public double FixedTimeRangeStart
        {
            get { return (double)GetValue(FixedTimeRangeStartProperty); }
            set { SetValue(FixedTimeRangeStartProperty, value); }
        }

        public double FixedTimeRangeEnd
        {
            get { return (double)GetValue(FixedTimeRangeEndProperty); }
            set { SetValue(FixedTimeRangeEndProperty, value); }
        }

        public bool SuppressUpdateParent
        {
            get { return (bool)GetValue(SuppressUpdateParentProperty); }
            set { SetValue(SuppressUpdateParentProperty, value); }
        }

        //leave for internal use, not use UI bination;
        public bool UpdatedByCode { get; set; }

        /// <summary>
        /// Source of Mode, plotControl.PlotData, the zoomer and the display-time conversion used
        /// below.
        /// </summary>
        private readonly SpecChemPlotControl _parentControl;

        public RuntimeChartUpdateBehavior(SpecChemPlotControl parentControl)
        {
            if (parentControl == null)
                throw new ArgumentNullException(nameof(parentControl));
            _parentControl = parentControl;
        }

        /// <summary>
        /// The three mode flags are always written, and the numbers only when includeValues is
        /// true. Numbers use invariant culture, so 1.5 is stored as "1.5" in any locale. Saving
        /// also resets UpdatedByCode, and the element comes back on one unformatted line.
        /// </summary>
        public string Save(bool includeValues = false)
        {
            var ele = new XElement("RuntimeChartUpdateBehavior");
            ele.SetAttributeValue("ShowFixedTimespan", this.ShowFixedTimespan);
            ele.SetAttributeValue("ShowFullTimeline", this.ShowFullTimeline);
            ele.SetAttributeValue("ShowFixedTimeRange", this.ShowFixedTimeRange);
            if (includeValues)
            {
                ele.SetAttributeValue("FixedTimeSpan", FixedTimeSpan.ToString(CultureInfo.InvariantCulture));
                ele.SetAttributeValue("FixedTimeRangeStart", FixedTimeRangeStart.ToString(CultureInfo.InvariantCulture));
                ele.SetAttributeValue("FixedTimeRangeEnd", FixedTimeRangeEnd.ToString(CultureInfo.InvariantCulture));
            }
            this.UpdatedByCode = false;
            return ele.ToString(SaveOptions.DisableFormatting);
        }
        /// <summary>
        /// Does nothing if the text does not parse, and each missing attribute leaves its property
        /// unchanged. Flags are applied before numbers, so a true flag first switches the mode and
        /// re-zooms. Each number set afterwards re-zooms again if its mode is now active.
        /// </summary>
        public void TryParse(string text)
        {
            var ele = SpecPlotCurveFormat.TryParseXElement(text);
            if (ele == null)
                return;
            // The explicit conversion gives null for a missing attribute, but text that is not a
            // valid XML boolean throws a FormatException.
            var a1 = (bool?)ele.Attribute("ShowFixedTimespan");
            if (a1.HasValue)
                this.ShowFixedTimespan = a1.Value;
            var a2 = (bool?)ele.Attribute("ShowFullTimeline");
            if (a2.HasValue)
                this.ShowFullTimeline = a2.Value;
            var a3 = (bool?)ele.Attribute("ShowFixedTimeRange");
            if (a3.HasValue)
                this.ShowFixedTimeRange = a3.Value;
            var d1 = SpecPlotEqualMethods.GetDoubleValue(ele.Attribute("FixedTimeSpan"), CultureInfo.InvariantCulture);
            if (d1.HasValue)
                this.FixedTimeSpan = d1.Value;
            var d2 = SpecPlotEqualMethods.GetDoubleValue(ele.Attribute("FixedTimeRangeStart"), CultureInfo.InvariantCulture);
            if (d2.HasValue)
                this.FixedTimeRangeStart = d2.Value;
            var d3 = SpecPlotEqualMethods.GetDoubleValue(ele.Attribute("FixedTimeRangeEnd"), CultureInfo.InvariantCulture);
            if (d3.HasValue)
                this.FixedTimeRangeEnd = d3.Value;
        }

        /// <summary>
        /// Returns false for unparsable text. With includeValues false only the flags are compared,
        /// so settings that differ only in span or range count as equal.
        /// </summary>
        public bool EqualsToSettings(string settings, bool includeValues = false)
        {
            var ele = SpecPlotCurveFormat.TryParseXElement(settings);
            if (ele == null) return false;
            if (!SpecPlotEqualMethods.EqualsEx(this.ShowFixedTimespan, ele.Attribute("ShowFixedTimespan")))
                return false;
            if (!SpecPlotEqualMethods.EqualsEx(this.ShowFullTimeline, ele.Attribute("ShowFullTimeline")))
                return false;
            if (!SpecPlotEqualMethods.EqualsEx(this.ShowFixedTimeRange, ele.Attribute("ShowFixedTimeRange")))
                return false;
            if (includeValues)
            {
                if (!SpecPlotEqualMethods.EqualsEx(this.FixedTimeSpan, ele.Attribute("FixedTimeSpan"), CultureInfo.InvariantCulture))
                    return false;
                if (!SpecPlotEqualMethods.EqualsEx(this.FixedTimeRangeStart, ele.Attribute("FixedTimeRangeStart"), CultureInfo.InvariantCulture))
                    return false;
                if (!SpecPlotEqualMethods.EqualsEx(this.FixedTimeRangeEnd, ele.Attribute("FixedTimeRangeEnd"), CultureInfo.InvariantCulture))
                    return false;
            }
            return true;
        }

        public void UpdateOnTimeUnitChanged(string oldTimeUnit, string newTimeUnit)
        {
        }

        /// <summary>
        /// Only in strip chart mode. For example a range of 100 to 400 gives a minimum window of 300. A
        /// full timeline with at most one record uses the display-time value of 3600 so a single
        /// point still has a visible window, and zero otherwise.
        /// </summary>
        public void UpdateMinWindowSize()
        {
            if (_parentControl.Mode != SpecChemPlotMode.StripChart)
                return;
            var data = _parentControl.plotControl.PlotData;
            if (ShowFixedTimespan)
            {
                // A span of zero or less leaves the current minimum window size untouched.
                if (FixedTimeSpan > 0)
                    data.MinWindowSize = this.FixedTimeSpan;
            }
            else if (ShowFixedTimeRange)
            {
                var rangeX = new SpecPlotValueRange(this.FixedTimeRangeStart, this.FixedTimeRangeEnd);
                // An invalid range leaves the minimum window size untouched.
                if (!rangeX.IsValid) return;
                data.MinWindowSize = rangeX.Right - rangeX.Left;
            }
            else if (ShowFullTimeline)
            {
                if (data.RecordsCount <= 1)
                    data.MinWindowSize = _parentControl.ConvertToDisplayTime(3600);
                else
                    data.MinWindowSize = 0;
            }
        }

        /// <summary>
        /// Sets the minimum window first and then the zoom, so the new zoom is applied with the
        /// matching minimum already in place.
        /// </summary>
        private void UpdateParentZoomRange()
        {
            if (this.SuppressUpdateParent)
                return;
            if (_parentControl.Mode != SpecChemPlotMode.StripChart)
                return;
            this.UpdateMinWindowSize();
            var data = _parentControl.plotControl.PlotData;
            if (ShowFixedTimespan)
            {
                if (FixedTimeSpan > 0 && data.ExtentRange.IsValid)
                {
                    // Keeps the current left edge and widens by the span: left 50 with span 200
                    // gives 50 to 250. Without a zoom range the window starts at 0.
                    var left = data.ZoomRange == null ? 0d : data.ZoomRange.Left;
                    var newZoomRange = new SpecPlotValueRange(left, left + FixedTimeSpan);
                    data.ZoomRange = newZoomRange;
                }
            }
            else if (ShowFixedTimeRange)
            {
                var newZoomRange = new SpecPlotValueRange(this.FixedTimeRangeStart, this.FixedTimeRangeEnd);
                // Applied only when both the chosen range and the data extent are valid; otherwise
                // the zoom stays as it was.
                if (newZoomRange.IsValid && data.ExtentRange.IsValid)
                    data.ZoomRange = newZoomRange;
            }
            else if (ShowFullTimeline)
            {
                // Full timeline hands the work to the zoomer instead of computing a range here.
                _parentControl.plotControl.PlotZoomer.ZoomToFull();
            }
        }

        /// <summary>
        /// Acts only when a flag turns on. Clearing the other two raises their callbacks with
        /// false, which do nothing, so there is no recursion. Turning a flag off selects no other
        /// mode, so all three can end up false, and then neither the minimum window nor the zoom is
        /// changed.
        /// </summary>
        private static void OnShowFixedTimespanPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback is registered only on this type, so d is always a
            // RuntimeChartUpdateBehavior.
            var be = d as RuntimeChartUpdateBehavior;
            if ((bool)e.NewValue)
            {
                be.ShowFullTimeline = be.ShowFixedTimeRange = false;
                be.UpdateParentZoomRange();
            }
        }
        private static void OnShowFullTimelinePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var be = d as RuntimeChartUpdateBehavior;
            if ((bool)e.NewValue)
            {
                be.ShowFixedTimespan = be.ShowFixedTimeRange = false;
                be.UpdateParentZoomRange();
            }
        }
        private static void OnShowFixedTimeRangePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var be = d as RuntimeChartUpdateBehavior;
            if ((bool)e.NewValue)
            {
                be.ShowFixedTimespan = be.ShowFullTimeline = false;
                be.UpdateParentZoomRange();
            }
        }
        /// <summary>
        /// A new span matters only in fixed-timespan mode; in other modes it is just stored for
        /// later.
        /// </summary>
        private static void OnFixedTimeSpanPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var be = d as RuntimeChartUpdateBehavior;
            if (be.ShowFixedTimespan)
            {
                be.UpdateParentZoomRange();
            }
        }
        /// <summary>
        /// Start and end callbacks re-apply the range only in fixed-range mode, once for each of
        /// the two values that changes.
        /// </summary>
        private static void OnFixedTimeRangeStartPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var be = d as RuntimeChartUpdateBehavior;
            if (be.ShowFixedTimeRange)
            {
                be.UpdateParentZoomRange();
            }
        }
        private static void OnFixedTimeRangeEndPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var be = d as RuntimeChartUpdateBehavior;
            if (be.ShowFixedTimeRange)
            {
                be.UpdateParentZoomRange();
            }
        }

        private static object OnPositiveValueCoerced(DependencyObject d, object value)
        {
            return value;
        }
    }
}
