/*
 * Holds a window's size, position and state as plain settable properties with no logic.
 */
using System.Windows;


namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    public class WindowInfo
    {
        public double Width { get; set; }
        public double Height { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public WindowState WindowState { get; set; }
    }
}
