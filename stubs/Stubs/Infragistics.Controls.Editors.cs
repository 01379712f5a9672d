// Stand-in for the Infragistics colour picker (Infragistics.Controls.Editors): a control that keeps
// its selected colour, palettes and captions.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Controls.Editors
{
    /// <summary>A set of colours offered together.</summary>
    public partial class ColorPalette
    {
        private readonly ObservableCollection<Color> _colors = new ObservableCollection<Color>();

        public ObservableCollection<Color> Colors
        {
            get { return _colors; }
        }
    }

    public partial class XamColorPicker : Control
    {
        /// <summary>
        /// In this stub these properties only hold values: no template draws palettes, so nothing
        /// ever sets SelectedColor, while the Infragistics picker shows its palettes and sets
        /// SelectedColor when a colour is picked.
        /// </summary>
        public static readonly DependencyProperty SelectedColorProperty =
            DependencyProperty.Register("SelectedColor", typeof(Color?), typeof(XamColorPicker));
        public static readonly DependencyProperty DerivedPalettesCountProperty =
            DependencyProperty.Register("DerivedPalettesCount", typeof(int), typeof(XamColorPicker));
        public static readonly DependencyProperty ShowAdvancedEditorButtonProperty =
            DependencyProperty.Register("ShowAdvancedEditorButton", typeof(bool), typeof(XamColorPicker), new PropertyMetadata(true));
        public static readonly DependencyProperty ShowDerivedColorPalettesProperty =
            DependencyProperty.Register("ShowDerivedColorPalettes", typeof(bool), typeof(XamColorPicker));
        public static readonly DependencyProperty CurrentColorCaptionProperty =
            DependencyProperty.Register("CurrentColorCaption", typeof(string), typeof(XamColorPicker));
        public static readonly DependencyProperty CurrentPaletteCaptionProperty =
            DependencyProperty.Register("CurrentPaletteCaption", typeof(string), typeof(XamColorPicker));
        public static readonly DependencyProperty RecentColorPaletteCaptionProperty =
            DependencyProperty.Register("RecentColorPaletteCaption", typeof(string), typeof(XamColorPicker));
        public static readonly DependencyProperty DerivedColorPalettesCaptionProperty =
            DependencyProperty.Register("DerivedColorPalettesCaption", typeof(string), typeof(XamColorPicker));

        private readonly ObservableCollection<ColorPalette> _colorPalettes = new ObservableCollection<ColorPalette>();

        public Color? SelectedColor
        {
            get { return (Color?)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        public ObservableCollection<ColorPalette> ColorPalettes
        {
            get { return _colorPalettes; }
        }
    }
}

namespace Infragistics.Controls.Editors.Primitives
{
    /// <summary>The shade picker inside the colour picker's advanced editor.</summary>
    public partial class AdvancedColorShadePicker : Control
    {
    }
}
