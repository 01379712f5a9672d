using System.Windows;
using System.Windows.Data;

namespace BelneLia.LanroVex.Modules.SpecChemPlot
{
    /// <summary>
    /// Binds a dependency property of one object to a property path of another in one call.
    /// </summary>
    public static class BindingExtensions
    {
        public static BindingExpressionBase SetBinding(this DependencyObject target, DependencyProperty property, object source, string path,
            BindingMode mode = BindingMode.OneWay, IValueConverter converter = null, object converterParameter = null)
        {
            var binding = new Binding(path)
            {
                Source = source,
                Mode = mode,
                Converter = converter,
                ConverterParameter = converterParameter
            };
            return BindingOperations.SetBinding(target, property, binding);
        }
    }
}
