/*
 * Lets the user edit the name, colour, line and symbol format of each curve a plot control shows,
 * and delete curves, in a grid before writing the changes back. Setting PlotControl builds one
 * VariablesFormatDataItem per displayed curve, with the curve kept in Tag, and binds that list to
 * the grid. Template cells and editable columns write into those items, and each change raises the
 * window's _changed flag. Update checks the names, copies every item back onto its curve and
 * closes. Delete removes the curve or profile vector from the plot control and rebuilds the grid.
 * XamColorPickerProcessor is an attached property that the colour cell sets to restrict the picker
 * to one fixed palette.
 */
using BelneLia.LanroVex.MMControls.Plotting;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.Infrastructure;
using Infragistics.Controls.Editors;
using Infragistics.Controls.Editors.Primitives;
using BelneLia.Engineering.GridControls;
using BelneLia.Engineering.GridControls.Bindings;
using BelneLia.Engineering.GridControls.EventArgs;
using BelneLia.Visualisation.Controls.Support.Commands;
using BelneLia.Visualisation.CommonImages;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Data;
using System.Windows.Markup;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
namespace BelneLia.LanroVex.Modules.SpecChemPlot.RibbonDialogs
{
	public partial class VariablesFormatWindow : Window, IComponentConnector
	{
		/// <summary>
		/// Values offered in the symbol size column's drop-down. A size typed or held outside this
		/// list is not checked here.
		/// </summary>
		private static readonly double[] DefaultSymbolScales = new double[] { 0.5, 0.8, 1.0, 1.2, 1.5, 2.0, 2.5, 3.0, 4.0, 5.0 };
		/// <summary>
		/// Line weights handed to each line weight combo box built by CreateLineWeightTemplate.
		/// </summary>
		private static readonly double[] DefaultLineWeights = new double[] { 1.0, 2.0, 3.0, 4.0, 5.0, 6.0, 7.0, 8.0, 9.0, 10.0, 12.0, 15.0, 20.0 };

		/// <summary>
		/// Set by any data item property change or grid cell edit, and never cleared in this class,
		/// so Update stays enabled once anything has been touched.
		/// </summary>
		private bool _changed;
		private SpecChemPlotControl _plotControl;
		private ICommand _updateCommand;
		private ICommand _cancelCommand;
		private ICommand _deleteVariableCommand;

		public SpecChemPlotControl PlotControl
		{
			get
			{
				return this._plotControl;
			}
			set
			{
				// The grid is rebuilt only when a different control is assigned, so setting the
				// same instance again does not refresh rows.
				if (this._plotControl != value)
				{
					this._plotControl = value;
					this.InitializeGridData();
				}
			}
		}

		public ICommand UpdateCommand
		{
			get
			{
				// Created once and cached, so every binding to this property shares one command
				// object.
				if (this._updateCommand == null)
				{
					this._updateCommand = new RelayActionCommand(new Action(this.UpdateCommand_Executed), new Func<bool>(this.UpdateCommand_CanExecute));
				}
				return this._updateCommand;
			}
		}

		private void UpdateCommand_Executed()
		{
			// ItemsSource is the list built by InitializeGridData. CanExecute requires a non-null
			// PlotControl, which means that list has already been assigned.
			IEnumerable<VariablesFormatDataItem> items = (this.theGridControl.DataSource as BindingDataTable).ItemsSource as IEnumerable<VariablesFormatDataItem>;
			if (this.CheckInput(items))
			{
				foreach (VariablesFormatDataItem current in items)
				{
					// Tag holds the curve the row was built from. Rows whose Tag is not a curve
					// are skipped.
					ISpecChemPlotCurve curve = current.Tag as ISpecChemPlotCurve;
					if (curve != null)
					{
						// The name is read from ResolvedNameWithoutUnit when the row is built, but
						// it is written back to Name.
						curve.Name = current.VariableName;
						// A single colour cell drives both line and symbol colour. A null line
						// colour shown as default(Color) is written back here as a non-null value.
						curve.CurveFormat.LineColor = (curve.CurveFormat.SymbolColor = new Color?(current.Color));
						curve.CurveFormat.LineWidth = current.LineWeight;
						curve.CurveFormat.LineStyle = current.LineStyle;
						curve.CurveFormat.SymbolStyle = current.SymbolStyle;
						curve.CurveFormat.SymbolScale = current.SymbolSize;
					}
				}
				// The legend is redrawn because names and formats shown in it may have changed.
				// The window closes only after a successful apply, and a failed check leaves it
				// open.
				this.PlotControl.plotControl.InvalidateLegend();
				base.Close();
			}
		}

