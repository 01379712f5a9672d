using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Xml.Linq;
using BelneLia.Adb.AdsAccessor;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.MMControls.Plotting;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Events;
using Microsoft.Practices.Unity;

namespace BelneLia.LanroVex.Modules.SpecChemPlot
{
    /// <summary>
    /// Defines the base class of variable of spec in chemical property plot
    /// </summary>
    public abstract class SpecChemPlotVariableBase : DependencyObject
    {
        #region properties

        #region Name

        /// <summary>
        /// Identifies the Name Dependency Property
        /// </summary>
        public static readonly DependencyProperty NameProperty =
            DependencyProperty.Register(
                "Name",
                typeof(string),
                typeof(SpecChemPlotVariableBase), new PropertyMetadata(OnNamePropertyChanged));

        /// <summary>
        /// Gets or sets name of this object. The property has default value null
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        public string Name
        {
            // Reading or writing Name goes through the WPF property system, so every change raises
            // OnNamePropertyChanged and the resolved names are rebuilt.
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        /// <summary>
        /// Called when Name changed. Name changes will affect ResolvedNameWithoutUnit
        /// </summary>
        /// <param name="d">this reference</param>
        /// <param name="e">event args</param>
        private static void OnNamePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as SpecChemPlotVariableBase).RefreshNameWithoutUnit();
        }
        #endregion

        #region CxsPath

        /// <summary>
        /// Identifies the CxsPath Dependency Property
        /// </summary>
        public static readonly DependencyProperty CxsPathProperty =
            DependencyProperty.Register(
                "CxsPath",
                typeof(string),
                typeof(SpecChemPlotVariableBase),
                new PropertyMetadata(OnCxsPathPropertyChanged));

        /// <summary>
        /// Gets or sets cxs path of this spec. The property has default value null
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        public string CxsPath
        {
            get { return (string)GetValue(CxsPathProperty); }
            set { SetValue(CxsPathProperty, value); }
        }

