using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.WpfControls.Engineering;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    ///     Dialog to create the property set for global data calculation options.
    /// </summary>
    public partial class PropertySetCalculationOptions : Window
    {
        /// <summary>
        /// Each option list falls back to a single "not allowed" entry when the source is empty. A
        /// list with exactly one entry becomes that option's default, and a default value is sent
        /// as null.
        /// </summary>
        private readonly StreamPropertyInfo _propInfo;
        private readonly SmgeHelper _smgeHelper;

        private string _defComponent;
        private string _defBaseComponent;
        private string _defLiquid2Component;
        private string _defWaterBasis;
        private string _defPhase;
        private string _defSubstream;
        private string _defTempUnit;
        private string _defPressUnit;

        private readonly IList<string> _propertyAllowedComponents;
        private readonly IList<string> _propertyAllowedBaseComponents;
        private readonly IList<string> _propertyAllowedBasis;
        private readonly IList<string> _propertyAllowedPhases;
        private readonly IList<string> _propertyAllowedSubstreams;
        private readonly ObservableCollection<string> _propertyAllowedLiquid2Components;
        private readonly IList<string> _propertyAllowedTemperatureUnits;
        private readonly IList<string> _propertyAllowedPressureUnits;

        #region Commands

        public static readonly RoutedUICommand OKCommand;

        #endregion Commands

        #region public properties

        /// <summary>
        ///     The Id of the created property set.
        /// </summary>
        public string CreatedPropSetId { get; set; }

        /// <summary>
        ///     The list of allowed components for this property.
        /// </summary>
        public IList<string> PropertyAllowedComponents
        {
            get { return _propertyAllowedComponents; }
        }

        /// <summary>
        ///     The list of allowed base components for this property.
        /// </summary>
        public IList<string> PropertyAllowedBaseComponents
        {
            get { return _propertyAllowedBaseComponents; }
        }

        /// <summary>
        ///     The list of allowed basis for this property.
        /// </summary>
        public IList<string> PropertyAllowedBasis
        {
            get { return _propertyAllowedBasis; }
        }

        /// <summary>
        ///     The list of allowed phases for this property.
        /// </summary>
        public IList<string> PropertyAllowedPhases
        {
            get { return _propertyAllowedPhases; }
        }

        /// <summary>
        ///     The list of allowed substreams for this property.
        /// </summary>
        public IList<string> PropertyAllowedSubstreams
        {
            get { return _propertyAllowedSubstreams; }
        }

        /// <summary>
        /// The list of allowed second liquid keys.
        /// </summary>
        public ObservableCollection<string> PropertyAllowedLiquid2Components
        {
            get { return _propertyAllowedLiquid2Components; }
        }

        /// <summary>
        ///     The list of allowed temperature units for this property.
        /// </summary>
        public IList<string> PropertyAllowedTemperatureUnits
        {
            get { return _propertyAllowedTemperatureUnits; }
        }

        /// <summary>
        ///     The list of allowed pressure units for this property.
        /// </summary>
        public IList<string> PropertyAllowedPressureUnits
        {
            get { return _propertyAllowedPressureUnits; }
        }

        #endregion public properties

        #region Constructors

        /// <summary>
        ///     Constructor to initialize dialog UI.
        /// </summary>
        /// <param name="streamPropertyInfo">Stream property info.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="streamPropertyInfo" /> is null.</exception>
        public PropertySetCalculationOptions(StreamPropertyInfo streamPropertyInfo)
        {
            // _smgeHelper and the Liquid2 collection are created before the null check, so they
            // exist even when the constructor throws.
            _smgeHelper = new SmgeHelper();
            _propertyAllowedLiquid2Components = new ObservableCollection<string>();
            if (streamPropertyInfo == null)
            {
                throw new ArgumentNullException("streamPropertyInfo");
            }
            _propInfo = streamPropertyInfo;

            // The combo boxes must exist before the unit texts below are set and before
            // UpdateLiquid2Components reads cboPhase.
            this.InitializeComponent();

            // populate the combo boxes, and other info

            // data sources
            IList<string> components = _smgeHelper.GetPropertyAllowedComponents(streamPropertyInfo);
            IList<string> substreams = _smgeHelper.GetPropertyAllowedSubstreams(streamPropertyInfo);
            IList<string> phases = _smgeHelper.GetPropertyAllowedPhases(streamPropertyInfo);
            IList<string> baseComponents = _smgeHelper.GetPropertyAllowedBaseComponents(streamPropertyInfo);
            IList<string> basis = _smgeHelper.GetPropertyAllowedBasis(streamPropertyInfo);
            IList<string> pressUnits = _smgeHelper.GetPressureUnitsList();
            IList<string> tempUnits = _smgeHelper.GetTemperatureUnitsList();

            _propertyAllowedComponents = ConstructDataSource(components);
            if (_propertyAllowedComponents.Count == 1)
            {
                _defComponent = _propertyAllowedComponents[0];
            }

            _propertyAllowedSubstreams = ConstructDataSource(substreams);
            if (_propertyAllowedSubstreams.Count == 1)
            {
                _defSubstream = _propertyAllowedSubstreams[0];
            }

            _propertyAllowedPhases = ConstructDataSource(phases);
            if (_propertyAllowedPhases.Count == 1)
            {
                _defPhase = _propertyAllowedPhases[0];
            }

            _propertyAllowedBaseComponents = ConstructDataSource(baseComponents);
            if (_propertyAllowedBaseComponents.Count == 1)
            {
                _defBaseComponent = _propertyAllowedBaseComponents[0];
            }

            _propertyAllowedBasis = ConstructDataSource(basis);
            if (_propertyAllowedBasis.Count == 1)
            {
                _defWaterBasis = _propertyAllowedBasis[0];
            }

            //Note: we cannot populate items for "Second liquid key component" because the list here is empty

            _propertyAllowedTemperatureUnits = ConstructDataSource(tempUnits);
            // Unit defaults come from the helper only when more than one unit is listed. With a
            // single entry the default stays null, and that entry is passed through as a value.
            if (_propertyAllowedTemperatureUnits.Count > 1)
            {
                _defTempUnit = _smgeHelper.GetDefaultTemperatureUnits();
            }

            _propertyAllowedPressureUnits = ConstructDataSource(pressUnits);
            if (_propertyAllowedPressureUnits.Count > 1)
            {
                _defPressUnit = _smgeHelper.GetDefaultPressureUnits();
            }

            // other info
            cboTemperatureUnits.Text = _defTempUnit;
            cboPressureUnits.Text = _defPressUnit;

            // 2nd liquid key
            UpdateLiquid2Components();
        }

        /// <summary>
        ///     Update Liquid 2 Key Components data and defaults.
        /// </summary>
        private void UpdateLiquid2Components()
        {
            bool needLiquid2Component = false;
            if (cboPhase.SelectedItem != null)
            {
                string selectedPhase = cboPhase.SelectedItem.ToString();
                if (String.Equals("Liquid1", selectedPhase, StringComparison.OrdinalIgnoreCase) ||
                    String.Equals("Liquid2", selectedPhase, StringComparison.OrdinalIgnoreCase))
                {
                    // update allowable 2nd liquid key components
                    IList<string> components = _smgeHelper.GetPropertyAllowedComponents(_propInfo);
                    if (components != null && components.Count > 0)
                    {
                        needLiquid2Component = true;
                        _propertyAllowedLiquid2Components.Clear();
                        foreach (string item in components)
                        {
                            _propertyAllowedLiquid2Components.Add(item);
                        }
                    }
                }
            }

            if (!needLiquid2Component)
            {
                _propertyAllowedLiquid2Components.Clear();
                _propertyAllowedLiquid2Components.Add(ApwDlgRes.PropertySet_CalculationOptions_NotAllowedText);
            }

            // A single entry, whether one component or the "not allowed" text, becomes the
            // default, so choosing it sends null.
            if (_propertyAllowedLiquid2Components.Count == 1)
            {
                _defLiquid2Component = _propertyAllowedLiquid2Components[0];
            }
            else
            {
                _defLiquid2Component = null;
            }
        }

        #endregion Constructors

        #region Command Handlers

        /// <summary>
        /// The sender is always this window type, because the binding is registered for this class
        /// only.
        /// </summary>
        private static void OKCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            PropertySetCalculationOptions window = sender as PropertySetCalculationOptions;
            window.CreatePropSet();
            window.DialogResult = true;
            window.Close();
        }

        private static void OKCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        #endregion Command Handlers

        #region Private methods

        /// <summary>
        ///     Static constructor to register the command handlers.
        /// </summary>
        static PropertySetCalculationOptions()
        {
            // Registered once per type in the static constructor, so every instance shares the
            // same binding without per-window setup.
            OKCommand = new RoutedUICommand(
                "OK",
                "OKCommand",
                typeof(PropertySetCalculationOptions));

            CommandManager.RegisterClassCommandBinding(
                typeof(PropertySetCalculationOptions),
                new CommandBinding(
                    OKCommand,
                    OKCommand_Executed,
                    OKCommand_CanExecute));
        }

        /// <summary>
        ///     Constructs allowed items collection, with the "not allowed" item when the source is empty.
        /// </summary>
        /// <param name="source">The source list.</param>
        /// <returns>The allowed list of strings.</returns>
        private static IList<string> ConstructDataSource(IList<string> source)
        {
            if (source == null || source.Count == 0)
            {
                return new List<string> { ApwDlgRes.PropertySet_CalculationOptions_NotAllowedText };
            }

            return new List<string>(source);
        }

        #endregion Private methods

        #region Event Handlers

        private void cboPhase_SelectionChanged(object sender, RoutedEventArgs e)
        {
            UpdateLiquid2Components();
        }

        private void cboWaterBasis_SelectionChanged(object sender, RoutedEventArgs e)
        {
        }

        private void cboBaseComponent_SelectionChanged(object sender, RoutedEventArgs e)
        {
        }

        private void cboSecondLiquidKeyComponent_SelectionChanged(object sender, RoutedEventArgs e)
        {
        }

        private void cboSubstream_SelectionChanged(object sender, RoutedEventArgs e)
        {
        }

        private void cboComponent_SelectionChanged(object sender, RoutedEventArgs e)
        {
        }

        private void cboTemperatureUnits_SelectionChanged(object sender, RoutedEventArgs e)
        {
        }

        private void cboPressureUnits_SelectionChanged(object sender, RoutedEventArgs e)
        {
        }

        #endregion Event Handlers

        /// <summary>
        /// Each selection equal to its default is passed as null. CreatedPropSetId is sent in and
        /// then replaced by the returned ID.
        /// </summary>
        private void CreatePropSet()
        {
            CreatedPropSetId = _smgeHelper.CreatePropSetForGlobalData(
                CreatedPropSetId,
                _propInfo.EngineName,
                GetStringValue(cboComponent, _defComponent),
                GetStringValue(cboSubstream, _defSubstream),
                GetStringValue(cboPhase, _defPhase),
                GetStringValue(cboWaterBasis, _defWaterBasis),
                GetStringValue(cboBaseComponent, _defBaseComponent),
                GetStringValue(cboSecondLiquidKeyComponent, _defLiquid2Component),
                GetDoubleValue(txtTemperature),
                GetStringValue(cboTemperatureUnits, _defTempUnit),
                GetDoubleValue(txtPressure),
                GetStringValue(cboPressureUnits, _defPressUnit));
        }

        /// <summary>
        /// Gets the value from <paramref name="cbo"/>, return null if equals to default value.
        /// </summary>
        /// <param name="cbo">The combobox.</param>
        /// <param name="defValue">The default value.</param>
        /// <returns>The value in the combobox, return null if equals to default value.</returns>
        private static string GetStringValue(ComboBox cbo, string defValue)
        {
            if (cbo.SelectedItem == null)
            {
                return null;
            }

            string value = cbo.SelectedItem.ToString();
            return value == defValue ? null : value;
        }

        /// <summary>
        /// Gets the value from <paramref name="tb"/> as double.
        /// </summary>
        /// <param name="tb">The <see cref="AesXamValueEdit"/>.</param>
        /// <returns>The double value, or null if value not specified.</returns>
        private static double? GetDoubleValue(AesXamValueEdit tb)
        {
            if (tb.Value == null)
            {
                return null;
            }
            return double.Parse(tb.Value.ToString());
        }
    }
}
