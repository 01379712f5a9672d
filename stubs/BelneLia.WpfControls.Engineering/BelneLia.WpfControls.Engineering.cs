// Stand-in for the maker's BelneLia.WpfControls.Engineering library: engineering value edits, spin boxes and list pickers.
using System.Windows.Controls;

namespace BelneLia.WpfControls.Engineering
{
    /// <summary>
    /// Picks a list from its DataContext (a list data object): its options on the left, the chosen
    /// list (Value) on the right; buttons add the marked option, remove the marked entry and, where
    /// the list may be reordered, move it up or down. A read-only list is not changed.
    /// </summary>
    public partial class AesListPicker : Control
    {
        private static readonly ControlTemplate PickerTemplate = CreatePickerTemplate();

        public AesListPicker()
        {
            Template = PickerTemplate;
            AddHandler(System.Windows.Controls.Primitives.ButtonBase.ClickEvent, new System.Windows.RoutedEventHandler(OnButtonClick));
        }

        private static ControlTemplate CreatePickerTemplate()
        {
            var root = new System.Windows.FrameworkElementFactory(typeof(DockPanel));
            var prompt = new System.Windows.FrameworkElementFactory(typeof(TextBlock));
            prompt.SetValue(DockPanel.DockProperty, Dock.Top);
            prompt.SetBinding(TextBlock.TextProperty, new System.Windows.Data.Binding("VariablePrompt"));
            root.AppendChild(prompt);
            var available = new System.Windows.FrameworkElementFactory(typeof(ListBox), "PART_Available");
            available.SetValue(DockPanel.DockProperty, Dock.Left);
            available.SetValue(MinWidthProperty, 120.0);
            available.SetBinding(ItemsControl.ItemsSourceProperty, new System.Windows.Data.Binding("Options"));
            root.AppendChild(available);
            var buttons = new System.Windows.FrameworkElementFactory(typeof(StackPanel));
            buttons.SetValue(DockPanel.DockProperty, Dock.Left);
            foreach (var part in new[] { new[] { "PART_Add", ">" }, new[] { "PART_Remove", "<" }, new[] { "PART_Up", "Up" }, new[] { "PART_Down", "Down" } })
            {
                var button = new System.Windows.FrameworkElementFactory(typeof(Button), part[0]);
                button.SetValue(ContentControl.ContentProperty, part[1]);
                button.SetValue(MarginProperty, new System.Windows.Thickness(4, 2, 4, 2));
                buttons.AppendChild(button);
            }
            root.AppendChild(buttons);
            var selected = new System.Windows.FrameworkElementFactory(typeof(ListBox), "PART_Selected");
            selected.SetValue(MinWidthProperty, 120.0);
            selected.SetBinding(ItemsControl.ItemsSourceProperty, new System.Windows.Data.Binding("Value"));
            root.AppendChild(selected);
            return new ControlTemplate(typeof(AesListPicker)) { VisualTree = root };
        }

        private void OnButtonClick(object sender, System.Windows.RoutedEventArgs e)
        {
            var button = e.OriginalSource as Button;
            var data = DataContext as BelneLia.AspenCxs.CxsViewModel.ViewData.CxvManualListData;
            var available = GetTemplateChild("PART_Available") as ListBox;
            var selected = GetTemplateChild("PART_Selected") as ListBox;
            if (button == null || data == null || data.Value == null || data.IsReadOnly || available == null || selected == null)
                return;
            var list = data.Value;
            int index = selected.SelectedItem == null ? -1 : list.IndexOf(selected.SelectedItem.ToString());
            if (button.Name == "PART_Add" && available.SelectedItem != null && !list.Contains(available.SelectedItem.ToString()))
                list.Add(available.SelectedItem.ToString());
            else if (button.Name == "PART_Remove" && index >= 0)
                list.RemoveAt(index);
            else if (button.Name == "PART_Up" && data.CanReorder && index > 0)
                list.Move(index, index - 1);
            else if (button.Name == "PART_Down" && data.CanReorder && index >= 0 && index < list.Count - 1)
                list.Move(index, index + 1);
        }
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

        /// <summary>The plainest editor: a text box bound two-way to the control's Value; a blank box is no value.</summary>
        internal static ControlTemplate CreateTextTemplate(System.Type owner)
        {
            var box = new System.Windows.FrameworkElementFactory(typeof(TextBox));
            box.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("Value") { RelativeSource = System.Windows.Data.RelativeSource.TemplatedParent, Mode = System.Windows.Data.BindingMode.TwoWay, TargetNullValue = string.Empty });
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
