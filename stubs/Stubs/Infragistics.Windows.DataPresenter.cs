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

        public object Label { get; set; }
    }
}
