/*
 * Hooks the Win32 message loop of the window that hosts the plot control and tracks whether that
 * window is being dragged. WM_MOVING sets IsMoving and WM_EXITSIZEMOVE clears it. Only the change
 * from moving to not moving asks the plot control to invalidate its data and resets
 * IsDataInvalidFlag. OnPlotLoaded must run once the control sits in a window, and calling it again
 * first removes the earlier hook.
 */
using System;
using System.Windows;
using System.Windows.Interop;

namespace BelneLia.LanroVex.Modules.SpecChemPlot
{
    public class PlotWindowDraggingMonitor : DependencyObject
    {
        private readonly SpecChemPlotControl _scpc;
        private Window _parentWindow;
        private HwndSource _hwndSource;

        private bool _isMoving;

        public PlotWindowDraggingMonitor(SpecChemPlotControl scpc)
        {
            if (scpc == null) throw new ArgumentNullException(nameof(scpc));
            _scpc = scpc;
        }


        public void OnPlotLoaded()
        {
            // Dropping the previous hook before attaching a new one keeps a reloaded control from
            // receiving every message twice.
            if (_hwndSource != null)
            {
                _hwndSource.RemoveHook(HwndSource_HwndSourceHook);
                _hwndSource = null;
            }
            // Returns null while the control is not in a window; then no hook is attached and
            // _parentWindow keeps its earlier value.
            var window = Window.GetWindow(_scpc);
            if (window != null)
            {
                var wih = new WindowInteropHelper(window);
                _hwndSource = HwndSource.FromHwnd(wih.Handle);
                _hwndSource.AddHook(HwndSource_HwndSourceHook);
                _parentWindow = window;
            }
        }

        public bool IsDataInvalidFlag { get; set; }

        public bool IsMoving
        {
            get => _isMoving;
            private set
            {
                // Only a true-to-false change triggers the refresh, so the stream of WM_MOVING
                // messages during a drag costs nothing after the first.
                var last = _isMoving && !value;
                _isMoving = value;
                if (last)
                {
                    _scpc.InvalidateData(false);
                    IsDataInvalidFlag = false;
                }
            }
        }

        private IntPtr HwndSource_HwndSourceHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (_parentWindow != null)
            {
                const int WM_MOVING = 0x0216;
                const int WM_EXITSIZEMOVE = 0x0232;
                if (msg == WM_MOVING)
                {
                    this.IsMoving = true;
                }
                else if (msg == WM_EXITSIZEMOVE)
                {
                    this.IsMoving = false;
                }
            }
            // Returning zero without setting handled lets the window process the message normally.
            return IntPtr.Zero;
        }
    }
}
