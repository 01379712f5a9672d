using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.MMControls.Plotting;
using Microsoft.Practices.Composite.UnityExtensions;
using Microsoft.Practices.Unity;

namespace BelneLia.LanroVex.Modules.SpecChemPlot
{
    /// <summary>
    /// The parsed data of a <see cref="SpecChemProfilePlotContent"/>.
    /// </summary>
    public class SpecChemProfilePlotData : DependencyObject
    {
        /// <summary>
        /// Key of the <see cref="ResolvedYAxisName"/> read-only dependency property.
        /// </summary>
        private static readonly DependencyPropertyKey ResolvedYAxisNamePropertyKey =
            DependencyProperty.RegisterReadOnly("ResolvedYAxisName", typeof(string),
            typeof(SpecChemProfilePlotData), new PropertyMetadata());

        /// <summary>
        /// Identifies the <see cref="ResolvedYAxisName"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ResolvedYAxisNameProperty =
            SpecChemProfilePlotData.ResolvedYAxisNamePropertyKey.DependencyProperty;

        /// <summary>
        /// The last dependent vector.
        /// </summary>
        private SpecChemProfilePlotVector _lastDependentVector = null;

        /// <summary>
        /// Gets the resolved Y Axis name.
        /// </summary>
        /// <value>The resolved Y Axis name.</value>
        public string ResolvedYAxisName
        {
            get { return (string)GetValue(ResolvedYAxisNameProperty); }
            private set { SetValue(SpecChemProfilePlotData.ResolvedYAxisNamePropertyKey, value); }
        }

        /// <summary>
        /// Gets the content.
        /// </summary>
        /// <value>The content.</value>
        public SpecChemProfilePlotContent Content { get; private set; }

        /// <summary>
        /// Gets the X axis points number.
        /// </summary>
        /// <value>The X axis points number.</value>
        public int XAxisPointsNumber
        {
            get { return this.Content.XAxisPointsNumber; }
        }

        /// <summary>
        /// The first data point of the last dependent vector.
        /// </summary>
        private SpecChemProfilePlotDataPoint _lastDependentPoint = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="SpecChemProfilePlotData"/> class.
        /// </summary>
        /// <param name="content">The settings.</param>
        public SpecChemProfilePlotData(SpecChemProfilePlotContent content)
        {
            if (content == null)
            {
                throw new ArgumentNullException("content");
            }

            this.Content = content;
            this.RebindResolvedYAxisName();
        }

        /// <summary>
        /// Rebinds the resolved Y axis name.
        /// </summary>
        private void RebindResolvedYAxisName()
        {
            if (_lastDependentVector != null)
            {
                _lastDependentVector.ResolvedDisplayNameChanged -= this._lastDependentVector_ResolvedDisplayNameChanged;
            }

            // Only the first Y vector and its first point drive the axis name, so the handlers on
            // the previous ones are detached first to avoid duplicate calls.
            _lastDependentVector = this.Content.YAxisVectors.FirstOrDefault();
            if (_lastDependentVector != null)
            {
                _lastDependentVector.ResolvedDisplayNameChanged += this._lastDependentVector_ResolvedDisplayNameChanged;
            }

            if (_lastDependentPoint != null)
            {
                _lastDependentPoint.ResolvedDisplayNameChanged -= this.DependentPoint_ResolvedDisplayNameChanged;
            }

            if (_lastDependentVector != null)
            {
                _lastDependentPoint = _lastDependentVector.DataPoints.FirstOrDefault();
                if (_lastDependentPoint != null)
                {
                    _lastDependentPoint.ResolvedDisplayNameChanged += this.DependentPoint_ResolvedDisplayNameChanged;
                }
            }

            this.RefreshResolvedYAxisName();
        }

        /// <summary>
        /// Handles the ResolvedDisplayNameChanged event of the _lastDependentVector control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void _lastDependentVector_ResolvedDisplayNameChanged(object sender, EventArgs e)
        {
            this.RefreshResolvedYAxisName();
        }

        /// <summary>
        /// Handles the ResolvedDisplayNameChanged event of the DependentPoint control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void DependentPoint_ResolvedDisplayNameChanged(object sender, EventArgs e)
        {
            this.RefreshResolvedYAxisName();
        }

