/*
 * Five toggle buttons, btn1 to btn5, act as one radio-style group for the integer SelectedStyle
 * property, which binds two-way. A click on a button that becomes checked sets SelectedStyle to
 * that button's number from 1 to 5. Any change to SelectedStyle, whether from a click or a
 * binding, runs the change callback. The callback checks the matching button and unchecks the
 * other four. This round trip is what unchecks the previously chosen button after a click.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace BelneLia.LanroVex.Controls
{
    /// <summary>
    /// Interaction logic for LineStylePicker.xaml
    /// </summary>
    public partial class LineStylePicker : UserControl
    {
        /// <summary>
        /// The field registers the "SelectedStyle" int property with a default of 1, so btn1 is the
        /// selection before anything is set. It binds two-way by default.
        /// </summary>
        public static readonly DependencyProperty SelectedColorProperty =
            DependencyProperty.Register("SelectedStyle", typeof(int), typeof(LineStylePicker),
            new FrameworkPropertyMetadata(new PropertyChangedCallback(OnSelectedStylePropertyChanged)) { BindsTwoWayByDefault = true, DefaultValue = 1});

        public LineStylePicker()
        {
            InitializeComponent();
        }

        public int SelectedStyle
        {
            get
            {
                return (int)GetValue(SelectedColorProperty);
            }
            set
            {
                SetValue(SelectedColorProperty, value);
            }
        }

        /// <summary>
        /// The int values are widened to Double by the callback and cast back here. For example, a
        /// new value of 3 checks btn3 and clears btn1, btn2, btn4 and btn5.
        /// </summary>
        private void OnSelectedStyleChanged(Double oldValue, Double newValue)
        {
            int iNewValue = (int)newValue;
            switch ( iNewValue )
            {
                // Values outside 1 to 5, such as 0 or 6, leave every button as it is, while the
                // property still holds the out-of-range number.
                default:
                break;

                case 1:
                    btn1.IsChecked = new Nullable<bool>(true);
                    btn2.IsChecked = new Nullable<bool>(false);
                    btn3.IsChecked = new Nullable<bool>(false);
                    btn4.IsChecked = new Nullable<bool>(false);
                    btn5.IsChecked = new Nullable<bool>(false);
                    break;

                case 2:
                    btn1.IsChecked = new Nullable<bool>(false);
                    btn2.IsChecked = new Nullable<bool>(true);
                    btn3.IsChecked = new Nullable<bool>(false);
                    btn4.IsChecked = new Nullable<bool>(false);
                    btn5.IsChecked = new Nullable<bool>(false);
                    break;

                case 3:
                    btn1.IsChecked = new Nullable<bool>(false);
                    btn2.IsChecked = new Nullable<bool>(false);
                    btn3.IsChecked = new Nullable<bool>(true);
                    btn4.IsChecked = new Nullable<bool>(false);
                    btn5.IsChecked = new Nullable<bool>(false);
                    break;

                case 4:
                    btn1.IsChecked = new Nullable<bool>(false);
                    btn2.IsChecked = new Nullable<bool>(false);
                    btn3.IsChecked = new Nullable<bool>(false);
                    btn4.IsChecked = new Nullable<bool>(true);
                    btn5.IsChecked = new Nullable<bool>(false);
                    break;

                case 5:
                    btn1.IsChecked = new Nullable<bool>(false);
                    btn2.IsChecked = new Nullable<bool>(false);
                    btn3.IsChecked = new Nullable<bool>(false);
                    btn4.IsChecked = new Nullable<bool>(false);
                    btn5.IsChecked = new Nullable<bool>(true);
                    break;
            }
        }

        private static void OnSelectedStylePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var LinePicker = d as LineStylePicker;
            // The callback is static, so it casts the sender to reach the instance. The old value
            // is passed along but never read.
            LinePicker.OnSelectedStyleChanged((int)e.OldValue, (int)e.NewValue);
        }

        /// <summary>
        /// Reacts only when the click leaves the button checked. A click that unchecks the selected
        /// button changes no property, so SelectedStyle keeps its value.
        /// </summary>
        private void ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            ToggleButton thisButton = sender as ToggleButton;
            if (thisButton != null)
            {
                if (thisButton.IsChecked.HasValue)
                {
                    if (thisButton.IsChecked.Value)
                    {
                        // The sender is matched against btn1 to btn4 by reference. Any other
                        // checked ToggleButton that uses this handler falls through to style 5.
                        if (thisButton == btn1)
                        {
                            // Assigning the property runs OnSelectedStylePropertyChanged, and that
                            // call is what unchecks the other buttons.
                            SelectedStyle = 1;
                        }
                        else if (thisButton == btn2)
                        {
                            SelectedStyle = 2;
                        }
                        else if (thisButton == btn3)
                        {
                            SelectedStyle = 3;
                        }
                        else if (thisButton == btn4)
                        {
                            SelectedStyle = 4;
                        }
                        else
                        {
                            SelectedStyle = 5;
                        }
                    }
                }
            }
        }
    }
}