		/// <summary>
		/// Whatever the plot mode, the first row with a null, empty or whitespace name shows a
		/// message and stops the update. No curve is modified before the check passes.
		/// </summary>
		private bool CheckInput(IEnumerable<VariablesFormatDataItem> items)
		{
			if (this.PlotControl.Mode == SpecChemPlotMode.StripChart)
			{
				foreach (VariablesFormatDataItem current in items)
				{
					if (string.IsNullOrWhiteSpace(current.VariableName))
					{
						MMMessageBox.Show(ApwnResources.SpecChemPlot_VariablesFormat_InvalidInput_VariableName);
						return false;
					}
				}
			}
			else
			{
				foreach (VariablesFormatDataItem current2 in items)
				{
					if (string.IsNullOrWhiteSpace(current2.VariableName))
					{
						MMMessageBox.Show(ApwnResources.SpecChemPlot_VariablesFormat_InvalidInput_VariableName);
						return false;
					}
				}
			}
			return true;
		}

		private bool UpdateCommand_CanExecute()
		{
			// Update is disabled until something was edited, or when there are no curves to write
			// to.
			return this._changed && this.PlotControl != null && this.PlotControl.DisplayedCurves.Any<ISpecChemPlotCurve>();
		}

		public ICommand CancelCommand
		{
			get
			{
				if (this._cancelCommand == null)
				{
					this._cancelCommand = new RelayActionCommand(new Action(this.CancelCommand_Executed), new Func<bool>(this.CancelCommand_CanExecute));
				}
				return this._cancelCommand;
			}
		}

		private void CancelCommand_Executed()
		{
			base.Close();
		}

		private bool CancelCommand_CanExecute()
		{
			return true;
		}

		public ICommand DeleteVariableCommand
		{
			get
			{
				if (this._deleteVariableCommand == null)
				{
					// Uses the generic relay so a Tag value can arrive as the command parameter:
					// the row's delete button passes it, while the context menu passes null.
					this._deleteVariableCommand = new RelayActionCommand<object>(new Action<object>(this.DeleteVariableCommand_Executed), new Func<object, bool>(this.DeleteVariableCommand_CanExecute));
				}
				return this._deleteVariableCommand;
			}
		}

		/// <summary>
		/// Handles two kinds of parameter. A SpecChemPlotVariable is removed through the plot
		/// control, and a SpecChemProfilePlotVector is removed from the profile data's Y axis
		/// vectors if it is present. Any other object is ignored.
		/// </summary>
		private void DeleteVariable(object parameter)
		{
			if (parameter is SpecChemPlotVariable)
			{
                this.PlotControl.RemoveVariable((SpecChemPlotVariable)parameter, true);
                return;
			}
			if (parameter is SpecChemProfilePlotVector)
			{
				SpecChemProfilePlotVector spcVector = parameter as SpecChemProfilePlotVector;
				// The Contains check makes a vector that is already gone, or missing profile data,
				// a no-op instead of an error.
				if (this.PlotControl.ProfilePlotData != null && this.PlotControl.ProfilePlotData.Content.YAxisVectors.Contains(spcVector))
				{
					this.PlotControl.ProfilePlotData.Content.YAxisVectors.Remove(spcVector);
				}
			}
		}

		private void DeleteVariableCommand_Executed(object parameter)
		{
			bool updated = false;
			// The per-row button passes its row's Tag, so only that one item is deleted after
			// confirmation.
			if (parameter != null && this.ConfirmToDelete())
			{
				this.DeleteVariable(parameter);
				updated = true;
			}
			else if (this.theGridControl.SelectedRows.Count<DataRow>() > 0 && this.ConfirmToDelete())
			{
				// The context menu path has no parameter, so every selected row's Tag is deleted
				// after a single confirmation.
				foreach (DataRow row in this.theGridControl.SelectedRows)
				{
					BindingDataRow bindingRow = row as BindingDataRow;
					if (bindingRow != null)
					{
						VariablesFormatDataItem item = bindingRow.DataItem as VariablesFormatDataItem;
						if (item != null)
						{
							this.DeleteVariable(item.Tag);
							updated = true;
						}
					}
				}
			}
			if (updated)
			{
				// Rows are rebuilt from DisplayedCurves after a deletion, so the grid matches what
				// the plot control now shows. _changed is not touched by this rebuild.
				this.InitializeGridData();
			}
		}

