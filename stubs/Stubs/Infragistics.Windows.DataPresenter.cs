// Stand-in for Infragistics' data presenter (XamDataGrid) as far as the program uses it.
using System.Collections;
using System.Collections.ObjectModel;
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

    public partial class XamDataGrid : Control
    {
        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register("DataSource", typeof(IEnumerable), typeof(XamDataGrid));

        public IEnumerable DataSource
        {
            get { return (IEnumerable)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        public FieldLayoutSettings FieldLayoutSettings { get; set; }

        public FieldSettings FieldSettings { get; set; }

        public Collection<FieldLayout> FieldLayouts { get; } = new Collection<FieldLayout>();

        public SelectedItemHolder SelectedItems { get; } = new SelectedItemHolder();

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
        public Collection<Field> Fields { get; } = new Collection<Field>();
    }

    public partial class Field
    {
        public string Name { get; set; }

        public HorizontalAlignment HorizontalContentAlignment { get; set; }

        public object Label { get; set; }
    }

    public partial class DataRecordCellArea { }

    /// <summary>The element that shows a cell's value.</summary>
    public partial class CellValuePresenter : ContentControl
    {
        public object Value { get; set; }

        /// <summary>The presenter of a cell; none while the stand-in grid draws no cells.</summary>
        public static CellValuePresenter FromCell(Cell cell)
        {
            return null;
        }
    }
}
