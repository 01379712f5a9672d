// Stand-in for the maker's BelneLia.Engineering.GridControls library: the grid control the dialogs show.
using System.Windows.Controls;

namespace BelneLia.Engineering.GridControls
{
    /// <summary>
    /// A WPF data grid of the data source's rows and columns; each cell is asked of CellValueQueried
    /// once and kept in its row, shown as text, check box, list or its template, and edits are
    /// written to the cell (or to the item of a bound column) and raise CellValueChanged.
    /// </summary>
    public partial class GridControl : Control
    {
        private static readonly ControlTemplate GridTemplate = CreateGridTemplate();

        private DataTable _dataSource;

        private DataGrid _grid;

        private readonly System.Collections.Generic.List<DataColumn> _shownColumns = new System.Collections.Generic.List<DataColumn>();

        private readonly System.Collections.Generic.HashSet<DataRow> _queriedRows = new System.Collections.Generic.HashSet<DataRow>();

        private int _frozenColumns;

        private DataGridSelectionMode _selectionMode = DataGridSelectionMode.Extended;

        public GridControl()
        {
            Template = GridTemplate;
            AddHandler(System.Windows.Data.Binding.SourceUpdatedEvent, new System.EventHandler<System.Windows.Data.DataTransferEventArgs>(OnCellEdited));
        }

        private static ControlTemplate CreateGridTemplate()
        {
            var grid = new System.Windows.FrameworkElementFactory(typeof(DataGrid), "PART_Grid");
            grid.SetValue(DataGrid.AutoGenerateColumnsProperty, false);
            grid.SetValue(DataGrid.CanUserAddRowsProperty, false);
            grid.SetValue(DataGrid.CanUserDeleteRowsProperty, false);
            grid.SetValue(DataGrid.IsReadOnlyProperty, true);
            return new ControlTemplate(typeof(GridControl)) { VisualTree = grid };
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _grid = GetTemplateChild("PART_Grid") as DataGrid;
            if (_grid == null)
                return;
            _grid.SelectionChanged += OnGridSelectionChanged;
            _grid.LoadingRow += OnGridLoadingRow;
            _grid.ContextMenu = new ContextMenu();
            _grid.ContextMenuOpening += OnGridContextMenuOpening;
            RefreshData();
        }

        /// <summary>The columns and rows the grid shows; setting it shows them again.</summary>
        public DataTable DataSource
        {
            get { return _dataSource; }
            set
            {
                _dataSource = value;
                RefreshData();
            }
        }

        /// <summary>The row whose cell is being edited; none without a grid on screen.</summary>
        public DataRow CurrentDataRow { get; set; }

        /// <summary>The rows of the data source, in order.</summary>
        public System.Collections.Generic.IEnumerable<DataRow> BoundRows
        {
            get { return DataSource != null ? DataSource.Rows : (System.Collections.Generic.IEnumerable<DataRow>)new DataRow[0]; }
        }

        public event System.EventHandler<EventArgs.CellValueQueriedEventArgs> CellValueQueried;

        public event System.EventHandler<EventArgs.CellValueChangedEventArgs> CellValueChanged;

        public event System.EventHandler<EventArgs.DataRowEventArgs> RowLoading;

        public event System.EventHandler<EventArgs.DefaultContextMenuEventArgs> DefaultContextMenuOpening;

        private readonly System.Collections.Generic.List<DataRow> _selectedRows = new System.Collections.Generic.List<DataRow>();

        /// <summary>The rows the user has selected.</summary>
        public System.Collections.Generic.IList<DataRow> SelectedRows
        {
            get { return _selectedRows; }
        }

        public bool HasSelection
        {
            get { return _selectedRows.Count > 0; }
        }

        public System.Windows.Controls.DataGridSelectionMode SelectionMode
        {
            get { return _selectionMode; }
            set
            {
                _selectionMode = value;
                if (_grid != null)
                    _grid.SelectionMode = value;
            }
        }

        public static readonly System.Windows.RoutedEvent SelectionChangedEvent = System.Windows.EventManager.RegisterRoutedEvent(
            "SelectionChanged", System.Windows.RoutingStrategy.Bubble, typeof(System.Windows.RoutedEventHandler), typeof(GridControl));

