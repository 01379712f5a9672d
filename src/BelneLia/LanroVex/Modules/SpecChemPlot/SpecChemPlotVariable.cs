/*
 * Plot curve variable that derives its Y-axis grouping and value format from unit and naming
 * settings, and stores its display options as XML. Axis grouping is resolved in two stages.
 * RefreshResolvedAxisGroupWithoutUnit picks a name from the Y-axis attribute,
 * AxisGroupWithoutUnit, or the base class's ResolvedNameWithoutUnit. A change of that read-only
 * result triggers RefreshResolvedAxisGroup, which appends DisplayUnit unless units are ignored.
 * Changes to the axis attribute, AxisGroupWithoutUnit, ResolvedNameWithoutUnit, DisplayUnit and
 * IgnoreUnitsForAxisGroup each re-enter this chain.
 */
using System;
using System.Windows;
using System.Xml.Linq;
using BelneLia.LanroVex.MMControls.Plotting;
using DependencyObject = System.Windows.DependencyObject;

namespace BelneLia.LanroVex.Modules.SpecChemPlot {
    public class SpecChemPlotVariable : SpecChemPlotVariableBase, ISpecChemPlotCurve {

        public bool IsVisible {
            get { return (bool) GetValue(IsVisibleProperty); }
            set { SetValue(IsVisibleProperty, value); }
        }

        public bool IgnoreUnitsForAxisGroup {
            get { return (bool)GetValue(IgnoreUnitsForAxisGroupProperty); }
            set { SetValue(IgnoreUnitsForAxisGroupProperty, value); }
        }
        public string AxisGroupWithoutUnit {
            get { return (string)GetValue(AxisGroupWithoutUnitProperty); }
            set { SetValue(AxisGroupWithoutUnitProperty, value); }
        }
        public string ResolvedAxisGroupWithoutUnit {
            get { return (string)GetValue(ResolvedAxisGroupWithoutUnitProperty); }
            private set { SetValue(ResolvedAxisGroupWithoutUnitPropertyKey, value); }
        }
        public string ResolvedAxisGroup {
            get { return (string)GetValue(ResolvedAxisGroupProperty); }
            private set { SetValue(ResolvedAxisGroupPropertyKey, value); }
        }
        /// <summary>
        /// Composite format string for a value. With DisplayUnit "C" it is "{0:g6} (C)", so
        /// 123.4567891 shows as "123.457 (C)". It stays null until DisplayUnit first changes.
        /// </summary>
        public string ScooterValueFormat {
            get { return (string)GetValue(ScooterValueFormatProperty); }
            private set { SetValue(ScooterValueFormatPropertyKey, value); }
        }

        private SpecChemPlotYAxisAttributes _yAxisAttribute;
        private SpecPlotCurveFormat _curveFormat;

        /// <summary>
        /// Created on first access and subscribed to AxisGroupChanged, so any code that reads it,
        /// including the refresh and XML methods, wires up the event. The field is assigned only
        /// here.
        /// </summary>
        public SpecChemPlotYAxisAttributes YAxisAttribute {
            get {
                if (null == _yAxisAttribute) {
                    _yAxisAttribute = new SpecChemPlotYAxisAttributes();
                    _yAxisAttribute.AxisGroupChanged += YAxisAttribute_AxisGroupChanged;
                }
                return _yAxisAttribute;
            }
        }
        /// <summary>
        /// Created on first access and kept for the lifetime of the instance.
        /// </summary>
        public SpecPlotCurveFormat CurveFormat {
            get {
                if (null == _curveFormat) {
                    _curveFormat = new SpecPlotCurveFormat();
                }
                return _curveFormat;
            }
        }

        private void YAxisAttribute_AxisGroupChanged(object sender, EventArgs e) {
            RefreshResolvedAxisGroupWithoutUnit();
        }
        /// <summary>
        /// A non-null YAxisAttribute.AxisGroup wins even when it is empty. Otherwise a non-empty
        /// AxisGroupWithoutUnit is used, else ResolvedNameWithoutUnit.
        /// </summary>
        private void RefreshResolvedAxisGroupWithoutUnit() {
            if (null != YAxisAttribute.AxisGroup) {
                ResolvedAxisGroupWithoutUnit = YAxisAttribute.AxisGroup;
            } else {
                if (!string.IsNullOrEmpty(AxisGroupWithoutUnit)) {
                    ResolvedAxisGroupWithoutUnit = AxisGroupWithoutUnit;
                } else {
                    ResolvedAxisGroupWithoutUnit = ResolvedNameWithoutUnit;
                }
            }
        }
        /// <summary>
        /// With units, "Temperature" and "C" give "Temperature (C)", and an empty group gives just
        /// "C". When units are ignored or DisplayUnit is empty, the unit-free group is passed
        /// through.
        /// </summary>
        private void RefreshResolvedAxisGroup() {
            if (IgnoreUnitsForAxisGroup) {
                ResolvedAxisGroup = ResolvedAxisGroupWithoutUnit;
            } else {
                if (string.IsNullOrEmpty(DisplayUnit)) {
                    ResolvedAxisGroup = ResolvedAxisGroupWithoutUnit;
                } else {
                    if (string.IsNullOrEmpty(ResolvedAxisGroupWithoutUnit)) {
                        ResolvedAxisGroup = DisplayUnit;
                    } else {
                        ResolvedAxisGroup = string.Format("{0} ({1})", ResolvedAxisGroupWithoutUnit, DisplayUnit);
                    }
                }
            }
        }
        /// <summary>
        /// Runs on every unit change. A blank unit leaves the plain six-significant-digit format,
        /// and the axis group is recomputed after the format is set.
        /// </summary>
        protected override void OnDisplayUnitChanged(string oldValue, string newValue) {
            base.OnDisplayUnitChanged(oldValue, newValue);
            if (string.IsNullOrWhiteSpace(newValue)) {
                ScooterValueFormat = "{0:g6}";
            } else {
                ScooterValueFormat = "{0:g6} (" + newValue + ")";
            }
            RefreshResolvedAxisGroup();
        }
        protected override void OnResolvedNameWithoutUnitChanged(string oldValue, string newValue) {
            base.OnResolvedNameWithoutUnitChanged(oldValue, newValue);
            RefreshResolvedAxisGroupWithoutUnit();
        }
        /// <summary>
        /// Reached from the read-only property's change callback, which WPF raises only when the
        /// value actually differs. A refresh that yields the same unit-free group therefore does
        /// not recompute ResolvedAxisGroup here.
        /// </summary>
        protected virtual void OnResolvedAxisGroupWithoutUnitChanged(string oldValue, string newValue) {
            RefreshResolvedAxisGroup();
        }

