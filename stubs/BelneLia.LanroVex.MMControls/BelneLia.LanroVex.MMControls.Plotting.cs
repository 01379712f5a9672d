// Stand-in for the maker's plotting controls (BelneLia.LanroVex.MMControls.Plotting): only the
// members the program calls. Settings are kept and written as XML text; nothing is drawn.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Xml;
using System.Xml.Linq;

namespace BelneLia.LanroVex.MMControls.Plotting
{
    public enum SpecPlotAxisType
    {
        Linear,
        Logarithmic
    }

    public enum SpecPlotLineStyle
    {
        None,
        Solid,
        Dash,
        Dot,
        DashDot
    }

    public enum SpecPlotSymbolStyle
    {
        None,
        Circle,
        Square,
        Triangle,
        Diamond,
        Cross
    }

    public enum SpecPlotDisplayMode
    {
        Plot,
        Table,
        SummaryTable
    }

    /// <summary>A closed range of values, written as "left;right" in invariant culture.</summary>
    public partial class SpecPlotValueRange
    {
        public SpecPlotValueRange(double left, double right)
        {
            Left = left;
            Right = right;
        }

        public double Left { get; private set; }

        public double Right { get; private set; }

        public double Length
        {
            get { return Right - Left; }
        }

        public bool IsValid
        {
            get { return !double.IsNaN(Left) && !double.IsNaN(Right) && !double.IsInfinity(Left) && !double.IsInfinity(Right); }
        }

        public double FractionToPoint(double fraction)
        {
            return Left + fraction * Length;
        }

        public double PointToFraction(double point)
        {
            return Length == 0 ? 0 : (point - Left) / Length;
        }

        public override string ToString()
        {
            return Left.ToString("R", CultureInfo.InvariantCulture) + ";" + Right.ToString("R", CultureInfo.InvariantCulture);
        }