		private bool ConfirmToDelete()
		{
			// Returns true only when the user answers Yes.
			return MMMessageBox.Show(this, ApwnResources.SpecChemPlot_VariablesFormat_DeleteConfirm_Message, ApwnResources.SpecChemPlot_VariablesFormat_DeleteConfirm_Title, MMMessageBoxButton.YesNo, MMMessageBoxImage.None, false) == MMMessageBoxResult.Yes;
		}

		private bool DeleteVariableCommand_CanExecute(object parameter)
		{
			// The command is enabled whenever a plot control is set, even when no row is selected.
			// That case simply deletes nothing.
			return this.PlotControl != null;
		}

		public VariablesFormatWindow()
		{
			// InitializeComponent must run first so theGridControl exists. Columns are set up
			// here, but rows only appear once PlotControl is assigned.
			this.InitializeComponent();
			this.InitializeGridUI();
		}

		/// <summary>
		/// Called from every data item's property change callback, after InitializeGridData has
		/// linked the item to this window.
		/// </summary>
		internal void OnDataItemPropertyChanged(VariablesFormatDataItem item)
		{
			this._changed = true;
		}

		private void InitializeGridUI()
		{
			// The order of this array matters: theGridControl_CellValueQueried picks template
			// columns by index (1 to 4 and 6), and InitializeGridData hides the last column. Only
			// the name and symbol size columns are edited as plain cells. The others are read-only
			// at grid level and are edited through their templated controls, which bind TwoWay to
			// the item.
			BindingDataColumn[] columns = new BindingDataColumn[]
			{
				new BindingDataColumn(VariablesFormatDataItem.VariableNameProperty.Name)
				{
					BindingMode = BindingMode.TwoWay,
					Header = ApwnResources.SpecChemPlot_VariablesFormat_ColumnLabel_Variable,
					Width = 300.0
				},
				new BindingDataColumn(VariablesFormatDataItem.ColorProperty.Name)
				{
					IsReadOnly = true,
					AllowCellDrag = new bool?(false),
					Header = ApwnResources.SpecChemPlot_VariablesFormat_ColumnLabel_Color,
					Template = this.CreateColorTemplate()
				},
				new BindingDataColumn(VariablesFormatDataItem.LineWeightProperty.Name)
				{
					IsReadOnly = true,
					AllowCellDrag = new bool?(false),
					Header = ApwnResources.SpecChemPlot_VariablesFormat_ColumnLabel_LineWeight,
					Template = this.CreateLineWeightTemplate()
				},
				new BindingDataColumn(VariablesFormatDataItem.LineStyleProperty.Name)
				{
					IsReadOnly = true,
					AllowCellDrag = new bool?(false),
					Header = ApwnResources.SpecChemPlot_VariablesFormat_ColumnLabel_LineStyle,
					Template = this.CreateLineStyleTemplate()
				},
				new BindingDataColumn(VariablesFormatDataItem.SymbolStyleProperty.Name)
				{
					IsReadOnly = true,
					AllowCellDrag = new bool?(false),
					Header = ApwnResources.SpecChemPlot_VariablesFormat_ColumnLabel_SymbolStyle,
					Template = this.CreateSymbolStyleTemplate()
				},
				new BindingDataColumn(VariablesFormatDataItem.SymbolSizeProperty.Name)
				{
					BindingMode = BindingMode.TwoWay,
					CellsItemsSource = VariablesFormatWindow.DefaultSymbolScales,
					Header = ApwnResources.SpecChemPlot_VariablesFormat_ColumnLabel_SymbolSize
				},
				new BindingDataColumn(VariablesFormatDataItem.TagProperty.Name)
				{
					IsReadOnly = true,
					AllowCellDrag = new bool?(false),
					Header = ApwnResources.SpecChemPlot_VariablesFormat_Button_Delete,
					Template = this.CreateDeleteButtonTemplate()
				}
			};
			this.theGridControl.DataSource = new BindingDataTable(columns);
			this.theGridControl.CellValueQueried += new EventHandler<CellValueQueriedEventArgs>(this.theGridControl_CellValueQueried);
			this.theGridControl.CellValueChanged += new EventHandler<CellValueChangedEventArgs>(this.theGridControl_CellValueChanged);
			this.theGridControl.DefaultContextMenuOpening += new EventHandler<DefaultContextMenuEventArgs>(this.TheGridControl_DefaultContextMenuOpening);
		}

