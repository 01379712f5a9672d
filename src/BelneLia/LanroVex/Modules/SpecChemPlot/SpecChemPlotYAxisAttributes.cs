using BelneLia.LanroVex.MMControls.Plotting;
using System;
using System.Windows;
using System.Xml.Linq;

namespace BelneLia.LanroVex.Modules.SpecChemPlot
{
    /// <summary>
    /// Defines the attributes of Y axis (second variable, a.k.a. Y1) of chemical plot
    /// </summary>
    public class SpecChemPlotYAxisAttributes : DependencyObject
    {
        #region properties

        #region AxisGroup

        /// <summary>
        /// Identifies the AxisGroup dependency property
        /// </summary>
        public static readonly DependencyProperty AxisGroupProperty =
            DependencyProperty.Register(
                "AxisGroup",
                typeof(string),
                typeof(SpecChemPlotYAxisAttributes),
                new PropertyMetadata(OnAxisGroupPropertyChanged));

        /// <summary>
        /// Gets or sets name of the axis group the most related curve goes to. The property has default value null
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        public string AxisGroup
        {
            get { return (string)GetValue(AxisGroupProperty); }
            set { SetValue(AxisGroupProperty, value); }
        }

        /// <summary>
        /// Listeners are notified on every actual change of AxisGroup, because the property system
        /// filters out assignments of the same value.
        /// </summary>
        private static void OnAxisGroupPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as SpecChemPlotYAxisAttributes).OnAxisGroupChanged();
        }
        #endregion

        #region AutoAdjustYAxisRange

        /// <summary>
        /// Identifies the AutoAdjustYAxisRange dependency property
        /// </summary>
        public static readonly DependencyProperty AutoAdjustYAxisRangeProperty =
            DependencyProperty.Register(
                "AutoAdjustYAxisRange",
                typeof(bool),
                typeof(SpecChemPlotYAxisAttributes),
                new PropertyMetadata(true));

        /// <summary>
        /// Gets or sets whether the curves are adjusted automatically. The property has default value true
        /// </summary>
        public bool AutoAdjustYAxisRange
        {
            get { return (bool)GetValue(AutoAdjustYAxisRangeProperty); }
            set { SetValue(AutoAdjustYAxisRangeProperty, value); }
        }
        #endregion

        #region YAxisRange

        /// <summary>
        /// Identifies the YAxisRange dependency property
        /// </summary>
        public static readonly DependencyProperty YAxisRangeProperty =
            DependencyProperty.Register(
                "YAxisRange",
                typeof(SpecPlotValueRange),
                typeof(SpecChemPlotYAxisAttributes));

        /// <summary>
        /// Gets or sets the value range of the axis. The property has default value null
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        public SpecPlotValueRange YAxisRange
        {
            get { return (SpecPlotValueRange)GetValue(YAxisRangeProperty); }
            set { SetValue(YAxisRangeProperty, value); }
        }
        #endregion

        #region AxisType

        /// <summary>
        /// Identifies the AxisType dependency property
        /// </summary>
        public static readonly DependencyProperty AxisTypeProperty =
            DependencyProperty.Register(
                "AxisType",
                typeof(SpecPlotAxisType),
                typeof(SpecChemPlotYAxisAttributes),
                new PropertyMetadata(SpecPlotAxisType.Linear));

        /// <summary>
        /// Gets or sets the type of the axis. The property has default value SpecPlotAxisType.Linear
        /// </summary>
        [System.ComponentModel.DefaultValue(SpecPlotAxisType.Linear)]
        public SpecPlotAxisType AxisType
        {
            get { return (SpecPlotAxisType)GetValue(AxisTypeProperty); }
            set { SetValue(AxisTypeProperty, value); }
        }
        #endregion

        #endregion

        #region events
        /// <summary>
        /// Occurs when AxisGroup property changed
        /// </summary>
        public event EventHandler AxisGroupChanged;

        /// <summary>
        /// Triggers AxisGroupChanged event
        /// </summary>
        protected virtual void OnAxisGroupChanged()
        {
            if (AxisGroupChanged != null)
            {
                AxisGroupChanged(this, EventArgs.Empty);
            }
        }

        #endregion

        #region save load methods

        /// <summary>
        /// Gets the string that represents the settings of this instance
        /// </summary>
        /// <returns>the string that represents the settings of this instance</returns>
        public string Save()
        {
            XElement xml = new XElement("SpecChemPlotYAxisAttributes");
            xml.SetAttributeValue("AxisGroup", this.AxisGroup);
            xml.SetAttributeValue("AutoAdjustYAxisRange", this.AutoAdjustYAxisRange);
            // YAxisRange is written through its text form. A null range writes no attribute, and
            // loading that text then keeps the current range.
            xml.SetAttributeValue("YAxisRange", this.YAxisRange);
            // The enum is saved by its member name, which is the form Enum.TryParse reads back in
            // TryParse.
            xml.SetAttributeValue("AxisType", this.AxisType);

            return xml.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// Tries to modify settings of this instance according to the input string
        /// </summary>
        /// <param name="text">the text to be processed</param>
        public void TryParse(string text)
        {
            XElement xml = SpecPlotCurveFormat.TryParseXElement(text);
            // Text that does not parse as XML leaves all settings unchanged.
            if (xml == null)
            {
                return;
            }


            // A missing AxisGroup attribute clears the group to null and raises AxisGroupChanged
            // if a group was set. The other settings instead keep their current values when their
            // attribute is missing.
            AxisGroup = (string)xml.Attribute("AxisGroup");



            bool? autoAdjustYAxisRange = (bool?)xml.Attribute("AutoAdjustYAxisRange");
            if (autoAdjustYAxisRange != null)
            {
                AutoAdjustYAxisRange = autoAdjustYAxisRange.Value;
            }

            string yAxisRangeText = (string)xml.Attribute("YAxisRange");
            // A blank range keeps the current range. A non-blank value is replaced by whatever
            // SpecPlotValueRange.TryParse returns for it.
            if (!string.IsNullOrWhiteSpace(yAxisRangeText))
            {
                YAxisRange = SpecPlotValueRange.TryParse(yAxisRangeText);
            }

            XAttribute axisTypeAttr = xml.Attribute("AxisType");
            if (axisTypeAttr != null)
            {
                SpecPlotAxisType axisType = SpecPlotAxisType.Linear;
                // An unknown enum name leaves AxisType unchanged. Enum.TryParse also accepts
                // numeric text.
                if (Enum.TryParse<SpecPlotAxisType>(axisTypeAttr.Value, out axisType))
                {
                    AxisType = axisType;
                }
            }
        }

        /// <summary>
        /// Checks whether the input string contains the same settings with this instance
        /// </summary>
        /// <param name="settings">the input string to be compared</param>
        /// <returns>true if the input string contains the same settings with this instance</returns>
        public bool EqualsToSettings(string settings)
        {
            // Unparseable settings are never equal to this instance.
            XElement xml = SpecPlotCurveFormat.TryParseXElement(settings);

            if (xml == null)
                return false;

            // The checks return false at the first difference, so later attributes are not
            // examined. AxisGroup is compared using the current culture.
            if (!SpecPlotEqualMethods.EqualsEx(AxisGroup, xml.Attribute("AxisGroup"), StringComparison.CurrentCulture))
                return false;

            if (!SpecPlotEqualMethods.EqualsEx(AutoAdjustYAxisRange, xml.Attribute("AutoAdjustYAxisRange")))
                return false;

            if (!SpecPlotEqualMethods.EqualsEx(YAxisRange, (String)xml.Attribute("YAxisRange")))
                return false;

            if (!SpecPlotEqualMethods.EnumEquals(AxisType, (String)xml.Attribute("AxisType")))
                return false;

            return true;
        }

        #endregion
    }
}
