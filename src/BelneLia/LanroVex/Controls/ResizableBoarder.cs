using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BelneLia.LanroVex.Controls
{
    /// <summary>
    /// A border whose right edge the user drags to set its width, while resizing is enabled.
    /// </summary>
    public class ResizableBoarder : Border
    {
        /// <summary>Width of the strip along the right edge that takes the drag.</summary>
        private const double GripWidth = 4;

        private bool _isDragging;

        /// <summary>Whether the user may resize the border; off, it keeps the width it is given.</summary>
        public bool IsResizeEnable { get; set; }

        private bool IsOnGrip(MouseEventArgs e)
        {
            return e.GetPosition(this).X >= ActualWidth - GripWidth;
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (IsResizeEnable && IsOnGrip(e) && CaptureMouse())
            {
                _isDragging = true;
                e.Handled = true;
            }
            base.OnPreviewMouseLeftButtonDown(e);
        }

        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            if (_isDragging)
            {
                Width = System.Math.Max(GripWidth, e.GetPosition(this).X);
                e.Handled = true;
            }
            else
            {
                Cursor = IsResizeEnable && IsOnGrip(e) ? Cursors.SizeWE : null;
            }
            base.OnPreviewMouseMove(e);
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            if (_isDragging)
            {
                _isDragging = false;
                ReleaseMouseCapture();
                e.Handled = true;
            }
            base.OnPreviewMouseLeftButtonUp(e);
        }
    }
}