        /// <summary>The selected rows changed.</summary>
        public event System.Windows.RoutedEventHandler SelectionChanged
        {
            add { AddHandler(SelectionChangedEvent, value); }
            remove { RemoveHandler(SelectionChangedEvent, value); }
        }

        /// <summary>Shows the data source again: a column per data column in display order, a row per row.</summary>
        public void RefreshData()
        {
            if (_grid == null)
                return;
            _grid.SelectionMode = _selectionMode;
            _grid.ItemsSource = null;
            _grid.Columns.Clear();
            _shownColumns.Clear();
            if (_dataSource == null)
                return;
            foreach (DataColumn column in System.Linq.Enumerable.OrderBy(_dataSource.Columns, c => c.DisplayIndex))
            {
                string cellPath = "[" + _dataSource.Columns.IndexOf(column) + "]";
                var cell = new System.Windows.FrameworkElementFactory(typeof(ContentPresenter));
                cell.SetBinding(ContentPresenter.ContentProperty, new System.Windows.Data.Binding(cellPath));
                cell.SetBinding(ToolTipProperty, new System.Windows.Data.Binding(cellPath + ".Tooltip"));
                cell.SetValue(ContentPresenter.ContentTemplateSelectorProperty, new CellTemplateSelector(column));
                var gridColumn = new DataGridTemplateColumn
                {
                    Header = column.Header,
                    HeaderTemplate = column.HeaderContentTemplate,
                    CellTemplate = new System.Windows.DataTemplate { VisualTree = cell },
                    Visibility = column.Visibility
                };
                if (column.Width.HasValue)
                    gridColumn.Width = new DataGridLength(column.Width.Value);
                _grid.Columns.Add(gridColumn);
                _shownColumns.Add(column);
            }
            _grid.FrozenColumnCount = System.Math.Min(_frozenColumns, _grid.Columns.Count);
            _grid.ItemsSource = _dataSource.Rows;
        }

        /// <summary>Keeps the column, and those before it, in place while the others scroll.</summary>
        public void FreezeColumn(DataColumn column)
        {
            _frozenColumns = _dataSource == null ? 0 : System.Linq.Enumerable.ToList(System.Linq.Enumerable.OrderBy(_dataSource.Columns, c => c.DisplayIndex)).IndexOf(column) + 1;
            if (_grid != null)
                _grid.FrozenColumnCount = System.Math.Min(_frozenColumns, _grid.Columns.Count);
        }

        /// <summary>A row is shown: its cells are asked of CellValueQueried once and kept in the row, then RowLoading is raised.</summary>
        private void OnGridLoadingRow(object sender, DataGridRowEventArgs e)
        {
            var row = e.Row.Item as DataRow;
            if (row == null || _dataSource == null)
                return;
            var queried = CellValueQueried;
            if (queried != null && _queriedRows.Add(row))
            {
                for (int i = 0; i < _dataSource.Columns.Count; i++)
                {
                    var args = new EventArgs.CellValueQueriedEventArgs { Row = row, Column = _dataSource.Columns[i], Data = row[i] };
                    queried(this, args);
                    if (args.Data != null && args.Data != row[i])
                        row[i] = args.Data;
                }
            }
            var loading = RowLoading;
            if (loading != null)
                loading(this, new EventArgs.DataRowEventArgs { Row = row });
            e.Row.Visibility = row.Visibility;
        }

        /// <summary>A cell's editor wrote its value: the row is the current one and CellValueChanged is raised.</summary>
        private void OnCellEdited(object sender, System.Windows.Data.DataTransferEventArgs e)
        {
            var element = e.TargetObject as System.Windows.FrameworkElement;
            var cell = element == null ? null : element.DataContext as DataCell;
            if (cell == null || cell.Row == null)
                return;
            CurrentDataRow = cell.Row;
            var changed = CellValueChanged;
            if (changed != null)
                changed(this, new EventArgs.CellValueChangedEventArgs { Row = cell.Row, Column = cell.Column, Data = cell, NewValue = e.TargetObject.GetValue(e.Property) });
        }

