// Stand-in for the ActiveX interop of the flowsheet plot control (AxPFSPlotLib): a plain Windows
// Forms control with the members, events and enumerations the program uses. It keeps the data and
// settings it is given and draws nothing.
using System;
using System.Collections.Generic;

namespace AxPFSPlotLib
{
    /// <summary>The plot's objects as its Selected event reports them.</summary>
    public enum EobjID
    {
        objectAxes = -222,
        objectChart = 0,
        objectTitle = 1,
        objectXaxis = 2,
        objectYaxis = 3,
        objectXaxisLabel = 4,
        objectYaxisLabel = 5,
        objectLegend = 6,
        objectAnnoText = 7,
        objectCurve = 13
    }

    public enum EaxisScale3
    {
        axisLinear = 0,
        axisLog = 1,
        axisRRSB = 2
    }

    public enum EfontStyle
    {
        fontStyleBold = 1,
        fontStyleItalic = 2,
        fontStyleUnderscore = 4
    }

    public enum EplotType
    {
        plotXY = 0,
        plotTriangular = 1,
        plotTernary = 2
    }

    public enum EvarDispStyle
    {
        varDisplayTscaledLine = 0,
        varDisplayTscaledSymbol = 1
    }

    public partial class _DPfsplotEvents_SelectedEvent : EventArgs
    {
        public short objectID;
    }

    public partial class _DPfsplotEvents_PlotDrawnEvent : EventArgs { }
    public partial class _DPfsplotEvents_ScrolledEvent : EventArgs { }
    public partial class _DPfsplotEvents_ZoomedEvent : EventArgs { }
    public partial class _DPfsplotEvents_ZoomDoneEvent : EventArgs
    {
        public double fZoomVal;
    }
    public partial class _DPfsplotEvents_OnLivePlotEvent : EventArgs
    {
        public bool set;
    }
    public partial class _DPfsplotEvents_OnDropFilesEvent : EventArgs
    {
        public string varFiles;
    }
    public partial class _DPfsplotEvents_OnDropTextEvent : EventArgs
    {
        public int objectID;
        public string text;
    }
    public partial class _DPfsplotEvents_FlippedFlagChangedEvent : EventArgs
    {
        public bool bFlipped;
    }

    public delegate void _DPfsplotEvents_SelectedEventHandler(object sender, _DPfsplotEvents_SelectedEvent e);
    public delegate void _DPfsplotEvents_PlotDrawnEventHandler(object sender, _DPfsplotEvents_PlotDrawnEvent e);
    public delegate void _DPfsplotEvents_ScrolledEventHandler(object sender, _DPfsplotEvents_ScrolledEvent e);
    public delegate void _DPfsplotEvents_ZoomedEventHandler(object sender, _DPfsplotEvents_ZoomedEvent e);
    public delegate void _DPfsplotEvents_ZoomDoneEventHandler(object sender, _DPfsplotEvents_ZoomDoneEvent e);
    public delegate void _DPfsplotEvents_OnLivePlotEventHandler(object sender, _DPfsplotEvents_OnLivePlotEvent e);
    public delegate void _DPfsplotEvents_OnDropFilesEventHandler(object sender, _DPfsplotEvents_OnDropFilesEvent e);
    public delegate void _DPfsplotEvents_OnDropTextEventHandler(object sender, _DPfsplotEvents_OnDropTextEvent e);
    public delegate void _DPfsplotEvents_FlippedFlagChangedEventHandler(object sender, _DPfsplotEvents_FlippedFlagChangedEvent e);

    /// <summary>The plot control. Data and settings are kept; nothing is drawn.</summary>
    public partial class AxPfsplot : System.Windows.Forms.Control
    {
        /// <summary>
        /// The generated ActiveX wrapper this imitates derives from AxHost and passes each call to
        /// the hosted control. This class derives from Control instead and keeps values in these
        /// dictionaries, so a variable, point or label that was never set reads back as 0 or null
        /// here.
        /// </summary>
        private readonly Dictionary<long, double> _data = new Dictionary<long, double>();
        private readonly Dictionary<long, double> _xData = new Dictionary<long, double>();
        private readonly Dictionary<short, string> _labels = new Dictionary<short, string>();
        private readonly Dictionary<short, short> _axisMap = new Dictionary<short, short>();
        private readonly Dictionary<short, short> _xVariables = new Dictionary<short, short>();
        private readonly Dictionary<short, string> _legends = new Dictionary<short, string>();
        private readonly HashSet<short> _hiddenLines = new HashSet<short>();
        private string _settings;
        private bool _isLive;
        private bool _fireEvents = true;