		private void TheGridControl_DefaultContextMenuOpening(object sender, DefaultContextMenuEventArgs e)
		{
			MenuItem item = new MenuItem
			{
				Header = ApwnResources.Delete_Row,
				Command = this.DeleteVariableCommand,
				CommandParameter = null
			};
			// Adds a delete entry to the grid's own context menu. Its null parameter sends the
			// command down the selected-rows path.
			e.DefaultContextMenu.Items.Add(item);
		}

		private void theGridControl_CellValueQueried(object sender, CellValueQueriedEventArgs e)
		{
			// Indices 1, 2, 3, 4 and 6 are Color, LineWeight, LineStyle, SymbolStyle and Tag in
			// the array built by InitializeGridUI. Those cells are drawn by templates, so a
			// DataCellText is supplied instead of the raw value.
			int columnIndex = this.theGridControl.DataSource.Columns.IndexOf(e.Column);
			if (columnIndex == 1 || columnIndex == 2 || columnIndex == 3 || columnIndex == 4 || columnIndex == 6)
			{
				e.Data = new DataCellText();
			}
		}

		private void theGridControl_CellValueChanged(object sender, CellValueChangedEventArgs e)
		{
			this._changed = true;
		}

		private void InitializeGridData()
		{
			if (this.PlotControl == null)
			{
				return;
			}
			// Each row is a snapshot of the curve's current format, with the curve itself kept in
			// Tag for Update and Delete.
			List<VariablesFormatDataItem> items = new List<VariablesFormatDataItem>();
			foreach (ISpecChemPlotCurve curve in this.PlotControl.DisplayedCurves)
			{
				VariablesFormatDataItem dataItem = new VariablesFormatDataItem
				{
					VariableName = curve.ResolvedNameWithoutUnit,
					Color = curve.CurveFormat.LineColor.GetValueOrDefault(),
					LineWeight = curve.CurveFormat.LineWidth,
					LineStyle = curve.CurveFormat.LineStyle,
					SymbolStyle = curve.CurveFormat.SymbolStyle,
					SymbolSize = curve.CurveFormat.SymbolScale,
					Tag = curve
				};
				items.Add(dataItem);
			}
			BindingDataTable dataSource = this.theGridControl.DataSource as BindingDataTable;
			dataSource.ItemsSource = items;
			foreach (VariablesFormatDataItem dataItem2 in items)
			{
				// ParentWindow is linked only after the property values were set in the
				// initializers above. Loading the rows therefore does not trigger
				// OnDataItemPropertyChanged or mark the window as changed.
				dataItem2.ParentWindow = this;
			}
			if (this.PlotControl.IsPreDefinedPlot)
			{
				// The last column is the delete button column, so predefined plots show no delete
				// buttons. Rows can still be deleted through the context menu.
				dataSource.Columns.Last<DataColumn>().Visibility = Visibility.Collapsed;
			}
		}

		private DataTemplate CreateColorTemplate()
		{
			FrameworkElementFactory xamColorPickerFactory = new FrameworkElementFactory(typeof(XamColorPicker));
			// Setting this attached property to true on each created picker makes
			// XamColorPickerProcessor replace its palettes with a fixed ten-colour palette.
			xamColorPickerFactory.SetValue(XamColorPickerProcessor.SpecialProcessedProperty, true);
			xamColorPickerFactory.SetValue(XamColorPicker.DerivedPalettesCountProperty, 10);
			xamColorPickerFactory.SetValue(XamColorPicker.ShowAdvancedEditorButtonProperty, false);
			xamColorPickerFactory.SetValue(XamColorPicker.ShowDerivedColorPalettesProperty, true);
			xamColorPickerFactory.SetValue(XamColorPicker.CurrentColorCaptionProperty, MMControls.Properties.Resources.CurrentColorCaption);
			xamColorPickerFactory.SetValue(XamColorPicker.CurrentPaletteCaptionProperty, MMControls.Properties.Resources.CurrentPaletteCaption);
			xamColorPickerFactory.SetValue(XamColorPicker.RecentColorPaletteCaptionProperty, MMControls.Properties.Resources.RecentColorPaletteCaption);
			xamColorPickerFactory.SetValue(XamColorPicker.DerivedColorPalettesCaptionProperty, MMControls.Properties.Resources.DerivedColorPalettesCaption);
			// The cell content reaches its item through Row.DataItem. The same path pattern is
			// used by every template below, so renaming a dependency property changes these
			// binding paths too.
			xamColorPickerFactory.SetBinding(XamColorPicker.SelectedColorProperty, new Binding("Row.DataItem." + VariablesFormatDataItem.ColorProperty.Name)
			{
				Mode = BindingMode.TwoWay
			});
			return new DataTemplate
			{
				VisualTree = xamColorPickerFactory
			};
		}

