/*
 * Represents one plot curve as a WPF dependency object whose read-only resolved names and axis
 * groups are recomputed through a chain of property-changed callbacks. A change to Name flows to
 * ResolvedNameWithoutUnit, then to ResolvedDisplayName, then to the axis group values, and ends in
 * the ResolvedDisplayNameChanged event. The first entry of DataPoints supplies the physical type
 * whose default display units are appended in parentheses. Save, TryParse and EqualsToSettings
 * share one XML layout with Name and IsVisible attributes, CurveFormat and YAxisAttribute child
 * texts, and a DataPoints element of Point children.
 */
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.MMControls.Plotting;
using FimmtopForManaged;
using Microsoft.Practices.Composite.UnityExtensions;
using Microsoft.Practices.Unity;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Xml.Linq;

namespace BelneLia.LanroVex.Modules.SpecChemPlot
{
	/// This class is designed to represent a curve on the SpecChemProfilePlotControl.
	public class SpecChemProfilePlotVector : DependencyObject, ISpecChemPlotCurve
	{
		#region Properties

		/// <summary>
		/// Each change to Name copies the new value into ResolvedNameWithoutUnit, which starts the
		/// whole resolution chain.
		/// </summary>
		public static readonly DependencyProperty NameProperty = DependencyProperty.Register(nameof(Name), typeof(string), typeof(SpecChemProfilePlotVector), new PropertyMetadata(OnNamePropertyChanged));

		public string Name
		{
			get { return (string)GetValue(NameProperty); }
			set { SetValue(NameProperty, value); }
		}

		static void OnNamePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((d as SpecChemProfilePlotVector)).RefreshNameWithoutUnit();
		}

		/// <summary>
		/// Defaults to true and has no callback, so it only takes part in saving, parsing and
		/// comparing.
		/// </summary>
		public static readonly DependencyProperty IsVisibleProperty = DependencyProperty.Register(nameof(IsVisible), typeof(bool), typeof(SpecChemProfilePlotVector), new PropertyMetadata(true));

		public bool IsVisible
		{
			get { return (bool)GetValue(IsVisibleProperty); }
			set { SetValue(IsVisibleProperty, value); }
		}

		/// <summary>
		/// Switching this flag recomputes ResolvedAxisGroup immediately, adding or dropping the
		/// unit suffix.
		/// </summary>
		public static readonly DependencyProperty IgnoreUnitsForAxisGroupProperty = DependencyProperty.Register(nameof(IgnoreUnitsForAxisGroup), typeof(bool), typeof(SpecChemProfilePlotVector), new PropertyMetadata(OnIgnoreUnitsForAxisGroupPropertyChanged));

		public bool IgnoreUnitsForAxisGroup
		{
			get { return (bool)GetValue(IgnoreUnitsForAxisGroupProperty); }
			set { SetValue(IgnoreUnitsForAxisGroupProperty, value); }
		}

		static void OnIgnoreUnitsForAxisGroupPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((d as SpecChemProfilePlotVector)).RefreshResolvedAxisGroup();
		}

		/// <summary>
		/// Set only by RefreshNameWithoutUnit; WPF calls the callback only when the value really
		/// changes, and the callback then rebuilds ResolvedDisplayName.
		/// </summary>
		static readonly DependencyPropertyKey ResolvedNameWithoutUnitPropertyKey = DependencyProperty.RegisterReadOnly(nameof(ResolvedNameWithoutUnit), typeof(string), typeof(SpecChemProfilePlotVector), new PropertyMetadata(OnResolvedNameWithoutUnitPropertyChanged));
		public static readonly DependencyProperty ResolvedNameWithoutUnitProperty = ResolvedNameWithoutUnitPropertyKey.DependencyProperty;

		public string ResolvedNameWithoutUnit
		{
			get { return (string)GetValue(ResolvedNameWithoutUnitProperty); }
			private set { SetValue(ResolvedNameWithoutUnitPropertyKey, value); }
		}

		static void OnResolvedNameWithoutUnitPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((d as SpecChemProfilePlotVector)).OnResolvedNameWithoutUnitChanged((string)e.OldValue, (string)e.NewValue);
		}

		/// <summary>
		/// Holds the name with units appended when a units string is found; a change refreshes both
		/// axis group values and raises ResolvedDisplayNameChanged.
		/// </summary>
		static readonly DependencyPropertyKey ResolvedDisplayNamePropertyKey = DependencyProperty.RegisterReadOnly(nameof(ResolvedDisplayName), typeof(string), typeof(SpecChemProfilePlotVector), new PropertyMetadata(OnResolvedDisplayNamePropertyChanged));
		public static readonly DependencyProperty ResolvedDisplayNameProperty = ResolvedDisplayNamePropertyKey.DependencyProperty;

		public string ResolvedDisplayName
		{
			get { return (string)GetValue(ResolvedDisplayNameProperty); }
			private set { SetValue(ResolvedDisplayNamePropertyKey, value); }
		}

		/// <summary>
		/// Raised both when ResolvedDisplayName changes and when ResolvedAxisGroup changes, so one
		/// Name change can raise it twice.
		/// </summary>
		public event EventHandler ResolvedDisplayNameChanged;

		/// <summary>
		/// Holds the manual axis group from YAxisAttribute when one is set, otherwise the unit-free
		/// curve name.
		/// </summary>
		static readonly DependencyPropertyKey ResolvedAxisGroupWithoutUnitPropertyKey = DependencyProperty.RegisterReadOnly(nameof(ResolvedAxisGroupWithoutUnit), typeof(string), typeof(SpecChemProfilePlotVector), new PropertyMetadata(OnResolvedAxisGroupWithoutUnitPropertyChanged));
		public static readonly DependencyProperty ResolvedAxisGroupWithoutUnitProperty = ResolvedAxisGroupWithoutUnitPropertyKey.DependencyProperty;

		public string ResolvedAxisGroupWithoutUnit
		{
			get { return (string)GetValue(ResolvedAxisGroupWithoutUnitProperty); }
			private set { SetValue(ResolvedAxisGroupWithoutUnitPropertyKey, value); }
		}

		/// <summary>
		/// Holds ResolvedAxisGroupWithoutUnit, with the units suffix added unless
		/// IgnoreUnitsForAxisGroup is set; a change raises ResolvedDisplayNameChanged.
		/// </summary>
		static readonly DependencyPropertyKey ResolvedAxisGroupPropertyKey = DependencyProperty.RegisterReadOnly(nameof(ResolvedAxisGroup), typeof(string), typeof(SpecChemProfilePlotVector), new PropertyMetadata(OnResolvedAxisGroupPropertyChanged));
		public static readonly DependencyProperty ResolvedAxisGroupProperty = ResolvedAxisGroupPropertyKey.DependencyProperty;

		public string ResolvedAxisGroup
		{
			get { return (string)GetValue(ResolvedAxisGroupProperty); }
			private set { SetValue(ResolvedAxisGroupPropertyKey, value); }
		}

		static void OnResolvedDisplayNamePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((d as SpecChemProfilePlotVector)).OnResolvedDisplayNameChanged();
		}

		static void OnResolvedAxisGroupWithoutUnitPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((d as SpecChemProfilePlotVector)).OnResolvedAxisGroupWithoutUnitChanged((string)e.OldValue, (string)e.NewValue);
		}

		static void OnResolvedAxisGroupPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((d as SpecChemProfilePlotVector)).OnResolvedAxisGroupChanged((string)e.OldValue, (string)e.NewValue);
		}

		ObservableCollection<SpecChemProfilePlotDataPoint> _dataPoints;

		/// <summary>
		/// Created on first access, and the handler is attached only then, so every later add,
		/// remove or clear re-selects the first point.
		/// </summary>
		public ObservableCollection<SpecChemProfilePlotDataPoint> DataPoints
		{
			get
			{
				if (_dataPoints == null)
				{
					_dataPoints = new ObservableCollection<SpecChemProfilePlotDataPoint>();
					_dataPoints.CollectionChanged += DataPoints_CollectionChanged;
				}

				return _dataPoints;
			}
		}

		SpecPlotCurveFormat _curveFormat;

		/// <summary>
		/// Created on first access with circle symbols as the default style.
		/// </summary>
		public SpecPlotCurveFormat CurveFormat
		{
			get
			{
				if (_curveFormat == null)
				{
					_curveFormat = new SpecPlotCurveFormat { SymbolStyle = SpecPlotSymbolStyle.Circle };
				}

				return _curveFormat;
			}
		}

		SpecChemPlotYAxisAttributes _yAxisAttribute;

		/// <summary>
		/// Created on first access and subscribed so a manually set axis group feeds
		/// ResolvedAxisGroupWithoutUnit.
		/// </summary>
		public SpecChemPlotYAxisAttributes YAxisAttribute
		{
			get
			{
				if (_yAxisAttribute == null)
				{
					_yAxisAttribute = new SpecChemPlotYAxisAttributes();
					_yAxisAttribute.AxisGroupChanged += YAxisAttribute_AxisGroupChanged;
				}

				return _yAxisAttribute;
			}
		}

		/// <summary>
		/// Physical type used to fetch default display unit.
		/// </summary>
		public int PhysicalType
		{
			get
			{
				// Returns 0 while there are no data points, and 0 tells the refresh methods to add
				// no units.
				return _lastDependentPoint != null ? _lastDependentPoint.PhysicalType : 0;
			}
		}

		#endregion


		/// <summary>
		/// Any change to the point list, including Clear during TryParse, re-selects the first
		/// point and recomputes the names.
		/// </summary>
		void DataPoints_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			RebindDisplayName();
		}

		protected virtual void OnResolvedNameWithoutUnitChanged(string oldValue, string newValue)
		{
			RefreshDisplayName();
		}

		protected virtual void OnResolvedAxisGroupWithoutUnitChanged(string oldValue, string newValue)
		{
			RefreshResolvedAxisGroup();
		}

		protected virtual void OnResolvedAxisGroupChanged(string oldValue, string newValue)
		{ 
			TriggerResolvedDisplayNameChangedEvent();
		}

		/// <summary>
		/// The unit-free group is refreshed before the full group, because RefreshResolvedAxisGroup
		/// reads it.
		/// </summary>
		protected virtual void OnResolvedDisplayNameChanged()
		{
			RefreshResolvedAxisGroupWithoutUnit();
			RefreshResolvedAxisGroup();
			TriggerResolvedDisplayNameChangedEvent();
		}

		void TriggerResolvedDisplayNameChangedEvent()
		{
			if (ResolvedDisplayNameChanged != null)
			{ 
				ResolvedDisplayNameChanged(this, EventArgs.Empty);
			}
		}

		void YAxisAttribute_AxisGroupChanged(object sender, EventArgs e)
		{
			RefreshResolvedAxisGroupWithoutUnit();
		}

		#region ISpecChemPlotObject

		/// <summary>
		/// Child settings are stored as element text, so their XML is escaped inside this element;
		/// a null Name leaves the attribute out, since XLinq removes an attribute when its value is
		/// set to null.
		/// </summary>
		public string Save()
		{
			XElement xElement = new XElement(nameof(SpecChemProfilePlotVector));

			xElement.SetAttributeValue(nameof(Name), Name);
			xElement.SetAttributeValue(nameof(IsVisible), IsVisible);

			xElement.SetElementValue(nameof(CurveFormat), CurveFormat.Save());
			xElement.SetElementValue(nameof(YAxisAttribute), YAxisAttribute.Save());

			XElement dataPointsElement = new XElement("DataPoints");

			foreach (var toSave in this.DataPoints)
			{
				dataPointsElement.Add(new XElement("Point", toSave.Save()));
			}
			xElement.Add(dataPointsElement);

			return xElement.ToString(SaveOptions.DisableFormatting);
		}

		/// <summary>
		/// Text that cannot be parsed into an element leaves every property unchanged.
		/// </summary>
		public void TryParse(string text)
		{
			var toParse = SpecPlotCurveFormat.TryParseXElement(text);

			if (toParse == null)
			{
				return;
			}

			// A missing Name attribute casts to null and clears Name.
			Name = (string)toParse.Attribute(nameof(Name));

			// IsVisible keeps its current value when the attribute is missing.
			bool? visible = (bool?)toParse.Attribute(nameof(IsVisible));

			if (visible.HasValue)
			{
				IsVisible = visible.Value;
			}

			CurveFormat.TryParse((string)toParse.Element(nameof(CurveFormat)));

			YAxisAttribute.TryParse((string)toParse.Element(nameof(YAxisAttribute)));

			var toParseDataPointsElement = toParse.Element("DataPoints");

			if (toParseDataPointsElement != null)
			{
				// Existing points are replaced only when a DataPoints element is present, and each
				// Add re-selects the first point.
				DataPoints.Clear();

				foreach (var toParseDataPoint in toParseDataPointsElement.Elements("Point"))
				{
					var toAdd = new SpecChemProfilePlotDataPoint();
					toAdd.TryParse((string)toParseDataPoint);

					DataPoints.Add(toAdd);
				}
			}
		}

		/// <summary>
		/// Checks the fields in the same order Save writes them and returns false at the first
		/// mismatch.
		/// </summary>
		public bool EqualsToSettings(string settings)
		{
			var other = SpecPlotCurveFormat.TryParseXElement(settings);

			if (other == null)
			{
				return false;
			}

			if (!Name.EqualsEx(other.Attribute(nameof(Name)), StringComparison.CurrentCulture))
			{
				return false;
			}

			if (!new bool?(IsVisible).EqualsEx(other.Attribute(nameof(IsVisible))))
			{
				return false;
			}

			if (!CurveFormat.EqualsToSettings((string)other.Element(nameof(CurveFormat))))
			{
				return false;
			}

			if (!YAxisAttribute.EqualsToSettings((string)other.Element(nameof(YAxisAttribute))))
			{
				return false;
			}

			XElement dataPointsElement = other.Element("DataPoints");
			// An absent DataPoints element counts the same as an empty one, so a curve with no
			// points matches either.
			bool emptyKeys = (dataPointsElement == null || !dataPointsElement.HasElements);
			if (DataPoints.Count == 0)
			{
				return emptyKeys;
			}

			if (emptyKeys)
			{
				return false;
			}

			// HasElements counts any child element, so the Point count is checked separately.
			var subElements = dataPointsElement.Elements("Point").ToList();
			if (DataPoints.Count != subElements.Count)
			{
				return false;
			}

			// Points are compared by position, so the same points in a different order do not
			// match.
			for (int i = 0; i < DataPoints.Count; ++i)
			{
				var toCompare = DataPoints[i];
				var subelement = subElements[i];

				if (toCompare.EqualsToSettings((string)subelement).Result == false)
				{
					return false;
				}
			}

			return true;
		}
		#endregion

		#region Property Reference


		/// <summary>
		/// A non-empty manual group always wins; otherwise the group follows the unit-free curve
		/// name.
		/// </summary>
		void RefreshResolvedAxisGroupWithoutUnit()
		{
			// Group is specified manually
			if (string.IsNullOrEmpty(YAxisAttribute.AxisGroup) == false)
			{
				ResolvedAxisGroupWithoutUnit = YAxisAttribute.AxisGroup;
				return;
			}
			// Retrieve from curve name
			ResolvedAxisGroupWithoutUnit = ResolvedNameWithoutUnit;
		}

		/// <summary>
		/// Example: group "Temp" and default units "K" give "Temp (K)" when units are not ignored,
		/// or plain "Temp" when they are.
		/// </summary>
		void RefreshResolvedAxisGroup()
		{
			if (IgnoreUnitsForAxisGroup == true)
			{
				ResolvedAxisGroup = ResolvedAxisGroupWithoutUnit;
			}
			else
			{
				string displayGroup = ResolvedAxisGroupWithoutUnit;
				// Units are looked up only when a first point exists, has a container and has a
				// non-zero physical type.
				if (_lastDependentPoint != null && _lastDependentPoint != null && _lastDependentPoint.UnityContainer != null && _lastDependentPoint.PhysicalType != 0)
				{
					string units = _lastDependentPoint.UnityContainer.TryResolve<IAdbUnitsProvider>()
						.GetDefaultDisplayUnits(_lastDependentPoint.PhysicalType);
					// A blank units string leaves the group without a suffix.
					if (string.IsNullOrWhiteSpace(units) == false)
					{
						displayGroup = string.Format("{0} ({1})", displayGroup, units);
					}
				}
				ResolvedAxisGroup = displayGroup;
			}
		}

		#endregion

		#region Property Binding

		SpecChemProfilePlotDataPoint _lastDependentPoint;

		void RebindDisplayName()
		{
			// The previous first point is unsubscribed so its name changes no longer reach this
			// curve.
			if (_lastDependentPoint != null)
			{
				_lastDependentPoint.ResolvedDisplayNameChanged -= DependentPoint_ResolvedDisplayNameChanged;
			}
			//Now using the first one.
			_lastDependentPoint = DataPoints.FirstOrDefault();

			// Only the new first point is followed; changes on later points do not refresh the
			// names.
			if (_lastDependentPoint != null)
			{
				_lastDependentPoint.ResolvedDisplayNameChanged += DependentPoint_ResolvedDisplayNameChanged;
			}

			RefreshNameWithoutUnit();
			RefreshDisplayName();
		}

		/// <summary>
		/// The first point's display name changing may also change its units, so both names are
		/// recomputed.
		/// </summary>
		void DependentPoint_ResolvedDisplayNameChanged(object sender, EventArgs e)
		{
			RefreshNameWithoutUnit();
			RefreshDisplayName();
		}

		void RefreshNameWithoutUnit()
		{
			ResolvedNameWithoutUnit = Name;
		}

		/// <summary>
		/// Example: ResolvedNameWithoutUnit "Temp" with units "K" gives "Temp (K)"; with no first
		/// point, zero physical type or blank units it stays "Temp".
		/// </summary>
		void RefreshDisplayName()
		{
			if (_lastDependentPoint != null && _lastDependentPoint != null && _lastDependentPoint.UnityContainer != null && _lastDependentPoint.PhysicalType != 0)
			{
				string units = _lastDependentPoint.UnityContainer.TryResolve<IAdbUnitsProvider>()
						.GetDefaultDisplayUnits(_lastDependentPoint.PhysicalType);
				if (string.IsNullOrWhiteSpace(units))
				{
					ResolvedDisplayName = ResolvedNameWithoutUnit;
				}
				else
				{
					ResolvedDisplayName = string.Format("{0} ({1})", ResolvedNameWithoutUnit, units);
				}
			}
			else
			{
				ResolvedDisplayName = ResolvedNameWithoutUnit;
			}
		}

		#endregion
	}
}
