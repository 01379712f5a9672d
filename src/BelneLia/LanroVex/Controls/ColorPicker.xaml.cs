/*
 * A row of color toggle buttons inside the element named grdContainer is kept in sync with two
 * two-way properties: SelectedColor and SelectedColorIndex. A click on a button sets SelectedColor
 * from the button's background, then parses the button's Tag into SelectedColorIndex. Setting the
 * index from outside finds the button whose Tag matches and sets SelectedColor from it. Every
 * change to SelectedColor re-draws the button borders, so the selected color gets a thick red
 * frame. Changing the color alone does not write the index back.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace BelneLia.LanroVex.Controls
{
    /// <summary>
    /// Interaction logic for ColorPicker.xaml
    /// </summary>
    public partial class ColorPicker : UserControl
    {
        /// <summary>
        /// Binds two-way by default, so a plain binding in markup writes clicks back to the source.
        /// No default value is given in the metadata.
        /// </summary>
        public static readonly DependencyProperty SelectedColorProperty = 
            DependencyProperty.Register("SelectedColor", typeof(Color), typeof(ColorPicker), 
            new FrameworkPropertyMetadata(new PropertyChangedCallback(OnSelectedColorPropertyChanged)) { BindsTwoWayByDefault = true });

        /// <summary>
        /// Also two-way by default. Its change callback turns the index into a color by way of the
        /// buttons' Tag values.
        /// </summary>
        public static readonly DependencyProperty SelectedColorIndexProperty = 
            DependencyProperty.Register("SelectedColorIndex", typeof(int), typeof(ColorPicker), 
            new FrameworkPropertyMetadata(new PropertyChangedCallback(OnSelectedColorIndexPropertyChanged)) { BindsTwoWayByDefault = true });

        public int SelectedColorIndex
        {
            get { return (int)GetValue(SelectedColorIndexProperty); }
            set { SetValue(SelectedColorIndexProperty, value); }
        }

        public ColorPicker()
        {
            InitializeComponent();
        }

        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        private static void OnSelectedColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static, so it casts the sender and forwards the boxed old and new
            // values to the instance method.
            var colorPicker = d as ColorPicker;
            colorPicker.OnSelectedColorChanged((Color)e.OldValue, (Color)e.NewValue);
        }

        /// <summary>
        /// Walks every ToggleButton child and compares its background color with the new selection.
        /// Other child types are skipped.
        /// </summary>
        private void OnSelectedColorChanged(Color oldValue, Color newValue)
        {
            Grid container = this.FindName("grdContainer") as Grid;

            foreach (UIElement element in container.Children)
            {
                ToggleButton btn = element as ToggleButton;
                if (btn == null)
                    continue;

                // The background brush's text form is parsed back into a Color so it can be
                // compared with the Color value of the property.
                Color tmpColor = (Color)System.Windows.Media.ColorConverter.ConvertFromString(btn.Background.ToString());
                if (tmpColor == newValue)
                {
                    // The matching button gets a 3-unit red border, but its IsChecked is left as
                    // it is.
                    btn.BorderBrush = Brushes.Red;
                    btn.BorderThickness = new Thickness(3.0, 3.0, 3.0, 3.0);
                }
                else
                {
                    // Every non-matching button is unchecked and loses its border.
                    btn.IsChecked = new Nullable<bool>(false);
                    btn.BorderThickness = new Thickness(0.0);
                }
            }
        }

        private static void OnSelectedColorIndexPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var colorPicker = d as ColorPicker;
            colorPicker.OnSelectedColorIndexChanged((int)e.OldValue, (int)e.NewValue);
        }

        /// <summary>
        /// WPF only calls this when the value really changes, so it can run from a click or from a
        /// binding.
        /// </summary>
        private void OnSelectedColorIndexChanged(int oldValue, int newValue)
        {
            if (oldValue == newValue)
            {
                return;
            }

            Grid container = this.FindName("grdContainer") as Grid;

            if (container == null)
            {
                return;
            }

            // Indexes outside 0 to 15 are ignored, and SelectedColor keeps its current value.
            if (newValue < 0 || newValue > 15)            {
                return;
            }

            ToggleButton curButton = null;
            foreach (ToggleButton btn in container.Children)
            {
                if (btn.Tag == null)
                    continue;

                // The comparison is done on text. For example, newValue 7 matches a button whose
                // Tag is the string "7".
                if (btn.Tag.ToString() == newValue.ToString() )
                {
                    curButton = btn;
                    break;
                }
            }

            if ( curButton != null )
            {
                // This assignment runs the color callback, which re-draws the borders. If no
                // button has a matching Tag, nothing changes.
                SelectedColor = (Color)System.Windows.Media.ColorConverter.ConvertFromString(curButton.Background.ToString());
            }
        }

        private void ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            ToggleButton thisButton = sender as ToggleButton;
            if (thisButton != null)
            {
                // A click that leaves the button unchecked or indeterminate changes neither
                // property.
                if (thisButton.IsChecked.HasValue)
                {
                    if (thisButton.IsChecked.Value)
                    {
                        // Setting the color first runs the border refresh. The lines below then
                        // frame the clicked button again.
                        SelectedColor = (Color)System.Windows.Media.ColorConverter.ConvertFromString(thisButton.Background.ToString());
                        thisButton.BorderBrush = Brushes.Red;
                        thisButton.BorderThickness = new Thickness(3.0, 3.0, 3.0, 3.0);

                        Grid container = this.FindName("grdContainer") as Grid;

                        foreach (UIElement element in container.Children)
                        {
                            ToggleButton btn = element as ToggleButton;
                            // The clicked button is skipped so that the check this click just made
                            // is kept.
                            if (btn == null || (btn == sender))
                                continue;
                            btn.IsChecked = new Nullable<bool>(false);
                            btn.BorderThickness = new Thickness(0.0);
                        }

                        int index = 0;
                        // If TryParse fails, index is left at 0. A Tag of "7" gives 7.
                        Int32.TryParse(thisButton.Tag.ToString(), out index);
                        // The index callback finds this same button and assigns the same color
                        // again. That does not fire the color callback a second time.
                        SelectedColorIndex = index;
                    }
                }
            }
        }
    }
}
