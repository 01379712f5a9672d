// Stand-in for Infragistics' data presenter (XamDataGrid) as far as the program uses it.
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://infragistics.com/DataPresenter", "Infragistics.Windows.DataPresenter")]

namespace Infragistics.Windows.DataPresenter
{
    public enum SelectionType { Default, None, Single, Extended, ExtendedAutoDrag, Range }

    public enum CellClickAction { Default, EnterEditModeIfAllowed, SelectCell, SelectRecord }

    public enum ScrollingMode { Immediate, Deferred, DeferredWithScrollTips }

    public enum ItemContainerGenerationMode { Virtualize, Recycle, PreLoad, LazyLoad }

    /// <summary>
    /// A WPF data grid: a row per item of the data source, a column per field of the first field
    /// layout (the items' public properties where none is given); edits are written to the items.
    /// </summary>
    public partial class XamDataGrid : DataGrid
    {
        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register("DataSource", typeof(IEnumerable), typeof(XamDataGrid),
                new PropertyMetadata(null, (d, e) => ((XamDataGrid)d).OnDataSourceChanged((IEnumerable)e.OldValue, (IEnumerable)e.NewValue)));

        public XamDataGrid()
        {
            AutoGenerateColumns = false;
            CanUserAddRows = false;
            CanUserDeleteRows = false;
            FieldLayouts.CollectionChanged += (sender, e) =>
            {
                foreach (FieldLayout layout in FieldLayouts)
                {
                    layout.Fields.CollectionChanged -= OnFieldsChanged;
                    layout.Fields.CollectionChanged += OnFieldsChanged;
                }
                ShowFields();
            };
            Initialized += (sender, e) => ShowFields();
            base.SelectionChanged += (sender, e) =>
            {
                SelectedItems.Records.Clear();
                foreach (object item in base.SelectedItems)
                    SelectedItems.Records.Add(Records.OfType<DataRecord>().FirstOrDefault(r => r.DataItem == item) ?? new DataRecord { DataItem = item });
            };
            LoadingRow += (sender, e) =>
            {
                int index = e.Row.GetIndex();
                e.Row.Visibility = index >= 0 && index < Records.Count ? Records[index].Visibility : Visibility.Visible;
            };
        }

        private void OnFieldsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            ShowFields();
        }

        private void OnDataSourceChanged(IEnumerable oldSource, IEnumerable newSource)
        {
            var oldChanges = oldSource as System.Collections.Specialized.INotifyCollectionChanged;
            if (oldChanges != null)
                oldChanges.CollectionChanged -= OnDataSourceItemsChanged;
            var newChanges = newSource as System.Collections.Specialized.INotifyCollectionChanged;
            if (newChanges != null)
                newChanges.CollectionChanged += OnDataSourceItemsChanged;
            ItemsSource = newSource;
            ShowFields();
        }

