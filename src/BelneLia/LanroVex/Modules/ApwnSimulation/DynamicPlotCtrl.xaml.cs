/*
 * A user control that shows named series of (X, Y) points either as a plot or as a table, switched
 * by a button. Each plot item's variable name keys a data series in the graph. AddPoint writes a
 * point both to that series' data store and to a per-variable list that backs the table. The table
 * holds only empty rows tagged with an X value, and each cell is filled on demand by looking up
 * the column header and the row's X. The first point of a new variable and the removal of a
 * variable both rebuild the table, because the set of columns changes. Y axes are either shared or
 * assigned one per series.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using BelneLia.Engineering.GridControls;
using BelneLia.Engineering.GridControls.EventArgs;
using BelneLia.Visualisation.Controls.Plot;
using Microsoft.Practices.Unity;

namespace BelneLia.LanroVex.Modules.ApwnSimulation
{
    public partial class DynamicPlotCtrl : UserControl, INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Backing field for ShowMultipleYAxes; changing it reassigns every series to an axis.
        /// </summary>
        private bool _showMultipleYAxes;
        /// <summary>
        /// Created in InitialzePlotsCtrl; UpdateYAxes does nothing while it is still null.
        /// </summary>
        private Graph _graph;
        /// <summary>
        /// True only while AddDataRowToPlotGrid rebuilds the table; any add made during that time
        /// is dropped.
        /// </summary>
        private bool _isUpdatingGrid;
        /// <summary>
        /// Plot items, kept unique by VariableName; IsColorAlreadyUsed reads their colours.
        /// </summary>
        private List<PlotItem> _plotItems = new List<PlotItem>();
        /// <summary>
        /// One series per variable name, with the same names as _plotItems.
        /// </summary>
        private Dictionary<string, IDataSeries> _seriesDict = new Dictionary<string, IDataSeries>();
        /// <summary>
        /// Table data per variable; a variable gets an entry and a column only when its first point
        /// arrives, so a series with no points has no column.
        /// </summary>
        private Dictionary<string, List<PlotDataPoint>> _dataSource = new Dictionary<string, List<PlotDataPoint>>();

        #endregion

        #region Initialization

        /// <summary>
        /// Both initializers need the named controls from InitializeComponent, and the plot must be
        /// set up before the table.
        /// </summary>
        public DynamicPlotCtrl()
        {
            InitializeComponent();
            DataContext = this;
            ViewMode = ViewMode.Plot;
            InitialzePlotsCtrl();
            InitializePlotGrid();
            Loaded += DynamicPlotCtrl_Loaded;
        }

        private void DynamicPlotCtrl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        #endregion

        #region Properties

        public IUnityContainer UnityContainer { get; set; }

        public ViewMode ViewMode { get; private set; }

        public bool ShowMultipleYAxes
        {
            get
            {
                return _showMultipleYAxes;
            }
            // Acts only on a real change: it raises the notification, then moves the series
            // between axes.
            set
            {
                if (_showMultipleYAxes != value)
                {
                    _showMultipleYAxes = value;
                    OnPropertyChanged("ShowMultipleYAxes");
                    UpdateYAxes(value);
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The refresh is queued on the dispatcher, so this returns at once and the redraw runs
        /// later on the control's thread.
        /// </summary>
        public void Refresh()
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                plotCtrl1.Refresh();
            }), DispatcherPriority.Normal);
        }

        /// <summary>
        /// The style number goes through ConvertIntToLineStyle; an unknown name changes nothing but
        /// still redraws.
        /// </summary>
        public void UpdateLineFormat(string variableName, Color color, int style, double weight)
        {
            if (_seriesDict.ContainsKey(variableName))
            {
                IDataSeries series = _seriesDict[variableName];
                series.LineColour = color;
                series.LineWidth = weight;
                series.SymbolColour = color;
                series.LineStyle = ConvertIntToLineStyle(style);
            }
            plotCtrl1.Refresh();
        }

        /// <summary>
        /// Compares the whole Color value, alpha included, against the items added so far.
        /// </summary>
        public bool IsColorAlreadyUsed(Color plotColor)
        {
            if (_plotItems.Exists(p => p.LineColor == plotColor))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A second item with an existing name is ignored, so the first item's format stays. The
        /// new series uses circle symbols at half scale, coloured like its line.
        /// </summary>
        public void AddPlotItem(PlotItem plotItem)
        {
            if (_plotItems.Exists(p => p.VariableName == plotItem.VariableName))
            {
                return;
            }

            _plotItems.Add(plotItem);

            IDataSeries series = _graph.NewDataSeries();
            series.Label = plotItem.VariableName;
            series.LineColour = plotItem.LineColor;
            series.LineWidth = plotItem.LineWeigt;
            series.LineStyle = ConvertIntToLineStyle(plotItem.LineStyle);
            series.SymbolStyle = SymbolStyle.Circle;
            series.SymbolScale = 0.5;
            series.SymbolColour = plotItem.LineColor;

            _seriesDict.Add(plotItem.VariableName, series);
            plotCtrl1.Refresh();
        }

        /// <summary>
        /// Each series is deleted from the graph and its table data removed;
        /// RemoveRecordsFromPlotGrid only changes _dataSource, so enumerating _seriesDict.Keys here
        /// is not disturbed.
        /// </summary>
        public void RemoveAllPlotItems()
        {
            _plotItems.Clear();
            foreach (string variableName in _seriesDict.Keys)
            {
                _graph.DeleteDataSeries(_seriesDict[variableName]);
                RemoveRecordsFromPlotGrid(variableName);
            }
            _seriesDict.Clear();
            plotCtrl1.Refresh();
        }

        /// <summary>
        /// Matching is by VariableName, not by reference.
        /// </summary>
        public void RemovePlotItem(PlotItem plotItem)
        {
            _plotItems.RemoveAll(p => p.VariableName == plotItem.VariableName);
            if (_seriesDict.ContainsKey(plotItem.VariableName))
            {
                _graph.DeleteDataSeries(_seriesDict[plotItem.VariableName]);
                _seriesDict.Remove(plotItem.VariableName);
                RemoveRecordsFromPlotGrid(plotItem.VariableName);
            }
            plotCtrl1.Refresh();
        }

        /// <summary>
        /// Points for names that were never added through AddPlotItem are dropped, both from the
        /// plot and from the table.
        /// </summary>
        public void AddPoint(string variableName, double X, double Y)
        {
            if (_seriesDict.ContainsKey(variableName))
            {
                (_seriesDict[variableName].DataSource as IPlotDataStore).AddPoint(X, Y);
                AddDataRowToPlotGrid(variableName, X, Y);
            }
        }

        /// <summary>
        /// Only the plot series is emptied; the table's points for this variable stay.
        /// </summary>
        public void RemoveAllPoints(string variableName)
        {
            if (_seriesDict.ContainsKey(variableName))
            {
                ((ICollection<IDataPoint>)(_seriesDict[variableName].DataSource as IPlotDataStore)).Clear();
            }
        }

        /// <summary>
        /// Counts the points in the plot series, not in the table; unknown names give 0.
        /// </summary>
        public int NumberofPoint(string variableName)
        {
            if (_seriesDict.ContainsKey(variableName))
            {
                return ((IEnumerable<IDataPoint>)(_seriesDict[variableName].DataSource as IPlotDataStore)).Count();
            }
            return 0;
        }

        /// <summary>
        /// Series stay in the graph but lose their points. With _dataSource empty, the new table
        /// has only the Iteration column and no rows.
        /// </summary>
        public void Reset()
        {
            foreach (IDataSeries series in _seriesDict.Values)
            {
                ((ICollection<IDataPoint>)(series.DataSource as IPlotDataStore)).Clear();
            }
            _dataSource.Clear();
            plotGrid.DataSource = CreateGridDataSource();
            Refresh();
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Keeps a 20 px vertical and 10 px horizontal margin, clamped at zero; for example, a 300
        /// × 200 control gives a plot of 290 × 180.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            plotCtrl1.Height = Math.Max(0d, sizeInfo.NewSize.Height - 20d);
            plotCtrl1.Width = Math.Max(0d, sizeInfo.NewSize.Width - 10d);
            plotGrid.MaxHeight = Math.Max(0d, sizeInfo.NewSize.Height - 20d);
            plotGrid.MaxWidth = Math.Max(0d, sizeInfo.NewSize.Width - 10d);
            base.OnRenderSizeChanged(sizeInfo);
        }

        #endregion

        #region Plot

        private void InitialzePlotsCtrl()
        {
            IPlot plot = plotCtrl1.Plot;
            _graph = new Graph();
            _graph.AxesStyle = PlotAxesStyle.Standard;
            _graph.Title = "Iteration History";

            IPlotFrame frame = plot.CreateFrame(new Rect(0d, 0d, 1d, 1d), _graph.GraphLayout);
            frame.GraphLayout.LegendPosition = GraphElementPosition.Right;
            frame.GraphLayout.LegendColour = Colors.Blue;
            frame.GraphLayout.LegendPointSize = 15d;
            frame.GraphLayout.TitlePosition = GraphTitlePosition.TopCentre;
            frame.GraphLayout.TitlePointSize = 17d;
            frame.GraphLayout.TitleColour = Colors.Black;

            IGraphAxis xAxis = _graph.Axes.GetAxis(PlotAxisID.X1);
            xAxis.Title = "Iteration";
            xAxis.SetVisualElementColour(PlotAxisVisualElements.Title, Colors.Blue);

            _graph.Axes.GetAxis(PlotAxisID.Y1).Title = "Convergence";
            // No series exist yet, so this only sets the Y1 title and queues a refresh.
            UpdateYAxes(ShowMultipleYAxes);

            plotCtrl1.PreviewMouseRightButtonUp += plotCtrl1_PreviewMouseRightButtonUp;
            plotCtrl1.Refresh();
        }

        /// <summary>
        /// Marking the preview event handled stops its routing, so no later handler sees the
        /// right-button release over the plot.
        /// </summary>
        private void plotCtrl1_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// The button text always names the view it will switch to; the plot is redrawn only when
        /// it becomes visible again.
        /// </summary>
        private void btnSwitchView_Click(object sender, RoutedEventArgs e)
        {
            if (ViewMode == ViewMode.Plot)
            {
                btnSwitchView.Content = "View Plot";
                plotCtrl1.Visibility = Visibility.Collapsed;
                plotGrid.Visibility = Visibility.Visible;
                ViewMode = ViewMode.Table;
                return;
            }

            btnSwitchView.Content = "View Table";
            plotCtrl1.Visibility = Visibility.Visible;
            plotGrid.Visibility = Visibility.Collapsed;
            ViewMode = ViewMode.Plot;
            plotCtrl1.Refresh();
        }

        /// <summary>
        /// With multiple Y axes each series is drawn against an axis of its own (Y1 to Y4, the
        /// last shared by the fifth series on), titled with the series name; otherwise every
        /// series shares Y1.
        /// </summary>
        private void UpdateYAxes(bool multipleYAxes)
        {
            if (_graph == null)
            {
                return;
            }
            PlotAxisID[] yAxes = { PlotAxisID.Y1, PlotAxisID.Y2, PlotAxisID.Y3, PlotAxisID.Y4 };
            int index = 0;
            foreach (IDataSeries series in _seriesDict.Values)
            {
                // Axes follow the dictionary's enumeration order; when several series share Y4,
                // its title ends up as the label of the last one enumerated.
                series.YAxis = multipleYAxes ? yAxes[Math.Min(index, yAxes.Length - 1)] : PlotAxisID.Y1;
                if (multipleYAxes)
                {
                    _graph.Axes.GetAxis(series.YAxis).Title = series.Label;
                }
                index++;
            }
            if (!multipleYAxes)
            {
                // Only Y1's title is restored; titles set earlier on Y2 to Y4 are left as they
                // were.
                _graph.Axes.GetAxis(PlotAxisID.Y1).Title = "Convergence";
            }
            Refresh();
        }

        /// <summary>
        /// Numbers 0 to 4 map to the styles below; any other value, negative ones included, gives
        /// Solid.
        /// </summary>
        private LineStyle ConvertIntToLineStyle(int style)
        {
            LineStyle lineStyle = LineStyle.Solid;
            switch (style)
            {
                case 0:
                    lineStyle = LineStyle.Solid;
                    break;
                case 1:
                    lineStyle = LineStyle.Dash;
                    break;
                case 2:
                    lineStyle = LineStyle.Dot;
                    break;
                case 3:
                    lineStyle = LineStyle.DashDot;
                    break;
                case 4:
                    lineStyle = LineStyle.DashDotDot;
                    break;
            }
            return lineStyle;
        }

        #endregion

        #region Grid

        private void InitializePlotGrid()
        {
            plotGrid.DataSource = CreateGridDataSource();
            plotGrid.CellValueQueried += plotGrid_CellValueQueried;
        }

        /// <summary>
        /// The Iteration column always comes first, followed by one 100-wide column per variable in
        /// key order; no rows are added here.
        /// </summary>
        private DataTable CreateGridDataSource()
        {
            List<DataColumn> columns = new List<DataColumn>()
            {
                new DataColumn("Iteration") { Width = 100 }
            };
            foreach (string variable in _dataSource.Keys)
            {
                columns.Add(new DataColumn(variable) { Width = 100 });
            }
            return new DataTable(columns);
        }

        private void ReconstructPlotGrid()
        {
            plotGrid.DataSource = CreateGridDataSource();
            var columns = plotGrid.DataSource.Columns;
            // One row is added for each distinct X across all the lists, in ascending order.
            // Example: A at 1,2,3 and B at 2,4,5 give rows 1,2,3,4,5.
            foreach (double iteration in _dataSource.Values.SelectMany(l => l.Select(p => p.X)).Distinct().OrderBy(x => x))
            {
                // The row holds no values; its Tag is the X that plotGrid_CellValueQueried uses to
                // find each cell.
                DataRow row = new DataRow(columns) { Tag = iteration };
                plotGrid.DataSource.Rows.Add(row);
            }
        }

        private void AddDataRowToPlotGrid(string variable, double iteration, double value, string units = null)
        {
            if (_isUpdatingGrid)
            {
                return;
            }

            // A known variable keeps its column set, so a row is added in place; a new variable
            // needs a new column and therefore a full rebuild.
            if (_dataSource.ContainsKey(variable))
            {
                List<PlotDataPoint> points = _dataSource[variable];
                // A repeated X for the same variable is dropped, so the first value at that X is
                // kept.
                if (points.FirstOrDefault(p => p.X == iteration) != null)
                {
                    return;
                }

                points.Add(new PlotDataPoint(iteration, value));
                DataRow row = new DataRow(plotGrid.DataSource.Columns) { Tag = iteration };
                // Rows are shared across variables. If A and B both exist and A already has X = 1,
                // B's point at 1 adds no second row.
                if (plotGrid.DataSource.Rows.FirstOrDefault(p => (p.Tag as double?).HasValue && (p.Tag as double?).Value == iteration) == null)
                {
                    plotGrid.DataSource.Rows.Add(row);
                }
            }
            else
            {
                // The flag turns away any re-entrant add while the table is rebuilt from
                // _dataSource.
                _isUpdatingGrid = true;
                _dataSource.Add(variable, new List<PlotDataPoint>() { new PlotDataPoint(iteration, value) });
                ReconstructPlotGrid();
                _isUpdatingGrid = false;
            }
        }

        /// <summary>
        /// Does nothing for a variable with no table data; otherwise the table is rebuilt without
        /// its column and without any X values that only it had.
        /// </summary>
        private void RemoveRecordsFromPlotGrid(string variable)
        {
            if (_dataSource.ContainsKey(variable))
            {
                _dataSource.Remove(variable);
                ReconstructPlotGrid();
            }
        }

        /// <summary>
        /// Cells are computed on request: the Iteration column shows the row's X, and a variable
        /// column shows the Y of its point with exactly that X or stays empty.
        /// </summary>
        private void plotGrid_CellValueQueried(object sender, CellValueQueriedEventArgs e)
        {
            string header = e.Column.Header;
            double? iteration = e.Row.Tag as double?;

            if (header.Equals("Iteration"))
            {
                e.Data = DataRow.CreateDataCell(iteration, true);
                return;
            }

            if (_dataSource.ContainsKey(header))
            {
                // This compares with exact double equality; a row without a double Tag gives a
                // null iteration, which matches no point.
                PlotDataPoint point = _dataSource[header].FirstOrDefault(p => p.X == iteration);
                if (point != null)
                {
                    e.Data = DataRow.CreateDataCell(point.Y, true);
                }
            }
        }

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propName)
        {
            // The handler is copied before the null check, so a subscriber removed in between
            // can't cause a null call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propName));
            }
        }

        #endregion
    }
}
