/*
 * Holds one row of a font-settings grid as WPF dependency properties, so a grid can bind two-way
 * to a label name, font, bold, italic, underline and size. The font is stored twice, as a
 * FontFamily and as its Source text. Two change callbacks keep these matched against a cache of
 * installed families that every instance shares and that is built lazily from the system font
 * list. The fixed size choices and the installed font names are exposed statically so drop-down
 * cells and menus can offer them.
 */
using System.Collections.Generic;
using System.Drawing.Text;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace BelneLia.LanroVex.Modules.SpecChemPlot.RibbonDialogs
{
    public class FontsDialogGridDataItem : DependencyObject
    {
        /// <summary>
        /// Choices offered for the size column and the size menu; Size itself takes any double, so
        /// a stored size such as 13 stays as is even though it is not listed here.
        /// </summary>
        private static readonly double[] _fontSizes = new double[] { 6, 7, 8, 9, 10, 11, 12, 14, 16, 18, 20, 22, 24, 28, 32, 36 };
        /// <summary>
        /// Built on first use and then shared by every row; _fontTexts is derived from it, so both
        /// lists have the same order.
        /// </summary>
        private static List<FontFamily> _installedFontFamilies;
        private static List<string> _fontTexts;

        public static readonly DependencyProperty LabelTypeProperty = DependencyProperty.Register("LabelType", typeof(string), typeof(FontsDialogGridDataItem));
        public static readonly DependencyProperty SelectedFontFamilyProperty = DependencyProperty.Register("SelectedFontFamily", typeof(FontFamily), typeof(FontsDialogGridDataItem),
            new PropertyMetadata(new PropertyChangedCallback(OnSelectedFontFamilyPropertyChanged)));
        public static readonly DependencyProperty SelectedFontTextProperty = DependencyProperty.Register("SelectedFontText", typeof(string), typeof(FontsDialogGridDataItem),
            new PropertyMetadata(new PropertyChangedCallback(OnSelectedFontTextPropertyChanged)));

        public static readonly DependencyProperty IsBoldProperty = DependencyProperty.Register("IsBold", typeof(bool), typeof(FontsDialogGridDataItem));
        public static readonly DependencyProperty IsItalicProperty = DependencyProperty.Register("IsItalic", typeof(bool), typeof(FontsDialogGridDataItem));
        public static readonly DependencyProperty IsUnderlineProperty = DependencyProperty.Register("IsUnderline", typeof(bool), typeof(FontsDialogGridDataItem));
        public static readonly DependencyProperty SizeProperty = DependencyProperty.Register("Size", typeof(double), typeof(FontsDialogGridDataItem));

        public string LabelType
        {
            get { return (string)GetValue(LabelTypeProperty); }
            set { SetValue(LabelTypeProperty, value); }
        }

        public FontFamily SelectedFontFamily
        {
            get { return (FontFamily)GetValue(SelectedFontFamilyProperty); }
            set { SetValue(SelectedFontFamilyProperty, value); }
        }

        public string SelectedFontText
        {
            get { return (string)GetValue(SelectedFontTextProperty); }
            set { SetValue(SelectedFontTextProperty, value); }
        }

        public bool IsBold
        {
            get { return (bool)GetValue(IsBoldProperty); }
            set { SetValue(IsBoldProperty, value); }
        }

        public bool IsItalic
        {
            get { return (bool)GetValue(IsItalicProperty); }
            set { SetValue(IsItalicProperty, value); }
        }

        public bool IsUnderline
        {
            get { return (bool)GetValue(IsUnderlineProperty); }
            set { SetValue(IsUnderlineProperty, value); }
        }

        public double Size
        {
            get { return (double)GetValue(SizeProperty); }
            set { SetValue(SizeProperty, value); }
        }

        private static List<FontFamily> InstalledFontFamilies
        {
            get
            {
                if (_installedFontFamilies == null)
                {
                    _installedFontFamilies = GetFontFamilyItemsSource().ToList();
                }
                return _installedFontFamilies;
            }
        }

        public static IEnumerable<string> FontTexts
        {
            get
            {
                if (_fontTexts == null)
                {
                    // Takes the Source of each cached family in the same order; because
                    // GetFontFamilyItemsSource builds each family from a name, Source is that
                    // name, e.g. an installed Arial yields "Arial".
                    _fontTexts = InstalledFontFamilies.Select(x => x.Source).ToList();
                }
                return _fontTexts;
            }
        }

        public static IEnumerable<double> FontSizes
        {
            get
            {
                return _fontSizes;
            }
        }

        /// <summary>
        /// Reads the installed families through System.Drawing and builds a WPF FontFamily from
        /// each name; being an iterator, it runs only when InstalledFontFamilies calls ToList on
        /// it.
        /// </summary>
        private static IEnumerable<FontFamily> GetFontFamilyItemsSource()
        {
            var col = new InstalledFontCollection();
            foreach (var f in col.Families)
            {
                yield return new FontFamily(f.Name);
            }
        }

        /// <summary>
        /// Mirrors a new family into SelectedFontText, and a null family clears the text. Setting
        /// the text triggers OnSelectedFontTextPropertyChanged, which sets the family back. The
        /// round trip stops once a set leaves the value unchanged, because WPF raises change
        /// callbacks only when the value changes.
        /// </summary>
        private static void OnSelectedFontFamilyPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var fddi = d as FontsDialogGridDataItem;
            var fm = e.NewValue as FontFamily;
            fddi.SelectedFontText = fm == null ? null : fm.Source;
        }

        private static void OnSelectedFontTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var fddi = d as FontsDialogGridDataItem;
            var text = e.NewValue as string;

            // Resolves the text to an installed family, ignoring case under the current culture,
            // and the first match wins. No match gives null, which the family callback turns into
            // null text. So a family that is not in the installed list ends with both properties
            // null: its Source finds no match, the family becomes null, and then the text becomes
            // null.
            fddi.SelectedFontFamily = InstalledFontFamilies.FirstOrDefault(x =>string.Equals(x.Source, text, System.StringComparison.CurrentCultureIgnoreCase));
        }
    }
}
