using System;
using System.Windows.Data;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// Checks the radio button whose parameter is the selected number, and hands that number back
    /// when the button is checked.
    /// </summary>
    public class RadioSelectedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            return value != null && string.Equals(value.ToString(), parameter as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // An unchecked button leaves the number to the button that is checked.
            return true.Equals(value) ? (object)int.Parse((string)parameter) : Binding.DoNothing;
        }
    }
}