		private DataTemplate CreateLineWeightTemplate()
		{
			FrameworkElementFactory lineWeightControlFactory = new FrameworkElementFactory(typeof(SpecPlotLineWeightComboBox));
			// The combo box gets the shared array instance and is bound TwoWay to the item's line
			// weight.
			lineWeightControlFactory.SetValue(SpecPlotLineWeightComboBox.LineWeightsProperty, VariablesFormatWindow.DefaultLineWeights);
			lineWeightControlFactory.SetBinding(SpecPlotLineWeightComboBox.SelectedLineWeightProperty, new Binding("Row.DataItem." + VariablesFormatDataItem.LineWeightProperty.Name)
			{
				Mode = BindingMode.TwoWay
			});
			return new DataTemplate
			{
				VisualTree = lineWeightControlFactory
			};
		}

		private DataTemplate CreateLineStyleTemplate()
		{
			FrameworkElementFactory lineStyleControlFactory = new FrameworkElementFactory(typeof(SpecPlotLineStyleComboBox));
			// AvoidNoneItem is set on this combo box, which is bound TwoWay to the item's line
			// style.
			lineStyleControlFactory.SetValue(SpecPlotLineStyleComboBox.AvoidNoneItemProperty, true);
			lineStyleControlFactory.SetBinding(SpecPlotLineStyleComboBox.SelectedLineStyleProperty, new Binding("Row.DataItem." + VariablesFormatDataItem.LineStyleProperty.Name)
			{
				Mode = BindingMode.TwoWay
			});
			return new DataTemplate
			{
				VisualTree = lineStyleControlFactory
			};
		}

		private DataTemplate CreateSymbolStyleTemplate()
		{
			FrameworkElementFactory symbolStyleControlFactory = new FrameworkElementFactory(typeof(SpecPlotSymbolStyleComboBox));
			symbolStyleControlFactory.SetBinding(SpecPlotSymbolStyleComboBox.SelectedSymbolStyleProperty, new Binding("Row.DataItem." + VariablesFormatDataItem.SymbolStyleProperty.Name)
			{
				Mode = BindingMode.TwoWay
			});
			return new DataTemplate
			{
				VisualTree = symbolStyleControlFactory
			};
		}

		private DataTemplate CreateDeleteButtonTemplate()
		{
			FrameworkElementFactory deleteImageFactory = new FrameworkElementFactory(typeof(Image));
			deleteImageFactory.SetValue(Image.StretchProperty, Stretch.None);
			deleteImageFactory.SetValue(Image.SourceProperty, CommonImages.Instance.Delete_16);
			FrameworkElementFactory deleteButtonFactory = new FrameworkElementFactory(typeof(Button));
			deleteButtonFactory.AppendChild(deleteImageFactory);
			deleteButtonFactory.SetValue(Button.BackgroundProperty, Brushes.Transparent);
			deleteButtonFactory.SetValue(Button.BorderBrushProperty, Brushes.Transparent);
			deleteButtonFactory.SetValue(Button.HorizontalContentAlignmentProperty, HorizontalAlignment.Center);
			deleteButtonFactory.SetValue(Button.HorizontalAlignmentProperty, HorizontalAlignment.Stretch);
			// All row buttons share the window's single delete command. The parameter is bound
			// OneWay to the row's Tag, so a click deletes that row's curve or vector.
			deleteButtonFactory.SetValue(Button.CommandProperty, this.DeleteVariableCommand);
			deleteButtonFactory.SetBinding(Button.CommandParameterProperty, new Binding("Row.DataItem." + VariablesFormatDataItem.TagProperty.Name)
			{
				Mode = BindingMode.OneWay
			});
			return new DataTemplate
			{
				VisualTree = deleteButtonFactory
			};
		}
	}
	/// <summary>
	/// Grid row model for one curve. Every property except Tag has a change callback that reports
	/// to the owning window through ParentWindow, and Tag only carries the curve back to the
	/// window.
	/// </summary>
	public class VariablesFormatDataItem : DependencyObject
	{
		public string VariableName
		{
			get
			{
				return (string)base.GetValue(VariablesFormatDataItem.VariableNameProperty);
			}
			set
			{
				base.SetValue(VariablesFormatDataItem.VariableNameProperty, value);
			}
		}

