// Stand-in for the WPF flowsheet editor (PfsCtrl): the editor control and its events. It keeps
// the flowsheet and the settings it is given and draws nothing; no renderer is rebuilt.
using System;
using System.Windows.Controls;

namespace PfsCtrl
{
    /// <summary>What happened in the editor ("OpenSubflowsheet", "OpenBlock", "ZoomChanged", ...) and on what.</summary>
    public partial class FlowsheetEventArgs : EventArgs
    {
        public string Event { get; set; }

        public string Value { get; set; }
    }

    /// <summary>The flowsheet editor. The flowsheet and its view settings are kept.</summary>
    public partial class PfsCtrl : UserControl
    {
        private double _scaleFactor = 1.0;

        public event EventHandler<FlowsheetEventArgs> FlowsheetEvent;

        public pfslib.Flowsheet Flowsheet { get; set; }

        public bool IsLocked { get; private set; }

        public bool ShowScale { get; private set; }

        public bool SnapToGrid { get; private set; }

        public bool ShowGrid { get; private set; }

        public string Grid { get; private set; }

        public bool ShowID { get; private set; }

        public bool ShowGlobalData { get; private set; }

        public bool ShowAnnotation { get; private set; }

        public bool ShowPageBreaks { get; private set; }

        /// <summary>The editor's scale; a new scale is told as the "ZoomChanged" flowsheet event.</summary>
        public double ScaleFactor
        {
            get { return _scaleFactor; }
            set
            {
                _scaleFactor = value;
                var handler = FlowsheetEvent;
                if (handler != null)
                    handler(this, new FlowsheetEventArgs { Event = "ZoomChanged" });
            }
        }

        /// <summary>Shows the flowsheet; the stand-in only keeps it.</summary>
        public void RenderAPlusFlowsheet(pfslib.Flowsheet flowsheet)
        {
            Flowsheet = flowsheet;
        }

        public void ReloadStreamProperty() { }
        public void UpdateStreams() { }
        public void ZoomFull() { ScaleFactor = 1.0; }
        public void LockFlowsheet(bool locked) { IsLocked = locked; }
        public void ToggleScale(bool show) { ShowScale = show; }
        public void ToggleSnap(bool snap) { SnapToGrid = snap; }
        public void ToggleGrid(bool show) { ShowGrid = show; }
        public void GridValue(string grid) { Grid = grid; }
        public void ViewID(bool show) { ShowID = show; }
        public void ViewGlobalData(bool show) { ShowGlobalData = show; }
        public void ViewAnnotation(bool show) { ShowAnnotation = show; }
        public void PageBreakView(bool show) { ShowPageBreaks = show; }
    }
}
