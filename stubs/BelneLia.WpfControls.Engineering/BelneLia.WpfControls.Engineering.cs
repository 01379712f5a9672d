// Stand-in for the maker's BelneLia.WpfControls.Engineering library: engineering value edits, spin boxes and list pickers.
using System.Windows.Controls;

namespace BelneLia.WpfControls.Engineering
{
    public partial class AesListPicker : Control
    {
    }

    public partial class AesXamValueEdit : Control
    {
        /// <summary>The edited value; a dependency property, so that it can be bound (two-way by default).</summary>
        public static readonly System.Windows.DependencyProperty ValueProperty = System.Windows.DependencyProperty.Register("Value", typeof(object), typeof(AesXamValueEdit),
            new System.Windows.FrameworkPropertyMetadata(null, System.Windows.FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public AesXamValueEdit()
        {
            Template = CreateTextTemplate(typeof(AesXamValueEdit));
        }

        /// <summary>The plainest editor: a text box bound two-way to the control's Value.</summary>
        internal static ControlTemplate CreateTextTemplate(System.Type owner)
        {
            var box = new System.Windows.FrameworkElementFactory(typeof(TextBox));
            box.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("Value") { RelativeSource = System.Windows.Data.RelativeSource.TemplatedParent, Mode = System.Windows.Data.BindingMode.TwoWay });
            return new ControlTemplate(owner) { VisualTree = box };
        }

        /// <summary>Whether the value editors' commands are locked; kept as set.</summary>
        public static bool IsCommandLocked { get; private set; }

        public static void LockCommand(bool locked) { IsCommandLocked = locked; }
    }

    public partial class AesSpinBox : Control
    {
        /// <summary>The number shown; a dependency property, so that it can be bound (two-way by default).</summary>
        public static readonly System.Windows.DependencyProperty ValueProperty = System.Windows.DependencyProperty.Register("Value", typeof(int), typeof(AesSpinBox),
            new System.Windows.FrameworkPropertyMetadata(0, System.Windows.FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public int Value
        {
            get { return (int)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public AesSpinBox()
        {
            Template = AesXamValueEdit.CreateTextTemplate(typeof(AesSpinBox));
        }
    }
    public partial class AesXamComboEdit : System.Windows.Controls.ComboBox
    {
    }

    /// <summary>Keeps the simulator's run state for the controls that show it.</summary>
    public partial class SimulatorStatusHelperForControls
    {
        private static readonly SimulatorStatusHelperForControls _default = new SimulatorStatusHelperForControls();

        public static SimulatorStatusHelperForControls Default
        {
            get { return _default; }
        }

        public bool IsRunning { get; private set; }

        public bool IsCompleted { get; private set; }

        public bool IsFailed { get; private set; }

        public bool IsPaused { get; private set; }

        public void UpdateStatuses(bool isRunning, bool isCompleted, bool isFailed, bool isPaused)
        {
            IsRunning = isRunning;
            IsCompleted = isCompleted;
            IsFailed = isFailed;
            IsPaused = isPaused;
        }
    }
    /// <summary>A label of the engineering forms: shows its text.</summary>
    public partial class AesLabel : System.Windows.Controls.TextBlock
    {
    }

    /// <summary>Reaches the clipboard.</summary>
    public static partial class ClipboardWrapper
    {
        public static bool ContainsData(string format)
        {
            return System.Windows.Clipboard.ContainsData(format);
        }

        public static System.Windows.IDataObject GetDataObject()
        {
            return System.Windows.Clipboard.GetDataObject();
        }

        public static string GetText()
        {
            return System.Windows.Clipboard.GetText();
        }

        public static void SetText(string text)
        {
            System.Windows.Clipboard.SetText(text);
        }
    }

    /// <summary>Times the program's steps while it runs.</summary>
    public static partial class AesPerformancTimer
    {
        public static bool Running { get; set; }

        /// <summary>Writes what was timed; the stand-in times nothing.</summary>
        public static void Report()
        {
        }
    }
    /// <summary>A control told of the simulator's status.</summary>
    public partial interface ISimulatorStatusReceiver
    {
        SimulatorStatusHelperForControls SimulatorStatus { get; }
    }
    /// <summary>A ribbon combo whose drop-down holds a picker (a colour picker) as its one item.</summary>
    public partial class XPickerComboBox : Infragistics.Windows.Ribbon.ComboEditorTool
    {
    }
    /// <summary>The icons of the common menu items; the stand-in has no art for them.</summary>
    public static partial class ImageSourceHelper
    {
        public static System.Windows.Media.ImageSource Copy16
        {
            get { return null; }
        }
    }
}