        public event _DPfsplotEvents_SelectedEventHandler Selected;
        public event _DPfsplotEvents_PlotDrawnEventHandler PlotDrawn;
        public event _DPfsplotEvents_ScrolledEventHandler Scrolled;
        public event _DPfsplotEvents_ZoomedEventHandler Zoomed;
        public event _DPfsplotEvents_ZoomDoneEventHandler ZoomDone;
        public event _DPfsplotEvents_OnLivePlotEventHandler OnLivePlot;
        public event _DPfsplotEvents_OnDropFilesEventHandler OnDropFiles;
        public event _DPfsplotEvents_OnDropTextEventHandler OnDropText;
        public event _DPfsplotEvents_FlippedFlagChangedEventHandler FlippedFlagChanged;
        public event EventHandler Modified;

        /// <summary>Adds the curves of an engine plot value object; the stand-in draws nothing.</summary>
        public void MergePlotValObject(object plotVal)
        {
        }

        /// <summary>
        /// In the generated wrapper, a property or method used before the ActiveX control is
        /// created throws InvalidActiveXStateException. These properties and methods make no such
        /// check and store or return their values at any time.
        /// </summary>
        public short nvariables { get; set; }
        public short nxvariables { get; set; }
        public short npoints { get; set; }
        public short DisplayType { get; set; }
        public short PlotType { get; set; }
        public bool Flipped { get; set; }
        public bool ReverseXAxis { get; set; }
        public bool AddTimeStamp { get; set; }
        public bool ShowLegend { get; set; }
        public bool ShowTitle { get; set; }
        public bool ShowTracker { get; set; }
        public bool ShowXaxisLabel { get; set; }
        public short GridType { get; set; }
        public bool ZeroLine { get; set; }
        public short MarkerSize { get; set; }
        public short MarkerInterval { get; set; }
        public bool SquarePlot { get; set; }
        public bool DiagonalLine { get; set; }
        public string Title { get; set; }
        public string xlabel { get; set; }
        public bool Parametric { get; set; }
        public bool MultiYaxis { get; set; }
        public double ZoomLevel { get; set; }
        public bool CanLivePlot { get; set; }
        public bool AlwaysShowFull { get; set; }

        private static long Key(short variable, short point) { return ((long)variable << 16) | (ushort)point; }

        public void SetData(short variable, short point, double value) { _data[Key(variable, point)] = value; }
        public void GetData(short variable, short point, ref double value) { _data.TryGetValue(Key(variable, point), out value); }
        public void SetXData(short variable, short point, double value) { _xData[Key(variable, point)] = value; }
        public void GetXData(short variable, short point, ref double value) { _xData.TryGetValue(Key(variable, point), out value); }
        public void SetXVariable(short variable, short xVariable) { _xVariables[variable] = xVariable; }
        public short GetXVariable(short variable) { short x; _xVariables.TryGetValue(variable, out x); return x; }
        public void SetLabel(short variable, string label) { _labels[variable] = label; }
        public string GetLabel(int variable) { string s; _labels.TryGetValue((short)variable, out s); return s; }
        public void SetAxisMap(short variable, short axis) { _axisMap[variable] = axis; }
        public short GetAxisMap(short variable) { short a; _axisMap.TryGetValue(variable, out a); return a; }
        public void SetSettings(string settings) { _settings = settings; }
        public string GetSettings() { return _settings; }
        public void SetPlotIsLive(bool isLive) { _isLive = isLive; }
        public bool GetPlotIsLive() { return _isLive; }
        public void EnableFireEvent(bool enable) { _fireEvents = enable; }

        public void Clear()
        {
            _data.Clear();
            _xData.Clear();
            _labels.Clear();
            _legends.Clear();
            _axisMap.Clear();
            _xVariables.Clear();
        }

        public void Redraw()
        {
            Invalidate();
            if (_fireEvents && PlotDrawn != null)
                PlotDrawn(this, new _DPfsplotEvents_PlotDrawnEvent());
        }

