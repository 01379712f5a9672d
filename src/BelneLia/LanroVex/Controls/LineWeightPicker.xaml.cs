/*
 * Five toggle buttons, btn1 to btn5, act as a single-choice group for the double SelectedWeight
 * property, which binds two-way. A click on a button that becomes checked writes a whole-number
 * weight from 1.0 to 5.0. The change callback truncates the new weight to an int and checks
 * exactly one matching button, clearing the rest. Weights set through a binding that fall outside
 * 1 to 5 leave the buttons untouched.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace BelneLia.LanroVex.Controls
{
    /// <summary>
    /// Interaction logic for LineWeightPicker.xaml
    /// </summary>
    public partial class LineWeightPicker : UserControl
    {
        /// <summary>
        /// The field registers the "SelectedWeight" double property, two-way by default. Unlike the
        /// line style picker, no DefaultValue is set here, so which button starts checked depends
        /// on the markup or the binding.
        /// </summary>
        public static readonly DependencyProperty SelectedColorProperty =
            DependencyProperty.Register("SelectedWeight", typeof(double), typeof(LineWeightPicker),
            new FrameworkPropertyMetadata(new PropertyChangedCallback(OnSelectedWeightPropertyChanged)) { BindsTwoWayByDefault = true });

        public LineWeightPicker()
        {
            InitializeComponent();
        }

        public double SelectedWeight
        {
            get
            {
                return (double)GetValue(SelectedColorProperty);
            }
            set
            {
                SetValue(SelectedColorProperty, value);
            }
        }

        /// <summary>
        /// Truncation picks the button. For example, 2.7 becomes 2 and checks btn2, while 0.5
        /// becomes 0 and hits the default branch.
        /// </summary>
        private void OnSelectedWeightChanged(Double oldValue, Double newValue)
        {
            int iNewValue = (int)newValue;
            switch ( iNewValue )
            {
                // Any weight that truncates outside 1 to 5 leaves every button's state unchanged.
                default:
                break;

                // Each case sets all five buttons, so a previously checked button is always
                // cleared when a new weight from 1 to 5 arrives.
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

        /// <summary>
        /// The callback is static, so it casts the sender to reach the instance. It unboxes both
        /// values as double because the property is registered as double.
        /// </summary>
        private static void OnSelectedWeightPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var LinePicker = d as LineWeightPicker;
            LinePicker.OnSelectedWeightChanged((double)e.OldValue, (double)e.NewValue);
        }

        /// <summary>
        /// Only a click that leaves the button checked writes a weight. A click that unchecks the
        /// current button leaves SelectedWeight as it was.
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
                        // The sender is compared to btn1 to btn4 by reference. Any other checked
                        // ToggleButton that uses this handler sets the weight to 5.0.
                        if (thisButton == btn1)
                        {
                            // Writing the property runs OnSelectedWeightPropertyChanged, which
                            // unchecks the remaining buttons. If the weight is already 1.0, no
                            // callback fires, because WPF skips unchanged values.
                            SelectedWeight = 1.0;
                        }
                        else if (thisButton == btn2)
                        {
                            SelectedWeight = 2.0;
                        }
                        else if (thisButton == btn3)
                        {
                            SelectedWeight = 3.0;
                        }
                        else if (thisButton == btn4)
                        {
                            SelectedWeight = 4.0;
                        }
                        else
                        {
                            SelectedWeight = 5.0;
                        }
                    }
                }
            }
        }
    }
}
