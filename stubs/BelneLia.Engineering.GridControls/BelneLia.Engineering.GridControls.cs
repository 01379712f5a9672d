// Stand-in for the maker's BelneLia.Engineering.GridControls library: the grid control the dialogs show.
using System.Windows.Controls;

namespace BelneLia.Engineering.GridControls
{
    public partial class GridControl : Control
    {
        public DataTable DataSource { get; set; }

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

        public System.Windows.Controls.DataGridSelectionMode SelectionMode { get; set; }

        public static readonly System.Windows.RoutedEvent SelectionChangedEvent = System.Windows.EventManager.RegisterRoutedEvent(
            "SelectionChanged", System.Windows.RoutingStrategy.Bubble, typeof(System.Windows.RoutedEventHandler), typeof(GridControl));

        /// <summary>The selected rows changed.</summary>
        public event System.Windows.RoutedEventHandler SelectionChanged
        {
            add { AddHandler(SelectionChangedEvent, value); }
            remove { RemoveHandler(SelectionChangedEvent, value); }
        }

        /// <summary>Shows the data source again; the stand-in draws no cells.</summary>
        public void RefreshData()
        {
        }

        /// <summary>Keeps the column in place while the others scroll; the stand-in does not scroll.</summary>
        public void FreezeColumn(DataColumn column)
        {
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

        public string Header { get; set; }

        /// <summary>The column's width; none where the grid sizes it.</summary>
        public double? Width { get; set; }

        public bool IsReadOnly { get; set; }

        public System.Windows.DataTemplate HeaderContentTemplate { get; set; }

        public int DisplayIndex { get; set; }

        public System.Windows.Visibility Visibility { get; set; }

        /// <summary>Whether the column's cells may be dragged.</summary>
        public bool AllowCellDrag { get; set; } = true;
    }

    /// <summary>A column as the grid shows it: header, place and width.</summary>
    public partial class Column
    {
        public string Header { get; set; }

        public double Width { get; set; }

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
    public partial class DataRow
    {
        private readonly System.Collections.Generic.List<DataCell> _cells = new System.Collections.Generic.List<DataCell>();

        private readonly System.Collections.Generic.List<DataColumn> _columns;

        public DataRow(System.Collections.Generic.List<DataColumn> columns)
        {
            _columns = columns;
            foreach (DataColumn column in columns)
                _cells.Add(new DataCell());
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
    public partial class DataRowCollection : System.Collections.ObjectModel.Collection<DataRow>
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
