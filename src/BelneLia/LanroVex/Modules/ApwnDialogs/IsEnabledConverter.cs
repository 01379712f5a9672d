/*
 * Converts a bound value to true when it is non-null and its ToString text is not empty or
 * whitespace; conversion back throws, so it only serves one-way bindings.
 */
using System;
using System.Windows.Data;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    public class IsEnabledConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            return value != null && !string.IsNullOrWhiteSpace(value.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
