// Stand-in for the maker's plotting controls (BelneLia.LanroVex.MMControls.Plotting): only the
// members the program calls. Settings are kept and written as XML text; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml;
using System.Xml.Linq;

namespace BelneLia.LanroVex.MMControls.Plotting
{
    using System.Collections.Generic;
    using System.Windows.Input;
    public enum SpecPlotAxisType
    {
        SpecPlotAxisType_Linear,
        SpecPlotAxisType_Log,
        SpecPlotAxisType_Probability,
        Linear = SpecPlotAxisType_Linear
    }

    public enum SpecPlotLineStyle
    {
        None,
        Solid,
        Dash,
        Dot,
        DashDot,
        DashDotDot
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
        PlotMode,
        GridMode,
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

        public bool Contains(double value)
        {
            return value >= Math.Min(Left, Right) && value <= Math.Max(Left, Right);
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
        public static bool EqualsEx(this bool value, XAttribute attribute)
        {
            return EqualsEx(value, attribute == null ? null : attribute.Value);
        }

        public static bool EqualsEx(this bool value, XElement element)
        {
            return EqualsEx(value, element == null ? null : element.Value);
        }

        public static bool EqualsEx(this string value, XAttribute attribute, StringComparison comparison)
        {
            return attribute == null ? value == null : string.Equals(value, attribute.Value, comparison);
        }

        public static bool EqualsEx(this string value, XElement element, StringComparison comparison)
        {
            return element == null ? value == null : string.Equals(value, element.Value, comparison);
        }

        public static bool EqualsEx(this double value, XAttribute attribute, IFormatProvider provider)
        {
            var saved = GetDoubleValue(attribute, provider);
            return saved.HasValue && saved.Value.Equals(value);
        }

        public static bool EqualsEx(this double value, XElement element, IFormatProvider provider)
        {
            var saved = GetDoubleValue(element, provider);
            return saved.HasValue && saved.Value.Equals(value);
        }

        public static bool EqualsEx(this SpecPlotValueRange value, string text)
        {
            return value == null ? string.IsNullOrWhiteSpace(text) : value.Equals(SpecPlotValueRange.TryParse(text));
        }

        public static bool EqualsEx(this bool? value, XAttribute attribute)
        {
            return value.HasValue ? EqualsEx(value.Value, attribute) : attribute == null;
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

    /// <summary>The plot control: keeps its data and attributes; draws nothing.</summary>
    public partial class SpecPlotControl : UserControl
    {
        public SpecPlotControl()
        {
            PlotData = new SpecPlotData();
            PlotAttributes = new SpecPlotAttributes();
            PlotZoomer = new SpecPlotZoomer(PlotData);
            Printer = new SpecPlotPrinter();
            InternalGridControl = new SpecPlotZoomableControl();
            InternalFacePlateControl = new SpecPlotZoomableControl();
        }

        public SpecPlotData PlotData { get; private set; }

        public SpecPlotAttributes PlotAttributes { get; private set; }

        public SpecPlotZoomer PlotZoomer { get; private set; }

        public SpecPlotPrinter Printer { get; private set; }

        public SpecPlotZoomableControl InternalGridControl { get; private set; }

        public SpecPlotZoomableControl InternalFacePlateControl { get; private set; }

        public SpecPlotDisplayMode DisplayMode { get; set; }

        public bool SuppressDataVirtualization { get; set; }

        public event EventHandler<SpecPlotXAxisDataQueryEventArgs> XAxisDataQueried;

        public event EventHandler<SpecPlotPointDataQueryEventArgs> PointDataQueried;

        public event EventHandler PlotGraphRefreshed;

        public event EventHandler<SpecPlotContextMenuEventArgs> DefaultContextMenuOpening;

        public void InvalidateLegend()
        {
        }

        /// <summary>Prints the plot; printing is not available in the stand-in.</summary>
        public void Print()
        {
        }
    }

    /// <summary>The data of a plot: records, series, title and the shown range.</summary>
    public partial class SpecPlotData : DependencyObject
    {
        public SpecPlotData()
        {
            DataSeriesCollection = new ObservableCollection<SpecPlotDataSeries>();
        }

        public ObservableCollection<SpecPlotDataSeries> DataSeriesCollection { get; private set; }

        public string PlotTitle { get; set; }

        public string YAxisTitle { get; set; }

        public string XAxisTitle { get; set; }

        public int RecordsCount { get; set; }

        public double MinWindowSize { get; set; }

        public SpecPlotValueRange ZoomRange { get; set; }

        public SpecPlotValueRange ExtentRange { get; set; }

        public double GetXAxisValue(int recordIndex)
        {
            return double.NaN;
        }

        public void InvalidateData()
        {
        }

        public void InvalidateData(int? firstRecordIndex, int? lastRecordIndex, bool keepZoomRange)
        {
        }

        public void ClearValuesInCache()
        {
        }

        /// <summary>The header of the record column of the grid view.</summary>
        public string RecordIndexerColumnHeader { get; set; }

        public void InvalidateData(SpecPlotDataSeries series)
        {
        }

        public void InvalidateData(SpecPlotDataSeries series, SpecPlotLocationRange range, bool keepZoomRange = false)
        {
        }
    }

    public partial class SpecPlotZoomer
    {
        private readonly SpecPlotData _data;

        public SpecPlotZoomer(SpecPlotData data)
        {
            _data = data;
        }

        /// <summary>Shows the whole extent of the data.</summary>
        public void ZoomToFull()
        {
            _data.ZoomRange = _data.ExtentRange;
        }

        public void ZoomIn()
        {
        }

        public void ZoomOut()
        {
        }

        public void ZoomInXAxis()
        {
        }

        public void ZoomOutXAxis()
        {
        }
    }

    /// <summary>Printing of the plot: not available in the stand-in.</summary>
    public partial class SpecPlotPrinter
    {
        public bool CanPrint
        {
            get { return false; }
        }

        public bool CanPrintPreview
        {
            get { return false; }
        }

        public IEnumerable<FrameworkElement> GeneratePrintPages(Size availablePrintSize)
        {
            return Enumerable.Empty<FrameworkElement>();
        }

        public bool DoCustomPrintPreview()
        {
            return false;
        }

        public bool DoCustomPrint()
        {
            return false;
        }

        public bool DoCustomPrintSetup()
        {
            return false;
        }
    }

    public partial class SpecPlotZoomableControl : Control
    {
        public double ZoomFactor { get; set; } = 1.0;
    }

    public partial class SpecPlotAttributes : DependencyObject
    {
        public SpecPlotAttributes()
        {
            TitleFontAttributes = new SpecPlotFontAttributes();
            LegendFontAttributes = new SpecPlotFontAttributes();
            XAxisTitleFontAttributes = new SpecPlotFontAttributes();
            YAxisTitleFontAttributes = new SpecPlotFontAttributes();
            XAxisScalesFontAttributes = new SpecPlotFontAttributes();
            YAxisScalesFontAttributes = new SpecPlotFontAttributes();
        }

        public SpecPlotFontAttributes TitleFontAttributes { get; private set; }

        public SpecPlotFontAttributes LegendFontAttributes { get; private set; }

        public SpecPlotFontAttributes XAxisTitleFontAttributes { get; private set; }

        public SpecPlotFontAttributes YAxisTitleFontAttributes { get; private set; }

        public SpecPlotFontAttributes XAxisScalesFontAttributes { get; private set; }

        public SpecPlotFontAttributes YAxisScalesFontAttributes { get; private set; }

        public bool ShowMultipleYAxes { get; set; }

        public ScrollBarVisibility ScrollBarVisibility { get; set; }

        public Color XAxisEdgeColor { get; set; }

        public Color YAxisEdgeColor { get; set; }

        public bool ShowXAxisGridLines { get; set; }

        public bool ShowXAxisTicks { get; set; }

        public bool ShowXAxisLabels { get; set; }

        public bool ShowYAxisGridLines { get; set; }

        public bool ShowYAxisTicks { get; set; }

        public bool ShowYAxisLabels { get; set; }

        public bool ShowZeroLine { get; set; }

        public Color ZeroLineColor { get; set; }

        public double ZeroLineWidth { get; set; }

        public bool ShowTrackerLine { get; set; }
    }

    /// <summary>The font of one kind of text on the plot, written as XML text.</summary>
    public partial class SpecPlotFontAttributes : DependencyObject
    {
        public FontFamily FontFamily { get; set; } = new FontFamily("Segoe UI");

        public FontWeight FontWeight { get; set; } = FontWeights.Normal;

        public FontStyle FontStyle { get; set; } = FontStyles.Normal;

        public TextDecorationCollection TextDecorations { get; set; }

        public double FontSize { get; set; } = 12.0;

        public string Save()
        {
            return ToXml().ToString(SaveOptions.DisableFormatting);
        }

        public void TryParse(string text)
        {
            XElement xml = SpecPlotCurveFormat.TryParseXElement(text);
            if (xml == null)
            {
                return;
            }
            var family = (string)xml.Attribute("FontFamily");
            if (!string.IsNullOrWhiteSpace(family))
            {
                FontFamily = new FontFamily(family);
            }
            FontWeight = (bool?)xml.Attribute("Bold") == true ? FontWeights.Bold : FontWeights.Normal;
            FontStyle = (bool?)xml.Attribute("Italic") == true ? FontStyles.Italic : FontStyles.Normal;
            TextDecorations = (bool?)xml.Attribute("Underline") == true ? System.Windows.TextDecorations.Underline : null;
            FontSize = SpecPlotEqualMethods.GetDoubleValue(xml.Attribute("FontSize"), CultureInfo.InvariantCulture) ?? FontSize;
        }

        public bool EqualsToSettings(string settings)
        {
            XElement xml = SpecPlotCurveFormat.TryParseXElement(settings);
            return xml != null && XNode.DeepEquals(xml, ToXml());
        }

        private XElement ToXml()
        {
            var xml = new XElement("SpecPlotFontAttributes");
            xml.SetAttributeValue("FontFamily", FontFamily == null ? null : FontFamily.Source);
            xml.SetAttributeValue("Bold", FontWeight == FontWeights.Bold);
            xml.SetAttributeValue("Italic", FontStyle == FontStyles.Italic);
            xml.SetAttributeValue("Underline", TextDecorations == System.Windows.TextDecorations.Underline);
            xml.SetAttributeValue("FontSize", FontSize.ToString("R", CultureInfo.InvariantCulture));
            return xml;
        }
    }

    /// <summary>One curve of the plot.</summary>
    public partial class SpecPlotDataSeries : DependencyObject
    {
        public static readonly DependencyProperty NameProperty =
            DependencyProperty.Register("Name", typeof(string), typeof(SpecPlotDataSeries));

        public static readonly DependencyProperty AxisGroupProperty =
            DependencyProperty.Register("AxisGroup", typeof(string), typeof(SpecPlotDataSeries));

        public static readonly DependencyProperty AutoAdjustRangeProperty =
            DependencyProperty.Register("AutoAdjustRange", typeof(bool), typeof(SpecPlotDataSeries), new PropertyMetadata(true));

        public static readonly DependencyProperty YAxisRangeProperty =
            DependencyProperty.Register("YAxisRange", typeof(SpecPlotValueRange), typeof(SpecPlotDataSeries));

        public static readonly DependencyProperty AxisTypeProperty =
            DependencyProperty.Register("AxisType", typeof(SpecPlotAxisType), typeof(SpecPlotDataSeries), new PropertyMetadata(SpecPlotAxisType.Linear));

        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        public object Tag { get; set; }

        public SpecPlotCurveFormat CurveFormat { get; set; }

        public bool AutoAdjustRange
        {
            get { return (bool)GetValue(AutoAdjustRangeProperty); }
            set { SetValue(AutoAdjustRangeProperty, value); }
        }

        public SpecPlotValueRange YAxisRange
        {
            get { return (SpecPlotValueRange)GetValue(YAxisRangeProperty); }
            set { SetValue(YAxisRangeProperty, value); }
        }
    }

    /// <summary>Hands out curve colours, preferring ones not yet used.</summary>
    public partial class SpecPlotColorGenerator
    {
        private static readonly Color[] Palette =
        {
            Colors.Blue, Colors.Red, Colors.Green, Colors.Orange, Colors.Purple,
            Colors.Brown, Colors.Magenta, Colors.Teal, Colors.Olive, Colors.Navy
        };

        private int _next;

        public Color Next(IEnumerable<Color> usedColors)
        {
            var used = usedColors == null ? new HashSet<Color>() : new HashSet<Color>(usedColors);
            var free = Palette.Where(c => !used.Contains(c)).ToList();
            if (free.Count > 0)
            {
                return free[0];
            }
            return Palette[_next++ % Palette.Length];
        }
    }

    public partial class SpecPlotXAxisDataQueryEventArgs : EventArgs
    {
        public int RecordIndex { get; set; }

        public double Value { get; set; }
    }

    public partial class SpecPlotPointDataQueryEventArgs : EventArgs
    {
        public SpecPlotDataSeries DataSeries { get; set; }

        public int RecordIndex { get; set; }

        public double XAxisValue { get; set; }

        public double? Value { get; set; }
    }

    public partial class SpecPlotContextMenuEventArgs : EventArgs
    {
        public ContextMenu ContextMenu { get; set; }
    }

    public partial class SpecPlotLineWeightComboBox : ComboBox
    {
        public static readonly DependencyProperty LineWeightsProperty =
            DependencyProperty.Register("LineWeights", typeof(IEnumerable<double>), typeof(SpecPlotLineWeightComboBox));

        public static readonly DependencyProperty SelectedLineWeightProperty =
            DependencyProperty.Register("SelectedLineWeight", typeof(double), typeof(SpecPlotLineWeightComboBox));
    }

    public partial class SpecPlotLineStyleComboBox : ComboBox
    {
        public static readonly DependencyProperty AvoidNoneItemProperty =
            DependencyProperty.Register("AvoidNoneItem", typeof(bool), typeof(SpecPlotLineStyleComboBox));

        public static readonly DependencyProperty SelectedLineStyleProperty =
            DependencyProperty.Register("SelectedLineStyle", typeof(SpecPlotLineStyle), typeof(SpecPlotLineStyleComboBox));
    }

    public partial class SpecPlotSymbolStyleComboBox : ComboBox
    {
        public static readonly DependencyProperty SelectedSymbolStyleProperty =
            DependencyProperty.Register("SelectedSymbolStyle", typeof(SpecPlotSymbolStyle), typeof(SpecPlotSymbolStyleComboBox));
    }

    /// <summary>The grid a plot draws behind its curves.</summary>
    public enum GridType
    {
        None,
        Coarse,
        Fine
    }

    /// <summary>How the curves of a plot are drawn, as the plot control numbers it.</summary>
    public enum LineStyle
    {
        Lines,
        Symbols,
        LinesAndSymbols
    }

    /// <summary>The values of one plot: its points, variables and titles.</summary>
    public partial interface IPlotValue
    {
        string Save();

        IPlotValue Clone();

        int PlotType { get; }

        bool Parametric { get; }

        int Points { get; }

        int XVariables { get; }

        int Variables { get; }

        double XDataValue(int variable, int point);

        double YDataValue(int variable, int point);

        bool XDataIsInteger(int variable);

        string GetLabel(int variable);

        string GetInterpretedLabel(int variable);

        /// <summary>The plot's own label, its placeholders filled in.</summary>
        string GetInterpretedLabel();

        string GetInterpretedYAxisTitle(int axis);

        string XAxisTitle { get; }

        string InterpretedXAxisTitle { get; }

        string InterpretedZAxisTitle { get; }

        int GetAxisMap(int variable);

        int GetAxisScale(int axis);

        int GetCurveStyle(int variable);

        void SetCurveStyle(int variable, int style);

        GridType GridType { get; set; }

        LineStyle LineStyle { get; set; }

        int MarkerSize { get; set; }

        bool ShowLegend { get; set; }

        bool SwapAxis { get; }

        bool ReverseXAxis { get; }

        bool AddTimeStamp { get; }

        bool ShowZeroLine { get; }

        bool SquarePlot { get; }

        bool ShowDiagonalLine { get; }

        string Title { get; }

        string ZAxisTitle { get; }

        bool Live { get; set; }

        bool CanLive { get; set; }
    }

    /// <summary>A plot value as kept: settings and curve styles; its settings are written as XML text, with no points.</summary>
    public partial class PlotValue : IPlotValue
    {
        private readonly Dictionary<int, int> _curveStyles = new Dictionary<int, int>();

        /// <summary>Reads a plot value written by Save; null when the text holds none.</summary>
        public static PlotValue TryParse(string text)
        {
            XElement xml = text.TryParseXElement();
            if (xml == null || xml.Name != "PlotValue")
            {
                return null;
            }
            var value = new PlotValue();
            foreach (var property in typeof(PlotValue).GetProperties().Where(p => p.CanWrite))
            {
                XAttribute attribute = xml.Attribute(property.Name);
                if (attribute != null)
                {
                    property.SetValue(value, property.PropertyType.IsEnum
                        ? Enum.Parse(property.PropertyType, attribute.Value)
                        : Convert.ChangeType(attribute.Value, property.PropertyType, CultureInfo.InvariantCulture), null);
                }
            }
            return value;
        }

        public string Save()
        {
            var xml = new XElement("PlotValue");
            foreach (var property in GetType().GetProperties().Where(p => p.CanWrite))
            {
                xml.SetAttributeValue(property.Name, property.GetValue(this, null));
            }
            return xml.ToString(SaveOptions.DisableFormatting);
        }

        public IPlotValue Clone()
        {
            return (IPlotValue)MemberwiseClone();
        }

        public int PlotType { get; set; }

        public bool Parametric { get; set; }

        public int Points { get; set; }

        public int XVariables { get; set; }

        public int Variables { get; set; }

        public double XDataValue(int variable, int point)
        {
            return double.NaN;
        }

        public double YDataValue(int variable, int point)
        {
            return double.NaN;
        }

        public bool XDataIsInteger(int variable)
        {
            return false;
        }

        public string GetLabel(int variable)
        {
            return null;
        }

        public string GetInterpretedLabel(int variable)
        {
            return null;
        }

        public string GetInterpretedLabel()
        {
            return null;
        }

        public string GetInterpretedYAxisTitle(int axis)
        {
            return null;
        }

        public string XAxisTitle { get; set; }

        public string InterpretedXAxisTitle { get; set; }

        public string InterpretedZAxisTitle { get; set; }

        public int GetAxisMap(int variable)
        {
            return 0;
        }

        public int GetAxisScale(int axis)
        {
            return 0;
        }

        public int GetCurveStyle(int variable)
        {
            int style;
            return _curveStyles.TryGetValue(variable, out style) ? style : 0;
        }

        public void SetCurveStyle(int variable, int style)
        {
            _curveStyles[variable] = style;
        }

        public GridType GridType { get; set; }

        public LineStyle LineStyle { get; set; }

        public int MarkerSize { get; set; }

        public bool ShowLegend { get; set; }

        public bool SwapAxis { get; set; }

        public bool ReverseXAxis { get; set; }

        public bool AddTimeStamp { get; set; }

        public bool ShowZeroLine { get; set; }

        public bool SquarePlot { get; set; }

        public bool ShowDiagonalLine { get; set; }

        public string Title { get; set; }

        public string ZAxisTitle { get; set; }

        public bool Live { get; set; }

        public bool CanLive { get; set; }
    }

    /// <summary>Groups the points of a parametric plot into curves, one per distinct parameter value, in order of first use.</summary>
    public partial class ParametricData
    {
        private readonly List<double> _parValues = new List<double>();

        private readonly Dictionary<long, int> _curveOfPoint = new Dictionary<long, int>();

        public void AddData(long point, double parValue)
        {
            int curve = _parValues.FindIndex(v => v.Equals(parValue));
            if (curve < 0)
            {
                curve = _parValues.Count;
                _parValues.Add(parValue);
            }
            _curveOfPoint[point] = curve;
        }

        public long GetNCurve()
        {
            return _parValues.Count;
        }

        public double GetParValue(long curve)
        {
            return _parValues[(int)curve];
        }

        public int GetCurve(long point)
        {
            return _curveOfPoint[point];
        }
    }

    /// <summary>A plot the user makes up from chosen variables.</summary>
    public partial interface IAdhocPlot
    {
        IPlotValue PlotValue { get; }

        bool PlotUptoDate { get; set; }

        List<PlotVariableDescriptor> IndependentVariableList { get; set; }

        List<List<PlotVariableDescriptor>> DependentVariableLists { get; set; }

        List<PlotVariableDescriptor> ParametricVariableList { get; set; }

        List<string> DependentVariableParent { get; set; }

        void SetIndependentVariable(List<PlotVariableDescriptor> variables, string axisName);

        void SetIndependentVariable(object dataContainer, List<PlotVariableDescriptor> variables);

        void SetDependentVariable(List<List<PlotVariableDescriptor>> variableLists, List<string> axisNames);

        void SetDependentVariable(object dataContainer, List<PlotVariableDescriptor> variables);

        void SetParametricVariable(object dataContainer, List<PlotVariableDescriptor> variables);

        void ForceUpdatePlotValue(IPlotValue plotValue);

        void ClearVariableLists();

        /// <summary>Whether the variables chosen so far make a plot.</summary>
        bool ReadyToPlot { get; }

        bool IsIndependentVarReady { get; }
    }

    /// <summary>One variable of a plot.</summary>
    public partial class PlotVariableDescriptor
    {
        public string Path { get; set; }

        public object CurrentValue { get; set; }

        public BelneLia.AspenCxs.CxsViewModel.CxvVariableTypeCode ExposeAs { get; set; }

        public int Column { get; set; }

        public int Location { get; set; }

        public string Units { get; set; }

        public object Tag { get; set; }

        public object DataContainer { get; set; }

        public string Decorated_name { get; set; }

        public string Decorated_unit { get; set; }

        public int Dimension { get; set; }
    }

    /// <summary>Where a variable of a plot of a profile's results is read: the profile, the key of the variable and its axis.</summary>
    public partial class AdsPlotVariableTag
    {
        public string ProfilePath { get; set; }

        public string KeyName { get; set; }

        public string AxisName { get; set; }
    }

    public static partial class XmlTextExtensions
    {
        /// <summary>The element the text holds; null when it is empty or not well-formed XML.</summary>
        public static XElement TryParseXElement(this string text)
        {
            if (string.IsNullOrEmpty(text))
                return null;
            try
            {
                return XElement.Parse(text);
            }
            catch (System.Xml.XmlException)
            {
                return null;
            }
        }
    }

    /// <summary>The commands that pick a form's variables for a plot and show it.</summary>
    public static partial class PlotCommands
    {
        public static readonly RoutedUICommand DisplayPlot = new RoutedUICommand("Display Plot", "DisplayPlot", typeof(PlotCommands));
        public static readonly RoutedUICommand SetDependentVariable = new RoutedUICommand("Set Dependent Variable", "SetDependentVariable", typeof(PlotCommands));
        public static readonly RoutedUICommand SetIndependentVariable = new RoutedUICommand("Set Independent Variable", "SetIndependentVariable", typeof(PlotCommands));
        public static readonly RoutedUICommand SetParametricVariable = new RoutedUICommand("Set Parametric Variable", "SetParametricVariable", typeof(PlotCommands));
        public static readonly RoutedUICommand SetDefaultIndependentVariable = new RoutedUICommand("Set Default Independent Variable", "SetDefaultIndependentVariable", typeof(PlotCommands));
    }

    /// <summary>A plot made up from the variables chosen on a form: it keeps the chosen lists.</summary>
    public partial class AdhocPlot : IAdhocPlot
    {
        private List<PlotVariableDescriptor> _independentVariableList = new List<PlotVariableDescriptor>();
        private List<PlotVariableDescriptor> _parametricVariableList = new List<PlotVariableDescriptor>();

        public bool ReadyToPlot
        {
            get { return DependentVariableLists.Exists(l => l.Count > 0); }
        }

        public bool IsIndependentVarReady
        {
            get { return _independentVariableList.Count > 0; }
        }

        public List<PlotVariableDescriptor> IndependentVariableList
        {
            get { return _independentVariableList; }
            set { _independentVariableList = value ?? new List<PlotVariableDescriptor>(); }
        }

        public List<PlotVariableDescriptor> ParametricVariableList
        {
            get { return _parametricVariableList; }
            set { _parametricVariableList = value ?? new List<PlotVariableDescriptor>(); }
        }

        public List<List<PlotVariableDescriptor>> DependentVariableLists { get; set; } = new List<List<PlotVariableDescriptor>>();

        public List<string> DependentVariableParent { get; set; } = new List<string>();

        public bool PlotUptoDate { get; set; }

        public void SetIndependentVariable(List<PlotVariableDescriptor> variables, string axisName)
        {
            IndependentVariableList = variables;
            PlotUptoDate = false;
        }

        public void SetIndependentVariable(object dataContainer, List<PlotVariableDescriptor> variables)
        {
            IndependentVariableList = variables;
            PlotUptoDate = false;
        }

        public void SetDependentVariable(List<List<PlotVariableDescriptor>> variableLists, List<string> axisNames)
        {
            DependentVariableLists = variableLists ?? new List<List<PlotVariableDescriptor>>();
            DependentVariableParent = axisNames ?? new List<string>();
            PlotUptoDate = false;
        }

        public void SetDependentVariable(object dataContainer, List<PlotVariableDescriptor> variables)
        {
            DependentVariableLists = new List<List<PlotVariableDescriptor>> { variables ?? new List<PlotVariableDescriptor>() };
            PlotUptoDate = false;
        }

        public void SetParametricVariable(object dataContainer, List<PlotVariableDescriptor> variables)
        {
            ParametricVariableList = variables;
            PlotUptoDate = false;
        }

        public void ForceUpdatePlotValue(IPlotValue plotValue)
        {
            PlotValue = plotValue;
            PlotUptoDate = true;
        }

        /// <summary>The values of the plot; the stand-in reads no data, so none.</summary>
        public IPlotValue PlotValue { get; set; }

        /// <summary>The container of the screen the plot belongs to.</summary>
        public Microsoft.Practices.Unity.IUnityContainer UnityContainer { get; set; }

        public void ClearVariableLists()
        {
            _independentVariableList.Clear();
            _parametricVariableList.Clear();
            DependentVariableLists.Clear();
            DependentVariableParent.Clear();
        }
    }
    /// <summary>A range of record positions, from first to last.</summary>
    public partial struct SpecPlotLocationRange
    {
        public SpecPlotLocationRange(int first, int last)
        {
            _first = first;
            _last = last;
        }

        private readonly int _first;

        private readonly int _last;

        public int First { get { return _first; } }

        public int Last { get { return _last; } }
    }
}