        /// <summary>Returns the range the text holds, or null when it holds none.</summary>
        public static SpecPlotValueRange TryParse(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }
            var parts = text.Split(';');
            double left, right;
            if (parts.Length == 2
                && double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out left)
                && double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out right))
            {
                return new SpecPlotValueRange(left, right);
            }
            return null;
        }

        public override bool Equals(object obj)
        {
            var other = obj as SpecPlotValueRange;
            return other != null && other.Left.Equals(Left) && other.Right.Equals(Right);
        }

        public override int GetHashCode()
        {
            return Left.GetHashCode() ^ Right.GetHashCode();
        }
    }

    /// <summary>Compares kept settings with their saved XML form.</summary>
    public static partial class SpecPlotEqualMethods
    {
        public static bool EqualsEx(bool value, XAttribute attribute)
        {
            return EqualsEx(value, attribute == null ? null : attribute.Value);
        }

        public static bool EqualsEx(bool value, XElement element)
        {
            return EqualsEx(value, element == null ? null : element.Value);
        }

        public static bool EqualsEx(string value, XAttribute attribute, StringComparison comparison)
        {
            return attribute == null ? value == null : string.Equals(value, attribute.Value, comparison);
        }

        public static bool EqualsEx(string value, XElement element, StringComparison comparison)
        {
            return element == null ? value == null : string.Equals(value, element.Value, comparison);
        }

        public static bool EqualsEx(double value, XAttribute attribute, IFormatProvider provider)
        {
            var saved = GetDoubleValue(attribute, provider);
            return saved.HasValue && saved.Value.Equals(value);
        }

        public static bool EqualsEx(double value, XElement element, IFormatProvider provider)
        {
            var saved = GetDoubleValue(element, provider);
            return saved.HasValue && saved.Value.Equals(value);
        }

        public static bool EqualsEx(SpecPlotValueRange value, string text)
        {
            return value == null ? string.IsNullOrWhiteSpace(text) : value.Equals(SpecPlotValueRange.TryParse(text));
        }

        public static bool EnumEquals(object value, string text)
        {
            if (value == null || text == null)
            {
                return value == null && text == null;
            }
            try
            {
                return Enum.Parse(value.GetType(), text).Equals(value);
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        public static double? GetDoubleValue(XAttribute attribute, IFormatProvider provider)
        {
            return attribute == null ? null : ParseDouble(attribute.Value, provider);
        }

        public static double? GetDoubleValue(XElement element, IFormatProvider provider)
        {
            return element == null ? null : ParseDouble(element.Value, provider);
        }

        private static bool EqualsEx(bool value, string text)
        {
            bool saved;
            return text != null && bool.TryParse(text, out saved) && saved == value;
        }

        private static double? ParseDouble(string text, IFormatProvider provider)
        {
            double value;
            if (double.TryParse(text, NumberStyles.Float, provider, out value))
            {
                return value;
            }
            return null;
        }
    }

    /// <summary>How one curve is drawn.</summary>
    public partial class SpecPlotCurveFormat : DependencyObject
    {
        public static readonly DependencyProperty LineColorProperty =
            DependencyProperty.Register("LineColor", typeof(Color?), typeof(SpecPlotCurveFormat));
        public static readonly DependencyProperty LineStyleProperty =
            DependencyProperty.Register("LineStyle", typeof(SpecPlotLineStyle), typeof(SpecPlotCurveFormat), new PropertyMetadata(SpecPlotLineStyle.Solid));
        public static readonly DependencyProperty LineWidthProperty =
            DependencyProperty.Register("LineWidth", typeof(double), typeof(SpecPlotCurveFormat), new PropertyMetadata(1.0));
        public static readonly DependencyProperty SymbolColorProperty =
            DependencyProperty.Register("SymbolColor", typeof(Color?), typeof(SpecPlotCurveFormat));
        public static readonly DependencyProperty SymbolScaleProperty =
            DependencyProperty.Register("SymbolScale", typeof(double), typeof(SpecPlotCurveFormat), new PropertyMetadata(1.0));
        public static readonly DependencyProperty SymbolStyleProperty =
            DependencyProperty.Register("SymbolStyle", typeof(SpecPlotSymbolStyle), typeof(SpecPlotCurveFormat), new PropertyMetadata(SpecPlotSymbolStyle.None));

        public Color? LineColor
        {
            get { return (Color?)GetValue(LineColorProperty); }
            set { SetValue(LineColorProperty, value); }
        }

        public SpecPlotLineStyle LineStyle
        {
            get { return (SpecPlotLineStyle)GetValue(LineStyleProperty); }
            set { SetValue(LineStyleProperty, value); }
        }

        public double LineWidth
        {
            get { return (double)GetValue(LineWidthProperty); }
            set { SetValue(LineWidthProperty, value); }
        }

        public Color? SymbolColor
        {
            get { return (Color?)GetValue(SymbolColorProperty); }
            set { SetValue(SymbolColorProperty, value); }
        }

        public double SymbolScale
        {
            get { return (double)GetValue(SymbolScaleProperty); }
            set { SetValue(SymbolScaleProperty, value); }
        }

        public SpecPlotSymbolStyle SymbolStyle
        {
            get { return (SpecPlotSymbolStyle)GetValue(SymbolStyleProperty); }
            set { SetValue(SymbolStyleProperty, value); }
        }

        public string Save()
        {
            return ToXml().ToString(SaveOptions.DisableFormatting);
        }

        public void TryParse(string text)
        {
            XElement xml = TryParseXElement(text);
            if (xml == null)
            {
                return;
            }
            LineColor = ParseColor((string)xml.Attribute("LineColor"), LineColor);
            SymbolColor = ParseColor((string)xml.Attribute("SymbolColor"), SymbolColor);
            LineWidth = SpecPlotEqualMethods.GetDoubleValue(xml.Attribute("LineWidth"), CultureInfo.InvariantCulture) ?? LineWidth;
            SymbolScale = SpecPlotEqualMethods.GetDoubleValue(xml.Attribute("SymbolScale"), CultureInfo.InvariantCulture) ?? SymbolScale;
            SpecPlotLineStyle lineStyle;
            if (Enum.TryParse((string)xml.Attribute("LineStyle"), out lineStyle))
            {
                LineStyle = lineStyle;
            }
            SpecPlotSymbolStyle symbolStyle;
            if (Enum.TryParse((string)xml.Attribute("SymbolStyle"), out symbolStyle))
            {
                SymbolStyle = symbolStyle;
            }
        }

        public bool EqualsToSettings(string settings)
        {
            XElement xml = TryParseXElement(settings);
            return xml != null && XNode.DeepEquals(xml, ToXml());
        }

        /// <summary>Returns the XML the text holds, or null when it is no XML.</summary>
        public static XElement TryParseXElement(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }
            try
            {
                return XElement.Parse(text);
            }
            catch (XmlException)
            {
                return null;
            }
        }

        private XElement ToXml()
        {
            var xml = new XElement("SpecPlotCurveFormat");
            xml.SetAttributeValue("LineColor", LineColor);
            xml.SetAttributeValue("LineStyle", LineStyle);
            xml.SetAttributeValue("LineWidth", LineWidth.ToString("R", CultureInfo.InvariantCulture));
            xml.SetAttributeValue("SymbolColor", SymbolColor);
            xml.SetAttributeValue("SymbolScale", SymbolScale.ToString("R", CultureInfo.InvariantCulture));
            xml.SetAttributeValue("SymbolStyle", SymbolStyle);
            return xml;
        }

        private static Color? ParseColor(string text, Color? current)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return current;
            }
            try
            {
                return (Color)ColorConverter.ConvertFromString(text);
            }
            catch (FormatException)
            {
                return current;
            }
        }
    }
}
