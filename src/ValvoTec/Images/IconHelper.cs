using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ValvoTec.Images
{
    /// <summary>
    /// Turns a System.Drawing icon, for example one frame picked by size out of a .ico file,
    /// into a WPF ImageSource.
    /// </summary>
    public static class IconHelper
    {
        public static ImageSource ToImageSource(Icon icon)
        {
            ImageSource imageSource = Imaging.CreateBitmapSourceFromHIcon(
                icon.Handle,
                Int32Rect.Empty,
                BitmapSizeOptions.FromEmptyOptions());

            return imageSource;
        }
    }
}