        /// <summary>Items added at the end get their records; any other change makes the records anew.</summary>
        private void OnDataSourceItemsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add && e.NewStartingIndex == Records.Count)
            {
                foreach (object item in e.NewItems)
                    Records.Add(CreateRecord(item));
            }
            else
            {
                FillRecords();
            }
        }

        /// <summary>The fields of the first layout as columns, or the items' own properties where it has none.</summary>
        private void ShowFields()
        {
            var fields = FieldLayouts.Count > 0 ? FieldLayouts[0].Fields : null;
            bool readOnly = FieldSettings != null && FieldSettings.AllowEdit == false;
            IsReadOnly = readOnly;
            if (FieldLayoutSettings != null && FieldLayoutSettings.SelectionTypeRecord == SelectionType.Single)
                SelectionMode = DataGridSelectionMode.Single;
            bool generated = (fields == null || fields.Count == 0) && (FieldLayoutSettings == null || FieldLayoutSettings.AutoGenerateFields != false);
            if (!generated || !AutoGenerateColumns)
                Columns.Clear();
            AutoGenerateColumns = generated;
            if (fields != null)
            {
                foreach (Field field in fields)
                {
                    bool fieldReadOnly = readOnly || (field.Settings != null && field.Settings.AllowEdit == false);
                    var style = new Style(typeof(TextBlock));
                    style.Setters.Add(new Setter(TextBlock.TextAlignmentProperty, field.HorizontalContentAlignment == HorizontalAlignment.Right ? TextAlignment.Right : TextAlignment.Left));
                    Columns.Add(new DataGridTextColumn
                    {
                        Header = field.Label ?? field.Name,
                        Binding = new System.Windows.Data.Binding(field.BindingPath ?? field.Name) { Mode = fieldReadOnly ? System.Windows.Data.BindingMode.OneWay : System.Windows.Data.BindingMode.Default },
                        IsReadOnly = fieldReadOnly,
                        ElementStyle = style
                    });
                }
            }
            FillRecords();
        }

        /// <summary>A record per item of the data source, with a cell per field.</summary>
        private void FillRecords()
        {
            Records.Clear();
            if (DataSource == null)
                return;
            foreach (object item in DataSource)
                Records.Add(CreateRecord(item));
        }

        private DataRecord CreateRecord(object item)
        {
            var record = new DataRecord { DataItem = item };
            foreach (Field field in FieldLayouts.Count > 0 ? FieldLayouts[0].Fields : new ObservableCollection<Field>())
            {
                var property = item == null ? null : item.GetType().GetProperty(field.BindingPath ?? field.Name ?? string.Empty);
                record.Cells.Add(new Cell { Field = field, Value = property == null ? null : property.GetValue(item, null) });
            }
            return record;
        }

        public IEnumerable DataSource
        {
            get { return (IEnumerable)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        public FieldLayoutSettings FieldLayoutSettings { get; set; }

        public FieldSettings FieldSettings { get; set; }

        public ObservableCollection<FieldLayout> FieldLayouts { get; } = new ObservableCollection<FieldLayout>();

        /// <summary>The selected records (the grid's own selected items, as records).</summary>
        public new SelectedItemHolder SelectedItems { get; } = new SelectedItemHolder();

        /// <summary>The grid's records, one per item of the data source.</summary>
        public Collection<Record> Records { get; } = new Collection<Record>();

        public ScrollingMode ScrollingMode { get; set; }

        public ItemContainerGenerationMode RecordContainerGenerationMode { get; set; }
    }

    /// <summary>The selected records of a grid.</summary>
    public partial class SelectedItemHolder : System.Collections.Generic.IEnumerable<Record>
    {
        public Collection<Record> Records { get; } = new Collection<Record>();

        public System.Collections.Generic.IEnumerator<Record> GetEnumerator() { return Records.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public partial class Record
    {
        public Visibility Visibility { get; set; }
    }

    /// <summary>A record that shows one item of the data source.</summary>
    public partial class DataRecord : Record
    {
        public object DataItem { get; set; }

        public Collection<Cell> Cells { get; } = new Collection<Cell>();
    }

    /// <summary>The value of one field in one record.</summary>
    public partial class Cell
    {
        public Field Field { get; set; }

        public object Value { get; set; }
    }

    public partial class FieldLayoutSettings
    {
        public bool? AutoGenerateFields { get; set; }

        public SelectionType SelectionTypeRecord { get; set; }
    }

    public partial class FieldSettings
    {
        public bool? AllowEdit { get; set; }

        public CellClickAction CellClickAction { get; set; }
    }

    [ContentProperty("Fields")]
    public partial class FieldLayout
    {
        public ObservableCollection<Field> Fields { get; } = new ObservableCollection<Field>();
    }

    public partial class Field
    {
        public string Name { get; set; }

        public HorizontalAlignment HorizontalContentAlignment { get; set; }

        public object Label { get; set; }

        /// <summary>The item property the field shows; its Name where none is given.</summary>
        public string BindingPath { get; set; }

        /// <summary>The field's own settings; AllowEdit false makes its cells read-only.</summary>
        public FieldSettings Settings { get; set; }
    }

    public partial class DataRecordCellArea { }

    /// <summary>The element that shows a cell's value.</summary>
    public partial class CellValuePresenter : ContentControl
    {
        public object Value { get; set; }

        /// <summary>The presenter of a cell; none, as the stand-in grid draws its cells with WPF's own.</summary>
        public static CellValuePresenter FromCell(Cell cell)
        {
            return null;
        }
    }
}
