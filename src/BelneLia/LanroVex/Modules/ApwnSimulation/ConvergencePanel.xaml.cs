/*
 * Shows the iteration history of a simulation as a plot and a checkable watch-list grid, reading
 * values from ADS nodes and storing each curve's pen in the case. The selected watch item picks
 * one ADS history node. Refresh lists that node's child curves, adds a grid row and a plot series
 * for each new one, and fills in the last values. The plot control then asks for each point and x
 * value on demand through PointDataQueried and XAxisDataQueried, which find the same node through
 * GetAdsNodeNamesForConvergence. Series and rows are linked only by the curve id kept in their
 * Tag, and the ADS accessor is static and shared by every panel.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using BelneLia.Adb.AdsAccessor;
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.MMControls.Plotting;
using BelneLia.LanroVex.MMControls.ViewModelExtensions;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.Engineering.GridControls;
using BelneLia.WpfControls.Engineering;
using CompositeEvents = BelneLia.LanroVex.MMControls.CompositeEvents;


namespace BelneLia.LanroVex.Modules.ApwnSimulation
{
	/// <summary>
	/// Interaction logic for ConvergencePanel.xaml
	/// </summary>
	public partial class ConvergencePanel : UserControl, INotifyPropertyChanged
	{
		/// <summary>
		/// Curve ids already in the grid, mapped to the node type passed in. AddItemToGridWatchList
		/// uses it to decide whether a curve is new, and RemoveAllItemsFromWatchList clears it
		/// together with the rows.
		/// </summary>
		private Dictionary<string, int> _dictionaryofWatchItems = new Dictionary<string, int>();

		/// <summary>
		/// Starts on the overall maximum error type, so the first Refresh in the constructor has a
		/// node to read.
		/// </summary>
		private string _selectedWatchItem = ApwnResources.ConvergencePanel_OverallMaxError;
		private bool _showZeroLine = true;

		/// <summary>
		/// Localized labels for the watch types. They are both the combo box entries and the keys
		/// compared by Refresh, GetAdsNodeNamesForConvergence, IsUserDefinedVariableGroup and
		/// _adsNodeNamesDict. A user group whose name equals one of them is therefore handled as
		/// that type.
		/// </summary>
		private string ItemOverallMaxErrorTol = ApwnResources.ConvergencePanel_OverallMaxError;
		private string ItemDesignSpecs = ApwnResources.ConvergencePanel_DesignSpecs;
		private string ItemTearStreams = ApwnResources.ConvergencePanel_TearStreams;
		private string ItemContraints = ApwnResources.ConvergencePanel_Constraints;
		private string ItemObjectiveImprovement = ApwnResources.ConvergencePanel_ObjectiveImprovement;
		private string ItemObjectiveFunction = ApwnResources.ConvergencePanel_ObjectiveFunction;
		private string ItemObjectiveFunctionImprovement = ApwnResources.ConvergencePanel_ObjectiveFunctionImprovement;
		private string ItemKuhnTuckerError = ApwnResources.ConvergencePanel_kuhnTuckerError;
		private string ItemConstraintPenalty = ApwnResources.ConvergencePanel_ConstraintPenalty;
		private string ItemScaledConstraintValue = ApwnResources.ConvergencePanel_ScaledConstraintValue;
		private string ItemManipulatedVariables = ApwnResources.ConvergencePanel_ManipulatedVariables;
		/// <summary>
		/// Label that IsUserDefinedVariableGroup excludes along with the built-in types; it is
		/// never mapped to an ADS node here.
		/// </summary>
		private string ItemNew = ApwnResources.ConvergencePanel_New;

		/// <summary>
		/// Number of records each curve had at its last refresh, keyed by curve id.
		/// RefreshIterationPlots compares against it to spot a history that shrank, and sets the
		/// plot's record count to its largest value.
		/// </summary>
		private Dictionary<string, int> _recordCountDict = new Dictionary<string, int>();
		private Color[] PredifinedColors = new Color[]
		{
			Colors.DarkRed,
			Colors.DarkGreen,
			Colors.DarkBlue,
			Colors.DeepPink,
			Colors.DarkKhaki,
			Colors.HotPink,
			Colors.YellowGreen,
			Colors.DarkViolet,
		};

		/// <summary>
		/// The order of steps matters. The accessor and case must exist before RefreshWatchList
		/// reads group names. InitializePlots must hook the query events, and
		/// InitializeVariablesGrid must create the grid table, before Refresh adds rows and series.
		/// ZoomFull then fits the new series.
		/// </summary>
		public ConvergencePanel(IUnityContainer container)
		{
			InitializeComponent();

			UnityContainer = container;
            _builtinWatchedTypes = new Collection<string>();

			_builtinWatchedTypes.Add(ItemOverallMaxErrorTol);
			_builtinWatchedTypes.Add(ItemDesignSpecs);
			_builtinWatchedTypes.Add(ItemTearStreams);

			_watchListItems = new System.Collections.ObjectModel.ObservableCollection<string>(_builtinWatchedTypes);

			// Filled before anything can call SaveLineFormat, which looks up node names in it.
			InitializeAdsNodesDict();

			// to enable CommandBinding for drop
			DataContext = this;
			PreviewDrop += this.ConvergencePanel_PreviewDrop;

			// _AdbAccessor is static, so this assignment rebinds the accessor for every
			// ConvergencePanel instance, not only this one.
			_AdbAccessor = new Accessor(MmgSor.GetActiveDocAdbTop());
            _cxsCase = UnityContainer.Resolve<CxsCase>();

            RefreshWatchList();
			InitializePlots();
			InitializeVariablesGrid();
			Refresh();
			ZoomFull();
			// The unit-set subscription is tied to Loaded and Unloaded, so a panel that leaves the
			// visual tree stops reacting, and it subscribes again each time it is loaded.
			Loaded += ConvergencePanel_Loaded;
			Unloaded += ConvergencePanel_Unloaded;
		}

		void ConvergencePanel_Loaded(object sender, RoutedEventArgs e)
		{
			UnityContainer.Resolve<IEventAggregator>()
				.GetEvent<CompositeEvents.AplusGlobalUnitSetChangedEvent>().Subscribe(OnAplusGlobalUnitSetChangedEvent);
		}

		void ConvergencePanel_Unloaded(object sender, RoutedEventArgs e)
		{
			UnityContainer.Resolve<IEventAggregator>()
				.GetEvent<CompositeEvents.AplusGlobalUnitSetChangedEvent>().Unsubscribe(OnAplusGlobalUnitSetChangedEvent);
		}

		/// <summary>
		/// Refresh updates the value and unit cells of the grid first. Dropping and invalidating
		/// the plot cache afterwards makes PointDataQueried ask for every point again, so the
		/// points are converted with the new units.
		/// </summary>
		private void OnAplusGlobalUnitSetChangedEvent(CompositeEvents.AplusGlobalUnitSetChangedEventArgs e)
		{
			// In this event we only need to clear cache and refresh the grid
			// because clearing cache will trigger data query when refreshing grid
			this.Refresh();
			this.dPlotCtrl.PlotData.ClearValuesInCache();
			this.dPlotCtrl.PlotData.InvalidateData();
		}

		/// <summary>
		/// Drops are accepted only while a user-defined variable group is selected. The "ASI
		/// Format" text of the dragged data is parsed into paths relative to the case file. Nothing
		/// happens when parsing gives null or an empty list.
		/// </summary>
		private void ConvergencePanel_PreviewDrop(object sender, DragEventArgs e)
		{
			if (!IsUserDefinedVariableGroup(this.SelectedWatchItem))
			{
				return;
			}

			var listOfString = ClipboardHelper.ParseCxsPathFromAsiFormat(
				e.Data.GetData("ASI Format") as string, _cxsCase.CaseFilePath, 1000000);

			if (listOfString == null || listOfString.Count == 0)
			{
				return;
			}

			// Passed by ref to every SMVariableAccessingParse call; its value is not read
			// afterwards in this method.
			bool nonIncreaseVarType = false;
			var viewModel = UnityContainer.Resolve<MMViewModel>();
			// Added once before the loop, so every parse call sees the selected group's path under
			// Setup.Variable-Groups as the "main" parameter.
			viewModel.Parameters.Add(new CxvParameter()
			{
				Name = "main",
				Value = "Top.appModelV8.Setup.Variable-Groups." + SelectedWatchItem
			});

			foreach (var path in listOfString)
			{
				if (String.IsNullOrEmpty(path))
				{
					continue;
				}

				viewModel.SMVariableAccessingParse(path, VarAcessType.Add, ref nonIncreaseVarType);
			}
		}

		// To create relationship between ads node and type, in case one name is changed with other.
		private void InitializeAdsNodesDict()
		{
			// Keys are ADS node names and values are watch-type labels. The same node names appear
			// again as literals in Refresh, GetAdsNodeNamesForConvergence and RefreshWatchList, so
			// a renamed node has to be changed in all four places. SaveLineFormat maps the
			// selected label back to its key and uses that key as the element name in the PLOTXML
			// document.
			_adsNodeNamesDict = new Dictionary<string, string>
			{
				{ "ConvMaxErrorTolHisArray", ItemOverallMaxErrorTol },
				{ "ConvDesigSpecIterHistory", ItemDesignSpecs },
				{ "ConvTearStreamIterHistory", ItemTearStreams },
				{ "ConvConstraintsIterHistory", ItemContraints },
				{ "ConvObjectiveChangeIterHistory", ItemObjectiveImprovement },
				{ "ConvobjectiveIterHistory", ItemObjectiveFunction },
				{ "ConvobjectiveChangeterHistory", ItemObjectiveFunctionImprovement },
				{ "ConvKuhnTuckerErrorIterHistory", ItemKuhnTuckerError },
				{ "ConvConstraintPenaltyIterHistory", ItemConstraintPenalty },
				{ "ConvConstraintsIterJistory", ItemScaledConstraintValue },
				{ "ReportOptimizationVaryIterationProfile", ItemManipulatedVariables }
			};
		}

		private Dictionary<string, string> _adsNodeNamesDict; // ADS Node Name is a key

		/// <summary>
		/// Case path of the XML string that holds the pens for built-in watch types.
		/// GetSavedLineForamt reads it and SaveLineFormat writes it.
		/// </summary>
		private const string PLOTXML_PATH = "Top.appModelV8.EO Configuration.EO VarGrid.Input.PLOTXML";
		/// <summary>
		/// Used both as the plot's initial record count and as the width of the x window that
		/// RefreshIterationPlots scrolls to as a history grows.
		/// </summary>
		private const int MAX_RECORDS_COUNT = 30;
		public IUnityContainer UnityContainer { get; set; }

		private CxsCase _cxsCase;

		/// <summary>
		/// Resolved lazily by GetConvergenceValueFromAdsNode on the first value that has a physical
		/// type. It stays null if the container has no provider.
		/// </summary>
		private IAdbUnitsProvider _unitsProvider;

		private static IAccessor _AdbAccessor { get; set; }	// make sure that AdbAccessor is updated before using it.

		/// <summary>
		/// The three types that are always listed. RefreshWatchList treats a list of exactly this
		/// size as not yet filled with optional types or groups.
		/// </summary>
		private Collection<string> _builtinWatchedTypes;
		private ObservableCollection<string> _watchListItems;
		public ObservableCollection<string> WatchListItems
		{
			get { return _watchListItems; }
		}

		/// <summary>
		/// Last non-null selection, kept when SelectedWatchItem is set to null so that the getter
		/// can fall back to it.
		/// </summary>
		private string _LastSavedSelectedWatchItem;
		/// <summary>
		/// When the field is null, the getter returns the last saved item if it is still listed,
		/// otherwise the overall max error label, so Refresh still gets a type after a null
		/// assignment. Every assignment, even of the same value, empties the grid and all series,
		/// clears cached values and record counts, re-evaluates the zero line and rebuilds the
		/// plot.
		/// </summary>
		public string SelectedWatchItem
		{
			get
			{
				if (_selectedWatchItem == null)
				{
					if (_watchListItems.Contains(_LastSavedSelectedWatchItem))
					{
						return _LastSavedSelectedWatchItem;
					}
					else
					{
						return ItemOverallMaxErrorTol;
					}
				}
				else
				{
					return _selectedWatchItem;
				}
			}
			set
			{
				if (value == null)
				{
					if (_selectedWatchItem != null)
					{
						_LastSavedSelectedWatchItem = _selectedWatchItem;
					}
				}

				_selectedWatchItem = value;
				OnPropertyChanged("SelectedWatchItem");

				// Change the watch set
				RemoveAllItemsFromWatchList();
				dPlotCtrl.PlotData.DataSeriesCollection.Clear();
				dPlotCtrl.PlotData.ClearValuesInCache();
				_recordCountDict.Clear();
				UpdateZeroLine();
				Refresh();
				ZoomFull();

				// The raw-value check box is offered only for manipulated variables. Hiding it
				// does not change ShowRawValue, so other types keep the last mode that was chosen.
				if (ItemManipulatedVariables.Equals(_selectedWatchItem, StringComparison.CurrentCultureIgnoreCase))
				{
					chkRawValue.Visibility = System.Windows.Visibility.Visible;
				}
				else
				{
					chkRawValue.Visibility = System.Windows.Visibility.Collapsed;
				}
			}
		}

		/// <summary>
		/// The dictionary and the grid rows are cleared together because AddItemToGridWatchList
		/// checks both before adding a curve.
		/// </summary>
		public void RemoveAllItemsFromWatchList()
		{
			_dictionaryofWatchItems.Clear();
			this.gcVariables.DataSource.Rows.Clear();
		}

		/// <summary>
		/// A null dialog result counts as cancel. On success the main window navigates to the new
		/// group; BeginInvoke queues this at Input priority, so it runs after the current handler
		/// returns.
		/// </summary>
		private void CreateNewVariableGroup()
		{
            string newId;
            string typeId;
			var viewModel = UnityContainer.Resolve<MMViewModel>();
			bool success = viewModel.ShowAddChildDialog("Top.appModelV8.Setup.Variable-Groups", out newId, out typeId, false, true).GetValueOrDefault(false);

			if (success)
			{
				// The main window is the first window of the application object resolved from the
				// container.
				var apwnApp = UnityContainer.Resolve<IApwnApplication>() as BelneLia.LanroVex.Modules.ApwnApplication.ApwnApplication;
				ValvoTec.ValvoTecWindow mainWindow = apwnApp.MainWindows[0] as ValvoTec.ValvoTecWindow;
				Dispatcher.BeginInvoke(DispatcherPriority.Input, (Action)delegate { mainWindow.NavigateTo("Simulation", $"Setup.Variable-Groups.{newId}");});
			}
		}

		/// <summary>
		/// Set while AreAllVariablesChecked rewrites every row, so gcVariables_CellValueChanged
		/// ignores any cell changes raised during that loop and does not add or remove series a
		/// second time.
		/// </summary>
		private bool _isUpdatingAllCheckboxes = false;
		private bool _areAllVariablesChecked = false;
		/// <summary>
		/// Bound to the header check box. Each row that differs is changed. A newly checked curve
		/// gets a series from the pen stored in the Tag of its column-1 cell, named by the id
		/// alone. An unchecked curve loses its series. The plot is then refreshed and fitted.
		/// </summary>
		public bool AreAllVariablesChecked
		{
			get
			{
				return _areAllVariablesChecked;
			}
			set
			{
				_areAllVariablesChecked = value;
				OnPropertyChanged("AreAllVariablesChecked");

                var table = this.gcVariables.DataSource;
				_isUpdatingAllCheckboxes = true;
				foreach (var row in table.Rows)
				{
					// A cell whose value is not a bool counts as unchecked, so check-all rewrites
					// it.
					if ((row[0].Value as bool?).GetValueOrDefault(false) != _areAllVariablesChecked)
					{
						row[0].Value = _areAllVariablesChecked;
						var variableName = row.Tag as string;
						if (_areAllVariablesChecked)
						{
							var plotStyle = (row[1].Tag as SpecPlotCurveFormat);
							// A series is added only when none with this tag exists, so an already
							// plotted curve is not duplicated.
							if (this.dPlotCtrl.PlotData.DataSeriesCollection.FirstOrDefault(p => variableName.Equals(p.Tag)) == null)
							{
								var plotData = new SpecPlotDataSeries
								{
									Name = variableName,
									Tag = variableName,
									CurveFormat = new SpecPlotCurveFormat
									{
										LineColor = plotStyle.LineColor,
										LineStyle = plotStyle.LineStyle,
										LineWidth = plotStyle.LineWidth,
										SymbolColor = plotStyle.LineColor,
										SymbolStyle = SpecPlotSymbolStyle.None,
										SymbolScale = 0.5
									}
								};

								this.dPlotCtrl.PlotData.DataSeriesCollection.Add(plotData);
							}
						}
						else
						{
							var plotData = this.dPlotCtrl.PlotData.DataSeriesCollection.FirstOrDefault(p => variableName.Equals(p.Tag));
							if (plotData != null)
							{
								this.dPlotCtrl.PlotData.DataSeriesCollection.Remove(plotData);
							}
						}
					}
				}
				_isUpdatingAllCheckboxes = false;

				this.Refresh();
				this.ZoomFull();
			}
		}

		/// <summary>
		/// Set once the user clicks the zero-line box. From then on, UpdateZeroLine leaves a zero
		/// line the user turned on as it is.
		/// </summary>
		private bool _userChecked = false;
		private bool _showMultipleYAxes = false;
		/// <summary>
		/// Reacts only to real changes. UpdatePlotAttributesShowMultipleYAxes decides whether the
		/// plot may actually use several axes.
		/// </summary>
		public bool ShowMultipleYAxes
		{
			get { return _showMultipleYAxes; }
			set
			{
				if (_showMultipleYAxes != value)
				{
					_showMultipleYAxes = value;
					OnPropertyChanged("ShowMultipleYAxes");

					// Update PlotAttributes
					UpdatePlotAttributesShowMultipleYAxes();
				}
			}
		}
		/// <summary>
		/// Several y axes are enabled only with two or more series. With zero or one series the
		/// attribute is forced off, whatever ShowMultipleYAxes says. This runs on every change of
		/// the series collection, so it follows curves being checked or unchecked.
		/// </summary>
		private void UpdatePlotAttributesShowMultipleYAxes()
		{
			if (dPlotCtrl.PlotData.DataSeriesCollection.Count > 1)
			{
				dPlotCtrl.PlotAttributes.ShowMultipleYAxes = this.ShowMultipleYAxes;
			}
			else
			{
				dPlotCtrl.PlotAttributes.ShowMultipleYAxes = false;
			}
		}

		/// <summary>
		/// Each assignment also sets the plot's zero line to black with a width of 3.
		/// </summary>
		public bool ShowZeroLine
		{
			get { return _showZeroLine; }
			set
			{
				_showZeroLine = value;
				OnPropertyChanged("ShowZeroLine");

				// Update PlotAttributes
				dPlotCtrl.PlotAttributes.ShowZeroLine = value;
				dPlotCtrl.PlotAttributes.ZeroLineColor = Colors.Black;
				dPlotCtrl.PlotAttributes.ZeroLineWidth = 3;
			}
		}

		private void OnZeroLineClicked(object sender, RoutedEventArgs args)
		{
			_userChecked = true;
			ShowZeroLine = chkHighlightZeroLine.IsChecked.GetValueOrDefault(false);
		}

		/// <summary>
		/// Chooses the zero-line default for the current type. If the user turned the line on, it
		/// stays on. Otherwise it is off when raw values or a user group are plotted, and on for
		/// the log-scaled types, where 0 marks an absolute value of 1 because log10 of 1 is 0. The
		/// check box is set here as well because OnZeroLineClicked is not involved. The field is
		/// read directly, so a null selection counts as built-in.
		/// </summary>
		private void UpdateZeroLine()
		{
			if (_userChecked && ShowZeroLine)
			{
				return;
			}

			if (ShowRawValue || IsUserDefinedVariableGroup(_selectedWatchItem))
			{
				ShowZeroLine = false;
				chkHighlightZeroLine.IsChecked = false;
			}
			else
			{
				ShowZeroLine = true;
				chkHighlightZeroLine.IsChecked = true;
			}
		}

		private bool _showLineTracker = false;
		public bool ShowLineTracker
		{
			get { return _showLineTracker; }
			set
			{
				_showLineTracker = value;
				OnPropertyChanged("ShowLineTracker");

				dPlotCtrl.PlotAttributes.ShowTrackerLine = value;
			}
		}

		private bool _showRawValue = false;
		/// <summary>
		/// For built-in types this switches between log10 of the absolute value and the value as it
		/// is; variable groups always show their values unchanged. Every cached point was computed
		/// in the other mode, so the plot data is invalidated.
		/// </summary>
		public bool ShowRawValue
		{
			get { return _showRawValue; }
			set
			{
				_showRawValue = value;
				OnPropertyChanged("ShowRawValue");

				// Update plot when raw value/log value is changed
				UpdateZeroLine();
				this.dPlotCtrl.PlotData.InvalidateData();
                this.Refresh();
                this.ZoomFull();
			}
		}

		/// <summary>
		/// Read by bindings. btnSwitchView_Click raises its change notification because the plot
		/// control's mode itself is not observed here.
		/// </summary>
		public bool IsPlotMode
		{
			get
			{
				return this.dPlotCtrl.DisplayMode == SpecPlotDisplayMode.PlotMode;
			}
		}


		/// <summary>
		/// Re-applies the stored pens and descriptions of a user group's curves, then resyncs the
		/// watch list. It does not read curve values again.
		/// </summary>
		public void UpdateDisplay()
		{
			if(( SelectedWatchItem != null )&& (IsUserDefinedVariableGroup( SelectedWatchItem )))
			{
				UpdateFormatForVariableGroupsPlots();
			}
			RefreshWatchList();
		}


		/// <summary>
		/// Each built-in label maps to a fixed ADS history node. Only the overall max error and
		/// tear stream types also pass an extra-info node, whose children supply row tooltips. Any
		/// other label is taken as a user group whose history is at
		/// ReportVarGroups.{name}.ReportDefineVarIterationProfile. These comparisons are ordinal
		/// and case-sensitive. With isRunning true, group names cached by an earlier call are
		/// reused instead of being read from the case.
		/// </summary>
		public void Refresh(bool isRunning = false)
        {
			RefreshWatchList(isRunning);
            if (SelectedWatchItem.Equals(ItemOverallMaxErrorTol))
			{
				RefreshIterationPlots("ConvMaxErrorTolHisArray", "ConvMaxErrorTolExtraInfo");
			}
			else if (SelectedWatchItem.Equals(ItemDesignSpecs))
			{
				RefreshIterationPlots("ConvDesigSpecIterHistory"); // No extra info node yet
			}
			else if (SelectedWatchItem.Equals(ItemTearStreams))
			{
				RefreshIterationPlots("ConvTearStreamIterHistory", "ConvTearStreamIterExtraInfo");
			}
			else if (SelectedWatchItem.Equals(ItemContraints))
			{
				RefreshIterationPlots("ConvConstraintsIterHistory");
			}
			else if (SelectedWatchItem.Equals(ItemObjectiveImprovement))
			{
				RefreshIterationPlots("ConvObjectiveChangeIterHistory");
			}
			else if (SelectedWatchItem.Equals(ItemObjectiveFunction))
			{
				RefreshIterationPlots("ConvobjectiveIterHistory");
			}
			else if (SelectedWatchItem.Equals(ItemObjectiveFunctionImprovement))
			{
				RefreshIterationPlots("ConvobjectiveChangeterHistory");
			}
			else if (SelectedWatchItem.Equals(ItemKuhnTuckerError))
			{
				RefreshIterationPlots("ConvKuhnTuckerErrorIterHistory");
			}
			else if (SelectedWatchItem.Equals(ItemConstraintPenalty))
			{
				RefreshIterationPlots("ConvConstraintPenaltyIterHistory");
			}
			else if (SelectedWatchItem.Equals(ItemScaledConstraintValue))
			{
				RefreshIterationPlots("ConvConstraintsIterJistory");
			}
			else if (SelectedWatchItem.Equals(ItemManipulatedVariables))
			{
				RefreshIterationPlots("ReportOptimizationVaryIterationProfile");
			}
			else
			{
				RefreshVariableGroupPlots(SelectedWatchItem);
			}
		}

        /// <summary>
        /// Returns the ADS node whose children are the curves of the given type, always as a
        /// one-element array that the point and x-axis handlers read at index 0. The mapping must
        /// stay the same as in Refresh, or points would be queried from a different node than the
        /// rows were built from.
        /// </summary>
        public string[] GetAdsNodeNamesForConvergence(string type)
        {
            if (type.Equals(ItemOverallMaxErrorTol))
            {
                return new string[]{"ConvMaxErrorTolHisArray"};
            }
            else if (type.Equals(ItemDesignSpecs))
            {
                return new string[]{"ConvDesigSpecIterHistory"};
            }
            else if (type.Equals(ItemTearStreams))
            {
                return new string[]{"ConvTearStreamIterHistory"};
            }
            else if (type.Equals(ItemContraints))
            {
                return new string[]{"ConvConstraintsIterHistory"};
            }
            else if (type.Equals(ItemObjectiveImprovement))
            {
                return new string[]{"ConvObjectiveChangeIterHistory"};
            }
            else if (type.Equals(ItemObjectiveFunction))
            {
                return new string[]{"ConvobjectiveIterHistory"};
            }
            else if (type.Equals(ItemObjectiveFunctionImprovement))
            {
                return new string[]{"ConvobjectiveChangeterHistory"};
            }
            else if (type.Equals(ItemKuhnTuckerError))
            {
                return new string[]{"ConvKuhnTuckerErrorIterHistory"};
            }
            else if (type.Equals(ItemConstraintPenalty))
            {
                return new string[]{"ConvConstraintPenaltyIterHistory"};
            }
            else if (type.Equals(ItemScaledConstraintValue))
            {
                return new string[]{"ConvConstraintsIterJistory"};
            }
            else if (type.Equals(ItemManipulatedVariables))
            {
                return new string[]{"ReportOptimizationVaryIterationProfile"};
            }
            else
            {
                return new string[]{string.Format("ReportVarGroups.{0}.ReportDefineVarIterationProfile", type)};
            }
        }

		/// <summary>
		/// Drops every series, cached value, record count and grid row, then rebuilds from the
		/// current ADS contents with Refresh. Unlike the SelectedWatchItem setter, it does not call
		/// UpdateZeroLine or ZoomFull.
		/// </summary>
		public void Reset()
		{
			this.dPlotCtrl.PlotData.RecordsCount = 0;
			this.dPlotCtrl.PlotData.ClearValuesInCache();
			this.dPlotCtrl.PlotData.DataSeriesCollection.Clear();
			this._recordCountDict.Clear();
			RemoveAllItemsFromWatchList();
			this.Refresh();
		}

		/// <summary>
		/// New series from RefreshIterationPlots start with a fixed y range of -2 to 9 and
		/// AutoAdjustRange off. This turns auto range on for every series before zooming to the
		/// full extent, so the fixed range lasts only until the first ZoomFull.
		/// </summary>
		public void ZoomFull()
		{
			foreach (var series in this.dPlotCtrl.PlotData.DataSeriesCollection)
			{
				series.AutoAdjustRange = true;
			}

			this.dPlotCtrl.PlotZoomer.ZoomToFull();
		}

		/// <summary>
		/// True for any non-empty label that is not the "new" entry or one of the eleven built-in
		/// or optional types, compared case-insensitively. Such labels are handled as user variable
		/// group names, which changes drop handling, pen storage and the zero-line default.
		/// </summary>
		private bool IsUserDefinedVariableGroup(string type)
		{
			return (!String.IsNullOrEmpty(type) &&
			!type.Equals(ItemNew, System.StringComparison.InvariantCultureIgnoreCase)	&&
			!type.Equals(ItemOverallMaxErrorTol, System.StringComparison.InvariantCultureIgnoreCase) &&
			!type.Equals(ItemDesignSpecs, System.StringComparison.InvariantCultureIgnoreCase) &&
			!type.Equals(ItemTearStreams, System.StringComparison.InvariantCultureIgnoreCase) &&
			!type.Equals(ItemContraints, System.StringComparison.InvariantCultureIgnoreCase) &&
			!type.Equals(ItemObjectiveImprovement, System.StringComparison.InvariantCultureIgnoreCase) &&
			!type.Equals(ItemObjectiveFunction, System.StringComparison.InvariantCultureIgnoreCase) &&
			!type.Equals(ItemObjectiveFunctionImprovement, System.StringComparison.InvariantCultureIgnoreCase) &&
			!type.Equals(ItemKuhnTuckerError, System.StringComparison.InvariantCultureIgnoreCase) &&
			!type.Equals(ItemConstraintPenalty, System.StringComparison.InvariantCultureIgnoreCase) &&
			!type.Equals(ItemScaledConstraintValue, System.StringComparison.InvariantCultureIgnoreCase) &&
			!type.Equals(ItemManipulatedVariables, System.StringComparison.InvariantCultureIgnoreCase));
		}

		/// <summary>
		/// The button text names the view it will switch to, and the print button's corners change
		/// with the mode. Invalidating afterwards drops cached values, so the newly shown view
		/// requests them again.
		/// </summary>
		private void btnSwitchView_Click(object sender, RoutedEventArgs e)
		{
			if (this.dPlotCtrl.DisplayMode == SpecPlotDisplayMode.PlotMode)
			{
				this.btnSwitchView.Content = ApwnResources.ConvergencePanel_ViewPlot;
				this.dPlotCtrl.DisplayMode = SpecPlotDisplayMode.GridMode;

				this.btnPrint.CornerRadius = new CornerRadius(7.0, 7.0, 7.0, 7.0);
			}
			else
			{
				this.btnSwitchView.Content = ApwnResources.ConvergencePanel_ViewTable;
				this.dPlotCtrl.DisplayMode = SpecPlotDisplayMode.PlotMode;

				this.btnPrint.CornerRadius = new CornerRadius(7.0, 0.0, 0.0, 7.0);
			}

			OnPropertyChanged("IsPlotMode");
			// To clear cache
			dPlotCtrl.PlotData.InvalidateData();
		}

		private void btnPrint_Click(object sender, RoutedEventArgs e)
		{
			this.dPlotCtrl.Print();
		}

		private void btnZoomFull_Click(object sender, RoutedEventArgs e)
		{
			this.dPlotCtrl.PlotZoomer.ZoomToFull();
		}

		private void btnZoomIn_Click(object sender, RoutedEventArgs e)
		{
			this.dPlotCtrl.PlotZoomer.ZoomIn();
		}

		private void btnZoomOut_Click(object sender, RoutedEventArgs e)
		{
			this.dPlotCtrl.PlotZoomer.ZoomOut();
		}

		private void btnZoomInX_Click(object sender, RoutedEventArgs e)
		{
			this.dPlotCtrl.PlotZoomer.ZoomInXAxis();
		}

		private void btnZoomOutX_Click(object sender, RoutedEventArgs e)
		{
			this.dPlotCtrl.PlotZoomer.ZoomOutXAxis();
		}
		/// <summary>
		/// Each click flips the x and y grid-line flags.
		/// </summary>
		private void chkShowGridLines_Click(object sender, RoutedEventArgs e)
		{
			this.dPlotCtrl.PlotAttributes.ShowXAxisGridLines = !this.dPlotCtrl.PlotAttributes.ShowXAxisGridLines;
			this.dPlotCtrl.PlotAttributes.ShowYAxisGridLines = !this.dPlotCtrl.PlotAttributes.ShowYAxisGridLines;
		}

		/// <summary>
		/// Reads the group's history node, then applies the pens and descriptions stored in the
		/// group definition over the ones RefreshIterationPlots chose.
		/// </summary>
		private void RefreshVariableGroupPlots(string groupType)
		{
			string adsNodePath = string.Format("ReportVarGroups.{0}.ReportDefineVarIterationProfile", groupType);
			RefreshIterationPlots(adsNodePath);
			UpdateFormatForVariableGroupsPlots(adsNodePath);
			return;
		}

		/// <summary>
		/// Curve ids are built as {block}_{variable}. Block is each child id of
		/// ConvMaxErrorTolHisArray and variable is each variable name of every group, so block B1
		/// and variable T give B1_T. For each such id found under the group's history node,
		/// FVN-LINESTYL supplies "color;weight;style" and FVN-DESCRIPT supplies the tooltip. A null
		/// path means the selected group.
		/// </summary>
		private void UpdateFormatForVariableGroupsPlots(string adsNodePath = null)
		{
			if(string.IsNullOrEmpty(adsNodePath))
			{
				adsNodePath = string.Format("ReportVarGroups.{0}.ReportDefineVarIterationProfile", SelectedWatchItem);
			}
			var convergenceBlkIds = GetChildIdsForAdsNode(adsNodePath);
			
			IEnumerable<string> varResult = GetChildIdsForAdsNode("ConvMaxErrorTolHisArray");
			IList<string> variableGroupIds;
			HelperFuncs.MMGetVarGrpIds(out variableGroupIds);
			if(variableGroupIds != null)
			{
				foreach(var gid in variableGroupIds)
				{
					IList<string> variableIdNames;
					HelperFuncs.MMGetFVNVarIdNamesGivenGroupId(gid, out variableIdNames);
					if(variableIdNames != null)
					{
						foreach(var varname in variableIdNames)
						{
							foreach(var item in varResult)
							{
								string convergenceBlkId = $"{item}_{varname}";

								if(convergenceBlkIds.Contains(convergenceBlkId))
								{
									string stringValues = null;
									string aspenPropertyName = "FVN-LINESTYL";

									HelperFuncs.MMGetVarAttrGivenGroupIdAndVarName(gid, varname, aspenPropertyName, out stringValues);
									if(!string.IsNullOrEmpty(stringValues))
									{
										string[] vals = stringValues.Split(new char[] { ';' });
										// Text with fewer than three parts leaves the pen
										// unchanged; the description is still applied.
										if(vals.Length >= 3)
										{
											// The colour part must be text that ColorConverter can
											// parse, such as the "#AARRGGBB" form written by
											// SaveLineFormat. Weight and style fall back to 1 when
											// they are not numeric.
											Color lineColor = (Color)ColorConverter.ConvertFromString(vals[0]);
											double lineWeiht = CxsConverter.ValueToDouble(vals[1]).GetValueOrDefault(1);
											int lineStyle = CxsConverter.ValueToInt32(vals[2]).GetValueOrDefault(1);

											UpdateLineFormat(convergenceBlkId, lineColor, lineStyle, lineWeiht);
											ChangeLineFormatForWatchedItem(convergenceBlkId, (int)IterationProfileNodeType.Convergence, lineColor, lineStyle, lineWeiht);
										}
									}

									aspenPropertyName = "FVN-DESCRIPT";
									string description;
									HelperFuncs.MMGetVarAttrGivenGroupIdAndVarName(gid, varname, aspenPropertyName, out description);
									ChangeTooltipForWatchedItem(convergenceBlkId, description);
								}
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Returns the value of the child named convergenceBlockId under the extra-info node, which
		/// is used as a row tooltip. It returns null when the node is missing or the read did not
		/// succeed.
		/// </summary>
		private object GetConvergenceDescription(string extraInfoNodeName, string convergenceBlockId)
		{
			var convergenceBlkNode = _AdbAccessor.ObjectAtPath(null, extraInfoNodeName + "." + convergenceBlockId);
			if(convergenceBlkNode != null && convergenceBlkNode.success)
			{
				return convergenceBlkNode.value;
			}

			return null;
		}

		/// <summary>
		/// Returns true only when the node's attribute, the iteration number, parses as a double
		/// and its VarValue child holds a double; value may still be null. For built-in types
		/// outside raw mode, a non-zero value becomes log10 of its absolute value: -0.001 gives -3
		/// and 250 gives about 2.4, while 0 stays 0. A PhysicalType supplies the default display
		/// unit. A positive one also converts the value from SI, and in log mode the unit is then
		/// cleared.
		/// </summary>
		private bool GetConvergenceValueFromAdsNode(AccessorElement convergenceNode, bool isVariableGroup, out double? value, out string unit)
		{
			string varname = convergenceNode.attribute;

			AccessorElement convergenceValueNode = _AdbAccessor.ObjectAtPath(convergenceNode, "VarValue");
			value = null;
			unit = null;

			if(convergenceValueNode != null)
			{
				if(convergenceValueNode.value is double?)
				{
					double? cvgValue = convergenceValueNode.value as double?;
					if(cvgValue.HasValue)
					{
						double? cvgValInSI = cvgValue.Value;
						double dValue;
						if(double.TryParse(varname, out dValue))
						{
							// convergence value displayed in SI unit.
							value = cvgValInSI.Value;
							
							if(!isVariableGroup && !this.ShowRawValue && cvgValInSI.Value != 0.0)
							{
								value = Math.Log10(Math.Abs(cvgValInSI.Value));
							}

							AccessorElement physiTypeNode = _AdbAccessor.ObjectAtPath(convergenceNode, "PhysicalType");
							if(physiTypeNode != null)
							{
								var physiTypeVal = physiTypeNode.value as int?;
								if(physiTypeVal.HasValue)
								{
									if(_unitsProvider == null)
									{
										_unitsProvider = CxvUnityContainerExtensions.TryResolve<IAdbUnitsProvider>(UnityContainer);
									}

									if(_unitsProvider != null)
									{
										unit = _unitsProvider.GetDefaultDisplayUnits(physiTypeVal);

										if(physiTypeVal.Value > 0)
										{
											double? displayVal = _unitsProvider.ConvertFromSI(physiTypeVal.Value, cvgValInSI.Value, unit);
											if(displayVal != null && displayVal.HasValue)
											{
												cvgValInSI = displayVal;

												value = cvgValInSI.Value;
												if(!isVariableGroup && !this.ShowRawValue && cvgValInSI.Value != 0.0)
												{
													value = Math.Log10(Math.Abs(cvgValue.Value));
													//for log value, just don't show the raw unit.
													unit = null;
												}
											}
										}
									}
								}
							}

							// An infinite value is reported as null while the method still returns
							// true.
							if(Double.IsInfinity(value.Value))
							{
								value = null;
							}
							return true;
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Adds a grid row for a curve id seen for the first time and returns true, which tells
		/// RefreshIterationPlots to create the matching series. It returns false when the
		/// dictionary or the table already has the id. Column 0 is a checked box. Column 1 is a pen
		/// editor whose Tag is the id, with the curve format kept in the cell Tag. Column 2 is the
		/// read-only id, with the description as tooltip.
		/// </summary>
		public bool AddItemToGridWatchList(string obj, int objtype, Color defaultColor, int lineStyle, double lineWeiht, object description = null)
		{
			if(!_dictionaryofWatchItems.ContainsKey(obj))
			{
				_dictionaryofWatchItems.Add(obj, objtype);

				var table = this.gcVariables.DataSource;

				if(table.Rows.FirstOrDefault(p => p.Tag.Equals(obj)) == null)
				{
					var dataRow = new DataRow(table.Columns);
					dataRow.Tag = obj;

					dataRow[0] = DataRow.CreateDataCell(true, uiType: CellUIType.CheckBox);
					var temp = new DataTemplate();

					var factoryElement = new FrameworkElementFactory(typeof(MMLineFormatBox));
					factoryElement.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
					factoryElement.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Stretch);
					factoryElement.SetValue(MMLineFormatBox.IsShowEditButtonProperty, true);
					factoryElement.SetValue(MMLineFormatBox.LineColorProperty, defaultColor);
					factoryElement.SetValue(MMLineFormatBox.LineStyleProperty, lineStyle);
					factoryElement.SetValue(MMLineFormatBox.LineWeightProperty, lineWeiht);
					factoryElement.SetValue(FrameworkElement.TagProperty, obj);

					temp.VisualTree = factoryElement;

					dataRow[1] = DataRow.CreateDataCell(null, false, uiType: CellUIType.CustomContent, tempData: new SolidColorBrush(defaultColor));
					dataRow[1].Template = temp;
					dataRow[1].Tag = new SpecPlotCurveFormat
					{
						LineColor = defaultColor,
						LineWidth = lineWeiht,
						LineStyle = ConvertIntToLineStyle(lineStyle)
					};

					dataRow[2] = DataRow.CreateDataCell(obj, true);
					dataRow[2].Tooltip = description;
					table.Rows.Add(dataRow);

					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Replaces the pen template and curve format of an existing row. The template is rebuilt
		/// because its line editor takes colour, style and weight as fixed values set on the
		/// factory. The stored curve format is what a later check of the row copies into a new
		/// series. Returns false when the id is not in the dictionary or has no row.
		/// </summary>
		public bool ChangeLineFormatForWatchedItem(string variableName, int objtype, Color lineColor, int lineStyle, double lineWeiht)
		{
			if(this._dictionaryofWatchItems.ContainsKey(variableName))
			{
				var row = this.gcVariables.DataSource.Rows.FirstOrDefault(p => p.Tag.Equals(variableName));
				if(row != null)
				{
					var template = new DataTemplate();
					var factoryElement = new FrameworkElementFactory(typeof(MMLineFormatBox));
					factoryElement.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
					factoryElement.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Stretch);
					factoryElement.SetValue(MMLineFormatBox.IsShowEditButtonProperty, true);
					factoryElement.SetValue(MMLineFormatBox.LineColorProperty, lineColor);
					factoryElement.SetValue(MMLineFormatBox.LineStyleProperty, lineStyle);
					factoryElement.SetValue(MMLineFormatBox.LineWeightProperty, lineWeiht);
					factoryElement.SetValue(FrameworkElement.TagProperty, variableName);

					template.VisualTree = factoryElement;

					row[1].Template = template;
					row[1].Tag = new SpecPlotCurveFormat
					{
						LineColor = lineColor,
						LineWidth = lineWeiht,
						LineStyle = ConvertIntToLineStyle(lineStyle)
					};

					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Sets the tooltip of the id cell in column 2; ids without a row are ignored.
		/// </summary>
		public void ChangeTooltipForWatchedItem(string variableName, string tooltip)
		{
			var row = this.gcVariables.DataSource.Rows.FirstOrDefault(p => p.Tag.Equals(variableName));
			if(row != null)
			{
				row[2].Tooltip = tooltip;
			}
		}

		/// <summary>
		/// The value goes to column 3 and the unit to column 4. The cells are created on first use
		/// because rows from AddItemToGridWatchList do not have them yet.
		/// </summary>
		private void UpdateCellValueInWatchedListGrid(string variableName, double value, string units)
		{
			var row = this.gcVariables.DataSource.Rows.FirstOrDefault(p => p.Tag != null && p.Tag.Equals(variableName));
			if(row != null)
			{
				if (row[3] != null)
				{
					row[3].Value = value;
				}
				else
				{
					row[3] = DataRow.CreateDataCell(value, true);
				}

				if (row[4] != null)
				{
					row[4].Value = units;
				}
				else
				{
					row[4] = DataRow.CreateDataCell(units, true);
				}
			}
		}

		/// <summary>
		/// Takes the first element named after the ADS node in the case's PLOTXML string, then its
		/// child whose Variable attribute equals the id. When found, it overwrites color, style and
		/// weight, falling back to 1 for a non-numeric weight or style, and returns true. Otherwise
		/// the ref values keep the defaults passed in. Unparsable XML also returns false.
		/// </summary>
		private bool GetSavedLineForamt(string adsNodeName, string variableName, ref Color color, ref int style, ref double weight)
		{
			var path = _cxsCase.BatchGet(PLOTXML_PATH, "value");
			var plotXml = CxsConverter.ValueToString(path);
			if (!string.IsNullOrEmpty(plotXml))
			{
				try
				{
					XmlDocument xmlDoc = new XmlDocument();
					xmlDoc.LoadXml(plotXml);
					var nodes = xmlDoc.GetElementsByTagName(adsNodeName);

					if (nodes != null)
					{
						if (nodes.Count > 0)
						{
							foreach (var childNode in nodes[0].ChildNodes)
							{
								XmlElement xmlChildEle = childNode as XmlElement;
								if (xmlChildEle.Attributes["Variable"].Value == variableName)
								{
									color = (Color)ColorConverter.ConvertFromString(xmlChildEle.Attributes["Color"].Value);
									weight = CxsConverter.ValueToDouble(xmlChildEle.Attributes["Weight"].Value).GetValueOrDefault(1);
									style = CxsConverter.ValueToInt32(xmlChildEle.Attributes["Style"].Value).GetValueOrDefault(1);

									return true;
								}
							}
						}
					}
				}
				catch (XmlException)
				{
					return false;
				}
			}

			return false;
		}

		/// <summary>
		/// For built-in types, updates or adds a Plot element holding the Variable, Color, Style
		/// and Weight attributes under the element named after the type's ADS node. That element is
		/// created under the document root, or under a new CMPlots root when the document is empty,
		/// and the whole XML is written back to PLOTXML. For user groups, "color;weight;style" is
		/// written to the variable's FVN_LINESTYL entry instead.
		/// </summary>
		public void SaveLineFormat(string variableName, Color color, int style, double weight)
		{
			var selItem = SelectedWatchItem;
			if (!IsUserDefinedVariableGroup(selItem))
			{
				var strArg = _cxsCase.BatchGet(PLOTXML_PATH, "value");
				XmlDocument xmlDoc = new XmlDocument();
				string plotXml = CxsConverter.ValueToString(strArg);
				try
				{
					xmlDoc.LoadXml(plotXml);
				}
				catch (XmlException)
				{
					;   // When the node is empty, it's normal to trigger the exception
				}

				// A label without an entry in _adsNodeNamesDict, such as the "new" entry, stores
				// nothing.
				if (_adsNodeNamesDict.ContainsValue(SelectedWatchItem) )
				{
					var kvPair = _adsNodeNamesDict.First(p => p.Value == SelectedWatchItem);
					var adsNodeName = kvPair.Key;

					var nodes = xmlDoc.GetElementsByTagName(adsNodeName);
					if (nodes != null)
					{
						if (nodes.Count > 0)
						{
							XmlElement xmlSelectedItemAttribute = null;
							foreach (var childNode in nodes[0].ChildNodes)
							{
								XmlElement xmlChildEle = childNode as XmlElement;
								if (xmlChildEle.Attributes["Variable"].Value == variableName)
								{
									xmlSelectedItemAttribute = xmlChildEle;
									break;
								}
							}

							if (xmlSelectedItemAttribute == null)
							{
								xmlSelectedItemAttribute = xmlDoc.CreateElement("Plot");
								nodes[0].AppendChild(xmlSelectedItemAttribute);
							}

							// We only override format information
							xmlSelectedItemAttribute.SetAttribute("Variable", variableName);
							xmlSelectedItemAttribute.SetAttribute("Color", color.ToString());
							xmlSelectedItemAttribute.SetAttribute("Style", style.ToString());
							xmlSelectedItemAttribute.SetAttribute("Weight", weight.ToString());
						}
						else
						{
							// Create new node
							XmlElement xmlNewNode = xmlDoc.CreateElement(adsNodeName);
							XmlElement xmlSelectedItemAttribute = xmlDoc.CreateElement("Plot");
							xmlSelectedItemAttribute.SetAttribute("Variable", variableName);
							xmlSelectedItemAttribute.SetAttribute("Color", color.ToString());
							xmlSelectedItemAttribute.SetAttribute("Style", style.ToString());
							xmlSelectedItemAttribute.SetAttribute("Weight", weight.ToString());
							xmlNewNode.AppendChild(xmlSelectedItemAttribute);

							XmlElement plotsEle;
							if(xmlDoc.DocumentElement != null)
							{
								plotsEle = xmlDoc.DocumentElement;
							}
							else
							{
								plotsEle = xmlDoc.CreateElement("CMPlots");
								xmlDoc.AppendChild(plotsEle);
							}
							plotsEle.AppendChild(xmlNewNode);
						}

						// Save PLOTXML attribute
						this._cxsCase.BatchSet(PLOTXML_PATH, "value", xmlDoc.InnerXml);									
					}
				}
			}
			else
			{
				// Save as variable settings.
				foreach(var item in GetChildIdsForAdsNode("ConvMaxErrorTolHisArray"))
				{
					// Group curve ids have the form {block}_{variable}, so the first block id
					// found in the name is stripped together with its one-character separator. For
					// block B1 and name B1_T the index is 0 and restId is T. The write happens
					// only when T is among the group's FVN_LINESTYL child ids and the stored text
					// differs; the view model display is then updated.
					int index = variableName.IndexOf(item);
					if(index >= 0)
					{
						var restId = variableName.Substring(index + item.Length + 1);

                        var varIdNames = CxsConverter.ValueToStringCollection ( _cxsCase.BatchGet($"Top.appModelV8.Setup.Variable-Groups.{selItem}.Input.FVN_LINESTYL", "child_ids"));
						if(varIdNames != null && varIdNames.Contains(restId))
						{
							var lineStylePath = $"Top.appModelV8.Setup.Variable-Groups.{selItem}.Input.FVN_LINESTYL.{restId}";
							var tmpstrArg = _cxsCase.BatchGet(lineStylePath, "value");
							var tmpLnstyleFrmt = CxsConverter.ValueToString(tmpstrArg);
							// Same order as UpdateFormatForVariableGroupsPlots parses: colour
							// text, weight, style.
							var lnstyleFrmt = "" + color + ";"  + weight + ";"  + style;	
									
							if (tmpLnstyleFrmt != lnstyleFrmt)
							{
								_cxsCase.BatchSet(lineStylePath, "value", lnstyleFrmt);
								UnityContainer.Resolve<MMViewModel>().UpdateDisplay();
							}

							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Changes only the plotted series; ChangeLineFormatForWatchedItem updates the row's pen
		/// separately. The symbol colour follows the line colour, as in newly created series.
		/// </summary>
		public void UpdateLineFormat(string variableName, Color color, int style, double weight)
		{
			var plotData = this.dPlotCtrl.PlotData.DataSeriesCollection.FirstOrDefault(p => variableName.Equals(p.Tag));
			if (plotData != null)
			{
				plotData.CurveFormat.SymbolColor = plotData.CurveFormat.LineColor = color;
				plotData.CurveFormat.LineStyle = ConvertIntToLineStyle(style);
				plotData.CurveFormat.LineWidth = weight;
			}
		}

		/// <summary>
		/// Maps stored style numbers to plot styles: 0 solid, 1 dash, 2 dot, 3 dash-dot and 4
		/// dash-dot-dot. 5 and every other value fall back to solid.
		/// </summary>
		public static SpecPlotLineStyle ConvertIntToLineStyle(int style)
		{
			SpecPlotLineStyle lineStyle = SpecPlotLineStyle.Solid;
			switch (style)
			{
				case 0:
					lineStyle = SpecPlotLineStyle.Solid;
					break;
				case 1:
					lineStyle = SpecPlotLineStyle.Dash;
					break;
				case 2:
					lineStyle = SpecPlotLineStyle.Dot;
					break;
				case 3:
					lineStyle = SpecPlotLineStyle.DashDot;
					break;
				case 4:
					lineStyle = SpecPlotLineStyle.DashDotDot;
					break;
				case 5:
				default:
					lineStyle = SpecPlotLineStyle.Solid;
					break;
			}

			return lineStyle;
		}

		/// <summary>
		/// The query events are hooked before the first Refresh because series carry no data of
		/// their own. The plot asks for every point and x value through dPlotCtrl_PointDataQueried
		/// and dPlotCtrl_XAxisDataQueried. The collection-changed hook keeps the multiple-axes
		/// setting in step with the number of series.
		/// </summary>
		private void InitializePlots()
		{
			dPlotCtrl.PlotData.DataSeriesCollection.CollectionChanged += DataSeriesCollection_CollectionChanged;
			dPlotCtrl.DefaultContextMenuOpening += dPlotCtrl_DefaultContextMenuOpening;

			dPlotCtrl.PlotData.PlotTitle = ApwnResources.ConvergencePanel_PlotTitle;
			dPlotCtrl.PlotData.XAxisTitle = ApwnResources.ConvergencePanel_XAxisTitle;
			dPlotCtrl.PlotData.YAxisTitle = ApwnResources.ConvergencePanel_YAxisTitle;
			dPlotCtrl.XAxisDataQueried += dPlotCtrl_XAxisDataQueried;
			dPlotCtrl.PointDataQueried += dPlotCtrl_PointDataQueried;
			dPlotCtrl.PlotData.RecordsCount = MAX_RECORDS_COUNT;

			// Use PlotAttributes to control the zero line
			dPlotCtrl.PlotAttributes.ShowZeroLine = this.ShowZeroLine;
			dPlotCtrl.PlotAttributes.ZeroLineColor = Colors.Black;
			dPlotCtrl.PlotAttributes.ZeroLineWidth = 4;

			dPlotCtrl.PlotData.RecordIndexerColumnHeader = ApwnResources.ConvergencePanel_XAxisTitle;
		}

		void DataSeriesCollection_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			// Update plot attributes
			this.UpdatePlotAttributesShowMultipleYAxes();
		}

		/// <summary>
		/// Removes the plot's own menu entries. In grid mode only, it offers Copy routed to the
		/// internal grid; in plot mode the menu stays empty.
		/// </summary>
		void dPlotCtrl_DefaultContextMenuOpening(object sender, SpecPlotContextMenuEventArgs e)
		{
			e.ContextMenu.Items.Clear();	// clean raw items

			if (this.dPlotCtrl.DisplayMode == SpecPlotDisplayMode.GridMode)
			{
				e.ContextMenu.Items.Add(new MenuItem()
				{
					Icon = new Image()
					{
						Source = ImageSourceHelper.Copy16
					},
					Command = ApplicationCommands.Copy,
					CommandTarget = this.dPlotCtrl.InternalGridControl,
				});
			}
		}

		/// <summary>
		/// Finds the series by matching its Tag to a child's attribute under the selected type's
		/// node. The history is that child's element #0, and the point is element #RecordIndex of
		/// the history. e.Value is left untouched when the index is negative, the curve or point is
		/// missing, the value cannot be read or it equals 1e+35. Values of nodes under
		/// ReportVarGroups are never log-scaled.
		/// </summary>
		void dPlotCtrl_PointDataQueried(object sender, SpecPlotPointDataQueryEventArgs e)
		{
			if (e.RecordIndex < 0)
			{
				return;
			}

			var nodeNames = this.GetAdsNodeNamesForConvergence(this.SelectedWatchItem);
			if (nodeNames != null && nodeNames.Length > 0)
			{
				var adsNodeName = nodeNames[0];
				var convergenceBlkIDArray = _AdbAccessor.ObjectAtPath(null, adsNodeName);
				int numberOfItems = _AdbAccessor.NumberOfChildren(convergenceBlkIDArray);
				AccessorElement plotNode = null;
				for(int ci = 0; ci < numberOfItems; ci++)
				{
						AccessorElement dataNode = _AdbAccessor.ObjectAt(convergenceBlkIDArray, new object[] { "#" + ci.ToString() });
						string bid = dataNode.attribute;

						if (!String.IsNullOrEmpty(bid) && bid.Equals(e.DataSeries.Tag))
						{
							plotNode = _AdbAccessor.ObjectAt(dataNode, new object[] { "#0" });
							break;
						}
				}

				if(plotNode == null)
				{
					return;
				}
				
				var convergenceNode = _AdbAccessor.ObjectAt(plotNode, new object[] { "#" + e.RecordIndex.ToString() });
                if (!convergenceNode.success)
                {
                    return;
                }

                double? value = null;
                string unit = null;
                if (GetConvergenceValueFromAdsNode(convergenceNode, (adsNodeName.IndexOf("ReportVarGroups.")>=0), out value, out unit) &&
                    value.HasValue)
                {
                    if (value != 1e+35)
                    {
                        e.Value = value;
                    }
                }
                return;
			}
			return;
		}

		/// <summary>
		/// The x value of a record is the iteration number stored in the attribute of element
		/// #RecordIndex of a curve's history. Curves are tried in order and the first attribute
		/// that parses as a number is used, so a record beyond the first curve's history is
		/// answered by a longer curve.
		/// </summary>
		void dPlotCtrl_XAxisDataQueried(object sender, SpecPlotXAxisDataQueryEventArgs e)
		{
			if (e.RecordIndex < 0)
			{
				return;
			}

			var adsNodeNames = this.GetAdsNodeNamesForConvergence(this.SelectedWatchItem);

			if (adsNodeNames != null && adsNodeNames.Length > 0)
			{
				var adsNodeName = adsNodeNames[0];
				var node = _AdbAccessor.ObjectAtPath(null, adsNodeName);
				int numberOfItems = _AdbAccessor.NumberOfChildren(node);
				for(int i = 0; i < numberOfItems; i ++)
				{
					var node1 = _AdbAccessor.ObjectAt(node, 
						new object[] {
							string.Format("#{0}", i),
							"#0",
							string.Format("#{0}", e.RecordIndex),
						});

					double xvalue;
					//node1.attribute:  Iteration Number
					if(node1.success && double.TryParse(node1.attribute, out xvalue))
					{
						e.Value = xvalue;
						break;
					}
				}
			}
		}

		private void InitializeVariablesGrid()
		{
			// The table is created before the handlers are attached, so the grid already has a
			// data source when RefreshIterationPlots adds rows.
			this.gcVariables.DataSource = CreateGridDataSource();

			// Now setup event handlers for grid and bind the source
			this.gcVariables.CellValueQueried += new EventHandler<BelneLia.Engineering.GridControls.EventArgs.CellValueQueriedEventArgs>(gcVariables_CellValueQueried);
			this.gcVariables.CellValueChanged += new EventHandler<BelneLia.Engineering.GridControls.EventArgs.CellValueChangedEventArgs>(gcVariables_CellValueChanged);
		}

		/// <summary>
		/// Reacts only to the check box in column 0. Checking adds a series built from the pen in
		/// the column-1 Tag, named "id (text)" when the units cell has text, then refreshes and
		/// fits the plot. Unchecking removes the series with that tag. Changes made by the
		/// check-all setter are ignored.
		/// </summary>
		void gcVariables_CellValueChanged(object sender, BelneLia.Engineering.GridControls.EventArgs.CellValueChangedEventArgs e)
		{
			if (this.gcVariables.CurrentDataRow == null || _isUpdatingAllCheckboxes)
			{
				return;
			}

			var columnIndex = this.gcVariables.CurrentDataRow.DataTable.Columns.IndexOf(e.Data.Column);
			var variableName = (e.Data.Row.Tag as string);

			if (columnIndex == 0)
			{
				if ((e.NewValue as bool?).GetValueOrDefault(false))
				{
					var plotStyle = (e.Data.Row[1].Tag as SpecPlotCurveFormat);
					if (this.dPlotCtrl.PlotData.DataSeriesCollection.FirstOrDefault(p => variableName.Equals(p.Tag)) == null)
					{
						var desc = this.gcVariables.CurrentDataRow[4].Value as string;
						var plotData = new SpecPlotDataSeries
						{
							Name = String.IsNullOrEmpty(desc) ? variableName : string.Format("{0} ({1})", variableName, desc),
							Tag = variableName,
							CurveFormat = new SpecPlotCurveFormat
							{
								LineColor = plotStyle.LineColor,
								LineStyle = plotStyle.LineStyle,
								LineWidth = plotStyle.LineWidth,
								SymbolColor = plotStyle.LineColor,
								SymbolStyle = SpecPlotSymbolStyle.None,
								SymbolScale = 0.5
							}
						};

						this.dPlotCtrl.PlotData.DataSeriesCollection.Add(plotData);
					}

					this.Refresh();
					this.ZoomFull();
				}
				else
				{
					var plotData = this.dPlotCtrl.PlotData.DataSeriesCollection.FirstOrDefault(p => variableName.Equals(p.Tag));
					if (plotData != null)
					{
						this.dPlotCtrl.PlotData.DataSeriesCollection.Remove(plotData);
					}
				}

				RefreshCheckAllStatus();
			}
		}

		/// <summary>
		/// The header box shows checked only when every row has true in column 0. A missing cell or
		/// value counts as unchecked, and an empty table counts as all checked. The field and
		/// notification are set directly because the setter would add or remove series.
		/// </summary>
		private void RefreshCheckAllStatus()
		{
			// Update chkCheckAll status
            var table = this.gcVariables.DataSource;
			bool checkAll = true;
			foreach (var row in table.Rows)
			{
				if (row[0] != null && row[0].Value != null)
				{
					var val = row[0].Value as bool?;
					if (val.HasValue && val.Value)
					{
						continue;
					}

					checkAll = false;
					break;
				}
				else
				{
					checkAll = false;
					break;
				}
			}

			if (_areAllVariablesChecked != checkAll)
			{
				_areAllVariablesChecked = checkAll;
				this.OnPropertyChanged("AreAllVariablesChecked");
			}
		}

		void gcVariables_CellValueQueried(object sender, BelneLia.Engineering.GridControls.EventArgs.CellValueQueriedEventArgs e)
		{
			return;
		}
		
		/// <summary>
		/// Builds five columns: check box, pen, variable, value and units. The header check box
		/// binds through the ancestor grid's DataContext to AreAllVariablesChecked, which works
		/// because the constructor made the panel its own DataContext. Rows are made for ids
		/// already in the dictionary, which is empty at construction.
		/// </summary>
		private DataTable CreateGridDataSource()
		{
			var chkColumn = new DataColumn
			{
				DefaultDataType = typeof(bool),
				Width = 50,
			};

			var chkTemplate = new DataTemplate();

			var chkBox = new FrameworkElementFactory(typeof(CheckBox));
			chkBox.SetValue(CheckBox.HorizontalAlignmentProperty, HorizontalAlignment.Center);
			var binding = new Binding("DataContext.AreAllVariablesChecked")
			{
				RelativeSource = new RelativeSource()
				{
					Mode = RelativeSourceMode.FindAncestor,
					AncestorType = typeof(global::BelneLia.Engineering.GridControls.GridControl)
				}
			};

			chkBox.SetBinding(CheckBox.IsCheckedProperty, binding);
			chkTemplate.VisualTree = chkBox;
			chkColumn.HeaderContentTemplate = chkTemplate;

			var columns = new List<DataColumn>()
			{
				chkColumn,
				new DataColumn(ApwnResources.ConvergencePanel_Pen) 
				{
					Width = 130,
					AllowCellDrag = false,
				},
				new DataColumn(ApwnResources.ConvergencePanel_Variable) { Width = 220 },
				new DataColumn(ApwnResources.ConvergencePanel_Value) { Width = 100 },
				new DataColumn(ApwnResources.ConvergencePanel_Units) { Width = 100 },
			};

			var table = new DataTable(columns);

			foreach (var item in _dictionaryofWatchItems)
			{
				var variableName = item.Key;

				var row = new DataRow(columns) { Tag = variableName };
				row[0] = DataRow.CreateDataCell(false, isReadOnly: false, uiType: CellUIType.CheckBox);
				row[1] = DataRow.CreateDataCell(null, isReadOnly: false, uiType: CellUIType.CustomContent, tempData: Brushes.Red);
				row[2] = DataRow.CreateDataCell(variableName, true); // variable
				row[3] = DataRow.CreateDataCell(null, true); // value
				row[4] = DataRow.CreateDataCell(null, true); // units

				table.Rows.Add(row);
			}

			return table;
		}

		// This method is used to refresh the watch list from iteration profile nodes under ADS Node("Convergence")
        private void RefreshWatchList(bool isRunning = false)
		{
			// Leaves the list untouched while MmgSor.MMGRInqIsSbSimYesNoDlgRaised returns 1.
			if (MmgSor.MMGRInqIsSbSimYesNoDlgRaised() == 1)
			{
				return;
			}

			// An optional type is listed only when its ADS history node has children. User groups
			// come from the ADS ReportVarGroups node combined with the case's Variable-Groups ids.
			var dynamicNodes = GetUserDefinedVariableGroups(isRunning);
			string[] constraintsResult = GetChildIdsForAdsNode("ConvConstraintsIterHistory").ToArray();
			string[] objectiveChangeIterResult = GetChildIdsForAdsNode("ConvObjectiveChangeIterHistory").ToArray();
			string[] objectiveIterResult = GetChildIdsForAdsNode("ConvobjectiveIterHistory").ToArray();
			string[] objectiveChangeIterHisResult = GetChildIdsForAdsNode("ConvobjectiveChangeterHistory").ToArray();
			string[] KuhnTuckerErrorResult = GetChildIdsForAdsNode("ConvKuhnTuckerErrorIterHistory").ToArray();
			string[] ConstraintPenaltyResult = GetChildIdsForAdsNode("ConvConstraintPenaltyIterHistory").ToArray();
			string[] ConstraintvaluePenaltyResult = GetChildIdsForAdsNode("ConvConstraintsIterJistory").ToArray();
			string[] ManipulatedVarsResult = GetChildIdsForAdsNode("ReportOptimizationVaryIterationProfile").ToArray();

			if (dynamicNodes != null)
			{
				// A list holding only the three built-in entries is filled in a fixed order: the
				// optional types that are present, then each user group not already listed.
				if (_watchListItems.Count == _builtinWatchedTypes.Count)
				{
					if (constraintsResult.Length != 0)
					{
						_watchListItems.Add(ItemContraints);
					}
					if (objectiveChangeIterResult.Length != 0)
					{
						_watchListItems.Add(ItemObjectiveImprovement);
					}
					if (objectiveIterResult.Length != 0)
					{
						_watchListItems.Add(ItemObjectiveFunction);
					}
					if (objectiveChangeIterHisResult.Length != 0)
					{
						_watchListItems.Add(ItemObjectiveFunctionImprovement);
					}
					if (KuhnTuckerErrorResult.Length != 0)
					{
						_watchListItems.Add(ItemKuhnTuckerError);
					}
					if (ConstraintPenaltyResult.Length != 0)
					{
						_watchListItems.Add(ItemConstraintPenalty);
					}
					if (ConstraintvaluePenaltyResult.Length != 0)
					{
						_watchListItems.Add(ItemScaledConstraintValue);
					}
					if (ManipulatedVarsResult.Length != 0)
					{
						_watchListItems.Add(ItemManipulatedVariables);
					}

					foreach (string node in dynamicNodes)
					{
						if (!_watchListItems.Contains(node))
						{
							_watchListItems.Add(node);
						}
					}
				}
				else
				{
					// Entries that are neither built-in, nor a current user group, nor one of the
					// eight optional types are collected before anything is added, so groups added
					// below are never removed in this pass; they are removed at the end. Each
					// optional type is then added or removed to match its node. New entries are
					// appended, so the order can differ from a first fill.
					var gotoRemovedItems = _watchListItems.Where(p => !_builtinWatchedTypes.Contains(p)).ToArray().Where(p => !dynamicNodes.Contains(p) &&
						p != ItemContraints &&
						p != ItemObjectiveImprovement &&
						p != ItemObjectiveFunction &&
						p != ItemObjectiveFunctionImprovement &&
						p != ItemKuhnTuckerError &&
						p != ItemConstraintPenalty &&
						p != ItemScaledConstraintValue &&
						p != ItemManipulatedVariables).ToArray();

					if (constraintsResult.Length != 0 && !_watchListItems.Contains(ItemContraints))
					{
						_watchListItems.Add(ItemContraints);
					}
					else if (constraintsResult.Length == 0 && _watchListItems.Contains(ItemContraints))
					{
						_watchListItems.Remove(ItemContraints);
					}

					if (objectiveChangeIterResult.Length != 0 && !_watchListItems.Contains(ItemObjectiveImprovement))
					{
						_watchListItems.Add(ItemObjectiveImprovement);
					}
					else if (objectiveChangeIterResult.Length == 0 && _watchListItems.Contains(ItemObjectiveImprovement))
					{
						_watchListItems.Remove(ItemObjectiveImprovement);
					}

					if (objectiveIterResult.Length != 0 && !_watchListItems.Contains(ItemObjectiveFunction))
					{
						_watchListItems.Add(ItemObjectiveFunction);
					}
					else if (objectiveIterResult.Length == 0 && _watchListItems.Contains(ItemObjectiveFunction))
					{
						_watchListItems.Remove(ItemObjectiveFunction);
					}

					if (objectiveChangeIterHisResult.Length != 0 && !_watchListItems.Contains(ItemObjectiveFunctionImprovement))
					{
						_watchListItems.Add(ItemObjectiveFunctionImprovement);
					}
					else if (objectiveChangeIterHisResult.Length == 0 && _watchListItems.Contains(ItemObjectiveFunctionImprovement))
					{
						_watchListItems.Remove(ItemObjectiveFunctionImprovement);
					}

					if (KuhnTuckerErrorResult.Length != 0 && !_watchListItems.Contains(ItemKuhnTuckerError))
					{
						_watchListItems.Add(ItemKuhnTuckerError);
					}
					else if (KuhnTuckerErrorResult.Length == 0 && _watchListItems.Contains(ItemKuhnTuckerError))
					{
						_watchListItems.Remove(ItemKuhnTuckerError);
					}

					if (ConstraintPenaltyResult.Length != 0 && !_watchListItems.Contains(ItemConstraintPenalty))
					{
						_watchListItems.Add(ItemConstraintPenalty);
					}
					else if (ConstraintPenaltyResult.Length == 0 && _watchListItems.Contains(ItemConstraintPenalty))
					{
						_watchListItems.Remove(ItemConstraintPenalty);
					}

					if (ConstraintvaluePenaltyResult.Length != 0 && !_watchListItems.Contains(ItemScaledConstraintValue))
					{
						_watchListItems.Add(ItemScaledConstraintValue);
					}
					else if (ConstraintvaluePenaltyResult.Length == 0 && _watchListItems.Contains(ItemScaledConstraintValue))
					{
						_watchListItems.Remove(ItemScaledConstraintValue);
					}

					if (ManipulatedVarsResult.Length != 0 && !_watchListItems.Contains(ItemManipulatedVariables))
					{
						_watchListItems.Add(ItemManipulatedVariables);
					}
					else if (ManipulatedVarsResult.Length == 0 && _watchListItems.Contains(ItemManipulatedVariables))
					{
						_watchListItems.Remove(ItemManipulatedVariables);
					}

					foreach (string node in dynamicNodes)
					{
						if (!_watchListItems.Contains(node))
						{
							_watchListItems.Add(node);
						}
					}

					try
					{
                        if (gotoRemovedItems != null)
                        {
                            foreach (string node in gotoRemovedItems)
						    {
							    _watchListItems.Remove(node);
						    }
                        }
					}
					catch (Exception)
					{
					}
				}
			}
		}

		/// <summary>
		/// Returns the attribute of each child of the node, in child order, or an empty list when
		/// the accessor reports no children.
		/// </summary>
		private IEnumerable<string> GetChildIdsForAdsNode(string nodeName)
		{
			List<string> ids = new List<string>();
			var resultNode = _AdbAccessor.ObjectAtPath(null, nodeName);
			int numberOfItems = _AdbAccessor.NumberOfChildren(resultNode);
			for (int i = 0; i < numberOfItems; i++)
			{
				AccessorElement varElement = _AdbAccessor.ObjectAt(resultNode, new object[] { "#" + i.ToString() });
				ids.Add(varElement.attribute);
			}

			return ids;
		}

		/// <summary>
		/// Group ids read from the case by the last call made with _isRunning false, reused while a
		/// run is in progress.
		/// </summary>
		Collection<string> _variableGorupNames;
		/// <summary>
		/// Union drops duplicates, so a group known to both the case and ADS appears once. While no
		/// case names have been read, only the ADS groups are returned.
		/// </summary>
		private IEnumerable<string> GetUserDefinedVariableGroups(bool _isRunning = false)
		{
            if(!_isRunning)
            {
                this._variableGorupNames = CxsConverter.ValueToStringCollection(_cxsCase.BatchGet("Top.appModelV8.Setup.Variable-Groups", "child_ids"));
            }

			if (this._variableGorupNames != null)
			{
				return GetChildIdsForAdsNode("ReportVarGroups").Union(_variableGorupNames);
			}
			else
			{
				return GetChildIdsForAdsNode("ReportVarGroups");
			}
		}

		// This method is used to refresh iteration profile nodes under ADS Node("Convergence")
		private void RefreshIterationPlots(string adsNodeName, string extraInfoNodeName=null)
		{
            // For each child curve of adsNodeName with a non-empty id and a non-empty history,
            // this picks a pen and adds a row and series the first time. It then shows the last
            // value, keeps the record counts and scrolls the x window to the newest records.
            var convergenceBlkIDArray = _AdbAccessor.ObjectAtPath(null, adsNodeName);
			int numberOfItems = _AdbAccessor.NumberOfChildren(convergenceBlkIDArray);
			var availableColors = new []
			{
				Colors.DarkRed,
				Colors.DarkGreen,
				Colors.DarkBlue,
				Colors.DeepPink,
				Colors.DarkKhaki,
				Colors.HotPink,
				Colors.YellowGreen,
				Colors.DarkViolet,
			};

			for (int ci = 0; ci < numberOfItems; ci++)
			{
				AccessorElement dataNode = _AdbAccessor.ObjectAt(convergenceBlkIDArray, new object[] { "#" + ci.ToString() });
				string bid = dataNode.attribute;

				// Children with an empty id, and curves with no records, are skipped and never get
				// a row.
				if (!String.IsNullOrEmpty(bid))
				{
					AccessorElement plotNode = _AdbAccessor.ObjectAt(convergenceBlkIDArray, new object[] { "#" + ci.ToString(), "#0" });
					int numberOfItemsInPlotConvergence = _AdbAccessor.NumberOfChildren(plotNode);

					if (numberOfItemsInPlotConvergence == 0)
					{
						continue;
					}

					#region Prepare color, name, format and tooltip for new adding node.
					Color color = Colors.DarkRed;
					bool flag = false;
					// Each curve takes the first of the eight colours that no series uses yet.
					// With series in dark red and dark green, the next curve gets dark blue. Once
					// all eight are taken, a random colour with channels from 0 to 254 is used.
					// For curves already listed, the colour is only passed to
					// AddItemToGridWatchList, which ignores it.
					for (int i = 0; i < 8; i++)
					{
						var tempcolor = availableColors[i];
						if (this.dPlotCtrl.PlotData.DataSeriesCollection.Count(p => p.CurveFormat.LineColor == tempcolor) <= 0)
						{
							color = tempcolor;
							flag = true;
							break;
						}
					}
					if (!flag)
					{
						var random = new Random();
						color = Color.FromRgb((byte)random.Next(0, 255), (byte)random.Next(0, 255), (byte)random.Next(0, 255));
					}
                    
					// User group curves start black and have no tooltip. Built-in curves get a
					// description from the extra-info node, or null when no such node was given. A
					// pen saved in PLOTXML for this node and id then overrides colour, style
					// (default 0, solid) and weight (default 3).
					bool itemIsVariableGroup = (adsNodeName.IndexOf("ReportVarGroups.")>=0);
					object convergenceDescription = null;
					if(!itemIsVariableGroup)
					{
						convergenceDescription = GetConvergenceDescription(extraInfoNodeName, bid);
					}
					else
					{
						color = Colors.Black;
					}

					int lineStyle = 0;
					double lineWeiht = 3;
					GetSavedLineForamt(adsNodeName, bid, ref color, ref lineStyle, ref lineWeiht);
					#endregion

					bool newAdded = AddItemToGridWatchList(bid, (int)IterationProfileNodeType.Convergence, color, lineStyle, lineWeiht, convergenceDescription); // IterationProfileNodeType.Convergence -> 2

					// The last element of the history is the newest point and feeds the value and
					// unit columns. A value equal to 1e+35 leaves the cells as they were.
					var cvgValueNode = _AdbAccessor.ObjectAt(plotNode, new object[] { "#" + (numberOfItemsInPlotConvergence-1).ToString() });

                    double? value = null;
                    string unit = null;
                    if (GetConvergenceValueFromAdsNode(cvgValueNode, itemIsVariableGroup, out value, out unit) &&
                        value.HasValue)
                    {
                        if (value != 1e+35)
                        {
						    UpdateCellValueInWatchedListGrid(bid, value.Value, unit);
                        }
                    }

					#region Update plot data ser and axis
					// New series start with a fixed y range of -2 to 9 and no auto range until
					// ZoomFull. The name carries the unit in parentheses when a unit was found.
					if (newAdded)
					{
						// Add new data series
						var plotData = new SpecPlotDataSeries
						{
							Name = String.IsNullOrEmpty(unit) ? bid : string.Format("{0} ({1})", bid, unit),
							Tag = bid,
							CurveFormat = new SpecPlotCurveFormat
							{
								LineColor = color,
								LineStyle = ConvertIntToLineStyle(lineStyle),
								LineWidth = lineWeiht,
								SymbolColor = color,
								SymbolStyle = SpecPlotSymbolStyle.None,
								SymbolScale = 0.5
							},
							YAxisRange = new SpecPlotValueRange(-2.0, 9.0),
							AutoAdjustRange = false
						};

						this.dPlotCtrl.PlotData.DataSeriesCollection.Add(plotData);

						_recordCountDict[bid] = numberOfItemsInPlotConvergence;
					}
					if (numberOfItemsInPlotConvergence > this.dPlotCtrl.PlotData.RecordsCount)
					{
						this.dPlotCtrl.PlotData.RecordsCount = numberOfItemsInPlotConvergence;
					}

					// Refresh existing data series
					if (!newAdded)
					{
						// For known curves the name is kept in step with the unit, which changes
						// with the unit set or between raw and log mode.
						var plotData = this.dPlotCtrl.PlotData.DataSeriesCollection.FirstOrDefault(p => bid.Equals(p.Tag));
						if (plotData != null)
						{
							var newName = String.IsNullOrEmpty(unit) ? bid : string.Format("{0} ({1})", bid, unit);
							if (!plotData.Name.Equals(newName))
							{
								plotData.Name = newName;
							}

							if (_recordCountDict[bid] > numberOfItemsInPlotConvergence)
							{
								// If the iteration profile nodes have been refreshed, the increment query is unavailable...
								this.dPlotCtrl.PlotData.InvalidateData(plotData);
							}
						}

						_recordCountDict[bid] = numberOfItemsInPlotConvergence;
					}
					// The record count becomes the longest history among tracked curves: with
					// counts 12 and 40 it is 40, whatever this curve has.
					this.dPlotCtrl.PlotData.RecordsCount = _recordCountDict.Values.Max();
					#endregion

					#region Auto adjust XAxis Range
					// Once a history outgrows MAX_RECORDS_COUNT, the x window follows the newest
					// records. With 45 records, left is 45 - 30 + 1 = 16 and right is 45; with 20
					// records the window stays at 0 to 29. Only a changed range is applied, and
					// then this curve's points in it are queried again.
					int left = 0, right = MAX_RECORDS_COUNT - 1;
					if (numberOfItemsInPlotConvergence > MAX_RECORDS_COUNT - 1)
					{
						left = numberOfItemsInPlotConvergence - MAX_RECORDS_COUNT + 1;
						right = numberOfItemsInPlotConvergence;
					}
					var newRangeReq = new SpecPlotValueRange(left, right);

					if (newRangeReq.IsValid && !newRangeReq.Equals(this.dPlotCtrl.PlotData.ZoomRange))
					{
						this.dPlotCtrl.PlotData.ZoomRange = newRangeReq;
						var series = this.dPlotCtrl.PlotData.DataSeriesCollection.FirstOrDefault(p => bid.Equals(p.Tag));
						if (series != null)
						{
							this.dPlotCtrl.PlotData.InvalidateData(series, new SpecPlotLocationRange(left, right), true);
						}
					}
					#endregion
				}
			}

			// Runs after all curves are processed, so the header check box reflects the rows added
			// in this pass.
			RefreshCheckAllStatus();
		}

		private void RefreshXYPlots(string xNode, string yNode)
		{
            var varResult = _AdbAccessor.ObjectAtPath(null, xNode);
            var plotResult = _AdbAccessor.ObjectAtPath(null, yNode);

            if(_AdbAccessor.NumberOfChildren(varResult) < 1)
            {
                return;
            }
            
			int numberOfItems = _AdbAccessor.NumberOfChildren(plotResult);
			for (int vi = 0; vi < numberOfItems; vi++)
			{
                string plotDescription; 
                AccessorElement varElement = _AdbAccessor.ObjectAt(plotResult, new object[] { "#" + vi.ToString() });
				string bid = varElement.attribute;

                if (!String.IsNullOrEmpty(bid))
				{
                    AccessorElement plotElment = _AdbAccessor.ObjectAt(plotResult, new object[] { "#" + vi.ToString(), "#0" });

                    plotDescription = bid ;
                    int numberOfItemsInPlotConvergence = _AdbAccessor.NumberOfChildren(plotElment);

                    if ( numberOfItemsInPlotConvergence == 0)
                    {
                        continue;
                    }
                    
                    Color color = Colors.DarkRed;
                    bool flag = false;
                    for (int i = 0; i < 8; i ++)
                    {
                        var tempcolor = this.PredifinedColors[i];
                        if (this.dPlotCtrl.PlotData.DataSeriesCollection.Count(p => p.CurveFormat.LineColor == tempcolor) <= 0)
                        {
                            color = tempcolor;
                            flag = true;
                            break;
                        }
                    }
                    if (!flag)
                    {
                        var random = new Random();
                        color = Color.FromRgb((byte)random.Next(0, 255), (byte)random.Next(0, 255), (byte)random.Next(0, 255));
                    }

					int lineStyle = 0;
					double lineWeiht = 3;
					if(AddItemToGridWatchList(plotDescription, (int)IterationProfileNodeType.Convergence, color, lineStyle, lineWeiht)) // IterationProfileNodeType.Convergence -> 2
                    {
                        var plotData = new SpecPlotDataSeries
						{
							Name = plotDescription,
							Tag = plotDescription,
							CurveFormat = new SpecPlotCurveFormat
							{
								LineColor = color,
								LineStyle = SpecPlotLineStyle.Solid,
								LineWidth = 3,
                                SymbolColor = color,
								SymbolStyle = SpecPlotSymbolStyle.None,
								SymbolScale = 0.5
							}
						};

                        this.dPlotCtrl.PlotData.DataSeriesCollection.Add(plotData);
                    }
                    if (numberOfItemsInPlotConvergence > this.dPlotCtrl.PlotData.RecordsCount)
                    {
                        this.dPlotCtrl.PlotData.RecordsCount = numberOfItemsInPlotConvergence;
                    }

                    var xWindowSize = MAX_RECORDS_COUNT * this.dPlotCtrl.PlotData.ExtentRange.Length / this.dPlotCtrl.PlotData.RecordsCount;

                    var newRangeReq = new SpecPlotValueRange(
                        this.dPlotCtrl.PlotData.ExtentRange.Right - xWindowSize,
                        this.dPlotCtrl.PlotData.ExtentRange.Right);

					if (newRangeReq.IsValid && !newRangeReq.Equals(this.dPlotCtrl.PlotData.ZoomRange))
                    {
                        this.dPlotCtrl.PlotData.ZoomRange = newRangeReq;
                        var series = this.dPlotCtrl.PlotData.DataSeriesCollection.FirstOrDefault(p => plotDescription.Equals(p.Tag));
                        if (series != null)
                        {
                            int left = 0, right = 9;
                            if (numberOfItemsInPlotConvergence > 9)
                            {
                                left = numberOfItemsInPlotConvergence - 9;
                                right = numberOfItemsInPlotConvergence;
                            }

                            this.dPlotCtrl.PlotData.InvalidateData(series, new SpecPlotLocationRange(left, right));
                        }
                    }

					RefreshCheckAllStatus(); // Update chkCheckAll status
				}
			}
		}

		private static Color[] _definedColorsForVariableGroups = new Color[] {
			Colors.Black,
			Colors.Navy,
			Colors.Green,
			Colors.Teal,
			Colors.Brown,
			Colors.Purple,
			Colors.DarkOliveGreen,
			Colors.Gray,
			Colors.DarkGray,
			Colors.Blue,
			Colors.LightGreen,
			Colors.SkyBlue,
			Colors.Red,
			Colors.Fuchsia,
			Colors.Yellow,
			Colors.LightGray,
		};

		/// <summary>
		/// Registers one class handler for the line-format change event of every MMLineFormatBox in
		/// the application. OnLineFormatChanged then finds the owning panel, so boxes outside a
		/// ConvergencePanel are ignored.
		/// </summary>
		static ConvergencePanel()
		{
			EventManager.RegisterClassHandler(typeof(MMLineFormatBox), MMLineFormatBox.LineFormatChangedEvent, new RoutedEventHandler(OnLineFormatChanged));
		}

		/// <summary>
		/// A pen was edited in a watch list row. The box's Tag is the curve id, so the curve, the
		/// row's pen and the saved format of the panel that shows the box all follow the new format.
		/// </summary>
		private static void OnLineFormatChanged(object sender, RoutedEventArgs e)
		{
			var box = sender as MMLineFormatBox;
			var variableName = box == null ? null : box.Tag as string;
			var panel = MyVisualHelper.TryFindParent<ConvergencePanel>(box);
			if (panel == null || string.IsNullOrEmpty(variableName))
			{
				return;
			}

			// The series is updated first, then the stored format, then the row's pen template.
			// For user groups, SaveLineFormat can also trigger a view model display update.
			panel.UpdateLineFormat(variableName, box.LineColor, box.LineStyle, box.LineWeight);
			panel.SaveLineFormat(variableName, box.LineColor, box.LineStyle, box.LineWeight);
			panel.ChangeLineFormatForWatchedItem(variableName, (int)IterationProfileNodeType.Convergence, box.LineColor, box.LineStyle, box.LineWeight);
		}

        public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Notifies bindings; the panel is its own DataContext.
		/// </summary>
		protected void OnPropertyChanged(string propName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propName));
		}

		public void SaveState(global::LanroVex.Modules.ApwnSimulation.ControlPanelScreenState screenState)
		{
			// Stores the selected label, which is the localized text.
			screenState.SelectedWatchItem = SelectedWatchItem;
		}

		public void RestoreState(global::LanroVex.Modules.ApwnSimulation.ControlPanelScreenState screenState)
		{
			// The saved item is applied only when the list has entries and still contains it.
			// Assigning it goes through the SelectedWatchItem setter, which rebuilds the grid and
			// plot.
			if (this.WatchListItems != null && this.WatchListItems.Count > 0)
			{
				if (this.WatchListItems.Contains(screenState.SelectedWatchItem))
				{
					SelectedWatchItem = screenState.SelectedWatchItem;
				}
			}
		}

		private void btnNewVariableGroup_Click(object sender, RoutedEventArgs e)
		{
			CreateNewVariableGroup();
			// Refreshed with isRunning false so the case's group ids are read again; the
			// navigation queued by CreateNewVariableGroup runs after this handler.
			RefreshWatchList(false);
		}


		private void GridSplitter_DragCompleted(object sender, DragCompletedEventArgs e)
		{
			// Keeps the watch list between 100 and 300 units high. From 250, a drag of +80 gives
			// 300; from 150, a drag of -80 gives 100; from 150, a drag of +50 gives 200.
			if (this.watchListPanel.Height + e.VerticalChange > 300)
			{
				this.watchListPanel.Height = 300;
			}
			else if (this.watchListPanel.Height + e.VerticalChange > 100)
			{
				this.watchListPanel.Height += e.VerticalChange;
			}
			else
			{
				this.watchListPanel.Height = 100;
			}
		}
	}
}
