using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    /// <summary>
    /// Picks one of the plot control's sixteen colours. ColorSelect is the index of the chosen
    /// colour (the plot's own colour index); SelectedColor is its brush.
    /// </summary>
    public class PlotColorPicker : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// The plot's colours in index order, the same as the format ribbons' line colours.
        /// </summary>
        private static readonly Color[] PlotColors =
        {
            Colors.Black, Colors.Navy, Colors.Green, Color.FromArgb(255, 255, 64, 128),
            Color.FromArgb(255, 192, 64, 192), Colors.Gray, Color.FromArgb(255, 32, 160, 160), Color.FromArgb(255, 192, 192, 192),
            Color.FromArgb(255, 192, 192, 0), Colors.Blue, Colors.Lime, Colors.Red,
            Colors.Magenta, Color.FromArgb(255, 224, 224, 224), Colors.Aqua, Colors.Yellow
        };

        private int m_ColorSelect;

        public PlotColorPicker()
        {
            UniformGrid swatches = new UniformGrid { Columns = 4 };
            for (int i = 0; i < PlotColors.Length; i++)
            {
                Button swatch = new Button
                {
                    Tag = i,
                    Width = 20,
                    Height = 20,
                    Margin = new Thickness(1),
                    Background = new SolidColorBrush(PlotColors[i])
                };
                swatch.Click += (sender, e) => ColorSelect = (int)((Button)sender).Tag;
                swatches.Children.Add(swatch);
            }
            Content = swatches;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Index of the chosen colour, 0 to 15. Setting it tells listeners of both properties.
        /// </summary>
        public int ColorSelect
        {
            get { return m_ColorSelect; }
            set
            {
                m_ColorSelect = value;
                Notify("ColorSelect");
                Notify("SelectedColor");
            }
        }

        /// <summary>
        /// Brush of the chosen colour; transparent for an index outside the palette.
        /// </summary>
        public Brush SelectedColor
        {
            get
            {
                if (m_ColorSelect < 0 || m_ColorSelect >= PlotColors.Length)
                    return Brushes.Transparent;
                return new SolidColorBrush(PlotColors[m_ColorSelect]);
            }
        }

        private void Notify(string propName)
        {
            if (this.PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }
    }
}
