/*
 * A WPF numeric spin control that keeps an integer Value between LowerLimit and UpperLimit. Button
 * clicks, the Up and Down keys and the mouse wheel all go through UpdateValue, which steps the
 * value, clamps it, recomputes the two button-enable flags and writes the result back through
 * spinText. Text written into spinText is parsed and range-checked instead, and an error box is
 * shown on failure. The control makes itself its own DataContext once loaded, and every Value
 * change raises PropertyChanged for spinText. The owning Window is found lazily by walking up the
 * element tree, and its title becomes the error box caption.
 */
namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    using BelneLia.LanroVex.Infrastructure;
    using BelneLia.LanroVex.Localization;
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;

    /// <summary>
    /// Interaction logic for SpinBox.xaml
    /// </summary>
    public partial class SpinBox : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Cached by the Caption getter on first read; it stays null until then, and also when no
        /// Window ancestor exists.
        /// </summary>
        Window owner;

        public SpinBox()
        {
            InitializeComponent();

            // Deferring the self-binding to Loaded means the XAML bindings resolve against this
            // control's own properties once it is in the tree.
            Loaded += SpinBox_Loaded;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// With no subscribers this does nothing.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }
        // Using a DependencyProperty as the backing store for IsReadOnly.  This enables animation, style, binding, etc...
        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(SpinBox), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// UpEnable and DownEnable are recomputed only by UpdateValue, so setting Value directly or
        /// through spinText leaves them as they were.
        /// </summary>
        public bool UpEnable
        {
            get { return (bool)GetValue(UpEnableProperty); }
            set { SetValue(UpEnableProperty, value); }
        }
        // Using a DependencyProperty as the backing store for UpEnable.  This enables animation, style, binding, etc...
        public static readonly DependencyProperty UpEnableProperty =
            DependencyProperty.Register("UpEnable", typeof(bool), typeof(SpinBox), new FrameworkPropertyMetadata(true));

        public bool DownEnable
        {
            get { return (bool)GetValue(DownEnableProperty); }
            set { SetValue(DownEnableProperty, value); }
        }
        // Using a DependencyProperty as the backing store for DownEnable.  This enables animation, style, binding, etc...
        public static readonly DependencyProperty DownEnableProperty =
            DependencyProperty.Register("DownEnable", typeof(bool), typeof(SpinBox), new FrameworkPropertyMetadata(true));

        /// <summary>
        /// Value has no coercion, so a direct assignment is not clamped to the limits. Its change
        /// callback raises PropertyChanged for spinText, so the string view follows Value whoever
        /// sets it.
        /// </summary>
        public int Value
        {
            get { return (int)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        // Using a DependencyProperty as the backing store for Value.  This enables animation, style, binding, etc...
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(int), typeof(SpinBox), new FrameworkPropertyMetadata(0, (d, e) => ((SpinBox)d).OnPropertyChanged("spinText")));


        /// <summary>
        /// Falls back to SystemEnvironment.ApplicationName when no Window ancestor is found. While
        /// owner is still null, the tree search is repeated on every read.
        /// </summary>
        public string Caption
        {
            get
            {
                if (this.owner == null)
                {
                    owner = TryFindParent(this);
                }
                string dlgCaption = SystemEnvironment.ApplicationName;
                if (this.owner != null)
                {
                    dlgCaption = this.owner.Title;
                }

                return dlgCaption;
            }
        }

        /// <summary>
        /// The getter is the plain decimal form of Value.
        /// </summary>
        public string spinText
        {
            get
            {
                return Value.ToString();
            }
            set
            {
                // With limits 0..9999, "12345" parses but is above the upper limit, so it builds
                // the out-of-range message from the text and both limits. "abc" fails to parse and
                // builds the invalid-value message. In both cases Value keeps its old number.
                int iTemp = 0;
                string sErrText = null;

                if (int.TryParse(value, out iTemp))
                {
                    if (iTemp < LowerLimit || iTemp > UpperLimit)
                    {
                        //out of range;
                        sErrText = string.Format(ApwnResources.ValueOutOfRange, value, LowerLimit, UpperLimit);
                    }
                    else
                    {
                        if (Value != iTemp)
                        {
                            Value = iTemp;
                        }
                        // This is raised even when Value is unchanged. For example, typing "007"
                        // while Value is 7 leaves Value alone, but the notification makes bound
                        // text re-read and show "7".
                        OnPropertyChanged("spinText");
                    }
                }
                else
                {
                    sErrText = string.Format(ApwnResources.InvalidValue, value);
                }
                // The error box appears only when one of the two messages was built.
                if (!string.IsNullOrEmpty(sErrText))
                {
                    MMMessageBox.Show(this.owner, sErrText, this.Caption, MMMessageBoxButton.OK, MMMessageBoxImage.Error, false, 1, "apwn.chm", -1);
                }
            }
        }

        public int LowerLimit
        {
            get { return (int)GetValue(LowerLimitProperty); }
            set { SetValue(LowerLimitProperty, value); }
        }

        // Using a DependencyProperty as the backing store for LowerLimit.  This enables animation, style, binding, etc...
        public static readonly DependencyProperty LowerLimitProperty =
            DependencyProperty.Register("LowerLimit", typeof(int), typeof(SpinBox), new FrameworkPropertyMetadata(0));

        public int UpperLimit
        {
            get { return (int)GetValue(UpperLimitProperty); }
            set { SetValue(UpperLimitProperty, value); }
        }

        // Using a DependencyProperty as the backing store for UpperLimit.  This enables animation, style, binding, etc...
        public static readonly DependencyProperty UpperLimitProperty =
            DependencyProperty.Register("UpperLimit", typeof(int), typeof(SpinBox), new FrameworkPropertyMetadata(9999));


        public int SpinStepSize
        {
            get { return (int)GetValue(SpinStepSizeProperty); }
            set { SetValue(SpinStepSizeProperty, value); }
        }

        // Using a DependencyProperty as the backing store for SpinStepSize.  This enables animation, style, binding, etc...
        public static readonly DependencyProperty SpinStepSizeProperty =
            DependencyProperty.Register("SpinStepSize", typeof(int), typeof(SpinBox), new FrameworkPropertyMetadata(1));


        private void SpinBox_Loaded(object sender, RoutedEventArgs e)
        {
            this.DataContext = this;
        }

        private void PART_spinUp_Click(object sender, RoutedEventArgs e)
        {
            UpdateValue(SpinStepSize);
        }

        private void PART_spinDown_Click(object sender, RoutedEventArgs e)
        {
            UpdateValue(-SpinStepSize);
        }

        /// <summary>
        /// Example with limits 0..9999 and step 5: Value 9998 becomes 10003, is clamped to 9999,
        /// then UpEnable turns false and DownEnable true.
        /// </summary>
        private void UpdateValue(int dStep)
        {
            Value += dStep;
            if (Value > UpperLimit)
            {
                Value = UpperLimit;
            }
            if (Value < LowerLimit)
            {
                Value = LowerLimit;
            }

            UpEnable = (Value == UpperLimit) ? false : true;
            DownEnable = (Value == LowerLimit) ? false : true;
            // The value is already in range here, so the setter raises no error and only
            // re-notifies the bound text.
            spinText = Value.ToString();
            // Queued on the Dispatcher so it runs after this handler finishes, putting the caret
            // at the end of the text as it then stands.
            this.Dispatcher.BeginInvoke((Action)(() => { this.TextBlock1.CaretIndex = this.TextBlock1.Text.Length; }));

        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);
            // Each 120 units of Delta count as one notch, and integer division truncates toward
            // zero. A Delta of 240 gives two up steps, -360 gives three down steps, and 60 gives
            // none.
            int dNotch = e.Delta / 120;
            if (dNotch > 0)
            {
                for (int i = 0; i < dNotch; i++)
                {
                    this.UpdateValue(SpinStepSize);
                }
            }
            else if (dNotch < 0)
            {
                for (int i = 0; i > dNotch; i--)
                {
                    this.UpdateValue(-SpinStepSize);
                }
            }
        }

        /// <summary>
        /// Main-row and numpad digits pass straight to the TextBox.
        /// </summary>
        private void TextBlock1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
            {
                return;
            }
            if ((e.Key >= Key.D0) && (e.Key <= Key.D9))
            {
                return;
            }
            // Back, Delete, Enter, Insert and the keys ordered between Space and Select (page
            // keys, End, Home and the arrows) pass through. Up and Down are consumed as one step
            // each.
            if ((e.Key == Key.Back) || (e.Key == Key.Delete) || (e.Key == Key.Enter) || (e.Key == Key.Insert) || (e.Key > Key.Space && e.Key < Key.Select))
            {
                if (e.Key == Key.Down)
                {
                    UpdateValue(-SpinStepSize);
                    e.Handled = true;
                }
                if (e.Key == Key.Up)
                {
                    UpdateValue(SpinStepSize);
                    e.Handled = true;
                }
                return;
            }

            // A minus is accepted only at caret position 0, so a negative number can be typed.
            // Every other key is marked handled and never reaches the TextBox.
            if (e.Key == Key.Subtract || e.Key == Key.OemMinus)
            {
                TextBox tb = sender as TextBox;
                if (tb.CaretIndex == 0)
                {
                    return;
                }
            }
            e.Handled = true;
        }


        /// <summary>
        /// A null child gives null. For a content element, its content parent is tried first, then
        /// its logical parent. For a framework element, its logical parent is used, and when that
        /// is null the visual parent is used instead.
        /// </summary>
        public static DependencyObject GetParentObject(DependencyObject child)
        {
            if (child == null) return null;

            //handle content elements separately
            ContentElement contentElement = child as ContentElement;
            if (contentElement != null)
            {
                DependencyObject parent = ContentOperations.GetParent(contentElement);
                if (parent != null) return parent;

                FrameworkContentElement fce = contentElement as FrameworkContentElement;
                return fce != null ? fce.Parent : null;
            }

            //also try searching for parent in framework elements (such as DockPanel, etc)
            FrameworkElement frameworkElement = child as FrameworkElement;
            if (frameworkElement != null)
            {
                DependencyObject parent = frameworkElement.Parent;
                if (parent != null) return parent;
            }

            //if it's not a ContentElement/FrameworkElement, rely on VisualTreeHelper
            return VisualTreeHelper.GetParent(child);
        }

        /// <summary>
        /// Climbs recursively one parent at a time until it meets a Window, or returns null at the
        /// root. The recursion depth equals the depth of the tree above the child.
        /// </summary>
        public Window TryFindParent(DependencyObject child)
        {
            //get parent item
            DependencyObject parentObject = GetParentObject(child);

            //we've reached the end of the tree
            if (parentObject == null) return null;

            //check if the parent matches the type we're looking for
            Window parent = parentObject as Window;
            if (parent != null)
            {
                return parent;
            }

            return TryFindParent(parentObject);
        }



    }
}
