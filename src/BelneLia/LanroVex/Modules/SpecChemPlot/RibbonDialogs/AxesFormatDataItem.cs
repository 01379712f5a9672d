/*
 * Holds the editable y-axis settings of one grid row in the axes format dialog (label, auto-adjust
 * flag, nullable range bounds and axis type) as dependency properties, so grid cells can bind to
 * them two-way. A row built from curves takes its starting values from the first curve. Through
 * ApplySettingsBackToVariables it writes the edited values to every curve it holds. AxisType and
 * AxisTypeText are kept in step by two change callbacks: choosing a text in the grid changes the
 * type, and changing the type updates the text and clamps the range for probability axes.
 */
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.MMControls.Plotting;
using BelneLia.LanroVex.Modules.SpecChemPlot.RibbonDialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace BelneLia.LanroVex.Modules.SpecChemPlot.RibbonDialogs
{
    public class AxesFormatDataItem : DependencyObject
    {
        public static readonly DependencyProperty AxisLabelProperty = DependencyProperty.Register("AxisLabel", typeof(string), typeof(AxesFormatDataItem));
        public string AxisLabel
        {
            get { return (string)GetValue(AxisLabelProperty); }
            set { SetValue(AxisLabelProperty, value); }
        }

        public static readonly DependencyProperty IsAutoAdjustProperty = DependencyProperty.Register("IsAutoAdjust", typeof(Boolean), typeof(AxesFormatDataItem));
        public Boolean IsAutoAdjust
        {
            get { return (Boolean)GetValue(IsAutoAdjustProperty); }
            set { SetValue(IsAutoAdjustProperty, value); }
        }

        /// <summary>
        /// Null means the bound is empty; the window's CheckInput rejects a null bound unless
        /// IsAutoAdjust is set.
        /// </summary>
        public static readonly DependencyProperty RangeMinProperty = DependencyProperty.Register("RangeMin", typeof(double?), typeof(AxesFormatDataItem));
        public double? RangeMin
        {
            get { return (double?)GetValue(RangeMinProperty); }
            set { SetValue(RangeMinProperty, value); }
        }

        public static readonly DependencyProperty RangeMaxProperty = DependencyProperty.Register("RangeMax", typeof(double?), typeof(AxesFormatDataItem));
        public double? RangeMax
        {
            get { return (double?)GetValue(RangeMaxProperty); }
            set { SetValue(RangeMaxProperty, value); }
        }

        /// <summary>
        /// The change callback runs only when the value really changes, which ends the loop with
        /// OnAxisTypeTextPropertyChanged: each callback sets the other property, and the second set
        /// finds an equal value and raises no further callback.
        /// </summary>
        public static readonly DependencyProperty AxisTypeProperty = DependencyProperty.Register("AxisType", typeof(SpecPlotAxisType), typeof(AxesFormatDataItem),
                                                                                                 new PropertyMetadata(SpecPlotAxisType.SpecPlotAxisType_Linear, OnAxisTypePropertyChanged));
        public SpecPlotAxisType AxisType
        {
            get { return (SpecPlotAxisType)GetValue(AxisTypeProperty); }
            set { SetValue(AxisTypeProperty, value); }
        }

        /// <summary>
        /// Curves this row edits, filled once by the constructor; rows made with the parameterless
        /// constructor keep it empty, so ApplySettingsBackToVariables does nothing for them.
        /// </summary>
        private readonly List<ISpecChemPlotCurve> _curves = new List<ISpecChemPlotCurve>();

        public AxesFormatDataItem()
        {
        }

        /// <summary>
        /// A null or empty sequence leaves the row at its property defaults, because
        /// InitializeWithVariable returns early on a null first curve.
        /// </summary>
        public AxesFormatDataItem(IEnumerable<ISpecChemPlotCurve> curves)
        {
            if (curves != null)
            {
                _curves.AddRange(curves);
            }
            InitializeWithVariable(_curves.FirstOrDefault());
        }

        #region preferences

        /// <summary>
        /// A blank label is stored as an empty string. The range is written only when auto-adjust
        /// is off; a null bound would become 0 through GetValueOrDefault, which is why the window
        /// validates the rows before calling this.
        /// </summary>
        public void ApplySettingsBackToVariables()
        {
            foreach (var curve in _curves)
            {
                curve.YAxisAttribute.AxisGroup = string.IsNullOrWhiteSpace(AxisLabel) ? string.Empty : AxisLabel;
                curve.YAxisAttribute.AutoAdjustYAxisRange = IsAutoAdjust;

                if (!IsAutoAdjust)
                {
                    curve.YAxisAttribute.YAxisRange = new SpecPlotValueRange(RangeMin.GetValueOrDefault(), RangeMax.GetValueOrDefault());
                }

                curve.YAxisAttribute.AxisType = AxisType;
            }
        }

        #endregion

        #region AxisType

        /// <summary>
        /// Text shown in the axis-type combo cell; setting it maps back to AxisType through
        /// OnAxisTypeTextPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty AxisTypeTextProperty = DependencyProperty.Register("AxisTypeText", typeof(string), typeof(AxesFormatDataItem),
                                                                                                     new PropertyMetadata(ApwnResources.PlotFormatRibbon_ComboItem_Linear, OnAxisTypeTextPropertyChanged));
        public string AxisTypeText
        {
            get { return (string)GetValue(AxisTypeTextProperty); }
            set { SetValue(AxisTypeTextProperty, value); }
        }

        private void InitializeWithVariable(ISpecChemPlotCurve scpv)
        {
            // object could be null if nothing was plotted
            if (scpv == null)
            {
                return;
            }

            // AxisLabel and curve name could be a big different, since yaxisGroup here includes unit etc.
            AxisLabel = scpv.ResolvedAxisGroupWithoutUnit;

            // axis range
            IsAutoAdjust = scpv.YAxisAttribute.AutoAdjustYAxisRange;

            // A missing or invalid stored range leaves RangeMin and RangeMax null, so the grid
            // shows empty bounds.
            if (scpv.YAxisAttribute.YAxisRange != null && scpv.YAxisAttribute.YAxisRange.IsValid)
            {
                RangeMin = scpv.YAxisAttribute.YAxisRange.Left;
                RangeMax = scpv.YAxisAttribute.YAxisRange.Right;
            }

            // axis type
            this.AxisType = scpv.YAxisAttribute.AxisType;
            this.AxisTypeText = GetAxisTypeText(this.AxisType);
        }

        /// <summary>
        /// Runs only from the AxisType change callback. For a probability axis it forces the bounds
        /// into 0..1: RangeMin 1.5 becomes 0 and RangeMax 2 becomes 1, while 0.2 and 0.8 stay. A
        /// null bound compares false both ways and stays null.
        /// </summary>
        private void FixRangeForPrabability()
        {
            if (this.AxisType == SpecPlotAxisType.SpecPlotAxisType_Probability)
            {
                if (this.RangeMin >= 1 || this.RangeMin < 0)
                {
                    this.RangeMin = 0;
                }

                if (this.RangeMax > 1 || this.RangeMax < 0)
                {
                    this.RangeMax = 1;
                }
            }
        }

        /// <summary>
        /// Choices offered in the grid's axis-type combo column.
        /// </summary>
        public static IEnumerable<string> GenerateAxisTypeTexts()
        {
            return new string[]
                                    {
                                        ApwnResources.PlotFormatRibbon_ComboItem_Linear,
                                        ApwnResources.PlotFormatRibbon_ComboItem_Log,
                                    };
        }

        private static string GetAxisTypeText(SpecPlotAxisType axisType)
        {
            // Any value not listed falls to the default branch and shows the linear text.
            switch (axisType)
            {
                case SpecPlotAxisType.SpecPlotAxisType_Linear:
                default:
                    return ApwnResources.PlotFormatRibbon_ComboItem_Linear;
                case SpecPlotAxisType.SpecPlotAxisType_Log:
                    return ApwnResources.PlotFormatRibbon_ComboItem_Log;
                case SpecPlotAxisType.SpecPlotAxisType_Probability:
                    return ApwnResources.PlotFormatRibbon_ComboItem_Probability;
            }
        }

        private static void OnAxisTypePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as AxesFormatDataItem).AxisTypeText = GetAxisTypeText((SpecPlotAxisType)e.NewValue);

            (d as AxesFormatDataItem).FixRangeForPrabability();
        }

        /// <summary>
        /// Texts are compared ordinally with the localized resource strings; a text that matches
        /// none of them leaves AxisType unchanged.
        /// </summary>
        private static void OnAxisTypeTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = d as AxesFormatDataItem;
            var val = (string)e.NewValue;

            if (string.Equals(val, ApwnResources.PlotFormatRibbon_ComboItem_Linear))
            {
                item.AxisType = SpecPlotAxisType.SpecPlotAxisType_Linear;
            }
            else if (string.Equals(val, ApwnResources.PlotFormatRibbon_ComboItem_Log))
            {
                item.AxisType = SpecPlotAxisType.SpecPlotAxisType_Log;
            }
            else if (string.Equals(val, ApwnResources.PlotFormatRibbon_ComboItem_Probability))
            {
                item.AxisType = SpecPlotAxisType.SpecPlotAxisType_Probability;
            }
        }
        #endregion
    }
}