        private void OnGridSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.OriginalSource != _grid)
                return;
            e.Handled = true;
            _selectedRows.Clear();
            _selectedRows.AddRange(System.Linq.Enumerable.OfType<DataRow>(_grid.SelectedItems));
            RaiseEvent(new System.Windows.RoutedEventArgs(SelectionChangedEvent, this));
        }

        /// <summary>Opens a menu of what DefaultContextMenuOpening puts in it; none when it stays empty.</summary>
        private void OnGridContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            var source = e.OriginalSource as System.Windows.DependencyObject;
            var header = Internal.GridControlHelper.GetAncestor<System.Windows.Controls.Primitives.DataGridColumnHeader>(source, _grid);
            var gridCell = Internal.GridControlHelper.GetAncestor<DataGridCell>(source, _grid);
            var gridColumn = header != null ? header.Column : gridCell != null ? gridCell.Column : null;
            int index = gridColumn == null ? -1 : _grid.Columns.IndexOf(gridColumn);
            var menu = new ContextMenu();
            var opening = DefaultContextMenuOpening;
            if (opening != null)
                opening(this, new EventArgs.DefaultContextMenuEventArgs { DefaultContextMenu = menu, IsOpenFromColumnHeader = header != null, SourceColumn = index >= 0 ? _shownColumns[index] : null });
            if (menu.Items.Count == 0)
                e.Handled = true;
            else
                _grid.ContextMenu = menu;
        }

        /// <summary>Draws a cell of one column: its template, a check box, a list, or its text (a box where it can be edited).</summary>
        private sealed class CellTemplateSelector : DataTemplateSelector
        {
            private readonly DataColumn _column;

            public CellTemplateSelector(DataColumn column)
            {
                _column = column;
            }

            public override System.Windows.DataTemplate SelectTemplate(object item, System.Windows.DependencyObject container)
            {
                var cell = item as DataCell;
                if (cell == null)
                    return null;
                var bound = _column as Bindings.BindingDataColumn;
                if (cell.Template != null || (bound != null && bound.Template != null))
                    return cell.Template ?? bound.Template;
                bool readOnly = cell.IsReadOnly || _column.IsReadOnly || (bound != null && bound.IsReadOnly);
                var binding = new System.Windows.Data.Binding(bound != null ? "Row.DataItem." + bound.Path : "Value")
                {
                    Mode = readOnly ? System.Windows.Data.BindingMode.OneWay : bound != null ? bound.BindingMode : System.Windows.Data.BindingMode.TwoWay,
                    NotifyOnSourceUpdated = true
                };
                System.Windows.FrameworkElementFactory editor;
                if (cell.CellUIType == CellUIType.CheckBox || cell.CellUIType == CellUIType.CheckBoxCell || _column.DefaultDataType == typeof(bool))
                {
                    editor = new System.Windows.FrameworkElementFactory(typeof(CheckBox));
                    editor.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, binding);
                    editor.SetValue(IsEnabledProperty, !readOnly);
                }
                else if (cell.CellUIType == CellUIType.CustomContent)
                {
                    editor = new System.Windows.FrameworkElementFactory(typeof(ContentPresenter));
                    editor.SetBinding(ContentPresenter.ContentProperty, new System.Windows.Data.Binding("TempData"));
                }
                else if (bound != null && bound.CellsItemsSource != null && !readOnly)
                {
                    editor = new System.Windows.FrameworkElementFactory(typeof(ComboBox));
                    editor.SetValue(ItemsControl.ItemsSourceProperty, bound.CellsItemsSource);
                    editor.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedItemProperty, binding);
                }
                else
                {
                    editor = new System.Windows.FrameworkElementFactory(readOnly ? typeof(TextBlock) : typeof(TextBox));
                    editor.SetBinding(readOnly ? TextBlock.TextProperty : TextBox.TextProperty, binding);
                    editor.SetValue(System.Windows.FrameworkElement.HorizontalAlignmentProperty, bound != null ? bound.CellContentHorizontalAlignment : cell.ContentHorizontalAlignment);
                    editor.SetBinding(readOnly ? TextBlock.BackgroundProperty : BackgroundProperty, new System.Windows.Data.Binding { Path = new System.Windows.PropertyPath(IDataCellHelper.BackgroundProperty) });
                    if (!readOnly)
                        editor.SetBinding(TextBox.IsReadOnlyProperty, new System.Windows.Data.Binding { Path = new System.Windows.PropertyPath(IDataCellHelper.IsReadOnlyProperty) });
                }
                return new System.Windows.DataTemplate { VisualTree = editor };
            }
        }
    }

    public enum CellUIType { Simple, TextBox, CheckBox, CheckBoxCell, CustomContent }

    /// <summary>A column of a grid's data: its header, width and the type of its values.</summary>
    public partial class DataColumn : Column
    {
        public DataColumn()
        {
        }

        public DataColumn(string header)
        {
            Header = header;
        }

        public System.Type DefaultDataType { get; set; }

        public bool IsReadOnly { get; set; }

        public System.Windows.Visibility Visibility { get; set; }

        /// <summary>Whether the column's cells may be dragged.</summary>
        public bool AllowCellDrag { get; set; } = true;
    }

    /// <summary>A column as the grid shows it: header, place and width.</summary>
    public partial class Column
    {
        public string Header { get; set; }

        /// <summary>The column's width; none where the grid sizes it.</summary>
        public double? Width { get; set; }

        public System.Windows.DataTemplate HeaderContentTemplate { get; set; }

        public int DisplayIndex { get; set; }
    }

    /// <summary>The data a grid shows: its columns and its rows.</summary>
    public partial class DataTable
    {
        private DataRowCollection _rows;

        protected DataTable()
            : this(new System.Collections.Generic.List<DataColumn>())
        {
        }

        public DataTable(System.Collections.Generic.List<DataColumn> columns)
        {
            Columns = columns;
            for (int i = 0; i < columns.Count; i++)
                columns[i].DisplayIndex = i;
        }

        public System.Collections.Generic.List<DataColumn> Columns { get; private set; }

        /// <summary>The rows of the table; a row added here belongs to the table.</summary>
        public DataRowCollection Rows
        {
            get { return _rows ?? (_rows = new DataRowCollection(this)); }
        }

        public DataTable(System.Collections.Generic.IEnumerable<DataColumn> columns)
        {
            Columns = new System.Collections.Generic.List<DataColumn>(columns);
            for (int i = 0; i < Columns.Count; i++)
                Columns[i].DisplayIndex = i;
        }
    }

    /// <summary>One cell of a row: its value and how it is shown.</summary>
    public partial class DataCell : System.Windows.DependencyObject
    {
        public object Value { get; set; }

        public CellUIType CellUIType { get; set; }

        public System.Windows.HorizontalAlignment ContentHorizontalAlignment { get; set; }

        public System.Windows.Data.BindingExpressionBase SetBinding(System.Windows.DependencyProperty property, System.Windows.Data.BindingBase binding)
        {
            return System.Windows.Data.BindingOperations.SetBinding(this, property, binding);
        }

        public object Tooltip { get; set; }

        /// <summary>The row the cell is in; kept as set.</summary>
        public DataRow Row { get; set; }

        /// <summary>The column the cell is in; kept as set.</summary>
        public DataColumn Column { get; set; }

        public object Tag { get; set; }

        /// <summary>How the cell shows custom content.</summary>
        public System.Windows.DataTemplate Template { get; set; }

        public bool IsReadOnly { get; set; }

        /// <summary>Data the cell's template uses.</summary>
        public object TempData { get; set; }
    }

    /// <summary>A row of a grid's data: one cell per column and a tag for its owner.</summary>
    public partial class DataRow : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>A cell of the row was replaced.</summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private readonly System.Collections.Generic.List<DataCell> _cells = new System.Collections.Generic.List<DataCell>();

        private readonly System.Collections.Generic.List<DataColumn> _columns;

        public DataRow(System.Collections.Generic.List<DataColumn> columns)
        {
            _columns = columns;
            foreach (DataColumn column in columns)
                _cells.Add(new DataCell { Row = this, Column = column });
        }

        /// <summary>A row with a cell for each column of the table.</summary>
        public DataRow(DataTable table)
            : this(table.Columns)
        {
        }

        public object Tag { get; set; }

        public DataCell this[int index]
        {
            get { return _cells[index]; }
            set
            {
                _cells[index] = value;
                if (value != null)
                {
                    value.Row = this;
                    value.Column = index < _columns.Count ? _columns[index] : null;
                }
                if (PropertyChanged != null)
                    PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("Item[]"));
            }
        }

        /// <summary>The table the row was added to; none before.</summary>
        public DataTable DataTable { get; internal set; }

        /// <summary>The cell of the row in the given column.</summary>
        public DataCell this[DataColumn column]
        {
            get { return _cells[_columns.IndexOf(column)]; }
        }

        public static DataCell CreateDataCell(object value, bool allowEmpty = true, System.Collections.IEnumerable items = null, CellUIType cellUIType = CellUIType.Simple)
        {
            return new DataCell { Value = value, CellUIType = cellUIType };
        }

        /// <summary>How many rows follow this one in its group.</summary>
        public int GroupingRowsCount { get; set; }

        public RowGroupingState GroupingState { get; set; }

        public System.Windows.Visibility Visibility { get; set; }

        /// <summary>A cell of the value, shown as the type says.</summary>
        public static DataCell CreateDataCell(object value, bool isReadOnly, CellUIType uiType, object tempData = null)
        {
            return new DataCell { Value = value, IsReadOnly = isReadOnly, CellUIType = uiType, TempData = tempData };
        }

        /// <summary>A cell of the value, shown as the type says; not read-only.</summary>
        public static DataCell CreateDataCell(object value, CellUIType uiType, object tempData = null)
        {
            return CreateDataCell(value, false, uiType, tempData);
        }
    }

    /// <summary>A cell that shows its value as text.</summary>
    public partial class DataCellText : DataCell
    {
    }

    /// <summary>How a row shows the rows grouped under it.</summary>
    [System.Flags]
    public enum RowGroupingState
    {
        None = 0,
        ExpandedGroupHeader = 1
    }

    /// <summary>The properties a cell carries besides its value.</summary>
    public static partial class IDataCellHelper
    {
        public static readonly System.Windows.DependencyProperty IsReadOnlyProperty =
            System.Windows.DependencyProperty.RegisterAttached("IsReadOnly", typeof(bool), typeof(IDataCellHelper), new System.Windows.PropertyMetadata(false));

        public static readonly System.Windows.DependencyProperty BackgroundProperty =
            System.Windows.DependencyProperty.RegisterAttached("Background", typeof(System.Windows.Media.Brush), typeof(IDataCellHelper));
    }
    /// <summary>The rows of a table; a row added here belongs to the table.</summary>
    public partial class DataRowCollection : System.Collections.ObjectModel.ObservableCollection<DataRow>
    {
        private readonly DataTable _table;

        public DataRowCollection(DataTable table)
        {
            _table = table;
        }

        protected override void InsertItem(int index, DataRow item)
        {
            item.DataTable = _table;
            base.InsertItem(index, item);
        }
    }
}

namespace BelneLia.Engineering.GridControls.EventArgs
{
    /// <summary>The grid asks for the cell of a row and column.</summary>
    public partial class CellValueQueriedEventArgs : System.EventArgs
    {
        public DataRow Row { get; set; }

        public DataColumn Column { get; set; }

        public DataCell Data { get; set; }
    }

    /// <summary>A cell's value was changed in the grid.</summary>
    public partial class CellValueChangedEventArgs : System.EventArgs
    {
        public DataRow Row { get; set; }

        public DataColumn Column { get; set; }

        /// <summary>The cell whose value changed.</summary>
        public DataCell Data { get; set; }

        public object NewValue { get; set; }
    }
    /// <summary>A row of the grid is being loaded.</summary>
    public partial class DataRowEventArgs : System.EventArgs
    {
        public DataRow Row { get; set; }
    }

    /// <summary>The grid's context menu is opening; handlers may add items to it.</summary>
    public partial class DefaultContextMenuEventArgs : System.EventArgs
    {
        public ContextMenu DefaultContextMenu { get; set; }

        public bool IsOpenFromColumnHeader { get; set; }

        public DataColumn SourceColumn { get; set; }
    }
}