        #region SETTINGS_PERSISTENCE

        protected override void SaveProperties(XElement xml) {
            base.SaveProperties(xml);
            xml.SetAttributeValue("IsVisible", IsVisible);
            xml.SetElementValue("YAxisAttribute", YAxisAttribute.Save());
            xml.SetElementValue("CurveFormat", CurveFormat.Save());
        }
        /// <summary>
        /// The bool? cast yields null for a missing attribute, so the current IsVisible value is
        /// then kept.
        /// </summary>
        protected override void TryParseProperties(XElement xml) {
            base.TryParseProperties(xml);
            var isVisible = (bool?)xml.Attribute("IsVisible");
            if (null != isVisible) {
                IsVisible = isVisible.Value;
            }
            YAxisAttribute.TryParse((string)xml.Element("YAxisAttribute"));
            CurveFormat.TryParse((string)xml.Element("CurveFormat"));
        }
        /// <summary>
        /// Compares this class's settings first and stops at the first mismatch; the base
        /// comparison runs only when all three match.
        /// </summary>
        protected override bool EqualsToSettingsOverride(XElement xml) {
            if (!SpecPlotEqualMethods.EqualsEx(IsVisible, xml.Attribute("IsVisible"))) {
                return false;
            }
            if (!YAxisAttribute.EqualsToSettings((string)xml.Element("YAxisAttribute"))) {
                return false;
            }
            if (!CurveFormat.EqualsToSettings((string)xml.Element("CurveFormat"))) {
                return false;
            }
            return base.EqualsToSettingsOverride(xml);
        }

        #endregion

        #region DEPENDENCY_PROPERTIES

        /// <summary>
        /// Defaults to true. IgnoreUnitsForAxisGroup defaults to false and AxisGroupWithoutUnit to
        /// an empty string, so by default the fallback to ResolvedNameWithoutUnit applies.
        /// </summary>
        public static readonly DependencyProperty IsVisibleProperty =
            DependencyProperty.Register("IsVisible", typeof(bool), typeof(SpecChemPlotVariable), new PropertyMetadata(true));
        public static readonly DependencyProperty IgnoreUnitsForAxisGroupProperty =
            DependencyProperty.Register("IgnoreUnitsForAxisGroup", typeof(bool), typeof(SpecChemPlotVariable), new PropertyMetadata(OnIgnoreUnitsForAxisGroupPropertyChanged));
        public static readonly DependencyProperty AxisGroupWithoutUnitProperty =
            DependencyProperty.Register("AxisGroupWithoutUnit", typeof(string), typeof(SpecChemPlotVariable), new PropertyMetadata(string.Empty, OnAxisGroupWithoutUnitPropertyChanged));

        /// <summary>
        /// Read-only properties set only through the private keys by the refresh methods; of the
        /// three, only ResolvedAxisGroupWithoutUnit has a change callback.
        /// </summary>
        private static readonly DependencyPropertyKey ResolvedAxisGroupPropertyKey =
            DependencyProperty.RegisterReadOnly("ResolvedAxisGroup", typeof(string), typeof(SpecChemPlotVariable), new PropertyMetadata());
        public static readonly DependencyProperty ResolvedAxisGroupProperty = ResolvedAxisGroupPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey ResolvedAxisGroupWithoutUnitPropertyKey =
            DependencyProperty.RegisterReadOnly("ResolvedAxisGroupWithoutUnit", typeof(string), typeof(SpecChemPlotVariable), new PropertyMetadata(OnResolvedAxisGroupWithoutUnitPropertyChanged));
        public static readonly DependencyProperty ResolvedAxisGroupWithoutUnitProperty = ResolvedAxisGroupWithoutUnitPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey ScooterValueFormatPropertyKey =
            DependencyProperty.RegisterReadOnly("ScooterValueFormat", typeof(string), typeof(SpecChemPlotVariable), new PropertyMetadata());
        public static readonly DependencyProperty ScooterValueFormatProperty = ScooterValueFormatPropertyKey.DependencyProperty;

        private static void OnIgnoreUnitsForAxisGroupPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            (d as SpecChemPlotVariable).RefreshResolvedAxisGroup();
        }
        private static void OnAxisGroupWithoutUnitPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            (d as SpecChemPlotVariable).RefreshResolvedAxisGroupWithoutUnit();
        }
        private static void OnResolvedAxisGroupWithoutUnitPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            (d as SpecChemPlotVariable).OnResolvedAxisGroupWithoutUnitChanged((string)e.OldValue, (string)e.NewValue);
        }

        #endregion

    }
}
