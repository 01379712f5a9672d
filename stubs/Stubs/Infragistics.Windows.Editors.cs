// Stand-in for the Infragistics editors (Infragistics.Windows.Editors): text and masked editors
// as text boxes whose value is their text, and the items of an editor's combo.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://infragistics.com/Editors", "Infragistics.Windows.Editors")]

namespace Infragistics.Windows.Editors
{
    /// <summary>A text editor; Value is its text, ValueChanged follows it.</summary>
    public partial class XamTextEditor : TextBox
    {
        public object Value
        {
            get
            {
                if (ValueType == null || ValueType == typeof(string) || string.IsNullOrEmpty(Text))
                    return Text;
                try
                {
                    return Convert.ChangeType(Text, ValueType, System.Globalization.CultureInfo.CurrentCulture);
                }
                catch (FormatException)
                {
                    return null;
                }
            }
            set { Text = value == null ? string.Empty : Convert.ToString(value, System.Globalization.CultureInfo.CurrentCulture); }
        }

        public Type ValueType { get; set; }

        public string DisplayText { get { return Text; } }

        private object _lastValue;

        public event RoutedPropertyChangedEventHandler<object> ValueChanged;

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            RoutedPropertyChangedEventHandler<object> handler = ValueChanged;
            if (handler != null)
                handler(this, new RoutedPropertyChangedEventArgs<object>(_lastValue, _lastValue = Value));
        }
    }

    public partial class XamMaskedEditor : XamTextEditor
    {
        public string Mask { get; set; }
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
