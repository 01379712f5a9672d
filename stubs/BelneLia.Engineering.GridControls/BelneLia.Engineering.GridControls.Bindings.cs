// Stand-in for the data bindings of the maker's grid controls (BelneLia.Engineering.GridControls.Bindings).
namespace BelneLia.Engineering.GridControls.Bindings
{
    /// <summary>A grid's data source over a list of items.</summary>
    public partial class BindingDataTable : DataTable
    {
        public BindingDataTable()
        {
        }

        public BindingDataTable(System.Collections.Generic.IEnumerable<BindingDataColumn> columns)
            : base(new System.Collections.Generic.List<DataColumn>(columns))
        {
        }

        private System.Collections.IEnumerable _itemsSource;

        /// <summary>The items; setting it makes the table's rows, one per item.</summary>
        public System.Collections.IEnumerable ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                _itemsSource = value;
                Rows.Clear();
                if (value != null)
                {
                    foreach (object item in value)
                        Rows.Add(new BindingDataRow(Columns, item));
                }
            }
        }
    }

    /// <summary>A column that shows one property of each item, by its path.</summary>
    public partial class BindingDataColumn : DataColumn
    {
        public BindingDataColumn(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }

        public System.Windows.Data.BindingMode BindingMode { get; set; }

        public bool IsReadOnly { get; set; }

        public System.Windows.HorizontalAlignment CellContentHorizontalAlignment { get; set; }

        public System.Collections.IEnumerable CellsItemsSource { get; set; }

        public bool? AllowCellDrag { get; set; }

        /// <summary>The template that draws the column's cells.</summary>
        public System.Windows.DataTemplate Template { get; set; }
    }

    /// <summary>A row that shows one item.</summary>
    public partial class BindingDataRow : DataRow
    {
        public BindingDataRow(System.Collections.Generic.List<DataColumn> columns, object dataItem)
            : base(columns)
        {
            DataItem = dataItem;
        }

        public object DataItem { get; private set; }
    }

    /// <summary>Shows a read-only cell on a grey background.</summary>
    public partial class IsReadOnlyToBackgroundConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value is bool && (bool)value ? System.Windows.SystemColors.ControlBrush : System.Windows.SystemColors.WindowBrush;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return System.Windows.DependencyProperty.UnsetValue;
        }
    }
}