        public void KeyDown(int virtualKey, int repeat, int flags) { }
        public void InvokeMenuItem(int menuId) { }
        public void SetFont(short objectIndex, string name, short height, short style) { }
        public string GetFont(short objectIndex, ref short height, ref short style) { return null; }
        public void SetLegend(short variable, string legend) { _legends[variable] = legend; }
        public void GetAttribute(short variable, ref short lineColor, ref short symbolColor, ref short plotStyle) { }
        public void SetAttribute(short variable, short lineColor, short symbolColor, short plotStyle) { }
        public void Zoom(int mode) { }
        public void SetMultiplierType(short xType, short yType) { }
        public void SetInteger(int value) { }
        public void SetScale(short axis, short scale) { }
        public void AddTimeData(short variable, double time, double value) { }
        public void ClearTimeData(short variable) { }
        public void RewindTimeData(double time) { }
        public void UpdateAxis() { }
        public void ApplySettingByUserFlag() { }
        public void SetVariable(short variable, string name) { }
        public short GetNYaxes() { return 0; }
        public string GetYaxisLabelsState(int axis, ref short state) { return null; }
        public void HideShowLabel(short axis, int show) { }
        public short GetMultiplier(short axis) { return 0; }
        public void SetMultiplier(short axis, short multiplier) { }
        public void SetAxisRangeR(short axis, double minimum, double maximum, short mode) { }
        public void SetAxisRange(short axis, double minimum, double maximum) { }
        public void GetAxisRange(short axis, ref double minimum, ref double maximum) { }
        public bool GetAxisHighLows(short axis, ref double lowMin, ref double lowMax, ref double highMin, ref double highMax, ref double minimum, ref double maximum) { return false; }
        public void GetSetAxisRefit(short axis) { }
        public void AddYAxisMapDialog() { }
        public void AddTextDialog() { }
        public void AddLegendEditDialog() { }
        public string GetSelAnnoAttributes(ref short height, ref short style, ref short color, ref short direction, ref short alignment, ref short attachment, ref short arrow) { return null; }
        public void SetSelAnnoAttributes(string fontName, short height, short style, short color, short direction, short alignment, short attachment, short arrow) { }
        public void GetIndexSelVarLine(ref short index) { }
        public void GetVarLocalAttribute(short variable, ref short displayType) { }
        public void SetVarLocalAttribute(short variable, short displayType) { }
        public void GetVarLineInfo(ref short color, ref short width, ref short style, ref short marker, ref short size, ref short interval) { }
        public void SetVarLineInfo(short color, short width, short style, short marker, short size, short interval) { }
        public void GetVarLineAttributes(short variable, ref short order, ref short color, ref short style, ref short width, ref short leftSymbol, ref short rightSymbol) { }
        public void SetVarLineAttributes(short variable, short color, short width, short style, short marker, short size, short interval) { }
        /// <summary>Hides (1) or shows (0) the line at the index, counted from 0 as the format menus count them.</summary>
        public void HideShowVariable(short variable, int hide) { if (hide != 0) _hiddenLines.Add(variable); else _hiddenLines.Remove(variable); }
        /// <summary>The legend of the line at the index (counted from 0; its variable is the next number) and 1 while it is shown.</summary>
        public string GetVariableLineState(short variable, ref short shown)
        {
            string legend;
            shown = (short)(_hiddenLines.Contains(variable) ? 0 : 1);
            return _legends.TryGetValue((short)(variable + 1), out legend) && legend != null ? legend : string.Empty;
        }
        public short GetLabelColorIndex() { return 0; }
        public void SetLabelColorIndex(short color) { }
        public void GetIndexSelLabel(ref short index) { }
        public void GetIndexSelAxisScaleRgn(ref short axis) { }
        public short GetScale(short axis) { return 0; }
        public short GetSelAxisScaleReverse() { return 0; }
        public void SetSelAxisScaleReverse(short reverse) { }
        public void SetSelAxisScaleLockGrid(short locked) { }
        public short GetAxisColorIndex() { return 0; }
        public void SetAxisColorIndex(short color) { }
        public void SetAxisScale(short axis, short scale) { }
        public double GetSelAxisScaleInterval() { return 0; }
        public void SetSelAxisScaleInterval(double interval) { }
        public void SetFlippedFlag(bool flipped)
        {
            Flipped = flipped;
            if (_fireEvents && FlippedFlagChanged != null)
                FlippedFlagChanged(this, new _DPfsplotEvents_FlippedFlagChangedEvent { bFlipped = flipped });
        }
    }
}
