// Stand-in for the Infragistics editors (Infragistics.Windows.Editors): the value editors as text
// boxes whose value is their text (converted to ValueType), the combo editor as a combo box, and
// the items of an editor's combo.
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://infragistics.com/Editors", "Infragistics.Windows.Editors")]

namespace Infragistics.Windows.Editors
{
    /// <summary>An editor of one value, shown as text; ValueChanged follows the text.</summary>
    public partial class ValueEditor : TextBox
    {
        private object _lastValue;

        public Type ValueType { get; set; }

        public string DisplayText { get { return Text; } }

        /// <summary>
        /// Here Value is worked out from the text on each read, and text that does not parse as
        /// ValueType gives null; the Infragistics editor keeps Value as a dependency property of
        /// its own that bindings can target.
        /// </summary>
        public object Value
        {
            get
            {
                if (ValueType == null || ValueType == typeof(string) || string.IsNullOrEmpty(Text))
                    return Text;
                try
                {
                    return Convert.ChangeType(Text, ValueType, CultureInfo.CurrentCulture);
                }
                catch (FormatException)
                {
                    return null;
                }
            }
            set { Text = value == null ? string.Empty : Convert.ToString(value, CultureInfo.CurrentCulture); }
        }

        /// <summary>
        /// A plain event here, raised on every text change even when the value stays the same; in
        /// Infragistics ValueChanged is a routed event raised when Value changes.
        /// </summary>
        public event RoutedPropertyChangedEventHandler<object> ValueChanged;

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            RoutedPropertyChangedEventHandler<object> handler = ValueChanged;
            object oldValue = _lastValue;
            _lastValue = Value;
            if (handler != null)
                handler(this, new RoutedPropertyChangedEventArgs<object>(oldValue, _lastValue));
        }
    }

    public partial class TextEditorBase : ValueEditor
    {
    }

    public partial class XamTextEditor : TextEditorBase
    {
    }

    public partial class XamMaskedEditor : TextEditorBase
    {
        public string Mask { get; set; }
    }

    /// <summary>
    /// A combo editor: an editor whose value is chosen from ItemsSource or the ItemsProvider's
    /// items. Choosing an item sets the text and raises SelectedItemChanged.
    /// </summary>
    public partial class XamComboEditor : TextEditorBase
    {
        private object _selectedItem;

        public ComboBoxItemsProvider ItemsProvider { get; set; }
        /// <summary>
        /// A plain property in this stub, so it cannot be a binding target, unlike the Infragistics
        /// ItemsSource, which is a dependency property.
        /// </summary>
        public System.Collections.IEnumerable ItemsSource { get; set; }
        public bool IsEditable { get; set; }
        public bool IsInEditMode { get; set; }
        public Infragistics.Windows.Controls.PopupResizeMode DropDownResizeMode { get; set; }

        public static readonly RoutedEvent SelectedItemChangedEvent = EventManager.RegisterRoutedEvent(
            "SelectedItemChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<object>), typeof(XamComboEditor));

        /// <summary>Raised from the editor (its Source) when its selected item changes.</summary>
        public event RoutedPropertyChangedEventHandler<object> SelectedItemChanged
        {
            add { AddHandler(SelectedItemChangedEvent, value); }
            remove { RemoveHandler(SelectedItemChangedEvent, value); }
        }
        public event EventHandler<RoutedEventArgs> DropDownOpened;
        public event EventHandler<RoutedEventArgs> DropDownClosed;

        /// <summary>Raises DropDownOpened or DropDownClosed, as the editor's list opened or closed.</summary>
        internal void RaiseDropDownEvent(bool opened)
        {
            EventHandler<RoutedEventArgs> handler = opened ? DropDownOpened : DropDownClosed;
            if (handler != null)
                handler(this, new RoutedEventArgs());
        }

        private System.Collections.Generic.List<object> ItemList
        {
            get
            {
                var list = new System.Collections.Generic.List<object>();
                System.Collections.IEnumerable items = ItemsSource ?? (ItemsProvider == null ? null : ItemsProvider.Items);
                if (items != null)
                    foreach (object item in items)
                        list.Add(item);
                return list;
            }
        }

        public object SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                object oldItem = _selectedItem;
                _selectedItem = value;
                ComboBoxDataItem dataItem = value as ComboBoxDataItem;
                Text = dataItem != null ? dataItem.DisplayText : (value == null ? string.Empty : value.ToString());
                if (!Equals(oldItem, value))
                    RaiseEvent(new RoutedPropertyChangedEventArgs<object>(oldItem, value, SelectedItemChangedEvent));
            }
        }

        public int SelectedIndex
        {
            get { return _selectedItem == null ? -1 : ItemList.IndexOf(_selectedItem); }
            set
            {
                var items = ItemList;
                SelectedItem = value >= 0 && value < items.Count ? items[value] : null;
            }
        }
    }

    public partial class ComboBoxDataItem
    {
        public string DisplayText { get; set; }
        public object Value { get; set; }

        public override string ToString()
        {
            return DisplayText;
        }
    }

    [ContentProperty("Items")]
    public partial class ComboBoxItemsProvider
    {
        private readonly ObservableCollection<ComboBoxDataItem> _items = new ObservableCollection<ComboBoxDataItem>();

        public ObservableCollection<ComboBoxDataItem> Items { get { return _items; } }
    }
}