		public Color Color
		{
			get
			{
				return (Color)base.GetValue(VariablesFormatDataItem.ColorProperty);
			}
			set
			{
				base.SetValue(VariablesFormatDataItem.ColorProperty, value);
			}
		}

		public double LineWeight
		{
			get
			{
				return (double)base.GetValue(VariablesFormatDataItem.LineWeightProperty);
			}
			set
			{
				base.SetValue(VariablesFormatDataItem.LineWeightProperty, value);
			}
		}

		public SpecPlotLineStyle LineStyle
		{
			get
			{
				return (SpecPlotLineStyle)base.GetValue(VariablesFormatDataItem.LineStyleProperty);
			}
			set
			{
				base.SetValue(VariablesFormatDataItem.LineStyleProperty, value);
			}
		}

		public SpecPlotSymbolStyle SymbolStyle
		{
			get
			{
				return (SpecPlotSymbolStyle)base.GetValue(VariablesFormatDataItem.SymbolStyleProperty);
			}
			set
			{
				base.SetValue(VariablesFormatDataItem.SymbolStyleProperty, value);
			}
		}

		public double SymbolSize
		{
			get
			{
				return (double)base.GetValue(VariablesFormatDataItem.SymbolSizeProperty);
			}
			set
			{
				base.SetValue(VariablesFormatDataItem.SymbolSizeProperty, value);
			}
		}

		public object Tag
		{
			get
			{
				return base.GetValue(VariablesFormatDataItem.TagProperty);
			}
			set
			{
				base.SetValue(VariablesFormatDataItem.TagProperty, value);
			}
		}