        /// <summary>
        /// Refreshes <see cref="ResolvedYAxisName" />.
        /// </summary>
        public void RefreshResolvedYAxisName()
        {
            // An explicit YAxisName takes priority; the vector's axis group is used only when it
            // is blank.
            string resolvedYAxisName = this.Content.YAxisName;

            // A unit is added only when there is exactly one curve, since several curves could be
            // in different units.
            if (this.Content.YAxisVectors.Count == 1)
            {
                if (string.IsNullOrWhiteSpace(resolvedYAxisName))
                {
                    resolvedYAxisName = this.Content.YAxisVectors[0].ResolvedAxisGroupWithoutUnit;
                }

                if (_lastDependentPoint != null)
                {
                    SpecChemProfilePlotDataPoint point = _lastDependentPoint;
                    if (point != null)
                    {
                        if (point.UnityContainer != null)
                        {
                            if (point.PhysicalType != 0)
                            {
                                // TryResolve can return null when no units provider is registered,
                                // in which case no unit is added.
                                string displayUnit = point.UnityContainer.TryResolve<IAdbUnitsProvider>()?.GetDefaultDisplayUnits(point.PhysicalType);
                                if (!string.IsNullOrWhiteSpace(displayUnit))
                                {
                                    // Example: axis group "Temperature" with display unit "K"
                                    // gives "Temperature (K)".
                                    resolvedYAxisName = $"{resolvedYAxisName} ({displayUnit})";
                                }
                            }
                        }
                    }
                }
            }

            this.ResolvedYAxisName = resolvedYAxisName;
        }

        /// <summary>
        /// Creates the data series.
        /// </summary>
        /// <param name="colorGenerator">The color generator.</param>
        /// <param name="usedColors">The used colors.</param>
        /// <returns></returns>
        public IEnumerable<SpecPlotDataSeries> CreateDataSeries(SpecPlotColorGenerator colorGenerator, IEnumerable<Color> usedColors)
        {
            foreach (SpecChemProfilePlotVector vector in this.Content.YAxisVectors.Where(x => x.IsVisible))
            {
                if (vector.CurveFormat.LineColor == null)
                {
                    // A colour is picked only for vectors that have none, so colours set by the
                    // user or on an earlier call are kept.
                    vector.CurveFormat.LineColor = vector.CurveFormat.SymbolColor = colorGenerator.Next(usedColors);
                }

                // The series are created lazily, one at a time as the caller enumerates them.
                yield return this.CreateDataSeries(vector);
            }
        }

        /// <summary>
        /// Creates the data series.
        /// </summary>
        /// <param name="vector">The vector.</param>
        /// <returns></returns>
        private SpecPlotDataSeries CreateDataSeries(SpecChemProfilePlotVector vector)
        {
            SpecPlotDataSeries series = new SpecPlotDataSeries
            {
                Tag = vector,
                CurveFormat = vector.CurveFormat
            };

            series.SetBinding(SpecPlotDataSeries.NameProperty, vector, SpecChemProfilePlotVector.ResolvedDisplayNameProperty.Name, BindingMode.OneWay, null, null);
            series.SetBinding(SpecPlotDataSeries.AxisGroupProperty, vector, SpecChemProfilePlotVector.ResolvedAxisGroupProperty.Name, BindingMode.OneWay, null, null);

            series.SetBinding(SpecPlotDataSeries.AutoAdjustRangeProperty, vector.YAxisAttribute, SpecChemPlotYAxisAttributes.AutoAdjustYAxisRangeProperty.Name, BindingMode.OneWay, null, null);
            series.SetBinding(SpecPlotDataSeries.YAxisRangeProperty, vector.YAxisAttribute, SpecChemPlotYAxisAttributes.YAxisRangeProperty.Name, BindingMode.OneWay, null, null);
            series.SetBinding(SpecPlotDataSeries.AxisTypeProperty, vector.YAxisAttribute, SpecChemPlotYAxisAttributes.AxisTypeProperty.Name, BindingMode.OneWay, null, null);

            return series;
        }
    }
}
