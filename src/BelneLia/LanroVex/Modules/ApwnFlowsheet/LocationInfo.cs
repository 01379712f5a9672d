/*
 * Turns a block's position and extent, read from the control's PFS ActiveX object, into a WPF
 * rectangle in the control's pixel space. The conversion scales by the current zoom and viewport
 * and then enlarges the result by a buffer. The second constructor takes a ready rectangle
 * instead. When PFS is not an AxPfsctrl, the rectangle keeps the default zero Rect.
 */
using BelneLia.Engineering.FlowsheetOverlay;
using System.Windows;
using AxPFSCtrlLib;
using System.Windows.Forms;


namespace BelneLia.LanroVex.Modules.ApwnFlowsheet
{
    internal class LocationInfo : IOverlayLocationInfo
    {
        Rect _rect;
        /// <summary>
        /// With 50, a block 40 pixels wide moves left by 40 / 2 * 50 / 100 = 10 and grows to 60
        /// wide, which adds 10 on each side; height is handled the same way.
        /// </summary>
        int percentageBuffer = 50; // outward buffer size, in percent

        public LocationInfo(string name, ApwnFlowsheetControl flowsheet)
        {
            AxPFSCtrlLib.AxPfsctrl pfs = flowsheet.PFS as AxPfsctrl;
            if (pfs != null)
            {
                float zoom = pfs.GetZoomLevel();

                float x = 0;
                float y = 0;
                float h = 0;
                float l = 0;

                float b, t, r;
                b = t = r = 0.0f;

                pfs.GetBlockPosition(name, ref x, ref y);
                pfs.GetBlockSize(name, ref l, ref r, ref t, ref b);

                // h holds the block's horizontal extent and w its vertical extent, both in zoomed
                // units.
                h = (r - l) * zoom;
                float w = (t - b) * zoom;

                float port_left, port_top, port_right, port_bottom;
                port_left = port_right = port_top = port_bottom = 0.0f;
                pfs.GetViewport(ref port_left, ref port_right, ref port_top, ref port_bottom);

                // The block origin is offset from the viewport's left and bottom edges; the
                // flowsheet y axis is measured from the bottom, so newY is flipped below.
                float vleft = (x - port_left) * zoom;
                float vtop = (y - port_bottom) * zoom;

                float vright = (port_right - port_left) * zoom;
                float vbottom = (port_top - port_bottom) * zoom;

                // Scales the block extent by control pixels per zoomed viewport unit.
                double blockViewWidth = h * pfs.Width / vright;
                double blockViewHeight = w * pfs.Height / vbottom;

                double ScrollBarHeight = SystemInformation.HorizontalScrollBarHeight;
                double ScrollBarWidth = SystemInformation.VerticalScrollBarWidth;

                // Maps x into the client area less the scroll bar and subtracts half the block
                // width so the rectangle is centred on the block position. y is flipped because
                // screen y grows downward.
                double newX = vleft * (pfs.Width - ScrollBarHeight) / vright - 0.5 * blockViewWidth;
                double newY =  (pfs.Height - ScrollBarWidth) - vtop * (pfs.Height - ScrollBarWidth) / vbottom - 0.5 * blockViewHeight;
                // add buffer layer (50% outward for each layer)
                newX -= blockViewWidth / 2 * percentageBuffer/100;
                newY -= blockViewHeight / 2 * percentageBuffer/100;

                blockViewWidth += blockViewWidth * percentageBuffer / 100;
                blockViewHeight += blockViewHeight * percentageBuffer / 100;

                _rect = new Rect(newX, newY, blockViewWidth, blockViewHeight);
            }
        }

        public LocationInfo(Rect rect)
        {
            _rect = rect;
        }

        public Rect Rect
        {
            get { return _rect; }
        }
    }
}