		/// <summary>
		/// Null until InitializeGridData assigns it, and while it is null, property changes are not
		/// reported.
		/// </summary>
		internal VariablesFormatWindow ParentWindow
		{
			get;
			set;
		}
		public static readonly DependencyProperty VariableNameProperty = DependencyProperty.Register("VariableName", typeof(string), typeof(VariablesFormatDataItem), new PropertyMetadata(new PropertyChangedCallback(VariablesFormatDataItem.OnDependencyPropertyChanged)));
		public static readonly DependencyProperty ColorProperty = DependencyProperty.Register("Color", typeof(Color), typeof(VariablesFormatDataItem), new PropertyMetadata(new PropertyChangedCallback(VariablesFormatDataItem.OnDependencyPropertyChanged)));
		public static readonly DependencyProperty LineWeightProperty = DependencyProperty.Register("LineWeight", typeof(double), typeof(VariablesFormatDataItem), new PropertyMetadata(new PropertyChangedCallback(VariablesFormatDataItem.OnDependencyPropertyChanged)));
		public static readonly DependencyProperty LineStyleProperty = DependencyProperty.Register("LineStyle", typeof(SpecPlotLineStyle), typeof(VariablesFormatDataItem), new PropertyMetadata(new PropertyChangedCallback(VariablesFormatDataItem.OnDependencyPropertyChanged)));
		public static readonly DependencyProperty SymbolStyleProperty = DependencyProperty.Register("SymbolStyle", typeof(SpecPlotSymbolStyle), typeof(VariablesFormatDataItem), new PropertyMetadata(new PropertyChangedCallback(VariablesFormatDataItem.OnDependencyPropertyChanged)));
		public static readonly DependencyProperty SymbolSizeProperty = DependencyProperty.Register("SymbolSize", typeof(double), typeof(VariablesFormatDataItem), new PropertyMetadata(new PropertyChangedCallback(VariablesFormatDataItem.OnDependencyPropertyChanged)));
		/// <summary>
		/// Tag has no change callback, so replacing it does not mark the window as changed.
		/// </summary>
		public static readonly DependencyProperty TagProperty = DependencyProperty.Register("Tag", typeof(object), typeof(VariablesFormatDataItem));
		private static void OnDependencyPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// The callback is registered only for VariablesFormatDataItem, so d is always that
			// type here.
			VariablesFormatDataItem item = d as VariablesFormatDataItem;
			if (item.ParentWindow != null)
			{
				item.ParentWindow.OnDataItemPropertyChanged(item);
			}
		}
	}
	/// <summary>
	/// Hosts an attached bool that changes how colour picker parts behave when set. On an
	/// AdvancedColorShadePicker it hooks Loaded to alter its layout, and on a XamColorPicker it
	/// replaces the palettes.
	/// </summary>
	public class XamColorPickerProcessor : DependencyObject
	{
		public static readonly DependencyProperty SpecialProcessedProperty = DependencyProperty.RegisterAttached("SpecialProcessed", typeof(bool), typeof(XamColorPickerProcessor), new PropertyMetadata(new PropertyChangedCallback(XamColorPickerProcessor.OnSpecialProcessedPropertyChanged)));
		public static bool GetSpecialProcessed(DependencyObject target)
		{
			// A null target reads as false instead of throwing.
			return target != null && (bool)target.GetValue(XamColorPickerProcessor.SpecialProcessedProperty);
		}
		public static void SetSpecialProcessed(DependencyObject target, bool value)
		{
			// A null target is ignored.
			if (target != null)
			{
				target.SetValue(XamColorPickerProcessor.SpecialProcessedProperty, value);
			}
		}
		private static void OnSpecialProcessedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			AdvancedColorShadePicker picker = d as AdvancedColorShadePicker;
			if (picker != null)
			{
				if ((bool)e.NewValue)
				{
					// The layout is adjusted on Loaded because the template's visual children
					// exist only after loading.
					picker.Loaded += new RoutedEventHandler(XamColorPickerProcessor.Picker_Loaded);
					return;
				}
				// Removing a new delegate for the same static method detaches the one added
				// earlier, since delegate equality compares the target and method.
				picker.Loaded -= new RoutedEventHandler(XamColorPickerProcessor.Picker_Loaded);
				return;
			}
			else
			{
				XamColorPicker cp = d as XamColorPicker;
				if (cp != null && (bool)e.NewValue)
				{
					// Only a change to true resets the palettes. Setting the property back to
					// false leaves the current palettes in place.
					XamColorPickerProcessor.ResetColorPalettes(cp);
				}
				return;
			}
		}
		private static void ResetColorPalettes(XamColorPicker xcp)
		{
			ColorPalette palette = new ColorPalette();
			palette.Colors.Add(Colors.Black);
			palette.Colors.Add(Colors.Blue);
			palette.Colors.Add(Colors.DarkGreen);
			palette.Colors.Add(Colors.Red);
			palette.Colors.Add(Colors.Magenta);
			palette.Colors.Add(Colors.Gray);
			palette.Colors.Add(Colors.Cyan);
			palette.Colors.Add(Colors.Silver);
			palette.Colors.Add(Colors.Yellow);
			palette.Colors.Add(Colors.DarkBlue);
			// Clearing first leaves the fixed palette as the picker's only palette.
			xcp.ColorPalettes.Clear();
			xcp.ColorPalettes.Add(palette);
		}
		private static void Picker_Loaded(object sender, RoutedEventArgs e)
		{
			AdvancedColorShadePicker picker = sender as AdvancedColorShadePicker;
			if (VisualTreeHelper.GetChildrenCount(picker) > 0)
			{
				Grid grid = VisualTreeHelper.GetChild(picker, 0) as Grid;
				// The layout change is applied only when the first visual child is a Grid with
				// exactly five rows. With any other template shape the picker is left as it is.
				if (grid != null && grid.RowDefinitions.Count == 5)
				{
					// Row 1 is switched to Auto height, so it takes only as much height as its
					// content needs.
					grid.RowDefinitions[1].Height = new GridLength(0.0, GridUnitType.Auto);
				}
			}
		}
	}
}