        /// <summary>
        /// Handles CxsPath change
        /// </summary>
        /// <param name="d">this reference</param>
        /// <param name="e">event args</param>
        private static void OnCxsPathPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as SpecChemPlotVariableBase).RecordPath = CxsAndAdsPathConverter.GetRecordPath((string)e.NewValue); // calculate RecordPath property
        }
        #endregion

        #region DefinedVariableId

        /// <summary>
        /// Identifies the DefinedVariableId Dependency Property
        /// </summary>
        public static readonly DependencyProperty DefinedVariableIdProperty =
            DependencyProperty.Register(
                "DefinedVariableId",
                typeof(string),
                typeof(SpecChemPlotVariableBase),
                new PropertyMetadata(OnDefinedVariableIdPropertyChanged));

        /// <summary>
        /// Gets or sets defined variable Id of this spec. The property has default value null
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        public string DefinedVariableId
        {
            get { return (string)GetValue(DefinedVariableIdProperty); }
            set { SetValue(DefinedVariableIdProperty, value); }
        }

        /// <summary>
        /// Called when DefinedVariableId changed. DefinedVariableId changes will affect ResolvedNameWithoutUnit
        /// </summary>
        /// <param name="d">this reference</param>
        /// <param name="e">event args</param>
        private static void OnDefinedVariableIdPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as SpecChemPlotVariableBase).RefreshNameWithoutUnit();
        }
        #endregion

        #region AbsoluteAdsPath

        /// <summary>
        /// Identifies the AbsoluteAdsPath Dependency Property
        /// </summary>
        public static readonly DependencyProperty AbsoluteAdsPathProperty =
            DependencyProperty.Register(
                "AbsoluteAdsPath",
                typeof(string),
                typeof(SpecChemPlotVariableBase));

        /// <summary>
        /// Gets or sets absolute Ads path of this spec. The property has default value null
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        public string AbsoluteAdsPath
        {
            get { return (string)GetValue(AbsoluteAdsPathProperty); }
            set { SetValue(AbsoluteAdsPathProperty, value); }
        }
        #endregion
        #region IslOgarithm

        /// <summary>
        /// Identifies the IsLogarithm Dependency Property
        /// </summary>
        public static readonly DependencyProperty IsLogarithmProperty =
            DependencyProperty.Register(
                "IsLogarithm ",
                typeof(bool),
                typeof(SpecChemPlotVariableBase));

        /// <summary>
        /// Gets or sets IsLogarithm. The property has default value false
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool IsLogarithm
        {
            get { return (bool)GetValue(IsLogarithmProperty); }
            set { SetValue(IsLogarithmProperty, value); }
        }
        #endregion

        #region IsControllersVar

        /// <summary>
        /// Identifies the IsControllersVar Dependency Property
        /// </summary>
        public static readonly DependencyProperty IsControllersVarProperty =
            DependencyProperty.Register(
                "IsControllersVar",
                typeof(bool),
                typeof(SpecChemPlotVariableBase));

        /// <summary>
        /// Gets or sets IsControllersVar. The property has default value false
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool IsControllersVar
        {
            get { return (bool)GetValue(IsControllersVarProperty); }
            set { SetValue(IsControllersVarProperty, value); }
        }
        #endregion

        #region RecordPath

        /// <summary>
        /// Identifies the RecordPath dependency property key
        /// </summary>
        private static readonly DependencyPropertyKey RecordPathPropertyKey =
            DependencyProperty.RegisterReadOnly(
                "RecordPath",
                typeof(string),
                typeof(SpecChemPlotVariableBase),
                new PropertyMetadata(OnRecordPathPropertyChanged));

        /// <summary>
        /// Identifies the RecordPath dependency property
        /// </summary>
        public static readonly DependencyProperty RecordPathProperty = RecordPathPropertyKey.DependencyProperty;

        /// <summary>
        /// Gets record path of this spec variable. The property has default value null
        /// </summary>
        public string RecordPath
        {
            get { return (string)GetValue(RecordPathProperty); }

            private set { SetValue(RecordPathPropertyKey, value); }
        }

        /// <summary>
        /// RecordPath feeds RegenerateNameWithoutUnit, so any change to it must rebuild
        /// ResolvedNameWithoutUnit. That in turn rebuilds ResolvedDisplayName.
        /// </summary>
        private static void OnRecordPathPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as SpecChemPlotVariableBase).RefreshNameWithoutUnit();
        }
        #endregion

        #region PhysicalType

        /// <summary>
        /// Identifies the PhysicalType dependency property key
        /// </summary>
        private static readonly DependencyPropertyKey PhysicalTypePropertyKey =
            DependencyProperty.RegisterReadOnly(
                "PhysicalType",
                typeof(int),
                typeof(SpecChemPlotVariableBase),
                new PropertyMetadata(0, OnPhysicalTypePropertyChanged));

        /// <summary>
        /// Identifies the PhysicalType dependency property
        /// </summary>
        public static readonly DependencyProperty PhysicalTypeProperty = PhysicalTypePropertyKey.DependencyProperty;

        /// <summary>
        /// Gets physical type of this spec variable. The property has default value 0
        /// </summary>
        public int PhysicalType
        {
            get { return (int)GetValue(PhysicalTypeProperty); }

            internal set { SetValue(PhysicalTypePropertyKey, value); }
        }

        /// <summary>
        /// A new PhysicalType selects a different default display unit, so DisplayUnit is looked up
        /// again.
        /// </summary>
        private static void OnPhysicalTypePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as SpecChemPlotVariableBase).OnPhysicalTypeChanged((int)e.OldValue, (int)e.NewValue);
        }
        #endregion

        #region DisplayUnit

        /// <summary>
        /// Identifies the DisplayUnit dependency property key
        /// </summary>
        private static readonly DependencyPropertyKey DisplayUnitPropertyKey =
            DependencyProperty.RegisterReadOnly(
                "DisplayUnit",
                typeof(string),
                typeof(SpecChemPlotVariableBase),
                new PropertyMetadata(OnDisplayUnitPropertyChanged));

        /// <summary>
        /// Identifies the DisplayUnit dependency property
        /// </summary>
        public static readonly DependencyProperty DisplayUnitProperty = DisplayUnitPropertyKey.DependencyProperty;

        /// <summary>
        /// Gets default display unit of this spec variable. The property has default value null
        /// </summary>
        public string DisplayUnit
        {
            get { return (string)GetValue(DisplayUnitProperty); }

            private set { SetValue(DisplayUnitPropertyKey, value); }
        }

        /// <summary>
        /// The unit is part of ResolvedDisplayName, so the display name is rebuilt whenever the
        /// unit changes.
        /// </summary>
        private static void OnDisplayUnitPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as SpecChemPlotVariableBase).OnDisplayUnitChanged((string)e.OldValue, (string)e.NewValue);
        }
        #endregion

        #region ResolvedNameWithoutUnit

        /// <summary>
        /// Identifies the ResolvedNameWithoutUnit dependency property key
        /// </summary>
        private static readonly DependencyPropertyKey ResolvedNameWithoutUnitPropertyKey =
            DependencyProperty.RegisterReadOnly(
                "ResolvedNameWithoutUnit",
                typeof(string),
                typeof(SpecChemPlotVariableBase),
                new PropertyMetadata(OnResolvedNameWithoutUnitPropertyChanged));

        /// <summary>
        /// Identifies the ResolvedNameWithoutUnit dependency property
        /// </summary>
        public static readonly DependencyProperty ResolvedNameWithoutUnitProperty = ResolvedNameWithoutUnitPropertyKey.DependencyProperty;

        /// <summary>
        /// Gets resolved name without unit of this spec variable. The property has default value null
        /// </summary>
        public string ResolvedNameWithoutUnit
        {
            get { return (string)GetValue(ResolvedNameWithoutUnitProperty); }
            private set { SetValue(ResolvedNameWithoutUnitPropertyKey, value); }
        }

        /// <summary>
        /// ResolvedDisplayName combines this value with DisplayUnit, so it must follow every change
        /// here.
        /// </summary>
        private static void OnResolvedNameWithoutUnitPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as SpecChemPlotVariableBase).OnResolvedNameWithoutUnitChanged((string)e.OldValue, (string)e.NewValue);
        }
        #endregion


        #region ResolvedDisplayName

        /// <summary>
        /// Identifies the ResolvedDisplayName dependency property key
        /// </summary>
        private static readonly DependencyPropertyKey ResolvedDisplayNamePropertyKey =
            DependencyProperty.RegisterReadOnly(
                "ResolvedDisplayName",
                typeof(string),
                typeof(SpecChemPlotVariableBase),
                new PropertyMetadata(OnResolvedDisplayNamePropertyChanged));

        /// <summary>
        /// Identifies the ResolvedDisplayName dependency property
        /// </summary>
        public static readonly DependencyProperty ResolvedDisplayNameProperty = ResolvedDisplayNamePropertyKey.DependencyProperty;

        /// <summary>
        /// Gets resolved display name(with unit) of this spec variable. The property has default value null
        /// </summary>
        public string ResolvedDisplayName
        {
            get { return (string)GetValue(ResolvedDisplayNameProperty); }
            private set { SetValue(ResolvedDisplayNamePropertyKey, value); }
        }

        /// <summary>
        /// The WPF property system calls this only when the value actually differs, so
        /// ResolvedDisplayNameChanged is not raised for a repeated identical name.
        /// </summary>
        private static void OnResolvedDisplayNamePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as SpecChemPlotVariableBase).OnResolvedDisplayNameChanged((string)e.OldValue, (string)e.NewValue);
        }
        #endregion

        #region UnityContainer

        private Microsoft.Practices.Unity.IUnityContainer _unityContainer = null;

        internal Microsoft.Practices.Unity.IUnityContainer UnityContainer
        {
            get
            {
                return _unityContainer;
            }
            set
            {
                // Assigning the same container again does nothing, which prevents a second
                // subscription to the same event.
                if (_unityContainer != value)
                {
                    // Unsubscribe from the old container's aggregator before replacing it.
                    // Otherwise this object would keep receiving unit set changes from the
                    // container it no longer uses.
                    if (_unityContainer != null)
                    {
                        _unityContainer.Resolve<IEventAggregator>().GetEvent<Infrastructure.Events.GlobalUnitSetChangedEvent>()
                            .Unsubscribe(OnGlobalUnitSetChangedEvent);
                    }

                    _unityContainer = value;

                    if (_unityContainer != null)
                    {
                        // While a container is attached, a change of the global unit set looks up
                        // the default display unit again.
                        _unityContainer.Resolve<IEventAggregator>().GetEvent<Infrastructure.Events.GlobalUnitSetChangedEvent>()
                            .Subscribe(OnGlobalUnitSetChangedEvent);
                    }

                    // The display unit is looked up again, and the display name is rebuilt from the
                    // current ResolvedNameWithoutUnit and DisplayUnit whenever the container changes,
                    // including when it is cleared.
                    RefreshDisplayUnit();
                    RefreshDisplayName();
                }
            }
        }

        private void OnGlobalUnitSetChangedEvent(Infrastructure.Events.GlobalUnitSetChangedEventArgs args)
        {
            RefreshDisplayUnit();
        }
        #endregion

        #endregion

        #region events
        /// <summary>
        /// Occurs when ResolvedDisplayName changed
        /// </summary>
        public event EventHandler ResolvedDisplayNameChanged;
        #endregion

        #region functions

        #region help functions

        /// <summary>
        /// Refreshes DisplayUnit from the default display units of PhysicalType
        /// </summary>
        private void RefreshDisplayUnit()
        {
            // If no container is attached, or no units provider is registered, DisplayUnit ends up
            // null.
            MMControls.IAdbUnitsProvider unitsProvider = null;
            if (UnityContainer != null)
            {
                unitsProvider = Microsoft.Practices.Composite.UnityExtensions.UnityContainerHelper.TryResolve<MMControls.IAdbUnitsProvider>(UnityContainer);
            }

            string unit = null;
            // A PhysicalType of 0, the default value, never asks the provider and always leaves
            // DisplayUnit null.
            if (unitsProvider != null && PhysicalType != 0)
            {
                unit = unitsProvider.GetDefaultDisplayUnits(PhysicalType);
            }

            DisplayUnit = unit;
        }

        private void RefreshNameWithoutUnit()
        {
            ResolvedNameWithoutUnit = RegenerateNameWithoutUnit();
        }

        private void RefreshDisplayName()
        {
            ResolvedDisplayName = RegenerateDisplayName();
        }

        /// <summary>
        /// Precedence: a non-empty Name always wins. Otherwise the name is built from RecordPath
        /// and DefinedVariableId, and either part may be missing. For example, RecordPath "B1" and
        /// DefinedVariableId "TEMP" give "B1.TEMP". With only "B1" the result is "B1". If both are
        /// empty, the result is DefinedVariableId as it stands, which may be null.
        /// </summary>
        private string RegenerateNameWithoutUnit()
        {
            if (!String.IsNullOrEmpty(Name))
                return Name;

            string definedVariableId = this.DefinedVariableId;
            if (String.IsNullOrEmpty(definedVariableId))
                definedVariableId = DefinedVariableId;

            string result = null;
            if (String.IsNullOrEmpty(RecordPath))
            {
                result = definedVariableId;
            }
            else
            {
                if (String.IsNullOrEmpty(definedVariableId))
                {
                    result = RecordPath;
                }
                else
                {
                    result = String.Format("{0}.{1}", RecordPath, definedVariableId);
                }
            }
            return result;
        }

        /// <summary>
        /// Examples: name "B1.TEMP" with unit "C" gives "B1.TEMP (C)". Name "B1.TEMP" with no unit
        /// gives "B1.TEMP". A blank name with unit "C" gives "C". A blank name with no unit returns
        /// DisplayUnit, which may be null.
        /// </summary>
        private string RegenerateDisplayName()
        {
            // The name is tested with IsNullOrWhiteSpace but the unit with IsNullOrEmpty. A name
            // made only of spaces therefore falls back to the unit alone.
            if (String.IsNullOrWhiteSpace(ResolvedNameWithoutUnit))
                return DisplayUnit;

            if (String.IsNullOrEmpty(DisplayUnit))
                return ResolvedNameWithoutUnit;

            return String.Format("{0} ({1})", ResolvedNameWithoutUnit, DisplayUnit);
        }

        protected virtual void OnResolvedNameWithoutUnitChanged(string oldValue, string newValue)
        {
            RefreshDisplayName();
        }

        protected virtual void OnResolvedDisplayNameChanged(string oldValue, string newValue)
        {
            // Handlers run synchronously, on the thread that changed the property.
            if (ResolvedDisplayNameChanged != null)
                ResolvedDisplayNameChanged(this, EventArgs.Empty);
        }

        protected virtual void OnPhysicalTypeChanged(int oldValue, int newValue)
        {
            RefreshDisplayUnit();
        }

        protected virtual void OnDisplayUnitChanged(string oldValue, string newValue)
        {
            RefreshDisplayName();
        }

        #endregion

        #region save and load

        /// <summary>
        /// Gets the text representing this object
        /// </summary>
        /// <returns>a string containing settings of this object</returns>
        public string Save()
        {
            // The root element name is fixed. Derived classes add their own attributes through
            // SaveProperties but keep this root.
            XElement xml = new XElement("SpecChemPlotVariableBase");
            SaveProperties(xml);
            // DisableFormatting keeps the settings on a single line with no added whitespace.
            return xml.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// Saves all the properties to an XElement
        /// </summary>
        /// <param name="xml">the target XElement</param>
        protected virtual void SaveProperties(XElement xml)
        {
            // SetAttributeValue with a null value writes no attribute. A null string property is
            // therefore absent from the saved text, and TryParseProperties reads it back as null.
            xml.SetAttributeValue("Name", this.Name);
            xml.SetAttributeValue("CxsPath", this.CxsPath);
            xml.SetAttributeValue("DefinedVariableId", this.DefinedVariableId);
            xml.SetAttributeValue("AbsoluteAdsPath", this.AbsoluteAdsPath);
            xml.SetAttributeValue("IsLogarithm", this.IsLogarithm);
            xml.SetAttributeValue("IsControllersVar", this.IsControllersVar);
        }

        /// <summary>
        /// Tries to parse text and set the properties of this object.
        /// If parsing failed, remain the original settings.
        /// </summary>
        /// <param name="text">settings to be parsed</param>
        public void TryParse(string text)
        {
            // Text that does not parse as XML leaves every property unchanged.
            XElement xElement = SpecPlotCurveFormat.TryParseXElement(text);
            if (xElement != null)
            {
                TryParseProperties(xElement);
            }
        }

        /// <summary>
        /// Tries to set the properties of this object with the given xml element.
        /// If failed to set one property, remain it's original settings.
        /// </summary>
        /// <param name="xml">the target XElement</param>
        protected virtual void TryParseProperties(XElement xml)
        {
            // Casting a missing attribute to string yields null. Unlike the bool properties below,
            // these string properties are cleared when their attribute is absent rather than
            // keeping their current values.
            Name = (String)xml.Attribute("Name");
            // Setting CxsPath also recomputes RecordPath and then the resolved names.
            CxsPath = (String)xml.Attribute("CxsPath");
            DefinedVariableId = (String)xml.Attribute("DefinedVariableId");
            AbsoluteAdsPath = (String)xml.Attribute("AbsoluteAdsPath");
            // A missing attribute gives a null bool?, so the current value is kept. An attribute
            // that is present but not a valid boolean makes the explicit cast throw a
            // FormatException.
            bool? isLogarithm = (bool?)xml.Attribute("IsLogarithm");
            if (isLogarithm.HasValue)
            {
                IsLogarithm = isLogarithm.Value;
            }

            bool? isControllersVar = (bool?)xml.Attribute("IsControllersVar");
            if (isControllersVar.HasValue)
            {
                IsControllersVar = isControllersVar.Value;
            }
        }

        /// <summary>
        /// Checks if the settings defined by the input string representing the same information with this instance.
        /// </summary>
        /// <param name="settings">the input string to be compared to this object</param>
        /// <returns>an object containing result of comparison</returns>
        internal ResultEqualsTo EqualsToSettings(string settings)
        {
            // The context compares one property after another and records the first property that
            // differs in CurrentResult.
            SpecChemPlotEqualsToContext context = new SpecChemPlotEqualsToContext();
            XElement xElement = SpecPlotCurveFormat.TryParseXElement(settings);

            // Unparseable settings never count as equal. The marker text tells the caller why the
            // comparison failed.
            if (xElement == null)
            {
                context.CurrentResult.Result = false;
                context.CurrentResult.DifferedPropertyName = "Xml NULL";
            }
            else
            {
                context
                .IsPropertyEqualsToXAttribute<string>(
                    CxsPath,
                    xElement, "CxsPath")

                .IsPropertyEqualsToXAttribute<string>(
                    DefinedVariableId,
                    xElement, "DefinedVariableId")

                .IsPropertyEqualsToXAttribute<string>(
                    AbsoluteAdsPath,
                    xElement, "AbsoluteAdsPath")

                .IsPropertyEqualsToXAttribute(IsLogarithm, xElement, "IsLogarithm")

                .IsPropertyEqualsToXAttribute(IsControllersVar, xElement, "IsControllersVar");
            }

            return context.CurrentResult;
        }

        /// <summary>
        /// Checks if the settings defined by the input string representing the same information with this instance
        /// </summary>
        /// <param name="xml">the input string to be compared to this object</param>
        /// <returns>True if the settings defined are equal to information of this instance</returns>
        protected virtual bool EqualsToSettingsOverride(XElement xml)
        {
            return EqualsToSettings(xml != null ? xml.ToString(SaveOptions.DisableFormatting) : null).Result;
        }

        #endregion

        #region methods to check whether the reference is still existing
        /// <summary>
        /// Check whether the reference of this spec is still existing
        /// </summary>
        /// <returns>true if the owner record of this spec is still existing</returns>
        public bool IsOwnerRecordStillExisting()
        {
            // Without a container, or when RecordPath is empty, the record cannot be looked up, so
            // the method reports false.
            if (UnityContainer != null && !String.IsNullOrEmpty(RecordPath))
            {
                // An undotted record name is tried first as a top-level block and then as a
                // top-level stream.
                if (!RecordPath.Contains('.'))
                {
                    string recordCxsPath = CxsPathHelper.EnsurePrefix(CxsPathHelper.JoinPath("Blocks", RecordPath));
                    if (ApwnDocumentControl.IsMainNodeExisting(UnityContainer, recordCxsPath))
                    {
                        return true;
                    }
                    recordCxsPath = CxsPathHelper.EnsurePrefix(CxsPathHelper.JoinPath("Streams", RecordPath));
                    if (ApwnDocumentControl.IsMainNodeExisting(UnityContainer, recordCxsPath))
                    {
                        return true;
                    }
                }
                else
                {
                    // A dotted RecordPath walks nested blocks. For example, "A.B.C" is tried as
                    // Top.appModelV8.Blocks.A.Data.Blocks.B.Data.Blocks.C and then as
                    // Top.appModelV8.Blocks.A.Data.Blocks.B.Data.Streams.C.
                    string[] recordNames = RecordPath.Split('.');
                    StringBuilder sb = new StringBuilder("Top.appModelV8");
                    sb.Append('.').Append("Blocks");
                    sb.Append('.').Append(recordNames[0]);


                    // Only the middle segments become nested blocks. The first segment is already
                    // appended above, and the last segment is tried below as either a block or a
                    // stream.
                    for (int i = 1; i < recordNames.Length - 1; ++i)
                    {
                        sb.Append('.').Append("Data.Blocks").Append('.').Append(recordNames[i]);
                    }

                    string temp = sb.ToString() + ".Data.Blocks." + recordNames[recordNames.Length - 1];
                    if (ApwnDocumentControl.IsMainNodeExisting(UnityContainer, temp))
                    {
                        return true;
                    }
                    temp =
                        sb.ToString() + ".Data.Streams." + recordNames[recordNames.Length - 1];
                    if (ApwnDocumentControl.IsMainNodeExisting(UnityContainer, temp))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        #endregion

        #region misc methods

        private static string GetEngineVariableId(string definedVariableId)
        {
            // The id is upper-cased with the invariant culture before the lookup, so the lookup
            // does not depend on the case of the input.
            return AccessorElementExtensions.GetStringAtPath(AccessorElementExtensions.ElementAt("DefineToEONameMap"), definedVariableId.ToUpperInvariant());
        }
        #endregion



        #endregion
    }
}
